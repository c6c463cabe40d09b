using System;

namespace form
{
	public class MyFormBase : kairo.unity.form.FormBase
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

		public MyFormBase(int id) : base(id)
		{
			throw new NotImplementedException();
		}

		public static string LT(string text)
		{
			throw new NotImplementedException();
		}

		public static string LT(string text, string args)
		{
			throw new NotImplementedException();
		}

		public static string LT(string text, long value)
		{
			throw new NotImplementedException();
		}

		public static kairo.unity.ui.Font LF(string spec)
		{
			throw new NotImplementedException();
		}

		public static string YEN(long value)
		{
			throw new NotImplementedException();
		}

		public static string YEN(string prefix, long value)
		{
			throw new NotImplementedException();
		}

		public static string YEN(long value, string prefix, bool flag)
		{
			throw new NotImplementedException();
		}

		public static bool Jp()
		{
			throw new NotImplementedException();
		}

		public static int GetBoxHeaderY(int boxTop)
		{
			throw new NotImplementedException();
		}

		public static int GetBoxFooterY(int boxBottom)
		{
			throw new NotImplementedException();
		}

		public int[] DrawWindow(kairo.unity.ui.Graphics g, int w, int h, string title, int a, int x, int y, int b, int flags)
		{
			throw new NotImplementedException();
		}

		public int[] DrawWindow(kairo.unity.ui.Graphics g, int w, int h, string title, int a, int x, int y, int b, int flags, int page, int pageNum)
		{
			throw new NotImplementedException();
		}

		public void DrawScroll(kairo.unity.ui.Graphics g, int[] box, int count, int visible, int a, int b)
		{
			throw new NotImplementedException();
		}

		public int[] DrawCommand(kairo.unity.ui.Graphics g, string text, int x, int y, int anchor, bool selected, int icon, bool touch)
		{
			throw new NotImplementedException();
		}

		public int[] DrawCommand(kairo.unity.ui.Graphics g, string text, int x, int y, int width, int anchor, bool selected, bool touch)
		{
			throw new NotImplementedException();
		}

		public bool Push(kairo.unity.form.FormBase form)
		{
			throw new NotImplementedException();
		}

		public bool Push(string message)
		{
			throw new NotImplementedException();
		}

		public bool Pop()
		{
			throw new NotImplementedException();
		}

		public void SetTouchValue(int key, int value)
		{
			throw new NotImplementedException();
		}

		public int GetTouchValue(int key, int defaultValue)
		{
			throw new NotImplementedException();
		}
	}
}
