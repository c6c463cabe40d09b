// Stand-in for the engine's key codes (Canvas key bits).
using System;

namespace kairo.unity.ui
{
	public static class KAIROKeyPad
	{
		// FIRE is the bit after DOWN.
		public const int KEY_LEFT	= 65536;
		public const int KEY_UP		= 131072;
		public const int KEY_RIGHT	= 262144;
		public const int KEY_DOWN	= 524288;
		public const int KEY_FIRE	= 1048576;
	}
}
