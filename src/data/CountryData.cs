/*
 * Holds one country: its fixed data, read from a tab-separated row, and the values that change
 * during a game. NewGame copies the first finance, resort and relations into the working fields.
 * Serialize and Deserialize save and restore those fields in a fixed order. The methods at the end
 * derive fans from the found characters and the cost of industry investments from the current
 * values.
 */
using System;

using kairo.unity.util;

using java.lang;

using main;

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
		/// <summary>
		/// A parsed event script run at this country's port, built by EventData.ReadScript.
		/// </summary>
		public int[][] portInEvent_;

		/// <summary>
		/// Loaded first values that NewGame copies from. They are never changed after Load.
		/// </summary>
		int			firstFinance_;
		int			firstResort_;
		int[]		firstRelations_;

		public const int FLAG_INIT		= 0x01;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_OPEN		= 2;

		public CountryData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			// diplomaticRelations holds one value per country id.
			string[] line = StringUtil.Split(src, "\t");
			name_				= line[i++];
			area_				= JInteger.ParseInt(line[i++]);
			island_				= JInteger.ParseInt(line[i++]);
			firstFinance_		= JInteger.ParseInt(line[i++]);
			firstResort_		= JInteger.ParseInt(line[i++]);
			excursionGaugeMax_	= JInteger.ParseInt(line[i++]);
			people_				= AppData.GetIntArray(line[i++]);
			firstRelations_		= AppData.GetIntArray(line[i++]);
			portInEvent_		= EventData.ReadScript(line[i++]);
			flag_				= JInteger.ParseInt(line[i++]);
		}

		public void NewGame()
		{
			finance_				= firstFinance_;
			resort_					= firstResort_;
			industryCount_			= 0;
			excursionGauge_			= 0;
			// The clone lets play change the relations without touching firstRelations_.
			diplomaticRelations_	= (int[])firstRelations_.Clone();
			// The state is reset to unfound first, so only countries with FLAG_INIT start open.
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT)) { ChangeState(STATE_OPEN); }
		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		/// <summary>
		/// Must mirror Serialize field for field. The relations array takes whatever length is read
		/// from the stream.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			state_					= StreamUtil.ReadByte(stream);
			finance_				= StreamUtil.ReadInt(stream);
			resort_					= StreamUtil.ReadInt(stream);
			industryCount_			= StreamUtil.ReadInt(stream);
			excursionGauge_			= StreamUtil.ReadInt(stream);
			diplomaticRelations_	= StreamUtil.ReadInts(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteInt(os, finance_);
			StreamUtil.WriteInt(os, resort_);
			StreamUtil.WriteInt(os, industryCount_);
			StreamUtil.WriteInt(os, excursionGauge_);
			StreamUtil.WriteInts(os, diplomaticRelations_);
		}

		/// <summary>
		/// The fans among the people met from this country.
		/// </summary>
		public int GetFans()
		{
			// people_ holds character ids. A character adds its fan_ only once its state is no
			// longer unfound, so two found characters with 30 and 12 fans give 42.
			AppData apdat = AppData.GetInstance();
			int fans = 0;
			for(int i = 0; i < people_.Length; ++i) {
				if(apdat.characters_[people_[i]].state_ != Character.STATE_UNFINDED) { fans += apdat.characters_[people_[i]].fan_; }
			}
			return fans;
		}

		/// <summary>
		/// An industry investment costs more the richer the country and the more often it was made.
		/// </summary>
		public int GetFinanceIndustryCost()
		{
			// For example, finance 50 with industryCount_ 2 gives 50 * 10 * 3 = 1500. The first
			// investment uses a factor of 1.
			return finance_ * 10 * (industryCount_ + 1);
		}

		public int GetResortIndustryCost()
		{
			// Scales like the finance cost but uses 10000 per point. Resort 3 with no earlier
			// investments costs 30000.
			return resort_ * 10000 * (industryCount_ + 1);
		}
	}
}
