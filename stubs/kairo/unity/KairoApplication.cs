// Stand-in for the engine's application object (FormBase.app_): keeps the screen orientation and
// whether the game asked to end (the host then stops).
using System;

namespace kairo.unity
{
	public class KairoApplication
	{
		internal int orientation_;
		internal bool quit_;

		public void SetOrientation(int orientation)
		{
			orientation_ = orientation;
		}

		public void Quit()
		{
			quit_ = true;
		}
	}
}
