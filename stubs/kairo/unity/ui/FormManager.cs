// Stand-in for the engine's form stack: the host updates the top form and draws all forms each frame.
using System;
using System.Collections.Generic;

using kairo.unity.form;

namespace kairo.unity.ui
{
	public class FormManager
	{
		private static FormManager instance_;

		private readonly List<FormBase> forms_ = new List<FormBase>();
		private FormBase current_;
		private Graphics frameGraphics_;

		public static FormManager GetInstance()
		{
			if(instance_ == null) { instance_ = new FormManager(); }
			return instance_;
		}

		/// <summary>
		/// Puts form on top of the stack and starts it (Init).
		/// </summary>
		public bool Push(FormBase current, FormBase form)
		{
			forms_.Add(form);
			form.Init();
			return true;
		}

		/// <summary>
		/// Takes form off the stack and closes it (Finish); the form below resumes when form was on
		/// top. False when form is not on the stack.
		/// </summary>
		public bool Pop(FormBase form)
		{
			int index = forms_.IndexOf(form);
			if(index < 0) { return false; }
			bool wasTop = (index == forms_.Count - 1);
			forms_.RemoveAt(index);
			if(current_ == form) { current_ = null; }
			form.Finish();
			if(wasTop && forms_.Count > 0) {
				GetTopForm().Resume();
			}
			return true;
		}

		/// <summary>
		/// The form being updated now, or the top form outside an update.
		/// </summary>
		public FormBase GetCurrentForm()
		{
			return current_ ?? GetTopForm();
		}

		/// <summary>
		/// The form at stack index (0 = bottom), null when out of range.
		/// </summary>
		public FormBase GetForm(int index)
		{
			if(index < 0 || index >= forms_.Count) { return null; }
			return forms_[index];
		}

		public FormBase GetTopForm()
		{
			return GetForm(forms_.Count - 1);
		}

		public int GetFormCount()
		{
			return forms_.Count;
		}

		public void MoveToTop(FormBase form)
		{
			if(forms_.Remove(form)) {
				forms_.Add(form);
			}
		}

		/// <summary>
		/// Makes form the current form. When form is already on the stack, every form above it is
		/// closed (Finish, top first) and form resumes; otherwise form takes the current form's place
		/// (the old one is closed, the new one started). flag matters only to the real engine.
		/// </summary>
		public void ChangeCurrentForm(FormBase form, bool flag)
		{
			int index = forms_.IndexOf(form);
			if(index >= 0) {
				while(forms_.Count - 1 > index) {
					FormBase above = forms_[forms_.Count - 1];
					forms_.RemoveAt(forms_.Count - 1);
					above.Finish();
				}
				current_ = form;
				form.Resume();
				return;
			}
			FormBase old = GetCurrentForm();
			int oldIndex = forms_.IndexOf(old);
			if(oldIndex < 0) {
				Push(old, form);
				current_ = form;
				return;
			}
			forms_[oldIndex] = form;
			current_ = form;
			old.Finish();
			form.Init();
		}

		/// <summary>
		/// Draws every form, bottom first, with the Graphics of the current frame.
		/// </summary>
		public void DrawAllForms()
		{
			if(frameGraphics_ == null) { frameGraphics_ = new Graphics(); }
			foreach(FormBase form in forms_.ToArray()) {
				form.Draw(frameGraphics_);
			}
		}

		/// <summary>
		/// Host: updates the top form once; it is the current form meanwhile.
		/// </summary>
		public void UpdateTopForm()
		{
			FormBase top = GetTopForm();
			if(top == null) { return; }
			current_ = top;
			try {
				top.Update();
			}
			finally {
				current_ = null;
			}
		}

		/// <summary>
		/// Host: draws all forms onto g, the Graphics of this frame.
		/// </summary>
		public void DrawAll(Graphics g)
		{
			frameGraphics_ = g;
			DrawAllForms();
		}
	}
}
