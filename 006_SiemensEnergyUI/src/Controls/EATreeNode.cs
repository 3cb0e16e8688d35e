using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATreeNode.
	/// </summary>
	public class EATreeNode : TreeNode {
		#region Member variables
		bool	m_Disabled;
		bool	m_HasErrors;
		int		m_TreeNodeState;
		bool	m_HasExtendedImage;
		/// <summary>
		/// -1 means no extended image; it is what TVM_GETITEM with WParam 4 reports for such nodes.
		/// </summary>
		int		m_ExtendedImageIndex = -1;
		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public EATreeNode() : base() {
		}

		/// <summary>
		/// Constructor overload: text
		/// </summary>
		/// <param name="text">text for the node</param>
		public EATreeNode(string text) : base(text) {
		}

		///<summary>
		/// Constructor overload: text and children
		///</summary>
		///<param name="text">text for the node</param>
		///<param name="children">children for the node</param>
		/// <remarks>
		/// Declared as EATreeNode[] because TreeNodeCollection doesnt support AddRange. Thus we lose
		/// out polymorphism and to add a collection we have to create another array out of it.
		/// </remarks>
		public EATreeNode(string text, EATreeNode[]  children) : base(text,children) {
		}
		
		/// <summary>
		/// Constructor overload: text and images
		/// </summary>
		/// <param name="text">text for the node</param>
		/// <param name="imageIndex">The index value of the image that is displayed when the node is in the unselected state</param>
		/// <param name="selectedImageIndex">The index value of the image that is displayed when the node is in the selected state</param>
		public EATreeNode(string text, int imageIndex, int selectedImageIndex) : base(text,imageIndex,
			selectedImageIndex) {
		}
		
		///<summary>
		/// Constructor overload: text,images and children
		///</summary>
		///<param name="text">text for the node</param>
		///<param name="imageIndex">The index value of the image that is displayed when the node is in the unselected state</param>
		///<param name="selectedImageIndex">The index value of the image that is displayed when the node is in the selected state</param>
		///<param name="children">children for the node</param>
		/// <remarks>
		/// Declared as EATreeNode[] because TreeNodeCollection doesnt support AddRange. Thus we lose
		/// out polymorphism and to add a collection we have to create another array out of it.
		/// </remarks>
		public EATreeNode(string text, int imageIndex, int selectedImageIndex, EATreeNode[]  children) :
			base(text,imageIndex,selectedImageIndex,children) {
		}
		#endregion

		#region Static functions
		/// <summary>
		/// This will retrieve the index of the checkbox if the tree node supports checkboxes
		/// </summary>
		/// <param name="i">index of the checkbox</param>
		/// <returns>the index of the checkbox for the node</returns>
		public static uint INDEXTOSTATEIMAGEMASK(int i) {
			// The state is shifted right by 12 to reach the state image bits and one is
			// subtracted, so state 0x2000 gives 1 and an empty state gives uint.MaxValue, read as
			// -1 by CheckBoxState.
			return (uint)(((uint)i >> 12) - 1);
		}
		#endregion

		#region Overload Properties
		public int CheckBoxState {
			get {
				// -1 is returned while the node is not in a tree.
				int value					= -1;
				if(TreeView!=null) {
					// retrieve the information about our state
					TVITEM item				= new TVITEM();
					item.hItem				= Handle;
					// Mask 8 asks for the state field, limited by stateMask to the state image
					// bits.
					item.mask				= 8;
					item.stateMask			= 0xf000; 

					EATreeView.SendMessage(new HandleRef(TreeView, TreeView.Handle), 4414, 0,
						ref item);
					value					= (int)INDEXTOSTATEIMAGEMASK(item.state);
				}
				return value;
			}
		}

		// We need both HasErrors and Disabled because in a single Tree non bold cut node may be 
		// present as well as a bold non-cut node.
		public bool HasErrors {
			get {
				return m_HasErrors;
			}
			set {
				if(m_HasErrors!=value) {
					m_HasErrors		= value;
					if(TreeView!=null) {
						// create a message and set the current node to have the  right
						// extrabits otherwise the screen will not be invalidated.
						TVITEM item		= new TVITEM();
						// Mask 20 carries the handle and lParam, so the set message goes through
						// EATreeView's TVM_SETITEM branch that recomputes the bits and repaints
						// the node.
						item.mask		= 20;
						item.hItem		= Handle;
						int extraBits	= EATreeView.MergeTreeAttributes(this);
						item.lParam		= (IntPtr)extraBits;

						EATreeView.SendMessage(new HandleRef(TreeView, TreeView.Handle), 4415, 0,
							ref item);
						// Update forces the pending repaint now instead of on the next paint
						// cycle.
						TreeView.Update();
					}
				}
			}
		}

		/// <summary>
		/// Disabled and HasErrors are separate bits, so either may be set alone or both together.
		/// </summary>
		public bool Disabled {
			get {
				return m_Disabled;
			}
			set {
				if(m_Disabled!=value) {
					m_Disabled		= value;
					if(TreeView!=null) {
						// create a message and set the current node to have the  right
						// extrabits otherwise the screen will not be invalidated.
						TVITEM item		= new TVITEM();
						item.mask		= 20;
						item.hItem		= Handle;
						int extraBits	= EATreeView.MergeTreeAttributes(this);
						item.lParam		= (IntPtr)extraBits;

						EATreeView.SendMessage(new HandleRef(TreeView, TreeView.Handle), 4415, 0,
							ref item);
						TreeView.Update();
					}

				}
			}
		}
		
		/// <summary>
		/// Only the flag triggers a repaint; the index is set separately.
		/// </summary>
		public bool HasExtendedImage {
			get {
				return m_HasExtendedImage;
			}
			set {
				if(m_HasExtendedImage!=value) {
					m_HasExtendedImage=value;
					if(TreeView!=null) {
						// create a message and set the current node to have the  right
						// extrabits otherwise the screen will not be invalidated.
						TVITEM item		= new TVITEM();
						item.mask		= 20;
						item.hItem		= Handle;
						int extraBits	= EATreeView.MergeTreeAttributes(this);
						item.lParam		= (IntPtr)extraBits;

						EATreeView.SendMessage(new HandleRef(TreeView, TreeView.Handle), 4415, 0,
							ref item);
						TreeView.Update();
					}
				}
			}
		}

		public int ExtendedImageIndex {
			get {
				return m_ExtendedImageIndex;
			}
			// Setting the index sends no message, so it shows on the next repaint, typically after
			// HasExtendedImage changes.
			set {
				m_ExtendedImageIndex	= value;
			}
		}
		#endregion

		#region Nested Types
		internal enum TVIS {
			TVIS_STATEIMAGEMASK			= 0xF000,
		}
		#endregion
	}
}
