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
		private static readonly Host host_ = new Host(new StringWriter());

		// Runs frames until the port state is reached, checking that the ship never holds more
		// guests than cabins.
		private static void RunTo(int state)
		{
			AppData apdat = AppData.GetInstance();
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
			Assert.Equal(rooms.Size(), guests.Size());
			for(int i = 0; i < guests.Size(); i++) {
				Human guest = (Human)guests.ElementAt(i);
				Assert.Equal(Human.STATE_HOME, guest.state_);
				Assert.Equal(ChipModel.TYPE_ROOM, guest.home_.model_.type_);
				Assert.Same(guest, guest.home_.humans_.ElementAt(0));
				guest.lodgingDaysMax_ = 99;
			}
			Human leaving = (Human)guests.ElementAt(0);
			leaving.lodgingDaysMax_ = 0;

			RunTo(1);
			Assert.Equal(1, apdat.save_.ints[42]);
			RunTo(0);
			Assert.Null(apdat.SearchHumanId(ship, leaving.id_));
			Assert.Null(apdat.SearchHumanId(apdat.maps_[1], leaving.id_));
			Assert.Equal(rooms.Size(), guests.Size());
			for(int i = 0; i < rooms.Size(); i++) {
				Building room = (Building)rooms.ElementAt(i);
				Assert.Equal(1, room.humans_.Size());
				Assert.Same(room, ((Human)room.humans_.ElementAt(0)).home_);
			}
			Assert.Equal(apdat.GetStartPort(), apdat.GetNextPort());
		}
	}
}
