// Stand-in for the engine's fast growable list: a plain list of objects.
using System;
using System.Collections.Generic;

namespace kairo.unity.util
{
	public class FastVector : List<object>
	{
		public FastVector()
		{
		}
	}
}
