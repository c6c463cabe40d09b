using System;

namespace data
{
	public class EventData : data.BaseData
	{
		public static string[] stringTable_;
		public int[][] execsScript_;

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
