/*
 * Wraps a single ChangeSclItemProperty so that the IED containing the item is marked as needing an
 * update when the change succeeds. The IED name is taken once in Initialize. Execute records the
 * IED's previous flag before running the sub-command and sets it to true on success. Undo writes
 * the recorded flag back after a successful undo.
 */
using System;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    [Serializable]
    public class ChangeSclItemPropertyInsideIED : CompositeCommand
    {
        private string m_parentIEDName = null;
        private bool m_OldIEDNeedUpdateFlag;

        public ChangeSclItemPropertyInsideIED()
        {
            m_IsUndoable = true;
            NameStringId = "Commands.ChangeSclItemPropertyInsideIED";
        }
        public bool Initialize(SclContainer item, string newValue, SclNameIdNet NameId)
        {
            if (item == null)
            {
                return false;
            }

            m_parentIEDName = IEDTools.GetParentIedName(item);

            ChangeSclItemProperty changeSclItemProperty = new ChangeSclItemProperty();
            if (!changeSclItemProperty.Initialize(item, newValue, NameId))
                return false;

            EnqueueCommand(changeSclItemProperty);

            return true;
        }

        public override bool Execute()
        {
            // The flag is read before base.Execute, so a Redo records it again from the current
            // state.
            m_OldIEDNeedUpdateFlag = ProjectFile.ProjectFileManager.Instance.GetIedNeedUpdateFlag(m_parentIEDName);

            bool retval;
            retval = base.Execute();

            if (retval)
                ProjectFile.ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_parentIEDName, true);

            return retval;
        }

        public override bool Undo()
        {
            bool retval;
            retval = base.Undo();

            // Example: a flag that was false before Execute is true afterwards and false again
            // after Undo.
            if (retval)
                ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_parentIEDName, m_OldIEDNeedUpdateFlag);

            return retval;
        }
        public override bool Redo()
        {

            return Execute();
        }
    }
}
