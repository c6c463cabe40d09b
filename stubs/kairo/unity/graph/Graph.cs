// Stand-in for the engine's easing helper.
using System;

namespace kairo.unity.graph
{
	public static class Graph
	{
		/// <summary>
		/// The value eased from start to end over `frames` steps at step `now` (clamped to 0..frames).
		/// type 0 is linear; any other type is an ease-out 1 - (1 - t)^p with p = 1 + type / 50, so
		/// 50 is quadratic, 60 a little stronger, 100 cubic, and larger codes stronger still.
		/// </summary>
		public static int Easing(int start, int end, int frames, int now, int type)
		{
			if(frames <= 0 || now >= frames) { return end; }
			if(now <= 0) { return start; }
			double t = (double)now / frames;
			if(type > 0) {
				double p = 1.0 + type / 50.0;
				t = 1.0 - Math.Pow(1.0 - t, p);
			}
			return (int)Math.Round(start + (end - start) * t, MidpointRounding.AwayFromZero);
		}
	}
}
