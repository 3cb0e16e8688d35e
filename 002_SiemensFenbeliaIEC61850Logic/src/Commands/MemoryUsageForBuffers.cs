using System;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	///<summary>
	///Command and description for a set of commands. Re-Calculation and of the
  ///memory distribution.
	///</summary>
	[Serializable]
	public class MemoryUsageForBuffers : CompositeCommand
  {
    ///<summary>
    ///Constructor of this command.
    ///</summary>
		public MemoryUsageForBuffers()
    {
      // Only the name is stored, so the IED is found again by name on every execute.
      m_IEDName = string.Empty;
      m_IsUndoable       = true;

      NameStringId      = "Commands.MemoryUsageForBuffers";
		}
		#region private fields
		private String  m_IEDName;
		#endregion

    ///<summary>
    ///Stores the name of the IED whose memory distribution is to be re-calculated.
    ///</summary>
		public bool Initialize (SclIED ied)
		{
			if (ied == null) return false;
			m_IEDName   = ied.name;
			return true;
		}

		///<summary>
		///Standard method from Command.
		///</summary>
		///<returns>true: Command could be executed.<br>false: Command could not be executed.</returns>
		public override bool Execute()
		{
			// Clear the sub-commands so a repeated Execute (as Redo) does not keep stale steps.
			m_commandStack.Clear();

			// The IED may be gone by now; the lookup result is passed on unchecked.
			SclIED ied = IEDTools.GetIEDByName (m_IEDName);
			MemoryUsageTools.RecalcAndStoreBufReportMemoryUsage (ref m_commandStack, ied);

			m_IsExecuted = true;
			return true;
		}

		///<summary>
		///Standard method from Command.
		///</summary>
		///<returns>true: Undo could be executed.<br>false: Undo could not be executed.</returns>
		public override bool Undo ()
		{
			// The base class undoes the sub-commands collected by Execute.
			if (! base.Undo())
        return false;

			return true;
		}

		///<summary>
		///Standard method from Command.
		///</summary>
		///<returns>true: Redo could be executed.<br>false: Redo could not be executed.</returns>
		public override bool Redo ()
		{
			// Redo recalculates from the current model instead of replaying the stored
			// sub-commands.
			return Execute();
		}
	}
}
