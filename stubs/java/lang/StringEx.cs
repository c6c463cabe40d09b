// Stand-in for Java's String instance methods, applied to C# strings.
using System;

namespace java.lang
{
	public static class StringEx
	{
		/// <summary>
		/// Length of s; 0 for null (save strings may be unset).
		/// </summary>
		public static int Length(string s)
		{
			return s == null ? 0 : s.Length;
		}

		/// <summary>
		/// Java substring(begin, end): end is exclusive.
		/// </summary>
		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}

		public static char CharAt(string s, int index)
		{
			return s[index];
		}
	}
}
