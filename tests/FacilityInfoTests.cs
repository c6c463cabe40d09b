/*
 * Checks the facility information screens that FIRE opens on a building. These cover the page
 * count, items that raise charge, quality, affinity and appeal, the visitor history, and a
 * theatre's programme. Unlike the other files, this class keeps its own host, which writes into
 * output_ and is made on first use. Run clears that buffer first, so it returns only the output of
 * the commands given. Start makes a quiet new game and aims the cursor with Aim, which uses the
 * chip's draw position shifted by 22 and 11.
 */
using System.IO;
using data;
using form;
using game;
using kairo.unity;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class FacilityInfoTests
	{
		private static readonly StringWriter output_ = new StringWriter();
		private static Host host_;

		private static string Run(params string[] commands)
		{
			output_.GetStringBuilder().Clear();
			foreach(string c in commands) { host_.Command(c); }
			return output_.ToString();
		}

		// A new game with the cursor on a building of the model.
		private static Building Start(int modelId, int index)
		{
			// The host is made once and then kept for every test in the class.
			host_ = host_ ?? ShipScreenTests.NewHost(output_);
			AppData apdat = EventTests.QuietNewGame();
			// modelTable_ lists the buildings of each model id; index picks one of them.
			return Aim(apdat.maps_[0].modelTable_[modelId].ElementAt(index) as Building);
		}

		private static Building Aim(Building b)
		{
			AppData.GetInstance().frmGame_.SetCursor(b.mapchip_.drawX_ + 22, b.mapchip_.drawY_ + 11);
			return b;
		}

		[Fact]
		public void ItemUsedOnAShopRaisesItsChargeAndQualityAsTheUpgradeScreenShows()
		{
			Building shop = Start(4, 0);
			string shown = Run("key FIRE", "screen");
			// Page 1 of 3 shows the shop and its charge of 500.
			Assert.Contains(" 施設情報 1/3", shown);
			Assert.Contains(" ショップ", shown);
			Assert.Contains(" \\500", shown);
			Assert.Contains(" 相性によって品質と料金が更にｱｯﾌﾟ", Run("key RIGHT", "screen"));
			Assert.Contains(" 利用客の履歴", Run("key RIGHT", "screen"));

			ItemData plate = AppData.GetInstance().itemData_[37];
			Run("key RIGHT", "key FIRE");
			// Without any stock of item 37, using it is refused and nothing changes.
			Assert.Contains(" そのｱｲﾃﾑは持っていません", Run("key FIRE", "screen"));
			plate.stock_ = 1;
			// With one in stock the use goes ahead, and the screen is read 102 frames later.
			shown = Run("key FIRE", "key FIRE", "wait 102", "screen");
			Assert.Contains(" 施設の強化", shown);
			Assert.Contains(" \\700", shown);
			Assert.Contains(" 品質と料金がｱｯﾌﾟしました!!", shown);
			Assert.Equal(0, plate.stock_);
			// The charge goes from 500 to 700, the quality reads 13, and the stock is spent.
			Assert.Equal(700, shop.GetCharge());
			Assert.Equal(13, shop.GetQuality());

			shown = Run("key FIRE", "soft 3", "soft 3", "key FIRE", "screen");
			// The upgraded shop has a fourth page, reached with LEFT from the first page, which
			// names the item used.
			Assert.Contains(" 施設情報 1/4", shown);
			Assert.Contains(" \\700", shown);
			Assert.Contains(" 銀の食器", Run("key LEFT", "screen"));
			Run("soft 3");
		}

		[Fact]
		public void AnItemsPrizesRaiseTheAffinityAndAppealOfEveryBuildingOfTheModel()
		{
			// A cabin by the sea: its quality has the sea view's 5.
			Building cabin = Start(2, 5);
			// Appeal is read first so that the rise of 2 can be checked.
			int appeal = cabin.attraction_;
			AppData.GetInstance().itemData_[38].stock_ = 1;
			Run("key FIRE", "key FIRE", "key UP", "key FIRE", "wait 110", "key FIRE", "wait 60");
			Assert.Contains(" 男性", Run("screen"));
			Run("key FIRE", "wait 60", "key FIRE", "soft 3", "soft 3");
			// Item 38 gives this cabin east-male affinity 5, appeal +2 and quality 17.
			Assert.Equal(5, cabin.affinities_[AffinityData.ID_EAST_MALE]);
			Assert.Equal(appeal + 2, cabin.attraction_);
			Assert.Equal(17, cabin.GetQuality());
			// Once every screen is closed, the game form is back on top.
			Assert.Same(AppData.GetInstance().frmGame_, FormManager.GetInstance().GetTopForm());
		}

		[Fact]
		public void TheHistoryKeepsThisMonthAndTheLastWithTheBestSatisfactionAndCharge()
		{
			Building shop = Start(4, 0);
			int[] ints = AppData.GetInstance().save_.ints;
			// A bare guest of character 1 is enough for AddVisitorRecord.
			Human guest = new Human(AppData.GetInstance().maps_[0]);
			guest.characterIndex_ = 1;
			// Each increment of save_.ints[1] starts a new period, as the stored marker checked
			// below shows.
			shop.AddVisitorRecord(guest, 500, 30);
			ints[1]++;
			shop.AddVisitorRecord(guest, 800, -1);
			shop.AddVisitorRecord(guest, -1, 20);
			// Three visits over two periods give a count of 3; -1 stands for a charge or quality
			// left out.
			Assert.Equal(3, shop.GetVisitorRecordNum());
			ints[1]++;
			shop.AddVisitorRecord(guest, 300, 10);
			// Once the next period begins, the first period's visit is dropped, the count stays 3,
			// and the first stored entry is the previous period's marker, ints[1] - 1.
			Assert.Equal(3, shop.GetVisitorRecordNum());
			Assert.Equal(new int[]{ ints[1] - 1 }, (int[])shop.visitorRecords_.ElementAt(0));
			// The bests outlive dropped records: 30 came from the dropped visit, and 800 from a
			// visit whose quality was -1.
			Assert.Equal(30, shop.highestQuality_);
			Assert.Equal(800, shop.highestCharge_);
		}

		[Fact]
		public void PagesDependOnTheFacilityAndAnExclusiveProgrammeStaysInOneTheatre()
		{
			// Model 6 has a single information page with no page number, and that page shows
			// appeal.
			Start(6, 0);
			string shown = Run("key FIRE", "screen");
			Assert.Contains(" 施設情報", shown);
			Assert.DoesNotContain("施設情報 1/", shown);
			Assert.Contains(" 魅力", shown);
			Run("soft 3");

			AppData apdat = AppData.GetInstance();
			// Two model-138 theatres are built so that one programme can be tried on both.
			apdat.maps_[0].Build(apdat.chipModels_[138], 2, 4, 9);
			apdat.maps_[0].Build(apdat.chipModels_[138], 2, 7, 4);
			Building first = Aim(apdat.maps_[0].modelTable_[138].ElementAt(0) as Building);
			Assert.Contains(" 施設情報 1/4", Run("key FIRE", "screen"));
			Assert.Contains(" 未設定", Run("key RIGHT", "screen"));
			Assert.Contains(" 設定出来ます", Run("key FIRE", "key RIGHT", "screen"));
			Assert.Contains(" 現在の演目です", Run("key FIRE", "screen"));
			// Setting the programme on the first theatre stores 11 in specialSetting_.
			Assert.Equal(11, first.specialSetting_);

			Building second = Aim(apdat.maps_[0].modelTable_[138].ElementAt(1) as Building);
			Run("soft 3", "soft 3");
			// The same programme is refused on the second theatre, whose setting stays -1.
			shown = Run("key FIRE", "key RIGHT", "key FIRE", "key RIGHT", "key FIRE", "screen");
			Assert.Contains(" 他のｼｱﾀｰで設定済み", shown);
			Assert.Equal(-1, second.specialSetting_);
			Run("soft 3", "soft 3");
			// A new game removes the theatres built here before the next test.
			EventTests.QuietNewGame();
		}
	}
}
