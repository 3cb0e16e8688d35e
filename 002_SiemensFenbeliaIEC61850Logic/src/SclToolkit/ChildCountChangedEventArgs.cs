/*
 * Carries the details of a child being added to or removed from a parent in the SCL model or an
 * application tree, classifying the change as a ChildCountChangedEventType. One constructor maps
 * an application type to its event type. The other derives the type from the parent container's
 * SCL class id and the child's class id, and infers deletion from a null child. A null parent
 * leaves every field at its default: UnknownAction, no parent, no child, and WasDeleted true.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    public class ChildCountChangedEventArgs: EventArgs
    {
        public ChildCountChangedEventType ChildType
        {
            get { return m_childType; }
        }
        public object Parent
        {
            get { return m_parent; }
        }
        public Scl SclChild
        {
            get { return m_sclChild; }
        }
        public bool WasDeleted
        {
            get { return m_deleted; }
        }
        /// <summary>
        /// These defaults remain whenever a constructor exits early, and WasDeleted then reads
        /// true.
        /// </summary>
        private ChildCountChangedEventType m_childType = ChildCountChangedEventType.UnknownAction;
        private object m_parent = null;
        private SclClassIdNet m_childClassId = SclClassIdNet.NONE;
        private Scl m_sclChild = null;
        private bool m_deleted = true;

        public ChildCountChangedEventArgs()
        {
        }
        /// <summary>
        /// Unlike the SCL constructor, deletion comes from the argument. An unmapped application
        /// type gives UnknownElement rather than UnknownAction.
        /// </summary>
        public ChildCountChangedEventArgs(object parent, ApplicationType type, bool deleted)
        {
            if (parent == null)
                return;
            switch (type)
            {
                case ApplicationType.Goose3rdPartyApplication:
                    m_childType = ChildCountChangedEventType.GOOSEApp3rdParty;
                    break;
                case ApplicationType.GooseSiemensApplication:
                    m_childType = ChildCountChangedEventType.GOOSEAppSiemens;
                    break;
                case ApplicationType.Report3rdPartyApplication:
                    m_childType = ChildCountChangedEventType.InfoReportApp3rdParty;
                    break;
                case ApplicationType.ReportSiemensApplication:
                    m_childType = ChildCountChangedEventType.InfoReportAppSiemens;
                    break;
                case ApplicationType.SiemensDataSetApplication:
                    m_childType = ChildCountChangedEventType.SiemensDataSetApp;
                    break;
                default:
                    m_childType = ChildCountChangedEventType.UnknownElement;
                    break;
            }
            m_deleted = deleted;
            m_parent = parent;
        }


        
        public ChildCountChangedEventArgs(object parent, SclClassIdNet childClassId, Scl newChildOrNull)
        {
            if (parent == null)
                return;
            m_parent = parent;
            m_sclChild = newChildOrNull;
            m_childClassId = childClassId;

            SclContainer container = parent as SclContainer;
            // Parent, child and class id are already stored. A parent that isn't an SclContainer
            // keeps them but leaves ChildType at UnknownAction and WasDeleted at true, whatever
            // child was passed.
            if (container == null)
                return;
            // Communication and SubNetwork parents are classified only for a matching child class.
            // Example: an SclSubNetwork parent with childClassId SclConnectedAP and a non-null
            // child gives SclConnectedAP with WasDeleted false, while the same parent with any
            // other child class stays UnknownAction. Any of the listed substation-topology parents
            // gives TopologyElement regardless of the child class.
            switch (container.ClassId)
            {
                case SclClassIdNet.SclCommunication:
                    if (m_childClassId == SclClassIdNet.SclSubNetwork)
                        m_childType = ChildCountChangedEventType.SclSubNetwork;
                    break;
                case SclClassIdNet.SclSubNetwork:
                    if (m_childClassId == SclClassIdNet.SclConnectedAP)
                        m_childType = ChildCountChangedEventType.SclConnectedAP;
                    break;
                case SclClassIdNet.SclLNode:
                case SclClassIdNet.SclVoltageLevel:
                case SclClassIdNet.SclFunction:
                case SclClassIdNet.SclGeneralEquipment:
                case SclClassIdNet.SclSubFunction:
                case SclClassIdNet.SclLNBase:
                case SclClassIdNet.SclBay:
                case SclClassIdNet.SclTerminal:
                case SclClassIdNet.SclSubstation:
                case SclClassIdNet.SclConnectivityNode:
                case SclClassIdNet.SclProcessLink:
                case SclClassIdNet.SclConductingEquipment:
                case SclClassIdNet.SclPowerTransformer:
                    m_childType = ChildCountChangedEventType.TopologyElement;
                    break;
                default:
                    m_childType = ChildCountChangedEventType.UnknownAction;
                    break;
            }
            // Deletion is inferred only from whether a child object was supplied, not from the
            // class id.
            if (newChildOrNull == null)
                m_deleted = true;
            else
                m_deleted = false;
        }
    }
}
