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
	}
}
