// Stand-in for java.lang.String's static helpers.
using System;
using System.Globalization;

namespace java.lang
{
	public static class JString
	{
		/// <summary>
		/// String.valueOf(int): decimal text with no separators.
		/// </summary>
		public static string ValueOf(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
