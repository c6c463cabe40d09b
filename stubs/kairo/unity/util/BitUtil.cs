// Stand-in for the engine's bit-flag helpers.
using System;

namespace kairo.unity.util
{
	public static class BitUtil
	{
		/// <summary>
		/// value with the given bits cleared.
		/// </summary>
		public static int Off(int value, int bits)
		{
			return value & ~bits;
		}

		/// <summary>
		/// True when any of the given bits is set in value.
		/// </summary>
		public static bool Check(int value, int bits)
		{
			return (value & bits) != 0;
		}
	}
}
