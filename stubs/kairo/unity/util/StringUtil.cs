// Stand-in for the engine's string helpers.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace kairo.unity.util
{
	public static class StringUtil
	{
		/// <summary>
		/// Splits src at every separator, keeping all empty fields, the trailing ones too.
		/// </summary>
		public static string[] Split(string src, string separator)
		{
			return src.Split(new string[] { separator }, StringSplitOptions.None);
		}

		/// <summary>
		/// Replaces each &lt;n&gt; in src by field n of the tab-separated args; a tag with no such field
		/// stays, and null args change nothing.
		/// </summary>
		public static string Replace(string src, string args)
		{
			if(src == null || args == null) { return src; }
			string[] fields = Split(args, "\t");
			return Regex.Replace(src, "<([0-9]+)>", delegate(Match m) {
				int n;
				if(int.TryParse(m.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out n) && n < fields.Length) {
					return fields[n];
				}
				return m.Value;
			});
		}

		/// <summary>
		/// Right-justifies s in width columns by padding spaces on the left; a narrow character
		/// (ASCII, half-width katakana) takes one column, any other two. Longer text is kept whole.
		/// </summary>
		public static string FormatString(string s, int width)
		{
			if(s == null) { s = string.Empty; }
			int columns = 0;
			foreach(char c in s) {
				columns += (c < 0x80 || (c >= 0xff61 && c <= 0xff9f)) ? 1 : 2;
			}
			if(columns >= width) { return s; }
			return new string(' ', width - columns) + s;
		}
	}
}
