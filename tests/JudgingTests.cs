/*
 * Checks judging and the dictionaries. A theatre finds its bonus and the dictionaries mark new
 * entries until seen. A judge's visits score by category and the total gives a rank. A dispatched
 * judge boards and leaves, and a new best rank brings prizes. Run is imported statically from
 * ShipScreenTests. Tests call DispatchJudgement, seed examLog_ directly with visits, then set
 * save_.ints[72] before the frame that brings up the ranking, and read each screen as FIRE steps
 * through. Every test ends with a quiet new game.
 */
using data;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;
using static tests.ShipScreenTests;

namespace tests
{
	public class JudgingTests
	{
		private static AppData Start()
		{
			Run("wait 1");
			return EventTests.QuietNewGame();
		}

		private static string Open(int type, params string[] commands)
		{
			AppData apdat = AppData.GetInstance();
			// The form is pushed on top of the game form before the commands run.
			FormManager.GetInstance().Push(apdat.frmGame_, new SubForm(type));
			return Run(commands);
		}

		[Fact]
		public void ATheatreWithBenchesAroundFindsTheMagicShowAndTheDictionariesMarkItNewUntilSeen()
		{
			AppData apdat = Start();
			Map ship = apdat.maps_[0];
			ship.Build(apdat.chipModels_[138], 2, 5, 5);
			// Building one theatre finds one bonus, marks item 12 found, and stores 1 for it in
			// bin 7 of the system save.
			Assert.Equal(1, ship.FindBonus().Size());
			Assert.Equal(ItemData.STATE_FINDED, apdat.itemData_[12].state_);
			Assert.Equal(1, apdat.sysSave_.bins[7][12]);

			string shown = Open(SubForm.TYPE_THEATER_DICTIONARY, "wait 1", "screen");
			Assert.Contains(" ラインダンス", shown);
			Assert.Contains(" 最初から設定", shown);
			shown = Run("key RIGHT", "screen");
			Assert.Contains(" マジックショー", shown);
			Assert.Contains(" 展望ベンチ", shown);
			Assert.Contains(" 2個", shown);
			Run("soft 3");
			// Closing the dictionary after the entry was shown turns that 1 into 2.
			Assert.Equal(2, apdat.sysSave_.bins[7][12]);

			BonusData bonus = apdat.bonusData_[3];
			shown = Open(SubForm.TYPE_DICTIONARY, "key RIGHT", "screen");
			Assert.Contains(" 2/2", shown);
			Assert.Contains(" シアター", shown);
			// Bonus 3 stays new until the dictionary is closed.
			Assert.True(bonus.new_);
			Run("soft 3");
			Assert.False(bonus.new_);
			EventTests.QuietNewGame();
		}

		[Fact]
		public void TheJudgesVisitsScoreUpToEachCategorysHighestAndTheTotalGivesTheRank()
		{
			AppData apdat = Start();
			// Character 11 is sent as the judge.
			apdat.DispatchJudgement(apdat.characters_[11]);
			Map ship = apdat.maps_[0];
			Building restaurant = (Building)ship.modelTable_[16].ElementAt(0);
			Building shop = (Building)ship.modelTable_[4].ElementAt(0);
			for(int i = 0; i < 10; i++) {
				// Each round logs a restaurant visit and then, with item_ set, a shop visit; the
				// two differ only in the fifth and sixth arguments.
				apdat.examLog_[0].Init(restaurant, null, 0, null, -1, false);
				apdat.examLog_[0].item_ = new int[]{ 0, 1 };
				apdat.examLog_[0].Init(shop, null, 0, null, 3, true);
			}
			// Quality 3 x (15 + 10) and price (50 - 15) + (50 - 5) a round stop at the highest
			// scores of the cuisine section, 600 and 400; its judge does not judge company.
			apdat.save_.ints[72] = apdat.save_.ints[1] + 1;
			string shown = Run("wait 1", "key FIRE", "screen");
			Assert.Contains(" ｸﾙｰｽﾞﾗﾝｷﾝｸﾞ 4月号", shown);
			Assert.Contains(" 600点", shown);
			Assert.Contains(" 400点", shown);
			Assert.Contains(" 800点", shown);
			Assert.Contains(" 審査の対象外でした", shown);
			shown = Run("key FIRE", "key FIRE", "screen");
			// 600 + 400 + 800 gives the total of 1800 and the top rank.
			Assert.Contains(" 1800", shown);
			Assert.Contains(" 伝説の豪華客船", shown);
			shown = Run("key FIRE", "wait 1", "screen");
			Assert.Contains(" 　特にショップが気に入りまし", shown);
			Assert.Contains(" 　カレーライスが印象に残って", shown);

			// The prize: 10 a point and the top rank's; the new best is kept with the scores.
			long money = apdat.save_.lngs[0];
			// 1800 points at 10 each is 18,000, so the top rank's own prize is 500,000, making
			// 518,000 in all.
			Assert.Contains(" 賞金\\518,000を獲得しました！", Run("key FIRE", "key FIRE", "wait 1", "screen"));
			Assert.Equal(money + 518000, apdat.save_.lngs[0]);
			// Section 1 keeps the best rank 10, the score 1800, its count and the four section
			// scores, the last being 0 for the unjudged one.
			Assert.Equal(10, apdat.greatestExamRank_[1]);
			Assert.Equal(1800, apdat.greatestExamScore_[1]);
			Assert.Equal(1, apdat.sectionCount_[1]);
			Assert.Equal(new int[]{ 600, 400, 800, 0 }, apdat.sectionLatestExam_[1]);
			Assert.Contains(" 料理部門で最高の評価を獲得し", Run("wait 1", "screen"));
			EventTests.QuietNewGame();
		}

		// Frames run until the test holds.
		private static void RunUntil(System.Func<bool> done)
		{
			for(int i = 0; i < 5000 && !done(); i++) {
				Run("wait 1");
			}
			Assert.True(done());
		}

		[Fact]
		public void TheJudgeSentBoardsWithTheNextGuestsAndLeavingBringsTheRanking()
		{
			AppData apdat = Start();
			string shown = Open(SubForm.TYPE_DISPATCH_SELECT, "key RIGHT", "screen");
			Assert.Contains(" 審査員の選択", shown);
			Assert.Contains(" ヒノモト島", shown);
			Assert.Contains(" 未審査", shown);
			Assert.Contains(" 審査員ゴローさんを審査に派遣", Run("key FIRE", "wait 1", "screen"));
			// The dispatch stores the judge's character, 11, in examChara_.
			Assert.Equal(11, apdat.examChara_);
			EventTests.CloseForms();
			java.util.Vector aboard = apdat.maps_[0].humans_[Human.TYPE_CUSTOMER];
			// The test waits for the judge to be the first customer aboard and in STATE_HOME.
			RunUntil(() => aboard.Size() > 0 && ((Human)aboard.ElementAt(0)).state_ == Human.STATE_HOME);
			Human judge = (Human)aboard.ElementAt(0);
			Assert.Equal(11, judge.characterIndex_);
			// A stay of 0 days sends the judge off, after which the ranking form replaces the game
			// form on top.
			judge.lodgingDaysMax_ = 0;
			RunUntil(() => FormManager.GetInstance().GetTopForm() != apdat.frmGame_);
			Assert.Contains(" ｸﾙｰｽﾞﾗﾝｷﾝｸﾞ", Run("wait 1", "screen"));
			EventTests.QuietNewGame();
		}

		[Fact]
		public void ANewBestRankWithMoreStarsRunsItsEventsAndGivesTheSidePrizesUpToIt()
		{
			AppData apdat = Start();
			apdat.DispatchJudgement(apdat.characters_[10]);
			Building restaurant = (Building)apdat.maps_[0].modelTable_[16].ElementAt(0);
			for(int i = 0; i < 5; i++) {
				apdat.examLog_[0].Init(restaurant, null, 0, null, 3, true);
			}
			// 5 x (45 + 35 + 60) = 700 is rank 5, two stars and a half: the comfort section's side
			// prize of rank 4 comes with it.
			apdat.save_.ints[72] = 4;
			Run("wait 1", "key FIRE", "key FIRE", "key FIRE", "key FIRE", "key FIRE");
			string shown = Run("key FIRE", "wait 1", "screen");
			// 700 points at 10 each is 7,000, so rank 5's own prize is 70,000.
			Assert.Contains(" 賞金\\77,000を獲得しました！", shown);
			Assert.Contains(" 快適さ部門の評価が二つ星にな", shown);
			Assert.Contains(" 副賞も獲得しました！", shown);
			Assert.Contains(" 副賞『客室』1個獲得", Run("key FIRE", "key FIRE", "key FIRE", "wait 1", "screen"));
			Assert.Equal(5, apdat.greatestExamRank_[0]);
			// With rank 5 in this section, GetTotalStar gives 2.
			Assert.Equal(2, apdat.GetTotalStar());

			// Over an old best of rank 4, whose side prize came with it, rank 5 gives none.
			EventTests.CloseForms();
			Run("wait 400");
			int rooms = apdat.haveChipModels_[2];
			// The old best is set to rank 4 by hand.
			apdat.greatestExamRank_[0] = 4;
			apdat.DispatchJudgement(apdat.characters_[10]);
			for(int i = 0; i < 5; i++) {
				apdat.examLog_[0].Init(restaurant, null, 0, null, 3, true);
			}
			apdat.save_.ints[72] = 4;
			Run("wait 1", "key FIRE", "key FIRE", "key FIRE", "key FIRE", "key FIRE");
			shown = Run("key FIRE", "wait 1", "screen");
			Assert.Contains(" 賞金\\77,000を獲得しました！", shown);
			// No side prize is shown, and after the screens the owned count of model 2 is
			// unchanged.
			Assert.DoesNotContain("副賞", shown);
			EventTests.CloseForms();
			Run("wait 400");
			Assert.Equal(rooms, apdat.haveChipModels_[2]);
			EventTests.QuietNewGame();
		}
	}
}
