using System;
using System.Windows.Forms;


namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EADataGridView.
	/// </summary>
	[Obsolete("Don't use this control", false)]
	public class EADataGridView : DataGridView
	{
		/// <summary>
		/// Marked obsolete as a warning only, not an error, so existing code still compiles.
		/// </summary>
		public EADataGridView() 
		{
		}
	}
}
