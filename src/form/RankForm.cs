namespace form
{
	public class RankForm : form.MyFormBase
	{
		// Form ids: 1 another top-level form, 2 GameForm, 3 RankForm, 4 SubForm.
		public RankForm() : base(3)
		{
		}
	}
}
