using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded RTF preview: the formatter's RTF in a read-only rich text box.
	/// </summary>
	internal class FormatterRTFPreviewControl : FormatterPreviewControl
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
	}
}
