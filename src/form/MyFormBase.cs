using System;
using System.Collections.Generic;
using System.Globalization;

using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	public class MyFormBase : FormBase
	{
		// Indices into DrawWindow's result: the window rectangle (left, top, right, bottom) and
		// then the inner box; the flags are bits of DrawWindow's last argument.
		public const int WNDRET_BOTTOM = 3;
		public const int WNDRET_BOX_LEFT = 4;
		public const int WNDRET_BOX_TOP = 5;
		public const int WNDRET_BOX_RIGHT = 6;
		public const int WNDRET_BOX_BOTTOM = 7;
		public const int WNDFLAG_BOX = 1;
		public const int WNDFLAG_LEFT_ARW = 2;
		public const int WNDFLAG_RIGHT_ARW = 4;
		public surface.GameView view_;

		// Persistent touch settings by key (GameForm keeps key 393216).
		private static readonly Dictionary<int, int> touchValues_ = new Dictionary<int, int>();

		public MyFormBase(int id) : base(id)
		{
			view_ = surface.GameView.GetInstance();
		}

		// The build is Japanese, so the text is its own translation.
		public static string LT(string text)
		{
			return text;
		}

		/// <summary>
		/// The text with <0>, <1>... replaced by the tab-separated args.
		/// </summary>
		public static string LT(string text, string args)
		{
			return StringUtil.Replace(LT(text), args);
		}

		/// <summary>
		/// The text with <0> replaced by the number; an empty text gives the number alone.
		/// </summary>
		public static string LT(string text, long value)
		{
			string n = value.ToString(CultureInfo.InvariantCulture);
			return (text.Length == 0) ? n : LT(text, n);
		}

		/// <summary>
		/// The font of a spec "size,dx,dy"; an empty or negative size is the default 12. The Font
		/// has a size only, so dx and dy are not kept.
		/// </summary>
		public static Font LF(string spec)
		{
			int size;
			if(!int.TryParse(StringUtil.Split(spec, ",")[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out size) || size <= 0) {
				size = 12;
			}
			return new Font(size);
		}

		public static string YEN(long value)
		{
			return YEN(value, "\\", false);
		}

		public static string YEN(string prefix, long value)
		{
			return YEN(value, prefix, false);
		}

		/// <summary>
		/// Money text: the sign, the prefix (the yen sign "\\") and the amount with commas; with
		/// plus a positive amount gets "+". In money display mode 1 (sysSave_.ints[13]) amounts are
		/// shown in hundreds.
		/// </summary>
		public static string YEN(long value, string prefix, bool plus)
		{
			if(AppData.GetInstance().sysSave_.ints[13] == 1) {
				value /= 100;
			}
			string sign = (value < 0) ? "-" : (plus && value > 0) ? "+" : string.Empty;
			return sign + prefix + Math.Abs(value).ToString("#,0", CultureInfo.InvariantCulture);
		}

		public static bool Jp()
		{
			return Language.Japanese();
		}

		// The header line sits between the window's top and its inner box, the footer line below
		// the box (DrawWindow leaves room for both).
		public static int GetBoxHeaderY(int boxTop)
		{
			return boxTop - 17;
		}

		public static int GetBoxFooterY(int boxBottom)
		{
			return boxBottom + 5;
		}

		public int[] DrawWindow(Graphics g, int w, int h, string title, int inset, int insetTop, int insetBottom, int tabWidth, int flags)
		{
			return DrawWindow(g, w, h, title, inset, insetTop, insetBottom, tabWidth, flags, 0, 0);
		}

		/// <summary>
		/// A w x h window centred in the 240 x 240 design area, its title on a tab at least tabWidth
		/// wide above it; the inner box is inset in from the sides, insetTop below the top and
		/// insetBottom above the bottom.
		/// A page count above 0 shows "page/pageNum" beside the title. Returns the window's left,
		/// top, right and bottom, then the box's (WNDRET_*).
		/// </summary>
		public int[] DrawWindow(Graphics g, int w, int h, string title, int inset, int insetTop, int insetBottom, int tabWidth, int flags, int page, int pageNum)
		{
			int left = (240 - w) / 2;
			int top = (240 - h) / 2;
			DrawFrame(g, left, top, w, h, title, tabWidth);
			int[] ret = { left, top, left + w, top + h, left + inset, top + insetTop, left + w - inset, top + h - insetBottom };
			if((flags & WNDFLAG_BOX) != 0) {
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.FillRect(ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_BOTTOM] - ret[WNDRET_BOX_TOP]);
			}
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			if((flags & WNDFLAG_LEFT_ARW) != 0) {
				g.DrawString("◀", left - 6, top + h / 2 - 6);
			}
			if((flags & WNDFLAG_RIGHT_ARW) != 0) {
				g.DrawString("▶", left + w - 6, top + h / 2 - 6);
			}
			if(pageNum > 0) {
				g.DrawString((page + 1) + "/" + pageNum, left + w - 8, top - 14, 4);
			}
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			return ret;
		}

		/// <summary>
		/// A window frame at (x, y), w x h, with the title on a tab above it when there is one.
		/// </summary>
		protected void DrawFrame(Graphics g, int x, int y, int w, int h, string title, int tabWidth)
		{
			if(!string.IsNullOrEmpty(title)) {
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.FillRect(x, y - 16, Math.Max(tabWidth, (int)g.GetFont(null).StringWidthF(title) + 16), 16);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(title, x + 8, y - 14);
			}
			g.SetColor(Graphics.GetColorOfRGB(250, 245, 230));
			g.FillRect(x, y, w, h);
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawRect(x, y, w - 1, h - 1);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
		}

		/// <summary>
		/// A command whose text is drawn at x by the anchor (0 left, 2 centre, 4 right); the icon
		/// is the engine's key picture, not drawn by this build.
		/// </summary>
		public int[] DrawCommand(Graphics g, string text, int x, int y, int anchor, bool selected, int icon, bool touch)
		{
			int w = (int)g.GetFont(null).StringWidthF(text) + 16;
			int left = (anchor == 2) ? x - w / 2 : (anchor == 4) ? x + 8 - w : x - 8;
			return DrawCommand(g, text, left, y, w, anchor, selected, touch);
		}

		/// <summary>
		/// A command width wide from x, its text placed in it by the anchor; a touchable one is
		/// framed, a selected one framed again inside. Returns its rectangle [x, y, w, h].
		/// </summary>
		public int[] DrawCommand(Graphics g, string text, int x, int y, int width, int anchor, bool selected, bool touch)
		{
			if(touch) {
				g.DrawRect(x, y - 2, width - 1, 15);
			}
			if(selected) {
				g.DrawRect(x + 1, y - 1, width - 3, 13);
			}
			if(text.Length > 0) {
				g.DrawString(text, (anchor == 2) ? x + width / 2 : (anchor == 4) ? x + width - 8 : x + 8, y, anchor);
			}
			return new int[]{ x, y - 2, width, 16 };
		}

		public bool Push(FormBase form)
		{
			return FormManager.GetInstance().Push(this, form);
		}

		public bool Push(string message)
		{
			return Push(SubForm.MakeDialog(message));
		}

		public bool Pop()
		{
			return FormManager.GetInstance().Pop(this);
		}

		public void SetTouchValue(int key, int value)
		{
			touchValues_[key] = value;
		}

		public int GetTouchValue(int key, int defaultValue)
		{
			int value;
			return touchValues_.TryGetValue(key, out value) ? value : defaultValue;
		}
	}
}
