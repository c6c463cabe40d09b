// Stand-in for the engine's configuration base class (cfg.MyConfig derives from it).
using System;

namespace kairo.common.cfg
{
	public class Config
	{
		public static bool DEBUG = false;
		public static bool PRINT = false;
	}
}
