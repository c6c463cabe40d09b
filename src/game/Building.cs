using System;

namespace game
{
	public class Building
	{
		public static int[][][] STAIRWAY_STAIRWELL;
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

		public static int[] GetAroundRect(game.Map map, data.ChipModel model, int deck, int xi, int yi, int range)
		{
			throw new NotImplementedException();
		}

		public static int GetAttractionEffectPower(int x, int y, int w, int h)
		{
			throw new NotImplementedException();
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
