/*
 * Runs a Human's behaviour while it uses a facility and while it moves each frame. VisitAction
 * runs on every visit frame. On the first frame it counts the use, picks items or a partner and
 * queues commands, often ending with AddCommandVisit. Later frames decay the aura and hand control
 * to Action or ReturnHome. Visit takes a script array and advances script[1] as a step counter. It
 * queues per-model commands, or pays charge and satisfaction when the counter equals script[3] or
 * script[4]. Update ticks timers, runs Script, then handles vehicle blocking, trace following,
 * frame, facing, movement, chip entry and the gradual transfer of satisfaction.
 */
using System;
using kairo.unity;
using kairo.unity.m3d4.util3d;
using main;

namespace game {
public partial class Human {
	public bool Visit (int[] script) {
		// script[1] is advanced before any test, so the first call already sees step 1; the charge
		// and satisfaction steps compare against this value.
		script[1]++;
		int chargeStep = script[3];
		int satisfactionStep = script[4];
		data.ChipModel chipModel = visit_.model_;
		// For these three models the node's argument array acts as an order slot: [0] holds the
		// item id (-1 for none), [1] is nonzero while the order is pending, and [2] receives a
		// wait time. With no pending order this returns false and queues nothing.
		if (chipModel.id_ == 77 || chipModel.id_ == 16 || chipModel.id_ == 56){
			int[] nodeArgs = this.visit_.nodeArgs_[this.queueBaseNode_];
			if (nodeArgs.Length == 0 || nodeArgs[1] == 0 || nodeArgs[0] == -1) {
				return false;
			}
			int itemId = nodeArgs[0];
			data.ItemData itemData = apdat_.itemData_[itemId];
			int waitTime = 40;
			this.AddCommandWait(10);
			if (itemData.category_ == data.CategoryData.ID_FOOD) {
				// Clearing [1] first marks the order as taken, so a later call on the same node
				// returns false instead of serving it again.
				this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 1, 0);
				// The flag is true unless script[3] is -1, so AddCommandVisit(-1, -1) calls get
				// false here and the final visits get true.
				this.AddCommandEat(itemData.id_, script[3] != -1);
				waitTime = 10;
			} else {
				if (itemData.category_ == data.CategoryData.ID_DRINK) {
					// The queued commands run in order: [0] is -1 while the drink command runs and
					// is set back to the item id afterwards, then the order is cleared.
					this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 0, -1);
					this.AddCommandDrink(itemData.id_, script[3] != -1);
					this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 0, itemData.id_);
					this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 1, 0);
				} else {
					if (itemData.category_ == data.CategoryData.ID_SMOKE) {
						// Outside Japanese, smoke items are served through the eat command
						// instead.
						if (kairo.unity.util.Language.Japanese())
						{
							this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 1, 0);
							this.AddCommandSmoke(itemData.id_);
						}
						else
						{
							this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 1, 0);
							this.AddCommandEat(itemData.id_, script[3] != -1);
						}
					}
				}
			}
			// Items of any other category only get the initial wait and this default wait of 40;
			// food sets 10.
			this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 2, waitTime);
			return true;
		} else {
			if (chipModel.id_ == 59) {
				int[] nodeArgs = this.visit_.nodeArgs_[this.queueBaseNode_];
				if (nodeArgs.Length == 0 || nodeArgs[1] == 0 || nodeArgs[0] == -1) {
					return false;
				}
				int waitTime = 20;
				this.AddCommandWait(10);
				// The poker command gets the same script[3] != -1 flag as eating and drinking, so
				// the last of the two queued poker rounds differs from the first.
				this.AddCommandPoker(0, script[3] != -1);
				this.AddCommandSetVisitNodeArg(this.queueBaseNode_, 2, waitTime);
				return true;
			} else {
				if (chipModel.id_ == 60) {
					this.AddCommandWait(5);
					this.AddCommandRoulette();
					return true;
				} else {
					if (chipModel.id_ == 132) {
						// Target positions are read from x_ and y_ now, when the commands are
						// queued. The human steps 40 right and 20 up, pays satisfaction there, and
						// then returns to where it stood before paying the charge.
						this.AddCommandRotate(DIR_UP);
						this.AddCommandMove((int)this.x_ + 40, (int)this.y_ - 20, 0);
						this.AddCommandRotate(DIR_DOWN);
						this.AddCommandPayVisitSatisfaction();
						this.AddCommandMove((int)this.x_, (int)this.y_, 0);
						this.AddCommandPayVisitCharge();
						return true;
					} else {
						if (chipModel.id_ == 136) {
							// Only on step 4 does this add a task whose second value is script[2]
							// - 2. For example, script[2] = 50 gives {0, 48}. Execution then falls
							// through to the common charge and satisfaction checks below.
							if (script[1] == 4) {
								this.visit_.AddTask(new int[]{
							0,
							script[2] - script[1] + 2
						});
							}
						} else {
							if (chipModel.id_ == 138) {
								// Zeroes the first task's second value once visitTime_ is more
								// than 36 below useTime_. With useTime_ 100, this happens while
								// visitTime_ is at most 63.
								if (this.visitTime_ < chipModel.useTime_ - 36 && this.visit_.GetTaskSize() > 0) {
									int[] task = (int[])this.visit_.task_.FirstElement();
									task[1] = 0;
								}
							} else {
								if (chipModel.id_ == 66) {
									// Pays max(money * ATM_RATE / 100, ATM_MIN) into money_ at the
									// charge step. This branch returns before the common
									// PayVisitCharge and PayVisitSatisfaction calls, so neither is
									// made for this model.
									if (chargeStep != -1 && script[1] == chargeStep) {
										int money = main.AppData.ClampMin(this.GetCharacter().GetMoney() * ATM_RATE / 100, ATM_MIN);
										this.money_ += money;
										// The effect appears 6 above headTopY_, and 10 higher when
										// a fukidashi is showing (active with its delay over, or
										// drawFukidashiNo_ set), so the two don't overlap.
										int effectY = this.headTopY_ - 6;
										if ((this.fukidashiNo_ != -1 && this.fukidashiDelay_ <= 0) || this.drawFukidashiNo_ != -1) {
											effectY -= 10;
										}
										int[] cellLocation = this.map_.GetCellLocation((int)this.x_, (int)this.y_);
										apdat_.AddEffectSurplus(
											this.map_.type_, 
											this.deck_, 
											cellLocation[0], 
											cellLocation[1], 
											this.headCenterX_, 
											effectY, 
											money
										);
										// Counts uses in save slot 81. Event 237 runs once, after
										// at least 5 uses and only when bit 4 of save slot 6 is
										// set.
										apdat_.save_.ints[81]++;
										if (!apdat_.CheckAlreadyEvent(237)
									 && apdat_.save_.ints[81] >= 5
									 && (kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 4))) {
											apdat_.ExecEvent(237, null, null);
										}
									}
									// Returns true only after the counter passes script[2]; -1 in
									// script[2] means the script never reports true here.
									return script[2] != -1 && script[1] > script[2];
								}
							}
						}
						// A step value of -1 disables that payment. Each payment happens on
						// exactly one step because script[1] rises by one per call.
						if (chargeStep != -1 && script[1] == chargeStep) {
							this.PayVisitCharge(this.visit_);
						}
						if (satisfactionStep != -1 && script[1] == satisfactionStep) {
							this.PayVisitSatisfaction(this.visit_);
						}
						if (chargeStep != -1 && script[1] == chargeStep && chipModel.id_ == 138) {
							// The effect code comes from the item chosen by the facility's
							// specialSetting_. It is applied on the same step as the charge.
							int effect = apdat_.itemData_[this.visit_.specialSetting_].data_[0][0];
							if (effect == 2) {
								this.AddExchangePoint(150);
							}
							if (effect == 4) {
								this.AddExchangePoint(300);
							}
							if (effect == 5) {
								this.enchant_ = ENCHANT_MONEY;
								this.enchantTime_ = 0;
							}
							if (effect == 6) {
								this.enchant_ = ENCHANT_SPEEDUP;
								this.enchantTime_ = 0;
								this.auraLevel_ += 5;
								this.auraTime_ = -1;
								// Takes one whole exchange point when there is one; otherwise it
								// only zeroes exchangeDeciaml_.
								if (this.exchange_ >= 1) {
									this.exchange_--;
								} else {
									this.exchangeDeciaml_ = 0;
								}
							}
						}
						return script[2] != -1 && script[1] > script[2];
					}
				}
			}
		}
	}
	public void VisitAction() {
		data.ChipModel chipModel = this.visit_.model_;
		// Model 143 clears lastVisitModel_ and skips all setup and the aura and Action handling
		// below.
		if (chipModel.id_ == 143) {
			this.lastVisitModel_ = -1;
			return;
		}
		// Everything up to the return runs only on the first visit frame. Later frames skip
		// straight to the aura and Action handling.
		if (this.visitTime_ == 1) {
			++chipModel.useNum_;
			this.lastVisitModel_ = chipModel.id_;
			int useTime = chipModel.useTime_;
			// Default steps are 80% and 30% of useTime_ with integer division. For example,
			// useTime_ 100 gives 80 and 30, and useTime_ 87 gives 69 and 26.
			int chargeStep = useTime * 80 / 100;
			int satisfactionStep = useTime * 30 / 100;
			if (this.queueBaseNode_ < this.visit_.nodeArgs_.Length
				 && this.visit_.nodeArgs_[this.queueBaseNode_].Length > 0) {
				// Empties this node's order slot so Visit sees Length 0 and returns false until a
				// new order fills it.
				this.visit_.nodeArgs_[this.queueBaseNode_] = new int[0];
			}
			// VisitTalk's result is used only to record a partner in the exam log for judge
			// characters.
			Human playTogether = this.VisitTalk();
			data.Character character = this.GetCharacter();
			if (character.Check(data.Character.FLAG_JUDGE)) {
				apdat_.examLog_[0].Init(this.visit_, this, 0, null,
					 (playTogether != null) ? playTogether.characterIndex_ : -1,
					 playTogether != null);
			}
			if (chipModel.id_ == 3) {
				// Uses a fixed length instead of useTime_. For 115 the steps are 103 (90%) and 46
				// (40%), and the added task carries 100 and the node.
				useTime = 115;
				chargeStep = useTime * 90 / 100;
				satisfactionStep = useTime * 40 / 100;
				this.visit_.AddTask(new int[]{0, useTime - 15, this.queueBaseNode_});
				this.AddCommandVisit(chargeStep, satisfactionStep, useTime);
			} else if (chipModel.id_ == 65) {
				useTime = 87;
				chargeStep = useTime * 90 / 100;
				satisfactionStep = useTime * 30 / 100;
				this.visit_.AddTask(new int[]{0, useTime - 15, this.queueBaseNode_});
				// The visit script runs 5 steps longer than the 87 used for the steps and task.
				this.AddCommandVisit(chargeStep, satisfactionStep, useTime + 5);
			} else if (chipModel.id_ == 77 || chipModel.id_ == 16) {
				java.util.Vector foods = new java.util.Vector();
				java.util.Vector others = new java.util.Vector();
				// Only registered items with remaining stock (itemUseNum_ > 0) can be ordered.
				// Food items and everything else go into separate pools.
				for (int i = 0; i < chipModel.registEnableItems_.Length; i++) {
					int key = chipModel.registEnableItems_[i];
					data.ItemData itemData = apdat_.itemData_[key];
					if (chipModel.itemUseNum_[key] > 0) {
						if (itemData.category_ == data.CategoryData.ID_FOOD) {
							foods.AddElement(new java.lang.JInteger(key));
						} else {
							others.AddElement(new java.lang.JInteger(key));
						}
					}
				}
				if (chipModel.id_ == 77) {
					int item = ((java.lang.JInteger)others.ElementAt(main.AppData.Random(others.Size()))).IntValue();
					this.AddCommandWait(5);
					this.AddCommandOrder(item);
					// In Visit, these models return before any charge or satisfaction step is
					// checked. There only the script[3] != -1 test uses these values.
					this.AddCommandVisit(int.MaxValue, int.MaxValue);
					if (character.Check(data.Character.FLAG_JUDGE)) {
						apdat_.examLog_[0].item_ = new int[]{item};
					}
				}
				if (chipModel.id_ == 16) {
					int food = ((java.lang.JInteger)foods.ElementAt(main.AppData.Random(foods.Size()))).IntValue();
					int other = ((java.lang.JInteger)others.ElementAt(main.AppData.Random(others.Size()))).IntValue();
					this.AddCommandWait(5);
					this.AddCommandOrder(food);
					// The first order uses -1 and the second uses int.MaxValue, so only the second
					// order's eat or drink gets a true flag.
					this.AddCommandVisit(-1, -1);
					this.AddCommandWait(5);
					this.AddCommandOrder(other);
					this.AddCommandVisit(int.MaxValue, int.MaxValue);
					if (character.Check(data.Character.FLAG_JUDGE)) {
						apdat_.examLog_[0].item_ = new int[]{food, other};
					}
				}
			} else if (chipModel.id_ == 56) {
				java.util.Vector items = new java.util.Vector();
				for (int i = 0; i < chipModel.registEnableItems_.Length; i++) {
					int key = chipModel.registEnableItems_[i];
					if (chipModel.itemUseNum_[key] > 0) {
						items.AddElement(new java.lang.JInteger(key));
					}
				}
				int item = ((java.lang.JInteger)items.ElementAt(main.AppData.Random(items.Size()))).IntValue();
				if (!kairo.unity.util.Language.Japanese()) {
					// Outside Japanese, the random pick is replaced by item 26, though the random
					// draw still happens.
					item = 26;
				}
				this.AddCommandWait(5);
				this.AddCommandOrder(item);
				this.AddCommandVisit(int.MaxValue, int.MaxValue);
				if (character.Check(data.Character.FLAG_JUDGE)) {
					apdat_.examLog_[0].item_ = new int[]{item};
				}
			} else if (chipModel.id_ == 59) {
				// FLAG_POKER is cleared first and switched on only around the second round, which
				// distinguishes the two rounds of the same order.
				this.flag_ = kairo.unity.util.BitUtil.Off(this.flag_, FLAG_POKER);
				this.AddCommandWait(5);
				this.AddCommandOrder(0);
				this.AddCommandVisit(-1, -1);
				this.AddCommandFlagOn(FLAG_POKER);
				this.AddCommandOrder(0);
				this.AddCommandVisit(int.MaxValue, int.MaxValue);
				this.AddCommandFlagOff(FLAG_POKER);
			} else if (chipModel.id_ == 60) {
				this.AddCommandWait(5);
				this.AddCommandVisit(-1, -1);
			} else if (chipModel.id_ == 4) {
				this.AddCommandWait(5);
				this.AddCommandGetCommodity(0);
				int[] node = chipModel.nodeTable_[1][0];
				// The node queue from nodeTable_[1][0] runs in the normal state, then the state
				// returns to visit for the register command.
				this.AddCommandState(STATE_NORMAL, false);
				this.AddCommandStartNodeQueue(node[0]);
				this.AddCommandState(STATE_VISIT, false);
				this.AddCommandRegi(0);
				this.AddCommandClearQueue();
			} else if (chipModel.id_ == 76) {
				java.util.Vector items = new java.util.Vector();
				for (int i = 0; i < chipModel.registEnableItems_.Length; i++) {
					int key = chipModel.registEnableItems_[i];
					if (chipModel.itemUseNum_[key] > 0) {
						items.AddElement(new java.lang.JInteger(key));
					}
				}
				int item = ((java.lang.JInteger)items.ElementAt(main.AppData.Random(items.Size()))).IntValue();
				this.AddCommandVendor(item);
				if (character.Check(data.Character.FLAG_JUDGE)) {
					apdat_.examLog_[0].item_ = new int[]{item};
				}
			} else if (chipModel.id_ == 30) {
				java.util.Vector items = new java.util.Vector();
				for (int i = 0; i < chipModel.registEnableItems_.Length; i++) {
					int key = chipModel.registEnableItems_[i];
					if (chipModel.itemUseNum_[key] > 0) {
						items.AddElement(new java.lang.JInteger(key));
					}
				}
				int item = ((java.lang.JInteger)items.ElementAt(main.AppData.Random(items.Size()))).IntValue();
				this.AddCommandRead(item, true);
				if (character.Check(data.Character.FLAG_JUDGE)) {
					apdat_.examLog_[0].item_ = new int[]{item};
				}
			} else if (chipModel.id_ == 58) {
				this.AddCommandSlot();
			} else if (chipModel.id_ == 53) {
				if (character.IsChimpan()) {
					this.AddCommandChimpanGolf();
				} else if (character.IsKairo()) {
					this.AddCommandKairoStandSleep();
				} else {
					this.AddCommandGolf(true);
				}
			} else if (chipModel.id_ == 133) {
				// Nodes 0 and 1 are partners; this maps 0 to 1 and 1 to 0.
				int partnerNode = (this.queueBaseNode_ + 1) % 2;
				Human nodeHuman = apdat_.GetNodeHuman(this.visit_, partnerNode);
				// A pair dance starts only if the partner stands on its node and is currently
				// running a single dance. The partner's script is then replaced so both run the
				// pair version.
				if (nodeHuman == null || nodeHuman.visitNode_ != partnerNode
					 || nodeHuman.GetFirstScript() == null || nodeHuman.GetFirstScript()[0] != SCR_DANCE_SINGLE) {
					this.AddCommandDanceSingle();
				} else {
					this.AddCommandDancePair();
					nodeHuman.ClearScript();
					nodeHuman.AddCommandDancePair();
					if (character.Check(data.Character.FLAG_JUDGE)) {
						apdat_.examLog_[0].partner_ = nodeHuman.characterIndex_;
					}
				}
			} else if (chipModel.id_ == 31) {
				if (character.IsChimpan()) {
					this.AddCommandChimpanStandBanana();
				} else if (character.IsKairo()) {
					this.AddCommandKairoStandSleep();
				} else {
					int partnerNode = (this.queueBaseNode_ + 1) % 2;
					Human nodeHuman = apdat_.GetNodeHuman(this.visit_, partnerNode);
					if (nodeHuman == null || nodeHuman.visitNode_ != partnerNode
						 || nodeHuman.GetFirstScript() == null || nodeHuman.GetFirstScript()[0] != SCR_TENNIS_SINGLE) {
						this.AddCommandTennisSingle();
					} else {
						this.AddCommandTennisPair();
						nodeHuman.ClearScript();
						nodeHuman.AddCommandTennisPair();
						if (character.Check(data.Character.FLAG_JUDGE)) {
							apdat_.examLog_[0].partner_ = nodeHuman.characterIndex_;
						}
					}
				}
			} else if (chipModel.id_ == 66) {
				// Charges 10 steps before the end and has no satisfaction step; Visit handles this
				// model's payment itself.
				chargeStep = chipModel.useTime_ - 10;
				this.AddCommandVisit(chargeStep, -1);
			} else if (chipModel.id_ == 138) {
				if (character.Check(data.Character.FLAG_JUDGE)) {
					apdat_.examLog_[0].item_ = new int[]{this.visit_.specialSetting_};
				}
				this.AddCommandVisit(chargeStep, satisfactionStep);
			} else if (chipModel.id_ == 55 && character.IsChimpan()) {
				this.AddCommandChimpanSitBanana();
			} else if (chipModel.id_ == 55 && character.IsKairo()) {
				this.AddCommandKairoSitSleep();
			} else if (chipModel.id_ == 134) {
				// With one unit in stock the drink happens when Random(4) returns 0. With two or
				// more it happens when Random(2) returns 0. Otherwise an ordinary visit is queued.
				if (chipModel.itemUseNum_[36] == 1 && main.AppData.Random(4) == 0) {
					this.AddCommandSunbathDrink(36);
				} else if (chipModel.itemUseNum_[36] >= 2 && main.AppData.Random(2) == 0) {
					this.AddCommandSunbathDrink(36);
				} else {
					this.AddCommandVisit(chargeStep, satisfactionStep);
				}
			} else {
				this.AddCommandVisit(chargeStep, satisfactionStep);
			}
			return;
		}
		if (this.auraLevel_ > 0) {
			// At level 1 the timer is reset to 20 on every later visit frame, so Update's
			// countdown can't end the aura while this runs. Higher levels drop by one per frame.
			if (this.auraLevel_ == 1) {
				this.auraTime_ = 20;
			} else {
				this.auraLevel_--;
			}
		}
		// When Action returns false the human goes home.
		if (!this.Action()) {
			this.ReturnHome();
		}
	}
	public bool Update(int index) {
		this.overwriteSeb_ = -1;
		if (this.type_ == TYPE_CUSTOMER && this.followers_ != null && this.followers_.Size() > 0) {
			// Walks backwards so removing an element doesn't skip the next one. The extra bound
			// check guards against the list shrinking during the loop.
			for (int i = this.followers_.Size() - 1; i >= 0; i--) {
				if (i < this.followers_.Size()) {
					Human follower = (Human)this.followers_.ElementAt(i);
					if (follower.follow_ != this) {
						this.followers_.RemoveElement(follower);
					}
				}
			}
			if (this.followers_.Size() == 0) {
				// With no followers left, the trace buffer is dropped; only humans with followers
				// record traces.
				this.traceRecords_ = null;
			}
		}
		if (this.enchant_ == ENCHANT_SPEEDUP) {
			this.enchantTime_++;
			// The speed-up enchant lasts 600 Update calls from when Visit sets enchantTime_ to 0.
			if (this.enchantTime_ >= 600) {
				this.enchant_ = -1;
			}
		}
		data.Character character = this.GetCharacter();
		if (this.fukidashiNo_ != -1) {
			// Post-decrement: delay holds the value before this frame's decrement. The display
			// time starts counting once the delay has run out.
			int delay = this.fukidashiDelay_--;
			if (delay <= 0) {
				if (++this.fukidashiTime_ >= this.fukidashiTimeMax_) {
					this.fukidashiNo_ = -1;
				}
			}
		}
		// auraTime_ -1 means the aura has no timer. Otherwise reaching 0 clears both level and
		// timer.
		if (this.auraLevel_ != 0 && this.auraTime_ != -1) {
			if (--this.auraTime_ <= 0) {
				this.auraLevel_ = 0;
				this.auraTime_ = -1;
			}
		}
		if (character.Check(data.Character.FLAG_JUDGE) && apdat_.examSection_ == 3 && this.lodgingDays_ >= 1
			 && this.map_.type_ == 0 && this.follow_ == null) {
			// GetTime is divided by 3600 to give hours, so the return flag is set from hour 8 on,
			// except while visiting model 143.
			int hour = apdat_.GetTime() / 3600;
			if (7 < hour && this.excursion_ == null && this.follow_ == null) {
				if (this.visit_ == null || this.visit_.model_.id_ != 143) {
					this.flag_ |= FLAG_RETURN;
				}
			}
		}
		if (this.state_ == STATE_SHIP_WAIT) {
			this.frame_++;
		}
		// If Script returns false, Update stops here and returns false, skipping movement and
		// timers below.
		if (!this.Script()) {
			return false;
		}
		if (this.state_ == STATE_VISIT && this.visit_ != null) {
			int modelId = this.visit_.model_.id_;
			this.flag_ = kairo.unity.util.BitUtil.Off(this.flag_, FLAG_SWIMSUIT);
			this.clothingWait_ = 0;
			// The flag is cleared on every visit frame and set again only for these three models.
			// The wait of 20 becomes 19 below, so after leaving, the swimsuit stays for 19 more
			// frames.
			if (modelId == 134 || modelId == 132 || modelId == 131) {
				this.flag_ |= FLAG_SWIMSUIT;
				this.clothingWait_ = 20;
			}
		}
		if (--this.clothingWait_ <= 0) {
			this.flag_ = kairo.unity.util.BitUtil.Off(this.flag_, FLAG_SWIMSUIT);
			this.clothingWait_ = 0;
		}
		if (this.type_ == TYPE_VEHICLE && (this.vx_ != 0f || this.vy_ != 0f)) {
			int[] position = apdat_.TransormTopView((int)this.x_, (int)this.y_);
			int posX = position[0];
			int posY = position[1];
			int[] move = apdat_.TransormTopView((int)this.vx_, (int)this.vy_);
			int moveX = move[0];
			int moveY = move[1];
			int width = 44;
			// Collision boxes are 44 by 52 in top-view coordinates. Each one is tested against the
			// position after this frame's move.
			int height = 21 * 2 + 10;
			int openDeck = this.map_.GetOpenDeck();
			for (int i = 0; i < this.map_.humans_[TYPE_VEHICLE].Size(); i++) {
				Human other = (Human)this.map_.humans_[TYPE_VEHICLE].ElementAt(i);
				if (other == this || other.state_ == STATE_EXCURSION_EXEC || other.state_ == STATE_HIDE || other.state_ == STATE_BUS_RETURN_READY) {
					continue;
				}
				// Vehicles on different decks never block each other when either of them is on the
				// open deck.
				if ((this.deck_ == openDeck || other.deck_ == openDeck) && this.deck_ != other.deck_) {
					continue;
				}
				int[] otherPosition = apdat_.TransormTopView((int)other.x_, (int)other.y_);
				int otherX = otherPosition[0];
				int otherY = otherPosition[1];
				int nextX = posX + moveX;
				int nextY = posY + moveY;
				if (nextX <= otherX + width && nextY <= otherY + height && nextX + width >= otherX
					 && nextY + height >= otherY) {
					int currentDistance = (posX - otherX) * (posX - otherX) + (posY - otherY) * (posY - otherY);
					int nextDistance = (nextX - otherX) * (nextX - otherX) + (nextY - otherY) * (nextY - otherY);
					// The vehicle stops only if the step moves it closer. Vehicles that already
					// overlap can still move apart.
					if (nextDistance < currentDistance) {
						this.vx_ = 0f;
						this.vy_ = 0f;
						break;
					}
				}
			}
		}
		// frameStep stays 1 here; it is used as the frame increment for a moving human in the
		// normal state.
		int frameStep = 1;
		// Following uses the leader's ring buffer of trace records. The follower at followIndex_ k
		// trails (k+1) * TRACEINTERVAL records behind, and only once that many records exist.
		if (this.follow_ != null && this.Check(FLAG_TRACE) && this.follow_.traceRecords_ != null
			 && this.follow_.traceRecords_.Length > 0 && (this.followIndex_ + 1) * TRACEINTERVAL
				< this.follow_.traceRecordNum_) {
			// Adding the buffer length keeps the index non-negative before the modulo. For
			// example, length 100, current index 5 and lag 20 give (5 - 20 + 100) % 100 = 85.
			int recordIndex = (this.follow_.traceRecordIndex_ - (this.followIndex_ + 1) * TRACEINTERVAL
				 + this.follow_.traceRecords_.Length) % this.follow_.traceRecords_.Length;
			int[] record = this.follow_.traceRecords_[recordIndex];
			// On a different map or deck the follower jumps straight to the record. A map change
			// also moves it between the maps' human lists and restarts its position history.
			if (this.map_.type_ != record[TRACE_MAP] || this.deck_ != record[TRACE_DECK]) {
				this.deck_ = record[TRACE_DECK];
				this.x_ = record[TRACE_X];
				this.y_ = record[TRACE_Y];
				if (this.map_.type_ != record[TRACE_MAP]) {
					this.map_.allHumans_.RemoveElement(this);
					this.map_.humans_[this.type_].RemoveElement(this);
					this.map_ = apdat_.maps_[record[TRACE_MAP]];
					this.map_.allHumans_.AddElement(this);
					this.map_.humans_[this.type_].AddElement(this);
					this.positionListNum_ = 0;
					this.RecordPosition();
				}
			} else {
				this.vx_ = record[TRACE_X] - (int)this.x_;
				this.vy_ = record[TRACE_Y] - (int)this.y_;
				// Velocity aims at the recorded point but is capped at 1.5 times the move speed by
				// scaling the normalized direction.
				float maxSpeed = this.GetMoveSpeed() * 1.5f;
				if (maxSpeed * maxSpeed < this.vx_ * this.vx_ + this.vy_ * this.vy_) {
					Vector3D direction = new Vector3D(this.vx_, 0f, this.vy_);
					direction.Normalize();
					this.vx_ = direction.GetX() * maxSpeed;
					this.vy_ = direction.GetZ() * maxSpeed;
				}
			}
		}
		if (this.state_ == STATE_NORMAL) {
			if (this.characterIndex_ == 9) {
				// Frames wrap at 1073741823 so the counter never overflows. Character 9 animates
				// even while standing still.
				this.frame_ = (this.frame_ + 1) % 1073741823;
			} else if (this.vx_ != 0f || this.vy_ != 0f) {
				this.frame_ = (this.frame_ + frameStep) % 1073741823;
			}
		} else if (this.state_ == STATE_HOVERING) {
			this.frame_ = (this.frame_ + 1) % 1073741823;
		} else if (this.state_ == STATE_WORKSHOP) {
			this.frame_ = 0;
		} else if (this.state_ == STATE_EMBARK) {
			// During embarking the frame 30 check runs after each increment. When save slot 80
			// doubles the speed, frame 30 is still hit, and the home's check-in frame is reset.
			this.frame_++;
			if (this.type_ == TYPE_CUSTOMER && this.frame_ == 30 && this.home_ != null) {
				this.home_.checkInFrame_ = 0;
				this.home_.map_.UpdateBuildingList(this.home_);
			}
			if (apdat_.save_.ints[80] >= 1) {
				this.frame_++;
				if (this.type_ == TYPE_CUSTOMER && this.frame_ == 30 && this.home_ != null) {
					this.home_.checkInFrame_ = 0;
					this.home_.map_.UpdateBuildingList(this.home_);
				}
			}
			if (apdat_.save_.ints[80] >= 2 && 20 <= this.frame_ && this.frame_ < 40) {
				// With save slot 80 at 2 or more, frames 20 to 39 are jumped by 20, e.g. 25
				// becomes 45.
				this.frame_ += 20;
			}
		} else if (this.state_ == STATE_VISIT && this.visit_ != null) {
			this.frame_++;
		} else if (this.state_ != STATE_SHIP_WAIT) {
			if (this.state_ == STATE_SHIP_SEND_OFF || this.state_ == STATE_GANGWAYOFF_WAIT || this.state_ == STATE_HELI_WAIT) {
				this.frame_++;
			} else {
				this.frame_ = 0;
			}
		}
		if (this.vx_ != 0f || this.vy_ != 0f) {
			// Velocity is projected onto the map's slanted axes with a 22:11 ratio. For example,
			// vx 2 and vy 0 give across 2 and along -1, so the human faces right. A tie keeps the
			// previous direction.
			float across = this.vx_ + this.vy_ * 22f / 11f;
			float along = this.vy_ - this.vx_ * 11f / 22f;
			float absAcross = (across >= 0f) ? across : (-across);
			float absAlong = (along >= 0f) ? along : (-along);
			if (absAcross > absAlong) {
				if (across < 0f) {
					this.dir_ = DIR_LEFT;
				} else {
					this.dir_ = DIR_RIGHT;
				}
			} else if (absAcross < absAlong) {
				if (along < 0f) {
					this.dir_ = DIR_UP;
				} else {
					this.dir_ = DIR_DOWN;
				}
			}
		}
		// The chip is read before moving so that exchange points are granted only when a customer
		// enters a new exchange chip, not on every frame spent on it.
		MapChip lastMapChip = this.map_.GetMapChip(this.deck_, this.x_, this.y_);
		this.x_ += this.vx_;
		this.y_ += this.vy_;
		if (this.characterIndex_ == 9 && this.followers_ != null) {
			for (int i = 0; i < this.followers_.Size(); i++) {
				Human follower = (Human)this.followers_.ElementAt(i);
				// Followers in the helicopter's entrance are carried along by this guest's own velocity.
				if (follower.Check(FLAG_CLIMB_HELI)) {
					follower.x_ += this.vx_;
					follower.y_ += this.vy_;
				}
			}
		}
		if (this.followers_ != null && (this.vx_ != 0f || this.vy_ != 0f)) {
			this.RecordTrace();
		}
		MapChip mapChip = this.map_.GetMapChip(this.deck_, this.x_, this.y_);
		if (this.type_ == TYPE_CUSTOMER && mapChip != lastMapChip && mapChip != null
			 && mapChip.GetModelType() == data.ChipModel.TYPE_EXCHANGE) {
			this.AddExchangePoint(mapChip.exchange_);
		}
		// Velocity is cleared each frame, so scripts and following must set it again every frame.
		this.vx_ = 0f;
		this.vy_ = 0f;
		if (this.addSatisfactionFrame_ > 0) {
			// From frame 21 on, one fifth of the pending value (at least 1 toward zero) is moved
			// into satisfaction each frame. The frame is reset to 20 until nothing is left. For
			// example, 12 transfers 2, 2, 1, 1, 1, 1, 1, 1, 1, 1. After that the frame runs to 40
			// and returns to 0.
			this.addSatisfactionFrame_++;
			if (this.addSatisfactionFrame_ >= 21 && this.addSatisfactionValue_ != 0) {
				int step = this.addSatisfactionValue_ / 5;
				if (step == 0) {
					if (0 < this.addSatisfactionValue_) {
						step = main.AppData.ClampMax(1, this.addSatisfactionValue_);
					}
					if (this.addSatisfactionValue_ < 0) {
						step = main.AppData.ClampMin(-1, this.addSatisfactionValue_);
					}
				}
				this.addSatisfactionValue_ -= step;
				this.addSatisfactionFrame_ = 20;
				this.satisfaction_ = main.AppData.ClampMin(this.satisfaction_ + step, 0);
				if (character.CheckNormalCustomer()) {
					this.estimation_ = main.AppData.ClampMin(this.estimation_ + step, 0);
					// At the fans' maximum, estimation is capped. Below that, reaching
					// the maximum triggers a level-up and drops the remaining satisfaction.
					if (character.fan_ >= data.Character.POPULARITY_MAX) {
						this.estimation_ = main.AppData.ClampMax(this.estimation_, this.estimationMax_);
					} else if (this.estimation_ >= this.estimationMax_) {
						apdat_.AddEffectLevelUp(this);
						apdat_.AttainEstimation(this);
						this.addSatisfactionValue_ = 0;
					}
				}
			}
			if (this.addSatisfactionFrame_ >= 40) {
				this.addSatisfactionFrame_ = 0;
			}
		}
		// When both cell coordinates change in one frame, only the first is stored; the second is
		// updated on the next frame.
		if (this.inviteInvest_ != -1) {
			int[] cellLocation = this.map_.GetCellLocation((int)this.x_, (int)this.y_);
			if (this.lastOnMapChip_ == null) {
				this.lastOnMapChip_ = new int[]{cellLocation[0], cellLocation[1]};
			}
			if (cellLocation[0] != this.lastOnMapChip_[0]) {
				this.lastOnMapChip_[0] = cellLocation[0];
			} else if (cellLocation[1] != this.lastOnMapChip_[1]) {
				this.lastOnMapChip_[1] = cellLocation[1];
			}
		}
		return true;
	}
}
}
