// Stand-in for the engine's wrapped text layout: wraps at 6 px per narrow and 12 px per wide character, records each line.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace kairo.unity.ui
{
	public class TextLayout
	{
		private const int FONT_HEIGHT = 12;

		private int width_;
		private int height_;
		private int lineSpace_;
		private string text_ = string.Empty;
		private List<string> lines_ = new List<string>();

		/// <summary>
		/// The two flags matter only to a real renderer.
		/// </summary>
		public TextLayout(bool a, bool b)
		{
		}

		/// <summary>
		/// Draws text wrapped to width w from (x, y), the lines that fit in height h.
		/// </summary>
		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color, int anchor, int arg)
		{
			List<string> lines = Layout(text, (int)w);
			for(int i = 0; i < lines.Count; i++) {
				int top = i * FONT_HEIGHT;
				if(i > 0 && top + FONT_HEIGHT > h) { break; }
				if(lines[i].Length > 0) { g.RecordText(lines[i], x, y + top); }
			}
		}

		/// <summary>
		/// Draws the laid-out lines from (x, y), scrolled up by scrollY; only lines wholly inside
		/// the height set by SetSize are drawn.
		/// </summary>
		public void Draw(Graphics g, int x, int y, int scrollY)
		{
			int lineHeight = FONT_HEIGHT + lineSpace_;
			for(int i = 0; i < lines_.Count; i++) {
				int top = i * lineHeight - scrollY;
				if(top < 0 || (height_ > 0 && top + FONT_HEIGHT > height_)) { continue; }
				if(lines_[i].Length > 0) { g.RecordText(lines_[i], x, y + top); }
			}
		}

		public void SetSize(int w, int h)
		{
			width_ = w;
			height_ = h;
		}

		/// <summary>
		/// Nothing is drawn, so the colour is not kept.
		/// </summary>
		public void SetColor(int color)
		{
		}

		public void SetLineSpace(int space)
		{
			lineSpace_ = space;
		}

		public void SetText(string text)
		{
			text_ = text ?? string.Empty;
		}

		/// <summary>
		/// Lays out the text; GetHeight is valid afterwards.
		/// </summary>
		public void Flush()
		{
			lines_ = Layout(text_, width_);
		}

		public int GetHeight()
		{
			return lines_.Count * (FONT_HEIGHT + lineSpace_);
		}

		/// <summary>
		/// Splits text into lines at '\n' and wherever the next character would pass width
		/// (no wrapping when width is 0 or less). Colour tags &lt;co=RRGGBB&gt; and &lt;/co&gt; are dropped.
		/// </summary>
		private static List<string> Layout(string text, int width)
		{
			List<string> lines = new List<string>();
			if(string.IsNullOrEmpty(text)) { return lines; }
			text = Regex.Replace(text, "<co=[0-9A-Fa-f]{6}>|</co>", string.Empty);
			foreach(string paragraph in text.Split('\n')) {
				StringBuilder line = new StringBuilder();
				int lineWidth = 0;
				foreach(char c in paragraph) {
					int cw = Font.CharWidth(c);
					if(width > 0 && line.Length > 0 && lineWidth + cw > width) {
						lines.Add(line.ToString());
						line.Clear();
						lineWidth = 0;
					}
					line.Append(c);
					lineWidth += cw;
				}
				lines.Add(line.ToString());
			}
			return lines;
		}
	}
}
