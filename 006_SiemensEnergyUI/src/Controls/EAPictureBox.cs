using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EAPictureBox.
	/// </summary>
	public class EAPictureBox : System.Windows.Forms.PictureBox {

		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EAPictureBox()
			: base() {
		}
		#endregion
	}
}
