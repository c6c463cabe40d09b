using System.IO;
using data;
using System.Reflection;
using form;
using kairo.unity;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class EventTests
	{
		private static readonly StringWriter output_ = new StringWriter();
		private static readonly Host host_ = ShipScreenTests.NewHost(output_);

		private static string Run(params string[] commands)
		{
			output_.GetStringBuilder().Clear();
			foreach(string c in commands) { host_.Command(c); }
			return output_.ToString();
		}

		/// <summary>
		/// Closes the forms over the ship screen, scripts resuming as they close.
		/// </summary>
		internal static void CloseForms()
		{
			FormManager formMan = FormManager.GetInstance();
			while(formMan.GetTopForm() != AppData.GetInstance().frmGame_) { formMan.Pop(formMan.GetTopForm()); }
		}

		/// <summary>
		/// A new game on the ship screen whose events with terms count as run, for tests of
		/// other things.
		/// </summary>
		internal static AppData QuietNewGame()
		{
			AppData apdat = NewGame();
			for(int i = 0; i < apdat.eventData_.Length; i++) {
				if(apdat.eventData_[i].termScript_.Length > 0) { apdat.save_.bins[1][i] = 1; }
			}
			return apdat;
		}

		// A new game from the tables (another test may have changed them), the start event's
		// talk left open.
		private static AppData NewGame()
		{
			CloseForms();
			AppData apdat = AppData.GetInstance();
			apdat.LoadTables(Path.Combine(System.AppContext.BaseDirectory, "res"));
			apdat.NewGame();
			// The main menu keeps its cursor; it goes back to the top entry (a host not yet made
			// has none).
			if(apdat.frmGame_ != null) {
				((SubForm)typeof(GameForm).GetField("menu_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(apdat.frmGame_)).select_ = 0;
			}
			return apdat;
		}

		// The start event closed and its popups gone.
		private static AppData Started()
		{
			AppData apdat = NewGame();
			Run("wait 1");
			CloseForms();
			Run("wait 200");
			return apdat;
		}

		private static object Top()
		{
			return FormManager.GetInstance().GetTopForm();
		}

		[Fact]
		public void StartEventTalksResumesAfterTheTalkAndHoldsItsLinesBehindThePopups()
		{
			AppData apdat = NewGame();
			Assert.Contains(" ようこそ、ひまわり号へ！", Run("wait 1", "screen"));
			Assert.True(apdat.CheckAlreadyEvent(1));
			Assert.Equal(0, apdat.itemData_[3].stock_);

			Assert.Contains(" 喜んでもらえる船に", Run("key FIRE", "screen"));
			Assert.Equal(2, apdat.itemData_[3].stock_);
			// The second grant waits behind the first one's popup.
			Assert.Equal(0, apdat.itemData_[9].stock_);
			Assert.Contains(" 『コーヒー』を2個入手", Run("key FIRE", "wait 85", "screen"));
			Assert.Equal(0, apdat.itemData_[9].stock_);
			Assert.Contains(" 『小説』を1個入手", Run("wait 10", "screen"));
			Assert.Equal(1, apdat.itemData_[9].stock_);

			// Its terms still hold, but it ran.
			Run("wait 200");
			Assert.Same(apdat.frmGame_, Top());
			QuietNewGame();
		}

		[Fact]
		public void DateEventRunsOnceAndItsDelayResumesOnTheNextDayAtItsHour()
		{
			AppData apdat = Started();
			apdat.save_.ints[1] = 5;
			Assert.Contains(" 夏がやってきました！", Run("wait 1", "screen"));
			string shown = Run("key FIRE", "screen");
			Assert.Contains(" 『大浴場』", shown);
			Assert.Contains(" が建てられるようになりました", shown);
			Run("key FIRE");
			Assert.Equal(1, apdat.chipModels_[3].state_);
			Assert.Equal(1, apdat.delayEvents_.Size());
			// Summer brings the theatre to the shop and the gangway's busy events (bit 4).
			Assert.Equal(ItemData.STATE_FINDED, apdat.itemData_[30].state_);
			Assert.Equal(4, apdat.save_.ints[6] & 4);

			int[] ints = apdat.save_.ints;
			ints[3] = 18 * 3600 - 120;
			Run("wait 2");
			ints[3] = 24 * 3600 - 60;
			Run("wait 2");
			Assert.Same(apdat.frmGame_, Top());
			ints[3] = 18 * 3600 - 60;
			Assert.Contains(" 夕方になりました。", Run("wait 1", "screen"));
			Assert.Equal(0, apdat.delayEvents_.Size());
			Run("key FIRE", "wait 5");
			Assert.Same(apdat.frmGame_, Top());
			QuietNewGame();
		}

		[Fact]
		public void MoneyEventShowsNewsAndPeopleMetThenItsFollowerOpensACountry()
		{
			AppData apdat = Started();
			apdat.save_.lngs[0] = 10000000;
			Assert.Contains(" ひまわり号の評判が", Run("wait 1", "screen"));
			string shown = Run("key FIRE", "screen");
			Assert.Contains(" 貴婦人", shown);
			Assert.Contains(" 学生", shown);
			Assert.Equal(1, apdat.characters_[8].state_);
			Assert.Contains(" ｸﾙｰｽﾞｴｸｽﾌﾟﾚｽ最新号", Run("key FIRE", "screen"));
			Run("key FIRE");

			apdat.save_.ints[2] = 9;
			Assert.Contains(" サウザン諸島への航路が開かれました！", Run("wait 1", "screen"));
			Assert.Equal(1, apdat.save_.ints[6] & 1);
			// Event 5 finds an item and a plan (held behind the item's popup), then waits 30 frames.
			Run("key FIRE");
			Assert.Equal(1, apdat.itemData_[10].state_);
			Assert.Equal(0, apdat.investData_[3].state_);
			Run("wait 28");
			Assert.IsType<SubForm>(Top());
			Assert.Contains(" 友好度 60", Run("wait 2", "screen"));
			Run("key FIRE");
			Assert.Equal(10000000 - 1000, apdat.save_.lngs[0]);
			Run("wait 100");
			Assert.Equal(1, apdat.investData_[3].state_);
			QuietNewGame();
		}

		[Fact]
		public void TermLinesCheckTheirRangeAndNegationAndStopAtTheFirstFailure()
		{
			AppData apdat = NewGame();
			apdat.save_.ints[0] = 0;
			Assert.False(apdat.CheckTermScript(new int[]{ 0, 3, 2, 5 }));
			Assert.True(apdat.CheckTermScript(new int[]{ 1, 3, 2, 5 }));
			apdat.save_.ints[0] = 4;
			Assert.True(apdat.CheckTermScript(new int[]{ 0, 3, 2, 5 }));
			Assert.False(apdat.CheckTermScript(new int[]{ 0, 3, 2, 4 }));
			Assert.True(apdat.CheckTermScript(new int[]{ 0, 3, 5 }));
			Assert.True(apdat.CheckTermScript(new int[]{ 1, 2, 100 }));
			apdat.ExecEvent(100);
			Assert.False(apdat.CheckTermScript(new int[]{ 1, 2, 100 }));
			Assert.True(apdat.CheckTermScript(new int[]{ 1, 0 }));
			Assert.False(apdat.CheckTermScript(new int[][]{ new int[]{ 0, 0 }, new int[]{ 1, 0 } }));
			Assert.True(apdat.CheckTermScript(new int[0][]));
			// A chance term passes at 100 percent and never at 0.
			Assert.True(apdat.CheckTermScript(new int[]{ 0, 35, 100 }));
			Assert.False(apdat.CheckTermScript(new int[]{ 0, 35, 0 }));
			// No visit in context fails even when negated.
			apdat.scriptArgVisitMoney_ = -1;
			Assert.False(apdat.CheckTermScript(new int[]{ 1, 32 }));
			QuietNewGame();
		}
	}
}
