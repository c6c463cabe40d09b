/*
 * Holds one buildable map piece: its fixed definition, parsed from a tab-separated row, and the
 * progress it gains during a game. Load fills the definition and keeps first values in private
 * fields. NewGame rebuilds the progress from those values and from the current item data.
 * Serialize and Deserialize write and read only the progress, in one shared order. The getters add
 * the extra bonuses to the base values.
 */
using System;

using kairo.unity.util;

using java.lang;

using main;

namespace data
{
	/// <summary>
	/// Progress fields (state_, extra*, useNum_, itemUseNum_, affinities_) are reset by NewGame and
	/// saved. Every other field is set once by Load.
	/// </summary>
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
		/// <summary>
		/// Indexed by item id and sized to the whole item table, not just to registEnableItems_.
		/// </summary>
		public int[] itemUseNum_;
		public int[] registEnableItems_;
		/// <summary>
		/// A working copy cloned from firstAffinities_, so changes made during play never touch the
		/// loaded values.
		/// </summary>
		public short[] affinities_;
		/// <summary>
		/// The facility window reads nodes_[0] entries 2, 3, 5 and 6 as drawing offsets and entry 8
		/// as a facing for the first human in a room.
		/// </summary>
		public int[][] nodes_;
		public int[][][] nodeTable_;

		/// <summary>
		/// Base values from the data row. Callers reach them only through the getters, which add
		/// the extra bonuses where there are any.
		/// </summary>
		int			quality_;
		int			charge_;
		int[]		attraction_;
		int[]		energy_;
		short[]		firstAffinities_;

		// Other flags the code tests: 0x02 low speech bubble, 0x10 the cursor picks it, 0x20 owned
		// count shown while building, 0x2000 dark, 0x4000 chargeable, 0x40000 attraction area.
		public const int FLAG_INIT			= 0x01;
		// Built only where no deck above covers it.
		public const int FLAG_OUTDOOR		= 0x80;

		public const int TYPE_ROOM		= 0;
		public const int TYPE_EXCHANGE	= 1;
		public const int TYPE_FACILITY	= 2;
		public const int TYPE_STRUCTURE	= 3;
		public const int TYPE_SPACE		= 4;
		public const int TYPE_FLOOR		= 5;
		public const int TYPE_END		= 6;

		public const int STATE_LOCK		= 0;
		public const int STATE_UNLOCK	= 1;

		public ChipModel(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		/// <summary>
		/// Columns are read strictly by position, so a row with too few tab-separated fields throws
		/// at the first missing index.
		/// </summary>
		public void Load(string src)
		{
			int i = 0;
			// Attraction and energy are "indoor,outdoor" pairs; nodeTable_ lists its node kinds
			// separated by ";".
			string[] line = StringUtil.Split(src, "\t");
			name_				= line[i++];
			type_				= JInteger.ParseInt(line[i++]);
			frame_				= JInteger.ParseInt(line[i++]);
			sizeWidth_			= JInteger.ParseInt(line[i++]);
			sizeHeight_			= JInteger.ParseInt(line[i++]);
			upkeep_				= JInteger.ParseInt(line[i++]);
			quality_			= JInteger.ParseInt(line[i++]);
			charge_				= JInteger.ParseInt(line[i++]);
			attraction_			= AppData.GetIntArray(line[i++]);
			energy_				= AppData.GetIntArray(line[i++]);
			useTime_			= JInteger.ParseInt(line[i++]);
			registEnableItems_	= AppData.GetIntArray(line[i++]);
			int[] affinities	= AppData.GetIntArray(line[i++]);
			nodes_				= AppData.GetInt2Array(line[i++]);
			nodeTable_			= AppData.GetInt3Array(line[i++]);
			specialSettingName_	= line[i++];
			explain_			= line[i++];
			flag_				= JInteger.ParseInt(line[i++]);

			// Each affinity is narrowed to short, which matches the 16-bit values Serialize
			// writes.
			firstAffinities_ = new short[affinities.Length];
			for(int n = 0; n < affinities.Length; ++n) {
				firstAffinities_[n] = (short)affinities[n];
			}
		}

		public void NewGame()
		{
			AppData apdat = AppData.GetInstance();

			extraCharge_		= 0;
			extraQuality_		= 0;
			extraAttraction_	= 0;
			useNum_				= 0;
			// Cloning keeps firstAffinities_ intact, so a later NewGame starts from the loaded
			// values again.
			affinities_			= (short[])firstAffinities_.Clone();
			// An item found from the start is already served wherever it can be.
			itemUseNum_			= new int[apdat.itemData_.Length];
			// Each entry is an item id that indexes both the item table and itemUseNum_.
			for(int n = 0; n < registEnableItems_.Length; ++n) {
				if(apdat.itemData_[registEnableItems_[n]].state_ != ItemData.STATE_UNFINDED) { itemUseNum_[registEnableItems_[n]] = 1; }
			}
			// The state is always set to locked first, so a model without FLAG_INIT never keeps an
			// unlocked state from an earlier game.
			ChangeState(STATE_LOCK);
			if(Check(FLAG_INIT)) { ChangeState(STATE_UNLOCK); }
		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		/// <summary>
		/// Reads fields in the same order Serialize writes them. The affinity count is not stored,
		/// so affinities_ must already have its full length from NewGame before this runs.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			extraCharge_		= StreamUtil.ReadInt(stream);
			extraQuality_		= StreamUtil.ReadInt(stream);
			extraAttraction_	= StreamUtil.ReadInt(stream);
			useNum_				= StreamUtil.ReadInt(stream);
			itemUseNum_			= StreamUtil.ReadInts(stream);
			for(int n = 0; n < affinities_.Length; ++n) {
				affinities_[n]	= StreamUtil.ReadShort(stream);
			}
		}

		public void Serialize(java.io.OutputStream os)
		{
			// The state is written as one signed byte; STATE_LOCK and STATE_UNLOCK both fit.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteInt(os, extraCharge_);
			StreamUtil.WriteInt(os, extraQuality_);
			StreamUtil.WriteInt(os, extraAttraction_);
			StreamUtil.WriteInt(os, useNum_);
			StreamUtil.WriteInts(os, itemUseNum_);
			for(int n = 0; n < affinities_.Length; ++n) {
				StreamUtil.WriteShort(os, affinities_[n]);
			}
		}

		/// <summary>
		/// Index 0 is the indoor value and index 1 the outdoor value, and extraAttraction_ is added
		/// to either. For example, attraction "3,5" with an extra of 2 gives 7 outdoors.
		/// </summary>
		public int GetAttraction(bool indoor)
		{
			return attraction_[indoor ? 0 : 1] + extraAttraction_;
		}

		/// <summary>
		/// Energy picks indoor or outdoor the same way but has no extra bonus.
		/// </summary>
		public int GetEnergy(bool indoor)
		{
			return energy_[indoor ? 0 : 1];
		}

		public int GetInitialQuality()
		{
			return quality_;
		}

		public int GetInitialCharge()
		{
			return charge_;
		}

		/// <summary>
		/// With a base quality of 10 and an extraQuality_ of 4, this returns 14.
		/// </summary>
		public int GetQuality()
		{
			return quality_ + extraQuality_;
		}

		public int GetCharge()
		{
			return charge_ + extraCharge_;
		}

		public int GetWidthNum()
		{
			return sizeWidth_;
		}

		public int GetHeightNum()
		{
			return sizeHeight_;
		}
	}
}
