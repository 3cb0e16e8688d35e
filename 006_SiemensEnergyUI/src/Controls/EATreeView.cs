using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATreeView.
	/// </summary>
	public class EATreeView : TreeView {
		#region Win32 API
			//********************************************************
			/// <summary>
			/// This is the SendMessage according to Platform SDK.
			/// Sends the specified message to a window or windows.
			/// The SendMessage function calls the windows procedure
			/// for the specified window and does not return until the 
			/// window procedure has processed the message.
			/// </summary>
			/// <param name="hWnd">Win32 Handle to the calling object</param>
			/// <param name="msg">Message to send</param>
			/// <param name="wParam">Additional Message specific 
			/// information</param>
			/// <param name="lParam">Additional Message specific 
			/// information</param>
			/// <returns>Error Code</returns>
			//********************************************************
		[ DllImport( "user32.dll", CharSet=CharSet.Auto )]
		internal static extern IntPtr SendMessage(HandleRef hWnd,
			int msg, int wParam, ref TVITEM lParam);
		#endregion

		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EATreeView() : base() {
			// The handle is forced in the constructor so the skin hookup in OnHandleCreated runs
			// before nodes are added.
			if (!IsHandleCreated) {
				CreateHandle();
			}

			// by default it should have single border else it goes to 3D
			BorderStyle							= BorderStyle.None;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}
		#endregion

		#region Public properties
		public ImageList ExtendedImageList { get; set; }
		#endregion

		#region Static functions
		/// <summary>
		/// This will retrieve the bits to paint the icon appropriately. This is called everytime in the message
		/// TVM_SETITEM which happens to get lots of stuff lots of times
		/// </summary>
		/// <param name="node">node for which the extra bits are to be retrieved.</param>
		/// <returns>extra bits</returns>
		public static int MergeTreeAttributes(EATreeNode node) {
			// Bit 1 is disabled, bit 2 is error and bit 4 is extended image; a disabled node with
			// errors gives 3.
			int extraBits							= 0;
			if(node.Disabled) {
				extraBits							|= 1;
			}
			if(node.HasErrors) {
				extraBits							|= 2;
			}
			if(node.HasExtendedImage){
				extraBits							|= 4;
			}
			return extraBits;
		}
		#endregion

		#region Overload event handling
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			Wrapper.InitializeTreeView(Handle);
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			Wrapper.UnInitializeTreeView(Handle);
			base.OnHandleDestroyed (e);
		}
		#endregion

		#region WndProc
		/// <summary>
		/// WndProc is a procedure in windows that is used to process windows messages. This is a
		/// part of every UI element and we override this to modify the behaviour of TreeView. In
		/// here we handle TVM_SETITEM, TVM_GETIMAGELIST and TVM_GETITEM
		/// </summary>
		/// <param name="m">message</param>
		protected override void WndProc(ref Message m) {
			switch(m.Msg) {
				// Spl person says don't do any thing at all.
				case 3530:
					m.Result				= (IntPtr)13;
					break;

				// TVM_SETITEMW
				case 4415:
					// Nonzero older marks that LParam was swapped for a copy that must be freed
					// after the base call.
					IntPtr		older		= System.IntPtr.Zero;
					// We use unicode. In ANSI the structure TVITEM can change and we would
					// have to use TVITEMA
					TVITEM item				= (TVITEM)m.GetLParam(typeof(TVITEM));
					// lets ignore everything.
					if(item.hItem != IntPtr.Zero && (item.mask & 4)==4) {
						EATreeNode node		= TreeNode.FromHandle(this, item.hItem) as EATreeNode;
						if(node!=null) {
							// to get extra bits we need some fancy code because TVM_SETITEM may
							// come for millions of different reasons e.g. node text changed, node
							// icon changed etc.
							int extraBits	= MergeTreeAttributes(node);
							item.lParam		= (IntPtr)extraBits;
							// This needs to be deallocated
							IntPtr		ptr	= System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(item));
							System.Runtime.InteropServices.Marshal.StructureToPtr(item,ptr,false); 
							
							older			= m.LParam;
							m.LParam		= ptr;
						}
					}
					base.WndProc(ref m);
					// Release all allocated memory
					if(older!=IntPtr.Zero) {
						System.Runtime.InteropServices.Marshal.FreeHGlobal(m.LParam);
						m.LParam			= older;
					}

					break;

				// TVM_GETIMAGELIST
				case 4360:
					// TVSIL_ICON = 4
					if(4==(int)m.WParam) {
						m.Result			= (ExtendedImageList!=null) ? ExtendedImageList.Handle :
							IntPtr.Zero;
						break;
					}
					// make the default processing.
					base.WndProc (ref m);
					break;

					// Now we need to include this because we need special images for this as well.
				// TVM_GETITEMW
				case 4414:
					// With WParam 4 the reply is the node's extended image index, or -1 when the
					// item is not an EATreeNode; the structure is not filled in.
					if( 4 == (int)m.WParam ) {
						TVITEM tvItem	= (TVITEM)m.GetLParam(typeof(TVITEM));
						int iImage		= -1;
						if(tvItem.hItem!=IntPtr.Zero) {
							EATreeNode node	= TreeNode.FromHandle(this, tvItem.hItem) as EATreeNode;
							if(node!=null) {
								iImage		= node.ExtendedImageIndex;
							}
						}
						m.Result			= (IntPtr)iImage;
						break;
					}
					// make the default processing.
					base.WndProc (ref m);
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		}
		#endregion
	}
}
