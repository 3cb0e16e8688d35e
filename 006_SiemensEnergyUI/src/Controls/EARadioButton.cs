using System;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EARadioButton.
	/// </summary>
	public class EARadioButton : System.Windows.Forms.RadioButton {
		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EARadioButton()
			: base() {
		}
		#endregion

		#region Event Handling functions
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// The native button hookup is released while the handle is still valid;
		/// base.OnHandleDestroyed is called afterwards.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e) {
			Wrapper.UnInitializeButton(Handle);
			base.OnHandleDestroyed(e);
		}
		#endregion

		#region Overriden functions
		/// <summary>
		/// Process Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		/// <remarks>Needed to customize the CheckBox.</remarks>
		protected override void WndProc(ref Message m) {
			int nMessage = m.Msg;

			switch(nMessage){
				// Message 3530 is answered with 3 here and the base procedure never sees it; the
				// tab controls answer 11 and the tree answers 13.
				case 3530:
					m.Result = new IntPtr(3);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
			return;
		}
		#endregion
	}
}
