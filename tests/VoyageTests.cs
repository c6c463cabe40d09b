/*
 * Drives port calls, gangway boarding and single guest visits on a new game's ship through a
 * shared host, then checks guest and money state. RunTo steps frames until save slot 45 reaches
 * the wanted value, and after every frame it checks that customers never outnumber cabins.
 * NewGuest builds a customer by hand and registers it in the ship's lists, the global list and its
 * cabin. Tick then advances maps and effects directly, without the host's frame, so visit steps
 * can be counted exactly.
 */
using System;
using System.IO;
using data;
using game;
using java.util;
using kairo.unity;
using main;
using Xunit;

namespace tests
{
	public class VoyageTests
	{
		private static readonly Host host_ = ShipScreenTests.NewHost(new StringWriter());

		// Runs frames until the port state is reached, checking that the ship never holds more
		// guests than cabins.
		private static void RunTo(int state)
		{
			AppData apdat = AppData.GetInstance();
			// The 5000-frame cap stops a state that never comes from hanging the run; the final
			// assertion then fails instead.
			for(int i = 0; i < 5000 && apdat.save_.ints[45] != state; i++) {
				host_.Command("wait 1");
				Assert.True(apdat.maps_[0].humans_[Human.TYPE_CUSTOMER].Size() <= apdat.maps_[0].modelTypeTable_[ChipModel.TYPE_ROOM].Size());
			}
			Assert.Equal(state, apdat.save_.ints[45]);
		}

		[Fact]
		public void APortCallLandsGuestsWhoseStayIsOverAndBoardsNewOnesIntoCabins()
		{
			host_.Command("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			Map ship = apdat.maps_[0];
			Vector rooms = ship.modelTypeTable_[ChipModel.TYPE_ROOM];
			apdat.cruisePlan_[1] = 1;
			RunTo(0);
			Assert.Equal(1, apdat.GetNextPort());
			Vector guests = ship.humans_[Human.TYPE_CUSTOMER];
			// After the first boarding, every cabin is filled.
			Assert.Equal(rooms.Size(), guests.Size());
			int[] stays = new int[apdat.characters_.Length];
			for(int i = 0; i < guests.Size(); i++) {
				Human guest = (Human)guests.ElementAt(i);
				stays[guest.characterIndex_]++;
				Assert.Equal(ChipModel.TYPE_ROOM, guest.home_.model_.type_);
				Assert.Same(guest, guest.home_.humans_.ElementAt(0));
				// A long stay keeps every guest but one aboard through the next port call.
				guest.lodgingDaysMax_ = 99;
				// Without the fare nobody goes on the port's excursion.
				guest.money_ = 0;
			}
			// Each guest who came aboard is a stay of its character.
			Assert.Equal(stays, Array.ConvertAll(apdat.characters_, c => c.lodgingCount_));
			Human leaving = (Human)guests.ElementAt(0);
			// Only this guest's stay is over, so only this guest should land at the port.
			leaving.lodgingDaysMax_ = 0;

			RunTo(1);
			Assert.Equal(1, apdat.save_.ints[42]);
			RunTo(0);
			// The landed guest is on neither the ship nor the port map, yet all cabins are full
			// again. So a new guest boarded into the freed room, and each room's guest points back
			// to it.
			Assert.Null(apdat.SearchHumanId(ship, leaving.id_));
			Assert.Null(apdat.SearchHumanId(apdat.maps_[1], leaving.id_));
			Assert.Equal(rooms.Size(), guests.Size());
			for(int i = 0; i < rooms.Size(); i++) {
				Building room = (Building)rooms.ElementAt(i);
				Assert.Equal(1, room.humans_.Size());
				Assert.Same(room, ((Human)room.humans_.ElementAt(0)).home_);
			}
			// After the call, the next port is the start port again.
			Assert.Equal(apdat.GetStartPort(), apdat.GetNextPort());
		}

		[Fact]
		public void EightQueuedAtTheGangwayFindTheBoardingPlanWhoseSuccessSpeedsBoardingThenSixteenTalk()
		{
			host_.Command("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			Map ship = apdat.maps_[0];
			// Cabins on every free 2x2 place of the ship.
			for(int d = 0; d < ship.deck_.Length; d++) {
				MapChip[][] chips = ship.deck_[d].mapchips_;
				for(int yi = 1; yi < chips.Length; yi++) {
					for(int xi = 1; xi < chips[yi].Length; xi++) {
						// Each cell with its upper, left and upper-left neighbours forms a 2x2
						// block. Starting both indices at 1 keeps those neighbours inside the
						// arrays, and the cabin is built at the block's lower-right cell.
						MapChip[] cells = { chips[yi][xi], chips[yi - 1][xi], chips[yi][xi - 1], chips[yi - 1][xi - 1] };
						if(Array.TrueForAll(cells, c => c != null && !c.IsEmptyChip() && c.GetBuilding() == null)) { ship.Build(apdat.chipModels_[2], d, xi, yi); }
					}
				}
			}
			apdat.save_.ints[6] |= 4;
			// Waits up to 3000 frames for event 236 to have run.
			for(int i = 0; i < 3000 && !apdat.CheckAlreadyEvent(236); i++) { host_.Command("wait 1"); }
			// The talk pushed while the bottom bar draws shows from the next frame.
			string shown = ShipScreenTests.Run("screen", "wait 1", "screen");
			Assert.Contains("乗船  8人待ち", shown);
			Assert.Contains(" 乗船を待つお客さまが増えてき", shown);
			host_.Command("key FIRE");
			InvestData plan = apdat.investData_[4];
			Assert.Equal(InvestData.STATE_FINDED, plan.state_);

			// A failure finds it again; success raises the boarding speed.
			plan.state_ = InvestData.STATE_DONE;
			// Setting the plan to done first shows that the failure script sets it back to found.
			apdat.ExecuteScript(plan.failureScript_);
			// Its find waits behind the popups.
			host_.Command("key FIRE");
			host_.Command("wait 200");
			Assert.Equal(InvestData.STATE_FINDED, plan.state_);
			apdat.ExecuteScript(plan.successScript_);
			host_.Command("key FIRE");
			// The success script sets save slot 80 to 1.
			Assert.Equal(1, apdat.save_.ints[80]);
			for(int i = 0; i < 3000 && !apdat.CheckAlreadyEvent(239); i++) { host_.Command("wait 1"); }
			Assert.Contains(" 乗船口を広げても", ShipScreenTests.Run("wait 1", "screen"));
			EventTests.CloseForms();
			EventTests.QuietNewGame();
		}

		// A found customer staying in the first cabin of a new game's ship, set on visiting the
		// model (its wait score far ahead).
		private static Human NewGuest(int model)
		{
			host_.Command("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			Map ship = apdat.maps_[0];
			Human guest = new Human(ship, Human.TYPE_CUSTOMER, 1);
			ship.allHumans_.AddElement(guest);
			ship.humans_[Human.TYPE_CUSTOMER].AddElement(guest);
			apdat.allHumans_.AddElement(guest);
			guest.home_ = (Building)ship.modelTypeTable_[ChipModel.TYPE_ROOM].ElementAt(0);
			guest.home_.humans_.AddElement(guest);
			guest.estimationMax_ = 100;
			// A wait score of 1000 on the model's slot in visitModelTable_ makes that model the
			// guest's pick.
			guest.visitWait_[Array.IndexOf(apdat.visitModelTable_, model)] = 1000;
			guest.ReturnHome();
			// visitTime_ of 1 is the visit's first step, so callers count their ticks from there.
			for(int i = 0; i < 2000 && guest.visitTime_ != 1; i++) { Tick(1); }
			Assert.Equal(model, guest.visit_.model_.id_);
			return guest;
		}

		private static void Tick(int n)
		{
			// Each tick calls UpdateMaps and then UpdateEffect, with no drawing or input.
			for(int i = 0; i < n; i++) {
				AppData.GetInstance().UpdateMaps();
				AppData.GetInstance().UpdateEffect();
			}
		}

		[Fact]
		public void AVisitChargesAtItsChargeStepPaysSatisfactionAndEndsAfterItsEndStep()
		{
			AppData apdat = AppData.GetInstance();
			Human guest = NewGuest(6);
			Building bench = guest.visit_;
			bench.model_.extraCharge_ = 500;
			long money = apdat.save_.lngs[0];
			int guestMoney = guest.money_;
			// Use time 100: the charge on step 80, satisfaction on step 30, the end after step 100.
			Tick(79);
			Assert.Equal(money, apdat.save_.lngs[0]);
			Tick(1);
			// Ticks 1 to 79 leave lngs[0] alone. The 80th moves 500 from the guest to lngs[0],
			// sets satisfaction to the bench's quality and adds an effect whose fields 0 and 8 are
			// 0 and 500.
			Assert.Equal(money + 500, apdat.save_.lngs[0]);
			Assert.Equal(guestMoney - 500, guest.money_);
			Assert.Equal(bench.GetQuality(), guest.satisfaction_);
			int[] effect = (int[])apdat.effect_.ElementAt(apdat.effect_.Size() - 1);
			Assert.Equal(new int[]{ 0, 500 }, new int[]{ effect[0], effect[8] });
			Tick(20);
			Assert.Same(bench, guest.visit_);
			// Still visiting after tick 100, the guest leaves on tick 101, which empties the
			// bench.
			Tick(1);
			Assert.Null(guest.visit_);
			Assert.Equal(0, bench.humans_.Size());
			// The money effect goes after its 30 frames.
			Tick(7);
			// The effect made on tick 80 is still there 28 ticks later and gone after the 29th.
			Assert.Equal(1, apdat.effect_.Size());
			Tick(1);
			Assert.Equal(0, apdat.effect_.Size());
			// The charge is reset because the model object is shared with later tests.
			bench.model_.extraCharge_ = 0;
		}

		[Fact]
		public void ARestaurantGuestOrdersAFoodThenSomethingElseAndIsServedBoth()
		{
			AppData apdat = AppData.GetInstance();
			Human guest = NewGuest(16);
			long money = apdat.save_.lngs[0] + guest.visit_.GetCharge();
			Vector orders = new Vector();
			for(int i = 0; i < 2000 && guest.visit_ != null; i++) {
				Tick(1);
				// An order is recorded only when it differs from the last recorded one, so an
				// order held over many ticks counts once.
				if(guest.order_ != -1 && (orders.Size() == 0 || (int)orders.ElementAt(orders.Size() - 1) != guest.order_)) { orders.AddElement(guest.order_); }
			}
			Assert.Null(guest.visit_);
			Assert.Equal(2, orders.Size());
			Assert.Equal(4, apdat.itemData_[(int)orders.ElementAt(0)].category_);
			Assert.NotEqual(4, apdat.itemData_[(int)orders.ElementAt(1)].category_);
			// The final money equals the start plus the visit's charge, so serving both orders
			// adds nothing else to lngs[0].
			Assert.Equal(money, apdat.save_.lngs[0]);
		}
	}
}
