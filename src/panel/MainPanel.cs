/*
 * Declares an empty public class whose parameterless constructor does nothing.
 */
namespace panel
{
	public class MainPanel
	{
		public MainPanel()
		{
		}
	}
}
