/*
 * Runs the game loop frame by frame to check excursions at a port of call: guests going ashore to
 * the second map, coming back, and the result screen that charges their fares as the ship leaves.
 * RunUntil advances single frames until a condition holds and fails if it never does. The second
 * test skips the voyage: it builds its own guests with Guest and sets save values directly so that
 * the result screen opens on the next frame.
 */
using form;
using game;
using java.util;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class ExcursionTests
	{
		private static string Run(params string[] commands)
		{
			return ShipScreenTests.Run(commands);
		}

		private static SubForm Top()
		{
			return FormManager.GetInstance().GetTopForm() as SubForm;
		}

		// Runs frames until the test holds, at most n.
		private static void RunUntil(System.Func<bool> test, int n)
		{
			// The condition is checked before each frame, so a condition that already holds runs
			// no frames.
			for(int i = 0; i < n && !test(); i++) {
				Run("wait 1");
			}
			Assert.True(test());
		}

		[Fact]
		public void AtAPortOfCallGuestsGoAshoreOnTheTourAndTheResultAddsTheirFaresAtDeparture()
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			// cruisePlan_[1] is set to 1, then up to 3000 frames are allowed for save_.ints[45] to
			// reach 0.
			apdat.cruisePlan_[1] = 1;
			RunUntil(() => apdat.save_.ints[45] == 0, 3000);
			Vector guests = apdat.maps_[0].humans_[Human.TYPE_CUSTOMER];
			Human guest = (Human)guests.ElementAt(0);
			// This guest stays aboard and has the fare.
			guest.lodgingDaysMax_ = 10;
			guest.money_ = 100000;
			RunUntil(() => guest.excursion_ != null, 1000);
			// Going ashore sets save_.ints[42] to 1 and the guest's charge to 2000.
			Assert.Equal(1, apdat.save_.ints[42]);
			Assert.Equal(2000, guest.excursionParam_[Human.EXCURPARAM_CHARGE]);
			RunUntil(() => guest.state_ == Human.STATE_EXCURSION_EXEC, 1000);
			// While ashore, the guest belongs to the second map and is hidden.
			Assert.Same(apdat.maps_[1], guest.map_);
			Assert.False(guest.Visible());

			// Back aboard, the gauge's rise shows at the bottom right.
			RunUntil(() => guest.excursion_ == null, 1000);
			// The pattern looks for a screen line at x 234 with a y in the 300s.
			Assert.Matches(@"\n234 3\d\d \d+\r?\n", Run("screen"));
			RunUntil(() => Top() != null, 1000);
			Assert.Same(apdat.maps_[0], guest.map_);
			Assert.True(apdat.countryData_[1].excursionGauge_ > 0);
			SubForm result = Top();
			Assert.Equal(SubForm.TYPE_EXCURSION_RESULT, result.type_);
			bool listed = false;
			// The result form's ary1_ must list this guest.
			for(int i = 0; i < result.ary1_.Size(); i++) {
				listed |= result.ary1_.ElementAt(i) == guest;
			}
			Assert.True(listed);
			long money = apdat.save_.lngs[0];
			// Events brought home wait for FIRE; the walk ends, FIRE closes the screen and the ship
			// casts off.
			for(int i = 0; i < 100 && apdat.save_.ints[45] == 4; i++) {
				Run("wait 40", "key FIRE");
			}
			// The guest pays the 2000 fare. The takings check expects every listed guest to have
			// paid the same 2000.
			Assert.Equal(100000 - 2000, guest.money_);
			Assert.Equal(money + 2000 * result.ary1_.Size(), apdat.save_.lngs[0]);
			// Casting off leaves ints[45] at 5 and clears the guest's excursion parameters.
			Assert.Equal(5, apdat.save_.ints[45]);
			Assert.Null(guest.excursionParam_);
			EventTests.CloseForms();
		}

		private static Human Guest(int chara, int money, int charge, int affinity)
		{
			// Makes a customer on the ship with a fixed excursion state. excursionParam_ holds 10,
			// the charge and the affinity, and excursionResult_ holds a fixed result. The customer
			// is added to both ship lists so that the result screen finds it.
			Map ship = AppData.GetInstance().maps_[0];
			Human h = new Human(ship, Human.TYPE_CUSTOMER, chara);
			h.money_ = money;
			h.excursionParam_ = new int[]{ 10, charge, affinity };
			h.excursionResult_ = new int[]{ 0, -1, 1, 0 };
			ship.allHumans_.AddElement(h);
			ship.humans_[Human.TYPE_CUSTOMER].AddElement(h);
			return h;
		}

		[Fact]
		public void FareIsRaisedByAffinityNeverBelowTheDesksChargeAndTakesAllOfAShortPurse()
		{
			Run("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			Human fond = Guest(1, 10000, 2000, 10);
			Human cheap = Guest(2, 10000, 100, 0);
			Human poor = Guest(4, 500, 2000, 0);
			long money = apdat.save_.lngs[0];
			// With ints[45] at 4 and ints[43] at 1000, the next frame opens the excursion result
			// without any voyage.
			apdat.save_.ints[45] = 4;
			apdat.save_.ints[43] = 1000;
			Run("wait 1");
			Assert.Equal(SubForm.TYPE_EXCURSION_RESULT, Top().type_);
			// Affinity 10 raises the 2000 charge to the 2,200 shown.
			Assert.Contains(" \\2,200", Run("wait 70", "screen"));
			Run("wait 100", "key FIRE");
			Assert.Equal(10000 - 2200, fond.money_);
			// A charge of 100 still yields a fare of 2000.
			Assert.Equal(10000 - 2000, cheap.money_);
			// The poor guest's 500 is taken in full, yet the takings count 2000 for it: 2200 +
			// 2000 + 2000.
			Assert.Equal(0, poor.money_);
			Assert.Equal(money + 2200 + 2000 + 2000, apdat.save_.lngs[0]);
			// Event 126 is marked, and the first building of model 143 gets a visitor record.
			Assert.True(apdat.CheckAlreadyEvent(126));
			Assert.True(((Building)apdat.maps_[0].modelTable_[143].FirstElement()).visitorRecords_.Size() > 0);
			EventTests.CloseForms();
		}
	}
}
