// Stand-in for the engine's image: a blank picture that knows its size and the sprite frame last drawn into it.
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

		/// <summary>
		/// "resource seb frame" of the sprite last drawn into the image, or null.
		/// </summary>
		internal string content_;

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
		/// A context for drawing into the image; it records nothing in the frame, a sprite it
		/// draws becomes the image's content.
		/// </summary>
		public Graphics GetGraphics()
		{
			return new Graphics(this);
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
