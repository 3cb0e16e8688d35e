using System;
using System.Collections;
using Siemens.PTD.CommandHandling;
using SiproScl;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// This command is activates or deactivates the ClientBinding for the report control of the given application
	/// </summary>
	[Serializable()]
	public class ChangeClientBinding : CompositeCommand
	{
		#region construction

		/// <summary>
		/// default constructor for the persistent use
		/// </summary>
		public ChangeClientBinding() : base()
		{
			// An empty map here means Undo never gets null flags, even when Undo runs before any
			// Execute.
			m_PreviousUpdateFlags = new Hashtable();
			m_ClientBinding = false;

			m_IsUndoable = true;
			// Uses the same name string as ChangeSclItemProperty.
			NameStringId = "Commands.ChangeSclItemProperty";
		}
		#endregion

		#region member variables

		/// <summary>
		/// Data needed to create the client lns at execution
		/// </summary>
		private ArrayList m_CreateClientLnDatas;

		/// <summary>
		/// Paths of the client lns created at execution
		/// </summary>
		private ArrayList m_CreatedClientLNPaths;

		/// <summary>
		/// Name of the application
		/// </summary>
		private string m_ApplicationName;

		/// <summary>
		/// Indicates whether the application is a Siemens application
		/// </summary>
		private bool m_IsSiemensApp;

		/// <summary>
		/// map with the update flags of the ieds, 
		/// in order to restore them in Undo
		/// </summary>
		private Hashtable m_PreviousUpdateFlags;

		/// <summary>
		/// Indicates whether the client binding is activated or desactivated
		/// </summary>
		private bool m_ClientBinding;
		#endregion

		#region initialization

		/// <summary>
		/// Initialize the command.
		/// </summary>
		/// <param name="app">the application</param>
		/// <param name="clientBinding">True = aktiviert the ClientBinding</param>
		/// <returns>
		/// true if items can be initialized.
		/// false otherwise
		/// </returns>
		public bool Initialize(ReportApplicationBase app, bool clientBinding)
		{
			if (app == null)
				return false;

			// set member variables
			m_ClientBinding = clientBinding;
			m_ApplicationName = app.Name;
			m_IsSiemensApp = app.IsSiemensApplication;

			if (clientBinding)
			{
				// When it is set to true, ClientLns are created at execution

				// Store the modifications that will be exectued
				m_CreateClientLnDatas = new ArrayList();
				// Only paths are stored, not the objects, so the client lns can be resolved again
				// on each Execute and Redo.
				foreach (Allocation alloc in app.Allocations)
				{
					foreach (LConnection lconn in alloc.LConnections)
					{
						// Connections without an FCDA or a destination logical node yield no
						// client ln.
						if (lconn.FCDA != null && lconn.DestinationLNBase != null)
						{
							CreateClientLnData createData = new CreateClientLnData(app.Name,lconn.FCDA, lconn.DestinationLNBase);
							m_CreateClientLnDatas.Add(createData);
						}
					}
				}
			}
			else
			{
				// When it is set to false, all ClientLns for this application should be deleted

				// Iterate all DataSets to get Allocation
				foreach (SclDataSet dataSet in app.DataSets)
				{
					// A null result is skipped so one data set without matching report controls
					// does not end the loop.
					ArrayList rcbs = DataSetTools.FindMatchingReportControls(dataSet);
					if (rcbs == null)
					{
						// fail-safe code
						continue;
					}

					foreach (SclReportControl rcb in rcbs)
					{
						//if TrgOP_dchg is set for the report control, no client lns possible!
						if (rcb.RptEnabled == null ||
							rcb.RptEnabled.ClientLNs == null)
						{
							continue;
						}

						// Iterate all client LNs
						foreach (SclClientLN clientLn in rcb.RptEnabled.ClientLNs)
						{
							// Delete all client LNs
							RecursiveRemoveSclItem removeCmd = new RecursiveRemoveSclItem();
							// A client ln whose remove command fails to initialize is skipped
							// quietly; it does not fail the whole command.
							if (removeCmd.Initialize(clientLn))
								base.EnqueueCommand(removeCmd);
						}					
					}
				}
			}

			return true;
		}
		#endregion

		#region Command methods

		/// <summary>
		/// Execute the command.
		/// </summary>
		/// <returns>
		/// true if command is executed.
		/// false otherwise
		/// </returns>
		public override bool Execute()
		{
			// Store previous flags
			m_PreviousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

			// change the clientBinding flag
			if (m_IsSiemensApp)
			{
				// The application is looked up by name each time, because the object seen at
				// Initialize may no longer exist.
				ReportSiemensApplication app = ApplicationBase.GetApplicationByName(null,m_ApplicationName) as ReportSiemensApplication;
				if (app != null)
				{
					SclPrivate privat = app.GetRepresentationElement() as SclPrivate;
					if (privat != null)
						PrivateTools.ChangeContent(privat, (int)PrivateContent.REPORTAPP_CLIENTBINDING, (m_ClientBinding ? System.Boolean.TrueString : System.Boolean.FalseString));
				}
			}

			// now do the proper work
			if (m_ClientBinding)
			{
				// client binding has been activated
				// create client lns

				m_CreatedClientLNPaths = new ArrayList();

				// store current update flags
				m_PreviousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

				// No nested commands are queued in this branch; the client lns are created
				// directly, and Undo deletes them through the stored paths.
				foreach (CreateClientLnData clientLnData in m_CreateClientLnDatas)
				{
					// Resolve the FCDA and Dest-LNBase
					SclFCDA fcda = SclObjectFinder.ResolveIdStructArray(clientLnData.FCDAPath) as SclFCDA;
					SclLNBase destLnBase = SclObjectFinder.ResolveIdStructArray(clientLnData.DestinationLnBasePath) as SclLNBase;

					// Elements whose stored path no longer resolves are skipped instead of failing
					// the command.
					if (fcda == null || destLnBase == null)
					{
						//fail-safe code: fcda or LnBase was not found, path is invalid
						continue;
					}

					CreateClientLNResult result = ClientLNHelper.CreateClientLnIfNecessary(clientLnData.AppName, fcda, destLnBase);
					if (result.CreatedClientLN == null)
						continue;//fail-safe-code

					// A client ln shared by several connections is recorded once, so Undo deletes
					// it only once.
					if (!m_CreatedClientLNPaths.Contains(result.CreatedClientLN.IdStructArray))
						m_CreatedClientLNPaths.Add(result.CreatedClientLN.IdStructArray);

					// Mark the ied with the client lns as to be updated
					string iedName = IEDTools.GetParentIedName(result.CreatedClientLN);
					// Only IEDs that got a client ln are marked, while Undo restores the flags of
					// all IEDs.
					ProjectFileManager.Instance.SetIedNeedUpdateFlag(iedName, true);
				}

				// This branch bypasses base.Execute, so the executed state is set here by hand.
				m_IsExecuted = true;
				return true;
			}
			else
			{
				// client binding has been deactivated
				// delete all client lns
				return base.Execute();
			}
		}

		/// <summary>
		/// Undo the command.
		/// </summary>
		/// <returns>
		/// true if command is Undone.
		/// false otherwise
		/// </returns>
		public override bool Undo()
		{
			// Undo the change of the clientBinding flag
			if (m_IsSiemensApp)
			{
				ReportSiemensApplication app = ApplicationBase.GetApplicationByName(null,m_ApplicationName) as ReportSiemensApplication;
				if (app != null)
				{
					SclPrivate privat = app.GetRepresentationElement() as SclPrivate;
					if (privat != null)
						PrivateTools.ChangeContent(privat, (int)PrivateContent.REPORTAPP_CLIENTBINDING, (m_ClientBinding ? System.Boolean.FalseString : System.Boolean.TrueString));
				}
			}

			// now do the proper work
			if (m_ClientBinding)
			{
				// undo client  binding -> delete ClientLns again!

				// Resolve all client lns and delete them
				foreach (SclIdStructNet[] idPath in m_CreatedClientLNPaths)
				{
					SclClientLN createdClientLn = SclObjectFinder.ResolveIdStructArray(idPath) as SclClientLN;
					// Lns already gone are skipped; the list is cleared afterwards so a later Redo
					// starts from empty.
					if(createdClientLn != null)
						createdClientLn.Parent.DeleteChild(createdClientLn);
				}

				// clear list
				m_CreatedClientLNPaths.Clear();

				// restore old setting for Update-Flags
				if (m_PreviousUpdateFlags != null)
					ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_PreviousUpdateFlags);

				m_IsExecuted = false;
				return true;
			}
			else
			{
				// In the deactivation branch the queued remove commands are undone, which brings
				// the deleted client lns back.
				return base.Undo();
			}
		}

		/// <summary>
		/// Redo the command (re-execute).
		/// </summary>
		/// <returns>
		/// true if command is redone.
		/// false otherwise
		/// </returns>
		public override bool Redo()
		{
			// Redo rebuilds the client lns from the stored paths rather than replaying earlier
			// objects.
			return Execute();
		}
		#endregion

		#region helper classes

		[Serializable()]
		private class CreateClientLnData
		{
			#region member variables
			private SclIdStructNet[] m_FCDAPath;
			private SclIdStructNet[] m_DestinationLnBasePath;
			private string m_AppName;
			#endregion

			#region public properties
			public SclIdStructNet[] FCDAPath
			{
				get
				{
					return m_FCDAPath;
				}
			}

			public SclIdStructNet[] DestinationLnBasePath
			{
				get
				{
					return m_DestinationLnBasePath;
				}
			}

			public string AppName
			{
				get
				{
					return m_AppName;
				}
			}
			#endregion

			#region public interace
			public CreateClientLnData(string appName, SclFCDA fcda, SclLNBase lnBase)
			{
				m_AppName = appName;
				// Only the identity paths are kept, so the data stays serializable and does not
				// hold SCL object references.
				m_FCDAPath = fcda.IdStructArray;
				m_DestinationLnBasePath = lnBase.IdStructArray;
			}
			#endregion
		}
		#endregion
	}
}
