using System;

namespace data
{
	public class ExcursionEventData : data.BaseData
	{
		public int type_;
		public int item_;
		public string eventTalkText_;
		public int[][] execsScript_;
	}
}
