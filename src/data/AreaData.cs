/*
 * Reads an area record from a tab-separated line and keeps its found state. NewGame resets that
 * state, and Serialize and Deserialize save and restore it as one byte and one boolean.
 */
using System;

using kairo.unity.util;

using java.lang;

using main;

namespace data
{
	public class AreaData : BaseData
	{
		public string		name_;
		public int			icon_;
		public string		explain_;

		public AreaData(string src)
		{
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			string[] line = StringUtil.Split(src, "\t");
			// Unlike the other records, the id is the first column of the line.
			id_			= JInteger.ParseInt(line[i++]);
			name_		= line[i++];
			icon_		= JInteger.ParseInt(line[i++]);
			explain_	= line[i++];
			flag_ = JInteger.ParseInt(line[i++]);
		}

		public const int FLAG_INIT		= 0x01;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_FINDED	= 1;
		
		public int state_;
		public bool new_;

		public void NewGame()
		{
			new_	= false;
			ChangeState(STATE_UNFINDED);
			// An area with FLAG_INIT starts each new game already found.
			if(Check(FLAG_INIT)) { ChangeState(STATE_FINDED); }
		}

		public void Deserialize(java.io.InputStream stream)
		{
			// The read order must match Serialize: the state byte first, then the new flag.
			state_	= StreamUtil.ReadByte(stream);
			new_	= StreamUtil.ReadBoolean(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		public const int ID_EAST	= 0;
		public const int ID_WEST	= 1;
		public const int ID_NORTH	= 2;
		public const int ID_SOUTH	= 3;
	}
}
