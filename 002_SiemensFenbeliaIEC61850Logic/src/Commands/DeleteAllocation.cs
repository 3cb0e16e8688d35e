/*
 * A composite, undoable command that removes an allocation's connections. Initialize only records
 * identifier paths (not object references) of source FCDAs, destinations and ext refs to turn into
 * privates. Each Execute, Redo included, resolves those paths again through ReconstructObjects and
 * then works in a fixed order: delete destinations, drop unused client LNs, mutate ext refs, and
 * delete source FCDAs that nothing uses any more, together with any data set they leave empty.
 * Every deletion or mutation runs as a leaf command recorded in m_commandStack and m_commands. The
 * IEDs that were touched get their need-update flag set, and the previous flag values are kept so
 * Undo can restore them.
 */
namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Siemens.PTD;
	using Siemens.PTD.CommandHandling;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.Control;
	using Siemens.Fenbelia.IEC61850Logic.Helpers;

	/// <summary>
	/// The command is used to remove an allocation (lConnection) between a destination object with an external reference 
	/// and a source data attribute or between a destination object with an external reference and a virtual source data attribute
	/// </summary>
	[Serializable]
	public class DeleteAllocation : CompositeCommand
	{
		/// <summary>
		/// Lines are written only when the "FENBELIA_IEC61850Logic_DeleteAllocation" switch is at
		/// Verbose.
		/// </summary>
		private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_DeleteAllocation", "Traces vom Kommando DeleteAllocation");
        /// <summary>
        /// This value is static, so turning it off silences the AllocationsChanged event for every
        /// instance until it is turned back on.
        /// </summary>
        private static bool s_raiseEventAllowed = true;
		private ArrayList	m_DeleteSourceStructList;
		private ArrayList	m_DeleteDestinationStructList;
		private ArrayList	m_MutateExtRefStructList;
		private string		m_SourceObjectName;
		private string		m_DestObjectName;
		private string		m_ApplicationName;
		private string		m_SubnetName;
		private string		m_ApplicationType;
		private string		m_SourceIEDName;
        
        //ConfigVersion: struct array: {hashtable .Key: (string)IED-Name; .Value: (bool)NeedsUpdateFlag }
        private Hashtable    m_PreviousUpdateFlags;

        // Track changes on DataSet
        bool                    m_DataSetModifiedFlagHasBeenSet;
        /// <summary>
        /// Set once ProcessSourceObjects has run a DeleteDataSet because removing FCDAs left a data
        /// set empty.
        /// </summary>
        bool                    m_DataSetDeleted;
        /// <summary>
        /// Each IED whose content this command changed. The Contains checks keep the names
        /// distinct.
        /// </summary>
        StringCollection        m_IEDs2Update;
        /// <summary>
        /// Path of the first source data set found. It is set by StoreDataForClientLNDeleting for
        /// report applications, or otherwise by ProcessSourceObjects.
        /// </summary>
        SclIdStructNet[]        m_DataSetPath;
        SclIdStructNet[]        m_DestinationLnPath;

		#region Initializers

		public static bool RaiseEventAllowed
		{
			get{return s_raiseEventAllowed;}
			set{s_raiseEventAllowed = value;}
		}
        
        public string SourceIEDName
        {
            get{return m_SourceIEDName;}
        }

		public DeleteAllocation() : base()
		{
			m_DeleteSourceStructList		= new ArrayList();
			m_DeleteDestinationStructList	= new ArrayList();
			m_MutateExtRefStructList		= new ArrayList();
			m_SourceObjectName				= String.Empty;
			m_DestObjectName				= String.Empty;
			m_ApplicationName				= String.Empty;
			m_SubnetName					= String.Empty;
			m_ApplicationType				= String.Empty;
			m_PreviousUpdateFlags           = new Hashtable();

            m_IEDs2Update                   = new StringCollection();
            m_DataSetPath                   = null;
            m_DestinationLnPath             = null;

			this.NameStringId				= "Commands.DeleteAllocation";
			m_IsUndoable						= true;
			Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'DeleteAllocation' wurde erstellt.",
				"DeleteAllocation.DeleteAllocation");
		}

		#endregion //Initializers

		/// <summary>
		/// Returns false for a null allocation or application, or when there are no connections.
		/// Otherwise it returns true only if at least one connection queued work. With
		/// overrideDeleteSource set, FCDAs are not queued but still count as a change.
		/// </summary>
		public bool Initialize(Allocation alloc, ApplicationBase application, bool deleteSource, bool deleteDestination, 
                               bool overrideDeleteSource)
		{
			bool	hasChange			= false;
			if(alloc == null || application == null)
				return false;

			bool	isFirstDestination	= false;
			if(alloc.LConnections == null || alloc.LConnections.Length <= 0)
				return false;

			foreach(LConnection lConn in alloc.LConnections)
			{
                // Runs for every connection, but it keeps only the first data set path and the
                // first destination LN path.
                StoreDataForClientLNDeleting(application, lConn);

				// Source-only deletion: destinations are not removed outright but turned into
				// privates until an ext ref with an empty intAddr has been queued. Example with
				// destinations A (intAddr "x"), B (intAddr "") and C: A and B are queued for
				// mutation and C is deleted directly.
				if(deleteSource && (lConn.FCDA != null) && !deleteDestination && (lConn.Destination != null))
				{
					if (!overrideDeleteSource)
						m_DeleteSourceStructList.Add(lConn.FCDA.IdStructArray);		// direct manipulation
					if (!isFirstDestination)
					{
						m_MutateExtRefStructList.Add(lConn.Destination.IdStructArray);
						// A destination that is not an SclExtRef makes tmpExtRef null, and its
						// intAddr is then not read.
						SclExtRef	tmpExtRef		= lConn.Destination as SclExtRef;
						if(tmpExtRef != null && tmpExtRef.intAddr != null && tmpExtRef.intAddr.Length == 0)
							isFirstDestination	= true;
					}
					else		// direct manipulation
						m_DeleteDestinationStructList.Add(lConn.Destination.IdStructArray);
					hasChange						= true;
				}
				else
				{
					// Any other combination handles destination and source on their own, so both
					// can be queued for the same connection.
					if(deleteDestination && lConn.Destination != null)
					{
						m_DeleteDestinationStructList.Add(lConn.Destination.IdStructArray);
						hasChange				    = true;
					}
					if (deleteSource && lConn.FCDA != null)
					{
						if (!overrideDeleteSource)
							m_DeleteSourceStructList.Add(lConn.FCDA.IdStructArray);
						hasChange				    = true;
					}
				}
			}
			// Names and application data are stored as strings so that Execute does not need the
			// Allocation or application objects again.
			m_SourceObjectName		= alloc.SourceName;
			m_SourceIEDName			= alloc.SourceIEDName;
			m_DestObjectName		= alloc.DestinationName;
			m_ApplicationName		= application.Name;
			m_ApplicationType		= application.AppType.ToString();
			if(application.Subnetwork != null)
				m_SubnetName = application.Subnetwork.name;

			return hasChange;
		}

        public bool IsDataSetDeleted()
        {
            return m_DataSetDeleted;
        }
		#region Execute Methods

		/// <summary>
		/// Clearing the stack first lets Redo call Execute again without keeping commands from the
		/// earlier run.
		/// </summary>
		public override bool Execute()
		{
			m_commandStack.Clear();

			ArrayList	lstFCDAs		= new ArrayList();
			ArrayList	lstDestinations	= new ArrayList();
			ArrayList	lstMutations	= new ArrayList();

			ReconstructObjects(ref lstFCDAs, ref lstDestinations, ref lstMutations);

			if(!ProcessDestObjects(ref lstDestinations, m_ApplicationName, m_SubnetName))
				return false;

            // Runs after the destinations are gone, so client LNs that only those destinations
            // used now count as unused.
            DeleteUnusedClientLns();

			if(!ProcessMutations(ref lstMutations))
				return false;

			// Sources come last, so the subscription check inside only counts ext refs that
			// survive the deletions and mutations above.
			if(!ProcessSourceObjects(ref lstFCDAs, m_ApplicationName, m_SubnetName))
				return false;

            //ConfigVersion
            foreach(string iedName in m_IEDs2Update)
            {
                // The indexer replaces an existing key, which happens when
                // Execute runs again on the same instance.
                m_PreviousUpdateFlags[iedName] = SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(iedName);
                // The old value is read before it is set to true. Undo restores it.
                SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(iedName, true);
            }

            m_IsExecuted	= true;
            if (s_raiseEventAllowed) 
                Allocation.RaiseAllocationsChanged(null, null);

			return true;
		}
        #endregion //Execute Methods

        #region Reverse Execute Methods
		/// <summary>
		/// Reverse execute all commands associated with this allocation command.
		/// </summary>
		/// <returns></returns>
		public override bool Undo()
		{
            // Flags and the data set marker are restored only after the base undo succeeds. If the
            // stored data set path no longer resolves, the result is false even though the base
            // undo has already run.
            if (!base.Undo())
                return false;
			foreach(DictionaryEntry entry in m_PreviousUpdateFlags)
				SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(entry.Key as string, (bool) entry.Value);

            if( m_DataSetModifiedFlagHasBeenSet )
            {
                SclDataSet dataSet = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;
                if( dataSet == null )
                    return false;
                DataSetTools.UnsetModifiedFlag(dataSet);
            }

            return true;
		}

		public override bool Redo()
		{
			return Execute();
		}

		#endregion //Reverse Execute Methods

		#region Implementation

        /// <summary>
        /// Acts only when both stored paths resolve, which in practice means report applications.
        /// Each client LN that ClientLNHelper reports as unused is deleted through DeleteItem, and
        /// the data set is marked as modified.
        /// </summary>
        private void DeleteUnusedClientLns()
        {
            SclDataSet      dataSet   = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;
            SclLNBase       clientLN  = SclObjectFinder.ResolveIdStructArray(m_DestinationLnPath) as SclLNBase;

            if( dataSet != null && clientLN != null )
            {
                // Choose candidates
                ArrayList       unUsedClientLNs  = ClientLNHelper.GetUnusedClientLNs(clientLN, dataSet);

                // delete candidates
                foreach( SclClientLN someClientLN in unUsedClientLNs )
                    DeleteItem(someClientLN);

                // und merken
                if( unUsedClientLNs.Count > 0 )
                    if( DataSetTools.SetModifiedFlag(dataSet) == true)
                        m_DataSetModifiedFlagHasBeenSet = true;

            }
            return;
        }

		/// <summary>
		/// Turns the stored paths back into live objects. Paths that are null or unresolvable are
		/// skipped, and duplicates are collapsed, so each object is handled only once.
		/// </summary>
		private void ReconstructObjects(ref ArrayList fcdaList, ref ArrayList destinationList,
			ref ArrayList mutationList)
		{
			SclContainer	container	= null;
			SclExtRef		extRef		= null;
			SclFCDA			fcda		= null;

			foreach(SclIdStructNet[] idStructArray in m_DeleteDestinationStructList)
			{
				if (idStructArray != null)
				{
					container = SclObjectFinder.ResolveIdStructArray(idStructArray);
					if (container != null && !destinationList.Contains(container))
						destinationList.Add(container);
				}
			}
			foreach (SclIdStructNet[] idStructArray in m_MutateExtRefStructList)
			{
				if (idStructArray != null)
				{
					extRef	= SclObjectFinder.ResolveIdStructArray(idStructArray) as SclExtRef;
					if (extRef != null && !mutationList.Contains(extRef))
						mutationList.Add(extRef);
				}
			}
			foreach (SclIdStructNet[] idStructArray in m_DeleteSourceStructList)
			{
				if (idStructArray != null)
				{
					fcda = SclObjectFinder.ResolveIdStructArray(idStructArray) as SclFCDA;
					if (fcda != null && !fcdaList.Contains(fcda))
						fcdaList.Add(fcda);
				}
			}
		}

		/// <summary>
		/// Two passes: every FCDA is checked before any is deleted. An FCDA is kept if an ext ref
		/// still subscribes to it or if more than one allocation uses it through DA groups.
		/// </summary>
		private bool ProcessSourceObjects(ref ArrayList fcdaList, string appName,
			string subnetName)
		{
			ArrayList fcdasToDelete = new ArrayList();
			foreach (SclFCDA fcda in fcdaList)
			{
				if	( fcda != null &&
					  !SclObjectFinder.HasSubscribedExtRefs	(fcda, appName, subnetName) && 
                      !IsUsedByDAGroups                     (fcda, false)
                    )
				{
					fcdasToDelete.Add(fcda);
				}
			}

			SclDataSet		parentDs;
            string          iedName;
            DeleteDataSet   delDsCommand;
			foreach (SclFCDA fcda in fcdasToDelete)
			{
				parentDs		= fcda.Parent as SclDataSet;
				// An FCDA outside a data set stops the method with false. Commands already
				// executed stay on the stack.
				if (parentDs == null)
					return false;

                if (m_DataSetPath == null)
                    m_DataSetPath = parentDs.IdStructArray;

                iedName         = IEDTools.GetParentIedName(parentDs);

				if (!DeleteItem(fcda))
					return false;

                if (parentDs != null)
                    m_DataSetModifiedFlagHasBeenSet         = DataSetTools.SetModifiedFlag(parentDs); 

                if (!m_IEDs2Update.Contains(iedName))
                    m_IEDs2Update.Add(iedName);
                // Deleting the last FCDA leaves the data set empty, so it is removed through its
                // own leaf command and recorded like the others.
                if (parentDs.FCDACount == 0)
                {
                    delDsCommand            = new DeleteDataSet (); 
                    delDsCommand.IsLeaf     = true;
                    if (!delDsCommand.Initialize(parentDs, appName, subnetName))
                        return false;
                    if (!delDsCommand.Execute())
                        return false;

                    m_DataSetDeleted        = true;
                    
                    m_commandStack.Push     (delDsCommand);
                    m_commands.Add          (delDsCommand);
                }


            }
			return true;
		}

		private bool ProcessDestObjects(ref ArrayList destinationList, string appName,
			string subnetName)
		{
			SclInputs   inputs;
			SclPrivate  privat	= null;
			SclExtRef	extRef;
            string      iedName;
            

			foreach (SclContainer container in destinationList)
			{
				inputs = null;
				privat = null;

				// For an ext ref, the matching private is looked up while the ext ref still
				// exists. It is then deleted right after the ext ref.
				if (container.ClassId == SclClassIdNet.extRef)
				{
					extRef		= container as SclExtRef;
					privat		= SclObjectFinder.GetCorrespondingPrivateForExtRef(extRef, appName, subnetName);
				}

                // The IED name is read before DeleteItem removes the container from its parent
                // chain.
                iedName = IEDTools.GetParentIedName(container);

				if(!DeleteItem(container))	// destination
					return false;
				if (privat != null && !DeleteItem(privat))
					return false;

				if (!CheckAndRemoveInputs(inputs))
					return false;

                if (iedName != null && iedName.Length > 0 && !m_IEDs2Update.Contains(iedName))
                    m_IEDs2Update.Add(iedName);
			}
			return true;
		}

		/// <summary>
		/// Each ext ref is replaced by a private through a leaf MutateExtRefToPrivate command. The
		/// first failure returns false, and the commands already executed stay recorded.
		/// </summary>
		private bool ProcessMutations(ref ArrayList mutationList)
		{
			string		iedName;
			SclInputs	inputs;
			MutateExtRefToPrivate	command;
			foreach (SclExtRef extRef in mutationList)
			{
				iedName			= IEDTools.GetParentIedName(extRef);
				inputs			= extRef.Parent as SclInputs;
				command			= new MutateExtRefToPrivate();
				command.IsLeaf	= true;
				if(!command.Initialize(extRef, m_ApplicationName, m_ApplicationType, m_SubnetName))
					return false;
				if(!command.Execute())
					return false;
				m_commandStack.Push(command);
				m_commands.Add(command);

				if (!m_IEDs2Update.Contains(iedName))
					m_IEDs2Update.Add(iedName);
			}
			return true;
		}

		#region Inputs

		/// <summary>
		/// A null inputs element counts as nothing to do. An element is deleted only once it holds
		/// no ext refs.
		/// </summary>
		private bool CheckAndRemoveInputs(SclInputs inputs)
		{
			if (inputs == null || inputs.ExtRefCount != 0)
				return true;
			return DeleteItem(inputs);
		}

		#endregion //Inputs

		/// <summary>
		/// Every removal goes through a RecursiveRemoveSclItem leaf command. It is recorded only
		/// when Initialize and Execute both succeed, and a null container returns false.
		/// </summary>
		private bool DeleteItem(SclContainer cont)
		{
			if (cont == null)
				return false;

			// Ueberarbeitung des commandHandling (DataSetModified-Flag bei FCDA delete)(work is done by the RecursiveRemoveSclItem command)
			RecursiveRemoveSclItem recItem	= new RecursiveRemoveSclItem();
			recItem.IsLeaf					= true;
			if (!recItem.Initialize(cont))
				return false;
			if (!recItem.Execute())
				return false;
			m_commandStack.Push	(recItem);
			m_commands.Add		(recItem);
			return true;
		}


		/// <summary>
		/// Check all other Allocations in the scopes of the data set if the given fcda contains the source of another allocation
		/// </summary>
		/// <param name="fcda">The fcda which should be checked.</param>
		/// <param name="expandVirtDAs">if set to <c>true</c> all virt. Allocations will be expanded for the checks.</param>
		/// <returns><c>true</c> if the fcda is used by another allocations source, otherwise <c>false</c>.</returns>
		public static bool IsUsedByDAGroups(SclFCDA fcda, bool expandVirtDAs)
		{
			// Allocations are rebuilt from the data set's source connections. Each allocation adds
			// at most one to the count, because the inner loop breaks on the first match. Example:
			// the FCDA appears in two allocations, usedCount is 2, the result is true, and
			// ProcessSourceObjects keeps the FCDA.
			if (fcda == null)
				return false;

			if (!SclLinkInfos.HasDAGroups(SclObjectFinder.GetCDC(fcda)))
				return false;

			SclDataSet	dataSet		= fcda.Parent as SclDataSet;
			if (dataSet == null)
				return false;

			int			usedCount	= 0;
			ArrayList allocations   = AllocTools.RebuildAllocationsByLConnections(
																DataSetTools.GetSourceLConnections(dataSet, expandVirtDAs), 
																false);

			foreach (Allocation allocation in allocations)
				foreach (LConnection connect in allocation.LConnections)
					if (connect.FCDA == fcda)
					{
						usedCount++;
						break;
					}

			if (usedCount > 1)
				System.Diagnostics.Trace.Write("0");
			return (usedCount > 1);
		}

        /// <summary>
        /// Only report applications store paths. A path that is already set is never replaced, so
        /// the first connection that has the needed object wins.
        /// </summary>
        private void StoreDataForClientLNDeleting(ApplicationBase application, LConnection lConn)
        {
            if (application.IsReport)
            {
                if( m_DataSetPath == null && lConn.FCDA != null )
                {
                    SclDataSet  dataSet = lConn.FCDA.Parent as SclDataSet;
                    if( dataSet != null )
                        m_DataSetPath = dataSet.IdStructArray;
                }

                if( m_DestinationLnPath == null && lConn.DestinationLNBase != null)
                    m_DestinationLnPath = lConn.DestinationLNBase.IdStructArray;
            }
        }

		#endregion //Implementation
	}
}
