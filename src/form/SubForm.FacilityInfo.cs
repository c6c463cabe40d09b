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
		// The pages of the facility information (type 16): 0 overview, 2 programme, 3 affinity,
		// 4 customer history, 5 items used.
		private const int INFO_OVERVIEW = 0;
		private const int INFO_PROGRAM = 2;
		private const int INFO_AFFINITY = 3;
		private const int INFO_HISTORY = 4;
		private const int INFO_ITEMS = 5;

		/// <summary>
		/// The set-up of the facility information (16) and the upgrade result (22), from the
		/// chipModel_, mapchip_ and item_ their opener gives, of the dictionaries and the judging.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			if(type_ == 16) {
				InitBuildInfo();
			}else if(type_ == 22) {
				InitUpgrade();
			}else if(type_ == TYPE_COUNTRY_LIST || type_ == TYPE_OPEN_COUNTRY_SELECT || type_ == TYPE_START_COUNTRY_SELECT) {
				InitCountries();
			}else if(IsShop()) {
				InitShop();
			}else if(type_ == 8) {
				InitSave();
			}else if(type_ == TYPE_EXCURSION_RESULT) {
				InitExcursionResult();
			}else if(type_ == TYPE_DICTIONARY) {
				InitDictionary();
			}else if(type_ == TYPE_THEATER_DICTIONARY) {
				InitTheaterDictionary();
			}else if(type_ == TYPE_GUIDEBOOK) {
				InitGuidebook();
			}else if(type_ == TYPE_DISPATCH_SELECT) {
				InitDispatch();
			}else {
				InitList();
			}
			return true;
		}

		private void InitBuildInfo()
		{
			Building building = (mapchip_ == null) ? null : mapchip_.GetBuilding();
			Vector pages = new Vector();
			pages.AddElement(new JInteger(INFO_OVERVIEW));
			// The overview and the affinity page scroll to the bonuses in force (entry 0 is the page).
			ary3_.AddElement(new int[0]);
			ary2_.AddElement(new int[0]);
			link_ = true;
			if(building != null) {
				ary3_.AddElement(building.GetBonuses(BonusData.TYPE_LOCATION));
				ary2_.AddElement(building.GetBonuses(BonusData.TYPE_COMBINATION));
				ary1_ = building.visitorRecords_;
				link_ = CheckLink(building);
			}
			if(chipModel_.Check(16384)) {
				if(building != null && chipModel_.specialSettingName_.Length > 0) {
					pages.AddElement(new JInteger(INFO_PROGRAM));
				}
				pages.AddElement(new JInteger(INFO_AFFINITY));
				if(building != null) {
					pages.AddElement(new JInteger(INFO_HISTORY));
				}
				if(GetUsedItems().Length > 0) {
					pages.AddElement(new JInteger(INFO_ITEMS));
				}
			}
			buildInfoPages_ = apdat_.IntegerVectorToIntAry(pages);
		}

		/// <summary>
		/// A building is reached when a floor cell free of buildings lies beside its footprint.
		/// </summary>
		private static bool CheckLink(Building building)
		{
			MapChip chip = building.mapchip_;
			MapChip[][] chips = chip.map_.GetDeckMapChips(chip.deck_);
			for(int y = chip.yi_ - building.model_.sizeHeight_; y <= chip.yi_ + 1; ++y) {
				for(int x = chip.xi_ - building.model_.sizeWidth_; x <= chip.xi_ + 1; ++x) {
					if(0 <= y && y < chips.Length && 0 <= x && x < chips[y].Length && chips[y][x] != null
						&& chips[y][x].GetBuilding() == null && !chips[y][x].IsEmptyChip()) {
						return true;
					}
				}
			}
			return false;
		}

		private int[] GetUsedItems()
		{
			Vector items = new Vector();
			for(int i = 0; i < chipModel_.itemUseNum_.Length; ++i) {
				if(chipModel_.itemUseNum_[i] > 0) { items.AddElement(new JInteger(i)); }
			}
			return apdat_.IntegerVectorToIntAry(items);
		}

		/// <summary>
		/// Uses item_ on the facility: each effect row of its data_ is {0, charge} or {1, quality}
		/// (the model's extras, kept at 0 or above), {3, affinity id, amount} or {6, attraction},
		/// the last two given as prizes on the result's next pages. list1_ gets the changes of
		/// charge and quality, list3_ both before and after.
		/// </summary>
		private void InitUpgrade()
		{
			int[] before = GetChargeAndQuality();
			Vector affinities = new Vector();
			Vector attraction = new Vector();
			for(int i = 0; i < item_.data_.Length; ++i) {
				int[] effect = item_.data_[i];
				if(effect[0] == 0) {
					chipModel_.extraCharge_ = AppData.ClampMin(chipModel_.extraCharge_ + effect[1], 0);
				}else if(effect[0] == 1) {
					chipModel_.extraQuality_ = AppData.ClampMin(chipModel_.extraQuality_ + effect[1], 0);
				}else if(effect[0] == 3) {
					affinities.AddElement(new int[]{ effect[1], effect[2] });
				}else if(effect[0] == 6) {
					attraction.AddElement(new int[]{ 0, effect[1] });
				}
			}
			AddPrize(3, affinities);
			AddPrize(6, attraction);
			chipModel_.itemUseNum_[item_.id_]++;
			int[] after = GetChargeAndQuality();
			list1_ = new int[]{ after[0] - before[0], after[1] - before[1] };
			list3_ = new int[]{ before[0], before[1], after[0], after[1] };
		}

		private void AddPrize(int kind, Vector rows)
		{
			if(rows.Size() > 0) {
				int[][] changes = new int[rows.Size()][];
				for(int i = 0; i < changes.Length; ++i) { changes[i] = (int[])rows.ElementAt(i); }
				ary1_.AddElement(new JInteger(kind));
				ary1_.AddElement(changes);
			}
		}

		private int[] GetChargeAndQuality()
		{
			Building building = (mapchip_ == null) ? null : mapchip_.GetBuilding();
			if(building == null) {
				return new int[]{ chipModel_.GetCharge(), chipModel_.GetQuality() };
			}
			return new int[]{ building.GetCharge(), building.GetQuality() };
		}

		/// <summary>
		/// Facility information input: LEFT/RIGHT turn the pages, UP/DOWN scroll, FIRE opens the
		/// item choice on the overview or the programme choice; there LEFT/RIGHT choose and FIRE
		/// sets the programme unless another theatre has it exclusively. Back leaves the choice,
		/// then the screen.
		/// </summary>
		private bool UpdateBuildInfo()
		{
			loopCounter_++;
			Building building = (mapchip_ == null) ? null : mapchip_.GetBuilding();
			int page = buildInfoPages_[page_];
			if(mode_ == 1) {
				int n = list1_.Length;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) select_ = (select_ -1 +n) % n;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) select_ = (select_ +1) % n;
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE) && !CheckProgramElsewhere(building, list1_[select_])) {
					building.specialSetting_ = list1_[select_];
				}else if(apdat_.IsPushSoftLabel(3)) {
					mode_ = 0;
				}
				return true;
			}
			int turn = 0;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) turn = -1;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) turn = 1;
			if(turn != 0 && buildInfoPages_.Length > 1) {
				page_ = (page_ +turn +buildInfoPages_.Length) % buildInfoPages_.Length;
				scrollValue_ = 0;
				if(buildInfoPages_[page_] == INFO_ITEMS) {
					list1_ = GetUsedItems();
				}
				return true;
			}
			int count = (page == INFO_OVERVIEW) ? ary3_.Size() : (page == INFO_AFFINITY) ? ary2_.Size() : (page == INFO_HISTORY) ? ary1_.Size() -5 : (page == INFO_ITEMS) ? list1_.Length -6 : 1;
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP)) scrollValue_ = AppData.ClampMin(scrollValue_ -1, 0);
			if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN)) scrollValue_ = AppData.Clamp(scrollValue_ +1, 0, AppData.ClampMin(count -1, 0));
			if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
				if(page == INFO_OVERVIEW && scrollValue_ == 0 && building != null && chipModel_.Check(16384)) {
					Vector usable = new Vector();
					for(int i = 0; i < apdat_.itemData_.Length; ++i) {
						ItemData item = apdat_.itemData_[i];
						if(item.state_ != ItemData.STATE_UNFINDED && (item.category_ == CategoryData.ID_ITEM || AppData.SearchInteger(chipModel_.registEnableItems_, i) != -1)) {
							usable.AddElement(new JInteger(i));
						}
					}
					if(usable.Size() == 0) {
						return Push("使えるｱｲﾃﾑがありません");
					}
					SubForm items = new SubForm(25);
					items.mapchip_ = mapchip_;
					items.chipModel_ = chipModel_;
					items.list1_ = apdat_.IntegerVectorToIntAry(usable);
					return Push(items);
				}
				if(page == INFO_PROGRAM) {
					Vector programs = new Vector();
					programs.AddElement(new JInteger(-1));
					for(int i = 0; i < apdat_.itemData_.Length; ++i) {
						if(apdat_.itemData_[i].specialSettingFacility_ == chipModel_.id_ && apdat_.itemData_[i].state_ != ItemData.STATE_UNFINDED) {
							programs.AddElement(new JInteger(i));
						}
					}
					list1_ = apdat_.IntegerVectorToIntAry(programs);
					select_ = AppData.ClampMin(AppData.SearchInteger(list1_, building.specialSetting_), 0);
					mode_ = 1;
				}
			}else if(apdat_.IsPushSoftLabel(3)) {
				return Pop();
			}
			return true;
		}

		/// <summary>
		/// An exclusive programme (data_[0][0] not 0) set in another theatre.
		/// </summary>
		private bool CheckProgramElsewhere(Building building, int program)
		{
			if(program == -1 || apdat_.itemData_[program].data_[0][0] == 0) {
				return false;
			}
			Vector theaters = apdat_.maps_[0].modelTable_[chipModel_.id_];
			for(int i = 0; i < theaters.Size(); ++i) {
				Building other = (Building)theaters.ElementAt(i);
				if(other != building && other.specialSetting_ == program) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The item choice (25): the items with their stock, five rows.
		/// </summary>
		private void DrawItemSelect(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 120, "ｱｲﾃﾑを使う", 8, 8, 28, 80, WNDFLAG_BOX);
			DrawScroll(g, box, list1_.Length, 5, 0, -1);
			int left = box[WNDRET_BOX_LEFT] +10;
			int y = box[WNDRET_BOX_TOP] +5;
			for(int row = scrollValue_; row < scrollValue_ +5 && row < list1_.Length; row++, y += 16) {
				ItemData item = apdat_.itemData_[list1_[row]];
				apdat_.DrawIcon(g, left, y -3, item.icon_);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if(row == select_) {
					g.DrawString("▶", left -8, y);
				}
				DrawCommand(g, item.name_, left +20, y, 0, row == select_, 0, false);
				g.DrawString(LT("<0>個", item.stock_), box[WNDRET_BOX_RIGHT] -10, y, 4);
			}
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("決定ｷｰでｱｲﾃﾑを使う", 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2);
		}
	}
}
