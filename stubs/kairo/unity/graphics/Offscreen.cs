// Stand-in for the engine's cached offscreen render target: keeps no image, runs its render callbacks on Draw.
using System;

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
		/// Transform of static mesh set `index`; there are no meshes here, so nothing is kept.
		/// </summary>
		public void SetMultiStaticsTransform(int index, int x, int y, int z, float scaleX, float scaleY)
		{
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
		/// translated by (x, y), so what they draw is recorded in the frame.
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
					staticRender_(g, this);
				}
				if(render_(g, this)) {
					IsEmpty = false;
				}
			}
			finally {
				g.SetOrigin(originX, originY);
			}
		}
	}
}
