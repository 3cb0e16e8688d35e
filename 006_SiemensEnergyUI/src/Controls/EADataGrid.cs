using System.Windows.Forms;


namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EADataGrid.
	/// </summary>
	public class EADataGrid : DataGrid
	{
		/// <summary>
		/// Adds nothing to DataGrid; it gives the control its own type under this namespace.
		/// </summary>
		public EADataGrid()
		{
		}
	}
}
