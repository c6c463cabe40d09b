// Stand-in for the engine's cached offscreen render target: keeps no image, runs its render callbacks on Draw
// and keeps the static pass's sprites to record them again, moved, on every Draw.
using System;
using System.Collections.Generic;

using kairo.unity.ui;

namespace kairo.unity.graphics
{
	/// <summary>
	/// Render callback; true when it drew.
	/// </summary>
	public delegate bool OffscreenRenderer(Graphics g, Offscreen offscreen);

	/// <summary>
	/// Layout callback: buffer size, pixel format and filter.
	/// </summary>
	public delegate void OffscreenLayout(out int width, out int height, out Image.Format format, out Image.Filter filter);

	public class Offscreen
	{
		private readonly OffscreenRenderer render_;
		private readonly OffscreenRenderer staticRender_;
		private readonly OffscreenLayout layout_;
		private bool laidOut_;
		private bool staticsDue_ = true;
		private readonly Dictionary<int, List<(string, float, float)>> statics_ = new Dictionary<int, List<(string, float, float)>>();
		private readonly Dictionary<int, int[]> staticsTransforms_ = new Dictionary<int, int[]>();

		/// <summary>
		/// True until the render callback first returns true.
		/// </summary>
		public bool IsEmpty { get; private set; } = true;

		private Offscreen(OffscreenRenderer render, OffscreenRenderer staticRender, OffscreenLayout layout)
		{
			render_ = render;
			staticRender_ = staticRender;
			layout_ = layout;
		}

		/// <summary>
		/// The two ints (GameForm passes 0, 1) matter only to a real renderer.
		/// </summary>
		public static Offscreen CreateOffscreen(OffscreenRenderer render, OffscreenRenderer staticRender, OffscreenLayout layout, int arg0, int arg1)
		{
			return new Offscreen(render, staticRender, layout);
		}

		/// <summary>
		/// Transform of static mesh set `index`; only the x, y shift is kept.
		/// </summary>
		public void SetMultiStaticsTransform(int index, int x, int y, int z, float scaleX, float scaleY)
		{
			staticsTransforms_[index] = new int[] { x, y };
		}

		/// <summary>
		/// Has the static pass run again on the next Draw.
		/// </summary>
		public void RenderStatics()
		{
			staticsDue_ = true;
		}

		/// <summary>
		/// Runs the layout once, the static pass when due, then the render pass, all straight onto g
		/// translated by (x, y), so what they draw is recorded in the frame. The static pass's sprites
		/// are kept per mesh set and recorded after the render pass, shifted by the set's transform.
		/// </summary>
		public void Draw(Graphics g, float x, float y)
		{
			if(!laidOut_) {
				int width, height;
				Image.Format format;
				Image.Filter filter;
				layout_(out width, out height, out format, out filter);
				laidOut_ = true;
			}
			float originX = g.originX_;
			float originY = g.originY_;
			g.SetOrigin(originX + x, originY + y);
			try {
				if(staticsDue_) {
					staticsDue_ = false;
					statics_.Clear();
					g.statics_ = statics_;
					try {
						staticRender_(g, this);
					}
					finally {
						g.statics_ = null;
					}
				}
				if(render_(g, this)) {
					IsEmpty = false;
				}
				foreach(KeyValuePair<int, List<(string, float, float)>> set in statics_) {
					int[] shift;
					if(!staticsTransforms_.TryGetValue(set.Key, out shift)) {
						shift = new int[2];
					}
					foreach((string content, float sx, float sy) in set.Value) {
						g.RecordContent(content, sx + shift[0], sy + shift[1]);
					}
				}
			}
			finally {
				g.SetOrigin(originX, originY);
			}
		}
	}
}
