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
			return state_ != STATE_HIDE && state_ != STATE_RIDE;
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

		public int GetVisitCharge(data.ChipModel model, int quality, int affinity)
		{
			throw new NotImplementedException();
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
			throw new NotImplementedException();
		}

		public void ReturnHome()
		{
			visit_ = null;
			ClearQueue();
			ClearScript();
			ChangeState(STATE_NORMAL);
			int[] pos = GetNodePosition(home_, 0);
			AddCommand(SCR_MOVE_ROUTE, home_.mapchip_.deck_, pos[0], pos[1]);
			AddCommand(SCR_ROTATE, home_.model_.nodes_[0][8]);
			AddCommand(SCR_CHECK_IN);
		}

		public void ReturnExit()
		{
			visit_ = null;
			ClearQueue();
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
			throw new NotImplementedException();
		}

		public void PayVisitCharge(game.Building building)
		{
			throw new NotImplementedException();
		}

		public void PayVisitSatisfaction(game.Building building)
		{
			throw new NotImplementedException();
		}

		public void AddExchangePoint(int point)
		{
			throw new NotImplementedException();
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
			throw new NotImplementedException();
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep)
		{
			throw new NotImplementedException();
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep, int endStep)
		{
			throw new NotImplementedException();
		}

		public void AddCommandOrder(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandGetCommodity(int arg)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRegi(int arg)
		{
			throw new NotImplementedException();
		}

		public void AddCommandPayVisitCharge()
		{
			throw new NotImplementedException();
		}

		public void AddCommandPayVisitSatisfaction()
		{
			throw new NotImplementedException();
		}

		public void AddCommandEat(int item, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandDrink(int item, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSmoke(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandVendor(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRead(int item, bool flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSlot()
		{
			throw new NotImplementedException();
		}

		public void AddCommandGolf(bool flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandPoker(int arg, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRoulette()
		{
			throw new NotImplementedException();
		}

		public void AddCommandDanceSingle()
		{
			throw new NotImplementedException();
		}

		public void AddCommandDancePair()
		{
			throw new NotImplementedException();
		}

		public void AddCommandTennisSingle()
		{
			throw new NotImplementedException();
		}

		public void AddCommandTennisPair()
		{
			throw new NotImplementedException();
		}

		public void AddCommandSunbathDrink(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanGolf()
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanSitBanana()
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanStandBanana()
		{
			throw new NotImplementedException();
		}

		public void AddCommandKairoStandSleep()
		{
			throw new NotImplementedException();
		}

		public void AddCommandKairoSitSleep()
		{
			throw new NotImplementedException();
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
				// stairway (model 108), arriving on the next deck's stairway if it has one.
				if(deck_ == scr[1]) {
					return Walk(scr[2], scr[3]) ? SCRRET_END : SCRRET_WAIT;
				}
				int next = deck_ + ((deck_ < scr[1]) ? 1 : -1);
				Building from = map_.GetGangway(108, deck_);
				Building to = map_.GetGangway(108, next);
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
			}
			return SCRRET_NEXT;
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
