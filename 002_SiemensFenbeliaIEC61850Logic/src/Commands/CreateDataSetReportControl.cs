using System;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using SyskonObjects = Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Helpers = Siemens.Fenbelia.IEC61850Logic.Helpers;
using ConfPresets = Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	# region CreateDataSetReportControl
	/// <summary>
	/// Erzeugt einen neuen Report-Datensatz.
	/// </summary>
	[Serializable]
	internal class CreateDataSetReportControl : CreateDataSetControlBlock
	{
        /// <summary>
        /// Buffered setting used for the LN0 check and the control hand-out; the application
        /// default is replaced by the buffered argument of the four-argument Initialize.
        /// </summary>
        private bool m_isBufferedApp;
		/// <summary>
		/// bool, was saying if the dataset was earlier created or not.
		/// </summary> 
		private bool m_existingDataSetUsed;

		/// <summary>
		/// returns the created reportcontrol
		/// </summary>
		public SclReportControl CreatedCtrl
		{
			get { return m_CreatedCtrl; }
		}

		/// <summary>
		/// set the flag to identfy that the bufflag of the control has been changed.
		/// needed to use similar controls in the sclproject for both implementation the buffered
		/// and unbuffered dataset directory.
		/// </summary>
		public bool BufFlagChanged
        {
            // Any assignment sets the flag, even false; once set, Execute moves an existing data
            // set and SendResultEvent sends no data set event.
            set { m_IsBufFlagChanged = true; }
        }

		// ctor
		/// <summary>
		/// ctor
		/// </summary>
		public CreateDataSetReportControl()
		{
			// Paths are stored instead of objects so the command can be serialized and can find
			// its objects again after undo and redo.
			m_ApplicationName = String.Empty;
			m_LnBasePath = null;
			m_ReportControlPath = null;
			m_DataSetPath = null;
			m_PrivateConnApPath = null;
			m_CreatedCtrl = null;
			m_LnBaseInTrouble = null;
			m_WasLNChanged = false;
			m_IsExecuteStarted = false;
			m_IsBufFlagChanged = false;
			m_DataSetPathOrig = null;
			m_LnBasePathOrig = null;
			m_ReportControlPathOrig = null;
			m_PrivateConnApPathOrig = null;
			m_IsUndoable = true;

			NameStringId = "Commands.CreateReportControl";
		}

		// Members
		private string m_ApplicationName;
		private SclIdStructNet[] m_LnBasePath;
		private SclIdStructNet[] m_ReportControlPath;
		private SclIdStructNet[] m_DataSetPath;
		private SclIdStructNet[] m_PrivateConnApPath;
		[NonSerialized]
		private SclReportControl m_CreatedCtrl;
		[NonSerialized]
		private SclLNBase m_LnBaseInTrouble;
		private bool m_WasLNChanged;
		private bool m_IsExecuteStarted;
		private bool m_IsBufFlagChanged;

		private SclIdStructNet[] m_DataSetPathOrig;
		private SclIdStructNet[] m_LnBasePathOrig;
		private SclIdStructNet[] m_ReportControlPathOrig;
		private SclIdStructNet[] m_PrivateConnApPathOrig;
		
		/// <summary>
		/// Initialisiert diesen Befehl
		/// </summary>
		/// <param name="application">die Applikation</param>
		/// <param name="lnBase">Ln0 oder Ln</param>
		/// <returns>true, wenn ok</returns>
		public override bool Initialize(ApplicationBase application, SclLNBase lnBase)
		{
			// Only the LN0 of the logical device holding lnBase is kept, so an LN given here
			// places the control in its LN0.
			if (lnBase==null || application==null)
				return false;
            m_ApplicationName = application.Name;
            ReportApplicationBase reportApp = application as ReportApplicationBase;
            if (reportApp != null)
            {
                m_isBufferedApp = reportApp.DefaultBufferedSetting;
            }
            // GetLn0InLDevice may return an LN that is not an SclLN0; the cast turns that into
            // null and Initialize fails.
            SclLNBase ln0 = this.GetLn0InLDevice(lnBase) as SclLN0;
			if (ln0==null)
				return false;

			m_LnBasePath = ln0.IdStructArray;

			return true;
		}

		/// <summary>
		/// Initialisiert diesen Befehl
		/// </summary>
		/// <param name="application">Die Anwendung</param>
		/// <param name="lnBase">LN/LN0 in das das Report-Control eingefügt wird</param>
		/// <param name="useExistingDataSet">Datenmenge, die verwendet werden soll, darf null sein</param>
		/// <param name="buffered">Buffered (true)?</param>
		/// <returns>true, wenn ok</returns>
		public bool Initialize(ApplicationBase application, SclLNBase lnBase, SclDataSet useExistingDataSet, bool buffered)
		{
			if (!Initialize(application, lnBase))
				return false;
			// A given data set is marked as existing so Undo leaves it in place and deletes only
			// data sets this command created.
			if (useExistingDataSet != null)
            {
                m_DataSetPath = useExistingDataSet.IdStructArray;
                m_existingDataSetUsed = true;
            }

			m_isBufferedApp = buffered;

			bool correctReportControls = CheckForValidLN0(true);
			// The generic "no buffered controls" message is replaced by the message for the
			// maximum number of buffered reports.
			if (!correctReportControls && ErrorMessage == "NoBufferedReportControlsAvailable")
            {
                ErrorMessage = "Rangierung.ReportMaxNumberBufferedReached";
            }
			return correctReportControls;
		}

		/// <summary>
		/// Erzeugt ein Report-Control mit Datenmenge und Anwendung
		/// </summary>
		/// <returns>true, wenn ok</returns>
		public override bool Execute()
		{
			// Set while the check runs so CheckForValidLN0 records a move to another LN0 in
			// m_WasLNChanged; it is cleared on both paths.
			m_IsExecuteStarted = true;
			if (!CheckForValidLN0(true))
			{
				m_IsExecuteStarted = false;
				// handle b1 devices
				m_LnBaseInTrouble = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
				ErrorMessage = "Rangierung.ReportMaxNumberBufferedReached";
                this.SendEventToUI_UpdateDS(this.m_LnBaseInTrouble, true);
                SendEventToUI(this.m_LnBaseInTrouble, ApplicationType.ReportSiemensApplication, SclObjectFinder.GetSubstation());
				return false;
			}
			// Orig copies are taken after the check, which may have redirected m_LnBasePath to
			// another LN0; Undo restores these.
			m_IsExecuteStarted = false;
			// add base paths
			m_LnBasePathOrig = m_LnBasePath;

			SclLNBase lnBase = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
			if (lnBase==null)
				return false;

			m_DataSetPathOrig = m_DataSetPath;

			// set datset path if known  
			SclDataSet dataSet = SclObjectFinder.ResolveIdStructArray(
				m_DataSetPath) as SclDataSet;

			# region resolve datatype paths

			// create a new datasetList if none is given
			if (dataSet == null)
				dataSet = CreateDataSet(lnBase);
			else if ((m_WasLNChanged || m_IsBufFlagChanged))
				MoveDataSetInOtherLd(lnBase, ref dataSet);
			// Covers a failed CreateDataSet and a moved data set that was not found under its new
			// name.
			if (dataSet==null)
				return false;

			# endregion

            // A null control means no free report control is left for the buffered or unbuffered
            // kind.
            SclReportControl ctrl = Helpers.ControlBlockWard.HandOut(lnBase, dataSet, m_isBufferedApp);
			if (ctrl == null)
			{
				if (m_isBufferedApp)
					ErrorMessage = "NoBufferedReportControlsAvailable";
				else
					ErrorMessage = "NoReportControlsAvailable";
				m_LnBaseInTrouble = lnBase;
				return false;
			}
			
			m_CreatedCtrl = ctrl;

			# region create private connap

			SclPrivate connApPrivate = DataSetTools.CreateConnApPrivate(lnBase,
                m_ApplicationName, ctrl);
			if (connApPrivate == null)
				return false;
			m_PrivateConnApPath = connApPrivate.IdStructArray;

			# endregion

			// Paths are saved only once the control and its connection private exist, so a failed
			// Execute leaves the Orig paths of earlier steps.
			m_ReportControlPath = ctrl.IdStructArray;

			m_PrivateConnApPathOrig = m_PrivateConnApPath;
			m_ReportControlPathOrig = m_ReportControlPath;

			SendResultEvent();

			m_IsExecuted = true;
			return true;
		}

		/// <summary>
		/// Macht Execute rückgängig.
		/// </summary>
		/// <returns>true, wenn ok</returns>
		public override bool Undo()
		{
			// The control is found again from m_ReportControlPath, because m_CreatedCtrl is not
			// serialized.
			SclDataSet dataSet = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;

			SclReportControl rptCtrl = SclObjectFinder.ResolveIdStructArray(m_ReportControlPath) as SclReportControl;

			// delete dynamic association
			SclPrivate privateApInstance = DeleteControlBlock.GetConnApPrivate(rptCtrl);

			if (rptCtrl == null || privateApInstance == null || dataSet == null)
				return false;

			// Steps run in reverse order: the connection private first, then the control is
			// recycled, then base.Undo reverses the pushed moves, and last the data set is
			// deleted.
			if (privateApInstance.Parent.DeleteChild(privateApInstance) != SclErrorNet.SuccessNet)
				return false;
			
			// make unconnected to application
			SclPrivate status;
			if (!Helpers.ControlBlockWard.Recycle(rptCtrl, out status))
				return false;

			// in base-undo alle bisher gepopten aktionen rückgängig gemachen
			if (!base.Undo())
				return false;

			if (!m_existingDataSetUsed)
			{
				if (dataSet.Parent.DeleteChild(dataSet) != SclErrorNet.SuccessNet)
					return false;
			}

			m_DataSetPath = m_DataSetPathOrig;
			m_PrivateConnApPath = m_PrivateConnApPathOrig;
			m_ReportControlPath = m_ReportControlPathOrig;
			m_LnBasePath = m_LnBasePathOrig;

			SendResultEvent();

            m_IsExecuted = false;

			return true;
		}

		/// <summary>
		/// Redo runs the full Execute again, so the LN0 check and control hand-out are repeated
		/// against the current project.
		/// </summary>
		public override bool Redo()
		{
			return Execute();
		}

        public override bool CheckForValidLN0(ApplicationBase application)
        {
            if (application == null)
                return false;
            SyskonObjects.ReportApplicationBase reportApp = application as SyskonObjects.ReportApplicationBase;
            if (reportApp != null)
                return CheckForValidLN0(reportApp.IsReport);

            return false;
        }

		/// <summary>
		/// Devices that are not Sip4 need no check and always pass; for Sip4 devices lnBase may be
		/// replaced with another LN0 that can take the new data set.
		/// </summary>
		public bool CheckForValidLN0(bool isReportApp)
		{
			SclLNBase lnBase = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
			SclIED dev = lnBase.get_Parent(SclClassIdNet.SclIED) as SclIED;
			if (!IEDTools.IsSip4Device(dev))
				return true;

			string errorMessageTmp = String.Empty;

			DataSetTools.GetValidLN0ForNewDS(isReportApp, ref lnBase, m_isBufferedApp,
                ref errorMessageTmp);
			ErrorMessage = errorMessageTmp;
			// Any non-empty message from GetValidLN0ForNewDS counts as failure.
			if (ErrorMessage != null && ErrorMessage.Length > 0)
				return false;

			// only if a LN0 has been found
			if (lnBase != null)
			{
				SclLNBase checkPath = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
				// A different parent means the chosen LN0 lies in another logical device, so an
				// existing data set must be moved there.
				if ((m_LnBasePath != null) && (m_LnBasePath.Length != 0) && (checkPath != null) &&
					(checkPath.Parent != lnBase.Parent) && m_IsExecuteStarted)
					m_WasLNChanged = true;
				m_LnBasePath = lnBase.IdStructArray;
			}
			return true;
		}

		/// <summary>
		/// Legt im argument-LD-objekt eine neue Datenmenge an
		/// </summary>
		/// <param name="lnBase">das Ln/Ln0-Objekt</param>
		/// <returns>die Datenmenge oder null</returns>
		private SclDataSet CreateDataSet(SclLNBase lnBase)
		{
			// -1 is passed as the position for the new data set.
			SclDataSet ds = lnBase.CreateDataSet(-1);
			if (ds == null)
				return null;

			// The name is set after creation and checked against lnBase, so it does not clash with
			// other data sets there.
			ds.name = CreateUniqueDataSetName(lnBase);

			m_DataSetPath = ds.IdStructArray;
			return ds;
		}

		public SclLNBase LnBaseInTrouble
		{
			get { return m_LnBaseInTrouble; }
		}

		private void MoveDataSetInOtherLd(SclLNBase lnBase, ref SclDataSet dataSet)
		{
			MoveSclItem moveDataSet = new MoveSclItem();

			// init leaf move
			moveDataSet.IsLeaf = true;
			// On a failed move dataSet is unchanged, and nothing is pushed, so Undo has no move to
			// reverse.
			if (!moveDataSet.Initialize(dataSet, lnBase) ||
				!moveDataSet.Execute())
				return;

			// Pushed so base.Undo reverses the move after the control is recycled.
			m_commandStack.Push(moveDataSet);

			// find the moved ds and make it the new dataset for this
			string dataSetName = moveDataSet.NewObjectName;

			bool found = false;
			foreach (SclDataSet ds in lnBase.DataSets)
				if (ds.name == dataSetName)
				{
					dataSet = ds;
					m_DataSetPath = dataSet.IdStructArray;
					found = true;
					break;
				}
			if (!found)
				dataSet = null;
		}

		/// <summary>
		/// sendet event, der besagt, dass sich die Geräte-Anwendungen geändert haben
		/// </summary>
		private void SendEventToUI(SclLNBase lnBase, ApplicationType appType, object parent)
		{
			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(
				parent, appType, false));
		}

        /// <summary>
        /// sendet, wenn gewünscht, das Datenmengen-Event für die Anwendung dieses Befehls
        /// </summary>
        /// <param name="lnBase">das Ln/Ln0-Objekt</param>
        /// <param name="sendEvent">true, wenn das Event gesendet werden soll</param>
        private void SendEventToUI_UpdateDS(SclLNBase lnBase, bool sendEvent)
        {
			SyskonObjects.ReportApplicationBase application = null;

			// The last matching application wins if names repeat; with no match the event is sent
			// with a null parent.
			foreach (SyskonObjects.ReportApplicationBase app in SyskonObjects.ReportApplicationBase.GetApplications())
			{
				if (app.Name == m_ApplicationName)
				{
					application = app;
                    break;
				}
			}
			if (sendEvent)
			{
				SendEventToUI(lnBase, ApplicationType.SiemensDataSetApplication, application);
			}
        }

		/// <summary>
		/// spart den eigenen Cmd-Code - Event-Sending ist ausgelagert
		/// </summary>
		private void SendResultEvent()
		{
			SclLNBase lnBase = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
			
			bool bufFlagChanged = false;
			// The data set event goes out only when the buffered flag was not changed.
			if (!m_IsBufFlagChanged)
				bufFlagChanged = true;
			SendEventToUI_UpdateDS(lnBase, bufFlagChanged);
		}
	}
	# endregion
}
