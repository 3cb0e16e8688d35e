using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using PTD = Siemens.PTD;
using Siprotec = Siemens.Siprotec;
using Syskon = Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using SclTools = Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Helpers = Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to delete a number of allocations
    /// </summary>
    [Serializable]
    public class DeleteAllocations : PTD.CommandHandling.CompositeCommand
    {
		#region (--- private fields ---)

		/// <summary>contains all names of IEDs which are affected by this command</summary>
		StringCollection m_SourceIEDNames = null;

		#endregion (--- private fields ---)

	/// <summary>
		/// default constructor
		/// </summary>
		public DeleteAllocations() : base()
        {
            m_AllocationData = new ArrayList();
            m_deleteSourceOverrides = new ArrayList();

            m_subnetPath = null;
            m_applicationName = string.Empty;
            m_deleteSource = false;
            m_deleteDestination = false;
            m_Is3rdPartyApplication = false;
            m_3rdPartyParentElementPath = null;
            m_DataSetDeleted = false;
            m_DeletedSourceNames = new StringCollection();
            m_DeletedDestNames = new StringCollection();
            m_nonDeletableSources = new ArrayList();
            m_destAllocs2Delete = new ArrayList();
            m_deleteLastSources = false;
            m_dependentAllocations = new ArrayList();

            //name of the command in english language, language freezing is 
            //automaticlly done by Command base class
            this.NameStringId = @"Commands.DeleteAllocations";

            //the execute method supports undo functionality
            m_IsUndoable = true;
        }

        /// <summary>
        /// allocation data ist stored because it could not be identified via reference anymore after 
        /// a register dataset action (move gse app) 
        /// </summary>
        ArrayList m_AllocationData = null;

        ArrayList m_deleteSourceOverrides = null;
		
        /// <summary>
        /// id struct array identifying the subnetwork, where the dataset 
        /// with the allocation has to be deleted
        /// </summary>
		private Siprotec.SclNET.SclIdStructNet[] m_subnetPath;

        private string m_applicationName;

        private bool m_deleteSource;
        private bool m_deleteDestination;

        private bool m_Is3rdPartyApplication; //overall app

        /// <summary>
        /// identifies the ap/ied for the case that application is a 61850 app
        /// </summary>
        private Siprotec.SclNET.SclIdStructNet[] m_3rdPartyParentElementPath;

        /// <summary>
        /// ap private is deleted, too
        /// </summary>
        private bool m_DataSetDeleted;
        
        /// <summary>
        /// source names of all deleted allocations
        /// </summary>
        StringCollection m_DeletedSourceNames;
        
        /// <summary>
        /// destination names of all deleted allocations
        /// </summary>
        StringCollection m_DeletedDestNames;	
	
        /// <summary>
        /// this list is filled after initialize method has been called. if it contains entries,
        /// 1 or more sources cannot be deleted (goose entries!)
        /// </summary>
        [NonSerialized]
        ArrayList m_nonDeletableSources = null;

        [NonSerialized]
        ArrayList m_destAllocs2Delete = null;
        bool m_deleteLastSources = false;

        /// <summary>
        /// Diese Liste ist beschreibbar und liest die abhängigen Allokationen, die nicht gelöscht werden können.
        /// </summary>
        [NonSerialized]
        ArrayList m_dependentAllocations = null;	

        /// <summary>
        /// source names of the allocations whose source cannot be deleted
        /// </summary>
        public ArrayList NonDeletableSources { get { return m_nonDeletableSources; } }

        public ArrayList DestAllocs2Delete { get { return m_destAllocs2Delete; } }

        public bool DeleteLastSources { 
            get { return m_deleteLastSources; } 
        }

		/// <summary>
		/// Diese Liste ist beschreibbar und liest nach dem Aufruf von Initialize die abhängigen Allokationen, die nicht gelöscht werden können.
		/// </summary>
		public System.Collections.ArrayList DependentAllocations
		{
			get { return m_dependentAllocations; }
		}

		/// <summary>
 		/// Initialisiert das Command-Objekt mit n am DeleteSource übergebenen Allocations.
		/// </summary>
		/// <param name="allocs">alle Allocation, die entfernt werden sollen</param>
		/// <param name="application">the application, the allocations are based on</param>
		/// <param name="deleteSource">gibt an, ob in der SourceAllocation die LN0-Daten mit entfernt werden sollen</param>
		/// <param name="deleteDestination">gibt an, ob in der DestAllocation die LN0-Daten mit entfernt werden sollen</param>
        /// <returns>true if initialize went ok</returns>
		public bool Initialize(Syskon.Allocation[] allocs, Syskon.ApplicationBase application,
			bool deleteSource, bool deleteDestination)
		{
			if(allocs == null || application == null)
			{
				return false;
			}

            if(application is Syskon.GooseApplicationBase)
            {
                if(((Syskon.GooseApplicationBase)application).Subnetwork == null)
                {
                    return false;
                }

                m_subnetPath = ((Syskon.GooseApplicationBase)application).Subnetwork.IdStructArray;
            }
            
            if(allocs.Length == 1)
                this.NameStringId = @"Commands.DeleteAllocation";

            m_applicationName = application.Name;

            if(!application.IsSiemensApplication)
            {
                m_Is3rdPartyApplication = true;
                if(application.GetCorrespondingParentElement() != null)
                {
                    m_3rdPartyParentElementPath = application.GetCorrespondingParentElement().IdStructArray;
                }
            }

            m_deleteSource = deleteSource;
            m_deleteDestination = deleteDestination;

            CreateAllocDatas(allocs, m_deleteSource, out m_AllocationData, out m_deleteSourceOverrides, out m_nonDeletableSources);

            // ermitteln, welche Allokationen verknüpft zu löschende anderen sind.
			
            ArrayList sourceAllocs2Delete = new ArrayList();
            Syskon.Allocation[] allAllocs = application.Allocations;
			
			Syskon.AllocTools.FindVirtualDAGroupAllocations(allocs, application, allAllocs, m_deleteSource,
				out sourceAllocs2Delete, out m_dependentAllocations);

            Syskon.AllocTools.DetectLastFCDAs(allocs, application, allAllocs,
                sourceAllocs2Delete, deleteSource, deleteDestination, out m_deleteLastSources, out m_destAllocs2Delete);

            return true;
		}

		#region (--- command functions ---)

		/// <summary>
		/// Executes the command and deletes all stored allocations
		/// </summary>
		/// <returns>true if successful</returns>
        public override bool Execute()
        {
            m_commandStack.Clear();
            m_DeletedSourceNames.Clear();
            m_DeletedDestNames.Clear();

            // The application is resolved again by subnet path and name on each run, since object
            // references do not survive undo and redo.
            Siprotec.SclNET.SclSubNetwork subnet =
                SclTools.SclObjectFinder.ResolveIdStructArray(m_subnetPath) as Siprotec.SclNET.SclSubNetwork;

            Syskon.ApplicationBase application = Syskon.ApplicationBase.GetApplicationByName(subnet, m_applicationName);

            if(application == null)
            {
                return false;
            }

            // Single allocation deletes must not raise their own events while the batch runs;
            // events are raised once after the loop.
            DeleteAllocation.RaiseEventAllowed = false;

            bool executeSuccess = true;

            // m_AllocationData and m_deleteSourceOverrides have the same count
            ArrayList executingAllocs = new ArrayList(application.Allocations);
            // Rebuilt on each Execute so Redo collects the IEDs touched by the current run; Undo
            // reuses this list for the memory recalculation.
            m_SourceIEDNames = new StringCollection();
            for(int i = 0; i < m_AllocationData.Count; i++)
            {
                // Lookup works on the stored allocation data rather than references, because
                // references can be stale after a dataset move. Found items leave executingAllocs
                // so two equal data entries never hit the same allocation twice.
                Syskon.Allocation executingAlloc = Syskon.AllocationData.FindAllocationByAllocationData((Syskon.AllocationData)m_AllocationData[i], executingAllocs,
                    true, true);

                if(executingAlloc == null)
                {
                    continue;
                }

                executingAllocs.Remove(executingAlloc);

                string sourceName = executingAlloc.SourceName;
                string destName = executingAlloc.DestinationName;

                // The per-allocation override only applies when deleting sources at all; missing
                // or out-of-range override data counts as overridden.
                bool overrideDeleteSource = m_deleteSource && IsDeleteSourceOverridden(m_AllocationData, m_deleteSourceOverrides, (Syskon.AllocationData)m_AllocationData[i]);

                DeleteAllocation deleteAllocation = new DeleteAllocation();
                deleteAllocation.IsLeaf = true;
                // A non-deletable source with source-only deletion is skipped without a
                // sub-command, so nothing is pushed for undo and the result counts as success.
                if(!(executingAlloc.SourceDeletable) && m_deleteSource && !m_deleteDestination)
                {
                    continue;
                }
                else
                {
                    deleteAllocation.Initialize(executingAlloc, application, m_deleteSource, m_deleteDestination, overrideDeleteSource);
                    // executeSuccess stays false once any allocation fails, so the returned value
                    // reflects all allocations handled.
                    bool allocSuccess = deleteAllocation.Execute();
                    executeSuccess &= allocSuccess;

                    if(allocSuccess)
                    {
                        if(deleteAllocation.SourceIEDName != null && deleteAllocation.SourceIEDName.Length > 0
                            && ! m_SourceIEDNames.Contains(deleteAllocation.SourceIEDName))
                        {
                            m_SourceIEDNames.Add(deleteAllocation.SourceIEDName);
                        }

                        this.m_commandStack.Push(deleteAllocation);
                        if(m_deleteSource)
                        {
                            m_DeletedSourceNames.Add(sourceName);
                        }
                        if(m_deleteDestination)
                        {
                            m_DeletedDestNames.Add(destName);
                        }

                        this.m_DataSetDeleted |= deleteAllocation.IsDataSetDeleted();
                    }
                }

            }		

            RaiseApplicationEvent();
            Syskon.Allocation.RaiseAllocationsChanged(null, null);

            SendEventToUI_UpdateDS(application);

            // Event raising is re-enabled only here; an exception in the loop would leave it
            // disabled.
            DeleteAllocation.RaiseEventAllowed = true;
            m_IsExecuted = executeSuccess;

            //doing a memory recalulation
            RecalcMemoryUsage(m_SourceIEDNames, application);

            return executeSuccess;
        }

		/// <summary>
		/// Undo the last execute operation. 
		/// This method intends to take back the last execute operation without losing any information. 
		/// After this method is called, the execute state must be the same as before the execute method call.
		/// </summary>
		/// <returns>true if undo operation is successful</returns>
		public override bool Undo()
		{

            DeleteAllocation.RaiseEventAllowed = false;
            // The base undo replays the pushed DeleteAllocation commands in reverse, restoring
            // allocations before the tree and memory figures are refreshed.
            bool undoSuccess = base.Undo();

            // Unlike Execute, the names of the restored sources and destinations are passed so
            // listeners can refresh exactly those.
            Syskon.Allocation.RaiseAllocationsChanged(m_DeletedSourceNames, m_DeletedDestNames);

            Siprotec.SclNET.SclContainer parentElement;
            if (m_Is3rdPartyApplication && m_DataSetDeleted)
            {
                //refrehs tree for third party app
                parentElement = SclTools.SclObjectFinder.ResolveIdStructArray(m_3rdPartyParentElementPath);
                // The path is resolved before the null check, so the event is raised only when the
                // third-party parent path was recorded.
                if(m_3rdPartyParentElementPath != null)
                {
                    DeleteApplication.RaiseEvent(parentElement, true);
                }
            }
            DeleteAllocation.RaiseEventAllowed = true;
            //doing a memory recalulation
            Siprotec.SclNET.SclSubNetwork Subnetwork =
                SclTools.SclObjectFinder.ResolveIdStructArray(m_subnetPath) as Siprotec.SclNET.SclSubNetwork;

            Syskon.ApplicationBase application = Syskon.ApplicationBase.GetApplicationByName(Subnetwork, m_applicationName);

            RecalcMemoryUsage(m_SourceIEDNames, application);
            SendEventToUI_UpdateDS(application);

            return undoSuccess;
        }
		
		/// <summary>
		/// forces the command to redo its operation after it was undone with undo operation
		/// </summary>
		/// <returns>returns true if redo operation completed successfully</returns>
		public override bool Redo()
		{
			// Redo runs a full Execute, which clears the command stack and rebuilds the
			// sub-commands from the stored allocation data.
			return Execute();
		}

		/// <summary>
		/// this method causes a refresh of the tree, the manager and the parent element datasheets,
		/// if all allocations of a data set has been deleted and the data set is removed, too
		/// </summary>
		private void RaiseApplicationEvent()
		{
			// Only a third-party application whose dataset disappeared with its last allocation
			// needs the parent tree refreshed.
			if(!m_Is3rdPartyApplication || !m_DataSetDeleted)
			{
				return;
			}

			Siprotec.SclNET.SclContainer parentElement =
				SclTools.SclObjectFinder.ResolveIdStructArray (m_3rdPartyParentElementPath);
			if(m_3rdPartyParentElementPath != null)
			{
				DeleteApplication.RaiseEvent(parentElement, true);
			}			
		}

        private static bool IsDeleteSourceOverridden(ArrayList allocDatas, ArrayList deleteSourceOverrides, Syskon.AllocationData currentAllocData)
        {
            if (deleteSourceOverrides == null || allocDatas == null || currentAllocData == null)
            {
                return true;
            }
            else if (deleteSourceOverrides.Count > allocDatas.IndexOf(currentAllocData))
            {
                return (bool) deleteSourceOverrides[allocDatas.IndexOf(currentAllocData)];
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Output lists are parallel: entry i of deleteSourceOverrides belongs to entry i of
        /// allocDatas. Allocations sharing an FCDA are grouped first, then those without one are
        /// appended.
        /// </summary>
        public static void CreateAllocDatas(Syskon.Allocation[] allocs, bool deleteSourceGlobal, out ArrayList allocDatas, out ArrayList deleteSourceOverrides, 
            out ArrayList nonDeletableSources)
        {
            deleteSourceOverrides = new ArrayList();
            allocDatas = new ArrayList();
            nonDeletableSources = new ArrayList();
            ArrayList allocsWithoutFCDA = new ArrayList();

            //pre grouping allocs to consider already scheduled deletions
            System.Collections.Hashtable fcda2Allocs = new System.Collections.Hashtable();
            Siprotec.SclNET.SclFCDA fcda;
            foreach (Syskon.Allocation alloc in allocs)
            {
                fcda = GetFCDAForPurge(alloc, deleteSourceGlobal);
                if (fcda != null)
                {
                    SclTools.BasicTools.AddToListHash(
                        ref fcda2Allocs,
                        fcda,
                        alloc);
                }
                else
                {
                    allocsWithoutFCDA.Add(alloc);
                }
            }

            bool overrideDeleteSource;

            foreach (ArrayList languageAllocationsGroup in fcda2Allocs.Values)
            {
                foreach (Syskon.Allocation alloc in languageAllocationsGroup)
                {
                    // Within a group sharing one FCDA, only the last allocation may delete the
                    // source; e.g. three allocations on one FCDA give overrides true, true, false,
                    // so the FCDA is purged once.
                    overrideDeleteSource = ((object)alloc != languageAllocationsGroup[languageAllocationsGroup.Count - 1]);
                    if (!alloc.SourceDeletable)
                    {
                        nonDeletableSources.Add(alloc.SourceName);
                    }
                    // A non-deletable source always keeps its override set, regardless of its
                    // position in the group.
                    overrideDeleteSource |= !alloc.SourceDeletable;
                    allocDatas.Add(new Syskon.AllocationData(alloc));
                    deleteSourceOverrides.Add(overrideDeleteSource);
                }
            }

            //any 2nd time to consier allocs w/o FCDAS
            foreach (Syskon.Allocation alloc in allocsWithoutFCDA)
            {
                allocDatas.Add(new Syskon.AllocationData(alloc));
                // Without a shared FCDA the override depends only on whether the source is
                // deletable.
                deleteSourceOverrides.Add(!alloc.SourceDeletable);
                if (!alloc.SourceDeletable) nonDeletableSources.Add(alloc.SourceName);
            }
        }

        /// <summary>
        /// Returns null, meaning no grouping, when sources are not being deleted, the virtual DA
        /// group is present but empty, or there is no first connection with an FCDA.
        /// </summary>
        private static Siprotec.SclNET.SclFCDA GetFCDAForPurge(Syskon.Allocation alloc, bool deleteSource)
        {
            if (!deleteSource)
            {
                return null;
            }
            if (alloc.VirtualDAGroup != null && alloc.VirtualDAGroup.Length == 0)
            {
                return null;
            }
            if (alloc.LConnections == null || alloc.LConnections.Length < 1 || alloc.LConnections[0].FCDA == null)
            {
                return null;
            }
            return alloc.LConnections[0].FCDA;
        }
        private void RecalcMemoryUsage(StringCollection ieds2Update, Syskon.ApplicationBase application)
        {
            if (application == null)
            {
                return;
            }

            // Buffer memory is recalculated only for report applications; any commands it creates
            // are pushed onto this command's stack.
            if(application.IsReport)
            {
                Syskon.MemoryUsageTools.RecalcMemoryUsageForBuffers(ieds2Update, ref m_commandStack);
            }
        }

        private void SendEventToUI_UpdateDS(Syskon.ApplicationBase application)
        {
            SclTools.BasicTools.RaiseChildCountChangedEvent(new SclTools.ChildCountChangedEventArgs(application, Syskon.ApplicationType.SiemensDataSetApplication, false));
        }
        #endregion (--- command functions ---)
    }
}
