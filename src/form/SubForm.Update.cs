/*
 * Advances one frame for a window whose behaviour is chosen by type_ through a single if/else
 * chain. The branches read arrow-key repeats and fire pulses from canvas_ and soft-label presses
 * from apdat_, update cursor and timing fields such as select_, page_, scrollValue_ and frame_,
 * and end by pushing a child form, popping this one, or returning true to stay open. A child whose
 * answer matters is kept in dialog_; on a later update the parent reads its result_, dialogId_ or
 * value3_ before handling any input, then drops the reference. The shared fields list1_, list2_,
 * list3_, ary1_, ary2_ and ary3_ carry different data in each window kind, and game state is
 * changed through apdat_.
 */
using System;
using java.util;
using main;
using data;
using game;
using UnityEngine;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.util;
using kairo.unity.ui;
using JInteger = java.lang.JInteger;

namespace form {

	public partial class SubForm : MyFormBase {

		/// <summary>
		/// Each branch is self-contained; a branch that neither pushes nor pops falls through to
		/// the final return true, which keeps the window open for another frame.
		/// </summary>
		private bool UpdateOtherWindows() {
			// Two-page menu: left and right flip page_, page 0 offers three entries chosen with
			// up, down and fire, and page 1 only scrolls.
			if(type_ == 18) {
				
				// Only the lodging group list opened from entry 1 is stored in dialog_. When it
				// comes back with result_ 1, after a StartCatch further down the chain, this menu
				// pops as well; any other result just clears the reference so the check does not
				// repeat.
				if(dialog_ != null) {
					if(dialog_.result_ == 1) {
						return Pop();
					}
					dialog_ = null;
				}
				
				// frame_ runs 0 to 19 and wraps, so 19 becomes 0 on the next frame.
				frame_ = (frame_ + 1) % 20;
				
				int bk = page_;
				// Adding 2 before % 2 keeps the left step non-negative: from page 0, (0-1+2)%2 =
				// 1. With two pages both keys simply toggle.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT))  page_ = (page_+ -1 +2) % 2;
				else if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) page_ = (page_+  1 +2) % 2;
				// Each page has its own item count, so the cursor and scroll reset whenever the
				// page really changed, keeping select_ from pointing past the new page's items.
				if(bk != page_) {
					select_ = 0;
					scrollValue_ = 0;
				}
				
				// 選択中のメニュー画面によって処理を分ける
				if(page_ == 0) {
					// メインメニューにいるときの更新
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP)){
						// Three entries wrap: from 0, (0-1+3)%3 = 2.
						select_ = (select_ +-1 +3) % 3;
					}
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN)){
						select_ = (select_ + 1) % 3;
					}
					
					// メニュー項目選択
					if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
						// 決定キーを押した時の処理
						if(select_ == 0){
							// ザ・がんばりートリスト
							return Push(new SubForm(TYPE_MOOD_TOP10));
						}else if(select_ == 1){
							// がんばり匠(おかかえ匠リスト)
							dialog_ = new SubForm(TYPE_LODGING_GROUP_LIST);
							// Kept in dialog_ so the result check at the top of this branch sees
							// how the list closed.
							return Push(dialog_);
						}else if(select_ == 2){
							// Opens the type 28 window, a list scrolled over ary1_.
							return Push(new SubForm(28));
						}
					}
				}else if(page_ == 1) {
					// 観光地あつめメニューにいるときの更新
					ScrollControl(2, 1);
				}
				// 「もどる」をクリックしたら戻る
				if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//----
			}else if(type_ == 20) {
				
				// Detail window; page 1 lists human_'s action records.
				int bk = page_;
				// Pages switch only when human_ is set, since page 1 dereferences
				// human_.actionRecord_.
				if(human_ != null) {
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT))  page_ = (page_+ -1 +2) % 2;
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) page_ = (page_+  1 +2) % 2;
				}
				// Unlike the menu above, select_ and scrollValue_ reset only when arriving on page
				// 1.
				if(bk != page_ && page_ == 1) {
					select_ = 0;
					scrollValue_ = 0;
				}
				
				if(page_ == 1) {
					// n is the record count plus one row; the bounds 0 and n-7 let the view end on
					// the last seven rows, e.g. 10 records give n = 11 and a scroll range 0..4.
					int n = human_.actionRecord_.Size() + 1;
					// 上下ボタン入力での更新
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP))
						// 選択している項目を１つ上に移動させる、
						// 押しっぱなしの場合に一定の間隔で上に移動させていく
						scrollValue_ = AppData.Clamp(scrollValue_ +-1, 0, n -7);
					else if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN))
						scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, n -7);
				}
				
				if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				// Fire closes the window just like the back label; there is nothing to choose
				// here.
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					return Pop();
				}
				
				//----
			}else if(type_ == 21) {
				
				// While a stored child reports result_ 0 the frame ends before any input is read;
				// any other result releases the reference.
				if(dialog_ != null) {
					if(dialog_.result_ == 0) {
						return true;
					}
					dialog_ = null;
				}
				
				frame_ = (frame_ + 1) % 20;
				
				// ary1_ holds boxed item ids (JInteger) for sale; scrolling is driven only when it
				// is non-empty.
				if(((Vector)ary1_).Size() > 0) {
					ScrollControl(((Vector)ary1_).Size(), 5);
				}
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					if(((Vector)ary1_).Size() > 0) {
						// select_ indexes ary1_, whose value in turn indexes apdat_.itemData_.
						ItemData id = apdat_.itemData_[((JInteger)((Vector)ary1_).ElementAt(select_)).IntValue()];
						
						int cost = id.GetPurchaseCost();
						// save_.lngs[0] is the balance that SubMoney draws from; if it is below
						// the cost only a message is pushed and nothing changes.
						if(apdat_.save_.lngs[0] < cost) {
							return Push(MakeDialog("お金が足りません"));
						}
						
						// The purchase is paid, logged as report 1/0 with the cost, and counted in
						// buyNum_, which later feeds the bought total.
						apdat_.SubMoney(cost);
						apdat_.AddReport(1, 0, cost);
						id.buyNum_++;
						// saleNum_ is the remaining supply and never drops below zero here;
						// reaching zero removes the item from the list below.
						if(id.saleNum_ > 0) {
							id.saleNum_--;
						}
						// Only items carrying flag 16 add to stock_.
						if(id.Check(16)) {
							id.stock_++;
						}
						
						// A positive purchaseData_[2] makes the item dearer after each purchase.
						if(id.purchaseData_[2] > 0) {
							id.RaisePrice();
						}
						
						if(id.saleNum_ == 0) {
							// Walks backwards so RemoveElementAt does not shift entries not yet
							// visited; every occurrence of this id is removed, duplicates
							// included.
							for(int n=((Vector)ary1_).Size() -1; 0 <= n; n--) {
								int v = ((JInteger)((Vector)ary1_).ElementAt(n)).IntValue();
								if(v == id.id_) {
									((Vector)ary1_).RemoveElementAt(n);
								}
							}
						}
						
						// The script's returned form c is kept: a non-null c suppresses events 216
						// and 137 below.
						SubForm c = apdat_.ExecuteScript(id.purchaseScript_, true, null, null, 0);
						
						// List emptied: event 120 runs, items flagged in list2_ lose their new_
						// mark, and the window closes.
						if(((Vector)ary1_).Size() == 0) {
							apdat_.ExecEvent(120);
							
							for(int n=0; n < list2_.Length; n++) {
								if(list2_[n] > 0) {
									apdat_.itemData_[n].new_ = false;
								}
							}
							return Pop();
						}else {
							// Removal can leave select_ past the end; with three entries and
							// select_ at 2, removing one gives ClampMax(2, 1) = 1.
							select_ = AppData.ClampMax(select_, ((Vector)ary1_).Size() -1);
							
							ScrollUpdate(((Vector)ary1_).Size(), 5);
							
							// bought is the count of purchases of every item; the events below fire at
							// the 55 and 150 thresholds, at most once each.
							int bought = 0;
							for(int n=0; n < apdat_.itemData_.Length; n++) {
								if(0 < apdat_.itemData_[n].buyNum_) {
									bought += apdat_.itemData_[n].buyNum_;
								}
							}
							
							// Event 215 has priority at 55 purchases; 216 needs 215 already seen
							// and 150 purchases; otherwise 137 runs after the purchase. For
							// example bought = 60 with 215 unseen fires 215, and with both events
							// seen falls through to 137.
							if(apdat_.CheckAlreadyEvent(215) == false && 55 <= bought) {
								apdat_.ExecEvent(215);
							
							}else if(apdat_.CheckAlreadyEvent(215) == true && apdat_.CheckAlreadyEvent(216) == false && 150 <= bought) {
								// Like 137, event 216 is skipped when the purchase script returned
								// a form.
								if(c == null) {
									apdat_.ExecEvent(216);
								}
							}else {
								if(c == null) {
									apdat_.ExecEvent(137);
								}
							}
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					// Backing out runs event 120 only if it is not yet marked seen, unlike the
					// sold-out path, which runs it unconditionally; then items whose list2_ entry
					// is positive lose new_.
					if(apdat_.CheckAlreadyEvent(120) == false) {
						apdat_.ExecEvent(120);
					}
					for(int n=0; n < list2_.Length; n++) {
						if(list2_[n] > 0) {
							apdat_.itemData_[n].new_ = false;
						}
					}
					return Pop();
				}
				
				//----
			}else if(type_ == 26) {
				
				// Investment plan list: list1_ holds indices into apdat_.investData_.
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(list1_.Length, 6);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// The empty check comes first because select_ is then used to index list1_.
					if(list1_.Length > 0) {
						// invested counts the plans invested in or finished (states 2 and 4); at most
						// three may be running at once.
						int invested = 0;
						for(int n=0; n < list1_.Length; n++) {
							InvestData d = apdat_.investData_[list1_[n]];
							
							if(d.state_ == InvestData.STATE_INVEST || d.state_ == InvestData.STATE_FINISH) {
								invested++;
							}
						}
						// wi is the selected plan; the count above covers the whole list, not just
						// the selection.
						InvestData wi = apdat_.investData_[list1_[select_]];
						
						// A found plan (STATE_FINDED) may start only while fewer than three are
						// invested or finished; the type 27 confirmation window gets the plan and
						// the same list2_ array reference.
						if(wi.state_ == InvestData.STATE_FINDED) {
							if(invested >= 3) {
								return Push(MakeDialog("すでに三つ投資しています"));
							}
							
							dialog_ = new SubForm(27);
							dialog_.invest_ = apdat_.investData_[list1_[select_]];
							dialog_.list2_ = list2_;
							return Push(dialog_);
						}else if(wi.state_ == InvestData.STATE_INVEST && wi.type_ == 3) {
							apdat_.ExecEvent(180, apdat_.GetIndustryCountry(wi).name_);
							return true;
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					// Leaving clears new_ on every plan whose list2_ entry is positive.
					for(int n=0; n < list2_.Length; n++) {
						if(list2_[n] > 0) {
							apdat_.investData_[n].new_ = false;
						}
					}
					return Pop();
				}
				
				//----
			}else if(type_ == 22) {
				
				// Result reveal opened by using an item. frame_ grows without wrapping so the
				// thresholds below count frames since the page began; page 0 shows the result,
				// page 1 the special prizes held in ary1_.
				frame_++;
				
				bool close = false;
				
				if(page_ == 0) {
					// 正解発表
					bool allZero = true;
					// allZero stays true only when every entry of list1_ is zero, and that choice
					// decides both the sound and how long the reveal lasts.
					for(int n=0; n < list1_.Length; n++) {
						if(list1_[n] != 0) {
							allZero = false;
						}
					}
					// The sound plays once, exactly at frame 40: sound 10 when any entry was
					// non-zero, 11 when all were zero.
					if(frame_ == 40) {
						if(allZero == false) {
							apdat_.PlaySe(10);
						}else {
							apdat_.PlaySe(11);
						}
					}
					if(allZero == true) {
						// All zero: after 55 frames it moves on by itself to the prizes if any
						// exist, otherwise it waits for fire to close.
						if(55 <= frame_) {
							if(((Vector)ary1_).Size() > 0) {
								page_ = 1;
								frame_ = 0;
							}else if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
								close = true;
							}
						}
					}else {
						// Non-zero result: nothing happens before frame 103; fire then closes or
						// opens the prizes.
						if(103 <= frame_ && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
							if(((Vector)ary1_).Size() == 0) {
								close = true;
							}else {
								page_ = 1;
								frame_ = 0;
							}
						}
					}
				// 特別賞
				}else if(60 <= frame_ && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
					// 投資書の適合率アップ優秀賞
					int n = ((JInteger)((Vector)ary1_).ElementAt(0)).IntValue();
					// ary1_ is consumed in pairs: a JInteger kind at index 0 and an int[][] of
					// rows at index 1.
					int[][] rows = (int[][])((Vector)ary1_).ElementAt(1);
					
					// 投資書の適合率アップ
					if(n == 3) {
						// Kind 3 adds each row's second value to chipModel_.affinities_ at the
						// index in its first value, then every building of this model on map 0
						// recomputes its affinity.
						for(int m=0; m < rows.Length; m++) {
							chipModel_.affinities_[rows[m][0]] += (short)rows[m][1];
						}
						for(int m=0; m < ((Vector)apdat_.maps_[0].modelTable_[chipModel_.id_]).Size(); m++) {
							game.Building b = (game.Building)((Vector)apdat_.maps_[0].modelTable_[chipModel_.id_]).ElementAt(m);
							b.UpdateAffinity(false);
						}
						
					// 投資書の集客力アップ
					}else if(n == 6) {
						// Kind 6 adds rows[0][1] to extraAttraction_ with zero as the floor, e.g.
						// 5 plus -8 gives 0, then the model's buildings on map 0 recompute
						// attraction.
						chipModel_.extraAttraction_ = AppData.ClampMin(chipModel_.extraAttraction_ + rows[0][1], 0);
						for(int m=0; m < ((Vector)apdat_.maps_[0].modelTable_[chipModel_.id_]).Size(); m++) {
							game.Building b = (game.Building)((Vector)apdat_.maps_[0].modelTable_[chipModel_.id_]).ElementAt(m);
							b.UpdateAttraction(false);
						}
					}
					
					((Vector)ary1_).RemoveElementAt(0);
					((Vector)ary1_).RemoveElementAt(0);
					
					// すべての特別賞の演出を行ったら終了
					if(((Vector)ary1_).Size() == 0) {
						// The pair was removed above, so an empty ary1_ means every prize has been
						// shown; otherwise frame_ restarts for the next pair.
						return Pop();
					}
					
					// 次の特別賞の演出を行う
					frame_ = 0;
				}
				
				if(close == true) {
					return Pop();
				}
				
				//----
				
			}else if(type_ == 23) {
				// resCom_.seb[8] is stepped once per update while this window is open; fire closes
				// it.
				apdat_.resCom_.seb[8].Frame();
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					return Pop();
				}
				
				//----
				
			}else if(type_ == 25) {
				// Item use list: list1_ holds item ids into apdat_.itemData_.
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(list1_.Length, 5);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					ItemData id = apdat_.itemData_[list1_[select_]];
					
					// Items with no stock only show a message.
					if(id.stock_ <= 0) {
						return Push(MakeDialog("そのｱｲﾃﾑは持っていません"));
					}
					
					// The type 22 reveal receives the item and the map chip and model it acts on;
					// that model is what the prize step of type 22 changes.
					dialog_ = new SubForm(22);
					dialog_.item_ = id;
					dialog_.mapchip_ = mapchip_;
					dialog_.chipModel_ = chipModel_;
					
					// Stock is taken before the reveal is pushed, floored at zero.
					id.stock_ = AppData.ClampMin(id.stock_ -1, 0);
					
					return Push(dialog_);
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//----
				
			}else if(type_ == 27) {
				// Investment confirmation: page_, not select_, picks the plan from list1_, and
				// dialogId_ records which question the stored dialog asked.
				if(dialog_ != null) {
					InvestData di = apdat_.investData_[list1_[page_]];
					
					// Stage 2 is reached only after the invitation path below returned to this
					// window; it then closes.
					if(dialog_.dialogId_ == 2) {
						dialog_ = null;
						return Pop();
					
					}else if(dialog_.dialogId_ == 1 && dialog_.result_ == 0) {
						// With an invitation, a yes moves the game form to the top and queues
						// special command {0, plan id}; dialogId_ becomes 2 and this window stays,
						// so its next update closes it.
						dialog_.dialogId_ = 2;
						
						formMan_.MoveToTop(apdat_.frmGame_);
						
						apdat_.frmGame_.AddCommandSpecial(new int[]{0, di.id_});
						
						return true;
						
					}else if(dialog_.dialogId_ == 0 && dialog_.result_ == 0) {
						// Without an invitation, a yes starts the investment at once and closes.
						dialog_ = null;
						apdat_.StartInvest(di);
						
						return Pop();
					}
				}
				
				// Left and right cycle through the plans and assume a non-empty list1_ for the
				// modulo.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)){
					page_ = (page_ +-1 +list1_.Length) % list1_.Length;
				}
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)){
					page_ = (page_ +1) % list1_.Length;
				}
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					InvestData d2 = apdat_.investData_[list1_[page_]];
					
					// Type 3 plans pick a country instead: the industry selector is pushed
					// carrying this plan, then this window pops and Pop's result is returned.
					if(d2.type_ == 3) {
						SubForm w = new SubForm(TYPE_INDUSTRY_SELECT);
						w.invest_ = d2;
						Push(w);
						return Pop();
					}
					
					// Already invested or finished plans are refused before the balance is
					// checked.
					int cost = d2.GetCost();
					if(d2.state_ == InvestData.STATE_INVEST || d2.state_ == InvestData.STATE_FINISH) {
						return Push(MakeDialog("すでに投資を行いました"));
					}else if(apdat_.save_.lngs[0] < cost) {
						return Push(MakeDialog("お金が足りません"));
					}
					
					// The tab-joined plan name and YEN(cost) fill <0> and <1> in the text.
					dialog_ = MakeDialog(LT("『<0>』計画へ\n<1>を投資します", d2.name_+"\t"+YEN(cost)), BUTTONSTR_HAI_IIE);
					
					// dialogId_ 0 or 1 tells the handler at the top of this branch which yes path
					// to take.
					if(d2.inviteChara_ == -1) {
						// 誘い無し
						dialog_.dialogId_ = 0;
					}else {
						// 誘い有り
						dialog_.dialogId_ = 1;
					}
					return Push(dialog_);
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//---- 親族一覧
			}else if(type_ == 28) {
				// Relative list over ary1_, with the scroll bounded by its size minus 7.
				frame_ = (frame_ + 1) % 20;
				
				// Because of the else-if chain, the back label is only checked on frames without
				// an up or down repeat.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP))
					scrollValue_ = AppData.Clamp(scrollValue_ +-1, 0, ((Vector)ary1_).Size() -7);
				else if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN))
					scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, ((Vector)ary1_).Size() -7);
				
				else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//----
			}else if(type_ == 30) {
				// Same result chaining as the menu branch: a child returning result_ 1 closes this
				// list too.
				if(dialog_ != null) {
					if(dialog_.result_ == 1) {
						return Pop();
					}
					dialog_ = null;
				}
				
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(list1_.Length, 7);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					if(list1_.Length > 0) {
						// The type 31 window gets a chip model from list1_, or keeps null when the
						// entry is -1.
						dialog_ = new SubForm(31);
						dialog_.chipModel_ = null;
						if(list1_[select_] != -1) {
							dialog_.chipModel_ = apdat_.chipModels_[list1_[select_]];
						}
						
						return Push(dialog_);
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//----
			}else if(type_ == 31) {
				// Building list over ary1_ (Building objects), with two pages toggled by left and
				// right.
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(((Vector)ary1_).Size(), 7);
				
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT))  page_ = (page_+ -1 +2) % 2;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) page_ = (page_+  1 +2) % 2;
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// Fire finds the building's chip on map 0 through its deck, row yi_ and column
					// xi_, starts the catch there, and sets result_ 1 so the type 30 parent closes
					// as well.
					Building b = (Building)((Vector)ary1_).ElementAt(select_);
					
					apdat_.frmGame_.StartCatch(apdat_.maps_[0].GetDeckMapChips(b.mapchip_.deck_)[b.mapchip_.yi_][b.mapchip_.xi_]);
					result_ = 1;
					return Pop();
				}
				if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				// 並べ替えメニューを開く
				if(apdat_.IsPushSoftLabel(12)) {
					// The sort menu receives the same ary1_ reference, so sorting there reorders
					// this list in place.
					SubForm s = new SubForm(TYPE_SORT_MENU);
					s.ary1_ = ary1_;
					return Push(s);
				}
				
				//----
			}else if(type_ == TYPE_LODGING_GROUP_LIST) {
				// Lodging group list: list1_ indexes apdat_.characters_.
				if(dialog_ != null) {
					if(dialog_.result_ == 1) {
						// A catch in the lodging list (result_ 1) is passed up: this list sets
						// result_ 1 and pops, so the menu that opened it closes too.
						result_ = 1;
						return Pop();
					}
					dialog_ = null;
				}
				
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(list1_.Length, 7);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					if(list1_.Length > 0) {
						dialog_ = new SubForm(TYPE_LODGING_LIST);
						dialog_.chara_ = apdat_.characters_[list1_[select_]];
						
						return Push(dialog_);
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//----
			}else if(type_ == TYPE_LODGING_LIST) {
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(((Vector)ary1_).Size(), 7);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// ary1_ holds Human objects; fire acts only on one whose map_.type_ is 0,
					// otherwise nothing happens.
					Human h = (Human)((Vector)ary1_).ElementAt(select_);
					
					if(h.map_.type_ == 0) {
						apdat_.frmGame_.StartCatch(h);
						result_ = 1;
						return Pop();
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//---- ザ・がんばりートリスト
			}else if(type_ == TYPE_MOOD_TOP10) {
				// Top-ten list: list1_ holds indices into maps_[0].buildings_.
				frame_ = (frame_ + 1) % 20;
				
				ScrollControl(list1_.Length, 7);
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// The bound check also covers an empty list.
					if(select_ < list1_.Length) {
						Building b = (Building)((Vector)apdat_.maps_[0].buildings_).ElementAt(list1_[select_]);
						
						apdat_.frmGame_.StartCatch(apdat_.maps_[0].GetDeckMapChips(b.mapchip_.deck_)[b.mapchip_.yi_][b.mapchip_.xi_]);
						
						// The game form becomes the current form before this window pops.
						FormManager.GetInstance().ChangeCurrentForm(apdat_.frmGame_, false);
						
						return Pop();
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//---- 図鑑画面
			}else if(type_ == TYPE_DICTIONARY) {
				// Dictionary pages cycle over list1_, which indexes apdat_.bonusData_.
				int bk = page_;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT))  page_ = (page_+ -1 +list1_.Length) % list1_.Length;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) page_ = (page_+  1 +list1_.Length) % list1_.Length;
				
				// A page change restarts the facility cycle: value1_ ends at 0 and frame_ at 0.
				if(bk != page_) {
					value1_ = value2_;
					value1_ = 0;
					frame_ = value1_*30;
				}
				
				// Entries with several facilities cycle them, 30 frames each: the first 20 frames
				// set value1_ to frame_/30, the last 10 set it to -1. With three facilities frame_
				// wraps at 90; frame 47 gives 47 % 30 = 17 and value1_ 1, frame 55 gives 25 and
				// -1. Single-facility entries leave both untouched.
				if(1 < apdat_.bonusData_[list1_[page_]].facilities_.Length) {
					int n = apdat_.bonusData_[list1_[page_]].facilities_.Length;
					
					frame_ = (frame_ + 1) % (n*30);
					
					if(frame_ % 30 < 20) {
						value1_ = frame_/30;
					}else {
						value1_ = -1;
					}
				}
				
				if(apdat_.IsPushSoftLabel(3)) {
					// Leaving clears new_ on every bonus entry whose list2_ value is positive.
					for(int n=0; n < list2_.Length; n++) {
						if(list2_[n] > 0) {
							apdat_.bonusData_[n].new_ = false;
						}
					}
					return Pop();
				}
				
				//---- 並べ替えメニュー
			}else if(type_ == TYPE_SORT_MENU) {
				// FrameMenu returns null until a menu entry is chosen; p[0] is that entry's code.
				int[] p = FrameMenu();
				if(p != null) {
					int n = p[0];
					
					// 並べ替える種類
					int sortType = 0;
					// Codes 22 to 26 map to keys 0 to 4: quality, attraction, charge, visitor
					// count, last month's profit. Any other code keeps key 0.
					if(n == 22) {
						sortType = 0;
					}else if(n == 23) {
						sortType = 1;
					}else if(n == 24) {
						sortType = 2;
					}else if(n == 25) {
						sortType = 3;
					}else if(n == 26) {
						sortType = 4;
					}
					
					// 並べ替え
					for(int m=0; m < ((Vector)ary1_).Size() -1; m++) {
						// Bubble sort: each pass walks from the end towards m swapping neighbours,
						// so after pass m position m holds the extreme value.
						for(int i=((Vector)ary1_).Size() -1; m < i; i--) {
							Building b1 = (Building)((Vector)ary1_).ElementAt(i -1);
							Building b2 = (Building)((Vector)ary1_).ElementAt(i);
							
							int w1 = 0;
							int w2 = 0;
							// 品質で並べ替え
							if(sortType == 0) {
								w1 = b1.GetQuality();
								w2 = b2.GetQuality();
							// 集客力順に並べ替え
							}else if(sortType == 1) {
								w1 = b1.attraction_;
								w2 = b2.attraction_;
							// 料金順に並べ替え
							}else if(sortType == 2) {
								w1 = b1.GetCharge();
								w2 = b2.GetCharge();
							// 来場者数順に並べ替え
							}else if(sortType == 3) {
								w1 = b1.GetVisitorRecordNum();
								w2 = b2.GetVisitorRecordNum();
							// 先月の利益順に並べ替え
							}else if(sortType == 4) {
								w1 = b1.lastMonthProfit_;
								w2 = b2.lastMonthProfit_;
							}
							
							// && binds tighter than ||. Direction 0 swaps when the left value is
							// smaller, giving descending order; direction 1 gives ascending.
							if(list2_[sortType] == 0 && w1 < w2 || list2_[sortType] == 1 && w1 > w2) {
								object tmp = ((Vector)ary1_).ElementAt(i -1);
								((Vector)ary1_).SetElementAt(((Vector)ary1_).ElementAt(i), i -1);
								((Vector)ary1_).SetElementAt(tmp, i);
								
								// selectList_, when present, is swapped in step so each mark stays
								// with its building.
								if(selectList_ != null) {
									bool b = selectList_[i -1];
									selectList_[i -1] = selectList_[i];
									selectList_[i] = b;
								}
							}
						}
					}
					
					// After sorting, the chosen key's direction flips and every other key resets
					// to 0. Starting from all zeros, a charge sort runs descending and sets
					// list2_[2] to 1, so choosing it again sorts ascending.
					for(int n2=0; n2 < list2_.Length; n2++) {
						if(n2 == sortType) {
							list2_[n2] = (list2_[sortType] + 1) % 2;
						}else {
							list2_[n2] = 0;
						}
					}
					
					// Redraws every form so the list underneath shows the new order at once.
					formMan_.DrawAllForms();
				}
				
				//---- クルーズプラン設定
			}else if(type_ == TYPE_CRUISE_PLAN) {
				
				// Fire shows the set stops: slots holding -1 are skipped and the rest open a
				// country view.
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					Vector v = new Vector();
					for(int n=0; n < apdat_.cruisePlan_.Length; n++) {
						if(apdat_.cruisePlan_[n] != -1) {
							v.AddElement(new JInteger(apdat_.cruisePlan_[n]));
						}
					}
					SubForm s2 = new SubForm(TYPE_COUNTRY);
					s2.list1_ = apdat_.IntegerVectorToIntAry(v);
					
					return Push(s2);
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//---- クルーズプラン設定変更
			}else if(type_ == TYPE_CRUISE_PLAN_CHANGE) {
				// The stored child is either the confirmation dialog (type_ 1) or the country
				// picker. On the dialog, result_ 0 stores cruisePlan_.Length*2-1 in
				// save_.ints[50], e.g. 7 for four slots, runs event 221 and closes. From the
				// picker, result_ -99 means back and changes nothing; otherwise result_ is the new
				// country or -1.
				if(dialog_ != null) {
					// 有効な国の数確認できる画面
					if(dialog_.type_ == 1) {
						if(dialog_.result_ == 0) {
							// 地図に出てくる国のデータを全部開放
							apdat_.save_.ints[50] = apdat_.cruisePlan_.Length*2 -1;
							apdat_.ExecEvent(221);
							
							return Pop();
						}
					// 国選択
					}else if(dialog_.result_ != -99) {
						// ダイアログで選択した結果(国番号)
						int n = dialog_.result_;
						// 選択されている国番号
						int m = apdat_.cruisePlan_[select_];
						
						// 選択した国を、選択した場所に設売
						apdat_.cruisePlan_[select_] = n;
						
						// Countries stay unique: another slot already holding the chosen country
						// receives this slot's old value. With plan {2, 5, -1}, select_ 0 and
						// choice 5, the plan becomes {5, 2, -1}. Choosing -1 only clears the slot.
						if(n != -1) {
							for(int n2=0; n2 < apdat_.cruisePlan_.Length; n2++) {
								if(n2 != select_ && apdat_.cruisePlan_[n2] == n) {
									apdat_.cruisePlan_[n2] = m;
								}
							}
						}
					}
					// The reference is dropped in every case, including a no on the confirmation.
					dialog_ = null;
				}
				
				// Left and right move between plan slots, wrapping at both ends.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)){
					select_ = (select_ +1) % apdat_.cruisePlan_.Length;
				}
				
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)){
					select_ = (select_ +-1 +apdat_.cruisePlan_.Length) % apdat_.cruisePlan_.Length;
				}
				
				// Slot 0 is the start and the rest are destinations; each kind shows its
				// explanation event only while it is not yet marked seen.
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					if(select_ == 0) {
						if(apdat_.CheckAlreadyEvent(EVENT_EXPL_CRUISEPLAN_FROM) == false) {
							apdat_.ExecEvent(EVENT_EXPL_CRUISEPLAN_FROM);
						}
					}else {
						if(apdat_.CheckAlreadyEvent(EVENT_EXPL_CRUISEPLAN_TO) == false) {
							apdat_.ExecEvent(EVENT_EXPL_CRUISEPLAN_TO);
						}
					}
					
					// 国名称の一覧を出し、国番号とSubFormから取り出せるindexを同時に作る
					dialog_ = new SubForm(TYPE_CRUISE_COUNTRY_SELECT);
					Vector v = new Vector();
					
					// [もどる]を押した場合、選択するとき元の数値に戻せるように
					// 未選択の場合はindexを1つずらさない(indexと国名称の表示を一致させる)
					if(apdat_.cruisePlan_[select_] != -1) {
						// A set slot gets a leading -1 entry so it can be cleared; an empty slot
						// gets none, so indices match the country names.
						v.AddElement(new JInteger(-1));
					}
					
					// 初めて案内を聞いた国のみ、表示する
					for(int n=0; n < apdat_.countryData_.Length; n++) {
						CountryData cd = apdat_.countryData_[n];
						if(cd.state_ == CountryData.STATE_OPEN) {
							// dialog_.select_ is set to the current country's index in the list so
							// the picker opens on it. With the slot holding 4 and open countries
							// 1, 4, 6, the list is {-1, 1, 4, 6} and select_ is 2.
							if(apdat_.cruisePlan_[select_] == n) {
								// 選択中の国番号にあれば、そのindexを記録しておく
								// 初期選択のindex調整に使う
								dialog_.select_ = v.Size();
							}
							
							v.AddElement(new JInteger(n));
						}
					}
					
					// 選択した項目を記録しておく
					dialog_.list1_ = apdat_.IntegerVectorToIntAry(v);
					// value1_ carries the slot number into the picker.
					dialog_.value1_ = select_;
					return Push(dialog_);
				}else if(apdat_.IsPushSoftLabel(9)) {
					// Confirming needs a start country and at least one destination; the
					// confirmation is stored in dialog_ for the handler above.
					if(apdat_.cruisePlan_[0] == -1) {
						return Push(MakeDialog("ｽﾀｰﾄ地点が設定されていません"));
					}else {
						bool b = true;
						for(int n=1; n < apdat_.cruisePlan_.Length; n++) {
							if(apdat_.cruisePlan_[n] != -1) {
								b = false;
							}
						}
						if(b == true) {
							return Push(MakeDialog("観光先は最低１つ必要です"));
						}
					}
					dialog_ = MakeDialog("このクルーズプランで\nよろしいですか？", BUTTONSTR_HAI_IIE);
					
					return Push(dialog_);
				// ：どこからどこへものページで作った設定を解除する
				}else if(apdat_.IsPushSoftLabel(13)) {
					// Soft label 13 clears the current slot; label 20 replays that slot's
					// explanation even if already seen.
					apdat_.cruisePlan_[select_] = -1;
				// 説明書ボタン
				}else if(apdat_.IsPushSoftLabel(20)) {
					if(select_ == 0) {
						apdat_.ExecEvent(EVENT_EXPL_CRUISEPLAN_FROM);
					}else {
						apdat_.ExecEvent(EVENT_EXPL_CRUISEPLAN_TO);
					}
				}
				
				//---- 
			}else if(type_ == TYPE_COUNTRY || 
						type_ == TYPE_OPEN_COUNTRY_SELECT || 
						type_ == TYPE_START_COUNTRY_SELECT) {
				
				// Country pages: list1_ holds country indices and page_ the shown one. Three
				// window kinds share this input.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)){
					page_ = (page_ +1) % list1_.Length;
				}
					
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)){
					page_ = (page_ +-1 +list1_.Length) % list1_.Length;
				}
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					CountryData d = apdat_.countryData_[list1_[page_]];
					
					// Opening a country sets it to STATE_OPEN, pushes the relations window for it,
					// then pops this one.
					if(type_ == TYPE_OPEN_COUNTRY_SELECT) {
						SubForm s = new SubForm(TYPE_DIPLOMATIC_RELATIONS);
						apdat_.countryData_[list1_[page_]].ChangeState(CountryData.STATE_OPEN);
						s.arg1_ = list1_[page_];
						Push(s);
						return Pop();
					}else if(type_ == TYPE_START_COUNTRY_SELECT) {
						// result_ reports the chosen start country to whoever opened this window.
						result_ = list1_[page_];
						
						// A default save_ is built when none exists, since the lines below read
						// and write save_.ints.
						if(apdat_.save_ == null) {
							apdat_.save_ = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
						}
						
						// The ride character stays as it is if no missing character comes from the chosen country.
						int ci = apdat_.save_.ints[8];
						for(int n=0; n < apdat_.characters_.Length; n++) {
							// 行方不明者に出身地を持ってきておく
							if(apdat_.characters_[n].Check(Character.FLAG_KING) && apdat_.characters_[n].hometown_ == d.id_) {
								ci = n;
								break;
							}
						}
						apdat_.save_.ints[8] = ci;
						
						// Event 197 gets the country name and the chosen character's name,
						// tab-separated.
						apdat_.ExecEvent(197, apdat_.countryData_[result_].name_+"\t"+apdat_.characters_[ci].name_);
						return Pop();
						
					}else {
						// Plain country view: fire lists the country's people, skipping
						// STATE_UNFINDED ones, and pushes nothing when none remain.
						Vector v = new Vector();
						
						for(int n=0; n < d.people_.Length; n++) {
							Character c = apdat_.characters_[d.people_[n]];
							if(c.state_ == Character.STATE_UNFINDED) {
								continue;
							}
							v.AddElement(new JInteger(d.people_[n]));
						}
						
						if(v.Size() > 0) {
							SubForm s = new SubForm(TYPE_PEOPLE);
							s.list1_ = apdat_.IntegerVectorToIntAry(v);
							return Push(s);
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					// Back leaves the shown country in value3_; the cruise country picker reads it
					// on return to move its cursor.
					value3_ = list1_[page_];
					return Pop();
				}
				
				//----国一覧
			}else if(type_ == TYPE_COUNTRY_LIST || 
						type_ == TYPE_INDUSTRY_SELECT || 
						type_ == TYPE_CRUISE_COUNTRY_SELECT) {
				
				// Results of the stored child are read before any input.
				if(dialog_ != null) {
					// 投資先が産業ならば
					if(type_ == TYPE_INDUSTRY_SELECT && dialog_.result_ == 0) {
						dialog_ = null;
						CountryData d = apdat_.countryData_[list1_[select_]];
						
						// On a yes in the industry selector the cost is recomputed as at the
						// confirmation, paid and logged as report 1/4; plan id 0 uses the finance
						// cost and save_.ints[59], other ids the resort cost and save_.ints[60].
						// The country's industryCount_ grows, the plan starts and the window
						// closes.
						int cost = 0;
						if(invest_.id_ == 0) {
							cost = d.GetFinanceIndustryCost();
						}else {
							cost = d.GetResortIndustryCost();
						}
						apdat_.SubMoney(cost);
						apdat_.AddReport(1, 4, cost);
						
						if(invest_.id_ == 0) {
							apdat_.save_.ints[59] = d.id_;
						}else {
							apdat_.save_.ints[60] = d.id_;
						}
						d.industryCount_++;
						
						apdat_.StartInvest(invest_);
						return Pop();
						
					//クルーズプラン先を選択していた場合
					}else if(type_ == TYPE_CRUISE_COUNTRY_SELECT) {
						// Back from the country view, value3_ names the last country shown; the
						// cursor moves to its row and ScrollUpdate is rerun with 6.
						int n = dialog_.value3_;
						for(int n2=0; n2 < list1_.Length; n2++) {
							if(n == list1_[n2]) {
								select_ = n2;
								break;
							}
						}
						ScrollUpdate(list1_.Length, 6);
					}
					dialog_ = null;
				}
				
				ScrollControl(list1_.Length, 6);
				
				// The industry selector has three pages; the others have two.
				int pageNum = 2;
				if(type_ == TYPE_INDUSTRY_SELECT) {
					pageNum = 3;
				}
				else if (type_ == TYPE_CRUISE_COUNTRY_SELECT)
                {
					pageNum = 2;
				}
				
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)){
					page_ = (page_ +-1 +pageNum) % pageNum;
				}
					
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)){
					page_ = (page_ +1 +pageNum) % pageNum;
				}
				
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// The country list opens the country view on the selected entry and closes
					// itself.
					if(type_ == TYPE_COUNTRY_LIST) {
						SubForm s = new SubForm(TYPE_COUNTRY);
						s.list1_ = list1_;
						s.page_ = select_;
						Push(s);
						return Pop();
					
					}else if(type_ == TYPE_INDUSTRY_SELECT) {
						CountryData d = apdat_.countryData_[list1_[select_]];
						
						// 値段
						int cost = 0;
						
						// 投資予告書のテキスト
						string tx = null;
						
						if(invest_.id_ == 0) {
							cost = d.GetFinanceIndustryCost();
							tx = LT("<0>の産業へ\n<1>を投資します", d.name_+"\t"+YEN(cost));
						}else {
							cost = d.GetResortIndustryCost();
							tx = LT("<0>の観光へ\n<1>を投資します", d.name_+"\t"+YEN(cost));
						}
						
						// A cost of zero or less skips the balance check.
						if(0 < cost && apdat_.save_.lngs[0] < cost) {
							return Push(MakeDialog("お金が足りません"));
						}
						
						dialog_ = MakeDialog(tx, BUTTONSTR_HAI_IIE);
						
						return Push(dialog_);
						
					// クルーズプラン変更画面
					}else if(type_ == TYPE_CRUISE_COUNTRY_SELECT) {
						// result_ is the chosen country, or -1 for clearing; the cruise plan
						// window reads it.
						result_ = list1_[select_];
						
						return Pop();
					}
				// DIALOG_LABEL_RETURN:「もどる」ボタン
				}else {
					// [もどる]
					if(apdat_.IsPushSoftLabel(3)) {
						// クルーズプラン変更画面
						if(type_ == TYPE_CRUISE_COUNTRY_SELECT) {
							// -99 tells the cruise plan window that nothing was picked.
							result_ = -99;
						}
						
						return Pop();
						
					// 「○○旅行案内」の国名押すと、その国の国旗などを見ることができる
					}else if(apdat_.IsPushSoftLabel(6)) {
						// Soft label 6 opens the country view over every open country, starting at
						// the selected one; its back button leaves value3_ for the handler above.
						dialog_ = new SubForm(TYPE_COUNTRY);
						Vector v = new Vector();
						
						for(int n=0; n < apdat_.countryData_.Length; n++) {
							CountryData d = apdat_.countryData_[n];
							if(d.state_ == CountryData.STATE_OPEN) {
								if(list1_[select_] == n) {
									dialog_.page_ = v.Size();
								}
								v.AddElement(new JInteger(n));
							}
						}
						dialog_.list1_ = apdat_.IntegerVectorToIntAry(v);
						return Push(dialog_);
					}
				}
				
				// 相手知り一覧
			}else if(type_ == TYPE_PEOPLE) {
				// 上下ボタン入力での更新
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP))
					// 選択している項目を１つ上に移動させる、
					// 押しっぱなしの場合に一定の間隔で上に移動させていく
					scrollValue_ = AppData.Clamp(scrollValue_ +-1, 0, list1_.Length -4);
				else if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN))
					scrollValue_ = AppData.Clamp(scrollValue_ +1, 0, list1_.Length -4);
				// Scrolling above stops at list1_.Length - 4.
				if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
				
				//---- 露天商結果
			}else if(type_ == TYPE_INDUSTRY_RESULT) {
				// value2_ steps through three stages: 0 waits 42 frames, 1 plays the sound at
				// frame 23 and ends at frame 25, 2 waits for fire after 13 frames for a zero
				// result or 61 frames otherwise. frame_ restarts at each stage change.
				bool b = false;
				
				frame_++;
				
				// 画面表示直後
				if(value2_ == 0 && frame_ > 42) {
					value2_ = 1;
					frame_ = 0;
				// 数字が変化し始まったときにSE鳴らす
				}else if(value2_ == 1 && frame_ == 23) {
					// Sound 10 for a gain, 11 for zero or a loss.
					if(value1_ > 0) {
						apdat_.PlaySe(10);
					
					}else {
						apdat_.PlaySe(11);
					}
				// 数字演出を終わる
				}else if(value2_ == 1 && frame_ >= 23+2) {
					value2_ = 2;
					frame_ = 0;
					
				// 数字演出を見終わった後、決定を押すと画面を閉じられるようにする
				}else if(value2_ == 2) {
					// 収支でない場合
					if(value1_ == 0 && frame_ >= 13 && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
						b = true;
					}
					// 収支有り
					if(value1_ != 0 && frame_ >= 61 && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
						b = true;
					}
				}
				
				if(b == true) {
					// On closing, value1_ is added to the industry country's finance_ for plan id
					// 0, otherwise to its resort_.
					CountryData cd = apdat_.GetIndustryCountry(invest_);
					if(invest_.id_ == 0) {
						cd.finance_ += value1_;
					}else {
						cd.resort_ += value1_;
					}
					
					return Pop();
				}
				
				//----露天商販売結果
			}else if(type_ == TYPE_EXCURSION_RESULT) {
				// 移動して消える方向
				int n0 = 178;
				
				// Excursion march: list1_ holds each customer's position and ary1_ the matching
				// Human. Positions drop by 2 each frame unless list2_ holds an event being shown.
				frame_++;
				
				if(list2_ == null) {
					for(int n=0; n < list1_.Length; n++) {
						int n2 = list1_[n];
						list1_[n] -= 2;
						
						// v0 = 178/2 + 20 = 109. The test fires once per customer, on the frame
						// its position passes from above 109 to 109 or below.
						int v0 = n0/2 + 20;
						if(list1_[n] <= v0 && v0 < n2) {
							Human h = (Human)((Vector)ary1_).ElementAt(n);
							// The ticket charge from model 143 is floored at its initial charge,
							// recorded on model 143's first building on map 0 if one exists, and
							// taken from the customer's money without going below zero.
							int charge = h.GetVisitCharge(apdat_.chipModels_[143], h.excursionParam_[1], h.excursionParam_[2]);
							// チケットの料金はメニューが安くなると高くならないように
							charge = AppData.ClampMin(charge, apdat_.chipModels_[143].GetInitialCharge());
							if(((Vector)apdat_.maps_[0].modelTable_[143]).Size() > 0) {
								Building b = (Building)((Vector)apdat_.maps_[0].modelTable_[143]).FirstElement();
								b.AddVisitorRecord(h, charge, -1);
							}
							h.money_ = AppData.ClampMin(h.money_ - charge, 0);
							
							// 収支メッセージ
							((Vector)ary2_).AddElement(new int[]{0, 0, 0, 0, 0, (v0 +10), -25, 0, charge});
							
							// The ary2_ row added above is an income message: indices 5 and 6 hold
							// 119 and -25, index 7 an age counter, index 8 the charge. value1_
							// totals all charges.
							value1_ += charge;
							
							// A result whose second entry is -1 carries no event and is dropped
							// here.
							if(h.excursionResult_[1] == -1) {
								h.excursionResult_ = null;
							}
						}
						
						// At 178/2 + 15 = 104, a customer with an event pauses the march: list2_
						// becomes {customer index, frame counter}.
						v0 = n0/2 + 15;
						if(list1_[n] <= v0 && v0 < n2) {
							Human h = (Human)((Vector)ary1_).ElementAt(n);
							if(h.excursionResult_ != null && h.excursionResult_[1] != -1) {
								list2_ = new int[]{n, 0};
							}
						}
					}
				// 結果画面を出していなが、表示中のチェック入れて、数値集計
				}else {
					// SE再生
					if(list2_[1] == 19) {
						// While paused, sound 13 plays at counter 19; from counter 30 fire applies
						// the event, and at 1200 it applies by itself.
						apdat_.PlaySe(13);
					}
					
					list2_[1]++;
					// 一旦止まってからSEが鳴って数字変化
					if(30 <= list2_[1] && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE) || 
							1200 <= list2_[1]) {
						Human vh = (Human)((Vector)ary1_).ElementAt(list2_[0]);
						Character c = vh.GetCharacter();
						
						ExcursionEventData ed = apdat_.excursionEventData_[vh.excursionResult_[1]];
						
						// list3_ counts events per type and ary3_ keeps them in order for the
						// summary.
						list3_[ed.type_]++;
						((Vector)ary3_).AddElement(ed);
						
						// save_.ints[8] is set to the customer's character before the event script
						// runs with save_.strs[0], the country name and the character name,
						// tab-joined.
						apdat_.save_.ints[8] = c.id_;
						apdat_.ExecuteScript(ed.execsScript_, false, apdat_.save_.strs[0]+"\t"+apdat_.countryData_[apdat_.save_.ints[42]].name_+"\t"+c.name_, null, 0);
						
						// Clearing the result here and list2_ below resumes the march.
						vh.excursionResult_ = null;
						
						// 表示中は止めた
						list2_ = null;
					}
				}
				
				// 移動した演出もう終わったか
				int ph = n0/2 - 40;
				// ph = 178/2 - 40 = 49. When the last position in list1_ reaches it, value2_ 1
				// marks the march as done and pending messages are dropped.
				if(list1_[list1_.Length -1] <= ph) {
					value2_ = 1;
					((Vector)ary2_).RemoveAllElements();
				}
				
				// Messages age one step per frame and go after 18; the backward walk keeps
				// removals from skipping rows.
				for(int n=((Vector)ary2_).Size() -1; 0 <= n; n--) {
					int[] ua = (int[])((Vector)ary2_).ElementAt(n);
					
					if(18 <= ++ua[7]) {
						((Vector)ary2_).RemoveElementAt(n);
					}
				}
				
				// Once done, fire settles the trip: excursion data is cleared on every customer,
				// and event 126 runs for a customer left with zero money while that event is not
				// yet marked seen.
				if(value2_ == 1 && canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
					for(int n=0; n < ((Vector)ary1_).Size(); n++) {
						Human h = (Human)((Vector)ary1_).ElementAt(n);
						h.excursionResult_ = null;
						h.excursionParam_ = null;
						
						if(h.type_ == Human.TYPE_CUSTOMER && h.money_ == 0 && apdat_.CheckAlreadyEvent(126) == false) {
							apdat_.ExecEvent(126, apdat_.save_.strs[0]+"\t"+h.GetCharacter().name_);
						}
					}
					
					// The charge total is paid in one step before DepartureSignal is sent.
					apdat_.AddMoney(value1_);
					apdat_.DepartureSignal();
					
					// 過去に行けたお客、帰還演出
					for(int n=0; n < apdat_.maps_.Length; n++) {
						Map map = apdat_.maps_[n];
						if(map == null) {
							continue;
						}
						
						for(int i=0; i < ((Vector)map.humans_[Human.TYPE_CUSTOMER]).Size(); i++) {
							Human h = (Human)((Vector)map.humans_[Human.TYPE_CUSTOMER]).ElementAt(i);
							Character c = h.GetCharacter();
							
							if(c.Check(Character.FLAG_JUDGE)) {
							
								// In exam section 3, judge-flagged customers staying at least one
								// day on a type 1 map get event 194, save_.ints[72] set to
								// save_.ints[1] + 1, and ReturnExit.
								if(apdat_.examSection_ == 3 && 1 <= h.lodgingDays_ && map.type_ == 1) {
									apdat_.save_.ints[8] = c.id_;
									apdat_.ExecEvent(194);
									apdat_.save_.ints[72] = apdat_.save_.ints[1]+1;
									
									h.ReturnExit();
								}
							}
						}
					}
					
					// save_.ints[42] indexes the visited country.
					CountryData vcd = apdat_.countryData_[apdat_.save_.ints[42]];
					
					// 完全制覇
					if(apdat_.CheckAlreadyEvent(EVENT_COMPLETE_TOUR) == false) {
						if(vcd.excursionGaugeMax_ <= vcd.excursionGauge_) {
							apdat_.ExecEvent(EVENT_COMPLETE_TOUR, vcd.name_);
						}
					}
					
					// The summary, event 224 and then 225 or 226, runs while 224 is not yet marked
					// seen. The gauge share is integer: 30 of 120 gives 25. Event 225 names the
					// first logged event's item, an investment plan for type 1 or an item
					// otherwise.
					if(apdat_.CheckAlreadyEvent(224) == false) {
						apdat_.ExecEvent(224, YEN(value1_));
						
						if(0 < ((Vector)ary3_).Size()) {
							ExcursionEventData ed = (ExcursionEventData)((Vector)ary3_).FirstElement();
							if(ed.type_ == 1) {
								apdat_.ExecEvent(225, YEN(value1_)+"\t"+vcd.name_+"\t"+vcd.excursionGauge_*100/vcd.excursionGaugeMax_+"\t"+LT("投資書")+"\t"+apdat_.investData_[ed.item_].name_);
							}else {
								apdat_.ExecEvent(225, YEN(value1_)+"\t"+vcd.name_+"\t"+vcd.excursionGauge_*100/vcd.excursionGaugeMax_+"\t"+LT("ｱｲﾃﾑ")+"\t"+apdat_.itemData_[ed.item_].name_);
							}
						}else {
							apdat_.ExecEvent(226, YEN(value1_)+"\t"+vcd.name_+"\t"+vcd.excursionGauge_*100/vcd.excursionGaugeMax_);
						}
					}
					if(apdat_.CheckAlreadyEvent(227) == false) {
						apdat_.ExecEvent(227);
					}
					
					return Pop();
				}
				
				//---- 
			}else if(type_ == TYPE_SAVE_OR_PHOTO) {
				// update
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)){
					// Two choices, save or photo, wrap with left and right.
					select_ = (select_ +-1 +2) % 2;
				}
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)){
					select_ = (select_ +1) % 2;
				}
				
				// update
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// Save opens the type 8 window and pops this one.
					if(select_ == 0) {
						// セーブ画面
						Push(new SubForm(8));
						return Pop();
						
					}else {
						// 写真撮影
						Image image = null;
						// Both are declared outside try so finally can release whatever is still
						// set.
						kairo.unity.ui.Graphics g = null;
						
						try {
							GameForm frmGame = apdat_.frmGame_;
							bool sceneMode = frmGame.sceneMode_;
							
							image = Image.CreateImage(view_.GetGameWidth(), view_.GetGameHeight(), Image.Format.RGB, Image.Filter.Default);
							g = image.GetGraphics();
							
							// The game form is drawn into the image with sceneMode_ forced on,
							// then the previous mode is put back.
							frmGame.sceneMode_ = true;
							frmGame.Draw(g);
							frmGame.sceneMode_ = sceneMode;
							
							// 画像を保存
							g.Dispose(false);
							// Each object is nulled after its Dispose so finally does not dispose
							// it a second time.
							g = null;
							Texture2D texture = (Texture2D)image.GetImage();
							image.Dispose();
							image = null;
							
							Push("画面を保存しました。");
							
						}catch(System.Exception e) {
							// On failure a message is pushed, the exception logged and this window
							// popped; finally still runs.
							Push(MakeDialog("撮影に失敗しました"));
							
							// 例外報告
							Log.Info(e);
							return Pop();
							
						}finally {
							// 開放処理
							if(g != null) {
								g.Dispose(false);
							}
							g = null;
							if(image != null) {
								image.Dispose();
							}
							image = null;
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
					
					// セーブしてタイトルへ
				}else if(apdat_.IsPushSoftLabel(7)) {
					// セーブ画面
					Push(new SubForm(8));
					// Soft label 7 also opens the save window.
					return Pop();
				}
				
				//----
			}else if(type_ == TYPE_GUIDEBOOK) {
				
				// Exam results. Page 0 counts up the four section scores in turn, page 1 counts up
				// the total, page 2 steps through list3_[1] screens and then settles the rank.
				if(page_ == 0) {
					// select_ is the section being counted; at 4 or more all are done and fire
					// moves to page 1.
					if(4 <= select_) {
						if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
							page_++;
							frame_ = 0;
							frame2_ = 0;
						}
						
					}else if(list2_[select_] < 0) {
						// Per section, list2_ negative counts up as a delay, 0 adds 45 a frame to
						// list1_ up to examScore_, and 1 to 10 is a pause. Counting from 0, a
						// score of 100 shows 45, 90, 100.
						list2_[select_]++;
					}else if(list2_[select_] == 0) {
						list1_[select_] = AppData.ClampMax(list1_[select_] + 45, apdat_.examScore_[select_]);
						if(list1_[select_] == apdat_.examScore_[select_]){
							list2_[select_] = 1;
						}
						
					}else if(0 < list2_[select_]) {
						list2_[select_]++;
						if(10 <= list2_[select_]) {
							select_++;
							frame_ = 0;
							
							// 得点がなかったら次の部門を表示する
							if(select_ < 4 && apdat_.examMaxScore_[select_] == 0) {
								// A section with a zero maximum is skipped; only the one following
								// section is checked.
								select_++;
							}
						}
					}
					
					// Fire during the count shows every final score and puts select_ past the
					// sections.
					if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
						for(int n=0; n < apdat_.examScore_.Length; n++) {
							list1_[n] = apdat_.examScore_[n];
							list2_[n] = 10;
							select_ = list1_.Length;	// ムービーのため
							frame_ = 0;	// ムービーのため
						}
					}
				// ランキング
				}else if(page_ == 1) {
					// The last entry of list1_ and list2_ is the total, whose target is value1_.
					int n = list1_.Length -1;
					
					if(list2_[n] < 0) {
						list2_[n]++;
						
						// 演出開始
						if(list2_[n] == 0) {
							frame_ = 0;
							frame3_ = 0;
						}
					}else if(list2_[n] == 0) {
						// Larger totals count up over more frames: under 100 takes 5, under 500
						// takes 20, under 1000 takes 40, and 1000 or more takes 60.
						int count = 60;						
						// Graph.Easing runs from 0 to value1_ over count frames, with 60 passed as
						// its last argument.
						if(value1_ < 100) {
							count = 5;
						}else if(value1_ < 500) {
							count = 20;
						}else if(value1_ < 1000) {
							count = 40;
						}
						
						list1_[n] = Graph.Easing(0, value1_, count, frame_, 20*3);
						// Once count frames pass or the target is reached, frame3_ must exceed 3,
						// four more updates, before the total is fixed and the stage moves to 1.
						if(count <= frame_ || list1_[n] == value1_) {
							frame3_++;
							if(3 < frame3_) {
								list1_[n] = value1_;
								list2_[n] = 1;
								frame_ = 0;
								frame3_ = 0;
							}
						}else {
							frame_++;
						}
					// 先月までの累計得点の足し算演出
					}else if(list2_[n] == 1) {
						// Stage 1 lasts 10 frames; stage 2 waits for fire to open page 2.
						frame_++;
						if(10 < frame_) {
							list2_[n] = 2;
						}
						
					}else if(list2_[n] == 2) {
						frame_++;
						if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
							page_++;
						}
					}
					
					// Below stage 10, fire jumps the total to value1_ and stage 2.
					if(list2_[n] < 10) {
						if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
							list1_[n] = value1_;
							list2_[n] = 2;
						}
					}
				}else {
					bool b = false;
					
					// list3_[0] is the current screen and list3_[1] the count; fire past the last
					// one settles the exam.
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) {
						list3_[0] = (list3_[0] +-1 +list3_[1]) % list3_[1];
					}
					if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) {
						list3_[0] = (list3_[0] +1 +list3_[1]) % list3_[1];
					}
					if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)) {
						list3_[0]++;
						if(list3_[0] >= list3_[1]) {
							b = true;
						}
					}
					
					if(b == true) {
						// value3_ is the new rank: the prize is the bonus plus that rank's prize,
						// paid through event 116.
						int prize = apdat_.GetPrizeBonus() + AppData.EXAM_RANK_PRIZE[value3_];
						
						apdat_.ExecEvent(116, YEN(prize), new int[]{prize});
						
						// Only a rank above the section's best grants bonuses, star messages or
						// record updates.
						int oldBest = apdat_.greatestExamRank_[apdat_.examSection_];
						int newRank = value3_;
						// 新記録
						if(oldBest < newRank) {
							// Star counts come from column 0 of EXAM_RANK_PARAM.
							int oldStars = AppData.EXAM_RANK_PARAM[oldBest][0];
							int newStars = AppData.EXAM_RANK_PARAM[newRank][0];
							
							bool hasBonus = false;
							// Bonuses are granted for every rank above the old best up to the new one,
							// the old best's having come with it.
							for(int m=oldBest+1; m <= newRank; m++) {
								if(0 < apdat_.rankData_[apdat_.examSection_].bonus_[m].Length) {
									hasBonus = true;
									break;
								}
							}
							
							// 最終ランクが上がった
							if(newRank == AppData.EXAM_RANK_PARAM.Length -1) {
								// The top rank runs the section's final script instead of the star
								// events.
								apdat_.ExecuteScript(apdat_.rankData_[apdat_.examSection_].finalScript_, true, apdat_.rankData_[apdat_.examSection_].name_, null, 0);
							// 〇つ星が上がった
							}else if(oldStars < newStars) {
								string starText = string.Empty;
								if(newStars == 1) {
									starText = LT("一つ星");
								}else if(newStars == 2) {
									starText = LT("二つ星");
								}else if(newStars == 3) {
									starText = LT("三つ星");
								}else if(newStars == 4) {
									starText = LT("四つ星");
								}else if(newStars == 5) {
									starText = LT("五つ星");
								}
								
								// The tab string holds the section name, star text and total stars
								// after the gain: a total of 7 moving from one to two stars gives
								// 8.
								starText = apdat_.rankData_[apdat_.examSection_].name_+"\t"+starText+"\t"+(apdat_.GetTotalStar()+newStars-oldStars);
								apdat_.ExecEvent(210, starText);
								
								// 中ランクまで副賞獲得
								if(hasBonus == true) {
									// 211が出力されるのは、アイテムを獲得時
									apdat_.ExecEvent(211, starText);
								}
							}
							
							// save_.ints[72] is reset to -1 on a new best.
							apdat_.save_.ints[72] = -1;
							
							for(int m=oldBest+1; m <= newRank; m++) {
								// Each bonus row is [item id, count] and is queued as a popup.
								for(int n_=0; n_ < apdat_.rankData_[apdat_.examSection_].bonus_[m].Length; n_++) {
									int[] i2 = apdat_.rankData_[apdat_.examSection_].bonus_[m][n_];
									apdat_.AddPopupScriptBuffer(new int[]{6, i2[0], i2[1]}, 0, LT("副賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[i2[0]].name_+"\t"+i2[1]));
								}
							}
							
							// 採点部門毎(おもてなし方、プレゼン方、レスキュー方、リサイクル方)の記録
							if(apdat_.greatestExamRank_[apdat_.examSection_] < value3_) {
								// Best rank and score are updated only inside the new-best branch.
								apdat_.greatestExamRank_[apdat_.examSection_] = value3_;
							}
							if(apdat_.greatestExamScore_[apdat_.examSection_] < value1_){
								apdat_.greatestExamScore_[apdat_.examSection_] = value1_;
							}
						}
						// The section's attempt count and latest scores update on every settled
						// exam.
						apdat_.sectionCount_[apdat_.examSection_]++;
						
						// 今回の点数を部門点数記録に記録
						for(int n=0; n < apdat_.sectionLatestExam_[apdat_.examSection_].Length; n++) {
							apdat_.sectionLatestExam_[apdat_.examSection_][n] = apdat_.examScore_[n];
						}
						
						return Pop();
					}
				}
				
				//----
				
			}else if(type_ == TYPE_DISPATCH_SELECT) {
				// 左右ボタン入力での更新
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) {
					// 選択している項目を１つ前に移動させる
					select_ = (select_ +-1 +list1_.Length) % list1_.Length;
				}
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) {
					select_ = (select_ +1) % list1_.Length;
				}
				
				// Fire judges the chosen character, runs event 201 with its name and closes; left
				// and right wrap through list1_.
				if(canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE)){
					// 判定
					apdat_.DispatchJudgement(apdat_.characters_[list1_[select_]]);
					apdat_.ExecEvent(201, apdat_.characters_[list1_[select_]].name_);
					
					return Pop();
					
					// ヒント表示
				}else if(apdat_.IsPushSoftLabel(15)) {
					// The rankData_ index is the character index minus CHARA_JUDGEMENTS.
					int d = list1_[select_] -AppData.CHARA_JUDGEMENTS;
					apdat_.ExecuteScript(apdat_.rankData_[d].hintScript_, false, null, null, 0);
				}
				
				//---- 劇場図鑑
			}else if(type_ == TYPE_THEATER_DICTIONARY) {
				// Theater pages cycle over list1_.
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT))  page_ = (page_+ -1 +list1_.Length) % list1_.Length;
				if(canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) page_ = (page_+  1 +list1_.Length) % list1_.Length;
				
				if(apdat_.IsPushSoftLabel(3)) {
					for(int n=0; n < list2_.Length; n++) {
						// Leaving moves entries marked in list2_ from state 1 to 2 in
						// sysSave_.bins[7]; other values stay.
						if(list2_[n] > 0 && apdat_.sysSave_.bins[7][n] == 1) {
							apdat_.sysSave_.bins[7][n] = 2;
						}
					}
					
					return Pop();
				}
				
				//----
			}
			// Reached when no branch navigated; the window stays open.
			return true;
		}
	}
}
