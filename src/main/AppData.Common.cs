using System;
using System.Linq;

using data;
using game;

using java.lang;
using java.util;

namespace main
{
	public partial class AppData
	{
		// The four judges are the character rows 10 to 13, one per exam section.
		public const int CHARA_JUDGEMENTS = 10;
		public static bool releaseChartResource_;
		// Per exam rank: full stars, a half star (1), the lowest total score of the rank.
		public static int[][] EXAM_RANK_PARAM = new int[][]{
			new int[]{ 0, 0, 0 }, new int[]{ 0, 1, 100 }, new int[]{ 1, 0, 200 }, new int[]{ 1, 1, 350 },
			new int[]{ 2, 0, 500 }, new int[]{ 2, 1, 650 }, new int[]{ 3, 0, 800 }, new int[]{ 3, 1, 1000 },
			new int[]{ 4, 0, 1200 }, new int[]{ 4, 1, 1400 }, new int[]{ 5, 0, 1700 }
		};
		public static string[] EXAM_RANK_TEXT = new string[]{
			"まだまだこれから", "期待の新星", "なかなかの船", "良い船旅", "快適な船旅", "人気の客船",
			"一流の客船", "評判の豪華客船", "憧れの豪華客船", "世界屈指の客船", "伝説の豪華客船"
		};
		// The exam categories as the judge's report names them (ExamLog.GetScore).
		private static readonly string[] EXAM_CATEGORY = { "施設の品質", "料金", "品揃え", "お客さま同士のふれあい" };
		public static int[] EXAM_RANK_PRIZE = new int[]{ 5000, 10000, 20000, 30000, 50000, 70000, 100000, 150000, 200000, 300000, 500000 };
		// Per body motion (seb of resBody_): frames per direction, ticks per frame. 0 walks, 1 sits
		// in a cabin, 23 looks about (the judge chosen to send).
		public static int[][] BODY_PARAMS = new int[][]{ new int[]{ 4, 6 }, new int[]{ 1, 1 } }.Concat(new int[21][]).Append(new int[]{ 4, 8 }).ToArray();
		// Defaults of a new save record: the header, 100 int slots, 4 long slots (0 money), 2
		// string slots (0 script argument, 1 "0&id" list) and 8 byte tables of 256 entries, one
		// entry per id (0 found characters, 7 theater programmes seen).
		public static int[] defSaveP_ = new int[]{ 1 };
		public static int[] defSaveI_ = new int[100];
		public static long[] defSaveL_ = new long[4];
		public static string[] defSaveS_ = new string[]{ "", "" };
		public static byte[][] defSaveB_ = JTool.MakeArray<byte[][]>(new int[]{ 8, 256 });

		private static AppData instance_;

		public static main.AppData GetInstance()
		{
			if(instance_ == null) { instance_ = new AppData(); }
			return instance_;
		}

		/// <summary>
		/// Parses an int-list column such as "1,2,-1"; an empty cell gives an empty array. A token
		/// "$n" is the script argument reference int.MinValue+n.
		/// </summary>
		public static int[] GetIntArray(string src)
		{
			if(src.Length == 0) { return new int[0]; }
			string[] token = src.Split(',');
			int[] ret = new int[token.Length];
			for(int i = 0; i < token.Length; ++i) {
				string t = token[i].Trim();
				ret[i] = t.StartsWith("$") ? int.MinValue + JInteger.ParseInt(t.Substring(1)) : JInteger.ParseInt(t);
			}
			return ret;
		}

		/// <summary>
		/// Parses a list of int lists, rows split by "/" ("5,6/7"); empty rows are skipped.
		/// </summary>
		public static int[][] GetInt2Array(string src)
		{
			string[] rows = src.Split('/', StringSplitOptions.RemoveEmptyEntries);
			int[][] ret = new int[rows.Length][];
			for(int i = 0; i < rows.Length; ++i) {
				ret[i] = GetIntArray(rows[i]);
			}
			return ret;
		}

		public static int Clamp(int value, int min, int max)
		{
			// The minimum is applied last, so it wins when max is below min (a list shorter than a page
			// scrolls to 0).
			return ClampMin(ClampMax(value, max), min);
		}

		public static int ClampMin(int value, int min)
		{
			return (value < min) ? min : value;
		}

		public static int ClampMax(int value, int max)
		{
			return (value > max) ? max : value;
		}

		private static System.Random random_ = new System.Random();

		public static int Random(int n)
		{
			return random_.Next(n);
		}

		public static int SearchInteger(int[] array, int value)
		{
			return Array.IndexOf(array, value);
		}

		public kairo.unity.util.Property save_;
		public kairo.unity.util.Property sysSave_;
		public data.Character[] characters_;
		public data.ChipModel[] chipModels_;
		public data.ItemData[] itemData_;
		public data.InvestData[] investData_;
		public data.CountryData[] countryData_;
		public data.AreaData[] areaData_;
		public data.AffinityData[] affinityData_;
		public data.BonusData[] bonusData_;
		public data.EventData[] eventData_;
		public data.ExcursionEventData[] excursionEventData_;
		public data.RankData[] rankData_;
		public string[] eventMsgs_;
		public int[] haveChipModels_;
		public int[] visitModelTable_;
		public int[] cruisePlan_;
		public game.Map[] maps_;
		public java.util.Vector allHumans_;
		public java.util.Vector effect_;
		public java.util.Vector destructSmokes_;
		public java.util.Vector delayEvents_;
		public java.util.Vector popupMessages_;
		public form.GameForm frmGame_;
		public int examSection_;
		public int examChara_;
		public int[] examScore_;
		public int[] examMaxScore_;
		public int[] greatestExamRank_;
		public int[] greatestExamScore_;
		public int[] sectionCount_;
		public int[][] sectionLatestExam_;
		public game.ExamLog[] examLog_;
		public string scriptArgStrings_;
		public int[] scriptArgInts_;
		public game.MapChip scriptArgMapChip_;
		public int scriptArgVisitMoney_;
		public int scriptArgVisitSatisfaction_;
		public int scriptArgEstimation_;
		public kairo.unity.ui.ResourceManager resCom_;
		public kairo.unity.ui.ResourceManager resGame_;
		public kairo.unity.ui.ResourceManager resBody_;
		public kairo.unity.ui.ResourceManager resVehicle_;
		public kairo.unity.ui.ResourceManager resChart_;
		public kairo.unity.ui.Image[] imgSeaPattern_;
		public int DrawZSortObjectsDepthLayer_;

		public form.SubForm ExecuteScript(int[][] script)
		{
			return ExecuteScript(script, true, null, null, 0);
		}

		public form.SubForm ExecEvent(int eventId)
		{
			return ExecEvent(eventId, null, null);
		}

		public form.SubForm ExecEvent(int eventId, string args)
		{
			return ExecEvent(eventId, args, null);
		}

		/// <summary>
		/// Runs the event's script and marks it run (save_.bins[1][id] = 1); returns the first form
		/// it opened, or null.
		/// </summary>
		public form.SubForm ExecEvent(int eventId, string args, int[] argi)
		{
			save_.bins[1][eventId] = 1;
			return ExecuteScript(eventData_[eventId].execsScript_, true, args, argi, 0);
		}

		public bool CheckAlreadyEvent(int eventId)
		{
			return save_.bins[1][eventId] != 0;
		}

		/// <summary>
		/// Queues a popup, {type, message}; the ship screen shows them in turn (UpdateEvent).
		/// </summary>
		public void AddPopupMessage(int type, string message)
		{
			popupMessages_.AddElement(new object[]{ type, message });
		}

		/// <summary>
		/// Holds a script line until the popups are gone; a message given is its popup, shown as
		/// the line runs without its own.
		/// </summary>
		public void AddPopupScriptBuffer(int[] script, int type, string message)
		{
			popupScriptBuffer_.AddElement(new object[]{ script, type, message });
		}

		public void SetFindItem(int itemId, bool popup)
		{
			ItemData item = itemData_[itemId];
			item.ChangeState(ItemData.STATE_FINDED);
			item.new_ = true;
			if(popup) {
				AddPopupMessage(1, form.MyFormBase.LT("『<co=000080><0></co>』が買えるようになりました", item.name_));
			}
		}

		/// <summary>
		/// A plan found can be invested in; its find script runs.
		/// </summary>
		public void SetFindInvest(int investId, bool popup)
		{
			InvestData invest = investData_[investId];
			invest.state_ = InvestData.STATE_FINDED;
			invest.new_ = true;
			if(popup) {
				AddPopupMessage(3, form.MyFormBase.LT("投資計画『<co=000080><0></co>』を発見", invest.name_));
			}
			ExecuteScript(invest.findScript_, popup, null, null, 0);
		}

		public form.SubForm DiplomaticRelations(data.CountryData country)
		{
			form.SubForm subForm = new form.SubForm(form.SubForm.TYPE_DIPLOMATIC_RELATIONS);
			subForm.arg1_ = country.id_;
			Push(subForm);
			return subForm;
		}

		/// <summary>
		/// The plan is invested in and its invest script runs; an industry plan's money was taken
		/// with its country, any other's is taken here.
		/// </summary>
		public void StartInvest(data.InvestData invest)
		{
			if(invest.type_ != 3) {
				SubMoney(invest.GetCost());
				AddReport(1, 4, invest.GetCost());
			}
			invest.state_ = InvestData.STATE_INVEST;
			invest.days_ = 0;
			ExecuteScript(invest.investScript_);
		}

		public data.CountryData GetIndustryCountry(data.InvestData invest)
		{
			return countryData_[save_.ints[(invest.id_ == 0) ? 59 : 60]];
		}

		/// <summary>
		/// Sends the judge: the exam of the judge's section starts with an empty log, and the judge
		/// boards with the next guests.
		/// </summary>
		public void DispatchJudgement(data.Character judge)
		{
			examChara_ = judge.id_;
			examSection_ = judge.id_ - CHARA_JUDGEMENTS;
			examMaxScore_ = rankData_[examSection_].maxScore_;
			// The log holds the visits of a stay, the latest first.
			examLog_ = new game.ExamLog[64];
			for(int i = 0; i < examLog_.Length; ++i) { examLog_[i] = new game.ExamLog(); }
			save_.ints[72] = 0;
		}

		/// <summary>
		/// The judge sent who is not yet aboard or on the way, or null.
		/// </summary>
		public data.Character GetWaitingJudge()
		{
			if(examChara_ == -1 || save_.ints[72] != 0) { return null; }
			for(int i = 0; i < allHumans_.Size(); ++i) {
				if(((game.Human)allHumans_.ElementAt(i)).characterIndex_ == examChara_) { return null; }
			}
			return characters_[examChara_];
		}

		/// <summary>
		/// The judge's impressions from the exam log: the facility visited most, the last items
		/// served, the last guest met and the weakest category judged, signed.
		/// </summary>
		public string CreateJudgeReport()
		{
			data.Character judge = characters_[examChara_];
			int[] visits = new int[chipModels_.Length];
			int most = -1;
			int[] item = null;
			int partner = -1;
			for(int i = examLog_.Length - 1; i >= 0; --i) {
				game.ExamLog log = examLog_[i];
				if(log.model_ == null) { continue; }
				int id = log.model_.id_;
				++visits[id];
				if(most == -1 || visits[id] >= visits[most]) { most = id; }
				item = log.item_ ?? item;
				partner = (log.partner_ != -1) ? log.partner_ : partner;
			}
			string report = form.MyFormBase.LT("　<0>での船旅を楽しませていただきました。", save_.strs[0]);
			if(most == -1) {
				report += form.MyFormBase.LT("\n　ただ、利用できる施設がありませんでした。");
			}
			else {
				report += form.MyFormBase.LT("\n　特に<0>が気に入りました。", chipModels_[most].name_);
			}
			if(item != null) {
				report += form.MyFormBase.LT("\n　<0>が印象に残っています。", itemData_[item[0]].name_);
			}
			if(partner != -1) {
				report += form.MyFormBase.LT("\n　<0>さんとの時間は良い思い出です。", characters_[partner].name_);
			}
			int weak = -1;
			for(int c = 0; c < examScore_.Length; ++c) {
				if(examMaxScore_[c] > 0 && (weak == -1 || examScore_[c] * examMaxScore_[weak] < examScore_[weak] * examMaxScore_[c])) { weak = c; }
			}
			report += form.MyFormBase.LT("\n　<0>にはもう一工夫欲しいですね。", EXAM_CATEGORY[weak]);
			return report + "\n<co=3c64c8>" + kairo.unity.util.StringUtil.FormatString(judge.name_, 28) + "</co>";
		}

		/// <summary>
		/// 10 for each point of the exam.
		/// </summary>
		public int GetPrizeBonus()
		{
			int sum = 0;
			for(int i = 0; i < examScore_.Length; ++i) { sum += examScore_[i]; }
			return sum * 10;
		}

		/// <summary>
		/// The full stars of the best ranks of all sections.
		/// </summary>
		public int GetTotalStar()
		{
			int stars = 0;
			for(int i = 0; i < greatestExamRank_.Length; ++i) { stars += EXAM_RANK_PARAM[greatestExamRank_[i]][0]; }
			return stars;
		}

		/// <summary>
		/// The theatre (chip model 138) bonus whose locationGroup_ is the dancer: found, it finds
		/// the dancer's programme. -1 when the programme is there from the start.
		/// </summary>
		public int GetTheaterBonusFromDancerId(int dancerId)
		{
			for(int i = 0; i < bonusData_.Length; ++i) {
				if(bonusData_[i].locationGroup_ == dancerId && SearchInteger(bonusData_[i].facilities_, 138) != -1) { return i; }
			}
			return -1;
		}

		public void AttainEstimation(game.Human human)
		{
			// The character gains a fan, and the guest's estimation starts again towards the new
			// maximum.
			data.Character chara = human.GetCharacter();
			chara.fan_ = ClampMax(chara.fan_ + 1, data.Character.POPULARITY_MAX);
			++chara.fanUpCount_;
			scriptArgEstimation_ = human.estimation_;
			human.estimation_ = 0;
			human.estimationMax_ = chara.GetEstimationMax();
		}

		/// <summary>
		/// The ship held in port by the excursion casts off.
		/// </summary>
		public void DepartureSignal()
		{
			SetPortState(5);
		}

		public void AddMoney(long money)
		{
			save_.lngs[0] += money;
		}

		public void SubMoney(long money)
		{
			save_.lngs[0] -= money;
		}

		/// <summary>
		/// Adds to the money report: report_[type][kind], type 0 income or 1 expense.
		/// </summary>
		public void AddReport(int type, int kind, int value)
		{
			report_[type][kind] += value;
		}

		/// <summary>
		/// The attraction of every facility on the ship.
		/// </summary>
		public int GetShipPopularity()
		{
			int popularity = 0;
			for(int i = 0; i < maps_[0].buildings_.Size(); ++i) {
				popularity += ((Building)maps_[0].buildings_.ElementAt(i)).attraction_;
			}
			return popularity;
		}

		public game.Human SearchHumanId(game.Map map, int id)
		{
			for(int i = 0; i < map.allHumans_.Size(); ++i) {
				game.Human human = (game.Human)map.allHumans_.ElementAt(i);
				if(human.id_ == id) { return human; }
			}
			return null;
		}

		public game.Human GetNodeHuman(game.Building building, int node)
		{
			for(int i = 0; i < building.humans_.Size(); ++i) {
				game.Human human = (game.Human)building.humans_.ElementAt(i);
				if(human.queueBaseNode_ == node) { return human; }
			}
			return null;
		}

		public int[] IntegerVectorToIntAry(java.util.Vector v)
		{
			int[] ret = new int[v.Size()];
			for(int i = 0; i < ret.Length; ++i) { ret[i] = ((JInteger)v.ElementAt(i)).IntValue(); }
			return ret;
		}

		public void PlaySe(int se)
		{
			kairo.unity.sound.SoundManager.PlaySe(se);
		}

		/// <summary>
		/// Column index of count equal columns over left..right with margin between them: [start, end].
		/// </summary>
		public int[] GetEvenlyDivisionArea(int left, int right, int margin, int index, int count)
		{
			int width = (right - left - margin * (count - 1)) / count;
			int start = left + index * (width + margin);
			return new int[]{ start, start + width };
		}

		public int GetFukidashiY(int y, int no, int time)
		{
			// A bubble pops up 4 pixels over its first 4 frames.
			return y - kairo.unity.graph.Graph.Easing(0, 4, 4, time, 100);
		}

		/// <summary>
		/// The theatre (chip model 138) and, with a programme, its show: seb 139 of resGame_, its
		/// frame turning with the counter.
		/// </summary>
		public void DrawTheater(kairo.unity.ui.Graphics g, int x, int y, bool a, int frame, bool b, int program, int counter)
		{
			this.DrawChipModel(g, this.chipModels_[138], x, y, a, frame, b);
			if(program != -1) {
				this.resGame_.DrawSeb(g, x, y, 139, counter / 10 % this.resGame_.seb[139].GetMaxFrame());
			}
		}

		public void DrawHuman(kairo.unity.ui.Graphics g, int x, int y, int motion, int frame, int scale, data.Character chara)
		{
			this.DrawHuman(g, x, y, motion, frame, scale, chara, 0);
		}

		public void DrawHuman(kairo.unity.ui.Graphics g, int x, int y, int motion, int frame, int scale, data.Character chara, int flags)
		{
			// The figure of a motion is one seb of resBody_, drawn unscaled; flags are not applied.
			this.resBody_.DrawSeb(g, x, y, motion, frame);
		}

		// An item icon is a frame of seb 77 of resCom_.
		public void DrawIcon(kairo.unity.ui.Graphics g, int x, int y, int icon)
		{
			this.resCom_.DrawSeb(g, x, y, 77, icon);
		}

		public void DrawBox(kairo.unity.ui.Graphics g, int left, int top, int right, int bottom)
		{
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
			g.FillRect(left, top, right - left, bottom - top);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(133, 207, 242));
			g.DrawRect(left, top, right - left - 1, bottom - top - 1);
		}
	}
}
