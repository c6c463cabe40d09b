using System;
using System.Collections.Generic;
using System.Globalization;

using java.lang;
using java.util;

namespace main
{
	public partial class AppData
	{
		// Queued z-sort objects: [layer, resType, order, depth, sebNo, frame, x, y, insertion number].
		private List<int[]> zSortObjects_ = new List<int[]>();

		/// <summary>
		/// Creates the sprite resources and the three sea tile images.
		/// </summary>
		public void LoadResources()
		{
			this.resCom_ = new kairo.unity.ui.ResourceManager("com", 256);
			this.resGame_ = new kairo.unity.ui.ResourceManager("game", 256);
			this.resBody_ = new kairo.unity.ui.ResourceManager("body", 256);
			this.resVehicle_ = new kairo.unity.ui.ResourceManager("vehicle", 256);
			this.imgSeaPattern_ = new kairo.unity.ui.Image[3];
			for(int i = 0; i < this.imgSeaPattern_.Length; i++) {
				this.imgSeaPattern_[i] = kairo.unity.ui.Image.CreateImage(44, 22, kairo.unity.ui.Image.Format.ARGB32, kairo.unity.ui.Image.Filter.Point);
			}
			this.DrawZSortObjectsDepthLayer_ = -1;
			this.RedrawSeaImagePattern();
		}

		public string CommaSeparate(int value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Draws sea pattern n into imgSeaPattern_[n]: frame n of the sea seb 100 of resGame_.
		/// </summary>
		public void RedrawSeaImagePattern()
		{
			for(int i = 0; i < this.imgSeaPattern_.Length; i++) {
				this.resGame_.DrawSeb(this.imgSeaPattern_[i].GetGraphics(), 0f, 0f, 100, i);
			}
		}

		/// <summary>
		/// The bar is drawn straight onto g, so the temporary target is g itself.
		/// </summary>
		public kairo.unity.ui.Graphics BeginTempRender(kairo.unity.ui.Graphics g)
		{
			return g;
		}

		public kairo.unity.ui.Graphics EndTempRender(kairo.unity.ui.Graphics g, int arg)
		{
			return g;
		}

		public void ClearZSortObjects()
		{
			this.zSortObjects_.Clear();
		}

		/// <summary>
		/// Draws the queued objects of the layer whose bit (1 << resType) is in mask, by depth then
		/// order. They stay queued: a later pass (2 translucent, 577 on top) may draw them again.
		/// </summary>
		public void DrawZSortObjects(kairo.unity.ui.Graphics g, int layer, int mask)
		{
			if(this.DrawZSortObjectsDepthLayer_ != -1) {
				g.GetMeshManager().SetDepthLayer(this.DrawZSortObjectsDepthLayer_);
			}
			List<int[]> list = this.zSortObjects_.FindAll(o => o[0] == layer && (mask & (1 << o[1])) != 0);
			list.Sort((a, b) => (a[3] != b[3]) ? a[3].CompareTo(b[3]) : (a[2] != b[2]) ? a[2].CompareTo(b[2]) : a[8].CompareTo(b[8]));
			foreach(int[] o in list) {
				kairo.unity.ui.ResourceManager resource = this.resBody_;
				int sebNo = o[4];
				switch(o[1]) {
				case 0:
				case 4:
					resource = this.resGame_;
					break;
				case 5:
					resource = this.resCom_;
					break;
				case 6:
					// The like/hate icon, the sprite its culling measures.
					resource = this.resCom_;
					sebNo = 94;
					break;
				case 2:
					resource = this.resVehicle_;
					break;
				}
				resource.DrawSeb(g, o[6], o[7], sebNo, o[5]);
			}
		}

		/// <summary>
		/// Queues an object; resType 0 is a speech bubble (resGame_, drawn at y), 4 resGame_, 5 resCom_,
		/// 6 the like/hate icon, 2 resVehicle_, others resBody_. Light side and time are not drawn here.
		/// </summary>
		public void InsertGameObject(int layer, int resType, int order, int depth, int sebNo, int frame, int x, int y)
		{
			this.zSortObjects_.Add(new int[] { layer, resType, order, depth, sebNo, frame, x, y, this.zSortObjects_.Count });
		}

		public void InsertGameObject(int layer, int resType, int order, int depth, int sebNo, int frame, int x, int y, int light)
		{
			this.InsertGameObject(layer, resType, order, depth, sebNo, frame, x, y);
		}

		public void InsertGameObject(int layer, int resType, int order, int depth, int sebNo, int frame, int x, int y, int light, int time)
		{
			this.InsertGameObject(layer, resType, order, depth, sebNo, frame, x, y);
		}

		public int[] GetBRectSeb(kairo.unity.ui.Seb seb, int x, int y, int frame)
		{
			int[] sprite = seb.GetSprite(0, frame);
			return new int[] { x + sprite[6], y + sprite[7], sprite[4], sprite[5] };
		}

		public int[] GetContainRect(int cx, int cy, int cw, int ch, int x, int y, int w, int h)
		{
			int left = System.Math.Max(cx, x);
			int top = System.Math.Max(cy, y);
			return new int[] { left, top, System.Math.Min(cx + cw, x + w) - left, System.Math.Min(cy + ch, y + h) - top };
		}

		/// <summary>
		/// Every caller's seb is one of resGame_; it is drawn unscaled, w and h are not applied.
		/// </summary>
		public void DrawSebScale(kairo.unity.ui.Graphics g, int x, int y, kairo.unity.ui.Seb seb, int frame, int w, int h)
		{
			seb.DrawFrame(g, x, y, this.resGame_.img, frame, -1);
		}

		public void DrawChipModel(kairo.unity.ui.Graphics g, data.ChipModel model, int x, int y, bool a, int frame, bool b)
		{
			// The picture of chip model n is seb n of resGame_.
			this.resGame_.DrawSeb(g, x, y, model.id_, frame);
		}

		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, string text, int x, int y)
		{
			this.DrawNumImage(g, sebNo, text, x, y, 0, 0);
		}

		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, string text, int x, int y, int anchor)
		{
			this.DrawNumImage(g, sebNo, text, x, y, anchor, 0);
		}

		/// <summary>
		/// Draws the digits of text with frames 0-9 of resCom_ seb sebNo, and the text itself for the
		/// screen record. arg is the string anchor (4 = right-aligned at x, as DrawString's).
		/// </summary>
		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, string text, int x, int y, int anchor, int arg)
		{
			kairo.unity.ui.Seb seb = this.resCom_.seb[sebNo];
			int width = 0;
			foreach(char c in text) {
				if(c >= '0' && c <= '9') {
					width += seb.GetSprite(0, c - '0')[4];
				}
			}
			int dx = ((arg & 4) != 0) ? x - width : x;
			foreach(char c in text) {
				if(c >= '0' && c <= '9') {
					seb.DrawFrame(g, dx, y, this.resCom_.img, c - '0', -1);
					dx += seb.GetSprite(0, c - '0')[4];
				}
			}
			g.DrawString(text, x, y, arg);
		}

		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, long value, int x, int y)
		{
			this.DrawNumImage(g, sebNo, value.ToString(CultureInfo.InvariantCulture), x, y, 0, 0);
		}

		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, long value, int x, int y, int anchor, int arg)
		{
			this.DrawNumImage(g, sebNo, value.ToString(CultureInfo.InvariantCulture), x, y, anchor, arg);
		}

		public void DrawNumImage(kairo.unity.ui.Graphics g, int sebNo, string prefix, long value, string suffix, int x, int y, int anchor, int arg)
		{
			this.DrawNumImage(g, sebNo, prefix + value.ToString(CultureInfo.InvariantCulture) + suffix, x, y, anchor, arg);
		}
	}
}
