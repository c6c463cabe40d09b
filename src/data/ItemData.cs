/*
 * Holds one item: its fixed data, read from a tab-separated row, plus its stock, sales, purchases,
 * current price and found state during a game. NewGame resets these from the loaded values.
 * ChangeState also marks theatre programmes as new in the system save. Serialize and Deserialize
 * keep the same field order. RaisePrice and GetPurchaseCost use purchaseData_ to make repeated
 * purchases dearer.
 */
using System;

using kairo.unity.util;

using java.lang;

using main;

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
		/// <summary>
		/// Read as [start price, highest price, raise]. NewGame uses index 0, and RaisePrice uses
		/// indexes 1 and 2.
		/// </summary>
		public int[] purchaseData_;
		/// <summary>
		/// The facility window reads data_[0][0] on programmes; a nonzero value keeps a programme
		/// to a single theatre.
		/// </summary>
		public int[][] data_;
		public int[][] purchaseScript_;
		public int[][] execsScript_;

		/// <summary>
		/// Loaded first values that are never changed after Load.
		/// </summary>
		int			firstSaleNum_;
		int			price_;

		// 0x10: a purchase adds to the stock.
		public const int FLAG_INIT		= 0x01;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_FINDED	= 1;

		public ItemData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			// purchaseData_ is "price,priceMax,raise": a raise above 0 makes each purchase dearer.
			string[] line = StringUtil.Split(src, "\t");
			name_					= line[i++];
			category_				= JInteger.ParseInt(line[i++]);
			icon_					= JInteger.ParseInt(line[i++]);
			firstSaleNum_			= JInteger.ParseInt(line[i++]);
			specialSettingFacility_	= JInteger.ParseInt(line[i++]);
			specialSettingPrice_	= JInteger.ParseInt(line[i++]);
			purchaseData_			= AppData.GetIntArray(line[i++]);
			data_					= AppData.GetInt2Array(line[i++]);
			purchaseScript_			= EventData.ReadScript(line[i++]);
			execsScript_			= EventData.ReadScript(line[i++]);
			explain_				= line[i++];
			flag_					= JInteger.ParseInt(line[i++]);
		}

		public void NewGame()
		{
			new_		= false;
			stock_		= 0;
			buyNum_		= 0;
			saleNum_	= firstSaleNum_;
			// The price returns to the first purchase price each new game.
			price_		= purchaseData_[0];
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT)) { ChangeState(STATE_FINDED); }
		}

		/// <summary>
		/// Goes through the state setter, not a plain field write, so the system-save mark below
		/// also happens during NewGame.
		/// </summary>
		public void ChangeState(int state)
		{
			state_ = state;
			// A theatre programme found is new in the theatre dictionary (sysSave_.bins[7]) until seen.
			if(state == STATE_FINDED && specialSettingFacility_ == 138 && AppData.GetInstance().sysSave_.bins[7][id_] == 0) {
				AppData.GetInstance().sysSave_.bins[7][id_] = 1;
			}
		}

		/// <summary>
		/// Reads in Serialize's order. The current price is saved, so raises carry over across
		/// loads.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			state_		= StreamUtil.ReadByte(stream);
			new_		= StreamUtil.ReadBoolean(stream);
			stock_		= StreamUtil.ReadInt(stream);
			saleNum_	= StreamUtil.ReadInt(stream);
			buyNum_		= StreamUtil.ReadInt(stream);
			price_		= StreamUtil.ReadInt(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, stock_);
			StreamUtil.WriteInt(os, saleNum_);
			StreamUtil.WriteInt(os, buyNum_);
			StreamUtil.WriteInt(os, price_);
		}

		public int GetPurchaseCost()
		{
			return price_;
		}

		/// <summary>
		/// The next purchase costs the raise more, up to the highest price.
		/// </summary>
		public void RaisePrice()
		{
			// With price 100, highest 150 and raise 30, the price goes 100, 130, 150, and then
			// stays at 150. A raise of 0 keeps it unchanged.
			price_ = Math.Min(price_ + purchaseData_[2], purchaseData_[1]);
		}
	}
}
