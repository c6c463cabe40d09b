using UnityEngine;


using kairo.unity;
using kairo.common.cfg;
using kairo.unity.util;

namespace cfg
{
	public class MyConfig : Config
	{
		public static int APPLI_TYPE = 2;
		public static bool DEBUG = false;
		public static bool PTW = false;
		public static bool COUNT_ENABLE = DEBUG ? true : false;
		public static bool PRINT = DEBUG ? true : false;
		public static bool USE_UNUSE_CHECK = DEBUG ? (!PTW) : false;

		public static int LANGUAGE = 1;
		public static bool LOWDEPTH_TEST = false;
		public static bool FULLSCREEN = false;

		public static int AD_SIZE = 0;
		public static bool LOCALIZE_FONT_SCALE = false;
		public static bool ICLOUD = true;

		#if UNITY_ANDROID  || UNITY_IPHONE
		public static string BASE64_PUBLIC_KEY = "YOUR_BASE64_PUBLIC_KEY";
		public static string AD_UNIT_ID = string.Empty;
		#endif

		public static bool TRACE_URL = true;

		public static bool DEBUG_UID = true;
		public static string UID = "NULLGWDOCOMO";

		public static bool REGIST_ENABLE = true;

		public static bool TRIAL_VERSION = false;

		public static bool ADMOB_ENABLE = false;

		public static bool DEBUG_CMD = DEBUG ? true : false;
		public static bool SHOW_DEBUG = DEBUG ? (!PTW) : false;
		public static bool SHOW_FPS = DEBUG ? (!PTW) : false;
		public static bool SHOW_MEM = DEBUG ? false : false;
		public static bool UNITY_EDITOR = false;


		//
		// アプリ設定
		//

		public static int PID				= 40;
		public static string APPLI_NAME		= "Cruise_en";
		public static string OUTPUT_CSV_NAME	= "World Cruise Story";
	}
}
