/*
 * Prepares and draws SubForm's shop-type screens, chosen by type_: the item shop (21), the
 * investment list (26), one plan's page (27), the country picker and the industry result. InitShop
 * must run before DrawShop, because it fills ary1_, list1_, list2_, page_ and value1_, which
 * DrawShop reads on every frame. IsShop tells which types these two methods handle. List rows are
 * drawn through DrawRows, with a lambda that turns a row number into its cells. DrawShopWindow
 * sizes the window to the number of visible rows.
 */
using System.Linq;

using data;
using java.util;
using kairo.unity.ui;

using JInteger = java.lang.JInteger;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		/// <summary>
		/// The shop lists the items found that are still on sale, the investment the plans found;
		/// a plan's screen pages through those plans from the one chosen, the industry picker
		/// through the open countries. An industry result raises finance by a tenth, or the
		/// resort figure by ten.
		/// </summary>
		private void InitShop()
		{
			// Only items that are found, with saleNum_ not zero and a purchase cost above zero,
			// are offered. ary1_ keeps their ids, which DrawShop uses as indices into itemData_.
			if(type_ == 21) {
				foreach(ItemData item in apdat_.itemData_) {
					if(item.state_ == ItemData.STATE_FINDED && item.saleNum_ != 0 && item.GetPurchaseCost() > 0) {
						ary1_.AddElement(new JInteger(item.id_));
					}
				}
				// NEW flags are laid out by position in itemData_ and read back by item.id_, so an
				// item's id is taken as its index.
				list2_ = apdat_.itemData_.Select(item => item.new_ ? 1 : 0).ToArray();
			}else if(type_ == 26 || type_ == 27) {
				// list1_ holds the investData_ index of every plan that is not STATE_UNFINDED, and
				// both rows and pages count through it.
				list1_ = Enumerable.Range(0, apdat_.investData_.Length).Where(i => apdat_.investData_[i].state_ != InvestData.STATE_UNFINDED).ToArray();
				if(type_ == 26) {
					list2_ = apdat_.investData_.Select(invest => invest.new_ ? 1 : 0).ToArray();
				}else {
					// Type 27 starts on the position of list1_ that SearchInteger returns for
					// invest_.id_.
					page_ = main.AppData.SearchInteger(list1_, invest_.id_);
				}
			}else if(type_ == TYPE_INDUSTRY_SELECT) {
				list1_ = Enumerable.Range(0, apdat_.countryData_.Length).Where(i => apdat_.countryData_[i].state_ == CountryData.STATE_OPEN).ToArray();
			}else if(type_ == TYPE_INDUSTRY_RESULT) {
				// Plan id 0 raises finance by a tenth of the country's current figure, using
				// integer division, so 2509 gives 250. Any other plan id gives a flat 10.
				value1_ = (invest_.id_ == 0) ? apdat_.GetIndustryCountry(invest_).finance_ / 10 : 10;
			}
		}

		private bool IsShop()
		{
			return type_ == 21 || type_ == 26 || type_ == 27 || type_ == TYPE_INDUSTRY_SELECT || type_ == TYPE_INDUSTRY_RESULT;
		}

		private void DrawShop(Graphics g)
		{
			if(type_ == 21) {
				int[] box = DrawShopWindow(g, LT("ショップ"), 5, 0);
				DrawRows(g, box, null, scrollValue_, ary1_.Size(), 5, true, i => {
					ItemData item = apdat_.itemData_[((JInteger)ary1_.ElementAt(i)).IntValue()];
					return new string[]{ NewMark(list2_[item.id_]) + item.name_, YEN(item.GetPurchaseCost()) };
				});
				// select_ indexes ary1_, so the explanation and stock are drawn only when the list
				// has rows.
				if(ary1_.Size() > 0) {
					ItemData item = apdat_.itemData_[((JInteger)ary1_.ElementAt(select_)).IntValue()];
					g.DrawString(item.explain_, box[WNDRET_BOX_LEFT], GetBoxFooterY(box[WNDRET_BOX_BOTTOM]));
					g.DrawString(LT("在庫<0>", item.stock_), box[WNDRET_BOX_RIGHT], GetBoxFooterY(box[WNDRET_BOX_BOTTOM]) +16, 4);
				}
			}else if(type_ == 26) {
				int[] box = DrawShopWindow(g, LT("投資"), 6, 0);
				DrawRows(g, box, null, scrollValue_, list1_.Length, 6, true, i => {
					InvestData invest = apdat_.investData_[list1_[i]];
					return new string[]{ NewMark(list2_[invest.id_]) + invest.name_, InvestState(invest) };
				});
			}else if(type_ == 27) {
				InvestData invest = apdat_.investData_[list1_[page_]];
				int[] box = DrawWindow(g, 220, 150, invest.name_, 8, 8, 30, 80, WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW, page_, list1_.Length);
				int x = box[WNDRET_BOX_LEFT] +8;
				int y = box[WNDRET_BOX_TOP] +6;
				TextLayout.Draw(g, invest.findTalkText_, x, y, 196f, 48f, 0, 0, 0);
				// An inviteChara_ of -1 means the plan invites no character, so this line is left
				// out.
				if(invest.inviteChara_ != -1) {
					g.DrawString(LT("招待: <0>", apdat_.characters_[invest.inviteChara_].name_), x, y +56);
				}
				g.DrawString(LT("費用"), x, y +76);
				// Plans of type_ 3 show a fixed label instead of a price.
				g.DrawString((invest.type_ == 3) ? LT("国ごとに決まります") : YEN(invest.GetCost()), box[WNDRET_BOX_RIGHT] -8, y +76, 4);
				g.DrawString(InvestState(invest), box[WNDRET_BOX_RIGHT] -8, y +94, 4);
				DrawCommand(g, LT("投資する"), 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), 2, true, 0, true);
			}else if(type_ == TYPE_INDUSTRY_SELECT) {
				string[] heads = { LT("費用"), LT("景気"), LT("観光") };
				int[] box = DrawShopWindow(g, LT("投資先の国"), 6, 3);
				// page_ picks the column (0 cost, 1 finance, 2 resort) both for the header and for
				// each row's second cell.
				g.DrawString(heads[page_], box[WNDRET_BOX_RIGHT] -8, GetBoxHeaderY(box[WNDRET_BOX_TOP]), 4);
				DrawRows(g, box, null, scrollValue_, list1_.Length, 6, true, i => {
					CountryData c = apdat_.countryData_[list1_[i]];
					// Plan id 0 is the finance industry and any other id is the resort one, here
					// as in the result screen.
					int cost = (invest_.id_ == 0) ? c.GetFinanceIndustryCost() : c.GetResortIndustryCost();
					string[] values = { YEN(cost), apdat_.CommaSeparate(c.finance_), apdat_.CommaSeparate(c.resort_) };
					return new string[]{ c.name_, values[page_] };
				});
			}else {
				// Any type not matched above is drawn as the industry result.
				CountryData c = apdat_.GetIndustryCountry(invest_);
				int before = (invest_.id_ == 0) ? c.finance_ : c.resort_;
				int[] box = DrawWindow(g, 200, 100, LT("投資の結果"), 8, 8, 30, 80, WNDFLAG_BOX);
				int y = box[WNDRET_BOX_TOP] +8;
				g.DrawString(LT((invest_.id_ == 0) ? "<0>の景気" : "<0>の観光", c.name_), 120, y, 2);
				string shown = apdat_.CommaSeparate(before);
				// When value2_ is above 0, the figure after the gain is added: a before of 2500
				// with value1_ 250 shows 2750 after the arrow. A value2_ of 2 also shows the gain
				// itself below.
				if(value2_ > 0) {
					shown += LT(" → <0>", apdat_.CommaSeparate(before +value1_));
				}
				g.DrawString(shown, 120, y +24, 2);
				if(value2_ == 2) {
					g.DrawString("+" +apdat_.CommaSeparate(value1_), 120, y +44, 2);
				}
			}
		}

		// The window of a list with `visible` rows and, with pages, their count beside the title.
		private int[] DrawShopWindow(Graphics g, string title, int visible, int pageNum)
		{
			// Height grows by 18 per visible row over a base of 56, so 5 rows give 146 and 6 give
			// 164. Arrows and the page count appear only when pageNum is above zero.
			return DrawWindow(g, 220, visible*18 +56, title, 8, 20, 36, 80, WNDFLAG_BOX | ((pageNum > 0) ? WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW : 0), page_, pageNum);
		}

		// A row's NEW mark.
		private static string NewMark(int flag)
		{
			return (flag > 0) ? "NEW " : string.Empty;
		}

		private string InvestState(InvestData invest)
		{
			// Any state other than done or found is shown with the third label, for a plan still
			// in progress.
			if(invest.state_ == InvestData.STATE_DONE) {
				return LT("終了");
			}
			return (invest.state_ == InvestData.STATE_FINDED) ? LT("投資できます") : LT("投資中");
		}
	}
}
