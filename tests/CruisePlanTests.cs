using System.IO;
using System.Linq;
using data;
using form;
using kairo.unity;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class CruisePlanTests
	{
		private static string Run(params string[] commands)
		{
			return ShipScreenTests.Run(commands);
		}

		// A new game with the plan given, the plan change screen open on slot select.
		private static SubForm Change(int[] plan, int select)
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			apdat.cruisePlan_ = plan;
			SubForm s = new SubForm(SubForm.TYPE_CRUISE_PLAN_CHANGE);
			s.select_ = select;
			FormManager.GetInstance().Push(apdat.frmGame_, s);
			return s;
		}

		// The country select answers result for the slot under the cursor.
		private static void Choose(SubForm s, int select, int result)
		{
			s.select_ = select;
			s.dialog_ = new SubForm(SubForm.TYPE_CRUISE_COUNTRY_SELECT);
			s.dialog_.result_ = result;
			Run("wait 1");
		}

		// Opens the main menu and moves its cursor to the entry.
		private static void Menu(string label)
		{
			Run("soft 1");
			for(int i = 0; i < 12; i++) {
				string[] lines = Run("screen").Split('\n');
				string y = lines.First(l => l.EndsWith(" " + label)).Split(' ')[1];
				if(lines.Any(l => l.EndsWith(" " + y + " ▶"))) {
					return;
				}
				Run("key DOWN");
			}
		}

		// The texts drawn on the row of the label's line.
		private static string[] Row(string shown, string label)
		{
			string[][] lines = shown.Split('\n').Select(l => l.Split(' ', 3)).Where(l => l.Length == 3).ToArray();
			string y = lines.First(l => l[2] == label)[1];
			return lines.Where(l => l[1] == y).Select(l => l[2]).ToArray();
		}

		[Fact]
		public void NewGameAsksTheStartCountryAndAPlanConfirmedSailsToItsDestination()
		{
			Run("wait 1");
			StringWriter output = new StringWriter();
			Host host = new Host(output);
			host.Command("key RIGHT");
			host.Command("key FIRE");
			host.Command("screen");
			Assert.Contains(" ヒノモト島からヒノモト島長さ", output.ToString());
			AppData apdat = AppData.GetInstance();
			Assert.Equal(1, apdat.GetStartPort());
			Assert.Equal(3, apdat.save_.ints[8]);
			// The start event follows once the ship screen runs.
			Run("wait 1");
			EventTests.CloseForms();
			Run("wait 1");
			EventTests.CloseForms();
			Menu("クルーズプラン");
			Assert.Contains("ヒノモト島", Row(Run("key FIRE", "screen"), "出発"));
			Run("soft 3", "soft 3");

			// Slot 1 gets the first open country; its explanation shows once the select closes.
			Menu("プラン変更");
			Run("key FIRE", "key RIGHT", "key FIRE", "key FIRE");
			Assert.Contains(" 次に行き先の国を決めましょう", Run("screen"));
			Run("key FIRE", "soft 9", "key FIRE");
			Assert.Equal(new[]{ 1, 0 }, apdat.cruisePlan_);
			Assert.Equal(3, apdat.save_.ints[SubForm.TYPE_OPEN_COUNTRY_SELECT]);
			Assert.True(apdat.CheckAlreadyEvent(221));
			EventTests.CloseForms();
			apdat.save_.ints[45] = 5;
			// At sea the bottom bar shows the next port.
			string sailing = Run("wait 101", "screen");
			Assert.Equal(0, apdat.save_.ints[45]);
			Assert.Contains(" サクラ国", sailing);
			Assert.DoesNotContain(" ヒノモト島", sailing);

			// From a country no missing character comes from, the ride character stays.
			apdat = EventTests.QuietNewGame();
			apdat.characters_[3].hometown_ = 0;
			FormManager.GetInstance().Push(apdat.frmGame_, new SubForm(SubForm.TYPE_START_COUNTRY_SELECT));
			Assert.Contains(" ヒノモト島からサクラ国王さ", Run("wait 1", "key RIGHT", "key FIRE", "screen"));
			Assert.Equal(0, apdat.save_.ints[8]);
			EventTests.QuietNewGame();
			Menu("建設");
			Run("soft 3");
		}

		[Fact]
		public void CountryListShowsTheOpenCountriesAndOpeningOneShowsItsRelations()
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			Menu("国一覧");
			string shown = Run("key FIRE", "screen");
			Assert.Contains(" ヒノモト島", shown);
			Assert.DoesNotContain(" ウェスタリア", shown);
			Assert.Contains(" 知り合い 2人", Run("key DOWN", "key FIRE", "screen"));
			Run("soft 3");

			Menu("国交を開く");
			Assert.Contains(" 決定ｷｰでこの国と国交を開く", Run("key FIRE", "key RIGHT", "screen"));
			Run("key FIRE");
			Assert.Equal(CountryData.STATE_OPEN, apdat.countryData_[3].state_);
			SubForm relations = (SubForm)FormManager.GetInstance().GetTopForm();
			Assert.Equal(SubForm.TYPE_DIPLOMATIC_RELATIONS, relations.type_);
			Assert.Equal(3, relations.arg1_);
			FormManager.GetInstance().Pop(relations);

			// With no country on good terms with the home port there is none to open.
			apdat.countryData_[0].diplomaticRelations_ = new int[5];
			Menu("国交を開く");
			Assert.Contains(" 国交を開ける国がありません", Run("key FIRE", "screen"));
			Run("soft 3");
			Assert.Same(apdat.frmGame_, FormManager.GetInstance().GetTopForm());
			Menu("建設");
			Run("soft 3");
		}

		[Fact]
		public void PlanChangeSwapsACountryChosenTwiceClearsASlotAndRefusesAnIncompletePlan()
		{
			int[] plan = { -1, -1, -1 };
			SubForm s = Change(plan, 0);
			Assert.Contains(" ｽﾀｰﾄ地点が設定されていません", Run("soft 9", "screen"));
			Run("soft 3");
			Choose(s, 0, 0);
			Assert.Contains(" 観光先は最低１つ必要です", Run("soft 9", "screen"));
			Run("soft 3");

			Choose(s, 1, 1);
			Assert.Equal(new[]{ 0, 1, -1 }, plan);
			// The start country put in slot 2 leaves slot 0 with slot 2's old value.
			Choose(s, 2, 0);
			Assert.Equal(new[]{ -1, 1, 0 }, plan);
			Choose(s, 0, 1);
			Assert.Equal(new[]{ 1, -1, 0 }, plan);
			// Back from the select, or "none" chosen, keeps or clears only that slot.
			Choose(s, 0, -99);
			Assert.Equal(new[]{ 1, -1, 0 }, plan);
			Choose(s, 0, -1);
			Assert.Equal(new[]{ -1, -1, 0 }, plan);
			Choose(s, 0, 1);
			s.select_ = 2;
			Run("soft 13");
			Assert.Equal(new[]{ 1, -1, -1 }, plan);
			Assert.Contains(" クルーズプラン変更", Run("key RIGHT", "screen"));
			Assert.Equal(0, s.select_);
			FormManager.GetInstance().Pop(s);
		}
	}
}
