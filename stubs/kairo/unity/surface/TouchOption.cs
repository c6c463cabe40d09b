// Stand-in for the engine's touch-area option.
using System;

namespace kairo.unity.surface
{
	public class TouchOption
	{
		public readonly int option_;

		private TouchOption(int option)
		{
			option_ = option;
		}

		public static TouchOption Create(int option)
		{
			return new TouchOption(option);
		}
	}
}
