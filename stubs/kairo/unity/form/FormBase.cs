// Stand-in for the engine's form (screen) base class, kept on the FormManager stack.
using System;

using kairo.unity.ui;

namespace kairo.unity.form
{
	public class FormBase
	{
		internal static readonly KairoApplication sharedApp_ = new KairoApplication();

		private readonly int id_;
		public KairoApplication app_;

		public FormBase(int id)
		{
			id_ = id;
			app_ = sharedApp_;
		}

		public int GetId()
		{
			return id_;
		}

		/// <summary>
		/// Called when the form is pushed; true on success.
		/// </summary>
		public virtual bool Init()
		{
			return true;
		}

		/// <summary>
		/// Called once a frame while the form is on top.
		/// </summary>
		public virtual bool Update()
		{
			return true;
		}

		public virtual void Draw(Graphics g)
		{
		}

		/// <summary>
		/// Called when the form leaves the stack.
		/// </summary>
		public virtual bool Finish()
		{
			return true;
		}

		/// <summary>
		/// Called when the form becomes the top form again.
		/// </summary>
		public virtual bool Resume()
		{
			return true;
		}
	}
}
