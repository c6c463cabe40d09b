using System;

using java.lang;
using java.util;

namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// True when soft label `label` was pushed this frame (3 is back).
		/// </summary>
		public bool IsPushSoftLabel(int label)
		{
			return kairo.unity.ui.Canvas.GetInstance().GetPushedSoftLabel() == label;
		}

		public bool IsTopForm(kairo.unity.form.FormBase form)
		{
			return kairo.unity.ui.FormManager.GetInstance().GetTopForm() == form;
		}
	}
}
