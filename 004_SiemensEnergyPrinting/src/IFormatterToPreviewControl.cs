/*
 * Extends IFormatterToPreview with a settable WinForms Control as the preview's parent.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	public interface IFormatterToPreviewControl: IFormatterToPreview
	{
		Control ParentControlForPreview { get; set; }
	}
}
