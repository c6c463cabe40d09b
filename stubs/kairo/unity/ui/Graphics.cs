// Stand-in for the engine's drawing context: draws nothing, records text and sprites (an image's context
// keeps its last sprite as the image's content instead).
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
		private readonly Image target_;
		private int meshIndex_;

		/// <summary>
		/// While an Offscreen's static pass runs: its sprites per mesh index, kept apart from the frame.
		/// </summary>
		internal Dictionary<int, List<(string, float, float)>> statics_;

		public Graphics()
		{
		}

		internal Graphics(Image target)
		{
			target_ = target;
		}

		public static void ClearRecord()
		{
			DrawnTexts.Clear();
			DrawnSprites.Clear();
		}

		internal void RecordText(string text, float x, float y)
		{
			if(target_ != null) {
				return;
			}
			DrawnTexts.Add(Round(x + originX_) + " " + Round(y + originY_) + " " + text);
		}

		internal void RecordSprite(string resource, int sebNo, int frame, float x, float y)
		{
			RecordContent(resource + " " + sebNo.ToString(CultureInfo.InvariantCulture) + " " + frame.ToString(CultureInfo.InvariantCulture), x, y);
		}

		/// <summary>
		/// Records a sprite "resource seb frame" drawn at (x, y).
		/// </summary>
		internal void RecordContent(string content, float x, float y)
		{
			if(target_ != null) {
				target_.content_ = content;
				return;
			}
			if(statics_ != null) {
				List<(string, float, float)> list;
				if(!statics_.TryGetValue(meshIndex_, out list)) {
					list = new List<(string, float, float)>();
					statics_[meshIndex_] = list;
				}
				list.Add((content, x, y));
				return;
			}
			DrawnSprites.Add(content + " " + Round(x + originX_) + " " + Round(y + originY_));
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

		/// <summary>
		/// Records the image's content, if any, at (x, y); the source rectangle is not kept.
		/// </summary>
		public void DrawImage(Image image, float x, float y, int sx, int sy, int w, int h)
		{
			if(image.content_ != null) {
				RecordContent(image.content_, x, y);
			}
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

		/// <summary>
		/// Selects the static mesh set that following sprites of a static pass belong to.
		/// </summary>
		public void SetCurrentMeshManager(int index)
		{
			meshIndex_ = index;
		}

		public void GLClear(bool a, bool b, bool c, int color)
		{
		}

		public void Dispose(bool flag)
		{
		}
	}
}
