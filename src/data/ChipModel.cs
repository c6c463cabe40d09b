using System;

namespace data
{
	public class ChipModel : data.BaseData
	{
		public string name_;
		public string explain_;
		public int state_;
		public int type_;
		public int frame_;
		public int sizeWidth_;
		public int sizeHeight_;
		public int upkeep_;
		public string specialSettingName_;
		public int extraCharge_;
		public int extraQuality_;
		public int extraAttraction_;
		public int useNum_;
		public int useTime_;
		public int[] itemUseNum_;
		public int[] registEnableItems_;
		public short[] affinities_;
		public int[][] nodes_;
		public int[][][] nodeTable_;

		public void ChangeState(int state)
		{
			throw new NotImplementedException();
		}

		public int GetAttraction(bool indoor)
		{
			throw new NotImplementedException();
		}

		public int GetEnergy(bool indoor)
		{
			throw new NotImplementedException();
		}

		public int GetInitialQuality()
		{
			throw new NotImplementedException();
		}

		public int GetInitialCharge()
		{
			throw new NotImplementedException();
		}

		public int GetQuality()
		{
			throw new NotImplementedException();
		}

		public int GetCharge()
		{
			throw new NotImplementedException();
		}

		public int GetWidthNum()
		{
			throw new NotImplementedException();
		}

		public int GetHeightNum()
		{
			throw new NotImplementedException();
		}
	}
}
