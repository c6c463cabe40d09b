using kairo.unity.ui;
using main;
using data;
using game;
using java.lang;
using java.util;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		// The effects of a bonus, in the order of its speck_.
		private static readonly string[] SPECK_NAME = { "料金", "品質", "魅力" };

		/// <summary>
		/// The bonus dictionary: list1_ the bonuses found, list2_ per bonus the frames it was shown.
		/// </summary>
		private void InitDictionary()
		{
			Vector found = new Vector();
			for(int i = 0; i < apdat_.bonusData_.Length; ++i) {
				if(apdat_.bonusData_[i].state_ == BonusData.STATE_FINDED) { found.AddElement(new JInteger(i)); }
			}
			list1_ = apdat_.IntegerVectorToIntAry(found);
			list2_ = new int[apdat_.bonusData_.Length];
		}

		/// <summary>
		/// The theatre dictionary: list1_ every programme of the theatre, found or not, list2_ per
		/// item the frames it was shown.
		/// </summary>
		private void InitTheaterDictionary()
		{
			Vector programs = new Vector();
			for(int i = 0; i < apdat_.itemData_.Length; ++i) {
				if(apdat_.itemData_[i].specialSettingFacility_ == 138) { programs.AddElement(new JInteger(i)); }
			}
			list1_ = apdat_.IntegerVectorToIntAry(programs);
			list2_ = new int[apdat_.itemData_.Length];
		}

		/// <summary>
		/// One bonus a page: its facility (value1_, -1 between facilities shown in turn), the
		/// facilities it needs around, its effects and its text.
		/// </summary>
		private void DrawDictionary(Graphics g)
		{
			int flag = WNDFLAG_BOX;
			if(list1_.Length > 1) {
				flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
			}
			int[] box = DrawWindow(g, 218, 158, "ボーナス図鑑", 8, 24, 21, 80, flag, page_, list1_.Length);
			BonusData bd = apdat_.bonusData_[list1_[page_]];
			int left = box[WNDRET_BOX_LEFT] + 10;
			int right = box[WNDRET_BOX_RIGHT] - 10;
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(bd.name_, 120, GetBoxHeaderY(box[WNDRET_BOX_TOP]), 2);
			if(bd.new_) {
				apdat_.resCom_.DrawSeb(g, left, box[WNDRET_BOX_TOP] + 5, 47);
			}
			int y = box[WNDRET_BOX_TOP] + 7;
			if(value1_ != -1 && value1_ < bd.facilities_.Length) {
				ChipModel model = apdat_.chipModels_[bd.facilities_[value1_]];
				apdat_.DrawChipModel(g, model, left + 20, y + 44, true, 0, true);
				g.DrawString(model.name_, left + 42, y + 66, 2);
			}
			for(int j = 0; j < bd.aroundFacility_.Length; j++, y += 16) {
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString((j == 0) ? "周囲に" : "と", right - 75, y, 4);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LT("<0> <1>個", apdat_.chipModels_[bd.aroundFacility_[j][0]].name_ + "\t" + bd.aroundFacility_[j][1]), right, y, 4);
			}
			for(int j = 0; j < bd.speck_.Length; j++) {
				if(bd.speck_[j] != 0) {
					g.DrawString(SPECK_NAME[j] + ((bd.speck_[j] > 0) ? "+" : "") + bd.speck_[j], right, y, 4);
					y += 16;
				}
			}
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(bd.explain_, 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2);
			list2_[list1_[page_]]++;
		}

		/// <summary>
		/// The month's ranking: each category's points over the logged visits, up to its highest
		/// score, into apdat_.examScore_. list1_ the scores as they count up (-1 not yet shown) with
		/// the total last, list2_ their steps, value1_ the total and value3_ the rank it reaches.
		/// </summary>
		private void InitGuidebook()
		{
			int n = apdat_.examScore_.Length;
			list1_ = new int[n + 1];
			list2_ = new int[n + 1];
			for(int c = 0; c <= n; ++c) {
				list1_[c] = -1;
				list2_[c] = -10;
			}
			value1_ = 0;
			for(int c = 0; c < n; ++c) {
				int score = 0;
				foreach(ExamLog log in apdat_.examLog_) {
					if(log.model_ != null) { score += log.GetScore(c); }
				}
				apdat_.examScore_[c] = AppData.ClampMax(score, apdat_.examMaxScore_[c]);
				value1_ += apdat_.examScore_[c];
			}
			value3_ = 0;
			while(value3_ + 1 < AppData.EXAM_RANK_PARAM.Length && AppData.EXAM_RANK_PARAM[value3_ + 1][2] <= value1_) {
				value3_++;
			}
		}

		/// <summary>
		/// The judges to choose from (list1_) and the picture above them.
		/// </summary>
		private void InitDispatch()
		{
			Vector judges = new Vector();
			for(int i = 0; i < apdat_.characters_.Length; ++i) {
				if(apdat_.characters_[i].Check(Character.FLAG_JUDGE)) { judges.AddElement(new JInteger(i)); }
			}
			list1_ = apdat_.IntegerVectorToIntAry(judges);
			resEvents_ = new ResourceManager[]{ new ResourceManager("dispatch", 1) };
		}
	}
}
