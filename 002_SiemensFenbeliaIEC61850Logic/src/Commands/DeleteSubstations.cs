/*
 * Deletes one or more substations as a single undoable composite command. Initialize stores each
 * substation's id path. Execute resolves all paths before any change and returns false if one is
 * missing. It then removes each substation recursively while RemoveSclItem events are off, and
 * finally raises one SCD root-changed notification. Undo delegates to the base with the same event
 * handling, and Redo reruns Execute.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	[Serializable]
	public class DeleteSubstations : CompositeCommand
	{
		private ArrayList m_SubstationsIdStructs;

		public DeleteSubstations()
		{
			m_SubstationsIdStructs=new ArrayList();
			NameStringId="Commands.DeleteSubstations";
			m_IsUndoable=true;
		}

		/// <summary>
		/// Static, so it is shared by all instances. While false, Execute and Undo skip the
		/// root-changed notification, and nothing in this class sets it back.
		/// </summary>
		static private bool m_raiseEventAllowed = true;
		public  static bool RaiseEventAllowed
		{
			get{return m_raiseEventAllowed;}
			set{m_raiseEventAllowed=value;}
		}

		public bool Initialize(SclSubstation[] substations)
		{
			if(null==substations)
				return false;
			if(0>=substations.Length)
				return false;
			// Exactly one substation selects the singular display name key.
			if(1 == substations.Length)
				NameStringId = "Commands.DeleteSubstation";
	
			foreach(SclSubstation oSub in substations)
				m_SubstationsIdStructs.Add(oSub.IdStructArray);
			return true;
		}

		public override bool Execute()
		{				
			m_commandStack.Clear();

			if(0>=m_SubstationsIdStructs.Count)
				return false;

			// Substations auflösen
			ArrayList substations = new ArrayList();
			foreach(SclIdStructNet[] oData in m_SubstationsIdStructs)
			{
				// A substation that can no longer be resolved aborts before anything is removed.
				SclSubstation sub= SclObjectFinder.ResolveIdStructArray(oData) as SclSubstation;
				if(null==sub)
					return false;
				substations.Add(sub);
			}

			// Ausführung
			bool bCommandSucceeded = true;
			// Per-item removal events are suppressed here; the flag is reset after the loop, which
			// ends with a break, so a failed removal also resets it.
			RemoveSclItem.RaiseEventAllowed = false;
			foreach(SclSubstation sub in substations)
			{
				RecursiveRemoveSclItem cmd = new RecursiveRemoveSclItem();
				if(false == cmd.Initialize(sub))
				{
					bCommandSucceeded = false;
					break;
				}

				if(false == cmd.Execute())
				{
					bCommandSucceeded = false;
					break;
				}
				// Only substations that were removed are pushed, so after a failure the earlier
				// ones remain removed and can be undone.
				m_commandStack.Push(cmd);
			}
			
			RemoveSclItem.RaiseEventAllowed = true;

			// Raised even when the loop stopped early.
			if(m_raiseEventAllowed) SclFileManager.Instance.RaiseScdRootChanged();

			m_IsExecuted = bCommandSucceeded;
			return bCommandSucceeded;
		}
		public override bool Redo()
		{
			return this.Execute();
		}

		public override bool Undo()
		{
			RemoveSclItem.RaiseEventAllowed = false;
			bool retVal = base.Undo();
			RemoveSclItem.RaiseEventAllowed = true;

			if(m_raiseEventAllowed) SclFileManager.Instance.RaiseScdRootChanged();

			return retVal;
		}

	}
}
