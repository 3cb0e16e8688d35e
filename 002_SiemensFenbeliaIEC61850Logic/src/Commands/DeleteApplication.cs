using System;
using PTD = Siemens.PTD;
using Syskon = Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siprotec = Siemens.Siprotec;
using SclTools = Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command to delete a GOOSE sending Application
	/// </summary>
	[Serializable]
	public class DeleteApplication : PTD.CommandHandling.CompositeCommand
	{
		#region (--- constructor ---)

		public DeleteApplication() : base()
		{
            m_ApplicationName = string.Empty;
			m_Subnet = null;
            m_ParentElementPath = null;
            m_DeletePrivates = true;

            this.m_IsUndoable = true;

            this.NameStringId = @"Commands.DeleteGooseApplication";
		}

		#endregion (--- constructor ---)

		#region (--- private fields ---)

		/// <summary>application name</summary>
        private string m_ApplicationName;
	
		/// <summary>id structure for the first subnetwork</summary>
		private Siprotec.SclNET.SclIdStructNet[] m_Subnet;

        /// <summary>connected ap private</summary>
        private Siprotec.SclNET.SclIdStructNet[] m_ParentElementPath;

        private bool m_DeletePrivates;

        #endregion (--- private fields ---)

        #region (--- command functions ---)

        public bool DeletePrivates
        {
            set { m_DeletePrivates = value; }
        }

        /// <summary>
		/// Initializes the application object
		/// Command is initialized with an application name and its subnetwork
		/// If the given application does not exist in the subnetwork,
		/// the Command Fails
		/// In case of failure the command is not freezed and is not executed
		/// </summary>
		/// <param name="subnet">subnetwork containing the GooseApplication</param>
		/// <param name="applicationName">name of the GooseApplication</param>
		/// <returns>true if execution is successful</returns>
		public bool Initialize(Siprotec.SclNET.SclSubNetwork subnet, string applicationName)
		{
			Syskon.ApplicationBase application = Syskon.ApplicationBase.GetApplicationByName(subnet, applicationName);

            return this.Initialize(application);
		}

        /// <summary>
        /// Initializes the application object
        /// Command is initialized with an application object
        /// If the given application does not exist,
        /// the Command Fails
        /// In case of failure the command is not freezed and is not executed
        /// </summary>
        /// <param name="application">the application to delete</param>
        /// <returns>true if execution is successful</returns>
        public bool Initialize(Syskon.ApplicationBase application)
        {
            if (application == null)
            {
                return false;
            }

            if (application.IsReport)
            {
                this.NameStringId = @"Commands.DeleteReportApplication";
            }

            m_ApplicationName = application.Name;
            Siprotec.SclNET.SclSubNetwork subnet = application.Subnetwork;

            if (subnet != null)
            {
                m_Subnet = subnet.IdStructArray;
            }

            return true;
        }

        /// <summary>
		/// Executes the Command object to delete the application from the subnetwork
		/// </summary>
		/// <returns>true if execution is successful</returns>
		public override bool Execute()
		{
			m_commandStack.Clear();

            Siprotec.SclNET.SclSubNetwork subnet =
                SclTools.SclObjectFinder.ResolveIdStructArray(m_Subnet) as Siprotec.SclNET.SclSubNetwork;

            Syskon.ApplicationBase application = Syskon.ApplicationBase.GetApplicationByName(subnet, m_ApplicationName);

            if(application == null)
            {
                return false;
            }

            // Dataset delete events stay suppressed while allocations are removed, and are raised
            // once by RaiseEvent below. A failure returns while suppression is still active.
            DeleteDataSet.RaiseEventAllowed = false;

            DeleteAllocations deleteAllocations = new DeleteAllocations();
            deleteAllocations.IsLeaf = true;
            // All allocations are removed with both source and destination data, so the
            // application is emptied before its representation element goes.
            if(!deleteAllocations.Initialize(application.Allocations, application, true, true))
            {
                return false;
            }
				
            if (!deleteAllocations.Execute())
			{
				return false;
			}

            DeleteDataSet.RaiseEventAllowed = true;
			
			// The sub-command is pushed only after it succeeds, so undo never replays a step that
			// did not happen.
			m_commandStack.Push(deleteAllocations);
			m_commands.Add(deleteAllocations);

            Siprotec.SclNET.SclContainer subordinateElement = application.GetRepresentationElement();
            Siprotec.SclNET.SclContainer parentElement = application.GetCorrespondingParentElement();
            if(parentElement != null)
            {
                // The parent path is saved so Undo and Redo can refresh the same tree node after
                // the references have changed.
                m_ParentElementPath = parentElement.IdStructArray;
            }

            // When DeletePrivates is false, the representation element and its privates are kept
            // and only the allocations go.
            if(subordinateElement != null && this.m_DeletePrivates)
            {
                //remove all privates and the connected ap data set
                RemoveSclItem removeSubordinateElement = new RemoveSclItem();
                removeSubordinateElement.Initialize(subordinateElement);
                removeSubordinateElement.IsLeaf = true;

                if (!removeSubordinateElement.Execute())
                {
                    return false;
                }

                m_commandStack.Push(removeSubordinateElement);
                m_commands.Add(removeSubordinateElement);
            }

            RaiseEvent(parentElement, true);

			m_IsExecuted = true;
			return true;
		}

		/// <summary>
		/// Undo the last execute operation. 
		/// This method intends to take back the last execute operation without losing any information. 
		/// After this method is called, the execute state must be the same as before the execute method call.
		/// </summary>
		/// <returns>true if undo operation is successful</returns>
		public override bool Undo()
		{
            DeleteDataSet.RaiseEventAllowed = false;

            // Event suppression is lifted on both paths so a failed undo does not leave dataset
            // events disabled.
            if (!base.Undo())
            {
                DeleteDataSet.RaiseEventAllowed = true;
                return false;
            }

            DeleteDataSet.RaiseEventAllowed = true;

            //IdStruct wieder auflösen.
            Siprotec.SclNET.SclContainer containerElement = SclTools.SclObjectFinder.ResolveIdStructArray(m_ParentElementPath);

            if(containerElement != null)
            {
                // isDeleted false tells the tree the application's child count grew again.
                RaiseEvent(containerElement, false);
            }
			m_IsExecuted = false;
			return true;
			
		}

		/// <summary>
		/// forces the command to redo its operation after it was undone with undo operation
		/// </summary>
		/// <returns>returns true if redo operation completed successfully</returns>
		public override bool Redo()
		{
			if(!base.Redo())
			{
				return false;
			}

            Siprotec.SclNET.SclContainer element =
                SclTools.SclObjectFinder.ResolveIdStructArray(m_ParentElementPath);

            if(element != null)
            {
                // Redo passes true, the same flag Execute uses.
                RaiseEvent(element, true);
            }

			m_IsExecuted = true;
			return true;
		}

        public static void RaiseEvent(Siprotec.SclNET.SclContainer parentElement, bool isDeleted)
        {
            if (parentElement == null)
            {
                return;
            }
            
            // A substation parent marks a report application; a subnetwork parent marks a
            // GOOSE application. Other parents raise nothing.
            if (parentElement.ClassId == Siprotec.SclNET.SclClassIdNet.Substation) //report app
            {
                SclTools.BasicTools.RaiseChildCountChangedEvent(new SclTools.ChildCountChangedEventArgs(parentElement, Siemens.Fenbelia.IEC61850Logic.SyskonObjects.ApplicationType.ReportSiemensApplication, isDeleted));
            }
            else if(parentElement.ClassId == Siprotec.SclNET.SclClassIdNet.SubNetwork)
            {
                SclTools.BasicTools.RaiseChildCountChangedEvent(new SclTools.ChildCountChangedEventArgs(parentElement, Siemens.Fenbelia.IEC61850Logic.SyskonObjects.ApplicationType.GooseSiemensApplication, isDeleted));
            }
        }

		#endregion (--- command functions ---)
	}
}
