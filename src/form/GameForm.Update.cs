using System;
using System.Linq;

using kairo.unity.math;

namespace form
{
	public partial class GameForm : form.MyFormBase
	{
		// The design view size; RenderGameScreen sets both to the real view before drawing.
		public static int VIEW_W = 240;
		public static int VIEW_H = 240 - VIEW_Y;

		// The zoom range in percent: the offscreen is sized for 60% (GameScreenLayout).
		private const int SCALE_MIN = 60;
		private const int SCALE_MAX = 150;
		// A game minute passes each frame, so a day takes 1440 frames.
		private const int SECONDS_PER_FRAME = 60;
		private const int DAYS_PER_MONTH = 30;
		// Soft label that opens the main menu on the ship screen.
		private const int SOFTLABEL_MENU = 1;
		// The cursor is kept this far inside the screen edges; closer, the camera follows it.
		private const int CURSOR_MARGIN = 32;
		// Frames the camera takes to reach what the lists caught.
		private const int CATCH_FRAMES = 8;

		/// <summary>
		/// The game area in map pixels at the current zoom.
		/// </summary>
		public int GetGameWidth()
		{
			return this.view_.GetGameWidth() * 100 / this.scale_;
		}

		public int GetGameHeight()
		{
			return this.view_.GetGameHeight() * 100 / this.scale_;
		}

		public int GetScaleMin()
		{
			return SCALE_MIN;
		}

		public int GetScaleMax()
		{
			return SCALE_MAX;
		}

		public void SetScale(int scale)
		{
			this.scale_ = scale;
			this.SetCameraPosition(this.camX_, this.camY_);
		}

		/// <summary>
		/// Moves the cursor to map pixel (x, y) inside the ship's view rectangle; the camera follows
		/// when the cursor comes within CURSOR_MARGIN of the screen's edge.
		/// </summary>
		public void SetCursor(int x, int y)
		{
			game.Map map = this.apdat_.maps_[0];
			x = main.AppData.Clamp(x, map.viewX_, map.viewX_ + map.viewW_ - 6);
			y = main.AppData.Clamp(y, map.viewY_, map.viewY_ + map.viewH_ - 6);
			this.apdat_.save_.ints[4] = x;
			this.apdat_.save_.ints[5] = y;
			int viewH = this.GetGameHeight() - VIEW_Y - BOTTOM_INFO_BAR;
			int camX = main.AppData.Clamp(this.camX_, x + CURSOR_MARGIN - this.GetGameWidth(), x - CURSOR_MARGIN);
			int camY = main.AppData.Clamp(this.camY_, y + CURSOR_MARGIN - viewH, y - CURSOR_MARGIN);
			this.SetCameraPosition(camX, camY);
		}

		/// <summary>
		/// Moves the camera, kept in the ship's view rectangle; where the map is smaller than the
		/// screen, the maximum wins, as in MoveCursor's edge scroll.
		/// </summary>
		public void SetCameraPosition(int x, int y)
		{
			game.Map map = this.apdat_.maps_[0];
			this.camX_ = main.AppData.Clamp(x, map.viewX_, map.viewX_ + map.viewW_ - this.GetGameWidth());
			this.camY_ = main.AppData.Clamp(y, map.viewY_, map.viewY_ + map.viewH_ - this.GetGameHeight());
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		/// <summary>
		/// The chip under the cursor on the highest deck that has one there, or null.
		/// </summary>
		public game.MapChip GetCursorChip()
		{
			game.Map map = this.apdat_.maps_[0];
			for (int deck = map.GetOpenDeck(); deck >= 0; deck--)
			{
				// The cursor is in draw space, where each deck is raised by its height.
				game.MapChip chip = map.GetMapChip(deck, this.apdat_.save_.ints[4], this.apdat_.save_.ints[5] + map.GetDeckHeight(deck));
				if (chip != null)
				{
					return chip;
				}
			}
			return null;
		}

		/// <summary>
		/// Queues a map's chips: without frontClips the floors, as static objects of layer 1 in map
		/// coordinates (the offscreen's transform moves them); with frontClips the buildings on
		/// screen, on layer 0, so they sort with the humans. A chip model n is drawn with seb n.
		/// </summary>
		public void MakeZMapChips(game.Map map, int[] frontClips)
		{
			int[] mapOffset = map.GetOffset();
			int offsetX = mapOffset[0] - this.camX_;
			int offsetY = mapOffset[1] + VIEW_Y - this.camY_;
			// Decks above the open deck are lifted off.
			for (int d = 0; d <= map.GetOpenDeck(); d++)
			{
				game.MapChip[][] chips = map.deck_[d].mapchips_;
				for (int yi = 0; yi < chips.Length; yi++)
				{
					for (int xi = 0; xi < chips[yi].Length; xi++)
					{
						game.MapChip chip = chips[yi][xi];
						if (chip == null || chip.IsEmptyChip() || chip.CheckChild())
						{
							continue;
						}
						int modelId = chip.GetModelId();
						int order = yi * 100 + xi;
						if (frontClips == null)
						{
							if (chip.GetBuilding() == null)
							{
								this.apdat_.InsertGameObject(1, 4, order, chip.depth_, modelId, chip.GetFrame(), chip.drawX_, chip.drawY_);
							}
							continue;
						}
						if (chip.GetBuilding() == null)
						{
							continue;
						}
						int x = chip.drawX_ + offsetX;
						int y = chip.drawY_ + offsetY;
						int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[modelId], x, y, chip.GetFrame());
						if (KairoMath.CheckHitRect(frontClips[0], frontClips[1], frontClips[2], frontClips[3], rect[0], rect[1], rect[2], rect[3]))
						{
							this.apdat_.InsertGameObject(0, 4, order, chip.depth_, modelId, chip.GetFrame(), x, y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Queues a special command for the ship screen; {0, investId} asks for the guest room of
		/// the plan's invitation.
		/// </summary>
		public void AddCommandSpecial(int[] command)
		{
			this.script_.AddElement(new int[] { SCR_SPECIAL, command[0], command[1] });
		}

		/// <summary>
		/// Guide-room mode: the menu key lifts a deck off, as in deck mode; FIRE on a guest room
		/// that has no invitation gives it the plan's guest and invests in the plan; back gives up.
		/// Either way the screens the mode came from come back on top.
		/// </summary>
		private bool UpdateGuideRoom()
		{
			game.Map map = this.apdat_.maps_[0];
			if (this.apdat_.IsPushSoftLabel(SOFTLABEL_MENU))
			{
				map.openDeck_ = (map.openDeck_ + map.deck_.Length - 1) % map.deck_.Length;
			}
			game.MapChip chip = this.canvas_.CheckKeyPulse(kairo.unity.ui.KAIROKeyPad.KEY_FIRE) ? this.GetCursorChip() : null;
			bool chosen = chip != null && chip.GetModel().type_ == data.ChipModel.TYPE_ROOM && chip.GetBuilding().inviteInvestId_ == -1;
			if (!chosen && !this.apdat_.IsPushSoftLabel(3))
			{
				return true;
			}
			this.ChangeState(STATE_MAIN);
			kairo.unity.ui.FormManager formMan = kairo.unity.ui.FormManager.GetInstance();
			foreach (kairo.unity.form.FormBase f in Enumerable.Range(0, formMan.GetFormCount()).Select(i => formMan.GetForm(i)).OfType<form.SubForm>().ToArray())
			{
				formMan.MoveToTop(f);
			}
			if (chosen)
			{
				chip.GetBuilding().inviteInvestId_ = this.inviteInvest_.id_;
				this.apdat_.StartInvest(this.inviteInvest_);
			}
			return true;
		}

		/// <summary>
		/// The cursor goes to the facility, its deck opens, and the camera glides there over
		/// CATCH_FRAMES frames.
		/// </summary>
		public void StartCatch(game.MapChip mapChip)
		{
			this.catchMapChip_ = mapChip;
			this.catchHuman_ = null;
			this.apdat_.maps_[0].openDeck_ = mapChip.deck_;
			this.catchFrame_ = 0;
			this.ChangeState(STATE_CATCH);
			this.FollowCatch();
		}

		/// <summary>
		/// The cursor and the camera follow the guest until the cursor is moved or back is pushed.
		/// </summary>
		public void StartCatch(game.Human human)
		{
			this.catchHuman_ = human;
			this.catchMapChip_ = null;
			this.catchFrame_ = 0;
			this.ChangeState(STATE_CATCH);
			this.FollowCatch();
		}

		/// <summary>
		/// STATE_CATCH: a cursor moved off the caught one, back, or a guest off the ship ends the
		/// catch, and so does a facility's once the camera is there; FIRE on a guest shows it.
		/// </summary>
		private void UpdateCatch()
		{
			if (this.apdat_.save_.ints[4] != this.catchStartCursorX_ || this.apdat_.save_.ints[5] != this.catchStartCursorY_
				|| this.apdat_.IsPushSoftLabel(3) || (this.catchHuman_ != null && this.catchHuman_.map_ != this.apdat_.maps_[0]))
			{
				this.catchHuman_ = null;
				this.catchMapChip_ = null;
				this.ChangeState(STATE_MAIN);
				return;
			}
			this.FollowCatch();
			if (this.catchHuman_ != null && this.canvas_.CheckKeyPulse(kairo.unity.ui.KAIROKeyPad.KEY_FIRE))
			{
				SubForm s = new SubForm(20);
				s.human_ = this.catchHuman_;
				this.Push(s);
			}
			else if (this.catchMapChip_ != null && this.catchFrame_ == CATCH_FRAMES)
			{
				this.catchMapChip_ = null;
				this.ChangeState(STATE_MAIN);
			}
		}

		/// <summary>
		/// Puts the cursor on the caught facility's chip centre or the guest's feet and moves the
		/// camera a step nearer to centring it; at CATCH_FRAMES it is centred.
		/// </summary>
		private void FollowCatch()
		{
			game.Map ship = this.apdat_.maps_[0];
			int x = this.catchMapChip_ != null ? this.catchMapChip_.drawX_ + 22 : (int)this.catchHuman_.x_;
			int y = this.catchMapChip_ != null ? this.catchMapChip_.drawY_ + 11 : (int)this.catchHuman_.y_ - ship.GetDeckHeight(this.catchHuman_.deck_);
			this.SetCursor(x, y);
			this.catchStartCursorX_ = this.apdat_.save_.ints[4];
			this.catchStartCursorY_ = this.apdat_.save_.ints[5];
			this.cursorHideWait_ = CURSOR_HIDE_WAIT;
			this.catchFrame_ = Math.Min(this.catchFrame_ + 1, CATCH_FRAMES);
			int camX = x - this.GetGameWidth() / 2;
			int camY = y - (this.GetGameHeight() - VIEW_Y - BOTTOM_INFO_BAR) / 2;
			this.SetCameraPosition(this.camX_ + (camX - this.camX_) * this.catchFrame_ / CATCH_FRAMES, this.camY_ + (camY - this.camY_) * this.catchFrame_ / CATCH_FRAMES);
		}

		/// <summary>
		/// One frame of the ship screen: the clock, the cursor and camera, and the main menu.
		/// </summary>
		public override bool Update()
		{
			this.frame_++;
			this.loopCounter_++;
			int month = this.apdat_.save_.ints[1];
			this.UpdateTime();
			if (this.apdat_.save_.ints[1] != month)
			{
				this.CloseMonthProfits(month);
			}
			this.apdat_.UpdateVoyage();
			this.apdat_.UpdateMaps();
			this.apdat_.UpdateEffect();
			this.apdat_.UpdateEvent();
			this.UpdateTouch();
			if (this.state_ == STATE_MAP)
			{
				return this.UpdateMapMode();
			}
			this.MoveCursor();
			if (this.state_ == STATE_BUILD || this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_DESTRUCT || this.state_ == STATE_REPLACE || this.state_ == STATE_DECK || this.state_ == STATE_BUILD_STAIRWAY)
			{
				return this.UpdateBuild();
			}
			if (this.state_ == STATE_CATCH)
			{
				this.UpdateCatch();
			}
			if (this.state_ == STATE_MAIN && this.script_.Size() > 0)
			{
				int[] command = (int[])this.script_.ElementAt(0);
				this.script_.RemoveElementAt(0);
				this.inviteInvest_ = this.apdat_.investData_[command[2]];
				this.guideRoomType_ = GUIDEROOM_INVITE;
				this.guideRoomText_ = LT("<0>さんの泊まる客室を\n選んでください", this.apdat_.characters_[this.inviteInvest_.inviteChara_].name_);
				this.ChangeState(STATE_GUIDE_ROOM);
			}
			if (this.state_ == STATE_GUIDE_ROOM)
			{
				return this.UpdateGuideRoom();
			}
			// The judge's stay is over (save_.ints[72], the month): the month's ranking shows.
			if (this.apdat_.save_.ints[72] > 0)
			{
				this.apdat_.save_.ints[72] = -1;
				return this.Push(new form.SubForm(form.SubForm.TYPE_GUIDEBOOK));
			}
			if (this.apdat_.IsPushSoftLabel(SOFTLABEL_MENU))
			{
				return this.Push(this.menu_);
			}
			// FIRE on a placed facility opens its information.
			game.MapChip chip = (this.state_ == STATE_MAIN && this.canvas_.CheckKeyPulse(kairo.unity.ui.KAIROKeyPad.KEY_FIRE)) ? this.GetCursorChip() : null;
			if (chip != null && chip.GetBuilding() != null && chip.Check(16))
			{
				form.SubForm info = new form.SubForm(16);
				info.mapchip_ = chip.GetBuilding().mapchip_;
				info.chipModel_ = chip.GetModel();
				return this.Push(info);
			}
			return true;
		}

		/// <summary>
		/// At the month's end each facility's takings recorded in the month, less its upkeep,
		/// become its last month's profit, and what each character's guests paid its own; the
		/// upkeep is paid, a facility expense of the money report.
		/// </summary>
		private void CloseMonthProfits(int month)
		{
			int upkeep = 0;
			foreach (data.Character c in this.apdat_.characters_)
			{
				c.lastMonthProfit_ = 0;
			}
			java.util.Vector buildings = this.apdat_.maps_[0].buildings_;
			for (int i = 0; i < buildings.Size(); i++)
			{
				game.Building b = (game.Building)buildings.ElementAt(i);
				int profit = -b.model_.upkeep_;
				upkeep += b.model_.upkeep_;
				bool inMonth = false;
				for (int r = 0; r < b.visitorRecords_.Size(); r++)
				{
					int[] row = (int[])b.visitorRecords_.ElementAt(r);
					if (row.Length == 1)
					{
						inMonth = row[0] == month;
					}
					else if (inMonth && row[1] > 0)
					{
						profit += row[1];
						this.apdat_.characters_[row[0]].lastMonthProfit_ += row[1];
					}
				}
				b.lastMonthProfit_ = profit;
			}
			this.apdat_.SubMoney(upkeep);
			this.apdat_.AddReport(1, 1, upkeep);
		}

		/// <summary>
		/// Game time runs SECONDS_PER_FRAME a frame; days, months and years roll over in
		/// save_.ints[2], [1] and [0].
		/// </summary>
		private void UpdateTime()
		{
			int[] ints = this.apdat_.save_.ints;
			ints[3] += SECONDS_PER_FRAME;
			if (ints[3] < 24 * 3600)
			{
				return;
			}
			ints[3] -= 24 * 3600;
			// A night aboard for every guest with a cabin.
			java.util.Vector guests = this.apdat_.maps_[0].humans_[game.Human.TYPE_CUSTOMER];
			for (int i = 0; i < guests.Size(); i++)
			{
				game.Human guest = (game.Human)guests.ElementAt(i);
				if (guest.home_ != null)
				{
					guest.lodgingDays_++;
				}
			}
			if (++ints[2] < DAYS_PER_MONTH)
			{
				return;
			}
			ints[2] = 0;
			if (++ints[1] < 12)
			{
				return;
			}
			ints[1] = 0;
			ints[0]++;
		}

		/// <summary>
		/// A drag on the ship screen moves the camera with the finger; on release the last
		/// moves give the camera a flick that MoveCursor lets glide out.
		/// </summary>
		private void UpdateTouch()
		{
			if (!this.view_.CheckFirstTouch(17))
			{
				if (this.touchDragCamera_ && this.touchCameraPoint_.Count >= 2)
				{
					int[] first = (int[])this.touchCameraPoint_[0];
					int[] last = (int[])this.touchCameraPoint_[this.touchCameraPoint_.Count - 1];
					float n = this.touchCameraPoint_.Count - 1;
					this.touchCameraSpeed_.Set((first[0] - last[0]) / n, 0f, (first[1] - last[1]) / n);
				}
				this.touchDragCamera_ = false;
				this.touchCameraPoint_.Clear();
				return;
			}
			int x = this.view_.lastTouchX;
			int y = this.view_.lastTouchY;
			if (this.touchDragCamera_)
			{
				int[] prev = (int[])this.touchCameraPoint_[this.touchCameraPoint_.Count - 1];
				this.SetCameraPosition(this.camX_ + prev[0] - x, this.camY_ + prev[1] - y);
			}
			this.touchDragCamera_ = true;
			this.touchCameraSpeed_.Set(0f, 0f, 0f);
			this.touchCameraPoint_.Add(new int[]{ x, y });
			// The flick speed comes from the last four points.
			if (this.touchCameraPoint_.Count > 4)
			{
				this.touchCameraPoint_.RemoveAt(0);
			}
		}

		/// <summary>
		/// The game screen (through the offscreen's render passes), then the top and bottom bars.
		/// </summary>
		public override void Draw(kairo.unity.ui.Graphics g)
		{
			base.Draw(g);
			surface.GameView.AddTouch(g, 17, 0, VIEW_Y, this.view_.GetGameWidth(), this.view_.GetGameHeight() - VIEW_Y - BOTTOM_INFO_BAR);
			this.offGameScreen_.Draw(g, 0f, 0f);
			this.UpdateOffscreenTopBar(g);
			this.UpdateOffscreenBottomBar(g);
			this.apdat_.DrawEffect2(g);
			if (this.state_ == STATE_MAP)
			{
				this.DrawMapMode(g);
			}
			else if (this.state_ == STATE_GUIDE_ROOM)
			{
				kairo.unity.ui.TextLayout.Draw(g, this.guideRoomText_, 4, VIEW_Y + 4, 232, 40, 0, 0, 0);
			}
			else if (this.state_ == STATE_DECK)
			{
				g.DrawString(LT("<0>階を表示中", this.apdat_.maps_[0].GetOpenDeck() + 1), 4, VIEW_Y + 4);
			}
			this.apdat_.DrawPopup(g);
		}
	}
}
