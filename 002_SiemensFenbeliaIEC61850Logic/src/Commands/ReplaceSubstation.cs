/*
 * Builds a composite command that swaps the substation section of the SCD root. Initialize
 * enqueues one DeleteSubstations for the existing substations, if there are any. It then enqueues
 * one AddSubstation per given substation, or a single one with a null substation when the array is
 * null. Each AddSubstation gets the Fenbelia substation name read before the delete. Execute marks
 * the substation section as changed and runs the queued commands through the base class. Undo and
 * Redo set the static event flags of AddSubstation and DeleteSubstations in opposite ways, and
 * Redo calls Execute instead of the base Redo.
 */
using System;
using System.Resources;

using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Replaces the substations of the SCD file.
    /// </summary>
    [Serializable]
    public class ReplaceSubstation : CompositeCommand
    {
        /// <summary>
        /// Set only when the SCD root already has substations; otherwise it stays null when passed
        /// to AddSubstation.Initialize.
        /// </summary>
        private string m_FenbeliaNameOfSubstation;

        public ReplaceSubstation()
      : base()
        {
            m_Substations = null;

            base.NameStringId = "Commands.ReplaceSubstation";
            m_IsUndoable = true;
        }

        /// <summary>
        /// Needed only while Initialize builds the queue, so it is not serialized with the command.
        /// </summary>
        [NonSerialized]
        private SclSubstation[] m_Substations;

        public bool Initialize(SclSubstation[] substations)
        {
            // An empty array is rejected, but null is allowed and leads to one AddSubstation with
            // a null substation.
            if ((substations != null) && (substations.Length <= 0))
            {
                Console.WriteLine("ReplaceSubstation()::Init - substations.Length <= 0... \n");
                return false;
            }

            // The delete command is enqueued before any add command, and the old name is saved
            // before the adds are initialized.
            m_Substations = substations;

            //Delete substation-children out of scdRoot
            bool bRet = DeleteOldSubstations();

            // Insert new Substations
            bRet = InsertNewSubstations();

            // The helpers' results are not checked, so Initialize returns true even if no command
            // was enqueued.
            return true;
        }


        public override bool Execute()
        {
            // The flag is set before the queued commands run, so it stays set even if they fail.
            SubstationSectionImportTools.IsSubstationSectionChanged = true;

            return( base.Execute() );
        }

        public override bool Undo()
        {
            // During undo AddSubstation raises no events and DeleteSubstations may; Redo sets both
            // flags the other way round.
            AddSubstation.RaiseEventAllowed = false;
            DeleteSubstations.RaiseEventAllowed = true;
            bool result = base.Undo();

            return (result);
        }

        public override bool Redo()
        {
            AddSubstation.RaiseEventAllowed = true;
            DeleteSubstations.RaiseEventAllowed = false;

            // hier muß nur Execute() und nicht Redo() gemacht werden, da 
            // Redo() nur die gelöschten etc. Commands ausführt !!!
            return( Execute() );
        }

        private bool DeleteOldSubstations()
        {
            bool retValue = true;

            SclSCL scdRoot = SclFileManager.Instance.ScdRoot;
            if ((scdRoot != null) && (scdRoot.SubstationCount > 0))
            {
                // The name is read from the first existing substation before that substation is
                // deleted.
                SaveFenbeliaNameForDelete(scdRoot);

                DeleteSubstations cmd = new DeleteSubstations();
                if (cmd != null)
                {
                    // This flag stays false until Undo sets it to true.
                    DeleteSubstations.RaiseEventAllowed = false;
                    if (cmd.Initialize(scdRoot.Substations))
                        EnqueueCommand(cmd);
                }
            }
            return retValue;
        }

        private bool InsertNewSubstations()
        {
            bool ret = true;

            if ((m_Substations != null) && (m_Substations.Length <= 0))
                return false;

            if (m_Substations != null)
            {
                foreach (SclSubstation subst in m_Substations)
                    InsertOneSubstation(subst, false);
            }
            else
                InsertOneSubstation(null, true);

            return ret;
        }



        private void InsertOneSubstation(SclSubstation subst, bool isSubstEmpty)
        {
            AddSubstation.RaiseEventAllowed = true;
            AddSubstation cmd = new AddSubstation();

            // && binds tighter than ||. A command is built either for a non-null substation when
            // isSubstEmpty is false, or for any substation when isSubstEmpty is true. Example: a
            // null substation with isSubstEmpty false is skipped.
            if ((cmd != null) && (subst != null) && (isSubstEmpty == false) ||
                (cmd != null) && (isSubstEmpty == true))
            {
                // A command whose Initialize fails is dropped and not enqueued.
                if (cmd.Initialize(subst, m_FenbeliaNameOfSubstation))
                    EnqueueCommand(cmd);
            }
        }


        private void SaveFenbeliaNameForDelete(SclSCL scdRoot)
        {
            if ((scdRoot != null) && (scdRoot.Substations != null) && (scdRoot.Substations[0] != null))
            {
                // Wurde ein Privat-Eintrag="FENBELIA 5-Substation-Name" in der Stationsbeschreibung gefunden ?
                string fenbeliaSubstName = SubstationSectionImportTools.FindMatchingPrivateApplicationText(scdRoot.Substations[0]);
                // A null or empty private text falls back to the station name in the project's IEC
                // 61850 station info.
                if ((fenbeliaSubstName != null) && (fenbeliaSubstName.Length > 0))
                    m_FenbeliaNameOfSubstation = fenbeliaSubstName;
                else
                    m_FenbeliaNameOfSubstation = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name;
            }
        }

    } // Ende ReplaceSubstation

}
