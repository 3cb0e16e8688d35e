/*
 * Designer collection editor that lets tab pages be added as either EATabPage or plain TabPage.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EATabPageCollectionEditor.
	/// </summary>
	public class EATabPageCollectionEditor:CollectionEditor {
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type"></param>
		public EATabPageCollectionEditor(Type type):base(type) {
		}
		#endregion

		#region Overloaded members
		/// <summary>
		/// EATabPage is listed first, ahead of the plain TabPage.
		/// </summary>
		protected override Type[] CreateNewItemTypes() {
			Type[] types			= new Type[2];
			types[0]				= typeof(EATabPage);
			types[1]				= typeof(TabPage);
			return types; 
		}
		#endregion
	}
}
