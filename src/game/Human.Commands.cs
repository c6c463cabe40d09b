using System;

using java.util;

using main;

namespace game
{
	public partial class Human
	{
		// The resBody_ seb of a walking figure (AppData.BODY_PARAMS).
		public const int MOTION_WALK = 0;
		// Frames a guest takes to cross the gangway, on and off; save_.ints[80] speeds boarding up.
		private const int EMBARK_FRAME = 60;
		private const int GANGWAY_FRAME = 30;
		// What a command did this tick: still running, done (the next one runs too), done for
		// this tick, or the human has left the map.
		private const int SCRRET_WAIT = 0;
		private const int SCRRET_NEXT = 1;
		private const int SCRRET_END = 2;
		private const int SCRRET_REMOVE = 3;
		// Frames of a rest in the cabin between visits, of eating or drinking an order, of looking
		// round a shop and of paying at its register.
		private const int REST_FRAME = 120;
		private const int EAT_FRAME = 60;
		private const int COMMODITY_FRAME = 40;
		private const int REGI_FRAME = 20;
		// The scores added at random to the wait scores when a guest picks the next facility.
		private const int VISIT_RANDOM = 4;
		// The kind of report line of a facility's takings, and the chat bubble.
		private const int REPORT_FACILITY = 1;
		private const int FUKIDASHI_TALK = 0;

		public int GetHeight()
		{
			return map_.GetDeckHeight(deck_) + h_;
		}

		public data.Character GetCharacter()
		{
			return apdat_.characters_[characterIndex_];
		}

		public bool Visible()
		{
			return state_ != STATE_HIDE && state_ != STATE_RIDE && state_ != STATE_EXCURSION_EXEC;
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public void UpdatePaintInfo(int offsetX, int offsetY)
		{
			int[] mapOffset = map_.GetOffset();
			int x = drawX_ + mapOffset[0] + offsetX;
			int y = drawY_ - GetHeight() + mapOffset[1] + offsetY;
			// In the cabin the guest takes the pose and place of the room's node.
			int motion = MOTION_WALK;
			if((state_ == STATE_HOME || state_ == STATE_SLEEP) && home_ != null) {
				int[] node = home_.model_.nodes_[0];
				motion = node[8];
				x += node[5];
				y += node[6];
			}
			int[] param = AppData.BODY_PARAMS[motion];
			int frame = dir_ * param[0] + frame_ / param[1] % param[0];
			MapChip chip = map_.GetMapChip(deck_, x_, y_);
			int depth = (chip != null) ? chip.GetDepth(drawY_ - map_.GetDeckHeight(deck_)) + 1 : map_.deck_[deck_].depth_;
			int[] info = paintInfo_[0];
			info[0] = 1;
			info[1] = -1;
			info[2] = depth;
			info[3] = motion;
			info[4] = frame;
			info[5] = x;
			info[6] = y;
			info[7] = 0;
			info[8] = 0;
			paintNum_ = 1;
		}

		public int[] GetFirstScript()
		{
			return (script_.Size() > 0) ? (int[])script_.FirstElement() : null;
		}

		public int[] GetBoundingRect()
		{
			int[] info = paintInfo_[0];
			return apdat_.GetBRectSeb(apdat_.resBody_.seb[info[3]], info[5], info[6], info[4]);
		}

		public float GetMoveSpeed()
		{
			float speed = BASE_SPEED;
			if(Check(FLAG_RUN)) { speed *= 2; }
			if(enchant_ == ENCHANT_SPEEDUP) { speed *= 1.5f; }
			return speed;
		}

		/// <summary>
		/// The charge asked at the model, raised by the guest's affinity with it in percent.
		/// </summary>
		public int GetVisitCharge(data.ChipModel model, int charge, int affinity)
		{
			return charge * (100 + affinity) / 100;
		}

		public bool Script()
		{
			while(script_.Size() > 0) {
				int[] scr = (int[])script_.FirstElement();
				// Commands queued by the running one go right after it.
				insertScriptIndex_ = 1;
				int ret = Command(scr);
				insertScriptIndex_ = -1;
				if(ret == SCRRET_REMOVE) { return false; }
				if(ret == SCRRET_WAIT) { break; }
				// A command that cleared the script is gone already.
				script_.RemoveElement(scr);
				if(ret == SCRRET_END) { break; }
			}
			if(state_ == STATE_VISIT && visit_ != null) {
				++visitTime_;
				VisitAction();
			}
			return true;
		}

		public bool Action()
		{
			return script_.Size() > 0;
		}

		public void ReturnHome()
		{
			LeaveVisit();
			ClearScript();
			ChangeState(STATE_NORMAL);
			int[] pos = GetNodePosition(home_, 0);
			AddCommand(SCR_MOVE_ROUTE, home_.mapchip_.deck_, pos[0], pos[1]);
			AddCommand(SCR_ROTATE, home_.model_.nodes_[0][8]);
			AddCommand(SCR_CHECK_IN);
			AddCommand(SCR_ACTION, REST_FRAME);
		}

		public void ReturnExit()
		{
			LeaveVisit();
			ClearScript();
			ChangeState(STATE_NORMAL);
			AddCommand(SCR_CHECK_OUT);
			Map port = apdat_.maps_[1];
			Building gangway = port.GetGangway(137, 1);
			int deck = gangway.mapchip_.deck_;
			int[] pos = GetNodePosition(gangway, 0);
			if(map_.type_ == 0) {
				int[] aboard = GetAboardPosition(pos);
				AddCommand(SCR_MOVE_ROUTE, deck, aboard[0], aboard[1]);
				AddCommand(SCR_STATE, STATE_GANGWAYOFF_WAIT, 0);
				AddCommand(SCR_WAIT, GANGWAY_FRAME);
				AddCommand(SCR_MAP_CHANGE, port.type_, deck, pos[0], pos[1]);
				AddCommand(SCR_STATE, STATE_NORMAL, 0);
			}
			int[] end = GetQuayEnd(port);
			AddCommand(SCR_MOVE_ROUTE, deck, end[0], end[1]);
			AddCommand(SCR_REMOVE);
		}

		public void RecordTrace()
		{
			if(traceRecords_ == null) {
				traceRecords_ = JTool.MakeArray<int[][]>(new int[]{ (followers_.Size() + 2) * TRACEINTERVAL * 2, TRACE_END });
				traceRecordIndex_ = 0;
				traceRecordNum_ = 0;
			}
			int[] record = traceRecords_[traceRecordIndex_];
			record[TRACE_MAP] = map_.type_;
			record[TRACE_DECK] = deck_;
			record[TRACE_X] = (int)x_;
			record[TRACE_Y] = (int)y_;
			record[TRACE_DIR] = dir_;
			traceRecordIndex_ = (traceRecordIndex_ + 1) % traceRecords_.Length;
			++traceRecordNum_;
		}

		public void ClearQueue()
		{
			// Those behind in the same queue move up one place.
			if(queueIndex_ != -1 && map_ != null) {
				Vector humans = map_.humans_[type_];
				for(int i = 0; i < humans.Size(); ++i) {
					Human h = (Human)humans.ElementAt(i);
					if(h != this && h.queueType_ == queueType_ && h.queueModelId_ == queueModelId_ && h.queueXi_ == queueXi_ && h.queueYi_ == queueYi_
						 && h.queueBaseNode_ == queueBaseNode_ && h.queueIndex_ > queueIndex_) {
						--h.queueIndex_;
					}
				}
			}
			queueModelId_ = -1;
			queueType_ = -1;
			queueXi_ = -1;
			queueYi_ = -1;
			queueDirection_ = -1;
			queueIndex_ = -1;
			queueBaseNode_ = -1;
			queueThisNode_ = -1;
		}

		public void ClearTarget()
		{
			targetType_ = -1;
			targetMap_ = -1;
			targetDeck_ = -1;
			targetX_ = -1;
			targetY_ = -1;
			targetModel_ = null;
		}

		public void ClearScript()
		{
			script_.RemoveAllElements();
			insertScriptIndex_ = -1;
		}

		public void ChangeState(int state)
		{
			state_ = state;
			frame_ = 0;
		}

		public game.Human VisitTalk()
		{
			// Another guest already at the building plays along; both start to chat.
			for(int i = 0; i < visit_.humans_.Size(); ++i) {
				Human h = (Human)visit_.humans_.ElementAt(i);
				if(h != this && h.visitNode_ != -1) {
					Talk();
					h.Talk();
					return h;
				}
			}
			return null;
		}

		public void PayVisitCharge(game.Building building)
		{
			int charge = AppData.ClampMax(building.GetCharge(), money_);
			money_ -= charge;
			apdat_.AddMoney(charge);
			apdat_.AddReport(0, REPORT_FACILITY, charge);
			apdat_.scriptArgVisitMoney_ = charge;
			GetActionRecord()[ACTRECINT_MONEY] += charge;
			MapChip chip = building.mapchip_;
			apdat_.AddEffectSurplus(map_.type_, chip.deck_, chip.xi_, chip.yi_, headCenterX_, GetEffectY(), charge);
		}

		public void PayVisitSatisfaction(game.Building building)
		{
			// The facility's quality is what the guest takes away; Update shows it by steps.
			int satisfaction = building.GetQuality();
			addSatisfactionValue_ += satisfaction;
			addSatisfactionFrame_ = 1;
			apdat_.scriptArgVisitSatisfaction_ = satisfaction;
			GetActionRecord()[ACTRECINT_SATISFACTION] += satisfaction;
			MapChip chip = building.mapchip_;
			apdat_.AddEffectEstimation(map_.type_, chip.deck_, chip.xi_, chip.yi_, headCenterX_, GetEffectY() - 10, satisfaction);
		}

		public void AddExchangePoint(int point)
		{
			// 100 points make one whole exchange; the first decimal digit is kept.
			int total = AppData.ClampMin(exchange_ * 100 + exchangeDeciaml_ * 10 + point, 0);
			int whole = AppData.ClampMax(total / 100, EXCHANGE_MAX);
			if(whole > exchange_) { apdat_.AddEffectExchange(this); }
			exchangeDeciaml_ = (whole == EXCHANGE_MAX) ? 0 : total % 100 / 10;
			exchange_ = whole;
		}

		public void AddCommandWait(int frames)
		{
			AddCommand(SCR_WAIT, frames);
		}

		public void AddCommandMove(int x, int y, int arg)
		{
			AddCommand(SCR_MOVE, x, y, arg);
		}

		public void AddCommandRotate(int dir)
		{
			AddCommand(SCR_ROTATE, dir);
		}

		public void AddCommandState(int state, bool flag)
		{
			AddCommand(SCR_STATE, state, flag ? 1 : 0);
		}

		public void AddCommandFlagOn(int flag)
		{
			AddCommand(SCR_FLAG_ON, flag);
		}

		public void AddCommandFlagOff(int flag)
		{
			AddCommand(SCR_FLAG_OFF, flag);
		}

		public void AddCommandClearQueue()
		{
			AddCommand(SCR_CLEAR_QUEUE);
		}

		public void AddCommandStartNodeQueue(int node)
		{
			AddCommand(SCR_START_NODE_QUEUE, node);
		}

		public void AddCommandSetVisitNodeArg(int node, int index, int value)
		{
			AddCommand(SCR_SET_NODE_ARG, node, index, value);
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep)
		{
			AddCommandVisit(chargeStep, satisfactionStep, visit_.model_.useTime_);
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep, int endStep)
		{
			AddCommand(SCR_VISIT, 0, endStep, chargeStep, satisfactionStep);
		}

		public void AddCommandOrder(int item)
		{
			AddCommand(SCR_ORDER, item, 0);
		}

		public void AddCommandGetCommodity(int arg)
		{
			AddCommand(SCR_GET_COMMODITY, arg, 0, 0);
		}

		public void AddCommandRegi(int arg)
		{
			AddCommand(SCR_REGI, arg, 1, 0);
		}

		public void AddCommandPayVisitCharge()
		{
			AddCommand(SCR_PAY_VISIT_CHARGE);
		}

		public void AddCommandPayVisitSatisfaction()
		{
			AddCommand(SCR_PAY_VISIT_SATISFACTION);
		}

		public void AddCommandEat(int item, bool charge)
		{
			AddCommand(SCR_EAT, item, charge ? 1 : 0, 0);
		}

		public void AddCommandDrink(int item, bool charge)
		{
			AddCommand(SCR_DRINK, item, charge ? 1 : 0, 0);
		}

		public void AddCommandSmoke(int item)
		{
			AddCommand(SCR_SMOKE, item, 1, 0);
		}

		public void AddCommandVendor(int item)
		{
			AddCommand(SCR_VENDOR, item, 1, 0);
		}

		public void AddCommandRead(int item, bool charge)
		{
			AddCommand(SCR_READ, item, charge ? 1 : 0, 0);
		}

		public void AddCommandSlot()
		{
			AddCommand(SCR_SLOT, 0, 1, 0);
		}

		public void AddCommandGolf(bool charge)
		{
			AddCommand(SCR_GOLF, 0, charge ? 1 : 0, 0);
		}

		public void AddCommandPoker(int arg, bool charge)
		{
			AddCommand(SCR_POKER, arg, charge ? 1 : 0, 0);
		}

		public void AddCommandRoulette()
		{
			AddCommand(SCR_ROULETTE, 0, 1, 0);
		}

		public void AddCommandDanceSingle()
		{
			AddCommand(SCR_DANCE_SINGLE, 0, 1, 0);
		}

		public void AddCommandDancePair()
		{
			AddCommand(SCR_DANCE_PAIR, 0, 1, 0);
		}

		public void AddCommandTennisSingle()
		{
			AddCommand(SCR_TENNIS_SINGLE, 0, 1, 0);
		}

		public void AddCommandTennisPair()
		{
			AddCommand(SCR_TENNIS_PAIR, 0, 1, 0);
		}

		public void AddCommandSunbathDrink(int item)
		{
			AddCommand(SCR_SUNBATH_DRINK, item, 1, 0);
		}

		public void AddCommandChimpanGolf()
		{
			AddCommand(SCR_CHIMPAN_GOLF, 0, 1, 0);
		}

		public void AddCommandChimpanSitBanana()
		{
			AddCommand(SCR_CHIMPAN_SIT_BANANA, 0, 1, 0);
		}

		public void AddCommandChimpanStandBanana()
		{
			AddCommand(SCR_CHIMPAN_STAND_BANANA, 0, 1, 0);
		}

		public void AddCommandKairoStandSleep()
		{
			AddCommand(SCR_KAIRO_STAND_SLEEP, 0, 1, 0);
		}

		public void AddCommandKairoSitSleep()
		{
			AddCommand(SCR_KAIRO_SIT_SLEEP, 0, 1, 0);
		}

		/// <summary>
		/// Queues the boarding of a guest standing on the port: the gangway queue, the crossing,
		/// then the way to the cabin home_.
		/// </summary>
		public void AddCommandEmbark()
		{
			Building gangway = map_.GetGangway(137, deck_);
			int[] aboard = GetAboardPosition(GetNodePosition(gangway, 0));
			AddCommand(SCR_QUEUE, QUEUETYPE_EMBARK);
			AddCommand(SCR_EMBARK);
			AddCommand(SCR_MAP_CHANGE, 0, gangway.mapchip_.deck_, aboard[0], aboard[1]);
			AddCommand(SCR_RETURN);
		}

		private void AddCommand(params int[] scr)
		{
			if(insertScriptIndex_ == -1) {
				script_.AddElement(scr);
			}
			else {
				script_.InsertElementAt(scr, insertScriptIndex_++);
			}
		}

		/// <summary>
		/// Runs one tick of the script line scr; returns a SCRRET_*.
		/// </summary>
		private int Command(int[] scr)
		{
			switch(scr[0]) {
			case SCR_MOVE:
				return Walk(scr[1], scr[2]) ? SCRRET_END : SCRRET_WAIT;
			case SCR_MOVE_ROUTE:
				// {deck, x, y}: straight on the deck; to another deck one deck at a time by its
				// stairway, arriving on the next deck's stairway if it has one.
				if(deck_ == scr[1]) {
					return Walk(scr[2], scr[3]) ? SCRRET_END : SCRRET_WAIT;
				}
				int next = deck_ + ((deck_ < scr[1]) ? 1 : -1);
				Building from = map_.GetGangway(form.GameForm.STAIRWAY_MODEL, deck_);
				Building to = map_.GetGangway(form.GameForm.STAIRWAY_MODEL, next);
				int[] stairs = (to != null) ? GetNodePosition(to, 0) : new int[]{ (int)x_, (int)y_ };
				if(from != null) {
					int[] pos = GetNodePosition(from, 0);
					AddCommand(SCR_MOVE, pos[0], pos[1], 0);
				}
				AddCommand(SCR_DECK_CHANGE, next, stairs[0], stairs[1]);
				AddCommand(SCR_MOVE_ROUTE, scr[1], scr[2], scr[3]);
				return SCRRET_NEXT;
			case SCR_ROTATE:
				dir_ = scr[1];
				return SCRRET_NEXT;
			case SCR_STATE:
				ChangeState(scr[1]);
				return SCRRET_NEXT;
			case SCR_REMOVE:
				return SCRRET_REMOVE;
			case SCR_WAIT:
				return (--scr[1] > 0) ? SCRRET_WAIT : SCRRET_END;
			case SCR_QUEUE:
				return Queue(scr[1]) ? SCRRET_NEXT : SCRRET_WAIT;
			case SCR_RETURN:
				ReturnHome();
				return SCRRET_NEXT;
			case SCR_FLAG_ON:
				flag_ |= scr[1];
				return SCRRET_NEXT;
			case SCR_FLAG_OFF:
				flag_ &= ~scr[1];
				return SCRRET_NEXT;
			case SCR_CLEAR_QUEUE:
				ClearQueue();
				return SCRRET_NEXT;
			case SCR_CHECK_IN:
				ChangeState(STATE_HOME);
				flag_ |= FLAG_ALREADY_ROOM;
				return SCRRET_NEXT;
			case SCR_CHECK_OUT:
				if(home_ != null) {
					home_.humans_.RemoveElement(this);
					home_ = null;
				}
				flag_ &= ~FLAG_ALREADY_ROOM;
				return SCRRET_NEXT;
			case SCR_DECK_CHANGE:
				deck_ = scr[1];
				SetPosition(scr[2], scr[3], dir_);
				return SCRRET_NEXT;
			case SCR_MAP_CHANGE:
				map_.allHumans_.RemoveElement(this);
				map_.humans_[type_].RemoveElement(this);
				map_ = apdat_.maps_[scr[1]];
				map_.allHumans_.AddElement(this);
				map_.humans_[type_].AddElement(this);
				deck_ = scr[2];
				SetPosition(scr[3], scr[4], dir_);
				return SCRRET_NEXT;
			case SCR_EMBARK:
				// Update lets the cabin's check-in end at frame 30 of the crossing.
				if(state_ != STATE_EMBARK) {
					ChangeState(STATE_EMBARK);
					home_.checkInFrame_ = 1;
					home_.map_.UpdateBuildingList(home_);
				}
				if(frame_ < EMBARK_FRAME) { return SCRRET_WAIT; }
				ClearQueue();
				ChangeState(STATE_NORMAL);
				return SCRRET_NEXT;
			case SCR_START_NODE_QUEUE:
				// Queues at node scr[1] of the visited building and walks there.
				queueType_ = QUEUETYPE_VISIT;
				queueBaseNode_ = scr[1];
				queueThisNode_ = scr[1];
				int[] node = GetNodePosition(visit_, scr[1]);
				return Walk(node[0], node[1]) ? SCRRET_END : SCRRET_WAIT;
			case SCR_VISIT:
				return Visit(scr) ? SCRRET_NEXT : SCRRET_WAIT;
			case SCR_EXCURSION_RESULT:
				ExcursionResult();
				return SCRRET_NEXT;
			case SCR_ACTION:
				// {frames}: rests in the cabin, sleeps the night through, then sets out for a
				// facility, trying again after a rest while none is free.
				if(apdat_.CheckNightTime()) {
					if(state_ != STATE_SLEEP) { ChangeState(STATE_SLEEP); }
					return SCRRET_WAIT;
				}
				if(state_ == STATE_SLEEP) { ChangeState(STATE_HOME); }
				if(--scr[1] > 0) { return SCRRET_WAIT; }
				scr[1] = REST_FRAME;
				return StartVisit() ? SCRRET_NEXT : SCRRET_WAIT;
			case SCR_SET_VISITTIME:
				visitNode_ = queueBaseNode_;
				visitTime_ = 0;
				ChangeState(STATE_VISIT);
				actionRecord_.AddElement(new object[]{ visit_.model_.name_, new int[]{ visit_.model_.id_, 0, 0 } });
				return SCRRET_NEXT;
			case SCR_SET_NODE_ARG:
				int[] args = visit_.nodeArgs_[scr[1]];
				if(args.Length <= scr[2]) {
					int[] grown = new int[scr[2] + 1];
					Array.Copy(args, grown, args.Length);
					visit_.nodeArgs_[scr[1]] = args = grown;
				}
				args[scr[2]] = scr[3];
				return SCRRET_NEXT;
			case SCR_ORDER:
				// The facility serves the order after a while (AppData.UpdateMaps).
				order_ = scr[1];
				visit_.nodeArgs_[queueBaseNode_] = new int[]{ scr[1], 0, 0 };
				visit_.AddTask(new int[]{ AppData.TASK_SERVE, AppData.SERVE_FRAME, queueBaseNode_ });
				return SCRRET_NEXT;
			case SCR_PAY_VISIT_CHARGE:
				PayVisitCharge(visit_);
				return SCRRET_NEXT;
			case SCR_PAY_VISIT_SATISFACTION:
				PayVisitSatisfaction(visit_);
				return SCRRET_NEXT;
			case SCR_EAT:
			case SCR_DRINK:
			case SCR_SMOKE:
			case SCR_POKER:
				return Activity(scr, EAT_FRAME);
			case SCR_GET_COMMODITY:
				return Activity(scr, COMMODITY_FRAME);
			case SCR_REGI:
				return Activity(scr, REGI_FRAME);
			case SCR_ROULETTE:
			case SCR_VENDOR:
			case SCR_READ:
			case SCR_SLOT:
			case SCR_GOLF:
			case SCR_DANCE_SINGLE:
			case SCR_DANCE_PAIR:
			case SCR_TENNIS_SINGLE:
			case SCR_TENNIS_PAIR:
			case SCR_CHIMPAN_GOLF:
			case SCR_CHIMPAN_SIT_BANANA:
			case SCR_CHIMPAN_STAND_BANANA:
			case SCR_KAIRO_STAND_SLEEP:
			case SCR_KAIRO_SIT_SLEEP:
			case SCR_SUNBATH_DRINK:
				// These come without a visit step counter, so they take the facility's use time.
				return Activity(scr, visit_.model_.useTime_);
			}
			return SCRRET_NEXT;
		}

		/// <summary>
		/// A tick of an activity {id, item, charge, counter}: it lasts frames ticks and then, with
		/// charge set, pays the facility its charge and the guest satisfaction.
		/// </summary>
		private int Activity(int[] scr, int frames)
		{
			if(++scr[3] < frames) { return SCRRET_WAIT; }
			if(scr[2] != 0) {
				PayVisitCharge(visit_);
				PayVisitSatisfaction(visit_);
			}
			return SCRRET_END;
		}

		/// <summary>
		/// Picks the next facility of the ship: of the models with a free place, the one whose
		/// wait score (visitWait_, grown by each visit elsewhere) plus a little chance is highest,
		/// not the one just visited and not one lacking what its visit needs; then books the place
		/// and walks there. False when there is none.
		/// </summary>
		private bool StartVisit()
		{
			Building best = null;
			int bestNode = -1;
			int bestScore = -1;
			int bestIndex = -1;
			for(int k = 0; k < apdat_.visitModelTable_.Length; ++k) {
				data.ChipModel model = apdat_.chipModels_[apdat_.visitModelTable_[k]];
				int score = visitWait_[k] + AppData.Random(VISIT_RANDOM);
				if(model.id_ == lastVisitModel_ || score <= bestScore || !CanVisit(model)) { continue; }
				Vector buildings = apdat_.maps_[0].modelTable_[model.id_];
				for(int i = 0; i < buildings.Size(); ++i) {
					Building building = (Building)buildings.ElementAt(i);
					if(building.constructWait_ > 0 || (model.id_ == 138 && building.specialSetting_ == -1)) { continue; }
					int node = GetFreeNode(building);
					if(node != -1) {
						best = building;
						bestNode = node;
						bestScore = score;
						bestIndex = k;
						break;
					}
				}
			}
			if(best == null) { return false; }
			for(int k = 0; k < visitWait_.Length; ++k) { ++visitWait_[k]; }
			visitWait_[bestIndex] = 0;
			visit_ = best;
			best.humans_.AddElement(this);
			queueType_ = QUEUETYPE_VISIT;
			queueModelId_ = best.model_.id_;
			queueXi_ = best.mapchip_.xi_;
			queueYi_ = best.mapchip_.yi_;
			queueBaseNode_ = bestNode;
			ChangeState(STATE_NORMAL);
			int[] pos = GetNodePosition(best, bestNode);
			AddCommand(SCR_MOVE_ROUTE, best.mapchip_.deck_, pos[0], pos[1]);
			AddCommand(SCR_ROTATE, best.model_.nodes_[bestNode][8]);
			AddCommand(SCR_SET_VISITTIME);
			return true;
		}

		/// <summary>
		/// Whether the model has what VisitAction picks from: an item served there, and for the
		/// restaurant (16) a food and something else, for the cafe (77) something not a food.
		/// </summary>
		private static bool CanVisit(data.ChipModel model)
		{
			if(model.registEnableItems_.Length == 0 || model.id_ == 134) { return true; }
			int foods = 0;
			int others = 0;
			for(int i = 0; i < model.registEnableItems_.Length; ++i) {
				int item = model.registEnableItems_[i];
				if(model.itemUseNum_[item] <= 0) { continue; }
				if(apdat_.itemData_[item].category_ == data.CategoryData.ID_FOOD) { ++foods; } else { ++others; }
			}
			if(model.id_ == 16) { return foods > 0 && others > 0; }
			if(model.id_ == 77) { return others > 0; }
			return foods + others > 0;
		}

		/// <summary>
		/// A place of the building nobody holds: the first nodes of nodeTable_[0] where it has
		/// one, else any node; -1 when all are taken.
		/// </summary>
		private static int GetFreeNode(Building building)
		{
			int[][] table = (building.model_.nodeTable_.Length > 0) ? building.model_.nodeTable_[0] : null;
			int count = (table != null) ? table.Length : building.model_.nodes_.Length;
			for(int i = 0; i < count; ++i) {
				int node = (table != null) ? table[i][0] : i;
				if(apdat_.GetNodeHuman(building, node) == null) { return node; }
			}
			return -1;
		}

		/// <summary>
		/// Ends a visit; one that began goes into the building's visitor records with its money
		/// and satisfaction.
		/// </summary>
		private void LeaveVisit()
		{
			if(visit_ != null) {
				visit_.humans_.RemoveElement(this);
				if(visitNode_ != -1) {
					int[] record = GetActionRecord();
					visit_.AddVisitorRecord(this, record[ACTRECINT_MONEY], record[ACTRECINT_SATISFACTION]);
				}
			}
			visit_ = null;
			visitNode_ = -1;
			ClearQueue();
		}

		private void Talk()
		{
			fukidashiNo_ = FUKIDASHI_TALK;
			fukidashiTime_ = 0;
			fukidashiTimeMax_ = 60;
			fukidashiDelay_ = 0;
		}

		/// <summary>
		/// The money and satisfaction of the visit under way: its row of actionRecord_.
		/// </summary>
		private int[] GetActionRecord()
		{
			return (int[])((object[])actionRecord_.ElementAt(actionRecord_.Size() - 1))[ACTREC_INTARY];
		}

		/// <summary>
		/// Where an effect shows over the head: higher while a speech bubble shows.
		/// </summary>
		private int GetEffectY()
		{
			int y = headTopY_ - 6;
			if((fukidashiNo_ != -1 && fukidashiDelay_ <= 0) || drawFukidashiNo_ != -1) { y -= 10; }
			return y;
		}

		/// <summary>
		/// Sets this tick's velocity towards ground position (x, y); true on the tick that gets
		/// there.
		/// </summary>
		private bool Walk(int x, int y)
		{
			float dx = x - x_;
			float dy = y - y_;
			float speed = GetMoveSpeed();
			if(dx * dx + dy * dy <= speed * speed) {
				vx_ = dx;
				vy_ = dy;
				return true;
			}
			float len = (float)Math.Sqrt(dx * dx + dy * dy);
			vx_ = dx * speed / len;
			vy_ = dy * speed / len;
			return false;
		}

		/// <summary>
		/// A tick in a queue of the gangway: the place is the count of those who came first, and
		/// place k waits k half cells down the quay. True once first in line and at the gangway
		/// while boarding is open (save_.ints[45] 3).
		/// </summary>
		private bool Queue(int type)
		{
			Building gangway = map_.GetGangway(137, deck_);
			if(queueIndex_ == -1) {
				queueType_ = type;
				queueModelId_ = gangway.model_.id_;
				queueXi_ = gangway.mapchip_.xi_;
				queueYi_ = gangway.mapchip_.yi_;
				queueIndex_ = 0;
				Vector humans = map_.humans_[type_];
				for(int i = 0; i < humans.Size(); ++i) {
					Human h = (Human)humans.ElementAt(i);
					if(h != this && h.queueType_ == type && h.queueIndex_ != -1) { ++queueIndex_; }
				}
				ChangeState(STATE_EMBARK_WAIT);
			}
			int[] pos = GetNodePosition(gangway, 0);
			bool there = Walk(pos[0] - queueIndex_ * 11, pos[1] + queueIndex_ * 11 / 2);
			return there && queueIndex_ == 0 && apdat_.save_.ints[45] == 3;
		}

		/// <summary>
		/// The ground position of the building's node: its offset from the main chip.
		/// </summary>
		private int[] GetNodePosition(Building building, int node)
		{
			MapChip chip = building.mapchip_;
			int[] n = building.model_.nodes_[node];
			return new int[]{ chip.drawX_ + n[2], chip.drawY_ + building.map_.GetDeckHeight(chip.deck_) + n[3] };
		}

		/// <summary>
		/// The ship's point one cell inboard of a gangway point of the port: the gangway comes
		/// aboard from the ship's larger xi side.
		/// </summary>
		private int[] GetAboardPosition(int[] pos)
		{
			int[] port = apdat_.maps_[1].GetOffset();
			int[] ship = apdat_.maps_[0].GetOffset();
			return new int[]{ pos[0] + port[0] - ship[0] - 22, pos[1] + port[1] - ship[1] - 11 };
		}

		/// <summary>
		/// The far corner of the quay, where guests come from and go to.
		/// </summary>
		public static int[] GetQuayEnd(Map port)
		{
			int[] pos = AppData.GetInstance().GetIsometric(port.GetWidthNum() - 1, port.GetHeightNum() - 1);
			return new int[]{ pos[0] + 22, pos[1] + 11 };
		}
	}
}
