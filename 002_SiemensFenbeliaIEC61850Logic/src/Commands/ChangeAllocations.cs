/*
 * Replaces the destination of one existing allocation as a single undoable command: the
 * allocation's destination side is deleted and a new destination is created in its place.
 * InitializerSet keeps the inputs as names and id paths instead of live objects. Initialize turns
 * the first set into a queued CreateAllocationDestination, plus the subnet path, application name
 * and an AllocationData snapshot. Execute looks the application up again from those keys, deletes
 * the matching allocation, runs the queued create and calls Undo when a step fails. Change events
 * of both step types are switched off while the steps run, and one AllocationsChanged notification
 * is sent at the end.
 */
namespace Siemens.Fenbelia.IEC61850Logic.Commands {
    using Siemens.Fenbelia.IEC61850Logic.Helpers;
    using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
    using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
    using Siemens.PTD.CommandHandling;
    using Siemens.Siprotec.SclNET;
    using System;
    using System.Collections;
    using System.Collections.Specialized;

    [Serializable]
    public class ChangeAllocations : CompositeCommand
    {
        /// <summary>
        /// Holds one AllocationData snapshot per allocation to delete. Initialize adds exactly one,
        /// and Execute matches each snapshot against the application's current allocations.
        /// </summary>
        private ArrayList m_AllocationData;
        /// <summary>
        /// Stores the application by name and subnet name, the logical node and source object by id
        /// path, and the allocation as an AllocationData snapshot. The getters resolve these again
        /// on each read, so every read reflects the current model.
        /// </summary>
        [Serializable]
        public class InitializerSet {
            // Fields
            [NonSerialized]
            private Allocation m_singleAllocation;
            private ArrayList m_subnetNames;
            private string m_subnetName;
            private string m_applicationName;
            private AllocationData m_allocData;
            private SclIdStructNet[] m_lnbasePath;
            private SclIdStructNet[] m_containerPath;

            // Methods
            public InitializerSet(ApplicationBase application, Allocation alloc, SclLNBase sourceLN, SclContainer sourceObj) {
                m_singleAllocation = null;
                m_subnetName = string.Empty;
                m_applicationName = string.Empty;
                m_allocData = null;
                m_lnbasePath = null;
                m_containerPath = null;
                this.Application = application;
                this.ExistingAllocation = alloc;
                this.LNBase = sourceLN;
                this.SourceObject = sourceObj;
            }

            // Properties
            public ApplicationBase Application {
                // Resolved again on every read; an application without a recorded subnet name,
                // such as one that is not a GooseApplicationBase, is looked up in the undefined
                // subnetwork.
                get {
                    // When the named subnet no longer resolves, the lookup falls through to the
                    // undefined subnetwork instead of failing.
                    if (m_subnetName != string.Empty) {
                        SclSubNetwork sub = SubnetworkTools.GetSubnetByName(m_subnetName);
                        if (sub != null) {
                            return ApplicationBase.GetApplicationByName(sub, m_applicationName);
                        }
                    }
                    return ApplicationBase.GetApplicationByName(null, m_applicationName);
                }
                // A null value is ignored. Example: a goose application A on subnet S stores both
                // A and S. An application of another type stores only its name, and any subnet
                // name from an earlier assignment stays in place.
                set {
                    if (value == null) return;
                    m_applicationName = value.Name;
                    if (value is GooseApplicationBase && (value as GooseApplicationBase).Subnetwork != null) {
                        m_subnetName = (value as GooseApplicationBase).Subnetwork.name;
                    }
                }
            }
            public Allocation SingleAllocation {
                get {
                    return m_singleAllocation;
                }
            }
            /// <summary>
            /// Write-only. Setting it also takes an AllocationData snapshot of the value, which is
            /// what later lookups match against.
            /// </summary>
            public Allocation ExistingAllocation {
                set {
                    m_singleAllocation = value;
                    m_allocData = new AllocationData(value);
                }
            }
            internal AllocationData ExistingAllocationData {
                get {
                    return m_allocData;
                }
            }
            public SclLNBase LNBase {
                get {
                    return SclObjectFinder.ResolveIdStructArray(m_lnbasePath) as SclLNBase;
                }
                set {
                    // A null value leaves the earlier path in place.
                    if (value != null) m_lnbasePath = value.IdStructArray;
                }
            }
            public SclContainer SourceObject {
                get {
                    return SclObjectFinder.ResolveIdStructArray(m_containerPath);
                }
                set {
                    if (value != null) m_containerPath = value.IdStructArray;
                }
            }
        }
        private string m_affectedIED;
        public string AffectedIED {
            get {
                return m_affectedIED;
            }
        }
        private SclIdStructNet[] m_subnetPath;
        private string m_applicationName;
        private bool m_outOfDataSets;
        public bool OutOfDataSets
        {
            get
            {
                return m_outOfDataSets;
            }
        }

        public ChangeAllocations() {
            m_AllocationData = new ArrayList();
            m_subnetPath = null;
            m_applicationName = string.Empty;
            m_outOfDataSets = false;
            m_affectedIED = "?";

            NameStringId = "Commands.ChangeAllocations"; // command name resource key
            m_IsUndoable = true;
        }

        /// <summary>
        /// Only the first entry of initializerList is used. The create is queued in m_commands
        /// before the allocation and application are checked, so a false from the null check below
        /// leaves it queued, while a false from cad.Initialize queues nothing.
        /// </summary>
        public bool Initialize(ArrayList initializerList) {
            InitializerSet set = initializerList[0] as InitializerSet;
            CreateAllocationDestination cad = new CreateAllocationDestination();
            if (!cad.Initialize(set.Application, set.SingleAllocation, set.LNBase, set.SourceObject)) return false;
            m_commands.Add(cad);

            if (set.SingleAllocation == null || set.Application == null) {
                return false;
            }
            // save parameters to distinguish the application later and to get the allocation data
            if (set.Application is GooseApplicationBase) {
				// A goose application must have a subnetwork here, because its id path is what
				// Execute resolves to find the application again.
				if ((set.Application as GooseApplicationBase).Subnetwork == null) return false;
                m_subnetPath = ((Scl)(set.Application as GooseApplicationBase).Subnetwork).IdStructArray;
            }
            m_applicationName = set.Application.Name;
            // The snapshot lets Execute find the same allocation among the application's
            // allocations as they stand when it runs.
            m_AllocationData.Add(new AllocationData(set.SingleAllocation));
            return true;
        }

        /// <summary>
        /// Each successful step is pushed on m_commandStack, which is cleared first so that it
        /// holds only this run's steps. Redo reruns this whole method.
        /// </summary>
        public override bool Execute() {
            m_commandStack.Clear();
            StringCollection newAllocationNames = new StringCollection();
            // get application by name out of supplied subnetwork or undefined subnetwork
            ApplicationBase app = null;
            SclSubNetwork sub = SclObjectFinder.ResolveIdStructArray(m_subnetPath) as SclSubNetwork;
            if (sub == null) app = ApplicationBase.GetApplicationByName(null, m_applicationName);
            else app = ApplicationBase.GetApplicationByName(sub, m_applicationName);
            if (app == null) return false;
         
            bool result = true;
            // The static flags suppress per-step change events. Whatever the outcome, both are
            // switched back on below, and a single summary notification takes their place.
            DeleteAllocation.RaiseEventAllowed = false;
            CreateAllocationDestination.RaiseEventAllowed = false;
            // Deletes the destination side only (deleteSource false, deleteDestination true). Its
            // result is kept, but it does not stop the create below.
            bool deleted = DeleteData(app, m_AllocationData, false, true);
            // execute destinationcommand first
            Command destCmd = m_commands[0] as Command;
            if (destCmd.Execute()) {
                m_commandStack.Push(destCmd);
                CreateAllocationDestination cad = destCmd as CreateAllocationDestination;
                // Only the name of a destination that was actually created goes into the
                // notification.
                if (cad.NewAllocation != null) newAllocationNames.Add(cad.NewAllocation.DestinationName);
                // A successful create keeps any failure reported by DeleteData.
                result = deleted;
            }
            else result = false;
            // A failed change is taken back, as it does not reach the undo stack.
            if (result == false) Undo();
            DeleteAllocation.RaiseEventAllowed = true;
            CreateAllocationDestination.RaiseEventAllowed = true;
            // Sent even when the command failed; in that case Undo has already sent one
            // notification with no names.
            Allocation.RaiseAllocationsChanged(null, newAllocationNames);
            m_IsExecuted = result;
            return result;
        }

        public override bool Redo() {
            return Execute();
        }

        /// <summary>
        /// Only DeleteAllocation events are held back during the rollback. One AllocationsChanged
        /// notification with no names follows it.
        /// </summary>
        public override bool Undo() {
            DeleteAllocation.RaiseEventAllowed = false;
            bool result = base.Undo();
            Allocation.RaiseAllocationsChanged(null, null);
            DeleteAllocation.RaiseEventAllowed = true;
            return result;
        }
        /// <summary>
        /// Works on a copy of the application's allocations and removes each match from the copy,
        /// so two identical snapshots match two different allocations. A failed delete sets the
        /// result to false, but the loop goes on. Only successful deletes are pushed for undo.
        /// </summary>
        private bool DeleteData(ApplicationBase application, ArrayList allocationDataList, bool deleteSource, bool deleteDestination) {
            bool result = true;
            ArrayList allocList = new ArrayList(application.Allocations);
            foreach (AllocationData allocData in allocationDataList) {
                DeleteAllocation dAlloc = new DeleteAllocation();
                dAlloc.IsLeaf = true;
                Allocation alloc = AllocationData.FindAllocationByAllocationData(allocData, allocList, true, true);
                allocList.Remove(alloc);
                dAlloc.Initialize(alloc, application, deleteSource, deleteDestination, false);
                if (dAlloc.Execute()) m_commandStack.Push(dAlloc);
                else result = false;
            }
            return result;
        }
    }
}
