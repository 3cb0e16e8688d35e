/*
 * Shows the text formatter's output in a multiline, read-only text box with both scroll bars, no
 * word wrap and a monospaced font. The box fills the control, so columns line up and long lines
 * scroll sideways.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded text preview: the formatter's lines in a read-only text box.
	/// </summary>
	internal class FormatterTXTPreviewControl : FormatterPreviewControl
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
	}
}
