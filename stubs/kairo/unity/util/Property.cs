// Stand-in for the engine's save record: typed slot arrays made from default tables.
using System;

namespace kairo.unity.util
{
	public class Property
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;

		/// <summary>
		/// A record holding copies of the defaults (bins copied deeply). defP is the record's
		/// id/version header; nothing reads it here.
		/// </summary>
		public Property(int[] defP, int[] defI, long[] defL, string[] defS, byte[][] defB)
		{
			ints = defI == null ? null : (int[])defI.Clone();
			lngs = defL == null ? null : (long[])defL.Clone();
			strs = defS == null ? null : (string[])defS.Clone();
			if(defB != null) {
				bins = new byte[defB.Length][];
				for(int i = 0; i < defB.Length; i++) {
					bins[i] = defB[i] == null ? null : (byte[])defB[i].Clone();
				}
			}
		}

		/// <summary>
		/// Writes the slot arrays through StreamUtil: ints, longs, strings, byte tables.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteInts(os, ints);
			StreamUtil.WriteInt(os, lngs.Length);
			for(int i = 0; i < lngs.Length; i++) { StreamUtil.WriteLong(os, lngs[i]); }
			StreamUtil.WriteInt(os, strs.Length);
			for(int i = 0; i < strs.Length; i++) { StreamUtil.WriteString(os, strs[i]); }
			StreamUtil.WriteInt(os, bins.Length);
			for(int i = 0; i < bins.Length; i++) {
				StreamUtil.WriteInt(os, bins[i].Length);
				for(int n = 0; n < bins[i].Length; n++) { StreamUtil.WriteByte(os, (sbyte)bins[i][n]); }
			}
		}

		public void Deserialize(java.io.InputStream stream)
		{
			ints = StreamUtil.ReadInts(stream);
			lngs = new long[StreamUtil.ReadInt(stream)];
			for(int i = 0; i < lngs.Length; i++) { lngs[i] = StreamUtil.ReadLong(stream); }
			strs = new string[StreamUtil.ReadInt(stream)];
			for(int i = 0; i < strs.Length; i++) { strs[i] = StreamUtil.ReadString(stream); }
			bins = new byte[StreamUtil.ReadInt(stream)][];
			for(int i = 0; i < bins.Length; i++) {
				bins[i] = new byte[StreamUtil.ReadInt(stream)];
				for(int n = 0; n < bins[i].Length; n++) { bins[i][n] = (byte)StreamUtil.ReadByte(stream); }
			}
		}
	}
}
