using System;

namespace data
{
	public class CountryData : data.BaseData
	{
		public string name_;
		public int state_;
		public int area_;
		public int island_;
		public int finance_;
		public int resort_;
		public int industryCount_;
		public int excursionGauge_;
		public int excursionGaugeMax_;
		public int[] people_;
		public int[] diplomaticRelations_;
		public int[][] portInEvent_;

		public void ChangeState(int state)
		{
			throw new NotImplementedException();
		}

		public int GetFans()
		{
			throw new NotImplementedException();
		}

		public int GetFinanceIndustryCost()
		{
			throw new NotImplementedException();
		}

		public int GetResortIndustryCost()
		{
			throw new NotImplementedException();
		}
	}
}
