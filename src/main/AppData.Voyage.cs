using System;

using data;
using game;

using java.util;

namespace main
{
	public partial class AppData
	{
		// Frames of a port call's steps: at sea; coming in (save_.ints[43] runs up to the bottom
		// bar's limit of 100 while "入港中" shows); in port until boarding opens, counted on from
		// there; docked after boarding; casting off.
		private const int SAIL_FRAME = 480;
		private const int ARRIVE_FRAME = 100;
		private const int LAND_FRAME = 160;
		private const int DOCK_FRAME = 120;
		private const int DEPART_FRAME = 100;
		// While a cabin is free a new guest comes to the quay every GUEST_INTERVAL frames.
		private const int GUEST_INTERVAL = 15;
		// A building's task {kind, frames left, node}: TASK_SERVE brings the order of its node
		// (nodeArgs_ slot 1) when the time is up.
		public const int TASK_SERVE = 1;
		public const int SERVE_FRAME = 40;
		// Frames each kind of effect (effect_ [0]) shows for.
		private static readonly int[] EFFECT_FRAME = { 30, 30, 40, 16, 20, 30, 20, 60 };

		/// <summary>
		/// One frame of the voyage. save_.ints[45] is the port state: 0 at sea, 1 coming in,
		/// 2 in port (guests whose stay is over leave), 3 boarding, 4 docked, 5 casting off;
		/// ints[43] counts the frames of the state and ints[42] is the port.
		/// </summary>
		public void UpdateVoyage()
		{
			int[] ints = save_.ints;
			++ints[43];
			switch(ints[45]) {
			case 0:
				// The sea drifts past.
				++ints[44];
				if(ints[43] < SAIL_FRAME) { return; }
				ints[42] = GetNextPort();
				--ints[50];
				SetPortState(1);
				ExecuteScript(countryData_[ints[42]].portInEvent_, true, null, null, 0);
				break;
			case 1:
				if(ints[43] < ARRIVE_FRAME) { return; }
				ints[45] = 2;
				Vector guests = maps_[0].humans_[Human.TYPE_CUSTOMER];
				for(int i = 0; i < guests.Size(); ++i) {
					Human guest = (Human)guests.ElementAt(i);
					if(guest.home_ != null && guest.lodgingDays_ >= guest.lodgingDaysMax_) {
						// The judge sent leaving ends the exam (save_.ints[72], the month).
						if(guest.characterIndex_ == examChara_) { ints[72] = ints[1] + 1; }
						guest.ReturnExit();
					}
				}
				StartExcursion();
				break;
			case 2:
				// Boarding opens once those leaving have gone ashore.
				if(ints[43] < LAND_FRAME) { return; }
				for(int m = 0; m < maps_.Length; ++m) {
					Vector humans = maps_[m].humans_[Human.TYPE_CUSTOMER];
					for(int i = 0; i < humans.Size(); ++i) {
						if(((Human)humans.ElementAt(i)).home_ == null) { return; }
					}
				}
				SetPortState(3);
				break;
			case 3:
				Building cabin = GetFreeCabin();
				if(cabin != null && AddGuest(cabin, ints[43] % GUEST_INTERVAL == 0)) { return; }
				if(maps_[1].humans_[Human.TYPE_CUSTOMER].Size() > 0) { return; }
				SetPortState(4);
				break;
			case 4:
				if(ints[43] < DOCK_FRAME || CheckExcursion()) { return; }
				SetPortState(5);
				break;
			case 5:
				if(ints[43] < DEPART_FRAME) { return; }
				// In port ints[50] is even; at the start port it is 0 once a round is over, and
				// the plan begins again.
				if(ints[50] <= 0) {
					ints[50] = cruisePlan_.Length * 2 - 1;
				}
				else if(ints[50] % 2 == 0) {
					--ints[50];
				}
				SetPortState(0);
				break;
			}
		}

		private void SetPortState(int state)
		{
			save_.ints[45] = state;
			save_.ints[43] = 0;
		}

		/// <summary>
		/// A cabin of the ship nobody stays in or has booked, nor kept for an invitation, or null.
		/// </summary>
		private Building GetFreeCabin()
		{
			Vector rooms = maps_[0].modelTypeTable_[ChipModel.TYPE_ROOM];
			for(int i = 0; i < rooms.Size(); ++i) {
				Building room = (Building)rooms.ElementAt(i);
				if(room.humans_.Size() == 0 && room.inviteInvestId_ == -1) { return room; }
			}
			return null;
		}

		/// <summary>
		/// When come is set, the judge sent or else a found customer appears at the end of the quay
		/// with the cabin booked and makes for the gangway. False when there is no customer to come.
		/// </summary>
		private bool AddGuest(Building cabin, bool come)
		{
			Vector found = new Vector();
			for(int i = 0; i < characters_.Length; ++i) {
				if(characters_[i].CheckNormalCustomer() && characters_[i].state_ == Character.STATE_FINDED) { found.AddElement(characters_[i]); }
			}
			Character judge = GetWaitingJudge();
			if(found.Size() == 0 && judge == null) { return false; }
			if(!come) { return true; }
			Board(cabin, judge ?? (Character)found.ElementAt(Random(found.Size())));
			return true;
		}

		/// <summary>
		/// A guest of the character appears at the end of the quay with the cabin booked and
		/// makes for the gangway, to board when boarding opens.
		/// </summary>
		private Human Board(Building cabin, Character chara)
		{
			Map port = maps_[1];
			Human guest = new Human(port, Human.TYPE_CUSTOMER, chara.id_);
			int[] end = Human.GetQuayEnd(port);
			guest.deck_ = port.deck_.Length - 1;
			guest.SetPosition(end[0], end[1], Human.DIR_UP);
			guest.home_ = cabin;
			cabin.humans_.AddElement(guest);
			guest.lodgingDaysMax_ = 1 + Random(2);
			chara.lodgingCount_++;
			guest.estimationMax_ = chara.GetEstimationMax();
			port.allHumans_.AddElement(guest);
			port.humans_[Human.TYPE_CUSTOMER].AddElement(guest);
			allHumans_.AddElement(guest);
			guest.AddCommandEmbark();
			return guest;
		}

		/// <summary>
		/// One frame of every map: the buildings' tasks count down, and every human moves on; one
		/// whose Update ends it leaves the game.
		/// </summary>
		public void UpdateMaps()
		{
			for(int m = 0; m < maps_.Length; ++m) {
				Map map = maps_[m];
				if(map == null) { continue; }
				for(int i = map.updateBuildings_.Size() - 1; i >= 0; --i) {
					Building building = (Building)map.updateBuildings_.ElementAt(i);
					for(int t = building.task_.Size() - 1; t >= 0; --t) {
						int[] task = (int[])building.task_.ElementAt(t);
						if(--task[1] > 0) { continue; }
						if(task[0] == TASK_SERVE && building.nodeArgs_[task[2]].Length > 1) { building.nodeArgs_[task[2]][1] = 1; }
						building.task_.RemoveElementAt(t);
						map.UpdateBuildingList(building);
					}
				}
				// Humans may change maps as they go, so the frame runs over those here at its start.
				Human[] humans = new Human[map.allHumans_.Size()];
				for(int i = 0; i < humans.Length; ++i) { humans[i] = (Human)map.allHumans_.ElementAt(i); }
				for(int i = 0; i < humans.Length; ++i) {
					Human human = humans[i];
					if(human.map_ != map) { continue; }
					if(human.Update(i)) {
						human.RecordPosition();
						continue;
					}
					map.allHumans_.RemoveElement(human);
					map.humans_[human.type_].RemoveElement(human);
					allHumans_.RemoveElement(human);
				}
			}
		}

		/// <summary>
		/// One frame of the effects: each ages (a note also drifts) and goes when its time is up.
		/// </summary>
		public void UpdateEffect()
		{
			for(int i = effect_.Size() - 1; i >= 0; --i) {
				int[] effect = (int[])effect_.ElementAt(i);
				int type = effect[0];
				int timer = (type <= 3) ? 7 : 2;
				if(type == 2) {
					effect[5] += effect[9];
					effect[6] += effect[10];
				}
				if(++effect[timer] >= EFFECT_FRAME[type]) { effect_.RemoveElementAt(i); }
			}
		}
	}
}
