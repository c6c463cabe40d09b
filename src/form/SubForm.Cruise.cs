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
		private bool IsCountryList()
		{
			return type_ == TYPE_COUNTRY_LIST || type_ == TYPE_CRUISE_COUNTRY_SELECT;
		}

		private bool IsCountryPage()
		{
			return type_ == TYPE_COUNTRY || type_ == TYPE_OPEN_COUNTRY_SELECT || type_ == TYPE_START_COUNTRY_SELECT;
		}

		/// <summary>
		/// The countries a list opened from the menu shows: the open ones, or for the opening
		/// choice those not open yet that the home port is on good terms with (10 or more).
		/// </summary>
		private void InitCountries()
		{
			Vector v = new Vector();
			for(int n=0; n < apdat_.countryData_.Length; n++) {
				bool open = apdat_.countryData_[n].state_ == CountryData.STATE_OPEN;
				if(type_ == TYPE_OPEN_COUNTRY_SELECT ? !open && 10 <= apdat_.countryData_[apdat_.GetStartPort()].diplomaticRelations_[n] : open) {
					v.AddElement(new JInteger(n));
				}
			}
			list1_ = apdat_.IntegerVectorToIntAry(v);
			if(list1_.Length == 0) {
				Pop();
				Push("国交を開ける国がありません");
			}
		}

		private string CountryName(int country)
		{
			return (country == -1) ? LT("（なし）") : apdat_.countryData_[country].name_;
		}

		/// <summary>
		/// The plan's slots, the start first; the change screen points at select_ and shows its
		/// commands (soft labels 9, 13 and 20).
		/// </summary>
		private void DrawCruisePlan(Graphics g)
		{
			int[] plan = apdat_.cruisePlan_;
			bool change = type_ == TYPE_CRUISE_PLAN_CHANGE;
			int[] box = DrawWindow(g, 218, plan.Length*16 +46, change ? "クルーズプラン変更" : "クルーズプラン", 8, 8, 28, 80, WNDFLAG_BOX);
			int left = box[WNDRET_BOX_LEFT] +10;
			int y = box[WNDRET_BOX_TOP] +5;
			for(int n=0; n < plan.Length; n++, y += 16) {
				if(change && n == select_) {
					g.DrawString("▶", left -8, y);
				}
				g.DrawString((n == 0) ? LT("出発") : LT("観光<0>", n), left +4, y);
				g.DrawString(CountryName(plan[n]), left +70, y);
			}
			y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
			if(change) {
				DrawCommand(g, "決定", 60, y, 2, false, 0, true);
				DrawCommand(g, "解除", 120, y, 2, false, 0, true);
				DrawCommand(g, "説明", 180, y, 2, false, 0, true);
			}else {
				g.DrawString("決定ｷｰで国の情報", 120, y, 2);
			}
		}

		/// <summary>
		/// Six countries of list1_ from scrollValue_; page 0 shows their sea and sightseeing,
		/// page 1 their finance and resort.
		/// </summary>
		private void DrawCountryList(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 6*16 +46, (type_ == TYPE_COUNTRY_LIST) ? "国一覧" : "行き先を選ぶ", 8, 8, 28, 80, WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, page_, 2);
			DrawScroll(g, box, list1_.Length, 6, 0, -1);
			int left = box[WNDRET_BOX_LEFT] +10;
			int right = box[WNDRET_BOX_RIGHT] -10;
			int y = box[WNDRET_BOX_TOP] +5;
			for(int n = scrollValue_; n < scrollValue_ +6 && n < list1_.Length; n++, y += 16) {
				if(n == select_) {
					g.DrawString("▶", left -8, y);
				}
				g.DrawString(CountryName(list1_[n]), left +4, y);
				if(list1_[n] == -1) {
					continue;
				}
				CountryData d = apdat_.countryData_[list1_[n]];
				if(page_ == 0) {
					g.DrawString(apdat_.areaData_[d.area_].name_, right -50, y, 4);
					g.DrawString(LT("<0>%", d.excursionGauge_*100/d.excursionGaugeMax_), right, y, 4);
				}else {
					g.DrawString(LT("財政<0>", d.finance_), right -50, y, 4);
					g.DrawString(LT("観光<0>", d.resort_), right, y, 4);
				}
			}
			DrawCommand(g, "国の情報", 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2, false, 0, true);
		}

		/// <summary>
		/// Country list1_[page_] in full, with how many of its people are known.
		/// </summary>
		private void DrawCountryPage(Graphics g)
		{
			CountryData d = apdat_.countryData_[list1_[page_]];
			string title = (type_ == TYPE_OPEN_COUNTRY_SELECT) ? "国交を開く" : (type_ == TYPE_START_COUNTRY_SELECT) ? "出発する国" : "国の情報";
			int[] box = DrawWindow(g, 218, 142, title, 8, 8, 28, 80, WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, page_, list1_.Length);
			apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_LEFT] +10, box[WNDRET_BOX_TOP] +6, 101, d.island_);
			int left = box[WNDRET_BOX_LEFT] +44;
			int y = box[WNDRET_BOX_TOP] +6;
			g.DrawString(d.name_, left, y);
			g.DrawString(apdat_.areaData_[d.area_].name_, left, y += 18);
			int known = 0;
			for(int n=0; n < d.people_.Length; n++) {
				if(apdat_.characters_[d.people_[n]].state_ != Character.STATE_UNFINDED) {
					known++;
				}
			}
			g.DrawString(LT("財政 <0>", d.finance_), left, y += 18);
			g.DrawString(LT("観光 <0>", d.resort_), left, y += 18);
			g.DrawString(LT("観光達成度 <0>%", d.excursionGauge_*100/d.excursionGaugeMax_), left, y += 18);
			g.DrawString(LT("知り合い <0>人", known), left, y += 18);
			string fire = (type_ == TYPE_OPEN_COUNTRY_SELECT) ? "決定ｷｰでこの国と国交を開く" : (type_ == TYPE_START_COUNTRY_SELECT) ? "決定ｷｰでこの国から出発" : "決定ｷｰで知り合い一覧";
			g.DrawString(fire, 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2);
		}

		/// <summary>
		/// Four of the people in list1_ from scrollValue_, with their words.
		/// </summary>
		private void DrawPeople(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 4*32 +46, "知り合い", 8, 8, 28, 80, WNDFLAG_BOX);
			DrawScroll(g, box, list1_.Length, 4, 0, -1);
			int left = box[WNDRET_BOX_LEFT] +10;
			int y = box[WNDRET_BOX_TOP] +5;
			for(int n = scrollValue_; n < scrollValue_ +4 && n < list1_.Length; n++, y += 32) {
				Character c = apdat_.characters_[list1_[n]];
				g.DrawString(c.name_, left, y);
				g.DrawString(c.explain_, left +8, y +15);
			}
		}

		/// <summary>
		/// The guests back from the excursion (ary1_) come in one behind another from the right;
		/// list3_ counts their events by type.
		/// </summary>
		private void InitExcursionResult()
		{
			list1_ = new int[ary1_.Size()];
			for(int n=0; n < list1_.Length; n++) {
				list1_[n] = 240 +n*24;
			}
			list3_ = new int[2];
		}

		/// <summary>
		/// The guests walking past the ticket point with the fares they pay (ary2_), the total, and
		/// a mark over the guest whose event waits for FIRE.
		/// </summary>
		private void DrawExcursionResult(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 120, LT("<0>観光ツアー", apdat_.countryData_[apdat_.save_.ints[42]].name_), 8, 8, 28, 80, WNDFLAG_BOX);
			int y = box[WNDRET_BOX_TOP] +70;
			for(int n=0; n < list1_.Length; n++) {
				if(box[WNDRET_BOX_LEFT] < list1_[n] && list1_[n] < box[WNDRET_BOX_RIGHT]) {
					Human h = (Human)ary1_.ElementAt(n);
					apdat_.DrawHuman(g, list1_[n], y, 0, frame_ /6 %4, 100, h.GetCharacter());
					if(list2_ != null && list2_[0] == n) {
						g.DrawString("！", list1_[n], y -40, 2);
					}
				}
			}
			for(int n=0; n < ary2_.Size(); n++) {
				int[] ua = (int[])ary2_.ElementAt(n);
				g.DrawString(YEN(ua[8]), ua[5], y +ua[6] -ua[7], 2);
			}
			g.DrawString(LT("ツアー収入 <0>", YEN(value1_)), box[WNDRET_BOX_LEFT] +10, box[WNDRET_BOX_TOP] +6);
			if(value2_ == 1) {
				g.DrawString("決定ｷｰで出港", 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2);
			}
		}
	}
}
