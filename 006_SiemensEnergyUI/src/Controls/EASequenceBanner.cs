using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EASequenceBanner.
	/// </summary>
	public class EASequenceBanner : System.Windows.Forms.TabControl {
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public EASequenceBanner() : base() {
		}

		/// <summary>
		/// Constructor overload 1
		/// </summary>
		/// <param name="style">Dock style</param>
		/// <param name="alignment">Alignment of tabs</param>
		/// <param name="size">Size of the EnhancedTabControl</param>
		public EASequenceBanner(DockStyle style, TabAlignment alignment, System.Drawing.Size size) 
			: base() {
			Alignment	= alignment;
			Dock		= style;
			Size		= size;
		}
		#endregion

		#region Event Handling functions
		/// <summary>
		/// The skin attaches only after the base creates the handle, and detaches before the base
		/// tears it down.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated (e);
			Wrapper.InitializeSeqBannerControl(Handle);
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			Wrapper.UnInitializeSeqBannerControl(Handle);
			base.OnHandleDestroyed (e);
		}
		#endregion

		#region Overriden functions
		/// <summary>
		/// Process Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		/// <remarks>Needed to customize the TabControl.</remarks>
		protected override void WndProc(ref Message m) {
			int nMessage = m.Msg;

			// 3530 gets 11 without base processing; 8235 is forwarded as message 43 to this same
			// window with the original parameters.
			switch(nMessage){
				case 3530:
					m.Result = new IntPtr(11);
					break;
				case 8235:
					Win32.SendMessage(Handle, 43, m.WParam, m.LParam);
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
