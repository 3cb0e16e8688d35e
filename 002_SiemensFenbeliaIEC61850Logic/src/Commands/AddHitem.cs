/*
 * Adds one history entry, with a given text and automatic flag, to the shared header held by
 * HeaderTools. Undo removes that entry again by resolving the path stored during Execute.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command to add a hitem to the header.
	/// This command will only be used by the domain class itself.
	/// </summary>
	[Serializable]
	internal class AddHitem: Command
	{
		#region Member

		private string				m_what						= null;
		private bool				m_automatic					= true;
		private SclIdStructNet[]	m_hitemPath					= null;

		#endregion

		#region Constructors

		public AddHitem()
		{
			m_IsUndoable = true;
		}

		#endregion

		#region Operations

		public bool Initialize(string what, bool automatic)
		{
			if( what == null )
				return false;

			m_what = what;
			m_automatic = automatic;
			m_NameStringId = "Commands.AddHitem";

			return true;
		}

		public override bool Execute()
		{
			// Without a header there is nowhere to add the entry, so the command fails and no path
			// is stored.
			if( Siemens.Fenbelia.IEC61850Logic.SclToolkit.HeaderTools.Header == null )
				return false;

            SclHitem hitem = HeaderTools.AddHistoryEntry(HeaderTools.Header, m_what, m_automatic);
			if( hitem == null )
				return false;

			// Undo finds the entry again through this path.
			m_hitemPath = hitem.IdStructArray;
			return true;
		}

		public override bool Undo()
		{
			SclHitem hitem = (SclHitem) SclObjectFinder.ResolveIdStructArray(m_hitemPath);
			hitem.Parent.DeleteChild(hitem);
			return true;
		}


		#endregion

	}
}
