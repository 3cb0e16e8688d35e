using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded XML preview: the browser control shows the written file.
	/// </summary>
	internal class FormatterXMLPreviewControl : UserControl
	{
		public AxSHDocVw.AxWebBrowser WebBrowser = new AxSHDocVw.AxWebBrowser();

		public FormatterXMLPreviewControl()
		{
			WebBrowser.Dock = DockStyle.Fill;
			this.Controls.Add(WebBrowser);
			this.Name = "FormatterXMLPreviewControl";
			this.Size = new System.Drawing.Size(464, 440);
		}

		/// <summary>
		/// Add the control to the given parent and follow the parent's size.
		/// </summary>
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
