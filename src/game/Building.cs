using System;

namespace game
{
	public class Building
	{
		// The cells round a stairway's main chip (at row 1, column 1): 0 the stairwell, which
		// the deck above must cover, 1 a cell kept free to step on and off.
		public static int[][][] STAIRWAY_STAIRWELL = {
			new int[][]{ null, new int[]{ 1 }, null },
			new int[][]{ new int[]{ 1 }, new int[]{ 0 }, new int[]{ 1 } },
			new int[][]{ null, new int[]{ 1 }, null }
		};
		public game.Map map_;
		public game.MapChip mapchip_;
		public data.ChipModel model_;
		public java.util.Vector humans_;
		public java.util.Vector task_;
		public int[][] nodeArgs_;
		public int[] affinities_;
		public int frame_;
		public int attraction_;
		public int locationRank_;
		public int specialSetting_;
		public int inviteInvestId_;
		public int checkInFrame_;
		public int highestQuality_;
		public int highestCharge_;
		public int lastMonthProfit_;
		public int fukidashiNo_;
		public int fukidashiTime_;
		public int drawFukidashiNo_;
		public int drawFukidashiTime_;
		public int drawFukidashiTimeMax_;
		// Frames left until the building is finished; 0 = built.
		public int constructWait_;
		// The visitor history: a month header {month}, then that month's rows {character, charge,
		// satisfaction}; this month and the last are kept.
		public java.util.Vector visitorRecords_;

		/// <summary>
		/// A building whose main chip is mapchip; the map sets its model_ when it places it.
		/// </summary>
		public Building(game.MapChip mapchip)
		{
			mapchip_			= mapchip;
			map_				= (mapchip == null) ? null : mapchip.map_;
			humans_				= new java.util.Vector();
			visitorRecords_		= new java.util.Vector();
			task_				= new java.util.Vector();
			nodeArgs_			= new int[0][];
			specialSetting_		= -1;
			inviteInvestId_		= -1;
			fukidashiNo_		= -1;
			drawFukidashiNo_	= -1;
		}

		/// <summary>
		/// The cells [x, y, w, h] of the model's footprint at main chip (xi, yi), widened by range
		/// on every side.
		/// </summary>
		public static int[] GetAroundRect(game.Map map, data.ChipModel model, int deck, int xi, int yi, int range)
		{
			return new int[]{ xi - (model.sizeWidth_ - 1) - range, yi - (model.sizeHeight_ - 1) - range, model.sizeWidth_ + range * 2, model.sizeHeight_ + range * 2 };
		}

		/// <summary>
		/// The attraction of cell (x, y) in a w x h area: its ring counted from the edge, so it
		/// grows towards the middle.
		/// </summary>
		public static int GetAttractionEffectPower(int x, int y, int w, int h)
		{
			return Math.Min(Math.Min(x, w - 1 - x), Math.Min(y, h - 1 - y));
		}

		/// <summary>
		/// Buildings stand on their chip's floor (drawY_ already holds the deck's height).
		/// </summary>
		public int GetHeight()
		{
			return 0;
		}

		public int GetQuality()
		{
			return model_.GetInitialQuality() + GetQualityBonus();
		}

		public int GetCharge()
		{
			return model_.GetInitialCharge() + GetChargeBonus();
		}

		/// <summary>
		/// The model's extra quality and the quality of the location and combination bonuses here.
		/// </summary>
		public int GetQualityBonus()
		{
			return model_.extraQuality_ + GetBonusSpeck(data.BonusData.SPEC_QUALITY);
		}

		public int GetChargeBonus()
		{
			return model_.extraCharge_ + GetBonusSpeck(data.BonusData.SPEC_CHARGE);
		}

		private int GetBonusSpeck(int spec)
		{
			main.AppData apdat = main.AppData.GetInstance();
			int sum = 0;
			for(int type = data.BonusData.TYPE_LOCATION; type <= data.BonusData.TYPE_COMBINATION; ++type) {
				int[] bonuses = GetBonuses(type);
				for(int i = 0; i < bonuses.Length; ++i) { sum += apdat.bonusData_[bonuses[i]].speck_[spec]; }
			}
			return sum;
		}

		/// <summary>
		/// The ids of the bonuses of type (location or combination) in force on this building: its
		/// model is among the bonus's facilities, on a listed deck, at a listed place, with the
		/// listed facilities within two cells.
		/// </summary>
		public int[] GetBonuses(int type)
		{
			main.AppData apdat = main.AppData.GetInstance();
			java.util.Vector ids = new java.util.Vector();
			for(int i = 0; i < apdat.bonusData_.Length; ++i) {
				data.BonusData bonus = apdat.bonusData_[i];
				if(bonus.type_ != type || main.AppData.SearchInteger(bonus.facilities_, model_.id_) == -1) { continue; }
				if(bonus.deck_.Length > 0 && main.AppData.SearchInteger(bonus.deck_, mapchip_.deck_) == -1) { continue; }
				bool ok = bonus.place_.Length == 0 || main.AppData.SearchInteger(bonus.place_, data.BonusData.PLACE_NONE) != -1;
				for(int p = 0; p < bonus.place_.Length; ++p) { ok |= CheckPlace(bonus.place_[p]); }
				for(int a = 0; a < bonus.aroundFacility_.Length; ++a) {
					ok &= CountAround(bonus.aroundFacility_[a][0]) >= bonus.aroundFacility_[a][1];
				}
				if(ok) { ids.AddElement(new java.lang.JInteger(i)); }
			}
			return apdat.IntegerVectorToIntAry(ids);
		}

		private bool CheckPlace(int place)
		{
			bool indoor = mapchip_.CheckIndoor();
			bool roof = mapchip_.deck_ == map_.deck_.Length - 1;
			game.Deck deck = map_.deck_[mapchip_.deck_];
			switch(place) {
			case data.BonusData.PLACE_INDOOR:	return indoor;
			case data.BonusData.PLACE_OUTDOOR:	return !indoor;
			case data.BonusData.PLACE_ROOF:		return roof;
			case data.BonusData.PLACE_NOT_ROOF:	return !roof;
			case data.BonusData.PLACE_VALCONY:	return !indoor && !roof;
			case data.BonusData.PLACE_SEA_SIDE:
				return mapchip_.xi_ - model_.sizeWidth_ < deck.lotLeft_ || deck.lotRight_ <= mapchip_.xi_ + 1
					|| mapchip_.yi_ - model_.sizeHeight_ < deck.lotTop_ || deck.lotBottom_ <= mapchip_.yi_ + 1;
			}
			return false;
		}

		/// <summary>
		/// The other buildings of the model on this deck whose main chip lies within two cells of
		/// this one's footprint.
		/// </summary>
		private int CountAround(int modelId)
		{
			int count = 0;
			java.util.Vector others = map_.modelTable_[modelId];
			for(int i = 0; i < others.Size(); ++i) {
				game.MapChip c = ((Building)others.ElementAt(i)).mapchip_;
				if(others.ElementAt(i) != this && c.deck_ == mapchip_.deck_
					&& mapchip_.xi_ - model_.sizeWidth_ - 2 < c.xi_ && c.xi_ <= mapchip_.xi_ + 2
					&& mapchip_.yi_ - model_.sizeHeight_ - 2 < c.yi_ && c.yi_ <= mapchip_.yi_ + 2) { ++count; }
			}
			return count;
		}

		public int GetVisitorRecordNum()
		{
			int num = 0;
			for(int i = 0; i < visitorRecords_.Size(); ++i) {
				if(((int[])visitorRecords_.ElementAt(i)).Length > 1) { ++num; }
			}
			return num;
		}

		/// <summary>
		/// Adds a row to the history (-1 = no charge or no satisfaction) under this month's header;
		/// a new month drops the one before last. The best satisfaction and charge are kept.
		/// </summary>
		public void AddVisitorRecord(game.Human human, int charge, int satisfaction)
		{
			int month = main.AppData.GetInstance().save_.ints[1];
			int last = -1;
			int headers = 0;
			for(int i = 0; i < visitorRecords_.Size(); ++i) {
				int[] row = (int[])visitorRecords_.ElementAt(i);
				if(row.Length == 1) { last = row[0]; ++headers; }
			}
			if(last != month) {
				if(headers == 2) {
					do { visitorRecords_.RemoveElementAt(0); } while(((int[])visitorRecords_.ElementAt(0)).Length > 1);
				}
				visitorRecords_.AddElement(new int[]{ month });
			}
			visitorRecords_.AddElement(new int[]{ human.characterIndex_, charge, satisfaction });
			highestQuality_	= Math.Max(highestQuality_, satisfaction);
			highestCharge_	= Math.Max(highestCharge_, charge);
		}

		/// <summary>
		/// The building's own state: settings, figures, node arguments, tasks and visitor records.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			kairo.unity.util.StreamUtil.WriteInts(os, new int[]{
				frame_, specialSetting_, inviteInvestId_, checkInFrame_, highestQuality_, highestCharge_, lastMonthProfit_,
				constructWait_, fukidashiNo_, fukidashiTime_, drawFukidashiNo_, drawFukidashiTime_, drawFukidashiTimeMax_,
			});
			kairo.unity.util.StreamUtil.WriteInts2(os, nodeArgs_);
			main.AppData.WriteIntVector(os, task_);
			main.AppData.WriteIntVector(os, visitorRecords_);
		}

		public void Deserialize(java.io.InputStream stream)
		{
			int[] v = kairo.unity.util.StreamUtil.ReadInts(stream);
			int i = 0;
			frame_ = v[i++]; specialSetting_ = v[i++]; inviteInvestId_ = v[i++]; checkInFrame_ = v[i++];
			highestQuality_ = v[i++]; highestCharge_ = v[i++]; lastMonthProfit_ = v[i++]; constructWait_ = v[i++];
			fukidashiNo_ = v[i++]; fukidashiTime_ = v[i++]; drawFukidashiNo_ = v[i++]; drawFukidashiTime_ = v[i++];
			drawFukidashiTimeMax_ = v[i++];
			nodeArgs_ = kairo.unity.util.StreamUtil.ReadInts2(stream);
			task_ = main.AppData.ReadIntVector(stream);
			visitorRecords_ = main.AppData.ReadIntVector(stream);
		}

		public void AddTask(int[] task)
		{
			task_.AddElement(task);
			map_.UpdateBuildingList(this);
		}

		public int GetTaskSize()
		{
			return task_.Size();
		}

		/// <summary>
		/// The model's affinities, a level (5) up for each affinity a bonus here names; with
		/// alsoOthers the other buildings too, whose combinations this one may change.
		/// </summary>
		public void UpdateAffinity(bool alsoOthers)
		{
			main.AppData apdat = main.AppData.GetInstance();
			affinities_ = new int[model_.affinities_.Length];
			for(int i = 0; i < affinities_.Length; ++i) { affinities_[i] = model_.affinities_[i]; }
			for(int type = data.BonusData.TYPE_LOCATION; type <= data.BonusData.TYPE_COMBINATION; ++type) {
				int[] bonuses = GetBonuses(type);
				for(int i = 0; i < bonuses.Length; ++i) {
					int[] affinity = apdat.bonusData_[bonuses[i]].affinity_;
					for(int n = 0; n < affinity.Length; ++n) { affinities_[affinity[n]] += 5; }
				}
			}
			for(int i = 0; alsoOthers && i < map_.buildings_.Size(); ++i) {
				if(map_.buildings_.ElementAt(i) != this) { ((Building)map_.buildings_.ElementAt(i)).UpdateAffinity(false); }
			}
		}

		/// <summary>
		/// The model's attraction here plus the bonuses'; the location rank is the number of
		/// location bonuses. With alsoOthers the other buildings too.
		/// </summary>
		public void UpdateAttraction(bool alsoOthers)
		{
			attraction_ = model_.GetAttraction(mapchip_.CheckIndoor()) + GetBonusSpeck(data.BonusData.SPEC_ATTRACTION);
			locationRank_ = GetBonuses(data.BonusData.TYPE_LOCATION).Length;
			for(int i = 0; alsoOthers && i < map_.buildings_.Size(); ++i) {
				if(map_.buildings_.ElementAt(i) != this) { ((Building)map_.buildings_.ElementAt(i)).UpdateAttraction(false); }
			}
		}
	}
}
