/*
 * Holds one excursion event parsed from a tab-separated row: a type, an item id, an event script
 * and its talk text.
 */
using System;

using kairo.unity.util;

using java.lang;

namespace data
{
	public class ExcursionEventData : data.BaseData
	{
		public int type_;
		public int item_;
		public string eventTalkText_;
		public int[][] execsScript_;

		public ExcursionEventData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			string[] line = StringUtil.Split(src, "\t");
			type_			= JInteger.ParseInt(line[i++]);
			item_			= JInteger.ParseInt(line[i++]);
			execsScript_	= EventData.ReadScript(line[i++]);
			eventTalkText_	= line[i++];
		}
	}
}
