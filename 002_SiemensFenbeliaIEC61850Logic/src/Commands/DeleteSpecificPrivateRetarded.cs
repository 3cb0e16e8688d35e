/*
 * Removes one private element from an SCL container and can put it back on undo. Initialize stores
 * the parent's id path and the private's type and content, not the object itself. Execute resolves
 * the parent again, deletes the first private child whose content and type both match, and records
 * that child's index. Undo resolves the parent again and creates a new private at the saved index,
 * or at the end, with the saved type and content.
 */
using System;
using System.Windows.Forms;
using Siemens.PTD.CommandHandling;


using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	[Serializable]
	internal class DeleteSpecificPrivateRetarded : Command
	{
		private SclIdStructNet[] m_parentPath = null;
		private string m_content = string.Empty;
		private string m_type = string.Empty;
		/// <summary>
		/// Index of the deleted private among its parent's children; -1 asks CreateSclContainer in
		/// Undo to append at the end.
		/// </summary>
		private int m_pos = -1;

		public DeleteSpecificPrivateRetarded()
		{
		}

		public bool Initialize(SclPrivate priv)
		{
			NameStringId = "Command.DeleteSpecificPrivateRetarded";
			if(null==priv)
				return false;
		
			m_IsUndoable=true;

			// The parent is kept as an id path and resolved again in Execute and Undo, never held
			// as an object reference.
			m_parentPath=priv.Parent.IdStructArray;
			m_content=priv.Content;
			m_type = priv.type;

			return true;
		}

		public override bool Execute()
		{
			SclContainer oParent= SclObjectFinder.ResolveIdStructArray(m_parentPath);
			if(null==oParent)
				return false;
			
			foreach(Scl oChild in oParent.Children)
			{
				SclPrivate oPriv = oChild as SclPrivate;
				if(null == oPriv)
					continue;

				// Only the first private matching both content and type is deleted, because of the
				// break below.
				if(oPriv.Content == m_content && oPriv.type == m_type)
				{
					m_pos=oPriv.Index;
					oParent.DeleteChild(oPriv);
					break;
				}
			}
			// Success is reported even if no child matched, and in that case m_pos keeps whatever
			// value it had before.
			m_IsExecuted=true;
			return true;
		}

		public override bool Undo()
		{
			SclContainer oParent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
			if(null == oParent)
				return false;

			// if the parent has less children than the position of the deleted reference, 
			// set the postion flag to create this reference as last item
			if(oParent.Children.Length-1 < m_pos)
				m_pos=-1;

			// Example: saved index 3, but the parent now has 2 children, so Length-1 = 1 < 3,
			// m_pos becomes -1 and the private is appended.
			SclPrivate oPriv = oParent.CreateSclContainer(SclClassIdNet.PRIVATE,m_pos) as SclPrivate;
			if(null==oPriv)
				return false;
			
			// set attributes
			oPriv.type=m_type;
			oPriv.Content=m_content;
			m_IsExecuted = false;
			return true;
		}
	}
}
