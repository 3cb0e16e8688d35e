using System;
using System.Collections;
using System.Collections.Specialized;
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
	/// Command to change the flag 'Buffered' which is normally stored as Private
	/// </summary>
	[Serializable()]
	public class ChangeBufferedFlag : CompositeCommand
	{
		#region construction

		/// <summary>
		/// default constructor for the persistent use
		/// </summary>
		public ChangeBufferedFlag() : base()
		{
			// An empty map here means a null check in Undo never fails, even when Undo runs before
			// any Execute.
			m_PreviousUpdateFlags = new Hashtable();
			m_IEDs2Update = new StringCollection();
			m_LnBaseInTrouble = null;
			m_SubnetPath = null;
			m_ReferencedClientLns = null;

			m_IsUndoable = true;
			NameStringId = "Commands.ChangeBufferedFlag";
		}
		#endregion

		#region member variables

		/// <summary>
		/// only used when the application has Datasets 
		/// and therefore has a memory limitation
		/// </summary>
		private bool m_HasAppDataSets = false;

		/// <summary>
		/// map with the update flags of the ieds, 
		/// in order to restore them in Undo
		/// </summary>
		private Hashtable m_PreviousUpdateFlags;

		/// <summary>
		/// Collection containig the the IEDs, that have to be updated
		/// </summary>
		private StringCollection m_IEDs2Update;

		/// <summary>
		/// The lnBase where the execution of the 
		/// command went wrong
		/// </summary>
		[NonSerialized()]
		private SclLNBase m_LnBaseInTrouble;
		/// <summary>
		/// the subnetworks IdStructArray
		/// </summary>
		private SclIdStructNet[] m_SubnetPath;

		/// <summary>
		/// Store the client lns allready existing in a buffered report control during this command creation
		/// </summary>
		private ArrayList m_ReferencedClientLns = null;

		/// <summary>
		/// Only set by Execute when a nested create command reports that no report controls or no
		/// buffered report controls are left; otherwise null.
		/// </summary>
		public SclLNBase LnBaseInTrouble
		{
			get
			{
				return m_LnBaseInTrouble;
			}
		}
		#endregion

		#region initialization

		/// <summary>
		/// Initialize the command.
		/// </summary>
		/// <param name="app">the application</param>
		/// <param name="buffered">
		/// the new flag content to set.
		/// </param>
		/// <returns>
		/// true if item can be initialized.
		/// false otherwise
		/// </returns>
		public bool Initialize(ReportApplicationBase app, bool buffered)
		{
			if (app == null)
				return false;

			// Recording whether the application has data sets decides later whether memory usage
			// is recalculated and the subnetwork refreshed after Execute and Undo.
			if (app.DataSets.Length > 0)
				m_HasAppDataSets = true;

			// Siemens Application: Real Buffered Report Control used
			if (app.IsSiemensApplication)
			{
				m_ReferencedClientLns = new ArrayList();
				// first create the command to delete the report controls
				foreach (SclReportControl reportCtrl in app.ReportControls)
				{
					// store potential client lns
					if (reportCtrl.RptEnabled != null ? reportCtrl.RptEnabled.ClientLNCount != 0 : false)
					{
						// The client lns are captured before the delete command is queued, so
						// their remove commands run ahead of the control block deletion inside the
						// composite.
						if (!StoreClientLns(reportCtrl))
							return false;
					}
					else
						m_ReferencedClientLns.Add(new ArrayList());

					// For a Siemens application each report control is replaced, never edited: a
					// delete command followed by a create command with the new buffered setting.
					DeleteControlBlock deleteComd = new DeleteControlBlock();
					if (!deleteComd.Initialize(reportCtrl))
						return false;

					base.EnqueueCommand(deleteComd);

					SclLNBase lnRCB = reportCtrl.Parent as SclLNBase;
					// Only the first report control with a subnetwork sets the path; all report
					// controls of one application are assumed to share it.
					if (m_SubnetPath == null)
					{
						SclSubNetwork subnetwork = SubnetworkTools.GetSubnetworkOfLN(lnRCB);
						if (subnetwork != null)
							m_SubnetPath = subnetwork.IdStructArray;
					}

					// then create the command for the new report controls
					CreateDataSetReportControl createCmd = new CreateDataSetReportControl();
					// Tells the create command that it is rebuilding an existing control block for
					// a flag change rather than adding a new one.
					createCmd.BufFlagChanged = true;
					if (!createCmd.Initialize(app, lnRCB, reportCtrl.RefDataSet, buffered))
					{
						// The nested error text is passed on so the caller can show why no new
						// control block could be created.
						if (createCmd.ErrorMessage != null && createCmd.ErrorMessage.Length > 0)
							base.ErrorMessage = createCmd.ErrorMessage;
						return false;
					}
					base.EnqueueCommand(createCmd);

					string iedName = IEDTools.GetParentIedName(lnRCB);
					// Each IED is listed once even when several of its report controls are
					// changed.
					if(!m_IEDs2Update.Contains(iedName))
						m_IEDs2Update.Add(iedName);
				}

				// then create the command to modify the private element
				ChangePrivateContent privateCmd = new ChangePrivateContent();
				// The private holds the flag as the text of the bool, for example "True" or
				// "False", written in the REPORTAPP_UNBUFFERED slot.
				if (!privateCmd.Initialize(app.GetRepresentationElement() as SclPrivate,
					buffered.ToString(),
					(int)PrivateContent.REPORTAPP_UNBUFFERED, 
					true))
						return false;

				base.EnqueueCommand(privateCmd);
			}

			// Private Buffered Report Control used
			else
			{
				foreach (SclReportControl reportCtrl in app.ReportControls)
				{
					// first create the command to modify the attribute 'buffered'
					ChangeSclItemProperty propertyCmd = new ChangeSclItemProperty();
					// For other applications the SCL attribute itself is written with lowercase
					// "true" or "false".
					if (!propertyCmd.Initialize(reportCtrl, buffered ? "true" : "false", SclNameIdNet.BUFFERED))
						return false;

					base.EnqueueCommand(propertyCmd);

					// then create the command to modify the attribute 'id',
					// in order to modify the 'rptID' in the LN0,
					// which is used to determine the report control block
					// during the establishment, see slicer mapping ACSI -> service.
					// This would not happen when only modifying the 'buffered' attribute!
					ChangeSclItemProperty propertyCmd2 = new ChangeSclItemProperty();
					// The report id is rebuilt from the new buffered setting, so it changes
					// together with the attribute.
					string rptId = TextHelper.CreateReportControlReference(reportCtrl,buffered);
					if(!propertyCmd2.Initialize(
						 reportCtrl,
						 rptId,
						 SclNameIdNet.RPTID))
						 return false;

					base.EnqueueCommand(propertyCmd2);

					string iedName = IEDTools.GetParentIedName(reportCtrl);
					if(!m_IEDs2Update.Contains(iedName))
						m_IEDs2Update.Add(iedName);
				}
			}

			// command has been initialized successfully!
			m_IsExecuted = false;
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
			// data for undo:
			// first: store the update flags of the ieds:
			m_PreviousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

			// change the update flags to "needs to be updated" for the ieds
			foreach (string iedName in m_IEDs2Update)
			{
				// Flags are raised before the nested commands run, so they stay raised even when a
				// nested command fails; only Undo restores them.
				SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(iedName, true);
			}

			// call base execute -> this executes the commands in m_commands!
			bool execOk = true;
			if (!base.Execute())
			{
				// Not all command could be executed
				foreach (Command comd in m_commands)
				{
					if (comd.ErrorMessage != null && comd.ErrorMessage.Length > 0)
					{
						// These two errors are merged into one message so the caller can read
						// LnBaseInTrouble and point at the logical node that has no free control
						// block.
						if (comd.ErrorMessage == "NoReportControlsAvailable" ||
							comd.ErrorMessage == "NoBufferedReportControlsAvailable")
						{
							CreateDataSetReportControl createCmd = comd as CreateDataSetReportControl;
							if (createCmd != null)
							{
								m_LnBaseInTrouble = createCmd.LnBaseInTrouble;

								// special error messages
								base.ErrorMessage = "NoBufferedReportControlsAvailable";
							}
						}
						else
						{
							base.ErrorMessage = comd.ErrorMessage;
						}

						execOk = false;

						// Only the first nested command with an error message sets the result
						// message.
						break;
					}
				}

				execOk = false;
			}
			else if (m_ReferencedClientLns != null)
			{
				// Reverence the client lns to the new report control
				RecreateClientLns();
			}

			// Runs on failure too, so the display reflects whatever partial state the nested
			// commands left.
			RecalcMemoryUsageAndSendEvent(m_IEDs2Update);

			// return the result of the execution.
			return execOk;
		}

		/// <summary>
		/// Undo the command.
		/// </summary>
		/// <returns>
		/// true if command is undone.
		/// false otherwise
		/// </returns>
		public override bool Undo()
		{
			// call base undo -> undoes the commands in m_commands!
			bool undoOk = base.Undo();

			if (undoOk)
			{
				// restore the changes 
				if (m_PreviousUpdateFlags != null)
				{
					// Restores the flags of all IEDs as captured at Execute, not only the ones
					// this command marked.
					ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_PreviousUpdateFlags);
				}
			}

			RecalcMemoryUsageAndSendEvent(m_IEDs2Update);

			return undoOk;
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
			// Redo repeats the full Execute, so the update flags are captured again at that
			// moment.
			return Execute();
		}
		#endregion

		#region private methods

		/// <summary>
		/// Stores all referenced client lns of the given report control and removes them
		/// </summary>
		/// <param name="rcb">RCB with referenced client lns</param>
		/// <returns>True if successful</returns>
		private bool StoreClientLns(SclReportControl rcb)
		{
			// One list per report control is kept, in the order of the report controls.
			ArrayList clientLns = new ArrayList();
			m_ReferencedClientLns.Add(clientLns);

			foreach (SclClientLN clientLn in rcb.RptEnabled.ClientLNs)
			{
				clientLns.Add(new ClientLnStorage(clientLn));

				RecursiveRemoveSclItem recursiveRemove = new RecursiveRemoveSclItem();
				if (!recursiveRemove.Initialize(clientLn))
					return false;

				base.EnqueueCommand(recursiveRemove);
			}

			return true;
		}

		/// <summary>
		/// Recreates the client lns
		/// </summary>
		private void RecreateClientLns()
		{
			// The stored client lns of each report control are added to the report control
			// created in its place, if that one has an RptEnabled.
			int index = 0;
			foreach (Command comd in m_commands)
			{
				CreateDataSetReportControl createCmd = comd as CreateDataSetReportControl;
				if (createCmd == null)
					continue;
				ArrayList clientLns = m_ReferencedClientLns[index++] as ArrayList;
				if (createCmd.CreatedCtrl != null && createCmd.CreatedCtrl.RptEnabled != null)
				{
					foreach (ClientLnStorage client in clientLns)
						client.Recreate(createCmd.CreatedCtrl.RptEnabled);
				}
			}
		}

		/// <summary>
		/// Private method to send the events to inform the GUI about the new memory usage
		/// </summary>
		private void RecalcMemoryUsageAndSendEvent(StringCollection ieds)
		{
			if (m_HasAppDataSets)
			{
				// Recalc the mempory usage in CommandStack
				MemoryUsageTools.RecalcMemoryUsageForBuffers(ieds, ref m_commandStack);
				// The subnetwork is found again by its stored path because object references may
				// change across undo and redo.
				SclSubNetwork subnetwork = SclObjectFinder.ResolveIdStructArray(m_SubnetPath) as SclSubNetwork;
				BasicTools.RaiseChildMovedEvent(null, subnetwork);
			}

			BasicTools.RaiseItemChangedEvent(null);
		}
		#endregion

		#region helper class

		/// <summary>
		/// Keeps a client ln as plain attribute values, so it can be rebuilt after the original
		/// element was removed.
		/// </summary>
		private class ClientLnStorage
		{
			#region member variables

			private string m_IedName;
			private string m_LdInst;
			private string m_LnPrefix;
			private string m_LnClass;
			private string m_LnInst;

			#endregion

			#region public properties

			public string IedName
			{
				get
				{
					return m_IedName;
				}
			}

			public string LdInst
			{
				get
				{
					return m_LdInst;
				}
			}

			public string LnPrefix
			{
				get
				{
					return m_LnPrefix;
				}
			}

			public string LnClass
			{
				get
				{
					return m_LnClass;
				}
			}

			public string LnInst
			{
				get
				{
					return m_LnInst;
				}
			}

			#endregion

			#region public interface

			public ClientLnStorage(SclClientLN clientLn)
			{
				m_IedName = clientLn.iedName;
				m_LdInst = clientLn.ldInst;
				m_LnPrefix = clientLn.prefix;
				m_LnClass = clientLn.lnClass;
				m_LnInst = clientLn.lnInst;
			}

			public SclClientLN Recreate(SclRptEnabled parent)
			{
				// The -1 argument is passed through as given to CreateClientLN.
				SclClientLN clientLn = parent.CreateClientLN(-1);

				clientLn.set_Value(SclNameIdNet.IEDNAME, m_IedName);
				clientLn.set_Value(SclNameIdNet.LDINST, m_LdInst);
				// The prefix is written only when it is not empty, so no empty prefix attribute is
				// created.
				if( m_LnPrefix != null && m_LnPrefix.Length > 0 )
					clientLn.set_Value(SclNameIdNet.PREFIX, m_LnPrefix);
				clientLn.set_Value(SclNameIdNet.LNCLASS, m_LnClass);
				clientLn.set_Value(SclNameIdNet.LNINST, m_LnInst);

				return clientLn;
			}
			#endregion
		}
		#endregion
	}
}
