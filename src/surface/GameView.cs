using System;

using kairo.unity.ui;

namespace surface
{
	public class GameView
	{
		public int lastTouchX;
		public int lastTouchY;

		// The width the layouts are designed for; wider views are centred.
		private const int DESIGN_WIDTH = 240;

		private static GameView instance_;
		// Registered touch areas: {key, x, y, w, h, value}.
		private java.util.Vector touches_ = new java.util.Vector();
		private int firstTouchKey_ = -1;
		private int width_;
		private int height_;

		public static surface.GameView GetInstance()
		{
			if(instance_ == null) { instance_ = new GameView(); }
			return instance_;
		}

		/// <summary>
		/// The size of the view the host gives the game, in pixels.
		/// </summary>
		public void SetSize(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public int GetGameWidth()
		{
			return width_;
		}

		public int GetGameHeight()
		{
			return height_;
		}

		public float GetScaleRatio()
		{
			return (float)width_ / DESIGN_WIDTH;
		}

		/// <summary>
		/// The soft labels are pushed by the host, so the view has no soft-key side bars.
		/// </summary>
		public int GetSideSoftWidth()
		{
			return 0;
		}

		/// <summary>
		/// The host's view is a plain rectangle with no notch or rounded corners.
		/// </summary>
		public kairo.unity.type.Padding GetBezellessSafeArea()
		{
			return new kairo.unity.type.Padding();
		}

		/// <summary>
		/// True while the screen is touched by a touch that began in an area registered with key
		/// id; lastTouchX/Y follow it.
		/// </summary>
		public bool CheckFirstTouch(int id)
		{
			Canvas canvas = Canvas.GetInstance();
			if(!canvas.IsTouching()) { return false; }
			lastTouchX = canvas.GetTouchX();
			lastTouchY = canvas.GetTouchY();
			if(canvas.IsTouchPulse()) {
				firstTouchKey_ = -1;
				// The area registered last lies on top.
				for(int i = touches_.Size() - 1; i >= 0; --i) {
					int[] t = (int[])touches_.ElementAt(i);
					if(t[1] <= lastTouchX && lastTouchX < t[1] + t[3] && t[2] <= lastTouchY && lastTouchY < t[2] + t[4]) {
						firstTouchKey_ = t[0];
						break;
					}
				}
			}
			return firstTouchKey_ == id;
		}

		/// <summary>
		/// Drops every registered touch area; the forms register theirs again as they draw.
		/// </summary>
		public void ClearTouchComponent()
		{
			touches_.RemoveAllElements();
		}

		/// <summary>
		/// A touch area for key with no rectangle: the whole screen.
		/// </summary>
		public static void AddTouch(int key)
		{
			GetInstance().touches_.AddElement(new int[]{ key, 0, 0, instance_.width_, instance_.height_, 0 });
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h)
		{
			AddTouch(g, key, x, y, w, h, 0);
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h, int value)
		{
			GetInstance().touches_.AddElement(new int[]{ key, x, y, w, h, value });
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h, int value, kairo.unity.surface.TouchOption option)
		{
			AddTouch(g, key, x, y, w, h, value);
		}
	}
}
