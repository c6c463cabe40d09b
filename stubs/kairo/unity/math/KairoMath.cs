// Stand-in for the engine's math helpers.
using System;

namespace kairo.unity.math
{
	public static class KairoMath
	{
		/// <summary>
		/// True when rectangle (x1, y1, w1, h1) and rectangle (x2, y2, w2, h2) overlap; rectangles that
		/// only touch at an edge do not.
		/// </summary>
		public static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}
	}
}
