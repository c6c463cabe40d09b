using System;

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

		public DelayEvent()
		{
			throw new NotImplementedException();
		}

		public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
		{
			throw new NotImplementedException();
		}
	}
}
