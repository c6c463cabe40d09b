using kairo.unity.ui;

using form;

namespace main
{
	/// <summary>
	/// The start: loads the tables, continues the saved game or begins a new one on the ship
	/// screen, and runs its frames.
	/// </summary>
	public class GameStart
	{
		private FormManager formMan_;

		public GameStart(int width, int height)
		{
			surface.GameView.GetInstance().SetSize(width, height);
			AppData apdat = AppData.GetInstance();
			apdat.LoadResources();
			apdat.LoadTables(System.IO.Path.Combine(System.AppContext.BaseDirectory, "res"));
			// A save in the program's folder is continued.
			if(!apdat.LoadGame()) {
				apdat.NewGame();
			}
			apdat.frmGame_ = new GameForm();
			formMan_ = FormManager.GetInstance();
			formMan_.Push(null, apdat.frmGame_);
		}

		/// <summary>
		/// One frame: the top form is updated, then every form is drawn bottom to top.
		/// </summary>
		public void Frame(Graphics g)
		{
			formMan_.UpdateTopForm();
			// The forms register their touch areas again as they draw.
			surface.GameView.GetInstance().ClearTouchComponent();
			formMan_.DrawAll(g);
		}
	}
}
