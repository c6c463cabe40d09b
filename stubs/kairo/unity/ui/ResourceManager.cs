// Stand-in for the engine's loaded sprite resource: blank sprites under a name, drawing records them.
using System;

namespace kairo.unity.ui
{
	public class ResourceManager
	{
		private const int IMAGE_SIZE = 16;

		public string name;
		public Seb[] seb;
		public Image[] img;

		/// <summary>
		/// A resource called name with sebCount sprites and one blank image.
		/// </summary>
		public ResourceManager(string name, int sebCount)
		{
			this.name = name;
			seb = new Seb[sebCount];
			for(int i = 0; i < sebCount; i++) {
				seb[i] = new Seb(name, i);
			}
			img = new Image[] { Image.CreateImage(IMAGE_SIZE, IMAGE_SIZE, Image.Format.ARGB32, Image.Filter.Point) };
		}

		public void DrawSeb(Graphics g, float x, float y, int sebNo)
		{
			DrawSeb(g, x, y, sebNo, 0);
		}

		public void DrawSeb(Graphics g, float x, float y, int sebNo, int frame)
		{
			seb[sebNo].DrawFrame(g, x, y, img, frame, -1);
		}

		public void Dispose()
		{
		}
	}
}
