using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Base of the embedded previews: added to a parent, it follows the parent's size.
	/// </summary>
	internal class FormatterPreviewControl : UserControl
	{
		public void AddToParent(Control parentControl)
		{
			parentControl_Resize(parentControl, null);
			parentControl.Controls.Add(this);
			parentControl.Resize += new System.EventHandler(parentControl_Resize);
		}

		private void parentControl_Resize(object sender, System.EventArgs e)
		{
			Control parentControl = (Control)sender;
			this.Size = new System.Drawing.Size(parentControl.Size.Width - 1, parentControl.Size.Height - 1);
		}
	}
}
