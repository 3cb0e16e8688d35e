/*
 * Replaces the destinations of several allocations of one application in one undoable command.
 * Initialize snapshots each allocation to remove and builds one CreateAllocationDestination per
 * CreateAllocationDestinations.InitializerSet. It uses the first set to record the application's
 * name and, for a goose application, its subnet path. Execute finds the application again from
 * those keys, deletes the destination side of every snapshotted allocation, then runs the queued
 * creates in order, stopping at the first failure and calling Undo. Change events are held back
 * during the run, and one AllocationsChanged notification lists the new destination names.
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
    public class ChangeAllocationsDestination : CompositeCommand {
        private ArrayList m_AllocationData;
        private string m_affectedIED;
        public string AffectedIED {
            get { return m_affectedIED; }
        }
        /// <summary>
        /// Set by Execute from the create that failed, when that create reported an error;
        /// otherwise it stays null.
        /// </summary>
        private CreateClientLNResult m_ClientLNError;
        public CreateClientLNResult ClientLNError {
            get { return m_ClientLNError; }
        }
        private SclIdStructNet[] m_subnetPath;
        private string m_applicationName;
        /// <summary>
        /// initialize base class fields "m_NameStringId" and "m_IsUndoable" in constructor
        /// </summary>
        public ChangeAllocationsDestination() {
            m_AllocationData = new ArrayList();
            m_subnetPath = null;
            m_applicationName = string.Empty;
            m_affectedIED = "?";
            m_ClientLNError = null;

            NameStringId = "Commands.ChangeAllocationsDestination"; // command name resource key
            m_IsUndoable = true;
        }

        /// <summary>
        /// allocsDest lists the allocations whose destinations Execute deletes, and initializerList
        /// yields one create per set. A false return can leave creates from earlier sets already
        /// queued.
        /// </summary>
        public bool Initialize(ArrayList allocsDest, ArrayList initializerList) {
            int index = 0;
            ArrayList allAllocations = new ArrayList();
            foreach (CreateAllocationDestinations.InitializerSet set in initializerList) {
                if (index++ == 0 && set != null && set.Application != null) {
                    allAllocations.AddRange(set.Application.Allocations);
                    if (set.Application is GooseApplicationBase) {
						if ((set.Application as GooseApplicationBase).Subnetwork == null) return false;
						m_subnetPath = ((Scl)(set.Application as GooseApplicationBase).Subnetwork).IdStructArray;
                    }
                    m_applicationName = set.Application.Name;
                }
            }

            foreach (Allocation alloc in allocsDest) {
                m_AllocationData.Add(new AllocationData(alloc));
            }

            index = 0;
            allAllocations.Clear();
            foreach (CreateAllocationDestinations.InitializerSet set in initializerList) {
                if (index++ == 0 && set != null && set.Application != null) {
                    allAllocations.AddRange(set.Application.Allocations);
                    if (set.Application is GooseApplicationBase) {
                        if ((set.Application as GooseApplicationBase).Subnetwork == null) return false;
                        m_subnetPath = ((Scl)(set.Application as GooseApplicationBase).Subnetwork).IdStructArray;
                    }
                    m_applicationName = set.Application.Name;
                }
                // The lookup list grows with each set's allocations, so set n searches the
                // allocations of sets 0 to n, with the first set's allocations added twice.
                allAllocations.AddRange(set.Application.Allocations);
                // Unlike the delete lookup, the found allocation is not removed from the list, so
                // two sets with the same snapshot resolve to the same allocation.
                Allocation tempAlloc = AllocationData.FindAllocationByAllocationData(set.ExistingAllocationData, allAllocations, true, false);
                CreateAllocationDestination cad = new CreateAllocationDestination();
                if (!cad.Initialize(set.Application, tempAlloc, set.LNBase, set.SourceObject)) return false;
                m_commands.Add(cad);
            }
            return true;
        }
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
            DeleteAllocation.RaiseEventAllowed = false;
            CreateAllocationDestination.RaiseEventAllowed = false;
            // result starts as the delete outcome and is checked only after each create. A failed
            // delete therefore still lets the first create run before the loop stops and Undo
            // runs.
            result = DeleteData(app, m_AllocationData, false, true);
            foreach (Command cmd in m_commands) {
                if (cmd.Execute()) {
                    m_commandStack.Push(cmd);
                    // Initialize queues only CreateAllocationDestination commands, so this cast
                    // holds.
                    CreateAllocationDestination cad = cmd as CreateAllocationDestination;
                    if (cad.NewAllocation != null) newAllocationNames.Add(cad.NewAllocation.DestinationName);
                } else {
                    CreateAllocationDestination cad = cmd as CreateAllocationDestination;
                    if (cad != null && cad.ClientLNError != null) m_ClientLNError = cad.ClientLNError;
                    result = false;
                }
                if (result == false) {
                    break;
                }
            }
            // Undo rolls back the deletes and creates pushed above and sends its own notification
            // with no names before the one below.
            if (result == false) Undo();
            DeleteAllocation.RaiseEventAllowed = true;
            CreateAllocationDestination.RaiseEventAllowed = true;

            Allocation.RaiseAllocationsChanged(null, newAllocationNames);
            m_IsExecuted = result;
            return result;
        }

        public override bool Redo() {
            return Execute();
        }

        /// <summary>
        /// Both event flags stay false during the rollback, so the undone steps raise no events of
        /// their own.
        /// </summary>
        public override bool Undo() {
            DeleteAllocation.RaiseEventAllowed = false;
            CreateAllocationDestination.RaiseEventAllowed = false;
            bool result = base.Undo();
            Allocation.RaiseAllocationsChanged(null, null);
            DeleteAllocation.RaiseEventAllowed = true;
            CreateAllocationDestination.RaiseEventAllowed = true;
            return result;
        }

        /// <summary>
        /// Matches each snapshot against a copy of the application's allocations and removes the
        /// match from the copy; the copy is taken between HoldCaches and UnholdCaches. A failed
        /// delete makes the result false without stopping the loop.
        /// </summary>
        public bool DeleteData(ApplicationBase application, ArrayList allocationDataList, bool deleteSource, bool deleteDestination) {
            bool result = true;
            SclObjectFinder.HoldCaches();
            ArrayList allocList = new ArrayList(application.Allocations);
            SclObjectFinder.UnholdCaches();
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
