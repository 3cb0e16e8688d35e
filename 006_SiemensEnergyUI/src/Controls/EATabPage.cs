using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATabPage.
	/// </summary>
	public class EATabPage : TabPage {
		#region Member variables
		private static Color s_BackColor;
		#endregion

		#region Static Constructor
		/// <summary>
		/// This initializes static data
		/// </summary>
		static EATabPage() {
			// Shared by all pages and fetched once when the type is first used.
			s_BackColor = Wrapper.GetColor("COL_TAB_ACTIVE");
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor: Initialize background color at the time of construction
		/// </summary>
		public EATabPage() : base() {
			DoubleBuffered		= true;
			BorderStyle			= BorderStyle.None;
			Padding				= new Padding(0,0,0,0);
			BackColor			= s_BackColor;
		}

		/// <summary>
		/// Constructor overload 1
		/// </summary>
		/// <param name="text">Text to be displayed as the caption of the tab</param>
		public EATabPage(string text) : base(text) {
			DoubleBuffered		= true;
			BorderStyle			= BorderStyle.None;
			Padding				= new Padding(0,0,0,0);
			BackColor			= s_BackColor;
		}
		#endregion
	}
}
