// Stand-in for the engine's font: measures text at a fixed 6 px per narrow and 12 px per wide character.
using System;

namespace kairo.unity.ui
{
	public class Font
	{
		internal const int DEFAULT_SIZE = 12;

		private readonly int size_;

		/// <summary>
		/// size in pixels; 12 gives 6 px per narrow character and 12 px per wide one.
		/// </summary>
		public Font(int size)
		{
			size_ = size;
		}

		public float StringWidthF(string s)
		{
			return TextWidth(s) * size_ / (float)DEFAULT_SIZE;
		}

		/// <summary>
		/// Width at the default size: 6 for ASCII and half-width katakana, 12 for the rest.
		/// </summary>
		internal static int TextWidth(string s)
		{
			int width = 0;
			if(s == null) { return 0; }
			foreach(char c in s) {
				width += CharWidth(c);
			}
			return width;
		}

		internal static int CharWidth(char c)
		{
			return (c < 0x80 || (c >= 0xff61 && c <= 0xff9f)) ? 6 : 12;
		}
	}
}
