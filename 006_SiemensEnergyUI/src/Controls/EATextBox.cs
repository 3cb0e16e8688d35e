/*
 * Text box kept at a fixed single border, with Wrapper border handling attached to the native
 * handle while that handle exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATextBox.
	/// </summary>
	public class EATextBox : System.Windows.Forms.TextBox {
		#region Constructor
		/// <summary>
		/// default constructor
		/// </summary>
		public EATextBox()
			: base() {
			// Set through base because the public BorderStyle ignores assignments.
			base.BorderStyle	= System.Windows.Forms.BorderStyle.FixedSingle;
		}
		#endregion

		#region Event Handling functions
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated (e);
			Wrapper.InitializeBorder(Handle);
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			// Released before base.OnHandleDestroyed, while Handle still refers to the window.
			Wrapper.UninitializeBorder(Handle);
			base.OnHandleDestroyed (e);
		}
		#endregion

		#region Hidden properties
		[Browsable(false), ReadOnly(true)]
		public new BorderStyle BorderStyle {
			get {
				return base.BorderStyle;
			}
			set {
				// Drops every value and hides the property from the designer grid.
				return;
			}
		}
		#endregion

	}
}
