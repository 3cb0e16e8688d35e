using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EANumericUpDown.
	/// </summary>
	public class EANumericUpDown : System.Windows.Forms.NumericUpDown {
		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EANumericUpDown()
			: base() {
		}
		#endregion
	}
}
