using System;

using kairo.unity.util;

using main;

namespace data
{
	public class RankData : data.BaseData
	{
		public string name_;
		public int[][] finalScript_;
		public int[][] hintScript_;
		public int[][][] bonus_;
		// The highest score of each exam category; 0 where the section does not judge it.
		public int[] maxScore_;

		public RankData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			// bonus_ has one ";"-separated entry per exam rank, each "item,count/item,count".
			string[] line = StringUtil.Split(src, "\t");
			name_			= line[i++];
			finalScript_	= EventData.ReadScript(line[i++]);
			hintScript_		= EventData.ReadScript(line[i++]);
			bonus_			= AppData.GetInt3Array(line[i++]);
			maxScore_		= AppData.GetIntArray(line[i++]);
		}
	}
}
