/*
 * Runs a batch of single allocation-source creations as one undoable composite command. Each
 * InitializerSet keeps names and SCL id paths rather than live objects, so the application,
 * logical node and container are looked up again each time they are read. Execute turns off
 * per-source events and turns on report application caching, then builds and runs one
 * CreateAllocationSource per initializer and pushes each success onto the command stack; a failed
 * batch is rolled back through the base undo. After success it raises one combined
 * allocations-changed event and, when a report application is involved, recalculates buffer memory
 * for the affected source IEDs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Scl = Siemens.Siprotec.SclNET.Scl;
using SclIEDNet = Siemens.Siprotec.SclNET.SclIED;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Composite command that creates several allocation sources.
    /// </summary>
    [Serializable]
	public class CreateAllocationSources : CompositeCommand
	{
        /// <summary>
        /// Parameters for one allocation source, stored as names and IdStructArray paths so that
        /// each getter returns the object currently at that position in the model rather than a
        /// held reference.
        /// </summary>
        [Serializable]
        public class InitializerSet
        {
            private string m_DAGroupName;
            /// <summary>
            /// Together with m_applicationName, these are the keys the Application getter uses to
            /// look up the subnet and then the application on every read.
            /// </summary>
            private string  m_subnetName = string.Empty;
            private string  m_applicationName = string.Empty;
            private AllocationData m_allocData = null;            
            /// <summary>
            /// Set only through a non-null LNBase or SourceObject assignment; until then they stay
            /// null and the getters resolve a null path.
            /// </summary>
            private SclIdStructNet[] m_lnbasePath = null;
            private SclIdStructNet[] m_containerPath = null;

            public InitializerSet(ApplicationBase application, Allocation alloc, SclLNBase sourceLN, SclContainer sourceObj, string daGroupName)
            {
                this.DAGroupName = daGroupName;
                this.Application = application;
                this.ExistingAllocation = alloc;
                this.LNBase = sourceLN;
                this.SourceObject = sourceObj;
            }
                        
            /// <summary>
            /// The getter performs a fresh lookup by subnet name and application name on each call.
            /// The setter ignores null, so the previous names stay; if the application has no
            /// subnetwork, only the application name changes and the subnet name keeps its old
            /// value (empty at first).
            /// </summary>
            public ApplicationBase Application
            {
                get
                {
                    SclSubNetwork subnet = SubnetworkTools.GetSubnetByName(this.m_subnetName);
                    return ApplicationBase.GetApplicationByName(subnet, this.m_applicationName);
                }
                set
                {
                    if(value == null)
                        return;

                   this.m_applicationName = value.Name;
                    if(value.Subnetwork != null)
                       this.m_subnetName = value.Subnetwork.name;
                }
            }
            
            /// <summary>
            /// Write-only: the allocation is turned into AllocationData, which the batch later
            /// matches against cached allocations with FindAllocationByAllocationData.
            /// </summary>
            public Allocation ExistingAllocation
            {                
                set
                {
                    this.m_allocData = new AllocationData(value);
                }
            }
            
            internal AllocationData ExistingAllocationData
            {                
                get
                {
                    return this.m_allocData;
                }
            }

            public SclLNBase LNBase
            {
                get
                {
                    return (SclObjectFinder.ResolveIdStructArray(this.m_lnbasePath) as SclLNBase);
                }
                set
                {
                    if(value != null)
                        this.m_lnbasePath = value.IdStructArray;
                }
            }
            
            /// <summary>
            /// Unlike LNBase, the getter uses a direct cast instead of an as-conversion.
            /// </summary>
            public SclContainer SourceObject
            {
                get
                {
                    return ((SclContainer)SclObjectFinder.ResolveIdStructArray(this.m_containerPath));
                }
                set
                {
                    if(value != null)
                       this.m_containerPath = value.IdStructArray;
                }
            }

            public string DAGroupName
            {
                get
                {
                    return this.m_DAGroupName;
                }
                set
                {
                    this.m_DAGroupName = value;
                }
            }
        }

        #region Members

        /// <summary>
        /// InitializerSet items supplied by Initialize; RecalcMemoryUsage reads them again during
        /// both Execute and Undo.
        /// </summary>
        ArrayList m_initalizerList = new ArrayList();
        bool m_ObjectsAlreadyExists = false;    
        StringCollection m_ExistingSourceObjectList = new StringCollection();
        /// <summary>
        /// Stays "?" unless an initializer fails with a non-empty message and has a logical node,
        /// in which case it holds that node's parent IED name.
        /// </summary>
        string	   m_affectedIED = "?";
        CreateClientLNResult m_ClientLNError = null; 
        /// <summary>
        /// Filled by Execute with the deduplicated source IED names and reused by Undo for the
        /// memory recalculation; null before the first Execute.
        /// </summary>
        StringCollection m_sourceIEDNames = null;

        public bool ObjectsAlreadyExists
        {
            get
            {
                return this.m_ObjectsAlreadyExists;
            }
        }


        public StringCollection ExistingSourceObjectList
        {
            get
            { 
                return this.m_ExistingSourceObjectList; 
            }
        }

        public string AffectedIED
        {
            get
            { 
                return this.m_affectedIED; 
            }
        }

        public CreateClientLNResult ClientLNError
        {
            get
            { 
                return this.m_ClientLNError; 
            }
        }

        #endregion 


		public CreateAllocationSources()
		{
			m_IsUndoable = true;
		}

        /// <summary>
        /// Chooses the plural display name id only for more than one initializer, so lists of 0 or
        /// 1 use the singular one. The list is stored as given, and the method always returns true.
        /// </summary>
        public bool Initialize(ArrayList createAllocSourceInitializerList)
        {
            base.NameStringId = createAllocSourceInitializerList.Count > 1 ? "Commands.CreateAllocationSources" : "Commands.CreateAllocationSource";

            m_initalizerList = createAllocSourceInitializerList;
            return true;
        }

        /// <summary>
		/// Executes the command and puts itself onto the command stack
		/// </summary>
		/// <returns>true, if the command is successful</returns>
		public override bool Execute()
		{
			// Redo calls Execute again, so the stack is emptied first and subcommands from an
			// earlier run are not pushed a second time.
			m_commandStack.Clear();
            
            // Filled from the first initializer's application; each later match is removed from
            // it.
            ArrayList  allocationCache = new ArrayList();
            // RaiseEventAllowed and ApplicationCacheMode are static flags, so both are set back on
            // the failure path and on the success path.
            CreateAllocationSource.RaiseEventAllowed = false;           
            ReportApplicationBase.ApplicationCacheMode = true;  //Cache IED-Links in Report-applications

            StringCollection createdObjectNames = null;
            // On failure subcommands already pushed are reversed and the event flag is restored.
            if(!InitializeAndExecuteAllocationCreationCommands(m_initalizerList, allocationCache, out createdObjectNames, out m_sourceIEDNames))
            {
                base.Undo();
                CreateAllocationSource.RaiseEventAllowed = true;
                ReportApplicationBase.ApplicationCacheMode = false;  
                return false;
            }
            
            CreateAllocationSource.RaiseEventAllowed = true;             
            // One event lists every created object name in place of separate events from each
            // subcommand.
            Allocation.RaiseAllocationsChanged(createdObjectNames, null);
            
            m_IsExecuted = true;            
            // Uses the IED names collected during creation; cache mode is switched off only after
            // this step.
            RecalcMemoryUsage(m_sourceIEDNames);            
            ReportApplicationBase.ApplicationCacheMode = false;   	
            return true;
		}
		
		/// <summary>
		/// Reverses the effect of the command uses the command stack
		/// </summary>
		/// <returns>true, if the command could be successully reversed</returns>
		public override bool Undo()
		{
            // Subcommand events stay off while the base class reverses the stack. Memory is
            // recalculated with the IED names from the last Execute before that reversal.
            CreateAllocationSource.RaiseEventAllowed = false;
   			
            //ResetMemoryUsage
            RecalcMemoryUsage(m_sourceIEDNames);

			if (!base.Undo())
				return false;

            CreateAllocationSource.RaiseEventAllowed = true;

            // Passes no names, unlike Execute, which lists the created objects.
            Allocation.RaiseAllocationsChanged(null, null);

			return true;
		}

        public override bool Redo()
        {
            // Runs the full Execute again, which clears the stack and creates new subcommands from
            // the stored initializers.
            return ((Command)this).Execute();
        }
        
        #region Private methods

        /// <summary>
        /// Returns true only when at least one subcommand was executed and pushed. Any abort
        /// returns false and leaves pushed subcommands on the stack for the caller's base undo.
        /// </summary>
        private bool InitializeAndExecuteAllocationCreationCommands(ArrayList initializerList, ArrayList allocationCache, out StringCollection createdObjectNames, out StringCollection sourceIEDNames)
        {
            int initcount = 0;
            bool exceutedAllocSourcesCreation = false;           
            createdObjectNames = new StringCollection();
            sourceIEDNames = new StringCollection();
            ArrayList errorMessages = new ArrayList();

            foreach (InitializerSet alloSourceInitializer in initializerList)
            {
                // Only the first initializer fills the cache, because initcount has already been
                // incremented for later ones; every initializer is matched against that
                // application's allocations.
                if((initcount++ == 0) && (alloSourceInitializer != null) && (alloSourceInitializer.Application != null))
                    allocationCache.AddRange(alloSourceInitializer.Application.Allocations);
            
                //Try to find existing allocation in cache                                                                       
                Allocation srcAlloc = AllocationData.FindAllocationByAllocationData(alloSourceInitializer.ExistingAllocationData, allocationCache, true, true);
                // Removing the match means a later initializer with equal data cannot reuse the
                // same allocation.
                allocationCache.Remove(srcAlloc); //to avoid redundant allocation sources (performance)

                CreateAllocationSource createAlloSource = new CreateAllocationSource();

                //attempt to create an allocation source without errors             
                if(!createAlloSource.Initialize(alloSourceInitializer.Application, srcAlloc, alloSourceInitializer.LNBase, alloSourceInitializer.SourceObject, alloSourceInitializer.DAGroupName, (srcAlloc == null) ? false : srcAlloc.SourceWithoutDAName))
                {
                    // Only non-empty messages are kept, and each one overwrites base.ErrorMessage,
                    // so the last failing initializer's message is the one reported.
                    if((createAlloSource.ErrorMessage != null) && (createAlloSource.ErrorMessage.Length > 0))
                    {
                        errorMessages.Add(createAlloSource.ErrorMessage);
                        base.ErrorMessage = createAlloSource.ErrorMessage;    
                        if(alloSourceInitializer.LNBase != null)
                            this.m_affectedIED = SclToolkit.IEDTools.GetParentIedName(alloSourceInitializer.LNBase);
                    }
                
                    // A failure aborts the batch when new FCDAs are needed or when there is only
                    // one initializer. Otherwise it is skipped: with three initializers and a
                    // plain failure on the second, the loop goes on to the third.
                    if(createAlloSource.NewFCDAsNecessary || (initializerList.Count == 1))
                    {
                        //return because new FCDAs are necessary or only one line was used
                        if((createAlloSource.ErrorMessage != null) && (createAlloSource.ErrorMessage.Length == 0))
                            base.ErrorMessage = "Rangierung.ThisObjectExists";

                        return false;
                    }
                    else
                    {
                        // In this branch the condition always holds. The name is recorded even
                        // though this subcommand did not run, so the later change event lists it
                        // too.
                        if(!createAlloSource.NewFCDAsNecessary && (initializerList.Count > 1))
                            createdObjectNames.Add(createAlloSource.CreatedObjectName);

                        continue;
                    }
                }

                // Both a failed Execute and a redundant allocation abort the batch. Either way the
                // subcommand's ClientLNError is copied out for the caller.
                if(!createAlloSource.Execute())                
                { 
                    //error
                    if(createAlloSource.ClientLNError != null)
                        m_ClientLNError = createAlloSource.ClientLNError;

                    return false;
                }
                else if (createAlloSource.RedundantAllocationExists)
                {
                    if(createAlloSource.ClientLNError != null)
                        m_ClientLNError = createAlloSource.ClientLNError;
                    return false;
                }
                else
                {
                    // Pushed only after success, so the base undo reverses only subcommands that
                    // ran.
                    m_commandStack.Push(createAlloSource);
                    exceutedAllocSourcesCreation = true;
                   
                    // object name is put in command name -> state change event indicates object change
                    if((createAlloSource.NewAllocation != null) && ((createAlloSource.NewAllocation.SourceName != null) && (createAlloSource.NewAllocation.SourceName.Length > 0)))
                    {    
                        createdObjectNames.Add(createAlloSource.CreatedObjectName);

                        // Each IED is listed once, so memory is recalculated once per IED.
                        if(!sourceIEDNames.Contains(createAlloSource.IEDName))
                           sourceIEDNames.Add(createAlloSource.IEDName);
                    }
                }    
            }
            
            //all values existing...
            if((!exceutedAllocSourcesCreation) &&  (base.ErrorMessage != null) && (base.ErrorMessage.Length == 0))
                base.ErrorMessage = "Rangierung.AllObjectsExist";

            return exceutedAllocSourcesCreation;
        }

        /// <summary>
        /// Runs only if at least one initializer's application is a report application, and then
        /// only once because of the break. The command stack is passed by reference.
        /// </summary>
        private void RecalcMemoryUsage(StringCollection sourceIEDNames)
        {
            if(this.m_initalizerList == null)
                return;

            foreach(InitializerSet alloSourceInitializer in m_initalizerList)
            {
              if ((alloSourceInitializer.Application != null) && (alloSourceInitializer.Application.IsReport))
              {
                 // Freien Speicherplatz allen susobrigten Interleafcommands noch einmal ermitteln        
                 MemoryUsageTools.RecalcMemoryUsageForBuffers(sourceIEDNames, ref m_commandStack);
                 break;
              }
            }
        }
	
        #endregion Private methods
	}
}
