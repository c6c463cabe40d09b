using System;

namespace surface
{
	public class GameView
	{
		public int lastTouchX;
		public int lastTouchY;

		private static GameView instance_;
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
			throw new NotImplementedException();
		}

		public int GetSideSoftWidth()
		{
			throw new NotImplementedException();
		}

		public kairo.unity.type.Padding GetBezellessSafeArea()
		{
			throw new NotImplementedException();
		}

		public bool CheckFirstTouch(int id)
		{
			throw new NotImplementedException();
		}

		public void ClearTouchComponent()
		{
			throw new NotImplementedException();
		}

		public static void AddTouch(int key)
		{
			throw new NotImplementedException();
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h)
		{
			throw new NotImplementedException();
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h, int value)
		{
			throw new NotImplementedException();
		}

		public static void AddTouch(kairo.unity.ui.Graphics g, int key, int x, int y, int w, int h, int value, kairo.unity.surface.TouchOption option)
		{
			throw new NotImplementedException();
		}
	}
}
