// Stand-in for the engine's mesh depth control: there are no meshes, so it does nothing.
using System;

namespace kairo.unity.graphics
{
	public class MeshManager
	{
		public void SetDepthLayer(int layer)
		{
		}

		public void SetDepth(int depth, bool flag)
		{
		}

		public void SetDepthFront()
		{
		}
	}
}
