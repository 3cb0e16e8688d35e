using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded RTF preview: the formatter's RTF in a read-only rich text box.
	/// </summary>
	internal class FormatterRTFPreviewControl : UserControl
	{
		public FormatterRTF m_formatter;
		public Document m_documentData;
		public Siemens.Energy.UI.Controls.EARichTextBox textBox = new Siemens.Energy.UI.Controls.EARichTextBox();

		public FormatterRTFPreviewControl()
		{
			textBox.ReadOnly = true;
			textBox.Dock = DockStyle.Fill;
			this.Controls.Add(textBox);
			this.Name = "FormatterRTFPreviewControl";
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
