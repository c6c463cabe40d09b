using System;
using System.Linq;

using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		// The type ids fill 32..57 around the literal ids the forms already use (1, 2, 6, 8, 14,
		// 16-18, 20-23, 25-31, 41, 43); INDUSTRY_RESULT 43 is script command 36's screen and
		// DIPLOMATIC_RELATIONS 41 the one shown when a country opens. The event ids 222, 223 and
		// 228 are free event rows.
		public const int TYPE_SORT_MENU = 34;
		public const int TYPE_SPSET_LIST = 40;
		public const int TYPE_OPEN_COUNTRY_SELECT = 50;
		public const int TYPE_MOOD_TOP10 = 33;
		public const int TYPE_SAVE_OR_PHOTO = 49;
		public const int TYPE_LODGING_GROUP_LIST = 32;
		public const int TYPE_LODGING_LIST = 35;
		public const int TYPE_DICTIONARY = 44;
		public const int TYPE_THEATER_DICTIONARY = 52;
		public const int TYPE_INDUSTRY_SELECT = 42;
		public const int TYPE_INDUSTRY_RESULT = 43;
		public const int TYPE_COUNTRY_LIST = 47;
		public const int TYPE_COUNTRY = 36;
		public const int TYPE_START_COUNTRY_SELECT = 37;
		public const int TYPE_CRUISE_COUNTRY_SELECT = 38;
		public const int TYPE_CRUISE_PLAN = 39;
		public const int TYPE_CRUISE_PLAN_CHANGE = 45;
		public const int TYPE_PEOPLE = 46;
		public const int TYPE_GUIDEBOOK = 53;
		public const int TYPE_DISPATCH_SELECT = 48;
		public const int TYPE_EXCURSION_RESULT = 51;
		public const int TYPE_DIPLOMATIC_RELATIONS = 41;
		public const int TYPE_BUILD_LIST = 55;
		public const int EVENT_EXPL_CRUISEPLAN_FROM = 222;
		public const int EVENT_EXPL_CRUISEPLAN_TO = 223;
		public const int EVENT_COMPLETE_TOUR = 228;
		public static readonly string[] BUTTONSTR_HAI_IIE = { "はい", "いいえ" };
		// The wait of script command 9, and the kinds (mode_) of the type-23 notice.
		private const int TYPE_WAIT = 24;
		private const int NOTICE_EVENT = 0;
		private const int NOTICE_TALK = 1;
		private const int NOTICE_NEWS = 2;
		// Per type id (up to 57) a layout row; [2] is the extra y offset over GameForm. Every
		// type shares the one row of zeros.
		public static int[][] configData_ = Enumerable.Repeat(new int[3], 58).ToArray();
		public main.AppData apdat_;
		public kairo.unity.ui.Canvas canvas_;
		public kairo.unity.ui.FormManager formMan_;
		public int type_;
		public int x_;
		public int y_;
		public int result_;
		public int dialogId_;
		public int page_;
		public int mode_;
		public int select_;
		public int scrollValue_;
		public int frame_;
		public int frame2_;
		public int frame3_;
		public int loopCounter_;
		public int arg1_;
		public int arg2_;
		public int value1_;
		public int value2_;
		public int value3_;
		public int[] list1_;
		public int[] list2_;
		public int[] list3_;
		public int[] buildInfoPages_;
		public bool[] selectList_;
		public java.util.Vector ary1_;
		public java.util.Vector ary2_;
		public java.util.Vector ary3_;
		public bool link_;
		public long touchInvalidTime_;
		public bool makeChartResource_;
		public form.SubForm dialog_;
		public data.ChipModel chipModel_;
		public data.ItemData item_;
		public data.InvestData invest_;
		public data.Character chara_;
		public game.MapChip mapchip_;
		public game.Human human_;
		public game.DelayEvent delayEvent_;
		public kairo.unity.ui.TextLayout textLay_;
		public kairo.unity.ui.ResourceManager[] resEvents_;

		// Menu entries {label, id}: the main menu opens the screen of type id, the sort menu sorts
		// the list below it by key id (SubForm.Update.cs).
		private static readonly (string label, int id)[] MENU_MAIN = {
			("建設", TYPE_BUILD_LIST),
			("クルーズプラン", TYPE_CRUISE_PLAN),
			("プラン変更", TYPE_CRUISE_PLAN_CHANGE),
			("国一覧", TYPE_COUNTRY_LIST),
			("国交を開く", TYPE_OPEN_COUNTRY_SELECT),
			("ショップ", 21),
			("投資", 26),
			("リスト", 18),
			("施設一覧", 30),
			("審査員の派遣", TYPE_DISPATCH_SELECT),
			("ボーナス図鑑", TYPE_DICTIONARY),
			("シアター辞典", TYPE_THEATER_DICTIONARY),
			("セーブ", TYPE_SAVE_OR_PHOTO),
		};
		private static readonly (string label, int id)[] MENU_SORT = {
			("品質", 22),
			("集客力", 23),
			("料金", 24),
			("来場者数", 25),
			("先月の利益", 26),
		};
		private const int MENU_WIDTH = 110;
		// The build list's rows after the facilities: the modes that need no model.
		private static readonly (string label, int id)[] BUILD_MODES = {
			("撤去", GameForm.STATE_DESTRUCT),
			("移動", GameForm.STATE_REPLACE),
			("デッキ切替", GameForm.STATE_DECK),
			("全体図", GameForm.STATE_MAP),
		};
		private const int BUILD_LIST_ROWS = 8;

		// The buttons of a dialog (type 1); its text is in textLay_.
		private string[] buttons_;

		public SubForm() : base(4)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			result_ = -1;
			ary1_ = new java.util.Vector();
			ary2_ = new java.util.Vector();
			ary3_ = new java.util.Vector();
		}

		public SubForm(int type) : this()
		{
			type_ = type;
			if(type == TYPE_SORT_MENU) {
				list2_ = new int[MENU_SORT.Length];
			}
			if(type == TYPE_BUILD_LIST) {
				MakeBuildList();
			}
		}

		/// <summary>
		/// A form at (x, y): GameForm's main menu sits below the top bar.
		/// </summary>
		public SubForm(int type, int x, int y) : this(type)
		{
			x_ = x;
			y_ = y;
		}

		/// <summary>
		/// A notice with an OK button.
		/// </summary>
		public static form.SubForm MakeDialog(string text)
		{
			return MakeDialog(text, new string[]{ "OK" });
		}

		/// <summary>
		/// A question; result_ becomes the index of the chosen button, the last one on back.
		/// </summary>
		public static form.SubForm MakeDialog(string text, string[] buttons)
		{
			SubForm s = MakeText(1, 0, text);
			s.buttons_ = buttons;
			return s;
		}

		/// <summary>
		/// A form of the type showing text in textLay_; mode_ tells a notice's kind.
		/// </summary>
		private static form.SubForm MakeText(int type, int mode, string text)
		{
			SubForm s = new SubForm(type);
			s.mode_ = mode;
			s.textLay_ = new TextLayout(false, true);
			s.textLay_.SetSize(168, 0);
			s.textLay_.SetLineSpace(4);
			s.textLay_.SetText(text);
			s.textLay_.Flush();
			return s;
		}

		/// <summary>
		/// The ride character speaks talk talkId, &lt;n&gt; filled from the tab-separated args.
		/// </summary>
		public static form.SubForm MakeTalkForm(int talkId, string args)
		{
			return MakeTalkForm(AppData.GetInstance().talks_[talkId], args);
		}

		public static form.SubForm MakeTalkForm(string talkText, string args)
		{
			return MakeText(23, NOTICE_TALK, StringUtil.Replace(talkText, args));
		}

		public static form.SubForm MakeNews(int newsId, string args)
		{
			return MakeText(23, NOTICE_NEWS, StringUtil.Replace(AppData.GetInstance().news_[newsId], args));
		}

		public static form.SubForm MakeEvent(string eventMsg, string args)
		{
			return MakeText(23, NOTICE_EVENT, StringUtil.Replace(eventMsg, args));
		}

		/// <summary>
		/// Closes itself after the frames, drawing nothing: the script waits.
		/// </summary>
		public static form.SubForm MakeWait(int frames)
		{
			SubForm s = new SubForm(TYPE_WAIT);
			s.value1_ = frames;
			return s;
		}

		public bool IsMenu()
		{
			return type_ == 2 || type_ == TYPE_SORT_MENU;
		}

		public override bool Update()
		{
			if(type_ == 1) {
				return UpdateDialog();
			}
			if(type_ == 17 || type_ == 29 || type_ == TYPE_DIPLOMATIC_RELATIONS || type_ == 8) {
				// These notices close with FIRE, as type 23 does.
				apdat_.resCom_.seb[8].Frame();
				return !canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE) || Pop();
			}
			if(type_ == TYPE_WAIT) {
				return ++frame_ < value1_ || Pop();
			}
			if(type_ == 2) {
				// The chosen screen takes the menu's place.
				int[] p = FrameMenu();
				if(p != null) {
					Push(new SubForm(p[0]));
					return Pop();
				}
				return true;
			}
			if(type_ == 16) {
				return UpdateBuildInfo();
			}
			if(type_ == TYPE_BUILD_LIST) {
				return UpdateBuildList();
			}
			return UpdateOtherWindows();
		}

		private bool UpdateDialog()
		{
			int n = buttons_.Length;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) select_ = (select_ -1 +n) % n;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) select_ = (select_ +1) % n;
			if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
				result_ = select_;
				return Pop();
			}
			if(apdat_.IsPushSoftLabel(3)) {
				result_ = n -1;
				return Pop();
			}
			return true;
		}

		/// <summary>
		/// UP/DOWN move select_ round the count rows; the scroll follows it.
		/// </summary>
		public void ScrollControl(int count, int visible)
		{
			if(count <= 0) {
				return;
			}
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP)) select_ = (select_ -1 +count) % count;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN)) select_ = (select_ +1) % count;
			ScrollUpdate(count, visible);
		}

		/// <summary>
		/// Moves scrollValue_ the least that shows select_ among the visible rows, within the list.
		/// </summary>
		public void ScrollUpdate(int count, int visible)
		{
			scrollValue_ = AppData.Clamp(scrollValue_, select_ -visible +1, select_);
			scrollValue_ = AppData.ClampMin(AppData.ClampMax(scrollValue_, count -visible), 0);
		}

		/// <summary>
		/// A scroll bar at the box's right edge when the count rows pass the visible ones. The
		/// last two arguments are 0 and -1 at every call and change nothing.
		/// </summary>
		public void DrawScroll(Graphics g, int[] box, int count, int visible, int a, int b)
		{
			if(count <= visible) {
				return;
			}
			int top = box[WNDRET_BOX_TOP] + 2;
			int h = box[WNDRET_BOX_BOTTOM] - 2 - top;
			int barH = Math.Max(h * visible / count, 6);
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.FillRect(box[WNDRET_BOX_RIGHT] - 5, top + (h - barH) * scrollValue_ / (count - visible), 3, barH);
		}

		private (string label, int id)[] MenuItems()
		{
			return (type_ == TYPE_SORT_MENU) ? MENU_SORT : MENU_MAIN;
		}

		/// <summary>
		/// The menu's frame: UP/DOWN move over the entries, FIRE returns {entry id}, back closes the
		/// menu; null when nothing is chosen.
		/// </summary>
		public int[] FrameMenu()
		{
			(string label, int id)[] items = MenuItems();
			int n = items.Length;
			if(n > 0) {
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP)) select_ = (select_ -1 +n) % n;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN)) select_ = (select_ +1) % n;
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
					return new int[]{ items[select_].id };
				}
			}
			if(apdat_.IsPushSoftLabel(3)) {
				Pop();
			}
			return null;
		}

		public void _draw(Graphics g)
		{
			if(type_ == TYPE_SAVE_OR_PHOTO || type_ == TYPE_GUIDEBOOK || type_ == TYPE_DISPATCH_SELECT || type_ == TYPE_THEATER_DICTIONARY) {
				DrawSaveJudgingTheater(g);
			}else {
				DrawFacilityWindows(g);
			}
		}

		// The types DrawFacilityWindows leaves: the menus, the dialog, the notices and the lists.
		public void DrawOtherWindows(Graphics g)
		{
			if(IsMenu()) {
				DrawMenu(g);
			}else if(type_ == 1) {
				DrawDialog(g);
			}else if(type_ == 23) {
				DrawNotice(g);
			}else if(type_ == 17) {
				DrawChipModelNotice(g);
			}else if(type_ == 29) {
				DrawCharacterNotice(g);
			}else if(type_ == TYPE_DIPLOMATIC_RELATIONS) {
				DrawDiplomaticRelations(g);
			}else if(type_ == 25) {
				DrawItemSelect(g);
			}else if(type_ == TYPE_BUILD_LIST) {
				DrawBuildList(g);
			}else if(type_ == TYPE_CRUISE_PLAN || type_ == TYPE_CRUISE_PLAN_CHANGE) {
				DrawCruisePlan(g);
			}else if(IsCountryList()) {
				DrawCountryList(g);
			}else if(IsCountryPage()) {
				DrawCountryPage(g);
			}else if(type_ == TYPE_PEOPLE) {
				DrawPeople(g);
			}else if(IsShop()) {
				DrawShop(g);
			}else if(type_ == 8) {
				DrawSave(g);
			}else if(type_ == TYPE_EXCURSION_RESULT) {
				DrawExcursionResult(g);
			}else if(type_ == 18 || type_ == 20 || type_ == 28 || type_ == 30 || type_ == 31 || type_ == TYPE_MOOD_TOP10 || type_ == TYPE_LODGING_GROUP_LIST || type_ == TYPE_LODGING_LIST) {
				DrawList(g);
			}else if(type_ == TYPE_DICTIONARY) {
				DrawDictionary(g);
			}
		}

		/// <summary>
		/// A menu window at the form's place: the entries, the cursor and the back label.
		/// </summary>
		private void DrawMenu(Graphics g)
		{
			(string label, int id)[] items = MenuItems();
			DrawFrame(g, 0, 16, MENU_WIDTH, items.Length*18 +28, (type_ == 2) ? "メニュー" : "並べ替え", 80);
			int y = 24;
			for(int i = 0; i < items.Length; i++, y += 18) {
				if(i == select_) {
					g.DrawString("▶", 6, y);
				}
				DrawCommand(g, items[i].label, 22, y, 0, i == select_, 0, true);
			}
			DrawCommand(g, "もどる", MENU_WIDTH/2, y +2, 2, false, 0, true);
		}

		/// <summary>
		/// list1_: the chip models the player may build (unlocked, or owned where counted), as
		/// model ids, then the other modes as -state.
		/// </summary>
		private void MakeBuildList()
		{
			System.Collections.Generic.List<int> rows = new System.Collections.Generic.List<int>();
			foreach(data.ChipModel model in apdat_.chipModels_) {
				bool counted = model.Check(32);
				bool road = model.type_ == data.ChipModel.TYPE_FLOOR && !model.Check(16);
				if(model.name_ != null && (road || model.Check(16)) && (counted ? apdat_.haveChipModels_[model.id_] > 0 : model.state_ == data.ChipModel.STATE_UNLOCK)) {
					rows.Add(model.id_);
				}
			}
			foreach((string label, int id) mode in BUILD_MODES) {
				rows.Add(-mode.id);
			}
			list1_ = rows.ToArray();
		}

		private string BuildListLabel(int id)
		{
			if(id < 0) {
				return BUILD_MODES.First(m => m.id == -id).label;
			}
			data.ChipModel model = apdat_.chipModels_[id];
			return model.Check(32) ? LT("<0> ×<1>", model.name_ +"\t" +apdat_.haveChipModels_[id]) : model.name_;
		}

		/// <summary>
		/// FIRE enters the row's mode on the ship screen: a floor is laid as a road, the stairway
		/// by its stairwell, any other model built.
		/// </summary>
		private bool UpdateBuildList()
		{
			ScrollControl(list1_.Length, BUILD_LIST_ROWS);
			if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
				int id = list1_[select_];
				if(id < 0) {
					apdat_.frmGame_.StartBuild(-id, -1);
				}else {
					data.ChipModel model = apdat_.chipModels_[id];
					int state = (model.type_ == data.ChipModel.TYPE_FLOOR && !model.Check(16)) ? GameForm.STATE_BUILD_ROAD : (id == GameForm.STAIRWAY_MODEL) ? GameForm.STATE_BUILD_STAIRWAY : GameForm.STATE_BUILD;
					apdat_.frmGame_.StartBuild(state, id);
				}
				return Pop();
			}
			if(apdat_.IsPushSoftLabel(3)) {
				return Pop();
			}
			return true;
		}

		private void DrawBuildList(Graphics g)
		{
			int h = BUILD_LIST_ROWS*18 +28;
			DrawFrame(g, 0, 16, 160, h, "建設", 80);
			int y = 24;
			for(int i = scrollValue_; i < Math.Min(list1_.Length, scrollValue_ +BUILD_LIST_ROWS); i++, y += 18) {
				if(i == select_) {
					g.DrawString("▶", 6, y);
				}
				DrawCommand(g, BuildListLabel(list1_[i]), 22, y, 0, i == select_, 0, true);
			}
			DrawScroll(g, new int[]{ 0, 0, 0, 0, 0, 16, 160, 16 +h }, list1_.Length, BUILD_LIST_ROWS, 0, -1);
			DrawCommand(g, "もどる", 80, 16 +h -20, 2, false, 0, true);
		}

		private void DrawDialog(Graphics g)
		{
			int[] box = DrawWindow(g, 200, textLay_.GetHeight() +44, string.Empty, 8, 8, 28, 80, WNDFLAG_BOX);
			textLay_.Draw(g, box[WNDRET_BOX_LEFT] +8, box[WNDRET_BOX_TOP] +5, 0);
			int y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
			int n = buttons_.Length;
			for(int i = 0; i < n; i++) {
				int[] rect = DrawCommand(g, buttons_[i], 120 +(2*i -n +1)*45, y, 2, i == select_, 0, true);
				if(i == select_ && n > 1) {
					g.DrawString("▶", rect[0] -12, y);
				}
			}
		}

		/// <summary>
		/// A talk under the ride character's name, a news under the paper's, an event message
		/// bare; the marker asks for FIRE.
		/// </summary>
		private void DrawNotice(Graphics g)
		{
			string title = string.Empty;
			if(mode_ == NOTICE_TALK) {
				title = apdat_.characters_[apdat_.save_.ints[8]].name_;
			}else if(mode_ == NOTICE_NEWS) {
				title = LT("ｸﾙｰｽﾞｴｸｽﾌﾟﾚｽ");
			}
			int[] box = DrawWindow(g, 200, textLay_.GetHeight() +30, title, 8, 8, 14, 80, WNDFLAG_BOX);
			textLay_.Draw(g, box[WNDRET_BOX_LEFT] +8, box[WNDRET_BOX_TOP] +5, 0);
			DrawFireMarker(g, box);
		}

		private void DrawFireMarker(Graphics g, int[] box)
		{
			apdat_.resCom_.seb[8].Draw(g, box[WNDRET_BOX_RIGHT] -5, box[WNDRET_BOTTOM] -5, apdat_.resCom_.img, -1);
		}

		/// <summary>
		/// A facility obtained: its picture and name, with the count when arg1_ is 1.
		/// </summary>
		private void DrawChipModelNotice(Graphics g)
		{
			int[] box = DrawWindow(g, 200, 120, LT("新しい施設"), 8, 8, 14, 80, WNDFLAG_BOX);
			apdat_.DrawChipModel(g, chipModel_, 120, box[WNDRET_BOX_TOP] +50, false, 0, false);
			g.DrawString(LT("『<0>』", chipModel_.name_), 120, box[WNDRET_BOX_TOP] +60, 2);
			g.DrawString((arg1_ == 1) ? LT("を<0>個手に入れました", arg2_) : LT("が建てられるようになりました"), 120, box[WNDRET_BOX_TOP] +78, 2);
			DrawFireMarker(g, box);
		}

		/// <summary>
		/// The characters met, by name; arg1_ 1 tells they came at an invitation.
		/// </summary>
		private void DrawCharacterNotice(Graphics g)
		{
			int[] box = DrawWindow(g, 200, list1_.Length*16 +46, LT("新しい出会い"), 8, 8, 14, 80, WNDFLAG_BOX);
			int y = box[WNDRET_BOX_TOP] +6;
			for(int i = 0; i < list1_.Length; i++, y += 16) {
				g.DrawString(apdat_.characters_[list1_[i]].name_, 120, y, 2);
			}
			g.DrawString((arg1_ == 1) ? LT("が招待に応じてくれました！") : LT("と知り合いになりました！"), 120, y +4, 2);
			DrawFireMarker(g, box);
		}

		/// <summary>
		/// Country arg1_'s relations with every other country; arg2_ 1 tells it was just opened.
		/// </summary>
		private void DrawDiplomaticRelations(Graphics g)
		{
			data.CountryData[] countries = apdat_.countryData_;
			int[] box = DrawWindow(g, 200, countries.Length*16 +46, LT("<0>の国交", countries[arg1_].name_), 8, 8, 14, 80, WNDFLAG_BOX);
			int y = box[WNDRET_BOX_TOP] +6;
			if(arg2_ == 1) {
				g.DrawString(LT("<0>への航路が開かれました！", countries[arg1_].name_), 120, y, 2);
			}
			for(int i = 0; i < countries.Length; i++) {
				if(i != arg1_) {
					y += 16;
					g.DrawString(countries[i].name_, box[WNDRET_BOX_LEFT] +8, y);
					g.DrawString(LT("友好度 <0>", countries[arg1_].diplomaticRelations_[i]), box[WNDRET_BOX_RIGHT] -8, y, 4);
				}
			}
			DrawFireMarker(g, box);
		}
	}
}
