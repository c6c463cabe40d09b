/*
 * Writes a Human to a stream and reads it back as a sequence of int arrays. Serialize and
 * Deserialize must keep the same order, since nothing in the stream names a field. Plain fields go
 * into one long array, and objects are replaced by numbers: buildings by their map's type_ and
 * their index in that map's buildings_, humans and the target model by id, with -1 for none.
 * Deserialize only stores those numbers. ResolveDeserialize turns them into objects later, once
 * every human of every map exists, because a reference may point to a human that is read after
 * this one.
 */
using System;

using java.util;
using kairo.unity.util;

using main;

namespace game
{
	public partial class Human
	{
		/// <summary>
		/// The human's fields; the buildings it uses as {map, index in the map's buildings}, the
		/// excursion's tour desk by its index on the ship, the humans it goes with by id. The
		/// drawn position is worked out again from x_, y_.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			// Eleven references in a fixed order, which Deserialize reads back by position 0 to
			// 10. The excursion desk keeps only its index, because it is always looked up on map
			// 0.
			int[] refs = new int[]{
				GetBuildingMap(home_), GetBuildingIndex(home_), GetBuildingMap(workshop_), GetBuildingIndex(workshop_),
				GetBuildingMap(visit_), GetBuildingIndex(visit_), GetBuildingMap(reserve_), GetBuildingIndex(reserve_),
				GetBuildingIndex(excursion_), (vehicle_ == null) ? -1 : vehicle_.id_, (follow_ == null) ? -1 : follow_.id_,
			};
			// x_ and y_ are stored as their float bit patterns so they come back exactly, and
			// draw_ is stored as 1 or 0. A new field must be added at the same place here and in
			// Deserialize.
			StreamUtil.WriteInts(os, new int[]{
				id_, characterIndex_, type_, BitConverter.SingleToInt32Bits(x_), BitConverter.SingleToInt32Bits(y_), h_, deck_, dir_,
				frame_, flag_, money_, order_, headDir_, auraLevel_, auraTime_, exchange_, exchangeDeciaml_, satisfaction_,
				continuousVisit_, rope_, atriumFromDeck_, atriumToDeck_, addSatisfactionValue_, addSatisfactionFrame_,
				estimation_, estimationMax_, lodgingDaysMax_, lodgingDays_, wakeupTime_, bedtime_, inviteInvest_,
				lastVisitModel_, visitNode_, draw_ ? 1 : 0, visitTotalTime_, visitTime_, traceRecordIndex_, traceRecordNum_,
				followIndex_, workType_, customerType_, state_, fukidashiTime_, fukidashiTimeMax_, fukidashiNo_,
				fukidashiDelay_, drawFukidashiTime_, drawFukidashiTimeMax_, drawFukidashiNo_, queueModelId_, queueType_,
				queueXi_, queueYi_, queueDirection_, queueIndex_, queueBaseNode_, queueThisNode_, targetType_, targetMap_,
				targetDeck_, targetX_, targetY_, (targetModel_ == null) ? -1 : targetModel_.id_, paySatisfactionWait_,
				payMoneyWait_, clothingWait_, enchant_, enchantTime_,
			});
			StreamUtil.WriteInts(os, refs);
			StreamUtil.WriteInts(os, lastOnMapChip_);
			StreamUtil.WriteInts(os, visitWait_);
			StreamUtil.WriteInts(os, excursionResult_);
			StreamUtil.WriteInts(os, excursionParam_);
			StreamUtil.WriteInts2(os, traceRecords_);
			AppData.WriteIntVector(os, script_);
			// A record's name is its facility's.
			StreamUtil.WriteInt(os, actionRecord_.Size());
			for(int i = 0; i < actionRecord_.Size(); ++i) {
				StreamUtil.WriteInts(os, (int[])((object[])actionRecord_.ElementAt(i))[ACTREC_INTARY]);
			}
			// followers stays null when followers_ is null, and ResolveDeserialize rebuilds
			// followers_ only from a non-null array.
			int[] followers = null;
			if(followers_ != null) {
				followers = new int[followers_.Size()];
				for(int i = 0; i < followers.Length; ++i) { followers[i] = ((Human)followers_.ElementAt(i)).id_; }
			}
			StreamUtil.WriteInts(os, followers);
		}

		/// <summary>
		/// Reads what Serialize wrote into a human made with Human(map); the buildings and humans
		/// it refers to are found by ResolveDeserialize once every map is read.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			int[] v = StreamUtil.ReadInts(stream);
			int i = 0;
			id_ = v[i++]; characterIndex_ = v[i++]; type_ = v[i++];
			x_ = BitConverter.Int32BitsToSingle(v[i++]); y_ = BitConverter.Int32BitsToSingle(v[i++]);
			h_ = v[i++]; deck_ = v[i++]; dir_ = v[i++]; frame_ = v[i++]; flag_ = v[i++]; money_ = v[i++];
			order_ = v[i++]; headDir_ = v[i++]; auraLevel_ = v[i++]; auraTime_ = v[i++]; exchange_ = v[i++];
			exchangeDeciaml_ = v[i++]; satisfaction_ = v[i++]; continuousVisit_ = v[i++]; rope_ = v[i++];
			atriumFromDeck_ = v[i++]; atriumToDeck_ = v[i++]; addSatisfactionValue_ = v[i++];
			addSatisfactionFrame_ = v[i++]; estimation_ = v[i++]; estimationMax_ = v[i++]; lodgingDaysMax_ = v[i++];
			lodgingDays_ = v[i++]; wakeupTime_ = v[i++]; bedtime_ = v[i++]; inviteInvest_ = v[i++];
			lastVisitModel_ = v[i++]; visitNode_ = v[i++]; draw_ = v[i++] != 0; visitTotalTime_ = v[i++];
			visitTime_ = v[i++]; traceRecordIndex_ = v[i++]; traceRecordNum_ = v[i++]; followIndex_ = v[i++];
			workType_ = v[i++]; customerType_ = v[i++]; state_ = v[i++]; fukidashiTime_ = v[i++];
			fukidashiTimeMax_ = v[i++]; fukidashiNo_ = v[i++]; fukidashiDelay_ = v[i++]; drawFukidashiTime_ = v[i++];
			drawFukidashiTimeMax_ = v[i++]; drawFukidashiNo_ = v[i++]; queueModelId_ = v[i++]; queueType_ = v[i++];
			queueXi_ = v[i++]; queueYi_ = v[i++]; queueDirection_ = v[i++]; queueIndex_ = v[i++];
			queueBaseNode_ = v[i++]; queueThisNode_ = v[i++]; targetType_ = v[i++]; targetMap_ = v[i++];
			targetDeck_ = v[i++]; targetX_ = v[i++]; targetY_ = v[i++];
			int targetModel = v[i++];
			// The saved target model id is used directly as its index in chipModels_.
			targetModel_ = (targetModel == -1) ? null : apdat_.chipModels_[targetModel];
			paySatisfactionWait_ = v[i++]; payMoneyWait_ = v[i++]; clothingWait_ = v[i++]; enchant_ = v[i++];
			enchantTime_ = v[i++];
			// The order is the one Serialize wrote: home, workshop, visit and reserve as map and
			// index pairs, then excursion, vehicle and follow.
			int[] refs = StreamUtil.ReadInts(stream);
			deserializeHomeMap_ = refs[0]; deserializeHome_ = refs[1];
			deserializeWorkshopMap_ = refs[2]; deserializeWorkshop_ = refs[3];
			deserializeVisitMap_ = refs[4]; deserializeVisit_ = refs[5];
			deserializeReserveMap_ = refs[6]; deserializeReserve_ = refs[7];
			deserializeExcursion_ = refs[8]; deserializeVehicle_ = refs[9]; deserializeFollow_ = refs[10];
			lastOnMapChip_ = StreamUtil.ReadInts(stream);
			visitWait_ = StreamUtil.ReadInts(stream);
			excursionResult_ = StreamUtil.ReadInts(stream);
			excursionParam_ = StreamUtil.ReadInts(stream);
			traceRecords_ = StreamUtil.ReadInts2(stream);
			script_ = AppData.ReadIntVector(stream);
			actionRecord_ = new Vector();
			for(int n = StreamUtil.ReadInt(stream); n > 0; --n) {
				int[] record = StreamUtil.ReadInts(stream);
				// Each record gets back its {name, ints} shape, with the name taken from the chip
				// model that its ACTRECINT_ID entry indexes.
				actionRecord_.AddElement(new object[]{ apdat_.chipModels_[record[ACTRECINT_ID]].name_, record });
			}
			deserializeFollowers_ = StreamUtil.ReadInts(stream);
			_setup();
		}

		/// <summary>
		/// Finds the buildings and humans Deserialize read by number; the buildings it stays in or
		/// visits list it again.
		/// </summary>
		public void ResolveDeserialize()
		{
			// This must run after every map's humans are read, since SearchHuman looks through all
			// maps.
			home_ = GetBuilding(deserializeHomeMap_, deserializeHome_);
			workshop_ = GetBuilding(deserializeWorkshopMap_, deserializeWorkshop_);
			visit_ = GetBuilding(deserializeVisitMap_, deserializeVisit_);
			reserve_ = GetBuilding(deserializeReserveMap_, deserializeReserve_);
			// The excursion desk is always found in maps_[0], because no map number is saved for
			// it.
			excursion_ = GetBuilding(0, deserializeExcursion_);
			vehicle_ = SearchHuman(deserializeVehicle_);
			follow_ = SearchHuman(deserializeFollow_);
			if(deserializeFollowers_ != null) {
				followers_ = new Vector();
				for(int i = 0; i < deserializeFollowers_.Length; ++i) { followers_.AddElement(SearchHuman(deserializeFollowers_[i])); }
			}
			// The human is put back on its buildings' humans_ lists, only once when the building
			// it visits is its own home.
			if(home_ != null) { home_.humans_.AddElement(this); }
			if(visit_ != null && visit_ != home_) { visit_.humans_.AddElement(this); }
		}

		private static int GetBuildingMap(Building building)
		{
			// A map's type_ is saved as the map's reference, and GetBuilding uses it as the index
			// into apdat_.maps_.
			return (building == null) ? -1 : building.map_.type_;
		}

		private static int GetBuildingIndex(Building building)
		{
			return (building == null) ? -1 : building.map_.buildings_.IndexOf(building);
		}

		private static Building GetBuilding(int map, int index)
		{
			// A -1 in either number means no building.
			return (map == -1 || index == -1) ? null : (Building)apdat_.maps_[map].buildings_.ElementAt(index);
		}

		private static Human SearchHuman(int id)
		{
			// An id of -1 skips the search; otherwise the first human with that id, in map order,
			// is returned, or null if none has it.
			for(int m = 0; id != -1 && m < apdat_.maps_.Length; ++m) {
				Human human = apdat_.SearchHumanId(apdat_.maps_[m], id);
				if(human != null) { return human; }
			}
			return null;
		}
	}
}
