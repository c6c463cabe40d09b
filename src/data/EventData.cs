using System;

using kairo.unity.util;

namespace data
{
	public class EventData : data.BaseData
	{
		public static string[] stringTable_;
		public int[][] execsScript_;
		// Checked as time goes on; an empty term leaves the event to scripts and screens.
		public int[][] termScript_;

		public EventData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			string[] line = StringUtil.Split(src, "\t");
			execsScript_	= ReadScript(line[i++]);
			termScript_		= (i < line.Length) ? ReadScript(line[i++]) : new int[0][];
		}

		/// <summary>
		/// Reads a script column: lines split by "/", values by ",", "$n" for argument n. Each call
		/// gives a fresh array, which GetDelayId tells apart by reference.
		/// </summary>
		public static int[][] ReadScript(string src)
		{
			return main.AppData.GetInt2Array(src);
		}
	}
}
