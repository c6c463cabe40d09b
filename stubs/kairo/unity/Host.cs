// Stand-in for the engine's host program: gives the game a fixed-size view, runs its frames,
// feeds input read from standard input and prints what each frame drew; it ends when the input
// does or the game quits.
using System;
using System.IO;

using kairo.unity.ui;

namespace kairo.unity
{
	public class Host
	{
		public const int VIEW_WIDTH = 240;
		public const int VIEW_HEIGHT = 320;

		private readonly main.GameStart game_;
		private readonly Graphics g_ = new Graphics();
		private readonly TextWriter out_;

		public Host(TextWriter output)
		{
			out_ = output;
			game_ = new main.GameStart(VIEW_WIDTH, VIEW_HEIGHT);
		}

		public static void Main(string[] args)
		{
			Host host = new Host(Console.Out);
			host.Frame(0, false, 0, 0);
			string line;
			while(!kairo.unity.form.FormBase.sharedApp_.quit_ && (line = Console.In.ReadLine()) != null) {
				host.Command(line);
			}
		}

		/// <summary>
		/// Runs one frame with the given keys held and touch state.
		/// </summary>
		public void Frame(int keys, bool touch, int x, int y)
		{
			Graphics.ClearRecord();
			Canvas canvas = Canvas.GetInstance();
			canvas.SetKeyState(keys);
			canvas.SetTouch(touch, x, y);
			game_.Frame(g_);
		}

		/// <summary>
		/// Runs one command line: wait, key, soft, tap, drag, screen or sprites.
		/// </summary>
		public void Command(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0 || w[0].StartsWith("#")) { return; }
			switch(w[0]) {
			case "wait":
				for(int i = int.Parse(w[1]); i > 0; i--) { Frame(0, false, 0, 0); }
				break;
			case "key":
				int key = KeyOf(w[1]);
				for(int i = (w.Length > 2) ? int.Parse(w[2]) : 1; i > 0; i--) { Frame(key, false, 0, 0); }
				Frame(0, false, 0, 0);
				break;
			case "soft":
				Canvas.GetInstance().PushSoftLabel(int.Parse(w[1]));
				Frame(0, false, 0, 0);
				break;
			case "tap":
				Frame(0, true, int.Parse(w[1]), int.Parse(w[2]));
				Frame(0, false, 0, 0);
				break;
			case "drag":
				int x1 = int.Parse(w[1]), y1 = int.Parse(w[2]), x2 = int.Parse(w[3]), y2 = int.Parse(w[4]);
				int n = Math.Max(1, int.Parse(w[5]));
				for(int i = 0; i <= n; i++) { Frame(0, true, x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n); }
				Frame(0, false, 0, 0);
				break;
			case "screen":
				out_.WriteLine("-- screen");
				foreach(string s in Graphics.DrawnTexts) { out_.WriteLine(s.Replace("\n", "\\n")); }
				break;
			case "sprites":
				out_.WriteLine("-- sprites");
				foreach(string s in Graphics.DrawnSprites) { out_.WriteLine(s); }
				break;
			default:
				out_.WriteLine("unknown command: " + line);
				break;
			}
		}

		private static int KeyOf(string name)
		{
			switch(name) {
			case "UP":		return KAIROKeyPad.KEY_UP;
			case "DOWN":	return KAIROKeyPad.KEY_DOWN;
			case "LEFT":	return KAIROKeyPad.KEY_LEFT;
			case "RIGHT":	return KAIROKeyPad.KEY_RIGHT;
			case "FIRE":	return KAIROKeyPad.KEY_FIRE;
			}
			throw new ArgumentException("unknown key: " + name);
		}
	}
}
