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
		// The start country choice of the new game, until it has a result.
		private SubForm countrySelect_;

		public GameStart(int width, int height)
		{
			surface.GameView.GetInstance().SetSize(width, height);
			AppData apdat = AppData.GetInstance();
			apdat.LoadResources();
			apdat.LoadTables(System.IO.Path.Combine(System.AppContext.BaseDirectory, "res"));
			// A save in the program's folder is continued; a new game begins with the choice of its
			// home country.
			bool continued = apdat.LoadGame();
			if(!continued) {
				apdat.NewGame();
			}
			apdat.frmGame_ = new GameForm();
			formMan_ = FormManager.GetInstance();
			formMan_.Push(null, apdat.frmGame_);
			if(!continued) {
				countrySelect_ = new SubForm(SubForm.TYPE_START_COUNTRY_SELECT);
				formMan_.Push(apdat.frmGame_, countrySelect_);
			}
		}

		/// <summary>
		/// One frame: the top form is updated, then every form is drawn bottom to top.
		/// </summary>
		public void Frame(Graphics g)
		{
			formMan_.UpdateTopForm();
			// The chosen country is the home port, the start of the cruise plan.
			if(countrySelect_ != null && countrySelect_.result_ != -1) {
				AppData apdat = AppData.GetInstance();
				apdat.cruisePlan_[0] = apdat.save_.ints[42] = countrySelect_.result_;
				countrySelect_ = null;
			}
			// The forms register their touch areas again as they draw.
			surface.GameView.GetInstance().ClearTouchComponent();
			formMan_.DrawAll(g);
		}
	}
}
