// Stand-in for the engine's inset record (the view's safe area).
using System;

namespace kairo.unity.type
{
	public struct Padding
	{
		public int Left;
		public int Right;
	}
}
