using System;
using System.Collections;
using System.Collections.Specialized;

using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// A composite, undoable command that copies or moves allocations between applications. It
    /// records every child create and delete on its command stack so that the base Undo can reverse
    /// them.
    /// </summary>
    [Serializable]
    public class MoveAllocations : CompositeCommand
    {
        
        /// <summary>
        /// AllocMoveType selects which sides are deleted before creation and how the new
        /// allocations are built in Execute.
        /// </summary>
        public enum AllocMoveType
        {
            CopyToSource = 0,
            MoveToDest = 2,
            MoveToSource = 3,
            AllocsToOtherApp = 4,
            SourceToOtherApp = 5,
            DestToOtherApp = 6

        }

		private AllocMoveType m_deleteType;

        public MoveAllocations()
            : base()
        {
			m_AllocationDataSource = new ArrayList();
			m_AllocationDataDest = new ArrayList();
			m_subnetPathSource = null;
			m_subnetPathDest = null;
            m_subnetNameDest= string.Empty;
            m_subnetNameSource = string.Empty;
            m_applicationNameSource = string.Empty;
            m_applicationNameDest = string.Empty;
            m_sourceAppType = ApplicationType.UnknownApplication;
			m_destAppType = ApplicationType.UnknownApplication;
            m_withDelete = false;
			m_affectedSourceObjectNames = null;
			m_affectedDestinationObjectNames = null;
			m_outOfDataSets		 = false;
			m_affectedIED		 = "?";
			m_nonDeletableSources			  = new ArrayList();
			m_nonDeletableDestinationAllocSources = new ArrayList();
			m_destAllocs2Delete						= new ArrayList();
			m_deleteLastSources						= false;
			m_dependentAllocations					= new ArrayList();
			m_ClientLNError							= null;

			NameStringId = "Commands.MoveAllocations";
			m_IsUndoable = true;
		}

		/// <summary>
		/// Initialize Source Command
		/// </summary>
		/// <param name="allocsSource">Source Alloc Items</param>
		/// <param name="applicationSource">Source Application</param>
		/// <param name="allocsDest">Destination Alloc Items</param>
		/// <param name="applicationDest">Destination Application</param>
		/// <param name="withDelete">Remove Items on the Destination application</param>
        public bool Initialize(Allocation[] allocsSource, ApplicationBase applicationSource, Allocation[] allocsDest, ApplicationBase applicationDest, AllocMoveType deleteType, bool withDelete)
        {
            // Initialize returns false on missing arguments, or when a GOOSE application has no
            // subnetwork. Only names, types and paths are kept, so Execute can find the
            // applications again by lookup.
            m_withDelete = withDelete;
   
            // preconditions check
            if( allocsSource == null || applicationSource == null || applicationDest == null )
                return false;
            
			if (applicationSource is GooseApplicationBase)
			{
				if (((GooseApplicationBase)applicationSource).Subnetwork == null) return false;
				m_subnetPathSource = ((Scl)((GooseApplicationBase)applicationSource).Subnetwork).IdStructArray;
			}
			if (applicationDest is GooseApplicationBase)
			{
				if (((GooseApplicationBase)applicationDest).Subnetwork == null) return false;
				m_subnetPathDest = ((Scl)((GooseApplicationBase)applicationDest).Subnetwork).IdStructArray;
			}
			//the informations which applications were used must be stored for undo and redo
			m_applicationNameSource = applicationSource.Name;
			m_applicationNameDest = applicationDest.Name;
			m_sourceAppType = applicationSource.AppType;
			m_destAppType   = applicationDest.AppType;
			m_deleteType = deleteType;
			// fixedFix is true only when a move goes back onto the same application with
			// MoveToSource. It is passed into every source AllocationData.
			bool fixedFix = (applicationSource == applicationDest && deleteType == AllocMoveType.MoveToSource);
            
			// initialise data
            foreach (Allocation item in allocsSource)
            {
				// A non-deletable source is only recorded for a warning and is not moved, except
				// in the MoveToDest, DestToOtherApp and MoveToSource modes.
				if (item.SourceDeletable == false && (deleteType != AllocMoveType.MoveToDest && deleteType != AllocMoveType.DestToOtherApp && deleteType != AllocMoveType.MoveToSource)) //i.e. if it is fix or direct gi-allo
					 m_nonDeletableSources.Add(item.SourceName);  
				else
					m_AllocationDataSource.Add( new AllocationData( item, fixedFix) );
			}

            if( allocsDest != null)
            {
                foreach ( Allocation item in allocsDest )
                {
					// Destination items count as non-deletable only when deletion was requested
					// and the mode is not MoveToDest.
					if (item.SourceDeletable == false && withDelete == true && (deleteType != AllocMoveType.MoveToDest)) //i.e. if it is fix or direct gi-allo
						m_nonDeletableDestinationAllocSources.Add(item.SourceName);
					else
						m_AllocationDataDest.Add( new AllocationData( item ) );
                }
            }
				 
			// onlyData and deleteOnlySource shape how dependent virtual DA groups and last FCDAs
			// are detected for the other-application modes.
			bool onlyData = (deleteType == AllocMoveType.AllocsToOtherApp || deleteType == AllocMoveType.SourceToOtherApp);
			bool deleteOnlySource = (deleteType == AllocMoveType.AllocsToOtherApp || deleteType == AllocMoveType.DestToOtherApp);

			ArrayList movedVirtualDAGroups;
			Allocation[] allSources = applicationSource.Allocations;
			AllocTools.FindVirtualDAGroupAllocations(allocsSource, applicationSource, allSources, onlyData, out movedVirtualDAGroups, out m_dependentAllocations);
			AllocTools.DetectLastFCDAs(allocsSource, applicationSource, allSources, null, onlyData, deleteOnlySource, out m_deleteLastSources, out m_destAllocs2Delete);
		
			return true;
		} //Initialize()
		
        /// <summary>
        /// Main; executes the create commands, the datarows are moved to each their own
        /// string tupel-vector before the creation is performed
        /// </summary>
        /// <returns>whether the move succeeded or not</returns>
         public override bool Execute()
        {
			// Child commands are rebuilt on every run from the stored data, so Redo (which just
			// calls Execute) must not replay children left over from an earlier run.
			m_commandStack.Clear ();
			bool success = true;
			// Per-child change events stay off while many child commands run. They are switched
			// back on further down and replaced by one combined notification built from the
			// affected-name collections.
			DeleteAllocation.RaiseEventAllowed = false;
			CreateAllocationSource.RaiseEventAllowed = false;
			CreateAllocationDestination.RaiseEventAllowed = false;
            // Subnetworks and applications are looked up again from the stored path and names
            // instead of being held as objects. After an undo or redo the live objects may no
            // longer be the same instances.
            Siemens.Siprotec.SclNET.SclSubNetwork subNetworkSource = SclObjectFinder.ResolveIdStructArray( m_subnetPathSource ) as Siemens.Siprotec.SclNET.SclSubNetwork;
			Siemens.Siprotec.SclNET.SclSubNetwork subNetworkDest   = SclObjectFinder.ResolveIdStructArray( m_subnetPathDest ) as Siemens.Siprotec.SclNET.SclSubNetwork;
			ApplicationBase applicationSource = ApplicationBase.GetApplicationByName(subNetworkSource, m_applicationNameSource);
			ApplicationBase applicationDest   = ApplicationBase.GetApplicationByName(subNetworkDest,   m_applicationNameDest);
			if (applicationDest==null || applicationSource==null)
			{
				DeleteAllocation.RaiseEventAllowed = true;
				CreateAllocationSource.RaiseEventAllowed = true;
				CreateAllocationDestination.RaiseEventAllowed = true;
				return false;
			}
			bool delSource, delDest;

			// This first pass only removes existing entries before anything is created.
			// MoveToSource clears the destination-side data first, then the source-side data.
			switch (m_deleteType)
			{
				case (AllocMoveType.MoveToDest) :
					delSource = false;
					delDest   = true;
					if( success ){success = DeleteData( applicationSource, m_AllocationDataSource, delSource, delDest); }
					break;
				case (AllocMoveType.MoveToSource) :
					delSource = true;
					delDest = false;
					success = DeleteData( applicationDest, m_AllocationDataDest, delSource, delDest);
					if( success ){success = DeleteData( applicationSource, m_AllocationDataSource, delSource, delDest); }
					break;
				case (AllocMoveType.CopyToSource) :
					delSource = true;
					delDest = false;
					success = DeleteData( applicationDest, m_AllocationDataDest, delSource, delDest);
					break;
				// The other-application modes do their deleting per item in the second switch.
				// Both flags are still assigned here because the MoveToDest branch below reads
				// them.
				default :
					delSource = false;
					delDest = false;
					break;
			}
			m_affectedSourceObjectNames = new StringCollection ();
			m_affectedDestinationObjectNames = new StringCollection ();
			bool sourceSuccess = false;
			switch (m_deleteType)
			{
				// Each item is created and deleted on its own. The result reports whether at least
				// one source was created. Failed deletes do not affect it and do not stop the
				// loop.
				case (AllocMoveType.SourceToOtherApp) :
					foreach( AllocationData aD in m_AllocationDataSource )
					{
						ArrayList data = new ArrayList();
						data.Add(aD);
						success = CreateSource( applicationSource, applicationDest, data);
						if (success)
						{
							sourceSuccess = true;
							success = DeleteData( applicationSource, data, true, false);
						}
					}
					success = sourceSuccess;
					break;
				// Each item is handled on its own, and the loop stops at the first failure. Items
				// already done stay done, and their child commands remain on the stack for Undo.
				case (AllocMoveType.DestToOtherApp) :
					foreach( AllocationData aD in m_AllocationDataSource )
					{
						ArrayList data = new ArrayList();
						data.Add(aD);
						success = CreateDest( applicationSource, applicationDest, data, true );
						if( success )
							success = DeleteData( applicationSource, data, false, true);

						if (success == false) // if it succeeded don't break the loop
							break;

					}
					break;
				case (AllocMoveType.AllocsToOtherApp) :
					foreach( AllocationData aD in m_AllocationDataSource )
					{
						ArrayList data = new ArrayList();
						data.Add(aD);
						// An empty IED name on one side means that side of the allocation does not
						// exist, so only the other side is recreated.
						if( aD.destination.IEDName == "")
							success = CreateSource( applicationSource, applicationDest, data);
						else
							if( aD.source.IEDName == "")
							success = CreateDest( applicationSource, applicationDest, data, true );
						else
						{
							// When both sides exist, both are recreated, but only the destination
							// result decides whether the item is deleted.
							success = CreateSource( applicationSource, applicationDest, data);
							success = CreateDest( applicationSource, applicationDest, data, false );
						}
						if( success )
							success = DeleteData( applicationSource, data, true, true);
						if (success == false)  // if it succeeded don't break the loop
							break;
					}
					break;
				case (AllocMoveType.CopyToSource) :
					// With no destination data there is nothing to overlay, so the source is
					// created plainly. Otherwise it is placed onto the chosen destination
					// allocation.
					if( m_AllocationDataDest.Count == 0)
						success = CreateSource( applicationSource, applicationDest, m_AllocationDataSource);
					else
						success = CreateSourceMove( applicationSource, applicationDest, m_AllocationDataSource, m_AllocationDataDest, false);
					break;
				case (AllocMoveType.MoveToDest) :
					if( m_AllocationDataDest.Count == 0)
						success = CreateDest( applicationSource, applicationDest, m_AllocationDataSource , true);
					else
						success=CreateDestMove( applicationSource, applicationDest, m_AllocationDataSource, m_AllocationDataDest, true);
					// The destination entries are removed only when the caller asked for deletion.
					// This result replaces the create result.
					if( m_withDelete)
						success =DeleteData( applicationDest,  m_AllocationDataDest, delSource, delDest);
					break;
				case (AllocMoveType.MoveToSource) :
					if( m_AllocationDataDest.Count == 0)
						success = CreateSource( applicationSource, applicationDest, m_AllocationDataSource);
					else
						success=CreateSourceMove( applicationSource, applicationDest, m_AllocationDataSource, m_AllocationDataDest, true);
					break;
			}
			DeleteAllocation.RaiseEventAllowed = true;
			CreateAllocationSource.RaiseEventAllowed = true;
			CreateAllocationDestination.RaiseEventAllowed = true;

			// If the last sources were removed, views get a child-count change. For GOOSE the
			// event is raised on the subnetwork, and for other kinds on the substation.
			if (DeleteLastSources)
			{
				SclSubstation subStation = SclObjectFinder.GetSubstation();
				BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs((applicationSource.IsGOOSE ? (object)subNetworkSource : (object)subStation), 
					applicationSource.AppType, true));
			}
			// A single notification for the whole move carries every source and destination name
			// that was created.
			Allocation.RaiseAllocationsChanged (m_affectedSourceObjectNames, m_affectedDestinationObjectNames);
            m_IsExecuted = success;
			return success;
		}//Execute()

		/// <summary>
		/// Redo the move alloc
		/// </summary>
		/// <returns>Returns true on success</returns>
		public override bool Redo()
		{
			return Execute();
		}

		/// <summary>
		/// revoke the changes which were done by executing this command
		/// </summary>
		/// <returns>Returns true on success</returns>
        public override bool Undo()
        {
			// Events are suppressed during the base undo so that views receive one combined
			// refresh. Null names ask for a general change notification.
			DeleteAllocation.RaiseEventAllowed = false;
			CreateAllocationSource.RaiseEventAllowed = false;
			CreateAllocationDestination.RaiseEventAllowed = false;
			bool success = base.Undo();
			SclSubNetwork subnetwork = SclObjectFinder.ResolveIdStructArray( m_subnetPathSource ) as SclSubNetwork;
			ApplicationBase application = ApplicationBase.GetApplicationByName(subnetwork, m_applicationNameSource);
			// This mirrors Execute, so that views recount children when the last sources come
			// back.
			if (DeleteLastSources)
			{//restore the redundant virtual applications
				SclSubstation substation = SclObjectFinder.GetSubstation();
				BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs((application.IsGOOSE ? (object)subnetwork : (object)substation), 
									application.AppType, true));
			}
			Allocation.RaiseAllocationsChanged (null, null);
			DeleteAllocation.RaiseEventAllowed = true;
			CreateAllocationSource.RaiseEventAllowed = true;
			CreateAllocationDestination.RaiseEventAllowed = true;
            return success;
        }

		/// <summary>
		/// Removes all allocation data items
		/// </summary>
		/// <param name="application">current application</param>
		/// <param name="allocationDataList">data to delete</param>
		/// <param name="deleteSource">delete the source from the allocations</param>
		/// <param name="deleteDestination">delete the destinations from the allocations</param>
		/// <returns>Returns false if there where no allocations for the data</returns>
		public bool DeleteData( ApplicationBase application, ArrayList allocationDataList, bool deleteSource, bool deleteDestination)
		{
			bool success = true;

			// The application's allocations are copied once while caches are held. Each match is
			// removed from the copy, so duplicate data entries resolve to different allocations.
			SclObjectFinder.HoldCaches ();
			ArrayList tempAllocations = new ArrayList(application.Allocations);
			SclObjectFinder.UnholdCaches ();

			foreach( AllocationData data in allocationDataList) // Loesche Zuordnung im IED der Quelle
            {
				// tmp marks sources that were or must stay non-deletable, so that DeleteAllocation
				// can keep them.
				bool tmp = false;
				if (data != null && data.source != null)
					if (data.source.SourceWasNotDeletable == true || data.source.SourceIsNotToBeDeleted == true)
						tmp = true;

				DeleteAllocation createCommand = new DeleteAllocation();
				createCommand.IsLeaf = true;
				Allocation myAllocation = AllocationData.FindAllocationByAllocationData( data, tempAllocations, true, true);
				tempAllocations.Remove (myAllocation);
				createCommand.Initialize( myAllocation, application, deleteSource, deleteDestination, tmp);

				if( createCommand.Execute() )
				{
					m_commandStack.Push( createCommand );
				}
				else
				{
					// A failed delete does not stop the loop. The remaining items are still
					// deleted, and the method reports false.
					success = false;
				} 
			}
			return success;
		}//DeleteData()

		/// <summary>
		/// Creates LN and DOI (use data from allocation data and the corresponding data from the source control block or data attribute)
		/// </summary>
		public bool CreateSource( ApplicationBase applicationSource, ApplicationBase applicationDest, ArrayList allocationDataList)
		{
			bool success = true;
			bool hasSuccess = false;

			ArrayList tempAllocations = new ArrayList(applicationSource.Allocations);

			if (allocationDataList.Count == 0)
				return true;
			CreateAllocationSource createCommand;

			foreach (AllocationData data in allocationDataList)
			{
				// Non-deletable sources are skipped but count as a success, so a move of only
				// fixed sources does not fail.
				if (data != null && data.source != null)
					if (data.source.SourceWasNotDeletable == true || data.source.SourceIsNotToBeDeleted == true)
					{
						hasSuccess = true;
						continue;
					}
				createCommand = new CreateAllocationSource();
				createCommand.IsLeaf = true;
				//Find allocation
				Allocation source = AllocationData.FindAllocationByAllocationData (data, tempAllocations, false, true);
				tempAllocations.Remove(source);
				Siemens.Siprotec.SclNET.SclContainer container = null;
				container = applicationSource.GetCorrespondingParentElement();

				// Without a matching live allocation, the source is built from the stored
				// reference data instead.
				if( source==null || source.SourceLNBase==null)
				{
					success = createCommand.Initialize( applicationDest, null,
						data.source.LnRef.LNBase,SclObjectFinder.GetDoByFullName(data.source.LnRef.LNBase.RefLNodeType,data.source.DOName),
						data.source.DAGroupName,data.source.SourceWithoutDaName);
					// An initialization failure caused only by the command count is treated as
					// success.
					if (!success && createCommand.InitErrorDueToCommandCount)
						success = true;
					if( success )
						hasSuccess = true;
				}
				else
				{
					success = createCommand.Initialize( applicationDest, source, source.SourceLNBase, source.SourceObject, source.DAGroupName, (source!=null && source.SourceWithoutDAName));
					if (!success && createCommand.InitErrorDueToCommandCount)
						success = true;
					if( success )
						hasSuccess = true;
				}
				if( success)
				{
					if( createCommand.Execute() )
					{
						m_commandStack.Push( createCommand );
						if (createCommand.NewAllocation != null && createCommand.NewAllocation.SourceName != string.Empty)
							m_affectedSourceObjectNames.Add (createCommand.NewAllocation.SourceName);
					}
					else
					{	// Die Erstellung des Commandos ist fehlgeschlagen.
						//if a LNode is needed but all LN Instances are used, generate ...
						if (createCommand.ClientLNError != null)
						{
							//... and repeat it with a output message
							m_ClientLNError = createCommand.ClientLNError;
							// When no client LN instance is free, every child run so far is undone
							// and the loop ends. The error is exposed through ClientLNError.
							foreach( Command cmd in m_commandStack)
                                cmd.Undo();
							m_commandStack.Clear();
							hasSuccess = false;
							break;
						}
						hasSuccess = false;
					}
				}
					
			}
			// The result reflects the last item processed, because a failed execute resets
			// hasSuccess.
			return hasSuccess;
		}//CreateSource()

		/// <summary>
		/// Creates LN and DOI (the binding data of the source allocations data is used to find the corresponding allocation which is created again)
		/// </summary>
		public bool CreateDest( ApplicationBase applicationSource, ApplicationBase applicationDest, ArrayList allocationDataList,bool neu)
		{
			bool success = true;
			// bug 17384: may not be removed, cause without it the Find-functions don't work correctly.
			ArrayList tempAllocations = new ArrayList(applicationSource.Allocations);

			CreateAllocationDestination createCommand;

			foreach (AllocationData data in allocationDataList)
			{
				createCommand = new CreateAllocationDestination();
				createCommand.IsLeaf = true;

				// bug 17128: moving destinations between applications deleted source-lnodes/dois.
				Allocation destination = AllocationData.FindAllocationByAllocationData (data, tempAllocations, true, false);
				// neu forces creation from the stored data even when a matching allocation still
				// exists in the source application.
				if (neu || destination == null)
					success = createCommand.Initialize(applicationDest, null, data.destination.LNRef.LNBase,
									SclObjectFinder.GetDoByFullName(data.destination.LNRef.LNBase.RefLNodeType, data.destination.DOName));
				else
				{
					tempAllocations.Remove(destination);
					success = createCommand.Initialize (  applicationDest, destination,  destination.DestinationLNBase, destination.DestinationObject);
				}

				if( success)
				{
					// Initialize may return with warnings set but no commands 
					if( createCommand.Execute() )
					{
						m_commandStack.Push( createCommand );
						if (createCommand.NewAllocation != null && createCommand.NewAllocation.DestinationName != string.Empty)
							m_affectedDestinationObjectNames.Add (createCommand.NewAllocation.DestinationName);
					}
					else
					{	// Die Erstellung des Commandos ist fehlgeschlagen.
						//if a LNode is needed but all LN Instances are used, generate ...
						if (createCommand.ClientLNError != null)
						{
							//... and repeat it with a output message
							m_ClientLNError = createCommand.ClientLNError;
							foreach( Command cmd in m_commandStack)
								cmd.Undo();
							m_commandStack.Clear();
							success = false;
							break;
						}
						success = false;
					}
				}
				
			}//foreach

			// Other failures do not stop the loop, so the result is that of the last item.
			return success;
		}//CreateDest()
		
		/// <summary>
		/// Creates LN and DOI (moves the source of the source allocations to overlaying 
		/// the destination of the dest allocations - if two or more they have to be the same)
		/// </summary>
		public bool CreateSourceMove( ApplicationBase applicationSource, ApplicationBase applicationDest, ArrayList AllocationDataSource, ArrayList AllocationDataDest ,bool neu)
		{
			bool success = false;
			ArrayList tempAllocations = new ArrayList(applicationDest.Allocations);
			Allocation alloc=null;
			CreateAllocationSource createCommand;

			foreach( AllocationData aD in AllocationDataDest)
			{   //there should be always only one
				alloc = AllocationData.FindAllocationByAllocationData (aD, tempAllocations, false, true);
				if (alloc != null)
					tempAllocations.Remove(alloc);
				// With empty source data, one destination entry is enough to succeed. With empty
				// destination data, the method returns false.
				if( AllocationDataSource.Count == 0 )
					success = true;
				else
				{
					foreach (AllocationData data in AllocationDataSource)
					{
						createCommand = new CreateAllocationSource();
						createCommand.IsLeaf = true;
						success = createCommand.Initialize( applicationDest, alloc, data.source.LnRef.LNBase, SclObjectFinder.GetDoByFullName(data.source.LnRef.LNBase.RefLNodeType,data.source.DOName), data.source.DAGroupName,data.source.SourceWithoutDaName);
						if (!success && createCommand.InitErrorDueToCommandCount)
							success = true;

						if( success)
						{
							if( createCommand.Execute() )
							{
								m_commandStack.Push( createCommand );
								if (createCommand.NewAllocation != null && createCommand.NewAllocation.SourceName != string.Empty)
									m_affectedSourceObjectNames.Add (createCommand.NewAllocation.SourceName);
							}
							else
							{	// Die Erstellung des Commandos ist fehlgeschlagen.
								//if a LNode is needed but all LN Instances are used, generate ...
								if (createCommand.ClientLNError != null)
								{
									//... and repeat it with a output message
									m_ClientLNError = createCommand.ClientLNError;
									foreach( Command cmd in m_commandStack)
										cmd.Undo();
									m_commandStack.Clear();
								}
								success = false;
							}
						}
						// Only the first source data item is placed onto the destination
						// allocation.
						break;
					}
				}
			}
			return success;
		}//CreateSourceMove()

		/// <summary>
		/// Creates LN and DOI (moves the destinations of the source allocations to overlaying 
		/// the destination of the dest allocations - if two or more they have to be the same)
		/// </summary>
		public bool CreateDestMove( ApplicationBase applicationSource, ApplicationBase applicationDest, ArrayList AllocationDataSource, ArrayList AllocationDataDest,bool neu)
		{
			bool success = false;
			ArrayList tempAllocations = new ArrayList(applicationDest.Allocations);
			Allocation alloc=null;
			CreateAllocationDestination createCommand;

			foreach( AllocationData aD in AllocationDataDest)
			{   //there should be always only one
				alloc = AllocationData.FindAllocationByAllocationData (aD, tempAllocations, true, true);
				if (alloc != null)
					tempAllocations.Remove(alloc);
				foreach (AllocationData data in AllocationDataSource)
				{
					createCommand = new CreateAllocationDestination();
					createCommand.IsLeaf = true;

					//if we're handling a report create it only when there is no destination-object defined for it
					if ((applicationDest is ReportApplicationBase) && data.destination.DOName != null)
						 success = false;
					else
						 success = createCommand.Initialize(applicationDest, alloc, data.destination.LNRef.LNBase, 
							SclObjectFinder.GetDoByFullName(data.destination.LNRef.LNBase.RefLNodeType, data.destination.DOName));

					if( success )
					{
						if( createCommand.Execute() )
						{
							m_commandStack.Push( createCommand );
							if (createCommand.NewAllocation != null && createCommand.NewAllocation.DestinationName != string.Empty)
								m_affectedDestinationObjectNames.Add (createCommand.NewAllocation.DestinationName);
						}
						else
						{	// Die Erstellung des Commandos ist fehlgeschlagen.
							//if a LNode is needed but all LN Instances are used, generate ...
							if (createCommand.ClientLNError != null)
							{
								//... and repeat it with a output message
								m_ClientLNError = createCommand.ClientLNError;
								foreach( Command cmd in m_commandStack)
									cmd.Undo();
								m_commandStack.Clear();
								success = false;
								break;
							}
							success = false;
						}
					}
				}//foreach
				// Only the first destination data item is used as the overlay target.
				break;
			}//foreach
			return success;
		}//CreateDestMove()
		
		#region member
		private ArrayList m_AllocationDataSource;
		private ArrayList m_AllocationDataDest;

		private SclIdStructNet[] m_subnetPathSource;
		private SclIdStructNet[] m_subnetPathDest;

		private string m_subnetNameDest;
		private string m_subnetNameSource;
		private string m_applicationNameSource;
		private string m_applicationNameDest;
		private ApplicationType m_sourceAppType;
		private ApplicationType m_destAppType;
		private bool m_withDelete;
		private StringCollection m_affectedSourceObjectNames;
		private StringCollection m_affectedDestinationObjectNames;
		bool m_outOfDataSets;
		string m_affectedIED;
		/// <summary>
		/// These lists only report results from Initialize to the caller and are not kept across
		/// serialization.
		/// </summary>
		[NonSerialized]
		ArrayList m_nonDeletableSources;
		[NonSerialized]
		ArrayList m_nonDeletableDestinationAllocSources;
		[NonSerialized]
		ArrayList m_destAllocs2Delete;
		bool m_deleteLastSources;
		[NonSerialized]
		ArrayList m_dependentAllocations;
		CreateClientLNResult m_ClientLNError;
		#endregion member

		#region properties
		/// <summary>
		/// flag to tell caller if appearing data sets needs to be repaired
		/// </summary>
		public bool OutOfDataSets	{ get { return m_outOfDataSets; } }

		public string		AffectedIED	{ get { return m_affectedIED; } }

		public ArrayList NonDeletableSources { get { return m_nonDeletableSources; } }
		public ArrayList NonDeletableDestinationAllocSources { get { return m_nonDeletableDestinationAllocSources; } }

		public ArrayList DestAllocs2Delete { get { return m_destAllocs2Delete; } }
		public bool DeleteLastSources { get { return m_deleteLastSources; } }

		public ArrayList DependentAllocations { get { return m_dependentAllocations; } }

		// bug 16745 no, empty non deletable sources might be a valid case
        // or only sources are rolled back (src app one more than dest app)   
        public bool WarnNonDeletableSources
        {
            // Solved bug 17360.
			get { return ((NonDeletableSources.Count > 0) && (m_deleteType != AllocMoveType.DestToOtherApp) && (m_deleteType != AllocMoveType.MoveToDest) &&
                (!AreSrcDestAppsEqual)); }
		}
		// bug 16506 we must tell the user if he cannot delete allocations but remove them
		// OUT OF the destination for other kind than MMS applications
        public bool WarnNonDeletableDestinationAllocSources
        {
			get { return (NonDeletableDestinationAllocSources.Count > 0); }
		}

        // workaround because dontPerformCmdStackChecks ist not serialized:
        // if source/dest application are equal, DontPerformCmdStackChecks-security-check has been deactivated
        // Solution for Bug 17360
        private bool AreSrcDestAppsEqual
        {
            // Applications are compared by name only, not by instance.
            get { return (m_subnetNameDest == m_subnetNameSource) && (m_applicationNameDest == m_applicationNameSource); }
        }

		public CreateClientLNResult ClientLNError { get { return m_ClientLNError; } }
		
		#endregion properties
	}// class
}
