using System;

namespace panel
{
	public class MainPanel
	{
		public MainPanel()
		{
			throw new NotImplementedException();
		}
	}
}
