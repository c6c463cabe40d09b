using System;

namespace data
{
	public class InvestData : data.BaseData
	{
		public string name_;
		public int type_;
		public int state_;
		public bool new_;
		public int inviteChara_;
		public string findTalkText_;
		public string investTalkText_;
		public string finishTalkText_;
		public string successTalkText_;
		public string failureTalkText_;
		public int[][] findScript_;
		public int[][] investScript_;
		public int[][] finishScript_;
		public int[][] successScript_;
		public int[][] failureScript_;

		public int GetCost()
		{
			throw new NotImplementedException();
		}
	}
}
