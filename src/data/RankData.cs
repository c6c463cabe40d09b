using System;

namespace data
{
	public class RankData : data.BaseData
	{
		public string name_;
		public int[][] finalScript_;
		public int[][] hintScript_;
		public int[][][] bonus_;
	}
}
