// Stand-in for java.lang.Integer: a boxed int and Integer.parseInt.
using System;

namespace java.lang
{
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		/// <summary>
		/// Integer.parseInt: an optional '+' or '-' and then one or more decimal digits, nothing else.
		/// Throws FormatException on null, empty or invalid text and on values outside int.
		/// </summary>
		public static int ParseInt(string s)
		{
			if(s == null) { throw new FormatException("null"); }
			int i = 0;
			bool negative = false;
			if(s.Length > 0 && (s[0] == '-' || s[0] == '+')) {
				negative = (s[0] == '-');
				i = 1;
			}
			if(i >= s.Length) { throw new FormatException("For input string: \"" + s + "\""); }
			long value = 0;
			for(; i < s.Length; i++) {
				char c = s[i];
				if(c < '0' || c > '9') { throw new FormatException("For input string: \"" + s + "\""); }
				value = value * 10 + (c - '0');
				if(value > (long)int.MaxValue + 1) { throw new FormatException("For input string: \"" + s + "\""); }
			}
			if(negative) { value = -value; }
			if(value > int.MaxValue) { throw new FormatException("For input string: \"" + s + "\""); }
			return (int)value;
		}
	}
}
