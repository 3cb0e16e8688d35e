/*
 * Result codes for client LN creation, where Success is zero.
 */
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	/// <summary>
	/// Ergebniscodes der Anlage von ClientLNs
	/// </summary>
	public enum CreateClientLNResultCode
	{
		Success = 0,
		NoClientLNNecessary = 1,
		OnlyReportEnabledMaxCheckExecuted = 2,
		DisabledInConfigFile = 3,
		MaxClientLNsExceeded = 4,
		ClientLNUsedInOtherApp = 5,
		ReportNotEnabled = 6,
		/// <summary>
		/// Takes the value 7, one past ReportNotEnabled, because none is given.
		/// </summary>
		UnknownError
	}
}
