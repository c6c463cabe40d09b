using System;

using kairo.unity.util;

using java.lang;

namespace data
{
	public class InvestData : data.BaseData
	{
		public string name_;
		public int type_;
		public int state_;
		public bool new_;
		public int inviteChara_;
		// Days since the invest or its finish.
		public int days_;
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

		int			cost_;

		public const int FLAG_INIT		= 0x01;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_FINDED	= 1;
		// Invested, then finished and waiting for its result; done once the result is known.
		public const int STATE_INVEST	= 2;
		public const int STATE_DONE		= 3;
		public const int STATE_FINISH	= 4;

		public InvestData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			string[] line = StringUtil.Split(src, "\t");
			name_				= line[i++];
			type_				= JInteger.ParseInt(line[i++]);
			cost_				= JInteger.ParseInt(line[i++]);
			inviteChara_		= JInteger.ParseInt(line[i++]);
			findScript_			= EventData.ReadScript(line[i++]);
			investScript_		= EventData.ReadScript(line[i++]);
			finishScript_		= EventData.ReadScript(line[i++]);
			successScript_		= EventData.ReadScript(line[i++]);
			failureScript_		= EventData.ReadScript(line[i++]);
			findTalkText_		= line[i++];
			investTalkText_		= line[i++];
			finishTalkText_		= line[i++];
			successTalkText_	= line[i++];
			failureTalkText_	= line[i++];
			flag_				= JInteger.ParseInt(line[i++]);
		}

		public void NewGame()
		{
			new_	= false;
			days_	= 0;
			state_	= STATE_UNFINDED;
			if(Check(FLAG_INIT)) { state_ = STATE_FINDED; }
		}

		public int GetCost()
		{
			return cost_;
		}
	}
}
