using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded XML preview: the browser control shows the written file.
	/// </summary>
	internal class FormatterXMLPreviewControl : FormatterPreviewControl
	{
		public AxSHDocVw.AxWebBrowser WebBrowser = new AxSHDocVw.AxWebBrowser();

		public FormatterXMLPreviewControl()
		{
			WebBrowser.Dock = DockStyle.Fill;
			this.Controls.Add(WebBrowser);
			this.Name = "FormatterXMLPreviewControl";
			this.Size = new System.Drawing.Size(464, 440);
		}
	}
}
