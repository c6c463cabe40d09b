/*
 * Builds and draws the ship's list screens. InitList fills either list1_ with indices or ary1_
 * with objects once, when a screen opens, taking them from the ship map, the characters and the
 * humans; DrawList reads them back on every frame. Every screen draws a boxed window through
 * DrawListWindow, then DrawRows, which prints an optional header, the rows visible from a scroll
 * offset and a scroll bar. Each screen only supplies a callback that turns row i into cells, and
 * select_ marks the cursor row on screens that pass mark.
 */
using System;
using System.Linq;

using data;
using game;
using java.util;
using kairo.unity.ui;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		// The list screens show LIST_ROWS rows ROW_H apart from scrollValue_; the values stand in
		// columns COLUMN_W wide at the box's right.
		private const int LIST_ROWS = 7;
		private const int ROW_H = 18;
		private const int COLUMN_W = 54;
		/// <summary>
		/// The top-profit screen keeps at most this many facilities after sorting, or fewer if the
		/// ship has fewer.
		/// </summary>
		private const int TOP_NUM = 10;

		/// <summary>
		/// Page 0 of type 18 shows these entries, and its row count is the array's length.
		/// </summary>
		private static readonly string[] LIST_MENU = { "利益ﾍﾞｽﾄ10", "お客様一覧", "お客様の記録" };

		/// <summary>
		/// A list screen takes its rows from the ship as it stands when it opens; type 31 and the
		/// guests of one character use the model and the character their opener set.
		/// </summary>
		private void InitList()
		{
			// Every list here treats map 0 as the ship.
			game.Map ship = apdat_.maps_[0];
			if(type_ == TYPE_MOOD_TOP10) {
				// Stores building indices, not buildings, so DrawList looks each building up again
				// in buildings_. OrderByDescending is stable, so ties keep index order; profits 5,
				// 9, 5 at indices 0, 1, 2 sort to 1, 0, 2.
				list1_ = Enumerable.Range(0, ship.buildings_.Size())
					.Where(i => IsFacility((Building)ship.buildings_.ElementAt(i)))
					.OrderByDescending(i => ((Building)ship.buildings_.ElementAt(i)).lastMonthProfit_)
					.Take(TOP_NUM).ToArray();
			}else if(type_ == 30) {
				// Index -1 heads the list as the all-facilities row. It is followed by the model
				// ids that have at least one entry in modelTable_ and pass the same check as
				// IsFacility.
				list1_ = new int[]{ -1 }.Concat(Enumerable.Range(0, ship.modelTable_.Length)
					.Where(id => ship.modelTable_[id].Size() > 0 && apdat_.chipModels_[id].Check(16384))).ToArray();
			}else if(type_ == 31) {
				// With chipModel_ null every facility is listed, otherwise only buildings of that
				// model; rows are appended to whatever ary1_ already holds.
				for(int i = 0; i < ship.buildings_.Size(); i++) {
					Building b = (Building)ship.buildings_.ElementAt(i);
					if(IsFacility(b) && (chipModel_ == null || b.model_ == chipModel_)) {
						ary1_.AddElement(b);
					}
				}
			}else if(type_ == TYPE_LODGING_GROUP_LIST) {
				// Keeps only character indices that have at least one guest. Guests scans every
				// human for each character.
				list1_ = Enumerable.Range(0, apdat_.characters_.Length).Where(c => Guests(c).Size() > 0).ToArray();
			}else if(type_ == TYPE_LODGING_LIST) {
				// Replaces ary1_ with a fresh vector, so chara_ has to be set before this runs.
				ary1_ = Guests(chara_.id_);
			}else if(type_ == 28) {
				for(int i = 0; i < apdat_.characters_.Length; i++) {
					Character c = apdat_.characters_[i];
					// Only characters that carry the customer flag and are in the found state are
					// kept.
					if(c.Check(Character.FLAG_CUSTOMER) && c.state_ == Character.STATE_FINDED) {
						ary1_.AddElement(c);
					}
				}
			}
		}

		// The facilities the lists show are the chargeable ones.
		private static bool IsFacility(Building b)
		{
			return b.model_.Check(16384);
		}

		/// <summary>
		/// The guests of the character, on the ship or off it.
		/// </summary>
		private Vector Guests(int chara)
		{
			Vector v = new Vector();
			// Result order follows allHumans_, and TYPE_LODGING_LIST numbers its guests by this
			// order.
			for(int i = 0; i < apdat_.allHumans_.Size(); i++) {
				Human h = (Human)apdat_.allHumans_.ElementAt(i);
				if(h.type_ == Human.TYPE_CUSTOMER && h.characterIndex_ == chara) {
					v.AddElement(h);
				}
			}
			return v;
		}

		private void DrawList(Graphics g)
		{
			// Two pages: page 0 is the menu; on page 1, select_ 0 lists found seas and any other
			// value lists open countries.
			if(type_ == 18) {
				int[] box = DrawListWindow(g, (page_ == 0) ? "リスト" : "観光地あつめ", WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, 2);
				if(page_ == 0) {
					DrawRows(g, box, null, scrollValue_, LIST_MENU.Length, LIST_ROWS, true, i => new string[]{ LIST_MENU[i] });
				}else {
					// The seas found and the countries open, one at a time.
					string[] names = (select_ == 0)
						? apdat_.areaData_.Where(a => a.state_ == AreaData.STATE_FINDED).Select(a => a.name_).ToArray()
						: apdat_.countryData_.Where(c => c.state_ == CountryData.STATE_OPEN).Select(c => c.name_).ToArray();
					// The total is already written into the template after the slash, and LT fills
					// <0> with the count found.
					string[] header = { (select_ == 0) ? "発見した海域" : "開いた国", LT("<0>/" + ((select_ == 0) ? apdat_.areaData_.Length : apdat_.countryData_.Length), names.Length) };
					// This page always starts at row 0 and passes mark false, so scrollValue_ and
					// the cursor play no part here.
					DrawRows(g, box, header, 0, names.Length, LIST_ROWS, false, i => new string[]{ names[i] });
				}
			}else if(type_ == 20) {
				Human h = human_;
				int[] box = DrawListWindow(g, apdat_.characters_[h.characterIndex_].name_, WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, 2);
				if(page_ == 0) {
					string[][] rows = {
						new string[]{ "所持金", YEN(h.money_) },
						new string[]{ "満足度", LT("", h.satisfaction_) },
						new string[]{ "宿泊", LT("<0>日", h.lodgingDays_) + "/" + LT("<0>日", h.lodgingDaysMax_) },
						new string[]{ "居場所", (h.map_ == apdat_.maps_[0]) ? "船内" : "下船中" },
					};
					// A fixed four-row sheet, so no scrolling or cursor is used.
					DrawRows(g, box, null, 0, rows.Length, LIST_ROWS, false, i => rows[i]);
				}else {
					// The row past the records is their total.
					Vector rec = h.actionRecord_;
					// total has the same length as each record's int array, but only the money and
					// satisfaction slots are summed.
					int[] total = new int[Human.ACTRECINT_END];
					for(int i = 0; i < rec.Size(); i++) {
						int[] v = (int[])((object[])rec.ElementAt(i))[Human.ACTREC_INTARY];
						total[Human.ACTRECINT_MONEY] += v[Human.ACTRECINT_MONEY];
						total[Human.ACTRECINT_SATISFACTION] += v[Human.ACTRECINT_SATISFACTION];
					}
					// count is the number of records plus one, so the total row comes after the
					// last record. With 9 records it shows only once the scroll offset is 3 or
					// more.
					DrawRows(g, box, new string[]{ "利用した施設", "料金", "満足度" }, scrollValue_, rec.Size() + 1, LIST_ROWS, false, i => {
						// Indices past the records get a record built from the totals, shaped so
						// the same cell code below can read it.
						object[] r = (i < rec.Size()) ? (object[])rec.ElementAt(i) : new object[]{ "合計", total };
						int[] v = (int[])r[Human.ACTREC_INTARY];
						return new string[]{ (string)r[Human.ACTREC_NAME], YEN(v[Human.ACTRECINT_MONEY]), LT("", v[Human.ACTRECINT_SATISFACTION]) };
					});
				}
			}else if(type_ == 28) {
				int[] box = DrawListWindow(g, "お客様の記録", 0, 0);
				DrawRows(g, box, new string[]{ "お客様", "宿泊", "先月の利益" }, scrollValue_, ary1_.Size(), LIST_ROWS, false, i => {
					Character c = (Character)ary1_.ElementAt(i);
					return new string[]{ c.name_, LT("<0>回", c.lodgingCount_), YEN(c.lastMonthProfit_) };
				});
			}else if(type_ == 30) {
				int[] box = DrawListWindow(g, "施設一覧", 0, 0);
				game.Map ship = apdat_.maps_[0];
				// The -1 row sums the counts of every listed model and counts itself as 0; models
				// with 3 and 2 entries show 5.
				DrawRows(g, box, new string[]{ "施設の種類", "数" }, scrollValue_, list1_.Length, LIST_ROWS, true, i => (list1_[i] == -1)
					? new string[]{ "すべての施設", LT("", list1_.Sum(id => (id == -1) ? 0 : ship.modelTable_[id].Size())) }
					: new string[]{ apdat_.chipModels_[list1_[i]].name_, LT("", ship.modelTable_[list1_[i]].Size()) });
			}else if(type_ == 31) {
				int[] box = DrawListWindow(g, (chipModel_ == null) ? "すべての施設" : chipModel_.name_, WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, 2);
				// Both pages list the same buildings; page 0 shows quality, attraction and charge,
				// page 1 shows visitors and profit.
				string[] header = (page_ == 0) ? new string[]{ "施設", "品質", "集客力", "料金" } : new string[]{ "施設", "来場者数", "先月の利益" };
				DrawRows(g, box, header, scrollValue_, ary1_.Size(), LIST_ROWS, true, i => {
					Building b = (Building)ary1_.ElementAt(i);
					string name = b.mapchip_.GetModelAndBuildingName();
					return (page_ == 0)
						? new string[]{ name, LT("", b.GetQuality()), LT("", b.attraction_), YEN(b.GetCharge()) }
						: new string[]{ name, LT("<0>人", b.GetVisitorRecordNum()), YEN(b.lastMonthProfit_) };
				});
			}else if(type_ == TYPE_MOOD_TOP10) {
				int[] box = DrawListWindow(g, "先月の利益ﾍﾞｽﾄ10", 0, 0);
				DrawRows(g, box, new string[]{ "施設", "先月の利益" }, scrollValue_, list1_.Length, LIST_ROWS, true, i => {
					Building b = (Building)apdat_.maps_[0].buildings_.ElementAt(list1_[i]);
					// The rank shown is the row index plus one, because list1_ is already sorted
					// by profit.
					return new string[]{ LT("<0>位 ", i + 1) + b.mapchip_.GetModelAndBuildingName(), YEN(b.lastMonthProfit_) };
				});
			}else if(type_ == TYPE_LODGING_GROUP_LIST) {
				int[] box = DrawListWindow(g, "お客様一覧", 0, 0);
				// Guests is run again for every visible row on every frame.
				DrawRows(g, box, new string[]{ "お客様", "人数" }, scrollValue_, list1_.Length, LIST_ROWS, true,
					i => new string[]{ apdat_.characters_[list1_[i]].name_, LT("<0>人", Guests(list1_[i]).Size()) });
			}else if(type_ == TYPE_LODGING_LIST) {
				int[] box = DrawListWindow(g, chara_.name_, 0, 0);
				DrawRows(g, box, new string[]{ "お客様", "所持金", "満足度" }, scrollValue_, ary1_.Size(), LIST_ROWS, true, i => {
					Human h = (Human)ary1_.ElementAt(i);
					// Guests are numbered by position after the character's name and get a suffix
					// when they are not on map 0.
					return new string[]{ LT(chara_.name_ + "<0>", i + 1) + ((h.map_ == apdat_.maps_[0]) ? string.Empty : "(下船中)"), YEN(h.money_), LT("", h.satisfaction_) };
				});
			}
		}

		private int[] DrawListWindow(Graphics g, string title, int flags, int pageNum)
		{
			// The height fits LIST_ROWS rows of ROW_H plus 8 + 24 + 21, the same values passed
			// after the title: 7 × 18 + 53 = 179.
			return DrawWindow(g, 218, LIST_ROWS * ROW_H + 8 + 24 + 21, title, 8, 24, 21, 80, WNDFLAG_BOX | flags, page_, pageNum);
		}

		/// <summary>
		/// The header above the box, then the visible rows from first as row(i) gives them; with
		/// mark the row of select_ has the cursor.
		/// </summary>
		private void DrawRows(Graphics g, int[] box, string[] header, int first, int count, int visible, bool mark, Func<int, string[]> row)
		{
			if(header != null) {
				DrawCells(g, box, header, GetBoxHeaderY(box[WNDRET_BOX_TOP]));
			}
			int y = box[WNDRET_BOX_TOP] + 5;
			// Stops at count or after visible rows, whichever comes first; with count 10 and first
			// 5, rows 5 to 9 are drawn.
			for(int i = first; i < count && i < first + visible; i++, y += ROW_H) {
				// select_ is compared with the absolute row index, not the position inside the
				// visible window.
				if(mark && i == select_) {
					g.DrawString("▶", box[WNDRET_BOX_LEFT] + 3, y);
				}
				DrawCells(g, box, row(i), y);
			}
			DrawScroll(g, box, count, visible, 0, -1);
		}

		private void DrawCells(Graphics g, int[] box, string[] cells, int y)
		{
			g.DrawString(cells[0], box[WNDRET_BOX_LEFT] + 16, y);
			for(int k = 1; k < cells.Length; k++) {
				// The last cell sits at right − 8 and each earlier one COLUMN_W further left; with
				// 4 cells, cells 1 and 2 are placed 108 and 54 left of cell 3.
				g.DrawString(cells[k], box[WNDRET_BOX_RIGHT] - 8 - (cells.Length - 1 - k) * COLUMN_W, y, 4);
			}
		}
	}
}
