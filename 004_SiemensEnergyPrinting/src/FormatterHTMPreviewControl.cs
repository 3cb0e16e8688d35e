using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Embedded HTML preview: the browser control shows the written file.
	/// </summary>
	internal class FormatterHTMPreviewControl : FormatterPreviewControl
	{
		public AxSHDocVw.AxWebBrowser WebBrowser = new AxSHDocVw.AxWebBrowser();

		public FormatterHTMPreviewControl()
		{
			WebBrowser.Dock = DockStyle.Fill;
			this.Controls.Add(WebBrowser);
			this.Name = "FormatterHTMPreviewControl";
			this.Size = new System.Drawing.Size(464, 440);
		}
	}
}
