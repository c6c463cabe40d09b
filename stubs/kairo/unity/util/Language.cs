// Stand-in for the engine's language settings: the game runs in Japanese.
using System;

namespace kairo.unity.util
{
	public static class Language
	{
		public static string GetLanguageCode()
		{
			return "ja-JP";
		}

		/// <summary>
		/// True when the year and month are shown Japanese style.
		/// </summary>
		public static bool IsJapaneseStyleCalendar()
		{
			return true;
		}

		public static bool Japanese()
		{
			return true;
		}
	}
}
