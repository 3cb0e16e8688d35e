using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Applies one P change to the Address of every ConnectedAP in a subnet as a single undoable
    /// step.
    /// </summary>
    [Serializable]
    public class ChangePForAllAccessPointsInSubnet : CompositeCommand
    {
        #region constructors

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public ChangePForAllAccessPointsInSubnet()
        {
            m_IsUndoable = true;
            NameStringId = "Commands.ChangeNetworkPrivates";
        }

        #endregion

        #region public methods

        /// <summary>
        /// <para>The Initialize method of the command instance for changing network privates for all connected access points is called.</para>
        /// <para>The parent parameter has to be a subnetwork. All connected access points will receive the changed ConnectedAP.</para>
        /// </summary>
        public bool Initialize(SclSubNetwork subnet, string newValue, string ptype)
        {
            // An empty ptype is rejected, but a null ptype passes this check.
            if (subnet == null || ptype == string.Empty)
            {
                return false;
            }

            // Fails the whole initialization if any one access point cannot be initialized;
            // commands already queued stay in the queue.
            foreach (SclConnectedAP conAp in subnet.ConnectedAPs)
            {
                ChangeNetworkPs command = new ChangeNetworkPs();
                if (!command.Initialize(conAp.Address, newValue, ptype))
                    return false;

                EnqueueCommand(command);
            }

            return true;
        }

        /// <summary>
        /// Overridden execute method
        /// </summary>
        public override bool Execute()
        {
            //disable single ItemChanged event for all ChangeNetworkPs, raise only a single event for the common parent subnet
            ChangeNetworkPs.RaiseEventAllowed = false;
            // The flag is static, so if base.Execute throws it stays false and events stay
            // suppressed for every later ChangeNetworkPs.
            bool retval = base.Execute();
            ChangeNetworkPs.RaiseEventAllowed = true;
            if (retval)
                RaiseEvent();

            return retval;
        }

        /// <summary>
        /// Overridden undo method
        /// </summary>
        public override bool Undo()
        {
            //disable single ItemChanged event for all ChangeNetworkPs, raise only a single event for the common parent subnet
            ChangeNetworkPs.RaiseEventAllowed = false;
            // Same suppression as Execute. The one event after the loop replaces an event per
            // access point.
            bool retval = base.Undo();
            ChangeNetworkPs.RaiseEventAllowed = true;
            if (retval)
                RaiseEvent();

            return retval;
        }

        /// <summary>
        /// Overridden Redo method
        /// </summary>
        public override bool Redo()
        {
            return Execute();
        }

        #endregion

        #region private/protected methods

        private void RaiseEvent()
        {
            if (m_commands.Count > 0)
            {
                // Only the first child's parent gets the event; a subnet with no ConnectedAPs
                // raises none.
                ChangeNetworkPs firstExecCmd = m_commands[0] as ChangeNetworkPs;
                if (firstExecCmd != null)
                {
                    SclContainer changingContainter = firstExecCmd.Parent;
                    if (changingContainter != null)
                        SclToolkit.BasicTools.RaiseItemChangedEvent(changingContainter);
                }
            }
        }
        #endregion
    }
}
