using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATabControl.
	/// </summary>
	public class EATabControl : System.Windows.Forms.TabControl {
		#region Nested Types
		/// <summary>
		/// The <see cref="EATabPageCollection"/> is a collection of 
		/// <see cref="EATabPage"/> objects that are added or removed 
		/// from an EATabControl.
		/// </summary>
		public class EATabPageCollection : TabControl.TabPageCollection {
			//********************************************************
			/// <summary>
			/// Initialize a new instance of the EATabPageCollection 
			/// class
			/// </summary>
			/// <param name="owner">The EATabControl that owns 
			/// this EATabPageCollection</param>
			//********************************************************
			public EATabPageCollection(EATabControl owner) : 
				base(owner) {
			} // EATabPageCollection
		} // EATabPageCollection
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public EATabControl() : base() {
		}

		/// <summary>
		/// Constructor overload 1
		/// </summary>
		/// <param name="style">Dock style</param>
		/// <param name="alignment">Alignment of tabs</param>
		/// <param name="size">Size of the EnhancedTabControl</param>
		public EATabControl(DockStyle style, TabAlignment alignment, 
									Size size) : base() {
			Alignment	= alignment;
			Dock		= style;
			Size		= size;
		}
		#endregion

		#region Overloaded properties
		/// <summary>
		/// The collection of TabPages in this TabControl.
		/// </summary>
		[Editor(typeof(EATabPageCollectionEditor),typeof(UITypeEditor))]
		public new TabControl.TabPageCollection TabPages {
			get {
				return base.TabPages;
			}
		}
		#endregion

		#region Event Handling functions
			//********************************************************
			/// <summary>
			/// Performs acitions necessary when the EATabControl's 
			/// Win32 handle has been created.
			/// </summary>
			/// <param name="e">An EventArgs that contains the event
			/// data</param>
			//********************************************************
		protected override void OnHandleCreated(EventArgs e) {
			// Skin setup needs a live handle, so it runs after the base creates it; a recreated
			// handle is set up again.
			base.OnHandleCreated (e);
			Wrapper.InitializeTabControl(Handle);
		}

		//********************************************************
		/// <summary>
		/// Performs acitions necessary when the EATabControl's 
		/// Win32 handle has been destroyed.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event
		/// data</param>
		//********************************************************
		protected override void OnHandleDestroyed(EventArgs e) {
			// Unhooking happens before the base call while Handle still refers to the window being
			// destroyed.
			Wrapper.UnInitializeTabControl(Handle);
			base.OnHandleDestroyed (e);
		}
		#endregion

		#region Overriden functions
		//*************************************************************
		/// <summary>Process Windows messages.</summary>
		/// <param name="m">The Windows <see cref="Message"/> to process.
		/// </param>
		/// <remarks>This allows us to handle our custom messages.</remarks>
		//*************************************************************
		protected override void WndProc(ref Message m) {
			int nMessage = m.Msg;

			// 3530 is answered with 11 and not passed on; 8235 is resent as message 43 to this
			// control with the same WParam and LParam, and its result is not copied to m.Result.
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
