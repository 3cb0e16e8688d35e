/*
 * Replaces the sources of several allocations of one application in one undoable command.
 * Initialize resolves each CreateAllocationSources.InitializerSet to its current allocation.
 * DeleteAllocations.CreateAllocDatas then turns these into the snapshots to delete, a
 * delete-source flag per snapshot, and a list of sources that cannot be deleted. Execute finds the
 * application again and deletes the source side of each allocation. Only if every delete worked
 * does it create the new sources from the stored initializer list; on any failure it calls Undo.
 * Change events are held back during the run, and one AllocationsChanged notification lists the
 * names of created sources.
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
    public class ChangeAllocationsSource : CompositeCommand {
        #region fields
        private ArrayList m_AllocationData;
        /// <summary>
        /// Kept from Initialize because CreateSource rebuilds the creates from it on every Execute
        /// and Redo.
        /// </summary>
        private ArrayList m_initializerList;
        private SclIdStructNet[] m_subnetPath;
        private string m_applicationName;
        /// <summary>
        /// Recreated on each Execute and filled by CreateSource with the non-empty names of new
        /// sources.
        /// </summary>
        private StringCollection m_createdObjectNames;
        private string m_affectedIED;
        public string AffectedIED {
            get { return m_affectedIED; }
        }
        /// <summary>
        /// Parallel to m_AllocationData: entry i holds the delete-source flag for snapshot i.
        /// </summary>
        private ArrayList m_deleteSourceOverrides;
        [field: NonSerialized]
        private ArrayList m_nonDeletableSources;
        public ArrayList NonDeletableSources {
            get { return m_nonDeletableSources; }
        }
        private CreateClientLNResult m_ClientLNError;
        public CreateClientLNResult ClientLNError {
            get { return m_ClientLNError; }
        }
        #endregion
        #region constructors
        /// <summary>
        /// initialize base class fields "m_NameStringId" and "m_IsUndoable" in constructor
        /// </summary>
        public ChangeAllocationsSource() {
            m_AllocationData = new ArrayList();
            m_initializerList = null;
            m_subnetPath = null;
            m_applicationName = string.Empty;
            m_createdObjectNames = null;
            m_affectedIED = "?";
            m_deleteSourceOverrides = new ArrayList();
            m_nonDeletableSources = new ArrayList();
            m_ClientLNError = null;
            NameStringId = "Commands.ChangeAllocationsSource"; // command name resource key
            m_IsUndoable = true;
        }
        #endregion

        /// <summary>
        /// Returns false only when the first set's goose application has no subnetwork; otherwise
        /// it returns true.
        /// </summary>
        public bool Initialize(ArrayList initializerList) {
            m_initializerList = initializerList;
            int index = 0;
            ArrayList allAllocations = new ArrayList();
            ArrayList newAlloclist = new ArrayList();
            Allocation tempAlloc;
            foreach (CreateAllocationSources.InitializerSet set in initializerList) {
                if (index++ == 0 && set != null && set.Application != null) { // first Set should be filled
                    allAllocations.AddRange(set.Application.Allocations);
                    if (set.Application is GooseApplicationBase) {
						if ((set.Application as GooseApplicationBase).Subnetwork == null) return false;
						m_subnetPath = ((Scl)(set.Application as GooseApplicationBase).Subnetwork).IdStructArray;
                    }
                    m_applicationName = set.Application.Name;
                }
                // The lookup list grows per set, so set n searches the allocations of sets 0 to n,
                // with the first set's allocations counted twice.
                allAllocations.AddRange(set.Application.Allocations);
                tempAlloc = AllocationData.FindAllocationByAllocationData(set.ExistingAllocationData, allAllocations, true, true);
                newAlloclist.Add(tempAlloc);
            }
            // Replaces the lists made in the constructor. The three out lists become the delete
            // plan that Execute follows.
            DeleteAllocations.CreateAllocDatas((Allocation[])newAlloclist.ToArray(typeof(Allocation)), true, out m_AllocationData, out m_deleteSourceOverrides, out m_nonDeletableSources);

            return true;
        }

        public override bool Execute() {
            m_commandStack.Clear();
            m_createdObjectNames = new StringCollection();
            // get application by name out of supplied subnetwork or undefined subnetwork
            ApplicationBase app = null;
            SclSubNetwork sub = SclObjectFinder.ResolveIdStructArray(m_subnetPath) as SclSubNetwork;
            if (sub == null) app = ApplicationBase.GetApplicationByName(null, m_applicationName);
            else app = ApplicationBase.GetApplicationByName(sub, m_applicationName);

            if (app == null) return false;
            bool result = true;
            DeleteAllocation.RaiseEventAllowed = false;
            CreateAllocationSource.RaiseEventAllowed = false;
            // Sources are deleted (deleteSource true, deleteDestination false) before new ones are
            // created. CreateSource is skipped when any delete failed.
            result = deleteData(app, m_AllocationData, true, false);
            if (result) result = CreateSource();
            if (!result) Undo();
            DeleteAllocation.RaiseEventAllowed = true;
            CreateAllocationSource.RaiseEventAllowed = true;

            // The created names go in the first argument here, whereas the destination changes
            // pass theirs in the second.
            Allocation.RaiseAllocationsChanged(m_createdObjectNames, null);
            m_IsExecuted = result;
            return result;
        }

        public override bool Redo() {
            return Execute();
        }

        public override bool Undo() {
            DeleteAllocation.RaiseEventAllowed = false;
            CreateAllocationSource.RaiseEventAllowed = false;
            bool result = base.Undo();
            Allocation.RaiseAllocationsChanged(null, null);
            DeleteAllocation.RaiseEventAllowed = true;
            CreateAllocationSource.RaiseEventAllowed = true;
            return result;
        }
        /// <summary>
        /// Looks up the flag at the position of currentAllocData in allocDatas. It returns true
        /// when any list is null or the flag list is too short. Example: snapshots [a, b, c] with
        /// flags [false, true] give false for a, true for b, and true for c, whose index 2 is not
        /// below the count of 2.
        /// </summary>
        private static bool IsDeleteSourceOverridden(ArrayList allocDatas, ArrayList deleteSourceOverrides, AllocationData currentAllocData) {
            if (deleteSourceOverrides == null || allocDatas == null || currentAllocData == null) return true;
            else if (deleteSourceOverrides.Count > allocDatas.IndexOf(currentAllocData)) return (bool)deleteSourceOverrides[allocDatas.IndexOf(currentAllocData)];
            else return true;
        }
        /// <summary>
        /// Each successful delete goes on the undo stack and is also added to m_commands.
        /// </summary>
        private bool deleteData(ApplicationBase application, ArrayList allocationDataList, bool deleteSource, bool deleteDestination) {
            bool result = true;
            ArrayList allocList = new ArrayList(application.Allocations);
            bool deleteSrc;
            foreach (AllocationData allocData in allocationDataList) {
                deleteSrc = false;
                // The per-snapshot flag is passed as the last argument of
                // DeleteAllocation.Initialize, next to the general deleteSource flag.
                deleteSrc = IsDeleteSourceOverridden(allocationDataList, m_deleteSourceOverrides, allocData);
                DeleteAllocation dAlloc = new DeleteAllocation();
                dAlloc.IsLeaf = true;
                Allocation alloc = AllocationData.FindAllocationByAllocationData(allocData, allocList, true, true);
                allocList.Remove(alloc);
                dAlloc.Initialize(alloc, application, deleteSource, deleteDestination, deleteSrc);
                if (dAlloc.Execute()) {
                    m_commandStack.Push(dAlloc);
                    m_commands.Add(dAlloc);
                } else result = false;
            }
            return result;
        }
        /// <summary>
        /// The lookup list holds only the first set's allocations, and each match is removed from
        /// it, so repeated snapshots resolve to different allocations. A create that fails to
        /// initialize ends the method with false, recording its error message and the name of the
        /// IED above set.LNBase. A create that initializes but fails to execute only leaves its
        /// ClientLNError; the loop goes on and the method still returns true.
        /// </summary>
        private bool CreateSource() {
            int index = 0;
            ArrayList allAllocations = new ArrayList();
            Allocation tempAlloc;
            CreateAllocationSource cas;
            foreach (CreateAllocationSources.InitializerSet set in m_initializerList) {
                if (index++ == 0 && set != null && set.Application != null) allAllocations.AddRange(set.Application.Allocations);
                tempAlloc = AllocationData.FindAllocationByAllocationData(set.ExistingAllocationData, allAllocations, false, true);
                allAllocations.Remove(tempAlloc);
                cas = new CreateAllocationSource();
                // The source-without-DA-name option can be true only when an allocation was found;
                // with none it is false.
                if (!cas.Initialize(set.Application, tempAlloc, set.LNBase, set.SourceObject, set.DAGroupName, (tempAlloc != null && tempAlloc.SourceWithoutDAName))) {
                    base.ErrorMessage = cas.ErrorMessage;
                    m_affectedIED = Siemens.Fenbelia.IEC61850Logic.SclToolkit.IEDTools.GetParentIedName(set.LNBase);
                    return false;
                }
                if (cas.Execute()) {
                    m_commandStack.Push(cas);
                    m_commands.Add(cas);
                    if (cas.NewAllocation != null && cas.NewAllocation.SourceName != string.Empty) m_createdObjectNames.Add(cas.NewAllocation.SourceName);
                } else m_ClientLNError = cas.ClientLNError;
            }
            return true;
        }
    }
}
