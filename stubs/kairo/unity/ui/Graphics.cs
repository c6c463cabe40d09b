// Stand-in for the engine's drawing context: draws nothing, records text and sprites.
using System;
using System.Collections.Generic;
using System.Globalization;

using kairo.unity.graphics;

namespace kairo.unity.ui
{
	public class Graphics
	{
		/// <summary>
		/// Strings drawn since the last ClearRecord, each "x y text" (x, y after the origin, rounded).
		/// </summary>
		public static List<string> DrawnTexts = new List<string>();

		/// <summary>
		/// Sprite frames drawn since the last ClearRecord, each "resource seb frame x y".
		/// </summary>
		public static List<string> DrawnSprites = new List<string>();

		internal float originX_;
		internal float originY_;
		private readonly MeshManager meshManager_ = new MeshManager();

		public Graphics()
		{
		}

		public static void ClearRecord()
		{
			DrawnTexts.Clear();
			DrawnSprites.Clear();
		}

		internal void RecordText(string text, float x, float y)
		{
			DrawnTexts.Add(Round(x + originX_) + " " + Round(y + originY_) + " " + text);
		}

		internal void RecordSprite(string resource, int sebNo, int frame, float x, float y)
		{
			DrawnSprites.Add(resource + " " + sebNo.ToString(CultureInfo.InvariantCulture) + " " + frame.ToString(CultureInfo.InvariantCulture)
				+ " " + Round(x + originX_) + " " + Round(y + originY_));
		}

		private static string Round(float v)
		{
			return ((int)Math.Round(v, MidpointRounding.AwayFromZero)).ToString(CultureInfo.InvariantCulture);
		}

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return GetColorOfRGB(r, g, b, 255);
		}

		/// <summary>
		/// Packs 0xAARRGGBB.
		/// </summary>
		public static int GetColorOfRGB(int r, int g, int b, int a)
		{
			return ((a & 0xff) << 24) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
		}

		public void SetSharpnessEnable(bool enable)
		{
		}

		public void SetSharpnessEnable(bool enable, int a, int b, int c)
		{
		}

		/// <summary>
		/// Sets the translation of all following drawing.
		/// </summary>
		public void SetOrigin(float x, float y)
		{
			originX_ = x;
			originY_ = y;
		}

		public void SetColor(int color)
		{
		}

		public Font GetFont(string name)
		{
			return new Font(Font.DEFAULT_SIZE);
		}

		public void DrawString(string text, float x, float y)
		{
			RecordText(text, x, y);
		}

		public void DrawString(string text, float x, float y, int anchor)
		{
			RecordText(text, x, y);
		}

		public void DrawString(Font font, string text, float x, float y)
		{
			RecordText(text, x, y);
		}

		public void DrawString(Font font, string text, float x, float y, int anchor)
		{
			RecordText(text, x, y);
		}

		public void DrawString2(Font font, string text, float x, float y)
		{
			RecordText(text, x, y);
		}

		public void DrawString2(Font font, string text, float x, float y, int anchor)
		{
			RecordText(text, x, y);
		}

		public void DrawStringBold(string text, float x, float y, int edgeColor, int anchor)
		{
			RecordText(text, x, y);
		}

		public void DrawStringBold(Font font, string text, float x, float y, int edgeColor, int anchor)
		{
			RecordText(text, x, y);
		}

		public void DrawRect(float x, float y, float w, float h)
		{
		}

		public void FillRect(float x, float y, float w, float h)
		{
		}

		public void DrawLine(float x1, float y1, float x2, float y2, float width)
		{
		}

		public void DrawImage(Image image, float x, float y, int sx, int sy, int w, int h)
		{
		}

		public void DrawPolygons(Image texture, float[] vertices, float[] uvs, int[] colors, int[] indices, float[] normals)
		{
		}

		public void SetClip(float x, float y, float w, float h)
		{
		}

		public void ClearClip()
		{
		}

		public void SetRenderMode()
		{
		}

		public void SetRenderMode(int mode, int alpha)
		{
		}

		public void SetRenderMode(int mode, int alpha, int arg)
		{
		}

		public MeshManager GetMeshManager()
		{
			return meshManager_;
		}

		public void SetCurrentMeshManager(int index)
		{
		}

		public void GLClear(bool a, bool b, bool c, int color)
		{
		}

		public void Dispose(bool flag)
		{
		}
	}
}
