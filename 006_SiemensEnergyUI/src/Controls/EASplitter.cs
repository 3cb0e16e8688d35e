using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EASplitter.
	/// </summary>
	public class EASplitter : System.Windows.Forms.Splitter {
		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EASplitter()
			: base() {
		}

		/// <summary>
		/// Constructor overload
		/// </summary>
		/// <param name="color">background color of the splitter</param>
		/// <param name="style">dock style of the splitter</param>
		public EASplitter(System.Drawing.Color color, System.Windows.Forms.DockStyle style)
			: base() {
			// The color and dock given here can be changed later like any other splitter property.
			BackColor	= color;
			Dock		= style;
		}
		#endregion
	}
}
