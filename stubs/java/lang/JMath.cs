// Stand-in for java.lang.Math.
using System;

namespace java.lang
{
	/// <summary>
	/// Imitates java.lang.Math with only the float Abs, which passes straight to System.Math.Abs.
	/// </summary>
	public static class JMath
	{
		public static float Abs(float value)
		{
			return Math.Abs(value);
		}
	}
}
