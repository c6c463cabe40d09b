// Stand-in for a sprite-sheet entry ("seb") of a resource: every frame is a blank 16x16 sprite, drawing records it.
using System;

namespace kairo.unity.ui
{
	public class Seb
	{
		private const int MAX_FRAME = 4;
		private const int SPRITE_SIZE = 16;

		private readonly string resourceName_;
		private readonly int sebNo_;
		private int frame_;

		public Seb(string resourceName, int sebNo)
		{
			resourceName_ = resourceName;
			sebNo_ = sebNo;
		}

		/// <summary>
		/// Clip for all Seb drawing; nothing is drawn, so nothing is clipped.
		/// </summary>
		public static void SetClip(int x, int y, int w, int h)
		{
		}

		public static void ClearClip()
		{
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] img, int frame, int arg)
		{
			g.RecordSprite(resourceName_, sebNo_, frame, x, y);
		}

		/// <summary>
		/// Draws the frame of this sprite's own animation (see Frame).
		/// </summary>
		public void Draw(Graphics g, float x, float y, Image[] img, int arg)
		{
			g.RecordSprite(resourceName_, sebNo_, frame_, x, y);
		}

		/// <summary>
		/// Advances the own animation one frame, wrapping after the last.
		/// </summary>
		public void Frame()
		{
			frame_ = (frame_ + 1) % GetMaxFrame();
		}

		/// <summary>
		/// Sprite record: [0] number, [1] image index, [2],[3] source x,y, [4],[5] width,height,
		/// [6],[7] draw offset x,y.
		/// </summary>
		public int[] GetSprite(int no, int frame)
		{
			return new int[] { no, 0, 0, 0, SPRITE_SIZE, SPRITE_SIZE, 0, 0 };
		}

		public int GetMaxFrame()
		{
			return MAX_FRAME;
		}
	}
}
