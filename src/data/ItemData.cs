using System;

namespace data
{
	public class ItemData : data.BaseData
	{
		public string name_;
		public string explain_;
		public int category_;
		public int icon_;
		public int state_;
		public bool new_;
		public int stock_;
		public int saleNum_;
		public int buyNum_;
		public int specialSettingFacility_;
		public int specialSettingPrice_;
		public int[] purchaseData_;
		public int[][] data_;
		public int[][] purchaseScript_;
		public int[][] execsScript_;

		public void ChangeState(int state)
		{
			throw new NotImplementedException();
		}

		public int GetPurchaseCost()
		{
			throw new NotImplementedException();
		}

		public void RaisePrice()
		{
			throw new NotImplementedException();
		}
	}
}
