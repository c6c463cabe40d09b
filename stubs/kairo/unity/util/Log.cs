// Stand-in for the engine's trace log: writes to standard error while Config.PRINT is on.
using System;

using kairo.common.cfg;

namespace kairo.unity.util
{
	public static class Log
	{
		public static void Info(string message, object arg)
		{
			if(!Config.PRINT) { return; }
			Console.Error.WriteLine(arg == null ? message : message + " " + arg);
		}

		public static void Info(Exception e)
		{
			if(!Config.PRINT) { return; }
			Console.Error.WriteLine(e);
		}
	}
}
