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

		/// <summary>
		/// A building whose main chip is mapchip; the map sets its model_ when it places it.
		/// </summary>
		public Building(game.MapChip mapchip)
		{
			mapchip_			= mapchip;
			map_				= (mapchip == null) ? null : mapchip.map_;
			humans_				= new java.util.Vector();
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
		/// Whether this building meets the bonus: its deck, its place for a location bonus, and
		/// for a combination each {model, range} of aroundFacility_ standing within range.
		/// </summary>
		public bool CheckBonus(data.BonusData bonus)
		{
			int deck = mapchip_.deck_;
			if(bonus.deck_.Length > 0 && Array.IndexOf(bonus.deck_, deck) < 0) { return false; }
			if(bonus.type_ == data.BonusData.TYPE_LOCATION && bonus.place_.Length > 0) {
				game.Deck lot = map_.deck_[deck];
				bool indoor = mapchip_.CheckIndoor();
				bool roof = deck == map_.deck_.Length - 1;
				bool seaSide = mapchip_.xi_ - model_.sizeWidth_ < lot.lotLeft_ || lot.lotRight_ - 1 <= mapchip_.xi_
							|| mapchip_.yi_ - model_.sizeHeight_ < lot.lotTop_ || lot.lotBottom_ - 1 <= mapchip_.yi_;
				bool[] places = { indoor, !indoor, roof, !roof, !indoor && !roof, seaSide };
				bool any = false;
				foreach(int place in bonus.place_) { any |= places[place]; }
				return any;
			}
			foreach(int[] around in bonus.aroundFacility_) {
				if(!CheckAround(around[0], around[1])) { return false; }
			}
			return true;
		}

		private bool CheckAround(int modelId, int range)
		{
			int[] rect = GetAroundRect(map_, model_, mapchip_.deck_, mapchip_.xi_, mapchip_.yi_, range);
			game.MapChip[][] chips = map_.deck_[mapchip_.deck_].mapchips_;
			for(int y = Math.Max(rect[1], 0); y < Math.Min(rect[1] + rect[3], chips.Length); ++y) {
				for(int x = Math.Max(rect[0], 0); x < Math.Min(rect[0] + rect[2], chips[y].Length); ++x) {
					Building other = (chips[y][x] == null) ? null : chips[y][x].building_;
					if(other != null && other != this && other.model_.id_ == modelId) { return true; }
				}
			}
			return false;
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
			throw new NotImplementedException();
		}

		public int GetCharge()
		{
			throw new NotImplementedException();
		}

		public int GetQualityBonus()
		{
			throw new NotImplementedException();
		}

		public int GetChargeBonus()
		{
			throw new NotImplementedException();
		}

		public int GetVisitorRecordNum()
		{
			throw new NotImplementedException();
		}

		public void AddVisitorRecord(game.Human human, int charge, int satisfaction)
		{
			throw new NotImplementedException();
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

		public void UpdateAffinity(bool flag)
		{
			throw new NotImplementedException();
		}

		public void UpdateAttraction(bool flag)
		{
			throw new NotImplementedException();
		}
	}
}
