// Stand-in for the engine's modal dialog: showing it writes the text to standard error.
using System;

namespace kairo.unity.ui
{
	public class Dialog
	{
		private readonly string title_;
		private string text_ = string.Empty;

		public Dialog(int type, string title)
		{
			title_ = title;
		}

		public void SetText(string text)
		{
			text_ = text;
		}

		public void Show()
		{
			Console.Error.WriteLine("Dialog: " + title_ + ": " + text_);
		}
	}
}
