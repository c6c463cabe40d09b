/*
 * Drives one shared host through new-game checks: the ship screen's money, port and sprites, the
 * day and month roll-over, the cursor's speed ramp and clamping, and the main menu opening and
 * closing. Run is reused by the other test classes. Because it clears the shared buffer first,
 * each call returns only its own commands' output.
 */
using System.IO;
using form;
using game;
using kairo.unity;
using kairo.unity.ui;
using main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	/// <summary>
	/// All tests share one AppData singleton and one host, which is why parallel test runs are
	/// turned off for the assembly.
	/// </summary>
	public class ShipScreenTests
	{
		// The program has one start; every test drives the same host.
		private static readonly StringWriter output_ = new StringWriter();
		private static readonly Host host_ = NewHost(output_);

		// A new game asks for the start country first; back declines, and the first open country
		// stays the home port.
		internal static Host NewHost(TextWriter output)
		{
			Host host = new Host(output);
			host.Command("soft 3");
			return host;
		}

		static ShipScreenTests()
		{
			// The start event's talk is closed.
			host_.Command("wait 1");
			EventTests.CloseForms();
		}

		internal static string Run(params string[] commands)
		{
			output_.GetStringBuilder().Clear();
			foreach(string c in commands) { host_.Command(c); }
			return output_.ToString();
		}

		[Fact]
		public void NewGameShowsTheShipScreenAndTheClockRollsOverToTheNextDay()
		{
			EventTests.QuietNewGame();
			string shown = Run("wait 1", "screen", "sprites");
			Assert.Contains(" \\5,000,000", shown);
			Assert.Contains(" サクラ国", shown);
			Assert.Contains("game 100 0 ", shown);
			Assert.Contains("game 137 0 ", shown);

			int[] ints = AppData.GetInstance().save_.ints;
			ints[2] = 29;
			// 86340 seconds is one minute before midnight on day 29. A single frame takes it to 0,
			// rolls the day to 0 and moves the month up by one, wrapping 11 to 0.
			ints[3] = 24 * 3600 - 60;
			int month = ints[1];
			Run("wait 1");
			Assert.Equal(0, ints[3]);
			Assert.Equal(0, ints[2]);
			Assert.Equal((month + 1) % 12, ints[1]);
			ints[3] = 12 * 3600;
			// From noon, 1440 frames pass midnight once, so the day goes from 0 to 1.
			Run("wait 1440");
			Assert.Equal(1, ints[2]);
		}

		[Fact]
		public void CursorSpeedRampsAndStaysInTheViewRectangle()
		{
			AppData apdat = AppData.GetInstance();
			GameForm game = apdat.frmGame_;
			Map ship = apdat.maps_[0];
			Run("wait 1");
			game.SetCursor(ship.viewX_, ship.viewY_ + 100);
			int x = apdat.save_.ints[4];
			Run("key RIGHT 4");
			Assert.Equal(x + 4 * 3, apdat.save_.ints[4]);
			Run("key RIGHT 21");
			// A new press restarts the ramp: 4 frames at 3, then 17 at 6. Together with the first
			// press that gives 12 + 12 + 102 = 126 past the start.
			Assert.Equal(x + 12 + 4 * 3 + 17 * 6, apdat.save_.ints[4]);

			// Diagonals move 2:1.
			int y = apdat.save_.ints[5];
			x = apdat.save_.ints[4];
			Canvas.GetInstance().SetKeyState(KAIROKeyPad.KEY_RIGHT | KAIROKeyPad.KEY_UP);
			Assert.True(game.MoveCursor());
			Assert.Equal(x + 4, apdat.save_.ints[4]);
			Assert.Equal(y - 2, apdat.save_.ints[5]);

			Run("key RIGHT 200", "key UP 200");
			// After 200 frames in each direction, the cursor is held 6 short of the view's right
			// edge and at its top. The camera is held so that its right edge meets the view's.
			Assert.Equal(ship.viewX_ + ship.viewW_ - 6, apdat.save_.ints[4]);
			Assert.Equal(ship.viewY_, apdat.save_.ints[5]);
			Assert.Equal(ship.viewX_ + ship.viewW_ - game.GetGameWidth(), game.camX_);
			Assert.Equal(ship.viewY_, game.camY_);
		}

		[Fact]
		public void MainMenuOpensFromTheShipScreenAndBackClosesIt()
		{
			Assert.Contains(" メニュー", Run("soft 1", "screen"));
			Assert.IsType<SubForm>(FormManager.GetInstance().GetTopForm());
			Assert.DoesNotContain(" メニュー", Run("soft 3", "screen"));
			Assert.Same(AppData.GetInstance().frmGame_, FormManager.GetInstance().GetTopForm());
		}
	}
}
