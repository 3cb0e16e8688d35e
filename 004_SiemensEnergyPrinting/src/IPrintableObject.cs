using System;
using System.Collections;
using System.Drawing;
using Siemens.Energy.Printing.PDF;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// This interface must be implemented by the object that is rendered to
	/// PDF format.<br/>
	/// Interface IPrintableObject
	/// </summary>
	interface IPrintableObject
	{
		// Defining interface members.
		#region User Code
		/// <summary>
		/// Unique id of the printable object.
		/// </summary>
		String Id { get;}

		/// <summary>
		/// Name of the printable object.<br/>
		/// This string is used in the treeview to identify the object.
		/// </summary>
		String Name { get; }

		/// <summary>
		/// Parent printable object.<br/>
		///	If this is the root object, null must be returned.
		/// </summary>
		IPrintableObject Parent { get; }		

		/// <summary>
		/// Children printable object.<br/>
		///	If contains no children, null must be returned.
		/// </summary>
		IPrintableObject[] Children { get; }

		/// <summary>
		///	Method to receive a bitmap that is used to symbolize the object.<br/>
		///	The bitmap is used in the building the tree.	
		/// </summary>
		/// <param name="width">Width of the bitmap.</param>
		/// <param name="height">Height of the bitmap.</param>
		Icon Icon(int width, int height);

		/// <summary>
		///	Method to render the object properties to a PDF file.
		/// </summary>
		/// <param name="printDocument">Handle to the object being rendered in PDF.</param>
		/// <param name="printSettings">Hashtable of key-value pairs that is passed to the method.</param>
		///	<param name="headingLevel">Level of the heading. Must be between 1 and 6 (inclusive).</param>
		void Print(Document printDocument,
				   Hashtable printSettings,
				   Int32 headingLevel);

		/// <summary>
		///	Returns the default print settings in a Hashtable.
		/// </summary>
		Hashtable PrintSettingsDefaults { get; }

		/// <summary>
		///	Edits the current print settings by popping up a Dialog.
		///	The updated settings are returned in the Hashtable.
		/// </summary>
		object EditPrintSettings(Hashtable printSettings);
		
		#endregion
	}
}
