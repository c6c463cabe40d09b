namespace game
{
	public class DelayEvent
	{
		public int delayId_;
		public int line_;
		public int hour_;
		public int rideChara_;
		public string args_;
		public int[] argi_;
		// Delay left before the script resumes; 0 resumes when the form closes.
		public int wait_;

		public DelayEvent()
		{
		}

		public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
		{
			delayId_	= delayId;
			line_		= line;
			wait_		= wait;
			hour_		= hour;
			rideChara_	= rideChara;
			args_		= args;
			argi_		= argi;
		}
	}
}
