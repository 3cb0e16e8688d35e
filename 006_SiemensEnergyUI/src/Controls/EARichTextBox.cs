/*
 * Borderless rich text box whose colors follow its enabled and read-only states through Wrapper
 * color lookups. Enabled and ReadOnly hide the base properties rather than override them, so the
 * colors change only when they are set through an EARichTextBox reference.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EARichTextBox.
	/// </summary>
	public class EARichTextBox : System.Windows.Forms.RichTextBox {
		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EARichTextBox() {
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			BorderStyle		= BorderStyle.None;
			base.BackColor	= Wrapper.GetColor(Wrapper.GetColorId("COL_WHITE"));
			base.ForeColor	= Wrapper.GetColor(Wrapper.GetColorId("COL_FONT"));
		}
		#endregion

		#region Overloaded properties
		public bool Enabled {
			get {
				return base.Enabled;
			}
			set {
				if(value!=base.Enabled) {
					base.Enabled		= value;
					// A disabled box gets a transparent background, which the
					// SupportsTransparentBackColor style set in the constructor permits.
					base.BackColor		= value ? Wrapper.GetColor(Wrapper.GetColorId("COL_WHITE")) :
							Color.Transparent;
					base.ForeColor		= Wrapper.GetColor(Wrapper.GetColorId(value ? "COL_FONT" : 
							"COL_FONT_DISABLED"));
				}
			}
		}

		public bool ReadOnly {
			get {
				return base.ReadOnly;
			}
			set {
				if(value!=base.ReadOnly) {
					base.ReadOnly		= value;
					// Only BackColor changes here, and the setter that ran last decides it:
					// enabling a disabled, read-only box restores COL_WHITE.
					base.BackColor		= Wrapper.GetColor(Wrapper.GetColorId(value ? "COL_RO" :
						"COL_WHITE"));
				}
			}
		}
		#endregion
	}
}
