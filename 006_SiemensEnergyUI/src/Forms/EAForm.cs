/*
 * Provides a plain application form with a 700x500 minimum size and the dialog background color.
 * Its header color depends on the active mode. Passing true to the constructor skips the default
 * setup and the early Wrapper call.
 */
namespace Siemens.Energy.UI.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

	public class EAForm : EAFormBase
	{
		protected bool m_MsgLogging = false;

		public EAForm() : this(false)
		{
		}

		public EAForm(bool noinit)
		{
			if(!noinit)
			{
				CreateForm();
				// Reading Handle forces the window to be created, so Wrapper is called on the new
				// handle.
				Wrapper.InitializeForm(this.Handle);
			}
			// The value is assigned through base because this class's own BackColor setter ignores
			// assignments.
			base.BackColor = Wrapper.GetColor("COL_DIALOG");
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			Wrapper.InitializeForm(this.Handle);
		}
		protected override void OnHandleDestroyed(EventArgs e)
		{
			Wrapper.UnInitializeForm(this.Handle);
			base.OnHandleDestroyed (e);
		}

		public override Color ColorActiveMode
		{
			get 
			{ 
				return Wrapper.GetColor(m_IsActiveMode ? "COL_APP_HEADER" : "COL_APP_HEADER_INACTIVE");
			}
		}

		public override Color BackColor
		{
			get{return base.BackColor;}
			// Assignments are ignored, which keeps the dialog color set in the constructor.
			set{}
		}

		private void CreateForm()
		{
			this.Name = "EAForm";
			this.Text = "EAForm";
			this.ClientSize = new System.Drawing.Size(700,500);
			this.MinimumSize = new System.Drawing.Size(700, 500);
			this.DockPadding.All = 0;
			m_Components = new System.ComponentModel.Container();
		}
	}
}
