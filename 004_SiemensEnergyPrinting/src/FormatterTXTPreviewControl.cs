using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded text preview: the formatter's lines in a read-only text box.
	/// </summary>
	internal class FormatterTXTPreviewControl : UserControl
	{
		public FormatterTXT m_formatter;
		public Document m_documentData;
		public TextBox textBox = new TextBox();

		public FormatterTXTPreviewControl()
		{
			textBox.Multiline = true;
			textBox.ReadOnly = true;
			textBox.WordWrap = false;
			textBox.ScrollBars = ScrollBars.Both;
			textBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f);
			textBox.Dock = DockStyle.Fill;
			this.Controls.Add(textBox);
			this.Name = "FormatterTXTPreviewControl";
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
