/*
 * Opens shop sub-forms over a quiet new game and checks buying, investing and inviting through the
 * shared ShipScreenTests host. Open pushes the sub-form of the given type. Days steps the day
 * counter one frame at a time, so plans that depend on days move on. Each test ends with a fresh
 * quiet game, so the money, stock and plan states it changed do not reach later tests.
 */
using data;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class ShopTests
	{
		private static string Run(params string[] commands)
		{
			return ShipScreenTests.Run(commands);
		}

		private static AppData Open(int type)
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			apdat.Push(new SubForm(type));
			return apdat;
		}

		// Days pass on the ship screen.
		private static void Days(int n)
		{
			for(int i = 0; i < n; i++) {
				// Each day is a raised day counter followed by one frame, so the ship screen acts
				// on it.
				AppData.GetInstance().save_.ints[2]++;
				Run("wait 1");
			}
		}

		[Fact]
		public void PurchaseRaisesThePriceTakesTheMoneyAndASoldOutItemLeavesTheList()
		{
			AppData apdat = Open(21);
			ItemData room = apdat.itemData_[4];
			room.saleNum_ = 2;
			Assert.Contains(" \\20,000", Run("key DOWN", "key DOWN", "screen"));
			string shown = Run("key FIRE", "screen");
			Assert.Equal(5000000 - 20000, apdat.save_.lngs[0]);
			// The first purchase at 20,000 raises the price by a tenth to 22,000. The second
			// brings the total spent to 42,000 and, with saleNum_ at 0, removes the 客室 row.
			Assert.Contains(" \\22,000", shown);
			Assert.Equal(1, apdat.haveChipModels_[2]);
			Assert.DoesNotContain(" 客室", Run("key FIRE", "screen"));
			Assert.Equal(5000000 - 42000, apdat.save_.lngs[0]);
			Assert.Equal(0, room.saleNum_);

			// With only 100 left, the next purchase is refused with a shortage message.
			apdat.save_.lngs[0] = 100;
			Assert.Contains(" お金が足りません", Run("key FIRE", "screen"));
			Run("key FIRE", "soft 3");
			Assert.Same(apdat.frmGame_, FormManager.GetInstance().GetTopForm());
			EventTests.QuietNewGame();
		}

		[Fact]
		public void PlanInvestedInFinishesAndEndsWithItsResultAndAFourthIsRefused()
		{
			AppData apdat = Open(26);
			InvestData plan = apdat.investData_[2];
			Run("key DOWN", "key DOWN");
			string shown = Run("key FIRE", "key FIRE", "screen");
			Assert.Contains(" 『新メニュー研究』計画へ", shown);
			Assert.Contains(" \\30,000を投資します", shown);
			Assert.Contains(" 研究を始めました", Run("key FIRE", "screen"));
			Assert.Equal(InvestData.STATE_INVEST, plan.state_);
			Assert.Equal(5000000 - 30000, apdat.save_.lngs[0]);
			Run("key FIRE", "soft 3");

			// Three days move the plan from invested to finished, and three more move it from
			// finished to done, showing either outcome's message.
			Days(3);
			Assert.Equal(InvestData.STATE_FINISH, plan.state_);
			Assert.Contains(" 研究が終わりました", Run("screen"));
			Run("key FIRE");
			Days(3);
			Assert.Equal(InvestData.STATE_DONE, plan.state_);
			Assert.Matches("新しいメニューができました！|うまくいきませんでした…", Run("screen"));
			Run("key FIRE");

			// Two invested plans and one finished plan count as three, so investing in plan 2 as a
			// fourth is refused.
			apdat.investData_[0].state_ = InvestData.STATE_INVEST;
			apdat.investData_[1].state_ = InvestData.STATE_FINISH;
			apdat.investData_[3].state_ = InvestData.STATE_INVEST;
			plan.state_ = InvestData.STATE_FINDED;
			apdat.Push(new SubForm(26));
			Assert.Contains(" すでに三つ投資しています", Run("key DOWN", "key DOWN", "key FIRE", "screen"));
			EventTests.QuietNewGame();
		}

		[Fact]
		public void InvitationAsksForAFreeGuestRoomAndInvestsOnceOneIsChosen()
		{
			AppData apdat = Open(26);
			apdat.investData_[3].state_ = InvestData.STATE_FINDED;
			Run("soft 3");
			apdat.Push(new SubForm(26));
			Assert.Contains(" ウェスタリア王を招待できそうです", Run("key UP", "key FIRE", "screen"));
			Run("key FIRE", "key FIRE", "wait 1");
			GameForm game = apdat.frmGame_;
			Assert.Equal(GameForm.STATE_GUIDE_ROOM, game.state_);
			Assert.Contains(" ウェスタリア王さんの泊まる客室を", Run("screen"));

			Building cabin = (Building)apdat.maps_[0].modelTable_[2].ElementAt(0);
			Run("soft 1", "soft 1");
			// The offsets put the cursor inside the cabin's drawn chip, so FIRE picks that room.
			game.SetCursor(cabin.mapchip_.drawX_ + 22, cabin.mapchip_.drawY_ + 11);
			Assert.Contains(" 招待状を送りました", Run("key FIRE", "screen"));
			Assert.Equal(3, cabin.inviteInvestId_);
			Assert.Equal(InvestData.STATE_INVEST, apdat.investData_[3].state_);
			Run("key FIRE", "soft 3");
			Assert.Same(game, FormManager.GetInstance().GetTopForm());

			// The room is kept from other guests; on success the king comes with it booked.
			Days(3);
			Run("key FIRE");
			Days(3);
			// Whether the invitation succeeded is read from the screen. Either way the cabin is
			// released from the invitation, and it holds the king only on success.
			bool success = Run("screen").Contains("乗船して");
			Assert.Equal(-1, cabin.inviteInvestId_);
			Assert.Equal(success ? 1 : 0, cabin.humans_.Size());
			if(success) {
				Human king = (Human)cabin.humans_.ElementAt(0);
				Assert.Equal(5, king.characterIndex_);
				Assert.Equal(3, king.inviteInvest_);
			}
			EventTests.QuietNewGame();
		}
	}
}
