// Stand-in for the engine's application object (FormBase.app_): keeps the screen orientation.
using System;

namespace kairo.unity
{
	public class KairoApplication
	{
		internal int orientation_;

		public void SetOrientation(int orientation)
		{
			orientation_ = orientation;
		}
	}
}
