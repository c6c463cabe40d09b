/*
 * Runs the game form's build modes: building, laying roads, demolishing, moving, placing a
 * stairway, switching decks and the map overview. StartBuild resets the shared mode state
 * (buildNo_, the road corner, the picked building), switches state and then fills per-cell grids
 * for the open deck through MakeBuildPermissions and CheckBuild. UpdateBuild reads those grids
 * when FIRE is pressed, acts on the cursor cell and shows a BUILDINFO_TEXT notice when the cell is
 * refused. A change to the map is followed by FindBonus or a StartBuild restart, so the grids are
 * recomputed for the new layout. Road and demolition take two FIREs, corner then rectangle. A move
 * also takes two FIREs, pick then drop.
 */
using System;

using kairo.unity.ui;

namespace form
{
	public partial class GameForm : form.MyFormBase
	{
		// The notice of each refused BUILDINFO_* value.
		private static readonly string[] BUILDINFO_TEXT = {
			null, "ここには建てられません", "持っていません", "上の階に床がありません", null,
			"屋外にしか建てられません", null, "すでに建物があります", null, "同じ場所です"
		};
		// The chip model of the stairway.
		public const int STAIRWAY_MODEL = 108;

		/// <summary>
		/// Enters a mode from the build list: build, road and stairway with the model modelId,
		/// demolish, move, deck and map with -1. Every mode works on the open deck.
		/// </summary>
		public void StartBuild(int state, int modelId)
		{
			game.Map map = this.apdat_.maps_[0];
			this.buildNo_ = modelId;
			// Resetting the road corner and the move pick here means any re-entry of a mode drops
			// a half-finished rectangle or move. Back and BuildRoadRect rely on this when they
			// restart a mode.
			this.buildRoadStartX_ = -1;
			this.replaceFromDeck_ = -1;
			// ChangeState must come before MakeBuildPermissions at the end, because that method
			// reads state_ to decide what each cell permits.
			this.ChangeState(state);
			if (state == STATE_BUILD_STAIRWAY)
			{
				this.stairwayBuildModel_ = modelId;
				// The stairway stays on the deck that was open on entry. UpdateStairway reads this
				// saved deck rather than the open one, and the menu that switches decks is refused
				// in this mode.
				this.apdat_.save_.ints[37] = map.GetOpenDeck();
			}
			else if (state == STATE_DECK)
			{
				// When deck mode is entered from the build list, back returns to the main state.
				// From inside another mode, UpdateBuild records that mode instead.
				this.beforeDeckState_ = STATE_MAIN;
			}
			else if (state == STATE_MAP)
			{
				game.MapChip chip = this.GetCursorChip();
				this.mapModeDeck_ = map.GetOpenDeck();
				this.mapModeCursorX_ = (chip == null) ? 0 : chip.xi_;
				this.mapModeCursorY_ = (chip == null) ? 0 : chip.yi_;
				// DrawMapMode places cell (x, y) at this offset plus (x - y) * MINI_STEP_X. The
				// smallest x - y is -(h - 1), so cell (0, h - 1) lands at MINI_MAP_X.
				this.mapModeOffsstX_ = MINI_MAP_X + (map.GetHeightNum() - 1) * MINI_STEP_X;
				this.mapModeOffsstY_ = VIEW_Y + 20 + MINI_MAP_Y;
			}
			this.MakeBuildPermissions();
		}

		/// <summary>
		/// Works out for every cell of the open deck what FIRE there would do (buildPerInfo_);
		/// the permitted ones show.
		/// </summary>
		private void MakeBuildPermissions()
		{
			game.Map map = this.apdat_.maps_[0];
			int deck = map.GetOpenDeck();
			int h = map.GetHeightNum();
			// The grids are rebuilt whole on each call, h rows of width cells. A cell that no
			// branch below matches stays BUILDINFO_NG, so deck, map and stairway modes permit
			// nothing here.
			this.buildPerDeck_ = new int[h][];
			this.buildPermissions_ = new bool[h][];
			this.buildAreaPermissions_ = new bool[h][];
			this.buildPerInfo_ = new int[h][];
			game.Building moving = this.GetReplaceBuilding();
			for (int y = 0; y < h; y++)
			{
				this.buildPerDeck_[y] = new int[map.GetWidthNum()];
				this.buildPermissions_[y] = new bool[map.GetWidthNum()];
				this.buildAreaPermissions_[y] = new bool[map.GetWidthNum()];
				this.buildPerInfo_[y] = new int[map.GetWidthNum()];
				for (int x = 0; x < map.GetWidthNum(); x++)
				{
					game.MapChip chip = map.deck_[deck].mapchips_[y][x];
					int info = BUILDINFO_NG;
					// && binds tighter than ||. Build always checks the model, while move checks
					// it only after a building has been picked and buildNo_ holds its model.
					if (this.state_ == STATE_BUILD || this.state_ == STATE_REPLACE && this.buildNo_ != -1)
					{
						info = this.CheckBuild(this.apdat_.chipModels_[this.buildNo_], deck, x, y, moving);
					}
					else if (chip != null && this.state_ == STATE_BUILD_ROAD)
					{
						// A road only needs an existing chip without a building; a missing chip
						// stays NG.
						info = (chip.building_ == null) ? BUILDINFO_OK : BUILDINFO_EXIST;
					}
					else if (chip != null && chip.building_ != null && chip.Check(16) && (this.state_ == STATE_DESTRUCT || this.state_ == STATE_REPLACE))
					{
						info = BUILDINFO_OK;
					}
					this.buildPerDeck_[y][x] = deck;
					this.buildPerInfo_[y][x] = info;
					this.buildPermissions_[y][x] = info == BUILDINFO_OK;
					this.buildAreaPermissions_[y][x] = info == BUILDINFO_OK;
				}
			}
		}

		/// <summary>
		/// BUILDINFO_OK when the model may stand with its main chip at (xi, yi) on the deck;
		/// moving is the building being moved, which does not take its own cells.
		/// </summary>
		private int CheckBuild(data.ChipModel model, int deck, int xi, int yi, game.Building moving)
		{
			// Flag 32 marks counted stock. A new building needs haveChipModels_ above 0, which
			// UpdateBuild decrements after building. A move skips this test because the building
			// already exists.
			if (moving == null && model.Check(32) && this.apdat_.haveChipModels_[model.id_] <= 0)
			{
				return BUILDINFO_YET;
			}
			game.MapChip[][] chips = this.apdat_.maps_[0].deck_[deck].mapchips_;
			for (int y = 0; y < model.sizeHeight_; y++)
			{
				for (int x = 0; x < model.sizeWidth_; x++)
				{
					// The footprint spreads from (xi, yi) toward lower indices, so a 2x2 model at
					// (5, 3) covers x 4..5 and y 2..3. A cell left of or above the grid counts as
					// no chip.
					game.MapChip chip = (yi - y < 0 || xi - x < 0) ? null : chips[yi - y][xi - x];
					if (chip == null || chip.IsEmptyChip())
					{
						return BUILDINFO_NG;
					}
					// Cells of the building being moved count as free, so it may shift onto part
					// of its old place.
					if (chip.building_ != null && chip.building_ != moving)
					{
						return BUILDINFO_EXIST;
					}
					if (model.Check(data.ChipModel.FLAG_OUTDOOR) && chip.CheckIndoor())
					{
						return BUILDINFO_NG_OUTDOOR;
					}
				}
			}
			// This check comes after the footprint loop. Dropping a building on its own main chip
			// therefore reports the same place, not an occupied cell.
			if (moving != null && moving.mapchip_ == chips[yi][xi])
			{
				return BUILDINFO_EQUAL_PLACE;
			}
			return BUILDINFO_OK;
		}

		private game.Building GetReplaceBuilding()
		{
			if (this.state_ != STATE_REPLACE || this.replaceFromDeck_ == -1)
			{
				return null;
			}
			// The pick stores the building's main chip, so this lookup finds the building even
			// when another of its cells was clicked.
			return this.apdat_.maps_[0].deck_[this.replaceFromDeck_].mapchips_[this.replaceFromY_][this.replaceFromX_].building_;
		}

		/// <summary>
		/// One frame of a build, road, demolish, move, deck or stairway mode after the cursor has
		/// moved: FIRE acts on the cursor's cell, back steps out.
		/// </summary>
		private bool UpdateBuild()
		{
			this.buildTouchFrame_++;
			// Counts the 20-frame build effect set below down to 0.
			this.buildEffectWait_ = main.AppData.ClampMin(this.buildEffectWait_ - 1, 0);
			game.Map map = this.apdat_.maps_[0];
			bool fire = this.canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE);
			if (this.state_ == STATE_DECK)
			{
				if (fire)
				{
					// Each FIRE lifts one more deck off, the lowest back to the whole ship.
					map.openDeck_ = (map.openDeck_ + map.deck_.Length - 1) % map.deck_.Length;
				}
				else if (this.apdat_.IsPushSoftLabel(3))
				{
					// Restarts the mode that was left. A move restarts with -1, so StartBuild
					// clears its pick.
					this.StartBuild(this.beforeDeckState_, this.beforeDeckState_ == STATE_REPLACE ? -1 : this.buildNo_);
					this.beforeDeckState_ = -1;
				}
				return true;
			}
			if (this.apdat_.IsPushSoftLabel(3))
			{
				// Back first cancels a marked road corner or a picked building by restarting the
				// same mode, which clears both. Only a second back leaves for the main state.
				if (this.buildRoadStartX_ != -1 || this.replaceFromDeck_ != -1)
				{
					this.StartBuild(this.state_, this.state_ == STATE_REPLACE ? -1 : this.buildNo_);
				}
				else
				{
					this.ChangeState(STATE_MAIN);
				}
				return true;
			}
			if (this.apdat_.IsPushSoftLabel(SOFTLABEL_MENU) && this.state_ != STATE_BUILD_STAIRWAY)
			{
				this.beforeDeckState_ = this.state_;
				this.ChangeState(STATE_DECK);
				return true;
			}
			if (this.state_ == STATE_BUILD_STAIRWAY)
			{
				return this.UpdateStairway(fire);
			}
			game.MapChip chip = this.GetCursorChip();
			if (!fire)
			{
				return true;
			}
			// A cursor off the grid or on another deck reads as NG; otherwise the grid from
			// MakeBuildPermissions decides.
			int info = (chip == null || chip.deck_ != map.GetOpenDeck()) ? BUILDINFO_NG : this.buildPerInfo_[chip.yi_][chip.xi_];
			// The second FIRE of a road or demolition ignores info, because BuildRoadRect tests
			// each cell of the rectangle itself.
			if ((this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_DESTRUCT) && this.buildRoadStartX_ != -1)
			{
				this.BuildRoadRect();
				return true;
			}
			if (info != BUILDINFO_OK)
			{
				// BUILDINFO_TEXT is indexed by the info value.
				return this.Push(LT(BUILDINFO_TEXT[info]));
			}
			if (this.state_ == STATE_BUILD)
			{
				data.ChipModel model = this.apdat_.chipModels_[this.buildNo_];
				if (model.type_ == data.ChipModel.TYPE_FLOOR)
				{
					// A floor replaces the chip's model in place. Other models go through
					// map.Build with the cursor cell as their main chip.
					chip.model_ = model;
				}
				else
				{
					map.Build(model, chip.deck_, chip.xi_, chip.yi_);
				}
				if (model.Check(32))
				{
					this.apdat_.haveChipModels_[model.id_]--;
				}
				this.buildEffectX_ = chip.drawX_;
				this.buildEffectY_ = chip.drawY_;
				this.buildEffectWait_ = 20;
			}
			else if (this.state_ == STATE_REPLACE && this.buildNo_ == -1)
			{
				game.Building building = chip.GetBuilding();
				// buildNo_ becomes the picked model, so the following MakeBuildPermissions runs
				// CheckBuild with this building as moving.
				this.buildNo_ = building.model_.id_;
				this.replaceFromDeck_ = building.mapchip_.deck_;
				this.replaceFromX_ = building.mapchip_.xi_;
				this.replaceFromY_ = building.mapchip_.yi_;
				this.MakeBuildPermissions();
				return true;
			}
			else if (this.state_ == STATE_REPLACE)
			{
				game.Building building = this.GetReplaceBuilding();
				// The building is removed before it is put back, so its old cells are free for
				// PutBuilding.
				map.RemoveBuilding(building);
				map.PutBuilding(building, chip.deck_, chip.xi_, chip.yi_);
				this.buildNo_ = -1;
				this.replaceFromDeck_ = -1;
			}
			else
			{
				// Road and demolish: the first FIRE marks a corner of the rectangle.
				this.buildRoadStartDeck_ = chip.deck_;
				this.buildRoadStartX_ = chip.xi_;
				this.buildRoadStartY_ = chip.yi_;
				return true;
			}
			// Only a build or a completed move reaches this point.
			this.FindBonus(map);
			return true;
		}

		/// <summary>
		/// The second FIRE of a road or demolition: lays the road on, or pulls down the buildings
		/// in, each permitted cell of the rectangle.
		/// </summary>
		private void BuildRoadRect()
		{
			game.Map map = this.apdat_.maps_[0];
			int[] rect = this.GetBuildRoadRect();
			game.MapChip[][] chips = map.deck_[this.buildRoadStartDeck_].mapchips_;
			for (int y = rect[1]; y < rect[1] + rect[3]; y++)
			{
				for (int x = rect[0]; x < rect[0] + rect[2]; x++)
				{
					game.MapChip chip = chips[y][x];
					if (!this.buildPermissions_[y][x])
					{
						continue;
					}
					if (this.state_ == STATE_BUILD_ROAD)
					{
						chip.model_ = this.apdat_.chipModels_[this.buildNo_];
						// A negative model frame becomes 0.
						chip.frame_ = main.AppData.ClampMin(chip.model_.frame_, 0);
					}
					else if (chip.building_ != null)
					{
						// The smoke is placed at the building's main chip, whichever of its cells
						// lies in the rectangle. Its third value is -4 times the number of smokes
						// already queued, so the third smoke gets -8.
						game.MapChip origin = chip.building_.mapchip_;
						// Each smoke starts a little after the one before.
						this.apdat_.destructSmokes_.AddElement(new int[]{ origin.drawX_, origin.drawY_, -4 * this.apdat_.destructSmokes_.Size() });
						map.RemoveBuilding(chip.building_);
					}
				}
			}
			// Restarting the mode clears the corner and recomputes the grids for the changed
			// cells.
			this.StartBuild(this.state_, this.buildNo_);
		}

		/// <summary>
		/// Notices the bonuses the ship's buildings have newly found and works the cells out again.
		/// </summary>
		private void FindBonus(game.Map map)
		{
			java.util.Vector found = map.FindBonus();
			for (int i = 0; i < found.Size(); i++)
			{
				this.Push(LT("ボーナス「<0>」を発見！", ((data.BonusData)found.ElementAt(i)).name_));
			}
			this.MakeBuildPermissions();
		}

		public int[] GetBuildRoadRect()
		{
			if (this.buildRoadStartX_ == -1)
			{
				return null;
			}
			int[] last = this.GetBuildRoadLastLocation();
			// Returns {x, y, width, height} in one shared array that the next call overwrites.
			// With a corner at (2, 5) and the cursor cell at (4, 3), the result is {2, 3, 3, 3}.
			int[] rect = this.getBuildRoadRect_tmp;
			rect[0] = Math.Min(this.buildRoadStartX_, last[1]);
			rect[1] = Math.Min(this.buildRoadStartY_, last[2]);
			rect[2] = Math.Abs(this.buildRoadStartX_ - last[1]) + 1;
			rect[3] = Math.Abs(this.buildRoadStartY_ - last[2]) + 1;
			return rect;
		}

		public game.MapChip GetBuildRoadLast()
		{
			int[] last = this.GetBuildRoadLastLocation();
			return this.apdat_.maps_[0].deck_[last[0]].mapchips_[last[2]][last[1]];
		}

		/// <summary>
		/// {deck, xi, yi} of the cell under the cursor on the road's deck (before the first FIRE,
		/// the open deck), kept on the grid.
		/// </summary>
		private int[] GetBuildRoadLastLocation()
		{
			game.Map map = this.apdat_.maps_[0];
			int deck = (this.buildRoadStartX_ == -1) ? map.GetOpenDeck() : this.buildRoadStartDeck_;
			// The cursor's saved position is shifted by the deck's height before it is converted
			// to a cell of that deck.
			int[] cell = map.GetCellLocation(this.apdat_.save_.ints[4], this.apdat_.save_.ints[5] + map.GetDeckHeight(deck));
			// This is also a shared array, overwritten by each call.
			int[] result = this.getBuildRoadLastLocation_result;
			result[0] = deck;
			result[1] = main.AppData.Clamp(cell[0], 0, map.GetWidthNum() - 1);
			result[2] = main.AppData.Clamp(cell[1], 0, map.GetHeightNum() - 1);
			return result;
		}

		/// <summary>
		/// The stairway follows the cursor on deck save_.ints[37]; FIRE builds it where its whole
		/// stairwell pattern fits.
		/// </summary>
		private bool UpdateStairway(bool fire)
		{
			game.Map map = this.apdat_.maps_[0];
			int deck = this.apdat_.save_.ints[37];
			game.MapChip chip = map.GetMapChip(deck, this.apdat_.save_.ints[4], this.apdat_.save_.ints[5] + map.GetDeckHeight(deck));
			if (chip != null)
			{
				// When the cursor is off the deck, the last valid position is kept.
				this.stairwayBuildX_ = chip.xi_;
				this.stairwayBuildY_ = chip.yi_;
			}
			data.ChipModel model = this.apdat_.chipModels_[this.stairwayBuildModel_];
			int[][][] stairwell = game.Building.STAIRWAY_STAIRWELL;
			this.stairwayBuildInfo_ = (chip == null) ? BUILDINFO_NG : BUILDINFO_OK;
			// Both loops end on the first refused cell, so stairwayBuildInfo_ holds that first
			// refusal, and the notice below shows it.
			for (int row = 0; row < stairwell.Length && this.stairwayBuildInfo_ == BUILDINFO_OK; row++)
			{
				for (int column = 0; column < stairwell.Length && this.stairwayBuildInfo_ == BUILDINFO_OK; column++)
				{
					if (stairwell[row][column] != null)
					{
						// Pattern column c lies at stairwayBuildX_ - sizeWidth_ + c. For a model 2
						// wide at x 5, column 0 is x 3, one cell outside the footprint 4..5, and
						// column 2 is x 5.
						this.stairwayBuildInfo_ = this.GetStairwayNg(deck, this.stairwayBuildX_ - model.sizeWidth_ + column, this.stairwayBuildY_ - model.sizeHeight_ + row, stairwell[row][column]);
					}
				}
			}
			if (!fire)
			{
				return true;
			}
			if (this.stairwayBuildInfo_ != BUILDINFO_OK)
			{
				return this.Push(LT(BUILDINFO_TEXT[this.stairwayBuildInfo_]));
			}
			map.Build(model, deck, this.stairwayBuildX_, this.stairwayBuildY_);
			this.FindBonus(map);
			return true;
		}

		public int GetStairwayNg(int deck, int x, int y, int[] cell)
		{
			game.Map map = this.apdat_.maps_[0];
			if (x < 0 || y < 0 || map.GetWidthNum() <= x || map.GetHeightNum() <= y || map.deck_[deck].mapchips_[y][x] == null)
			{
				return BUILDINFO_NG;
			}
			if (map.deck_[deck].mapchips_[y][x].building_ != null)
			{
				return BUILDINFO_EXIST;
			}
			// A pattern cell whose first value is 0 also needs a chip at the same place on the
			// deck above, so on the top deck it is always refused.
			if (cell[0] == 0 && (deck + 1 >= map.deck_.Length || map.deck_[deck + 1].mapchips_[y][x] == null))
			{
				return BUILDINFO_NG_UPPER_RACK_SPACE;
			}
			return BUILDINFO_OK;
		}

		/// <summary>
		/// The map mode: the arrows move over the whole deck drawn small, FIRE takes the cursor to
		/// the cell, back returns.
		/// </summary>
		private bool UpdateMapMode()
		{
			game.Map map = this.apdat_.maps_[0];
			if (this.canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_LEFT)) this.mapModeCursorX_--;
			if (this.canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_RIGHT)) this.mapModeCursorX_++;
			if (this.canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_UP)) this.mapModeCursorY_--;
			if (this.canvas_.CheckKeyRepeat(KAIROKeyPad.KEY_DOWN)) this.mapModeCursorY_++;
			this.mapModeCursorX_ = main.AppData.Clamp(this.mapModeCursorX_, 0, map.GetWidthNum() - 1);
			this.mapModeCursorY_ = main.AppData.Clamp(this.mapModeCursorY_, 0, map.GetHeightNum() - 1);
			if (this.canvas_.CheckKeyPulse(KAIROKeyPad.KEY_FIRE))
			{
				int[] pos = map.GetMapChipPosition(this.mapModeDeck_, this.mapModeCursorX_, this.mapModeCursorY_);
				// Puts the cursor 22 right and 11 down from the chip's position, then leaves map
				// mode.
				this.SetCursor(pos[0] + 22, pos[1] + 11);
				this.ChangeState(STATE_MAIN);
			}
			else if (this.apdat_.IsPushSoftLabel(3))
			{
				this.ChangeState(STATE_MAIN);
			}
			return true;
		}

		private void DrawMapMode(Graphics g)
		{
			game.Map map = this.apdat_.maps_[0];
			g.SetColor(Graphics.GetColorOfRGB(20, 40, 90));
			g.FillRect(0f, VIEW_Y, VIEW_W, VIEW_H - BOTTOM_INFO_BAR);
			game.MapChip[][] chips = map.deck_[this.mapModeDeck_].mapchips_;
			game.MapChip cursor = chips[this.mapModeCursorY_][this.mapModeCursorX_];
			for (int y = 0; y < chips.Length; y++)
			{
				for (int x = 0; x < chips[y].Length; x++)
				{
					if (chips[y][x] == null)
					{
						continue;
					}
					int type = chips[y][x].GetModelType();
					// The cursor cell is red and floors are gray. Other types are green with red
					// set to 60 times the type, so type 2 gives (120, 160, 80).
					g.SetColor(chips[y][x] == cursor ? Graphics.GetColorOfRGB(255, 80, 80) : type == data.ChipModel.TYPE_FLOOR ? Graphics.GetColorOfRGB(200, 200, 200) : Graphics.GetColorOfRGB(60 * type, 160, 80));
					// Rising x steps right and down while rising y steps left and down, one
					// MINI_STEP per cell.
					g.FillRect(this.mapModeOffsstX_ + (x - y) * MINI_STEP_X, this.mapModeOffsstY_ + (x + y) * MINI_STEP_Y, MINI_SIZE_W, MINI_SIZE_H);
				}
			}
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			// The deck number is shown counting from 1.
			g.DrawString(LT("全体図 <0>階", this.mapModeDeck_ + 1), MINI_MAP_X, VIEW_Y + MINI_MAP_Y);
			if (cursor != null && !cursor.IsEmptyChip())
			{
				g.DrawString(cursor.GetModelAndBuildingName(), MINI_MAP_X + 100, VIEW_Y + MINI_MAP_Y);
			}
		}
	}
}
