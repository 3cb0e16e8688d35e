using System;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Dialog has to implement this interface to forward 
	/// change events to the client.<br/>
	/// Interface IPrintableObjectSettingsDialog
	/// </summary>
	interface IPrintableObjectSettingsDialog
	{
		// Defining interface members.
		#region User Code
		event EventHandler SettingsModified;
		
		#endregion
	}
}
