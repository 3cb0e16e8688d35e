using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command ändert den Namen einer Subnetzes
    /// </summary>
    [Serializable]
    public class ChangeSubnetName : Command
    {
        /// <summary>
        /// Das Command zum ändern der Eigenschaft
        /// </summary>
        private ChangeSclItemProperty m_ChangeSclSubnetProperty = new ChangeSclItemProperty();

        /// <summary>
        /// Der neue Name
        /// </summary>
        private string m_NewSubnetName = string.Empty;

        /// <summary>
        /// Der alter Name
        /// </summary>
        private string m_OldSubnetName = string.Empty;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ChangeSubnetName()
        {
        }

        #region Initialize
        /// <summary>
        /// Initialize Funktion
        /// </summary>
        /// <param name="subnet">Das Subnetz</param>
        /// <param name="newName">Der neue Name</param>
        /// <returns>Ob das Initialisieren erfolgreich war oder nicht.</returns>
        public bool Initialize(SclSubNetwork subnet, string newName)
        {
            // The rename itself is handled by an inner property command; if it cannot be set up,
            // this command stays unfilled.
            if (!this.m_ChangeSclSubnetProperty.Initialize(subnet, newName, SclNameIdNet.NAME))
            {
                return false;
            }
            // The old name is taken before any change, because Execute and Undo find the subnet by
            // name.
            m_OldSubnetName = subnet.name;
            m_NewSubnetName = newName;
            m_IsUndoable = true;
            // Leaf flag and display name come from the inner command, so both appear as one entry
            // in the history.
            base.IsLeaf = m_ChangeSclSubnetProperty.IsLeaf;
            base.NameStringId = m_ChangeSclSubnetProperty.NameStringId;
            return true;
        }
        #endregion

        #region Execute
        /// <summary>
        /// Diese Methode führt das Kommando aus.
        /// </summary>
        /// <returns>Ob das Kommando ausgeführt werden konnte, oder nicht.</returns>
        public override bool Execute()
        {
            // The subnet is looked up by its current name, which is the old name before Execute.
            SclSubNetwork subnetwork = SubnetworkTools.GetSubnetByName(m_OldSubnetName);

            // References to the subnet name in the application privates are rewritten first, while
            // the subnet can still be found under its old name.
            foreach (ApplicationBase application in GooseApplicationBase.GetApplications(subnetwork))
            {
                application.RenameDestinationPrivatesContent(m_NewSubnetName, 3);
                application.RenameExtRefPrivatesContent(m_NewSubnetName, 2);
            }

            // If the inner rename fails, the privates have already been renamed and are not rolled
            // back here.
            if (!this.m_ChangeSclSubnetProperty.Execute())
                return false;
            m_IsExecuted = true;
            return true;
        }
        #endregion

        #region Undo
        /// <summary>
        /// Diese Methode macht das Kommando rückgängig.
        /// </summary>
        /// <returns>Ob das Kommando rückgängig gemacht werden konnte oder nicht.</returns>
        public override bool Undo()
        {
            // After Execute the subnet carries the new name, so Undo has to search by that name.
            SclSubNetwork subnetwork = SubnetworkTools.GetSubnetByName(m_NewSubnetName);

            // Undo passes the same arguments as Execute, with the old name in place of the new
            // one.
            foreach (ApplicationBase application in GooseApplicationBase.GetApplications(subnetwork))
            {
                application.RenameDestinationPrivatesContent(m_OldSubnetName, 3);
                application.RenameExtRefPrivatesContent(m_OldSubnetName, 2);
            }

            if (!m_ChangeSclSubnetProperty.Undo())
                return false;
            m_IsExecuted = false;
            return true;
        }
        #endregion
    }
}
