using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Merging;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

// ReSharper disable RedundantUsingDirective
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Progress;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
// ReSharper restore RedundantUsingDirective

using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;


namespace Siemens.Fenbelia.IEC61850Logic.Control
{
    /// <summary>
    /// Tasks on Startup Stage 2
    /// </summary>
    public class UpdateStartup
        : StartupStrategy,
          IRunThread
    {
        /// <summary>
        /// Gets or sets the project file path.
        /// </summary>
        /// <value>The project file path.</value>
        public string ProjectFilePath
        {
            get { return m_projectFilePath; }
            set { m_projectFilePath = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the progress bar shall be displayed
        /// </summary>
        public bool WProgressBar
        {
            get { return m_wProgressBar; }
            set { m_wProgressBar = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the application shall be closed on an initial error.
        /// </summary>
        public bool ExitApplicationOnInitialError
        {
            get { return m_exitApplicationOnInitialError; }
            set { m_exitApplicationOnInitialError = value; }
        }

        /// <summary>
        /// Only if true progbar will be terminated at the successful end
        /// </summary>
        public bool AutoTerminateApplicationOnSuccess
        {
            get { return m_autoTerminateApplicationOnSuccess; }
            set { m_autoTerminateApplicationOnSuccess = value; }
        }


        private string m_projectFilePath = null;

        private bool m_wProgressBar = true;

        private bool m_success;
        private bool m_restore;
        private bool m_loadOnlyDataStateDuringRestore;
        private bool m_noMessageOnFailure;
        private bool m_messageBoxRecoveryFailed;

        private Progress_Bar m_pb  = null;
        private string m_errormsgs = String.Empty;

        /// <summary> 
        /// for termination of thread
        /// stop the thread from reader thread.        
        /// </summary>
        private ManualResetEvent m_stop = null;

        /// <summary>
        /// If true closes the application if a problem occurred.
        /// </summary>
        private bool m_exitApplicationOnInitialError = true;

        /// <summary>
        /// Only if == true progbar will be terminated at the successful end
        /// </summary>
        private bool m_autoTerminateApplicationOnSuccess = true ;

        private bool  m_retryButton                    = true;
        private Exception m_exceptionInThread = null;
        private bool m_couldReadICDs = true;
        private bool m_IEDNameNotUnique = false;
        private String m_NotUniqueIEDName = String.Empty;
        private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_UpdateStartup",
    "Alle Traces im Zusammenhang mit der Aktualisierung der Scd-Datei nach Änderungen in der Anlagenverwaltung");

        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateStartup()
        {
        }

        /// <summary>
        /// Actual execution
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            //execute, if success return true
            if (InnerExecute()) return true;

            // if (success == false) => Error Handling
            if (m_noMessageOnFailure)
            {
                // Without a message, the only way out is to exit when configured and return false.
                // No retry is offered.
                if(m_exitApplicationOnInitialError)
                    Application.Exit();
                return false;
            }

            //Error Message
            if ((m_errormsgs != null) && (m_errormsgs.Trim().Length == 0))
                m_errormsgs = MessageTable.GetText("UpdateStartup.UnknownError");
            //Retry

            string msg2Display = String.Empty;

            // The ICD message is shown only when an import failed. ImportIEDsIntoSCD clears
            // m_couldReadICDs in that case.
            if( ! m_couldReadICDs)
                msg2Display = "UpdateStartup.FailedICD";
            else
                msg2Display = "UpdateStartup.Failed";

            // A non-unique IED name overrides both messages. The collected error text is replaced
            // by that IED name, which is then passed as the message detail.
            if (m_IEDNameNotUnique)
            {
                msg2Display = "ImportIcd.IedNameExists";
                PTD.Trace.WriteLineIf(true, msg2Display, "GAGA");
                m_errormsgs = m_NotUniqueIEDName;
            }
           

            MessageBoxButtons msg2_b;
            DefaultButton msg_def = DefaultButton.Button1;


                // Retry/Cancel is always offered. m_retryButton is set on import failure but not
                // read here.
                msg2_b = MessageBoxButtons.RetryCancel;
            

           

            DialogResult retVal = DialogResult.Cancel;

            PTD.Trace.WriteLineIf(true, "IED-Name not unique has value:" + m_IEDNameNotUnique.ToString(), "UpdateStartup");

            // The dialog result is compared against Cancel, so only Cancel ends startup. It also
            // exits the application when ExitApplicationOnInitialError is set.
            if (retVal == MessageBox.Show(msg2Display,
                                          msg2_b,
                                          MessageBoxIcon.Error,
                                          msg_def,
                                          m_errormsgs,
                                          MessageTable.GetText("Button.Cancel")))
            {
                if(m_exitApplicationOnInitialError)
                    Application.Exit();
                return false;
            }

            //Retry
            m_retryButton    = true;
            m_errormsgs      = String.Empty;
            m_couldReadICDs = true;
            m_IEDNameNotUnique = false;
            // Retry starts over from InnerExecute: project file, SCD check and crash check all run
            // again. The flags that decide the next message are reset first, and recursion
            // continues for as long as the user picks Retry.
            return Execute();
        }

        #region IRunThread Member
        /// <summary>
        /// Actual execution (in case of thread)
        /// </summary>
        /// <param name="pb"></param>
        /// <param name="stop"></param>
        public void Run(
            Progress_Bar pb,
            ManualResetEvent stop)
        {
            m_stop = stop ?? new ManualResetEvent(false);
            m_pb = pb;

            // The step forecast must be added before any NextStep call.
            PrepareProgressBar();

            // don't let complete station tree update every single update operation in progress:
            SclFileManager.Instance.SupressScdRootChanged = true;

            //clear the cancel flag so as to reset the command counter
            if (m_pb != null)
                m_pb.Invoke(m_pb.DisableCancel, new object[] { true });

            // Restore Data
            if (m_restore)
                m_messageBoxRecoveryFailed = !Restore();
            

            // Read Project File and Initialize Scd File or create new scd file
            if (! LoadProjectFileAndInitScd())
            {           
                //not successful
                m_success = false;
            }
            else
            {
                // Cancel is allowed only during the update steps, after loading succeeded.
                if (m_pb != null)
                    m_pb.Invoke(m_pb.DisableCancel, new object[] { false });

                m_success = true;
                //Set invalid CB private in GSE privates to contain cb name, 
                //so it can be recognized later. Otherwise it will be deleted.
                CorrectApplicationGSEPrivates();

                //
                // Begin Update
                //
                ImportIcd.TraceIEDAndConnAPState();

                // Data which should not be interchanged
                IUpdate[] updaterList =
                    new IUpdate[] { new UpdaterIEDs(),
                                    new UpdaterTopologie(),
                                    new UpdaterNetwork()
                                  };
                // save data which should not be overwritten
                SaveData(updaterList);

                // remove and import

                //remove deleted ieds from scd file
                if (!RemoveIEDsFromSCD(
                        SclFileManager.Instance.ProjectFile.DeletedIedNames,
                        false))
                {
                    // Programatic Error
                    m_errormsgs = MessageTable.GetText("UpdateStartup.UpdateProgramaticallyFailed");
                    m_success = false;
                }
                else
                {
                    ImportIcd.TraceIEDAndConnAPState();

                    //remove updated ieds from scd file
                    if (!RemoveIEDsFromSCD(
                            SclFileManager.Instance.ProjectFile.UpdatedIedNames,
                            true))
                    {
                        // Programatic Error
                        m_errormsgs = MessageTable.GetText("UpdateStartup.UpdateProgramaticallyFailed");
                        m_success = false;
                    }
                    else
                    {
                        ImportIcd.TraceIEDAndConnAPState();

                        //import updated ieds in scd file
                        if (!ImportIEDsIntoSCD(
                                SclFileManager.Instance.ProjectFile.UpdatedIedNames,
                                true))
                        {
                            m_success = false;
                        }
                        else
                        {
                            ImportIcd.TraceIEDAndConnAPState();

                            // Restore Data
                            RestoreData(updaterList);

                            ImportIcd.TraceIEDAndConnAPState();

                            // renames
                            if (!RenameIEDsInSCD(SclFileManager.Instance.ProjectFile.RenamedIedNames))
                            {
                                m_success = false;
                                // Programatic Error
                                m_errormsgs = MessageTable.GetText("UpdateStartup.UpdateProgramaticallyFailed");
                            }
                            else
                            {
                                ImportIcd.TraceIEDAndConnAPState();

                                //import new ieds in scd file
                                if (!ImportIEDsIntoSCD(
                                        SclFileManager.Instance.ProjectFile.NewIedNames,
                                        false))
                                {
                                    m_success = false;
                                }
                                else if (!UpdaterIEDs.RemoveUnusedElements())
                                {
                                    m_success = false;
                                }
                                else
                                {
                                    //
                                    // End of Update
                                    //
                                    // Repairs Memory Space
                                    bool fireEvent = false;
                                    // Memory use is recalculated every time. The change event
                                    // fires only for a new SCD or newly added IEDs.
                                    if (SclFileManager.Instance.ProjectFile.NewScdFile
                                        || SclFileManager.Instance.ProjectFile.NewIedNames.Count > 0)
                                    {
                                        fireEvent = true;
                                    }

                                    MemoryUsageTools.RecalcAndStoreBufReportMemoryUsage(fireEvent);

                                    // Rename Siemens device to s7 manager names
                                    RenameS7ManagerNames();

                                    //first time, connect ieds if network was empty
                                    AutoAddressIfNewStation();

                                    //change ip info
                                    ChangeIPInfo();

                                    // Abort if thread death is on the way
                                    if (WaitHandle.WaitAll(new [] { m_stop }, 100, true))
                                    {
                                        m_success = false;
                                    }
                                    else
                                    {
                                        //clear the cancel flag in case autoterminate is enabled so as to reset the command counter
                                        if (m_pb != null)
                                            m_pb.Invoke(m_pb.DisableCancel, new object[] { true });
                                        if (!SclFileManager.Instance.ProjectFile.SaveProjectfile())
                                        {
                                            m_success = false;
                                            m_errormsgs = SclFileManager.Instance.ErrorMessage;
                                        }
                                        else
                                        {
                                            // successfully finished
                                            if (m_success)
                                                DoFinalInitializationInsideThread();

                                            // Root-change events are re-enabled only on this path.
                                            // On success, InnerExecute raises the event once
                                            // afterwards.
                                            SclFileManager.Instance.SupressScdRootChanged = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To implement IRunThread
        /// </summary>
        /// <returns>2</returns>
        public int GetSteps()
        {
            // The step count reported to the progress bar interface. The real count is added later
            // in PrepareProgressBar.
            return 2;
        }
        #endregion
        #region IRunThread Member
        /// <summary>
        /// Gets called when an Exception in the Work-Thread occurs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnExceptionInThread(object sender, Exception e)
        {
            PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                  "Exception aufgetreten: " + e.ToString() + e.Message + e.StackTrace,
                                  "UpdateStartup.OnExceptionInThread");
            // This is kept so that InnerExecute can attach it when the dialog returns Abort.
            m_exceptionInThread = e;
        }


        #endregion
        #region overall update related code

        /// <summary>
        /// Gets a value indicating whether a update shall be performed or not. In case that neither any ied has to be
        /// updated nor deleted, this property returns false.
        /// </summary>
        /// <value><c>true</c> if [update necessary]; otherwise, <c>false</c>.</value>
        private bool UpdateNecessary
        {
            get { return (ProjectFileManager.Instance.UpdatedIedNames.Count > 0) || (ProjectFileManager.Instance.DeletedIedNames.Count > 0); }
        }

        /// <summary>
        /// Save Data of Interest
        /// </summary>
        /// <param name="updaterList"></param>
        private void SaveData(IUpdate[] updaterList)
        {
            // With no updated or deleted IEDs nothing is removed or re-imported, so there is no
            // data to protect and no progress step is consumed.
            if (!UpdateNecessary) return;

            if (m_pb != null)
                InvokeIfWProgessBar(m_pb.NextStep,
                                    new object[] { MessageTable.GetText("UpdateStartup.SaveData"), true });

            //save data
            foreach (IUpdate updaterObj in updaterList)
                updaterObj.SaveData();
        }

        /// <summary>
        /// Restore Data of Interest
        /// </summary>
        /// <param name="updaterList"></param>
        private void RestoreData(IUpdate[] updaterList)
        {
            // This must match the early return in SaveData so that restore only runs after a save.
            if (!UpdateNecessary) return;

            if (m_pb != null)
                InvokeIfWProgessBar(m_pb.NextStep,
                                    new object[] { MessageTable.GetText("UpdateStartup.RestoreData"), true });

            // Array.Reverse works in place, so restore runs in the opposite order of SaveData:
            // network, then topology, then IEDs. The caller's array is left reversed.
            Array.Reverse(updaterList);
            foreach (IUpdate updaterObj in updaterList)
                updaterObj.RestoreData();
        }
        /// <summary>
        /// load projectfile if possible AND initialize scd file
        /// </summary>
        /// <returns></returns>
        private bool LoadProjectFileAndInitScd()
        {
            // An invalid project file aborts loading before any progress step is consumed.
            if (!SclFileManager.Instance.ProjectFile.IsValid)
                return false;

            if (m_pb != null)
                InvokeIfWProgessBar(m_pb.NextStep,
                                    new object[] { MessageTable.GetText("UpdateStartup.ProgressBar"), true });

            if (SclFileManager.Instance.ProjectFile.NewScdFile)
                return CreateScd();


            return ReadScd();
        }

        /// <summary>
        /// create new scd file
        /// </summary>
        /// <returns></returns>
        private bool CreateScd()
        {
            // An existing file is overwritten, and creation is used only when no file exists yet.
            if (SclFileManager.Instance.ProjectFile.ScdExists)
            {
                if (!SclFileManager.Instance.OverwriteScd())
                {
                    m_errormsgs = SclFileManager.Instance.ErrorMessage;
                    return false;
                }
            }
            else if (!SclFileManager.Instance.CreateScdFile())
            {
                m_errormsgs = SclFileManager.Instance.ErrorMessage;
                return false;
            }

            // Create Station if not already existing
            InitiallyCreateStation initializeCommand = new InitiallyCreateStation();
            initializeCommand.Initialize();
            // Station creation has no error text of its own. Execute then falls back to the
            // unknown-error text.
            if (!initializeCommand.Execute()) return false;

            return true;
        }

        /// <summary>
        /// read from existing scd file
        /// </summary>
        /// <returns></returns>
        private bool ReadScd()
        {
            if (!SclFileManager.Instance.ProjectFile.ScdExists)
                return false;

            //load Scd
            if (!SclFileManager.Instance.LoadScd(SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path, false))
            {
                // SCD errors are appended, and the manager's message is cleared so that it is not
                // reported twice.
                m_errormsgs += MessageTable.GetText("UpdateStartup.ScdOpenFailed");
                m_errormsgs += SclFileManager.Instance.ErrorMessage;
                SclFileManager.Instance.ErrorMessage = String.Empty;
                return false;
            }

            // Get Substation
            SclSubstation substation = SclObjectFinder.GetSubstation();
            if (substation == null)
            {
                //scd may be a version that does not hold a substation? create it anyway
                AddSclItem addSubstationCommand = new AddSclItem();
                addSubstationCommand.Initialize(SclFileManager.Instance.ScdRoot,
                                                SclClassIdNet.Substation);
                CommandManager.Instance.Execute(addSubstationCommand);
            }
            // The substation is looked up again because the add command may have failed.
            substation = SclObjectFinder.GetSubstation();
            if (substation == null) return false;

            String pPrivateContent =
                SubstationSectionImportTools.FindMatchingPrivateApplicationText(substation);

            // Rename SCL-Section if consistent with Projekt file
            if (substation.name       != ProjectFileManager.Instance.IEC61850StationInfo.Name &&
                pPrivateContent != null && pPrivateContent.Length==0)
            {
                ChangeSclItemProperty changeSubstation = new ChangeSclItemProperty();
                changeSubstation.Initialize(
                    substation,
                    ProjectFileManager.Instance.IEC61850StationInfo.Name,
                    SclNameIdNet.SubstationName);

                CommandManager.Instance.Execute(changeSubstation);
            }
            return true;
        }

        /// <summary>
        /// perform restore of existing scd file
        /// </summary>
        /// <returns></returns>
        private bool Restore()
        {
            // Restore only if needed
            if (!m_restore) return true;

            //show message to display the restoring
            string msg2disp = String.Empty;
            if (m_loadOnlyDataStateDuringRestore)
                msg2disp = MessageTable.GetText("UpdateStartup.ProgressBar");
            else
                msg2disp = MessageTable.GetText("UpdateStartup.Restore");
            // m_pb is null when Run is called on the main thread. Restore is called only from Run.
            if (m_pb != null)
                InvokeIfWProgessBar(m_pb.NextStep, new object[] { msg2disp , true });
           
            //restore commands in CommandQueue
            string filename = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
            // The journal is <station path>.kpc and the data state is <station path>.kpc.kpd.
            filename += ".kpc";

            bool bRes = false;
            if (!m_loadOnlyDataStateDuringRestore)
                bRes = CommandManager.Instance.DeserializeAndExecuteCommandQueue(SclFileManager.Instance,
                                                                                 filename);
            else
                bRes = SclFileManager.Instance.LoadScd(filename + ".kpd", false);

            // A successful restore is written back over the station file, so
            // LoadProjectFileAndInitScd then reads the restored content.
            if (bRes)
            {
                bool bRes2 = false;
                bRes2 = SclFileManager.Instance.SaveScdAs(SclFileManager.Instance.ProjectFile.
                    IEC61850StationInfo.Path);
                bRes = bRes2;
            }

            return bRes;
        }

        /// <summary>
        /// Removes IEDs from SCD
        /// </summary>
        /// <param name="deleteIeds"></param> IEDs to delete
        /// <param name="updatedIEDs"></param> true if we delete an update; false if really deleted
        /// <returns></returns>
        private bool RemoveIEDsFromSCD(StringCollection deleteIeds, bool updatedIEDs)
        {
            bool retVal = true;

            foreach (string iedName in deleteIeds)
            {
                string ptdStructIedName = iedName;
                // take old name (but we rename the IED after import)
                if (SclFileManager.Instance.ProjectFile.RenamedIedNames.Contains(iedName))
                    ptdStructIedName = SclFileManager.Instance.ProjectFile.GetOldNameOfRenamedIed(iedName);

                // Every IED with the matching name is removed, not just the first one.
                foreach (SclIED scdStructIed in SclObjectFinder.ScdScl.IEDs)
                {
                    if (scdStructIed.name != ptdStructIedName)
                        continue;

                    string msg2Disp = String.Empty;
                    if (updatedIEDs)
                        msg2Disp = MessageTable.GetText("UpdateStartup.PrepareUpdateIed",
                                                        iedName);
                    else
                        msg2Disp = MessageTable.GetText("UpdateStartup.RemoveIed",
                                                        iedName);
                                                        

                    if (m_pb != null)
                        InvokeIfWProgessBar(m_pb.NextStep,
                                            new object[] { msg2Disp, true });

                    // Abort if thread death is on the way!
                    if (WaitHandle.WaitAll(new [] { m_stop }, 100, true))
                        return false;

                    //remove specific ied
                    RemoveIed rh = new RemoveIed();
                    rh.Initialize(scdStructIed);
                    // The first failed removal returns at once. IEDs already removed stay removed.
                    retVal &= CommandManager.Instance.Execute(rh);

                    // Handling Messages
                    if (retVal)
                        PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                              "Das Gerät (IED): " + iedName + " wurde entfernt.",
                                              "UpdateStartup.RemoveIEDsFromSCD");
                    else
                    {
                        PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                              "Das Gerät (IED): " + iedName + " konnte nicht entfernt werden.",
                                              "UpdateStartup.RemoveIEDsFromSCD");
                        return retVal;
                    }

                } //end of SCLStructs.IEDs
            }
            return retVal;
        }

        /// <summary>
        /// Corrects all possible invalid Suprotec5 device names in SCD
        /// </summary>
        private bool RenameS7ManagerNames()
        {
            // A missing IED list gives false, and no IED is touched.
            if (ProjectFileManager.Instance.AllIedInfos == null)
                return false;

            bool retVal = true;

            IedInfo iedInfo;
            foreach (SclIED scdStructIed in SclObjectFinder.ScdScl.IEDs)
                if (ProjectFileManager.Instance.AllIedInfos.Keys.Contains(scdStructIed.name))
                {
                    iedInfo = ProjectFileManager.Instance.AllIedInfos[scdStructIed.name];

                    // The description is overwritten only for Siemens devices. The s7ManagerName
                    // private is set on every IED that is listed in the project.
                    if (IEDTools.IsSiemensDevice(scdStructIed))
                        scdStructIed.desc = iedInfo.ObjectName;

                    AddFilledPrivate renameIedProperty = new AddFilledPrivate();

                    //dont update on initial import of the ieds into scd
                    if (renameIedProperty.Initialize(scdStructIed,
                                                     "Siemens-s7ManagerName",
                                                     iedInfo.ObjectName,
                            true))
                        retVal &= CommandManager.Instance.Execute(renameIedProperty);

                } //end of scdStruct.IEDs

            return retVal;

        }

        /// <summary>
        /// Changes the IP information of all connected access points in SCD
        /// </summary>
        private bool ChangeIPInfo()
        {
            if (ProjectFileManager.Instance.AllIedInfos == null)
                return false;

            bool retVal = true;

            // A station without communication data counts as success.
            if (SclObjectFinder.ScdScl == null ||
                SclObjectFinder.ScdScl.Communication == null ||
                SclObjectFinder.ScdScl.Communication.SubNetworks == null)
                return true;

            foreach (SclSubNetwork scdSubNetwork in SclObjectFinder.ScdScl.Communication.SubNetworks)
            {
                foreach (SclConnectedAP scdConnAP in scdSubNetwork.ConnectedAPs)
                {
                    ArrayList commands =
                        SubnetworkTools.CreateChangeIPInfoCmds(scdConnAP);

                    // These commands are executed directly, not through CommandManager.
                    foreach (PTD.CommandHandling.Command setIPCommand in commands)
                        retVal &= setIPCommand.Execute();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Renames IEDs in SCD
        /// </summary>
        /// <param name="renameIeds"></param> IEDs to rename
        /// <returns></returns>
        private bool RenameIEDsInSCD(StringCollection renameIeds)
        {
            bool retVal = true;

            Hashtable oldAndNewNames = new Hashtable();

            foreach (string iedName in renameIeds)
            {
                foreach (SclIED scdStructIed in SclObjectFinder.ScdScl.IEDs)
                {
                    if (scdStructIed.name != SclFileManager.Instance.ProjectFile.GetOldNameOfRenamedIed(iedName))
                        continue;

                    //update name if the IED is "renamed"
                    oldAndNewNames.Add(scdStructIed, iedName);
                    break;
                }
            }

            // Renaming happens in a second pass so that changing names does not disturb the lookup
            // by old name above.
            foreach (SclIED scdStructIed in oldAndNewNames.Keys)
            {
                string oldName = scdStructIed.name;
                string newName = oldAndNewNames[scdStructIed] as string;

                if (m_pb != null)
                    InvokeIfWProgessBar(m_pb.NextStep,
                                        new object[] { MessageTable.GetText("UpdateStartup.RenameIED",
                                                                            scdStructIed.name), true });

                // Abort if thread death is on the way!
                if (WaitHandle.WaitAll(new [] { m_stop }, 100, true))
                    return false;

                //rename
                ChangeSclItemProperty rh = new ChangeSclItemProperty();
                rh.Initialize(scdStructIed,
                              newName,
                              SclNameIdNet.IEDName);

                // The rename goes through CommandManager so that it is journaled like the other
                // edits.
                retVal &= CommandManager.Instance.Execute(rh);

                // Handling Messages
                if (retVal)
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                          "Das Gerät (IED): " + oldName + " wurde in: " + scdStructIed.name + " umbenannt",
                                          "UpdateStartup.RenameIedsInSCD");
                else
                {
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                        "Das Gerät (IED): " + oldName + " konnte nicht in: " + newName + " umbenannt werden.",
                        "UpdateStartup.RenameIedsInSCD");
                    return retVal;
                }
            }

            return true;
        }

        /// <summary>
        /// Import IEDs into SCD
        /// </summary>
        /// <param name="newIeds"></param> File names of IEDs
        /// <param name="importUpdated"></param> True if ieds are imported as update;
        /// if true ICD files and data set association files are deleted.
        /// <returns></returns>
        private bool ImportIEDsIntoSCD(StringCollection newIeds, bool importUpdated)
        {
            // A null list counts as failure. An empty list goes straight to the control-block
            // arrest.
            if (newIeds == null)
                return false;

            foreach (String iedName in newIeds)
            {
                foreach (IedInfo iedinfo in SclFileManager.Instance.ProjectFile.AllIedInfos )
                {
                    // search for entered ied name
                    if (iedinfo.Name != iedName) continue;

                    // Import                   

                    string msg2Disp = String.Empty;
                    if (importUpdated)
                        msg2Disp = MessageTable.GetText("UpdateStartup.UpdateIed", iedName);
                    else
                        msg2Disp = MessageTable.GetText("UpdateStartup.ImportIed", iedName);

                    //progress bar
                    if (m_pb != null)
                        InvokeIfWProgessBar(m_pb.NextStep,
                                            new object[] { msg2Disp , true });
                   

                    // Abort if thread death is on the way!
                    if (WaitHandle.WaitAll(new [] { m_stop }, 100, true))
                        return false;

                    ImportIcd importIcd = new ImportIcd();
                    //true parameter: delete after import (only updated ieds)
                    importIcd.Initialize(iedinfo.Path, iedinfo.Name, 
                                         SclFileManager.Instance.ProjectFile.ConnectNewIEDs, false, 
                                         importUpdated);
                    bool success = CommandManager.Instance.Execute(importIcd);

                    // The ICD was imported under its new name. Setting the section back to the old
                    // name lets RenameIEDsInSCD, which runs later, find it by the old name and
                    // rename it with a command.
                    if( SclFileManager.Instance.ProjectFile.RenamedIedNames.Contains(iedName) )
                    {
                        String oldName = 
                            SclFileManager.Instance.ProjectFile.GetOldNameOfRenamedIed(iedName);
                        if (importIcd.NewIEDSection != null)
                            importIcd.NewIEDSection.name = oldName;
                    }

                    // Handling Messages
                    if (!success)
                    {
                        m_errormsgs += MessageTable.GetText("UpdateStartup.IcdImportFailed", iedName);
                        m_errormsgs += importIcd.ErrorMessage;
                        m_errormsgs += SclFileManager.Instance.ErrorMessage;
                        SclFileManager.Instance.ErrorMessage = String.Empty;

                        if (importIcd.IEDNameNotUnique )
                        {
                            // The error text accumulated for this import is dropped. Execute shows
                            // the IED name in its place.
                            m_errormsgs = String.Empty;
                            m_NotUniqueIEDName = iedName;
                            m_IEDNameNotUnique = true;
                        }

                        // retry defined by command error message : if another file is required, no retry
                        m_retryButton    = !importIcd.NewFileRequired;
                        m_couldReadICDs = false;
                        m_success        = false;

                        // The first failed import stops the loop, and the control-block arrest for
                        // the whole list is skipped.
                        return success;
                    }
                }
            }

            // This runs only after all names in the list were imported. It affects only IEDs whose
            // names are in this list.
            return ArrestPredefinedControlBlocks(newIeds);
        }

        /// <summary>
        /// Updates Applications if previous versions are opened
        /// </summary>
        private void DoInitialRepair()
        {
            foreach (ApplicationBase application in ApplicationBase.GetApplications())
            {
                // Only primary and Siemens GOOSE applications have their allocations checked.
                if (application.AppType != ApplicationType.SiemensDataSetApplication &&
                    application.AppType != ApplicationType.GooseSiemensApplication)
                    continue;

                // The allocations are copied because the clear step may change the original
                // collection.
                ArrayList allocations =
                    new ArrayList(application.Allocations);

                //remove invalid allocations
                foreach (Allocation allocation in allocations)
                    allocation.CheckSiprotec4IntAddrAndClearIfInvalid();
            }

            AllocTools.RemoveInvalidExtRefPrivates();
        }
        #endregion

        #region next gen autoadd

        /// <summary>
        /// Connect ieds if a new station was created
        /// </summary>
        private void AutoAddressIfNewStation()
        {
            // Auto addressing runs only when the project asks to connect new IEDs.
            if (!SclFileManager.Instance.ProjectFile.ConnectNewIEDs)
                return;

            if (SclObjectFinder.ScdScl == null ||
                SclObjectFinder.ScdScl.Communication == null ||
                SclObjectFinder.ScdScl.Communication.SubNetworkCount != 1)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "Auto-Addressvergabe wurde nicht ausgeführt, da die Daten bei der Erstellung" +
                                      "einer neuen Station nicht richtig initialisiert wurden.",
                                      "UpdateStartup.AutoAddress");
                return;
            }
            // Abort if thread death is on the way!
            if (WaitHandle.WaitAll(new [] { m_stop }, 100, true))
                return;

            // The start address from the preset is stored as a private on the subnetwork before
            // DoAutoAddress runs.
            string startAddress = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.AutoAddressStartAddress;

            ChangeNetworkPrivates cmdNetDefaultPrivate = new ChangeNetworkPrivates();
            if (
                !cmdNetDefaultPrivate.Initialize(SclObjectFinder.ScdScl.Communication.SubNetworks[0],
                                                 startAddress,
                                                 "Siemens-Start-Address")
                )
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "Auto-Addressvergabe konnte nicht initialisiert werden.",
                                      "UpdateStartup.AutoAddress");
            }
            else if (!CommandManager.Instance.Execute(cmdNetDefaultPrivate))
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "Auto-Addressvergabe wurde nicht ausgeführt, da die Daten bei der Erstellung" +
                                      "einer neuen Station nicht richtig initialisiert wurden.",
                                      "UpdateStartup.AutoAddress");
            else
            {
                DoAutoAddress cmdAutoAddress = new DoAutoAddress();
                cmdAutoAddress.Initialize(SclObjectFinder.ScdScl.Communication.SubNetworks[0]);
                if (!CommandManager.Instance.Execute(cmdAutoAddress))
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                          "Auto-Addressvergabe wurde nicht korrekt ausgeführt",
                                          "UpdateStartup.AutoAddress");
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Removes unaccessible predefined goose and brcb controls
        /// </summary>
        /// <param name="iedNames"></param>
        /// <returns></returns>
        private bool ArrestPredefinedControlBlocks(StringCollection iedNames)
        {
            if (iedNames == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "null reference as parameter realIED",
                                      "ArrestPredefinedControlBlocks");
                return false;
            }

            foreach (SclIED scdIED in SclObjectFinder.ScdScl.IEDs)
                if (iedNames.Contains(scdIED.name))
                    foreach (SclAccessPoint scdAccessPoint in scdIED.AccessPoints)
                    {
                        ArrayList allLns = SclObjectFinder.GetAllLNs(scdAccessPoint);

                        foreach (SclLNBase scdLn in allLns)
                        {
                            //delete gsfGrp private of report control block
                            foreach (SclPrivate scdPrivate in scdLn.Privates)
                                if (scdPrivate.type == "Siemens-ControlBlockStorage")
                                    if (scdLn.DeleteChild(scdPrivate) != SclErrorNet.NoError)
                                        PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                                              "Could not delete Private",
                                                              "ArrestPredefinedControlBlocks");

                            // get all brcb to set them barren           
                            foreach (SclReportControl scdReportControl in scdLn.ReportControls)
                                if (null == scdReportControl.RefDataSet &&
                                    null == ControlBlockWard.BrandAndArrest(scdReportControl))
                                    return false;
                        }
                    }
            return true;
        }

        /// <summary>
        /// Prepares the progress bar if available.
        /// </summary>
        private void PrepareProgressBar()
        {
            // Prepare Progress Bar if available
            if (m_pb != null)
            {
                //forecast of number of steps

                int steps = SclFileManager.Instance.ProjectFile.RenamedIedNames.Count +
                            // Rename IED Step
 
                            SclFileManager.Instance.ProjectFile.DeletedIedNames.Count +
                            //Remove deleted IED

                            2 * SclFileManager.Instance.ProjectFile.UpdatedIedNames.Count +
                            //Remove and attach updated IED

                            SclFileManager.Instance.ProjectFile.DeletedIedNames.Count +
                            //Remove deleted IED

                            SclFileManager.Instance.ProjectFile.NewIedNames.Count;
                            //Add new IED

                //restore
                if (m_restore) steps++;

                //save/restore data if ieds changed
                if (UpdateNecessary) steps += 2;

                // Worked example: 1 renamed, 2 deleted, 1 updated and 3 new IEDs, with restore and
                // update needed, gives 1+2+2+2+3 = 10, plus 1, plus 2 = 13 steps.
                m_pb.Invoke(m_pb.AddSteps, new object[] { steps });
                m_pb.Invoke(m_pb.DisableCancel, new object[] { false });
            }
            //open informational trace

            string Thread = "In Arbeitsthread";
            // A null progress bar means Run was called directly on the main thread.
            if (m_pb == null) Thread = "Im Hauptthread";

            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
                                  "Update Startup gestartet: " + Thread,
                                  "UpdateStartup.Run");
        }

        /// <summary>
        /// Executes delegate on user window if progress bar is used
        /// </summary>
        /// <param name="method">delegate method</param>
        /// <param name="args">arguments</param>
        private void InvokeIfWProgessBar(Delegate method,
                                         Object[] args)
        {
            // In main-thread mode all progress calls are skipped.
            if (m_pb == null) return;
            m_pb.Invoke(method, args);
        }

        /// <summary>
        /// Actual execution
        /// </summary>
        /// <returns></returns>
        private bool InnerExecute()
        {
            if (!RemoveWriteProtections()) return false;

            if (!ReadProjectFile()) return false;

            if (!CheckForSCDFile()) return false;

            //if project file is new, check if app has crashed before
            CheckForApplicationCrash();

            //execute the actual task
            if (m_wProgressBar)
            {
                string
                    title = MessageTable.GetTitle("UpdateStartup.ProgressBar");

                Progress_Bar pb = new Progress_Bar(title, new Object[] { this });
                //install exception handler
                pb.OnExceptionInThread += new ExceptionEventHandler(OnExceptionInThread);
                // The first step text is set before the dialog starts the worker.
                pb.NextStep(MessageTable.GetTitle("UpdateStartup.NoValidProjectFile"), false);
                DialogResult ret = pb.ShowDialog();

                switch (ret)
                {
                    case DialogResult.Abort:
                        // Abort means the worker thread threw. The stored exception is rethrown as
                        // the inner exception so that it reaches the caller of Execute.
                        if (m_exceptionInThread != null)
                            throw new Exception("Exception In Worker Thread while updating", m_exceptionInThread);
                        else
                            throw new Exception("Exception in Worker Thread wihlie updating, reason unknown");
                      
                    case DialogResult.Cancel:
                        // A user cancel returns false, and Execute shows the retry dialog with
                        // this text.
                        m_errormsgs = MessageTable.GetText("UpdateStartup.UserCancel");
                        return false;
                }
            }
            else
                Run(null, null);

            // The recovery failure is reported only after the update. A failed restore does not
            // stop loading the SCD.
            if (m_messageBoxRecoveryFailed)
            {
                MessageBox.Show("UpdateStartup.RecoveryFailed",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            //aside from correcting appid on successful update project, it may be needed to do so on existing project, which is updated
            //due to previous initial error....(update project on first update is changed)
            if (m_success)
            {
                // This runs on the calling thread after the progress dialog has closed, so the
                // message boxes here are not shown from the worker.
                CorrectAppIds();

                // this event is typically fired during normal commands. This is a manual fire in case the station doesnt change.
                // it cannot be determined if there was a change, so inform others in any case.
                SclFileManager.Instance.RaiseScdRootChanged();
            }

            return m_success;
        }

        private void CorrectApplicationGSEPrivates()
        {
            if (SclObjectFinder.ScdScl == null ||
                SclObjectFinder.ScdScl.Communication == null ||
                SclObjectFinder.ScdScl.Communication.SubNetworks == null) return;

            foreach (SclSubNetwork scdSubNetwork in SclObjectFinder.ScdScl.Communication.SubNetworks)
            {
                foreach (SclConnectedAP scdConnAP in scdSubNetwork.ConnectedAPs)
                {
                    foreach (SclPrivate scdPrivate in scdConnAP.Privates)
                    {
                        // The private is parsed into 4 fields. If field 2 (the control block) is
                        // empty, a GSE whose cbName equals field 1 supplies the new content {field
                        // 0, ldInst, cbName}.
                        if (scdPrivate.type != "Siemens-Application-GSEControl") continue;
                        //parse private
                        string[] privElements =
                            PrivateTools.Parse(scdPrivate, 4);
                        //CB in private is present -> continue
                        if (privElements[2] != null && privElements[2].Length > 0) continue;
                        //find gse control of private
                        foreach (SclGSE scdGSE in scdConnAP.GSEs)
                            if (scdGSE.cbName == privElements[1])
                            {
                                //compose new content text, including GSE ld and GSE CB

                                String[] newContentsElements =
                                    new String[]
                                        {
                                            privElements[0],
                                            scdGSE.ldInst,
                                            scdGSE.cbName
                                        };
                                //compose it
                                String privContent =
                                    PrivateTools.ComposeContent(newContentsElements);

                                //change content
                            
                                scdPrivate.Content = privContent;
                              
                            }
                    }
                }
            } //end of foreach
        }

        private void CorrectAppIds()
        {
            // The correction is skipped once the SCD carries the app-id-corrected flag.
            if (SclObjectFinder.HasAppIdCorrectedFlag(false))
                return;

            AdaptAppIds repairCmd = new AdaptAppIds();
            if (!repairCmd.Initialize())
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "AppId Correction could not initialized", "");
            //that is, we need to check for other types of devices,
            //they might have outgoing goose connections, too
            else if (repairCmd.GOOSEDevicesMustBeUpdated)
            {
                //again, perform a messagebox
                if (DialogResult.Yes ==
                    MessageBox.Show
                        ("AppIdAdaption3rdPartyDevices",
                         MessageBoxButtons.YesNoCancel,
                         MessageBoxIcon.Warning,
                         DefaultButton.Button1))
                {
                    //if the user wants to update the appid, the command is executed
                    CommandManager.Instance.Execute(repairCmd);
                }
            }
            else if (CommandManager.Instance.Execute(repairCmd) &&
                     repairCmd.NumberOfAppIdsToBeChanged > 0)
            {
                //this is the 99.(something)% case... inform the user if appids are changed.
                SharedReporterPage.BeginSection(MessageTable.GetText("AppIdCorrection.BeginSection"));
                // The number of changed app ids is inserted into the report text.
                SharedReporterPage.AddMessage(
                    MessageTable.GetText("AppIdCorrection.Content",
                                         repairCmd.NumberOfAppIdsToBeChanged),
                    0,
                    FenbeliaMessageType.FENBELIA_SIMPLE_MESSAGE);
                SharedReporterPage.EndSection(MessageTable.GetText("AppIdCorrection.EndSection"),
                                              FenbeliaMessageType.FENBELIA_SIMPLE_MESSAGE);
            }
        }

        /// <summary>
        /// Removes write protections. May inform user about problem.
        /// </summary>
        private bool RemoveWriteProtections()
        {
            // Without a path, nothing can be read. Execute then shows the generic error.
            if (ProjectFilePath == null)
                return false;

            //Project file
            if (!SclFileManager.Instance.RemoveWriteProtectionWithMessageBox(ProjectFilePath))
            {
                m_errormsgs = SclFileManager.Instance.ErrorMessage;
                return false;
            }

            //Backup file
            if (!SclFileManager.Instance.RemoveWriteProtectionWithMessageBox(ProjectFilePath + ".kpb"))
            {
                m_errormsgs = SclFileManager.Instance.ErrorMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks for SCD file. Returns false on failure.
        /// </summary>
        private bool CheckForSCDFile()
        {
            // A new SCD needs no existing file.
            if (SclFileManager.Instance.ProjectFile.NewScdFile)
                return true;

            if (SclFileManager.Instance.ProjectFile.ScdExists)
                return true;

            DialogResult ret =
                MessageBox.Show("UpdateStartup.SCDNotFound",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Error,
                                DefaultButton.Button2);

            if (ret != DialogResult.OK)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                      "Die SCD-Datei wurde nicht gefunden, obwohl die Station bereits" +
                                      "geöffnet war, der Benutzer wurde gefragt und wollte keine neue Datei erstellen," +
                                      "der Systemkonfigurator wird beendet",
                                      "UpdateStartup.Execute");
                // Declining to create a new SCD ends the application here.
                Application.Exit();
                return false;
            }
            else
            {
                // Marking the SCD as new makes LoadProjectFileAndInitScd create it instead of
                // reading it.
                SclFileManager.Instance.ProjectFile.NewScdFile = true;
                // wenn man hier nicht die Projektdatei löscht und eine neue anlegt, kommt es zu Fehlermeldungen, da die Projektdatei alle AppIDs
                // beinhaltet und dieselbe später wieder lädt - und damit stets sämtliche AppIds be/entlädt.

                // Projektdatei löschen und neue anlegen
                SclFileManager.Instance.ProjectFile.DeletePreviousProjectfile();

                // hat den Nachteil dass man den Fehlercheck wiederholt:
                ReadProjectFile();
                return true;
            }
        }

        /// <summary>
        /// Reads the project file.
        /// </summary>
        private bool ReadProjectFile()
        {
            if (!SclFileManager.Instance.ProjectFile.AnalyzeProjectFile(ProjectFilePath))
            {
                // The user-facing text from the analysis is shown in the retry dialog.
                m_errormsgs = SclFileManager.Instance.ProjectFile.UserRelevantErrorMessage;
                return false;
            }

            if (!ProjectFileManager.Instance.IsValid)
            {
                m_errormsgs = MessageTable.GetText("UpdateStartup.NoValidProjectFile");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks for application crash.
        /// </summary>
        private void CheckForApplicationCrash()
        {
            // Restore necessary ?
            if (SclFileManager.Instance.ProjectFile.GracefullyShutdownFlag) return;

            // yes
            string filename = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
            filename += ".kpc";
            // The .kpc file is the command journal and .kpc.kpd is the last saved data state.
            // Without a journal, only the data state is loaded, without asking.
            if (!CommandManager.Instance.SerializationFileExists(filename))
            {
                filename = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
                filename += ".kpc.kpd";
                // Restore from last state only if backup exists (for old project files)
                if (CommandManager.Instance.SerializationFileExists(filename))
                {
                    m_restore = true;
                    m_loadOnlyDataStateDuringRestore = true;
                }
            }
            else
            {
                DialogResult ret =
                    MessageBox.Show("UpdateStartup.NotGracefullyShutdown"
                                    , MessageBoxButtons.YesNo
                                    , MessageBoxIcon.Error
                                    , DefaultButton.Button2);
                // Yes replays the journal. No still falls back to the saved data state if it
                // exists.
                if (ret == DialogResult.Yes) m_restore = true;
                else
                {
                    //but load previous state if available
                    filename = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
                    filename += ".kpc.kpd";
                    // Restore from last state only if backup exists (for old project files)
                    if (CommandManager.Instance.SerializationFileExists(filename))
                    {
                        m_restore = true;
                        m_loadOnlyDataStateDuringRestore = true;
                    }
                }
            }
        }

        /// <summary>
        /// Does final initialization inside the thread.
        /// </summary>
        private void DoFinalInitializationInsideThread()
        {
            // Finish Step
            if (m_pb != null)
            {
                // The delegates are called directly on this thread, not through m_pb.Invoke as
                // elsewhere.
                m_pb.AddSteps.Invoke(1);
                m_pb.NextStep.Invoke(MessageTable.GetText("UpdateStartup.PrepareData"), true);
            }

            // fill in attributes like appid/gocbref which were not existing in older versions
            DoInitialRepair();

            // create a backup, bain exists always the recently loaded project file
            SclFileManager.Instance.ProjectFile.BackupProjectfile();

            // The startup edits are cleared from the stacks before journaling starts. They are
            // already in the saved SCD, and replaying them after a crash is not wanted.
            CommandManager.Instance.ClearCurrentStacks();
            // Since this is a loaded file Complete() might be not yet executed
            SclObjectFinder.ScdScl.Complete();

            // Start serializing for crash recoveries
            string filename;
            filename = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
            filename += ".kpc";
            // From here on every command is written to <station path>.kpc for crash recovery.
            CommandManager.Instance.StartSerializing(SclFileManager.Instance, filename);

            // set application state to not gracefully shuted down
            SclFileManager.Instance.ProjectFile.GracefullyShutdownFlag = false;
            SclFileManager.Instance.ProjectFile.SaveProjectfile();
        }

        #endregion

    }
}
