using System.ComponentModel;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EAToolTip.
	/// </summary>
	public class EAToolTip:System.Windows.Forms.ToolTip {

	#region Constructors
	/// <summary>
	/// default constructor
	/// </summary>
	public EAToolTip() : base() {
	}
	
	/// <summary>
	/// Constructor overload
	/// </summary>
	/// <param name="container">IContainer to be passed to the base</param>
	public EAToolTip(IContainer container) : base(container) {
	}
	#endregion
	}
}
