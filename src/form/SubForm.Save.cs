using kairo.unity.ui;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		/// <summary>
		/// The save screen (8) writes the game as it opens. Opened by soft label 7 (save and go to
		/// the title) it then ends the program, there being no title screen: the next start
		/// continues the save.
		/// </summary>
		private void InitSave()
		{
			apdat_.SaveGame();
			if(apdat_.IsPushSoftLabel(7)) {
				app_.Quit();
			}
		}

		private void DrawSave(Graphics g)
		{
			int[] box = DrawWindow(g, 200, 50, LT("ゲームセーブ"), 8, 8, 14, 80, WNDFLAG_BOX);
			g.DrawString(LT("ゲームを保存しました"), 120, box[WNDRET_BOX_TOP] +10, 2);
			DrawFireMarker(g, box);
		}
	}
}
