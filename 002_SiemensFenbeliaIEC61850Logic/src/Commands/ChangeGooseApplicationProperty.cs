using System;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to change goose application properties
    /// </summary>
    [Serializable]
    public class ChangeGooseApplicationProperty : Command
    {

        /// <summary>
        /// Static, so turning this off affects every instance until it is turned back on. A caller
        /// that turns it off must turn it back on and raise the event itself.
        /// </summary>
        private static bool s_raiseEventAllowed = true;
        /// <summary>
        /// Allows client code to suppress the firing of the ItemChanged event
        /// until it is maximally needed, i.e. after the last command. Avoids unnecessarily
        /// long processing times.
        /// </summary>
        public static bool RaiseEventAllowed
        {
            get { return s_raiseEventAllowed; }
            set { s_raiseEventAllowed = value; }
        }

        /// <summary>
        /// The subnetwork is stored as a path. A null path means the application is looked up with
        /// a null subnetwork.
        /// </summary>
        SclIdStructNet[] m_SubnetPath = null;
        string m_ApplicationName = string.Empty;
        /// <summary>
        /// Records the name after the change. If the change alters the application's name, Undo can
        /// still find it under the new name.
        /// </summary>
        string m_CurrentApplicationName = string.Empty;
        string m_NewValue = string.Empty;
        string m_OldValue = string.Empty;
        int m_Pos;

        /// <summary>
        /// Constructor of command
        /// </summary>
        public ChangeGooseApplicationProperty()
        {
            NameStringId = "Commands.ChangeGooseApplicationProperty";
            m_IsUndoable = true;
        }

        /// <summary>
        /// Command initialization
        /// </summary>
        /// <param name="subnetwork">Subnetwork the GSEControl resides in</param>
        /// <param name="applicationName">GSEControl matching the application</param>
        /// <param name="newValue">new value of changing element</param>
        /// <param name="pos">position of changing element</param>
        /// <returns>success</returns>
        public bool Initialize(SclSubNetwork subnetwork, string applicationName, string newValue, int pos)
        {
            // A null subnetwork is accepted and Initialize always returns true. Errors show up
            // only when Execute fails to find the application.
            if (subnetwork != null)
                m_SubnetPath = subnetwork.IdStructArray;
            m_ApplicationName = applicationName;
            m_NewValue = newValue;
            m_Pos = pos;

            return true;
        }

        /// <summary>
        /// Command initialization
        /// </summary>
        /// <param name="app">Algorithm object</param>
        /// <param name="newValue">new value of changing element</param>
        /// <param name="pos">position of changing element</param>
        /// <returns>success</returns>
        public bool Initialize(ApplicationBase app, string newValue, int pos)
        {
            return Initialize(app.Subnetwork, app.Name, newValue, pos);
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <returns>success</returns>
        public override bool Execute()
        {
            SclSubNetwork subnetwork = null;
            if (m_SubnetPath != null)
                subnetwork = SclObjectFinder.ResolveIdStructArray(m_SubnetPath) as SclSubNetwork;

            ApplicationBase app = ApplicationBase.GetApplicationByName(subnetwork, m_ApplicationName);
            if (app == null)
                return false;
            // ChangeProperty returns the value it replaced, and Undo writes that value back at the
            // same position.
            m_OldValue = app.ChangeProperty(m_NewValue, m_Pos);
            m_CurrentApplicationName = app.Name;

            if (RaiseEventAllowed)
                BasicTools.RaiseItemChangedEvent(subnetwork);
            m_IsExecuted = true;

            return true;
        }

        /// <summary>
        /// Undo
        /// </summary>
        /// <returns>success</returns>
        public override bool Undo()
        {
            SclSubNetwork subnetwork = null;
            if (m_SubnetPath != null)
                subnetwork = SclObjectFinder.ResolveIdStructArray(m_SubnetPath) as SclSubNetwork;

            // The lookup uses the name recorded at Execute, not the name given at Initialize,
            // which may have been replaced.
            ApplicationBase app = ApplicationBase.GetApplicationByName(subnetwork, m_CurrentApplicationName);
            if (app == null)
                return false;

            string result = app.ChangeProperty(m_OldValue, m_Pos);
            // The name is refreshed after the undo, so a later Redo, which calls Execute, still
            // looks up m_ApplicationName.
            m_CurrentApplicationName = app.Name;

            if (RaiseEventAllowed)
                BasicTools.RaiseItemChangedEvent(subnetwork);
            m_IsExecuted = false;

            return true;
        }

        /// <summary>
        /// Changes GOOSE application Name in according privates by GSEControl
        /// Name and in addadditional privates for destination settings.
        /// </summary>
        /// <param name="connAP">Connected AccessPoint with the change of the gse control</param>
        /// <param name="newName">New Application Name</param>
        /// <param name="oldName">old Application Name</param>
        /// <returns>success</returns>
        private bool ChangeGooseApplicationName(SclConnectedAP connAP, string newName, string oldName)
        {
            if (connAP == null)
            {
                return false;
            }

            foreach (SclPrivate scp in connAP.Privates)
            {
                // keep this Algorithm settings up to date:
                if (scp.type == "Siemens-Application-GSEControl")
                {
                    // Only the first field of the private is compared and replaced. The other
                    // fields are kept.
                    string[] parms = PrivateTools.Parse(scp, 1);
                    if (parms[0] == oldName)
                        PrivateTools.ChangeContent(scp, 0, newName);
                }
            }

            // The destination privates hold the same application name and must be renamed together
            // with the control private, or the two go out of step.
            ChangeAppNameInDestinationPrivates(connAP, oldName, newName);

            return true;
        }

        /// <summary>
        /// Changes GOOSE application Name in addadditional privates for destination settings.
        /// </summary>
        /// <param name="connAP">Connected AccessPoint with the change of the gse control</param>
        /// <param name="oldAppName">old Application Name</param>
        /// <param name="newAppName">new Application Name</param>
        private void ChangeAppNameInDestinationPrivates(SclConnectedAP connAP, string oldAppName, string newAppName)
        {
            // Only logical nodes below this access point are searched. Privates elsewhere keep the
            // old name.
            SclAccessPoint ap = connAP.RefAccessPoint;
            if (ap == null)
                return;

            foreach (SclLNBase lnBase in SclObjectFinder.GetAllLNs(ap))
            {
                foreach (SclPrivate scp in lnBase.Privates)
                {
                    // keep this Algorithm settings up to date:
                    if (scp.type == "Siemens-Application-IntAdr")
                    {
                        string[] parms = PrivateTools.Parse(scp, 1);
                        if (parms[0] == oldAppName)
                            PrivateTools.ChangeContent(scp, 0, newAppName);
                    }
                }
            }
        }
    }
}
