/*
 * Drives the main menu's list screens: the month's top ten facilities by profit, the facility list
 * with its sort menu, and the guest lists by character. Each ends with the camera jumping to the
 * chosen facility or guest. Marked reads the text screen dump to find which menu line holds the
 * cursor. OpenFromMenu keys down until the wanted entry is on that line, and Choose keys down a
 * list to a given row. AssertOnScreen checks both the saved position and that it falls inside the
 * visible game area. Every test begins and ends with NewGame, leaving a fresh game for the next
 * one.
 */
using System;
using System.Linq;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class ListTests
	{
		private static string Run(params string[] commands)
		{
			return ShipScreenTests.Run(commands);
		}

		// A new game from the tables as the program loads them, on the ship screen alone; each
		// test leaves one for the next.
		private static AppData NewGame()
		{
			// ChangeState puts the ship screen in its main state, and one more frame runs before
			// the test goes on.
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			apdat.frmGame_.ChangeState(GameForm.STATE_MAIN);
			Run("wait 1");
			return apdat;
		}

		// Moves the main menu's cursor to the entry and chooses it.
		private static void OpenFromMenu(string label)
		{
			// Up to ten DOWN presses are tried; FIRE is pressed even if the entry was never
			// marked, so a missing label chooses whatever line the cursor is on.
			string shown = Run("soft 1", "screen");
			for(int i = 0; i < 10 && !Marked(shown, label); i++) {
				shown = Run("key DOWN", "screen");
			}
			Run("key FIRE");
		}

		private static bool Marked(string shown, string label)
		{
			// Each dumped line's second space-separated field is its y. The y of the line ending
			// in the cursor mark must equal the y of a line ending in the label, so "200 120 ▶"
			// and "40 120 リスト" match. With no marked line, y is null and nothing matches.
			string[] lines = shown.Split('\n');
			string y = lines.Where(l => l.EndsWith(" ▶")).Select(l => l.Split(' ')[1]).FirstOrDefault();
			return lines.Any(l => l.EndsWith(" " + label) && l.Split(' ')[1] == y);
		}

		private static SubForm Top()
		{
			return FormManager.GetInstance().GetTopForm() as SubForm;
		}

		private static void AssertOnScreen(AppData apdat, int x, int y)
		{
			GameForm game = apdat.frmGame_;
			// The point must equal save_.ints[4] and [5]. Less the camera, it must lie within the
			// game width and within the height left after VIEW_Y and BOTTOM_INFO_BAR.
			Assert.Equal(new int[] { x, y }, new int[] { apdat.save_.ints[4], apdat.save_.ints[5] });
			Assert.InRange(x - game.camX_, 0, game.GetGameWidth());
			Assert.InRange(y - game.camY_, 0, game.GetGameHeight() - GameForm.VIEW_Y - GameForm.BOTTOM_INFO_BAR);
		}

		[Fact]
		public void MonthsTakingsLessUpkeepRankTheTopTenAndTheCameraJumpsToTheChosen()
		{
			AppData apdat = NewGame();
			Map ship = apdat.maps_[0];
			int[] ints = apdat.save_.ints;
			// Each facility's visits this month; a visit with no charge (-1) adds nothing.
			for(int i = 0; i < ship.buildings_.Size(); i++) {
				Building b = (Building)ship.buildings_.ElementAt(i);
				// Each building gets a marker of this month (ints[1]), a visit with charge -1, and
				// i % 4 visits charged (i % 3 + 1) * 1000; for i = 5 that is one visit of 3000.
				b.visitorRecords_.AddElement(new int[] { ints[1] });
				b.visitorRecords_.AddElement(new int[] { 0, -1, 3 });
				for(int n = 0; n < i % 4; n++) {
					b.visitorRecords_.AddElement(new int[] { 0, (i % 3 + 1) * 1000, 3 });
				}
			}
			// These save values are set so that the next frame closes the month, as the upkeep
			// checks after it show.
			ints[2] = 29;
			ints[3] = 24 * 3600 - 60;
			long money = apdat.save_.lngs[0];
			Run("wait 1");
			// The upkeep is paid and reported as a facility expense.
			int upkeep = Enumerable.Range(0, ship.buildings_.Size()).Sum(i => ((Building)ship.buildings_.ElementAt(i)).model_.upkeep_);
			Assert.True(upkeep > 0);
			// The ship's money drops by the summed upkeep, and the same sum is reported as a
			// facility expense.
			Assert.Equal(money - upkeep, apdat.save_.lngs[0]);
			Assert.Equal(upkeep, apdat.report_[1][1]);
			for(int i = 0; i < ship.buildings_.Size(); i++) {
				Building b = (Building)ship.buildings_.ElementAt(i);
				// Last month's profit is the charged visits less upkeep: for i = 5, that is 3000 -
				// upkeep.
				Assert.Equal(i % 4 * (i % 3 + 1) * 1000 - b.model_.upkeep_, b.lastMonthProfit_);
			}
			// Character 0 is credited with the takings before upkeep.
			Assert.Equal(Enumerable.Range(0, ship.buildings_.Size()).Sum(i => i % 4 * (i % 3 + 1) * 1000), apdat.characters_[0].lastMonthProfit_);
			apdat.frmGame_.SetCursor(ship.viewX_, ship.viewY_);

			OpenFromMenu("リスト");
			Assert.Contains(" お客様の記録", Run("key FIRE", "screen"));
			SubForm top = Top();
			Assert.Equal(SubForm.TYPE_MOOD_TOP10, top.type_);
			// Model flag 16384 picks the buildings that the list counts as facilities.
			int[] facilities = Enumerable.Range(0, ship.buildings_.Size())
				.Where(i => ((Building)ship.buildings_.ElementAt(i)).model_.Check(16384)).ToArray();
			int[] profits = top.list1_.Select(i => ((Building)ship.buildings_.ElementAt(i)).lastMonthProfit_).ToArray();
			// The list holds min(10, facility count) indices into buildings_, all of them
			// facilities, sorted by profit from high to low. Every facility left out earns no more
			// than the last one listed.
			Assert.Equal(Math.Min(10, facilities.Length), top.list1_.Length);
			Assert.Subset(facilities.ToHashSet(), top.list1_.ToHashSet());
			Assert.Equal(profits.OrderByDescending(p => p), profits);
			Assert.True(facilities.All(i => top.list1_.Contains(i) || ((Building)ship.buildings_.ElementAt(i)).lastMonthProfit_ <= profits.Last()));

			// A facility on the lowest deck, with the top deck shown: the jump opens its deck, and
			// FIRE there opens its information.
			int row = Array.FindIndex(top.list1_, i => ((Building)ship.buildings_.ElementAt(i)).mapchip_.deck_ == 0);
			MapChip chip = ((Building)ship.buildings_.ElementAt(top.list1_[row])).mapchip_;
			// Such a row and an open deck above 0 are both needed, or the deck change would show
			// nothing.
			Assert.True(row >= 0 && ship.GetOpenDeck() > 0);
			Choose(row);
			// Eight frames later, FIRE opens the information of the chosen facility's chip on the
			// deck it lies on.
			Run("wait 8", "key FIRE");
			Assert.Equal(0, ship.GetOpenDeck());
			Assert.Same(chip, Top().mapchip_);
			Run("soft 3");

			OpenFromMenu("リスト");
			Run("key FIRE");
			// Row 1's chip is read before choosing that row. The list closes, the game enters
			// STATE_CATCH, and eight frames later it is back in STATE_MAIN with the camera on the
			// chip's draw position plus 22 and 11.
			chip = ((Building)ship.buildings_.ElementAt(Top().list1_[1])).mapchip_;
			Run("key DOWN", "key FIRE");
			Assert.Same(apdat.frmGame_, FormManager.GetInstance().GetTopForm());
			Assert.Equal(GameForm.STATE_CATCH, apdat.frmGame_.state_);
			Run("wait 8");
			Assert.Equal(GameForm.STATE_MAIN, apdat.frmGame_.state_);
			AssertOnScreen(apdat, chip.drawX_ + 22, chip.drawY_ + 11);
			NewGame();
		}

		[Fact]
		public void SortMenuOrdersTheFacilitiesByEachKeyAndTheSameKeyAgainReverses()
		{
			AppData apdat = NewGame();
			Map ship = apdat.maps_[0];
			for(int i = 0; i < ship.buildings_.Size(); i++) {
				Building b = (Building)ship.buildings_.ElementAt(i);
				// The modulo spreads the values so each key has ties and profit has negatives: for
				// i = 0 to 4, attraction is 0, 3, 1, 4, 2 and profit is -3, 2, 0, -2, 3.
				b.attraction_ = i * 3 % 5;
				b.lastMonthProfit_ = i * 5 % 7 - 3;
				for(int n = 0; n < i % 4; n++) {
					b.visitorRecords_.AddElement(new int[] { 0, 100, 1 });
				}
			}
			OpenFromMenu("施設一覧");
			Run("key FIRE");
			SubForm list = Top();
			// List type 31 holds every facility, not just ten.
			Assert.Equal(31, list.type_);
			Assert.Equal(Enumerable.Range(0, ship.buildings_.Size()).Count(i => ((Building)ship.buildings_.ElementAt(i)).model_.Check(16384)), list.ary1_.Size());

			// The keys are in the sort menu's order: quality, appeal, charge, visit count and last
			// month's profit.
			Func<Building, int>[] keys = { b => b.GetQuality(), b => b.attraction_, b => b.GetCharge(), b => b.GetVisitorRecordNum(), b => b.lastMonthProfit_ };
			for(int k = 0; k < keys.Length; k++) {
				// soft 12 opens the sort menu, and k presses of DOWN reach the kth key.
				Run("soft 12");
				for(int i = 0; i < k; i++) {
					Run("key DOWN");
				}
				Run("key FIRE");
				int[] values = Enumerable.Range(0, list.ary1_.Size()).Select(i => keys[k]((Building)list.ary1_.ElementAt(i))).ToArray();
				// The first FIRE on a key sorts from high to low.
				Assert.Equal(values.OrderByDescending(v => v), values);
				// FIRE on the same key again reverses the order to low to high.
				Run("key FIRE");
				values = Enumerable.Range(0, list.ary1_.Size()).Select(i => keys[k]((Building)list.ary1_.ElementAt(i))).ToArray();
				Assert.Equal(values.OrderBy(v => v), values);
				Run("soft 3");
			}
			// After each round's soft 3, the facility list itself is still on top.
			Assert.Same(list, Top());
			NewGame();
		}

		// Keys the list's cursor down to row n and chooses it.
		private static void Choose(int n)
		{
			for(int i = 0; i < n; i++) {
				Run("key DOWN");
			}
			Run("key FIRE");
		}

		[Fact]
		public void AGuestChosenByCharacterIsFollowedAndShowsItsHistoryUntilTheCursorMoves()
		{
			AppData apdat = NewGame();
			Map ship = apdat.maps_[0];
			// Up to 3000 frames are allowed for a first customer to board.
			for(int i = 0; i < 300 && ship.humans_[Human.TYPE_CUSTOMER].Size() == 0; i++) {
				Run("wait 10");
			}
			Human guest = (Human)ship.humans_[Human.TYPE_CUSTOMER].ElementAt(0);
			// A name plus three numbers; it shows later in the guest's history with the 1,500
			// charge.
			guest.actionRecord_.AddElement(new object[] { "レストラン", new int[] { 16, 1500, 3 } });

			OpenFromMenu("リスト");
			Choose(1);
			SubForm group = Top();
			// The character list holds each customer's character index once, in ascending order,
			// taken from every human in the game.
			int[] charas = Enumerable.Range(0, apdat.allHumans_.Size()).Select(i => (Human)apdat.allHumans_.ElementAt(i))
				.Where(h => h.type_ == Human.TYPE_CUSTOMER).Select(h => h.characterIndex_).Distinct().OrderBy(c => c).ToArray();
			Assert.Equal(charas, group.list1_);
			// Choosing a character opens its lodging list, which holds only that character's
			// guests.
			Choose(Array.IndexOf(group.list1_, guest.characterIndex_));
			SubForm guests = Top();
			Assert.Equal(SubForm.TYPE_LODGING_LIST, guests.type_);
			Assert.All(Enumerable.Range(0, guests.ary1_.Size()), i => Assert.Equal(guest.characterIndex_, ((Human)guests.ary1_.ElementAt(i)).characterIndex_));
			Choose(Enumerable.Range(0, guests.ary1_.Size()).First(i => guests.ary1_.ElementAt(i) == guest));

			// The lists below close one a frame.
			Run("wait 1");
			GameForm game = apdat.frmGame_;
			Assert.Same(game, FormManager.GetInstance().GetTopForm());
			Assert.Same(guest, game.catchHuman_);
			Run("wait 20");
			Assert.Equal(GameForm.STATE_CATCH, game.state_);
			// The saved point is the guest's position, with y raised by its deck's height.
			AssertOnScreen(apdat, (int)guest.x_, (int)guest.y_ - ship.GetDeckHeight(guest.deck_));

			// FIRE then RIGHT opens the guest's form on the history page, which lists the
			// restaurant, a total and \1,500.
			Run("key FIRE", "key RIGHT");
			Assert.Same(guest, Top().human_);
			string shown = Run("wait 1", "screen");
			Assert.Contains(" レストラン", shown);
			Assert.Contains(" 合計", shown);
			Assert.Contains(" \\1,500", shown);
			// Moving the cursor with LEFT ends the follow: the state goes back to STATE_MAIN and
			// catchHuman_ is cleared.
			Run("soft 3", "key LEFT");
			Assert.Equal(GameForm.STATE_MAIN, game.state_);
			Assert.Null(game.catchHuman_);
			NewGame();
		}
	}
}
