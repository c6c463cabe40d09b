/*
 * Drives the ship screen with key commands to check the build modes: placing and refusing
 * facilities, roads, demolishing, moving, decks, stairways and the map. Each test starts a quiet
 * new game with Start, which sets the owned count and the open deck and then enters a mode through
 * StartBuild. It aims with Cursor and reads cells back with Chip. Commands go through the shared
 * runner in ShipScreenTests, so every test finishes with End, which leaves a fresh game in the
 * main state for whatever runs next.
 */
using form;
using game;
using main;
using Xunit;

namespace tests
{
	public class BuildTests
	{
		private static string Run(params string[] commands)
		{
			return ShipScreenTests.Run(commands);
		}

		// A new game on the ship screen, in the mode.
		private static GameForm Start(int state, int modelId, int openDeck, int owned = 0)
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			// A negative modelId, which the modes that take no model pass, leaves the owned counts
			// untouched; otherwise owned becomes that model's count, so 0 sets up the not-owned
			// refusal.
			if (modelId >= 0)
			{
				apdat.haveChipModels_[modelId] = owned;
			}
			// openDeck_ is set on the ship map before StartBuild is called.
			apdat.maps_[0].openDeck_ = openDeck;
			apdat.frmGame_.StartBuild(state, modelId);
			return apdat.frmGame_;
		}

		// Puts the cursor on cell (x, y) of the open deck.
		private static void Cursor(int x, int y)
		{
			Map ship = AppData.GetInstance().maps_[0];
			int[] pos = ship.GetMapChipPosition(ship.GetOpenDeck(), x, y);
			// The cell's position from GetMapChipPosition is shifted by 22 and 11 before
			// SetCursor, the same offset the other test files add to a chip's draw position.
			AppData.GetInstance().frmGame_.SetCursor(pos[0] + 22, pos[1] + 11);
		}

		private static MapChip Chip(int deck, int x, int y)
		{
			// mapchips_ is indexed row first, so Chip(deck, x, y) reads [y][x].
			return AppData.GetInstance().maps_[0].deck_[deck].mapchips_[y][x];
		}

		private static void End()
		{
			EventTests.QuietNewGame();
			AppData.GetInstance().frmGame_.ChangeState(GameForm.STATE_MAIN);
		}

		[Fact]
		public void FacilityChosenFromTheMenuIsPlacedOnAFreeCellAndATakenCellIsRefused()
		{
			GameForm game = Start(GameForm.STATE_MAIN, -1, 2);
			// soft 1 opens the main menu, and the last FIRE chooses the third row; the test checks
			// only that build mode results.
			Run("wait 1", "soft 1", "key FIRE", "key DOWN", "key DOWN", "key FIRE");
			Assert.Equal(GameForm.STATE_BUILD, game.state_);
			Cursor(4, 4);
			Run("key FIRE");
			// With the cursor on cell (4, 4), the model-4 facility is found at chip (3, 3) of deck
			// 2.
			Assert.Equal(4, Chip(2, 3, 3).GetBuilding().model_.id_);
			// A second FIRE on the same spot gives the refusal text instead of building again.
			Assert.Contains(" すでに建物があります", Run("key FIRE", "screen"));
			Run("soft 3", "soft 3");
			Assert.Equal(GameForm.STATE_MAIN, game.state_);
			End();
		}

		[Fact]
		public void OutdoorOnlyModelIsRefusedIndoorsAndCountedModelNeedsOneOwned()
		{
			AppData apdat = AppData.GetInstance();
			// On deck 1 the build is refused for being indoors even with two owned, so ownership
			// is not the reason.
			Start(GameForm.STATE_BUILD, 131, 1, 2);
			Cursor(4, 4);
			Assert.Contains(" 屋外にしか建てられません", Run("key FIRE", "screen"));
			Run("soft 3");
			// On deck 2 with none owned, the refusal is the not-owned text instead.
			Start(GameForm.STATE_BUILD, 131, 2, 0);
			Cursor(7, 4);
			Assert.Contains(" 持っていません", Run("key FIRE", "screen"));
			Run("soft 3");
			Start(GameForm.STATE_BUILD, 131, 2, 1);
			Cursor(7, 4);
			Run("key FIRE");
			// Cursor (7, 4) puts the model at chip (5, 2).
			Assert.Equal(131, Chip(2, 5, 2).GetModelId());
			// Building the last owned one takes the count from 1 to 0.
			Assert.Equal(0, apdat.haveChipModels_[131]);
			End();
		}

		[Fact]
		public void APlacedPairOfShopsFindsItsCombinationBonus()
		{
			Start(GameForm.STATE_BUILD, 4, 1);
			// Bonus 2 is read before placing so that its state can be checked after the find.
			data.BonusData bonus = AppData.GetInstance().bonusData_[2];
			Cursor(1, 6);
			Assert.Contains("「買い物三昧」を発見", Run("key FIRE", "screen"));
			Assert.Equal(data.BonusData.STATE_FINDED, bonus.state_);
			Assert.True(bonus.new_);
			Run("soft 3");
			End();
		}

		[Fact]
		public void RoadCoversTheDraggedRectangleAndDemolishingRemovesTheFacility()
		{
			Start(GameForm.STATE_BUILD_ROAD, 0, 2);
			Cursor(4, 5);
			Run("key FIRE");
			Cursor(2, 3);
			Run("key FIRE");
			// Dragging from (4, 5) to (2, 3) lays model 0 on chips (3, 5) and (2, 3). Chip (2, 4)
			// keeps the model 6 it already held, and chip (5, 5) reads model 1.
			Assert.Equal(0, Chip(2, 3, 5).GetModelId());
			Assert.Equal(0, Chip(2, 2, 3).GetModelId());
			Assert.Equal(6, Chip(2, 2, 4).GetModelId());
			Assert.Equal(1, Chip(2, 5, 5).GetModelId());

			Start(GameForm.STATE_DESTRUCT, -1, 2);
			Cursor(2, 4);
			// It takes two FIREs to remove the facility.
			Run("key FIRE", "key FIRE");
			Assert.Null(Chip(2, 2, 4).GetBuilding());
			// The removal leaves one smoke, and one model-6 building remains in the model table.
			Assert.Equal(1, AppData.GetInstance().destructSmokes_.Size());
			Assert.Equal(1, AppData.GetInstance().maps_[0].modelTable_[6].Size());
			End();
		}

		[Fact]
		public void MovedFacilityStandsAtTheNewCellButNotAtItsOwn()
		{
			Start(GameForm.STATE_REPLACE, -1, 2);
			Cursor(5, 7);
			// The first FIRE lifts the facility at (5, 7); dropping it back on the same cell is
			// refused.
			Run("key FIRE");
			Assert.Contains(" 同じ場所です", Run("key FIRE", "screen"));
			Run("soft 3");
			Cursor(6, 6);
			Run("key FIRE");
			Assert.Null(Chip(2, 5, 7).GetBuilding());
			// Both the cell and the moved building's own mapchip_ are updated.
			Assert.Same(Chip(2, 6, 6), Chip(2, 6, 6).GetBuilding().mapchip_);
			End();
		}

		[Fact]
		public void DeckModeLiftsTheTopDeckAndStairwayNeedsTheDeckAbove()
		{
			GameForm game = Start(GameForm.STATE_DECK, -1, 2);
			// The sprite dump has a "game 6 0 " entry before FIRE and none after it, which is how
			// the lifted top deck shows.
			Assert.Contains("game 6 0 ", Run("wait 1", "sprites"));
			Assert.DoesNotContain("game 6 0 ", Run("key FIRE", "sprites"));
			Run("soft 3");
			Assert.Equal(GameForm.STATE_MAIN, game.state_);

			Start(GameForm.STATE_BUILD_STAIRWAY, GameForm.STAIRWAY_MODEL, 2);
			Cursor(4, 5);
			// With deck 2 open, this cell has no floor above it, so the stairway is refused.
			Assert.Contains(" 上の階に床がありません", Run("key FIRE", "screen"));
			Run("soft 3");
			// With deck 1 open, the stairway is built at chip (3, 6).
			Start(GameForm.STATE_BUILD_STAIRWAY, GameForm.STAIRWAY_MODEL, 1);
			Cursor(3, 6);
			Run("key FIRE");
			Assert.Equal(GameForm.STAIRWAY_MODEL, Chip(1, 3, 6).GetModelId());
			End();
		}

		[Fact]
		public void MapModeShowsTheDeckAndTakesTheCursorToTheChosenCell()
		{
			GameForm game = Start(GameForm.STATE_MAP, -1, 2);
			Cursor(4, 6);
			game.StartBuild(GameForm.STATE_MAP, -1);
			// The map's title shows deck index 2 as the third floor, 3階.
			Assert.Contains(" 全体図 3階", Run("wait 1", "screen"));
			Run("key RIGHT", "key FIRE");
			Assert.Equal(GameForm.STATE_MAIN, game.state_);
			// RIGHT moves one cell before FIRE, so the cursor lands on chip (5, 6), one to the
			// right of (4, 6).
			Assert.Same(Chip(2, 5, 6), game.GetCursorChip());
			End();
		}
	}
}
