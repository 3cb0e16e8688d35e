using System;
using System.Collections.Specialized;
using System.Collections;

using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command CreateAllocations creates LConnections between source and one or more destination objects.
    /// It is  similar to the normal CreateAllocationDestination() command, but it can differentiate between two different cases.
    /// 
    /// In case of a single allocation, one CreateAllocationDestination subcommand is initialized within the Initialize() method
    /// and executed.
    /// 
    /// In case of multiple allocations, a CreateAllocationDestination command is initialized and executed for each
    /// initializer set during execution.
    /// </summary>
    [Serializable]
    public class CreateAllocationDestinations : CompositeCommand
    {
        /// <summary>
        /// Container-class for info needed within each single-allocation: ldName/lnName, destination object within type structure,
        /// allocation (to get the source) and all objects parenting the source (all until LN available like application, subnetwork).
        /// </summary>
        [Serializable]
        public class InitializerSet
        {
            private string m_subnetName = string.Empty;
            private string m_applicationName = string.Empty;

            private AllocationData m_allocData = null;

            [NonSerialized]
            private Allocation m_singleAllocation = null;

            /// <summary>
            /// Objects are stored as Id paths and names instead of references, so a serialized set
            /// can find them again through the getters.
            /// </summary>
            private SclIdStructNet[] m_lnbasePath = null;
            private SclIdStructNet[] m_containerPath = null;

            /// <summary>
            /// Constructor for simultanous Open
            /// </summary>
            public InitializerSet(ApplicationBase application,
                                  Allocation alloc,
                                  SclLNBase sourceLN,
                                  SclContainer sourceObj)
            {
                Application = application;
                ExistingAllocation = alloc;
                LNBase = sourceLN;
                SourceObject = sourceObj;
            }

            #region Accessors

            /// <summary>
            /// Gets / sets the application of this initializer set by using m_subnetName and m_applicationName
            /// If setting the value to null then nothing to do
            /// </summary>
            public ApplicationBase Application
            {
                get
                {
                    SclSubNetwork subnet = null;
                    if (m_subnetName != string.Empty)
                        subnet = SubnetworkTools.GetSubnetByName(m_subnetName);

                    // An empty subnet name passes a null subnet to the lookup by application name.
                    return ApplicationBase.GetApplicationByName(subnet, m_applicationName);
                }
                set
                {
                    // A null value leaves the stored names unchanged rather than clearing them.
                    if (value == null)
                        return;

                    m_applicationName = value.Name;
                    if (value.Subnetwork != null)
                        m_subnetName = value.Subnetwork.name;
                }
            }

            /// <summary>
            /// Gets the allocation reference
            /// </summary>
            public Allocation SingleAllocation
            {
                get
                {
                    return m_singleAllocation;
                }
            }

            /// <summary>
            /// Sets the existing allocation and its allocation data
            /// </summary>
            public Allocation ExistingAllocation
            {
                set
                {
                    m_singleAllocation = value;
                    // AllocationData is kept because the allocation itself is not serialized; the
                    // multi-destination path finds the allocation again through this data.
                    m_allocData = new AllocationData(value);
                }
            }

            /// <summary>
            /// Gets the allocation data of the existing allocation
            /// </summary>
            internal AllocationData ExistingAllocationData
            {
                get
                {
                    return m_allocData;
                }
            }

            /// <summary>
            /// Gets / sets the source LN by using m_lnbasePath
            /// </summary>
            public SclLNBase LNBase
            {
                get
                {
                    return SclObjectFinder.ResolveIdStructArray(m_lnbasePath) as SclLNBase;
                }
                set
                {
                    // Null keeps the earlier path; an unset path resolves through
                    // ResolveIdStructArray in the getter.
                    if (value != null)
                        m_lnbasePath = value.IdStructArray;
                }
            }

            /// <summary>
            /// Gets / sets the source object by using m_containerPath
            /// </summary>
            public SclContainer SourceObject
            {
                get
                {
                    return SclObjectFinder.ResolveIdStructArray(m_containerPath);
                }
                set
                {
                    if (value != null)
                        m_containerPath = value.IdStructArray;
                }
            }
            #endregion
        }

        private ArrayList m_initalizerList = new ArrayList();
        private bool m_isSingleAllocation = false;
        private CreateClientLNResult m_ClientLNError = null;

        /// <summary>
        /// Returns the field instance of the class variable m_ClientLNError.
        /// </summary>
        public CreateClientLNResult ClientLNError
        {
            get
            {
                return m_ClientLNError;
            }
        }

        /// <summary>
        /// Creates a command for allocating a switch device on a single selected location
        /// </summary>
        public CreateAllocationDestinations()
        {
            m_IsUndoable = true;
        }

        /// <summary>
        /// Initialize the command with a list of InitializerSets containing input data
        /// </summary>
        public bool Initialize(ArrayList createAllocDestInitializerList)
        {
            // A null list throws here rather than returning false.
            if (createAllocDestInitializerList.Count == 0)
                return false;

            // Only the single case builds its sub-command now; the multi case builds sub-commands
            // during Execute from the stored list.
            if (createAllocDestInitializerList.Count == 1)
            {
                NameStringId = "Commands.CreateAllocationDestination";
                if (!InitializeOptimizedForSingleDestination(createAllocDestInitializerList))
                    return false;
            }
            else
            {
                NameStringId = "Commands.CreateAllocationDestinations";
            }

            m_initalizerList = createAllocDestInitializerList;
            return true;
        }

        /// <summary>
        /// Exceutes the command
        /// </summary>
        public override bool Execute()
        {
            // Execute also serves Redo, so the undo stack is rebuilt from scratch each time.
            m_commandStack.Clear();
            StringCollection createdObjectNames = new StringCollection();

            // if its only one allocation, try to optimize elemental command
            if (m_isSingleAllocation && m_commands.Count == 1)
            {
                if (!ExecuteOptimizedForSingleDestination(ref createdObjectNames))
                    return false;
            }
            else if (!ExecuteForMultipleDestinations(ref createdObjectNames))
                return false;

            // feuert AllocationsChanged mit den Namen der angelegten Objekte
            Allocation.RaiseAllocationsChanged(null, createdObjectNames);
            m_IsExecuted = true;
            return true;
        }

        /// <summary>
        /// Overloaded Undo() implementation without calling refresh controls
        /// </summary>
        public override bool Undo()
        {
            // Suppresses one event per child so that only the single event below is raised.
            CreateAllocationDestination.RaiseEventAllowed = false;
            bool bRetVal = base.Undo();
            CreateAllocationDestination.RaiseEventAllowed = true;
            // Raised even when the base undo failed.
            Allocation.RaiseAllocationsChanged(null, null);

            return bRetVal;
        }

        /// <summary>
        /// Overloaded Redo() implementation without calling refresh controls
        /// </summary>
        public override bool Redo()
        {
            return Execute();
        }

        #region helper Methods

        /// <summary>
        /// Initializes the needed subcommand (only one) for the approached single assignment
        /// </summary>
        private bool InitializeOptimizedForSingleDestination(ArrayList createAllocDestInitializerList)
        {
            m_isSingleAllocation = true;

            InitializerSet initSet = createAllocDestInitializerList[0] as InitializerSet;
            CreateAllocationDestination createAllocDestCommand = new CreateAllocationDestination();
            if (!createAllocDestCommand.Initialize(initSet.Application,
                                                     initSet.SingleAllocation,
                                                     initSet.LNBase,
                                                     initSet.SourceObject))
                return false;

            m_commands.Add(createAllocDestCommand);
            return true;
        }


        /// <summary>
        /// Execute the single subcommand and update NewAllocation accordingly.
        /// </summary>
        private bool ExecuteOptimizedForSingleDestination(ref StringCollection createdObjectNames)
        {
            Command command = m_commands[0] as Command;
            // Only a CreateAllocationDestination is ever added in the single path, so
            // createCommand matches command.
            CreateAllocationDestination createCommand = command as CreateAllocationDestination;

            if (!command.Execute())
            {
                if (createCommand.ClientLNError != null)
                    m_ClientLNError = createCommand.ClientLNError;
                return false;
            }

            // Pushed only after success, so Undo reverts only executed work.
            m_commandStack.Push(command);
            if (createCommand.NewAllocation != null)
                createdObjectNames.Add(createCommand.NewAllocation.DestinationName);

            return true;
        }

        /// <summary>
        /// Initializes and executes a CreateAllocationDestination command for each initializer set.
        /// </summary>
        private bool ExecuteForMultipleDestinations(ref StringCollection createdObjectNames)
        {
            ArrayList applicationList = new ArrayList();

            //
            // Notification for updating all dependent objects will determined in this subcommand.
            // Therefore raising the event within the CreateAllocationDestination hangs up the method, which causes problems
            //
            CreateAllocationDestination.RaiseEventAllowed = false;

            // the initializerlist is an input parameter, it is enough, to add application from first set only
            bool firstApplication = true;

            foreach (InitializerSet initSet in m_initalizerList)
            {
                if (firstApplication)
                {
                    // Allocations are taken from the first set's application only; later sets are
                    // assumed to share it.
                    if (initSet != null && initSet.Application != null)
                        applicationList.AddRange(initSet.Application.Allocations);
                    firstApplication = false;
                }

                // The allocation is found again in the live data because the stored Allocation
                // reference does not survive serialization.
                Allocation alloc = AllocationData.FindAllocationByAllocationData(initSet.ExistingAllocationData, applicationList, true, true);
                CreateAllocationDestination createAllocDestCommand = new CreateAllocationDestination();
                if (!createAllocDestCommand.Initialize(initSet.Application, alloc, initSet.LNBase, initSet.SourceObject))
                {
                    // The destinations created so far are taken back; Undo also allows the events
                    // again.
                    Undo();
                    return false;
                }

                // A failed execution does not stop the loop; only its client LN error is kept, and
                // a later failure overwrites it.
                if (createAllocDestCommand.Execute())
                    m_commandStack.Push(createAllocDestCommand);
                else if (createAllocDestCommand.ClientLNError != null)
                    m_ClientLNError = createAllocDestCommand.ClientLNError;

                if (createAllocDestCommand.NewAllocation != null)
                    createdObjectNames.Add(createAllocDestCommand.NewAllocation.DestinationName);
            }

            CreateAllocationDestination.RaiseEventAllowed = true;
            return true;
        }
        #endregion
    }
}
