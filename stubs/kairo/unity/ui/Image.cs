// Stand-in for the engine's image: a blank picture that only knows its size.
using System;

using UnityEngine;

namespace kairo.unity.ui
{
	public class Image
	{
		public enum Format
		{
			ARGB32 = 0,
			RGB = 1,
		}

		public enum Filter
		{
			Point = 0,
			Default = 1,
		}

		private readonly int width_;
		private readonly int height_;
		private readonly Texture2D texture_ = new Texture2D();

		private Image(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public static Image CreateImage(int width, int height, Format format, Filter filter)
		{
			return new Image(width, height);
		}

		public int GetWidth()
		{
			return width_;
		}

		public int GetHeight()
		{
			return height_;
		}

		/// <summary>
		/// A context for drawing into the image; what it draws is recorded like the screen's.
		/// </summary>
		public Graphics GetGraphics()
		{
			return new Graphics();
		}

		public Texture GetImage()
		{
			return texture_;
		}

		public void Dispose()
		{
		}
	}
}
