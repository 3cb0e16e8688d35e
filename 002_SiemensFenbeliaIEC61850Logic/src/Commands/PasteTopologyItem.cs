using System;
using System.Collections;

using Siemens.Siprotec.SclNET;

using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// This Command is for cut/paste.
	/// </summary>
	[Serializable]
	public class PasteTopologyItem : Command
	{
		/// <summary>
		/// The ziel wohin eingefügt werden soll.
		/// </summary>
		private SclIdStructNet[] m_targetParentPath = null;

		/// <summary>
		/// The ursprüngliche Position zum Löschen bzw zum Wiederherstellen
		/// </summary>
		private SclIdStructNet[] m_originalElementPath = null;

		/// <summary>
		/// Here the Values for GSE, SMV and DOI are stored.
		/// </summary>
		private Hashtable m_Values = new Hashtable();

		/// <summary>
		/// Den neuen Pfad
		/// </summary>
		private SclIdStructNet[] m_newChildPath = null;

		/// <summary>
		/// Constructor of command.
		/// </summary>
		public PasteTopologyItem()
		{
			m_IsUndoable = true;
		}

		/// <summary>
		/// Initialisiert das Kommando
		/// </summary>
		/// <param name="sclFrom">Das einzufügende Element.</param>
		/// <param name="sclTo">Das Element, unter dem eingefügt wird.</param>
		/// <returns>Immer true.</returns>
		public bool Initialize( SclContainer sclFrom, SclContainer sclTo )
		{
			// Only the paths are stored, not the containers, so Execute and Undo resolve the
			// current objects again each time.
			m_originalElementPath = sclFrom.IdStructArray;
			m_targetParentPath = sclTo.IdStructArray;

			NameStringId = "Commands.PasteTopologyItem";

			return true;
		}

		/// <summary>
		/// The Execute method of command.
		/// </summary>
		public override bool Execute()
		{
			SclContainer cont_parent = SclObjectFinder.ResolveIdStructArray(m_targetParentPath);
			SclContainer source = SclObjectFinder.ResolveIdStructArray(m_originalElementPath);

			if (cont_parent == null || source == null)
				return false;

			// erstelle eine Kopie
			SclContainer sclChild = cont_parent.CreateSclContainer(source.ClassId, -1);
			if (sclChild == null)
				return false;

			// The unique name is chosen before the copy, so it is decided against the children
			// that already exist under the target.
			string childId = SclNaming.CreateUniqueChildNameForCopy(cont_parent, source.Id);
			if (sclChild.Copy(source) != SclErrorNet.NoError)
			{
				cont_parent.DeleteChild(sclChild);
				return false;
			}

			// This parse gives back SclNameIdNet.Id itself; the copy's Id field then gets the
			// unique name in place of the copied one.
			SclNameIdNet SclField = (SclNameIdNet)(Enum.Parse(typeof(SclNameIdNet), SclNameIdNet.Id.ToString(), false));
			Scl field = sclChild.get_ChildByNameId(SclField);
			if (field != null)
				field.Value = childId;

			// The path is taken after the rename, so Undo resolves the copy by its new id.
			m_newChildPath = sclChild.IdStructArray;

			// The event names the added copy, so it is raised whether or not an Id field exists.
			BasicTools.RaiseChildCountChangedEvent(
				new ChildCountChangedEventArgs(cont_parent, sclChild.ClassId, sclChild));

			m_IsExecuted = true;
			ExecuteDone();	// send NameStringId to log!
			return true;
		}

		/// <summary>
		/// Undo-Method.
		/// </summary>
		public override bool Undo()
		{
			// Undo deletes the copy only; the source is never changed by this command.
			SclContainer cont = SclObjectFinder.ResolveIdStructArray(m_newChildPath);
			SclContainer cont_parent = SclObjectFinder.ResolveIdStructArray(m_targetParentPath);

			if (cont == null || cont_parent == null)
				return false;

			//Class of container which will be deleted.
			SclClassIdNet idNet = cont.ClassId;

			if (cont_parent.DeleteChild(cont) != SclErrorNet.NoError)
				return false;

			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(cont_parent, idNet, null));

			m_IsExecuted = false;

			return true;
		}
	}
}
