/*
 * Runs the main window's menu and toolbar actions and hosts its three docked sub forms (Netzwerk,
 * Rangierung, Topologie), switching between them by merging each form's menus and toolbar items
 * into the frame's bars. Load creates the sub forms and links them to the view bar items through
 * their Tag values. On_ChangeView_Click then reads those Tags to hide the old form and show the
 * new one. Activation opens the project named on the command line. Closing collapses trees, runs
 * the checks, saves and closes the project. GetContext and RestoreContext carry the active view as
 * a short string tag.
 */
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;
using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;
using SclToolkit = Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Helpers = Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Conf
{
    public partial class MainFrame : System.Windows.Forms.Form, IProvideContext
    {
        #region Event Handler

        /// <summary>
        /// The IED to export comes from one of two places. The dedicated export bar item asks for
        /// it in a ContainerSelector dialog. Any other BarItem must carry a CutCopyElements in its
        /// Tag, and the IED is the parent of the connected access point in its first node. Any
        /// failure on either path leaves theIED null, and the method stops after the trace below.
        /// </summary>
        public void On_barItem_Station_Export_IEC61850Device_Click(object sender, System.EventArgs e)
        {
            SclIED theIED = null;
            // The sender is compared by reference, so only the export item itself opens the
            // selector; every other BarItem is handled through its Tag.
            if (sender == this.m_barItem_Station_Export_IEC61850Device)
            {
                ContainerSelector selectContainerDlg = new ContainerSelector();
                selectContainerDlg.Function = ContainerSelectorType.DeviceExport;
                selectContainerDlg.HelpProviderNamespace = this.m_HelpProvider.HelpNamespace;
                // Cancelling the selector ends the export without a message.
                if (DialogResult.OK != selectContainerDlg.ShowDialog(this))
                {
                    return;
                }
                theIED = selectContainerDlg.Value as SclIED;
            }
            else if (sender is BarItem)
            {
                CutCopyElements clipBin = ((BarItem)sender).Tag as CutCopyElements;
                if (clipBin == null || clipBin.NewNodes == null || clipBin.NewNodes.Length < 1)
                {
                    // 'NewNodes' can ALWAYS only be a single element
                    return;
                }
                PTD.Controls.TreeListViewNode theNode = clipBin.NewNodes[0];
                if (theNode == null)
                {
                    return;
                }
                SclConnectedAP connectedAP = theNode.Tag as SclConnectedAP;
                if (connectedAP == null)
                {
                    return;
                }
                // The connected access point only points at its access point, so the owning IED is
                // found by walking up from RefAccessPoint.
                theIED = SclToolkit.IEDTools.GetParentIed(connectedAP.RefAccessPoint);
            }

            if (theIED == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not find IED internally, check code. Command execution for CID export was not initiated");
                return;
            }
            // The suggested file name is the IED name plus ".cid", for example "Bay1.cid" for an
            // IED named "Bay1".
            m_saveFileDialog_Export_Device.FileName = (theIED.name + ".cid");


            // The filter string is chosen per export. When the project requires swapping
            // alternative texts, the dialog gets a filter with an extra entry that the FilterIndex
            // test below relies on.
            bool SetSwapSipText = ((SclToolkit.AlternativeDescHelpers.IsSipTextExportSwapRequired(SclToolkit.SclObjectFinder.ScdScl)));
            if (SetSwapSipText)
            {
                m_saveFileDialog_Export_Device.Filter = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("FileFilterCID_AltIntl");
            }
            else
            {
                m_saveFileDialog_Export_Device.Filter = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("FileFilterCID");
            }


            if (DialogResult.OK == m_saveFileDialog_Export_Device.ShowDialog(this))
            {


                // FilterIndex is 1-based, so the swap is requested only when the user picks the
                // second filter entry. With the plain filter, that index is only reached if that
                // filter itself has a second entry.
                bool SwapSipText = (m_saveFileDialog_Export_Device.FilterIndex == 2);
                SclFile theSclFile = SclToolkit.CIDExtractor.CreateCID(theIED, SwapSipText);
                if (theSclFile == null)
                {
                    MessageBox.Show("MainFrame.ErrorCreateCID", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, theIED.name);
                    return;
                }

                // The extracted file is saved to the chosen path. The third argument is passed as
                // true. A false return is reported with both the IED name and the path.
                if (!SclFileManager.Instance.SaveAnyScl(m_saveFileDialog_Export_Device.FileName, theSclFile, true))
                {
                    MessageBox.Show("MainFrame.ErrorSaveCID", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, theIED.name, m_saveFileDialog_Export_Device.FileName);
                    return;
                }

                MessageBox.Show("MainFrame.SuccessSaveCID", MessageBoxButtons.OK, MessageBoxIcon.Information, DefaultButton.Button1, theIED.name);
            }
        }

        /// <summary>
        /// Replaces the project's substation section with the one in a chosen SCD file. The failure
        /// message is shown when the file cannot be loaded or the replacement fails. Cancelling the
        /// dialog shows nothing.
        /// </summary>
        private void On_barItem_Station_Import_SubstationSection_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlgOpenScd = new System.Windows.Forms.OpenFileDialog();
            if (dlgOpenScd == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "On_BarItem_AddSubstStation_Click OpenFileDialog ist null!");
                MessageBox.Show("Network.AddSubstationSectionErr", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Set filter options and filter index.
            dlgOpenScd.InitialDirectory = @"c:\";
            dlgOpenScd.Filter = @"scd files (*.scd)|*.scd";
            dlgOpenScd.RestoreDirectory = true;

            bool SubstationSectionImported = false;
            if (dlgOpenScd.ShowDialog() == DialogResult.OK)
            {
                SclFile sclFile = SclFileManager.Instance.LoadScl(dlgOpenScd.FileName, true, true);
                if (sclFile != null)
                {
                    // Only the first SCL root (instance index 0) of the loaded file is used; a
                    // null root makes SaveSubstationSectionInFile return false.
                    SclSCL scdSubstRoot = sclFile.get_ChildByInstanceIndex(SclClassIdNet.SCLSCL, 0) as SclSCL;
                    if (SaveSubstationSectionInFile(scdSubstRoot))
                    {
                        SubstationSectionImported = true;
                        MessageBox.Show("Network.AddSubstationSection", MessageBoxButtons.OK);
                    }

                    // The loaded file is disposed on both success and failure, once its
                    // substations have been handed to the replace command.
                    sclFile.Dispose();
                }

                if (!SubstationSectionImported)
                {
                    MessageBox.Show("Network.AddSubstationSectionErr", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Refreshes the Undo and Redo bar items from the command stacks. Each item is enabled only
        /// when GetText finds a name for the top stack entry. Load calls this with null arguments
        /// to set the initial state.
        /// </summary>
        private void On_CM_StackContentChanged(object sender, StackEventArgs eargs)
        {
            string text;
            string tooltip;


            // Undo
            m_barItem_Edit_Undo.Enabled = this.GetText("m_barItem_Edit_Undo", out text, out tooltip);
            m_barItem_Edit_Undo.Text = text;
            m_barItem_Edit_Undo.Tooltip = tooltip;

            m_barItem_Edit_Redo.Enabled = this.GetText("m_barItem_Edit_Redo", out text, out tooltip);
            m_barItem_Edit_Redo.Text = text;
            m_barItem_Edit_Redo.Tooltip = tooltip;
        }

        /// <summary>
        /// Builds a bar item's caption and tooltip. It starts from the "&lt;button&gt;.Text" and
        /// "&lt;button&gt;.Tooltip" resources of MainFrame, then appends the display name that
        /// MessageTable gives for the top of the undo or redo stack. Example: text "&amp;Undo" and
        /// name "Delete" give text "&amp;Undo: Delete" and tooltip "Undo: Delete". A null or empty
        /// name returns false and leaves the plain resource strings in the out parameters. Any
        /// other button name always yields false.
        /// </summary>
        private bool GetText(string button, out string text, out string tooltip)
        {

            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrame));
            string name = string.Empty;
            text = resources.GetString(button + ".Text");
            tooltip = resources.GetString(button + ".Tooltip");
            switch (button)
            {
                case "m_barItem_Edit_Undo":
                    name = MessageTable.GetText(CommandManager.Instance.PeekUndoStack());
                    break;
                case "m_barItem_Edit_Redo":
                    name = MessageTable.GetText(CommandManager.Instance.PeekRedoStack());
                    break;
            }


            if (name == null || name != null && name.Length == 0) return false;

            text = text + ": " + name;
            // The tooltip is the new caption with its '&' mnemonic markers removed, so it displays
            // as plain text.
            tooltip = text.Replace("&", "");
            return true;
        }

        /// <summary>
        /// Starts recording commands to a file after a warning that defaults to No.
        /// </summary>
        private void On_barItem_Record_Start_Click(object sender, EventArgs e)
        {
            if (Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("MainFrame.RecordStartWarning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Button2) ==
                DialogResult.Yes)
            {
                if (this.m_saveFileDialog_Record.ShowDialog(this) == DialogResult.OK)
                {
                    // The handler is attached before StartSerializing so that it sees the state
                    // change the start produces. This keeps the Start, Play and Stop items in step
                    // with the recording. On_CM_SerializationStateChanged detaches it again when
                    // serializing ends.
                    CommandManager.Instance.SerializationStateChanged += On_CM_SerializationStateChanged;
                    CommandManager.Instance.StartSerializing(SclFileManager.Instance, m_saveFileDialog_Record.FileName);
                }
            }
        }

        /// <summary>
        /// Replays a recorded command file after a warning that defaults to No. It does not
        /// subscribe to the serialization state, so the record buttons are not toggled by playback.
        /// </summary>
        private void On_barItem_Record_Play_Click(object sender, EventArgs e)
        {
            if (Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("MainFrame.RecordPlayWarning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Button2) ==
                DialogResult.Yes)
            {
                if (this.m_openFileDialog_Record.ShowDialog(this) == DialogResult.OK)
                {
                    CommandManager.Instance.DeserializeAndExecuteCommandQueue(SclFileManager.Instance, m_openFileDialog_Record.FileName);
                }
            }
        }

        private void On_barItem_Record_Stop_Click(object sender, EventArgs e)
        {
            Siemens.PTD.CommandHandling.CommandManager.Instance.StopSerializing();
        }

        /// <summary>
        /// Enables Stop only while serializing, and enables Play and Start only when it is not.
        /// </summary>
        private void On_CM_SerializationStateChanged(object sender, SerializationStateChangedArgs e)
        {
            m_barItem_Record_Stop.Enabled = e.Serializing;
            m_barItem_Record_Play.Enabled = !e.Serializing;
            m_barItem_Record_Start.Enabled = !e.Serializing;
            // The recording ends here; the crash journal that runs outside one is not followed.
            if (!e.Serializing)
                CommandManager.Instance.SerializationStateChanged -= On_CM_SerializationStateChanged;
        }
        #endregion Event Handler

        #region 'Controlling' Forms

        /// <summary>
        /// Sets up the frame once. It makes the help namespace absolute under the startup folder
        /// and creates the three sub forms as non-top-level children filling m_Panel_Subforms, each
        /// sharing that help namespace.
        /// </summary>
        private void On_MainFrame_Load(object sender, EventArgs e)
        {
            string locat = System.Windows.Forms.Application.StartupPath + @"\" + this.m_HelpProvider.HelpNamespace;
            this.m_HelpProvider.HelpNamespace = locat;
            string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Hilfe-Namespace wird gesetzt auf '{0}'", new object[] { locat });
            PTD.Trace.WriteLine(message);
            // Create sub forms here
            this.m_Netzwerk = new Netzwerk();
            this.m_Netzwerk.TopLevel = false;
            this.m_Netzwerk.Dock = DockStyle.Fill;
            this.m_Netzwerk.SetupHelpProvider(this.m_HelpProvider.HelpNamespace);

            this.m_Rangierung = new Rangierung();
            this.m_Rangierung.TopLevel = false;
            this.m_Rangierung.Dock = DockStyle.Fill;
            this.m_Rangierung.SetupHelpProvider(this.m_HelpProvider.HelpNamespace);

            this.m_Topologie = new Topologie();
            this.m_Topologie.TopLevel = false;
            this.m_Topologie.Dock = DockStyle.Fill;
            this.m_Topologie.SetupHelpProvider(this.m_HelpProvider.HelpNamespace);

            // Add form to panel
            this.m_Panel_Subforms.Controls.Add(m_Netzwerk);
            this.m_Panel_Subforms.Controls.Add(m_Rangierung);
            this.m_Panel_Subforms.Controls.Add(m_Topologie);

            // Each form is shown and then hidden at once, which makes it create its window while
            // leaving it invisible. On_ChangeView_Click only needs to call Show later.
            this.m_Netzwerk.Show();
            this.m_Netzwerk.Hide();

            this.m_Rangierung.Show();
            this.m_Rangierung.Hide();

            this.m_Topologie.Show();
            this.m_Topologie.Hide();

            // Menu <-> Forms connecting
            this.m_barItem_View_Netzwerk.Tag = m_Netzwerk;
            this.m_barItem_View_Rangierung.Tag = m_Rangierung;
            this.m_barItem_View_Topologie.Tag = m_Topologie;

            this.m_barItem_View_Netzwerk_Menu.Tag = m_Netzwerk;
            this.m_barItem_View_Rangierung_Menu.Tag = m_Rangierung;
            this.m_barItem_View_Topologie_Menu.Tag = m_Topologie;

            // The sub forms start disabled; nothing in this method enables them.
            this.m_Netzwerk.Enabled = false;
            this.m_Rangierung.Enabled = false;
            this.m_Topologie.Enabled = false;

            // States
            this.On_CM_StackContentChanged(null, null);

            // Register at SessionManager - we just handle main-frame specific stuff here ...
            SessionManager.Instance.RequestProjectSessionData += new SessionManager.RequestSessionDataEventHandler(On_RequestProjSessionData);
            SessionManager.Instance.RestoreProjectSessionData += new SessionManager.RestoreSessionDataEventHandler(On_RestoreProjSessionData);
            SessionManager.Instance.RequestUserSessionData += new SessionManager.RequestSessionDataEventHandler(On_RequestUsrSessionDataMsgBox);
            SessionManager.Instance.RestoreUserSessionData += new SessionManager.RestoreSessionDataEventHandler(On_RestoreUsrSessionDataMsgBox);


        }

        /// <summary>
        /// Opens a scl project and shows the network view
        /// </summary>
        private void On_MainFrame_Activated(object sender, EventArgs e)
        {
            // A null Tag marks the first activation. The work below runs once, and Tag is set to
            // true before the project is opened so later activations skip it.
            if (this.Tag == null)
            {
                // first time activation of this Mainframe
                if (m_CmdArg_Win32EventName_EnterControlStructure.Length != 0)
                {
                    // A non-empty event name from the command line is signalled to tell the
                    // calling process that the frame has entered its control structure.
                    Helpers.Win32Event.TrySignalNamedWin32Event(m_CmdArg_Win32EventName_EnterControlStructure);
                }
                // The network view is selected before any project is opened, so a view is active
                // even without a file argument.
                this.On_ChangeView_Click(this.m_barItem_View_Netzwerk, null);

                Tag = true;

                // Open the SCT project if a filename is provided
                if (m_CmdArgFileName != null && m_CmdArgFileName.Length != 0)
                {
                    OpenProject(m_CmdArgFileName);
                }
            }
        }


        /// <summary>
        /// Closing with a valid project runs a fixed sequence: collapse the trees, check and offer
        /// to repair multicast settings, run the SclExpert check, save, save the session memory and
        /// close the project. The close is cancelled if a collapse fails or if the user declines to
        /// close despite errors. Without a valid project, only the hide and the leave signal at the
        /// end run.
        /// </summary>
        private void On_MainFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SclFileManager.Instance.ProjectFile.IsValid)
            {
                // Collapse groups before leaving
                if (CollapseAllSCLTreeNodesEvent != null)
                {
                    System.Windows.Forms.Form[] userInterfaces = {m_Netzwerk, m_Rangierung, m_Topologie};

                    foreach (System.Windows.Forms.Form iterator in userInterfaces)
                    {
                        // The collapse event is raised for each sub form in turn. The first one
                        // that returns false cancels the close, and the forms after it are not
                        // collapsed.
                        if (!CollapseAllSCLTreeNodesEvent((iterator)))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // ------------------------------------------------------------------
                // Check for multicasting problems and possibly offer a repair
                Cursor prevCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                MulticastCheck mc = new MulticastCheck();
                mc.Initialize();
                // The repair question appears only when the check fails and a repair is possible.
                // FinishUp runs in that case whether or not the user repairs.
                if (!mc.Check() && mc.CanRepair)
                {
                    if (DialogResult.Yes == Siemens.Fenbelia.IEC61850Msg.MessageBox.Show(mc.RepairQuestionRessourceKey, mc.RepairQuestionMessageBoxButtons, mc.RepairQuestionMessageBoxIcon))
                    {
                        mc.Repair();
                    }
                    mc.FinishUp();
                }
                // The previous cursor is restored before SclExpert runs, since SclExpert takes
                // this form as its owner.
                Cursor.Current = prevCursor;

                // -----------------------------------------------------------------
                SclExpert expert = new SclExpert();
                bool noErrorPresent = expert.Execute(this);

                if (noErrorPresent == false)
                {
                    // Answering No keeps the window open. Answering Yes continues closing and
                    // saving even with errors present.
                    if (DialogResult.No == MessageBox.Show("SclExpert.BoxClose", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // The update hint is suppressed in auto-update mode, where no user is expected to
                // read it.
                if (SclExpert.DoesAnySip4DeviceNeedUpdate() && !m_CmdArgAutoUpdate)
                {
                    MessageBox.Show("SipUpdate", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                SubstationSectionImportTools.CheckSubstationSection();

                // save file on close
                ThreadedSclSaver saver = new ThreadedSclSaver();
                // The project is written back to its own station path before the session memory is
                // saved and SclFileManager is closed.
                saver.Execute(SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path, this, true);

                // save the user and project specific session memory
                if (!m_CmdArgAutoUpdate)
                {
                    SessionManager.Instance.SaveSessionMemory();
                }

                SclFileManager.Instance.Close();
            }

            // hide MainFrame & close ideally caning app
            this.Hide();

            // Mirrors the enter signal in On_MainFrame_Activated: a non-empty leave event name
            // from the command line is signalled after the frame is hidden.
            if (m_CmdArg_Win32EventName_LeaveControlStructure.Length != 0)
            {
                Helpers.Win32Event.TrySignalNamedWin32Event(m_CmdArg_Win32EventName_LeaveControlStructure);
            }

            // Do not close down the application: the parent setup program or installshield will kill it when it's not used anymore
            // if you need to check whether IEC61850 config is the parent process, use tash manager and check the 'process tree' --> 'dependencies' 
        }

        /// <summary>
        /// '(De-)Activate subforms
        /// </summary>
        private void On_ChangeView_Click(object sender, System.EventArgs e)
        {

            // Only BarItem senders whose Tag holds a Form can switch the view; anything else
            // returns without changes.
            BarItem bItem = sender as BarItem;
            if (bItem == null) return;

            // Both Topologie IDs return here, so the Topologie cases in the switch below are not
            // reached from this method.
            if (bItem.ID == "ToolbarTopologie" || bItem.ID == "MenuAnsichtTopologie")
            {
                // Topologie ist nicht verfügbar
                return;
            }

            // The current forms are read from the toolbar items' Tags that Load set. The two
            // string and ParentBarItem arrays are matched by index, which ShowMenus relies on.
            Form[] oldForms = { m_barItem_View_Netzwerk.Tag as Form, m_barItem_View_Rangierung.Tag as Form, m_barItem_View_Topologie.Tag as Form };
            string[] allMenus = { "Station", "Edit", "View", "Insert", "Window", "Help" };
            ParentBarItem[] allParents = { m_parentBarItem_Station, m_parentBarItem_Edit, m_parentBarItem_View, m_parentBarItem_Insert, m_parentBarItem_Window, m_parentBarItem_Help };

            // switch - deactivate and hide current form before

            Form newForm = bItem.Tag as Form;
            if (newForm == null) return;


            // Check if other dialog active
            foreach (Form oldForm in oldForms)
            {
                if (oldForm != null && oldForm.Visible)
                {
                    // Forms are compared by type name, so clicking the item of the visible view
                    // returns before any menu or checkmark changes.
                    if ((oldForm.GetType().Name) == newForm.GetType().Name)
                    {
                        // 'same' form: i.e. already visible, no need to switch.
                        return;
                    }
                    else
                    {   // OtherForm is visible; switch to 'newForm'
                        // When a project is loaded and the collapse event is wired, a false result
                        // from collapsing the old form aborts the switch and leaves the old form
                        // visible.
                        if (null != SclToolkit.SclObjectFinder.ScdScl && null != CollapseAllSCLTreeNodesEvent)
                        {
                            if (false == CollapseAllSCLTreeNodesEvent(oldForm))
                                return;
                        }

                        //deactivate utility menu
                        ShowMenus((IMergeMenu)oldForm, allParents, allMenus, false);
                        // The old form's merged menus and toolbar items are removed before it is
                        // hidden. Only one form is expected to be visible, so the loop stops after
                        // the first.
                        ShowToolbar((IMergeMenu)oldForm, false);

                        oldForm.Hide();
                        break;
                    }
                }
            }

            // All six view checkmarks are cleared, and only the pair for the new form is set again
            // below. GetContext reads these marks.
            this.m_barItem_View_Netzwerk.Checked = false;
            this.m_barItem_View_Rangierung.Checked = false;
            this.m_barItem_View_Topologie.Checked = false;
            this.m_barItem_View_Netzwerk_Menu.Checked = false;
            this.m_barItem_View_Rangierung_Menu.Checked = false;
            this.m_barItem_View_Topologie_Menu.Checked = false;

            this.enableHelpProviderOfActiveForm(false);

            // activate clicked form
            switch (bItem.ID)
            {
                case "ToolbarNetzwerk":
                case "MenuAnsichtNetzwerk":
                    {
                        Form form = (Form)m_barItem_View_Netzwerk.Tag;
                        form.Show();
                        m_barItem_View_Netzwerk.Checked = true;
                        m_barItem_View_Netzwerk_Menu.Checked = true;
                        //activate utility menu
                        ShowMenus((IMergeMenu)m_barItem_View_Netzwerk.Tag, allParents, allMenus, true);
                        ShowToolbar((IMergeMenu)m_barItem_View_Netzwerk.Tag, true);
                        break;
                    }
                case "ToolbarRangierung":
                case "MenuAnsichtRangierung":
                    {
                        Form form = (Form)m_barItem_View_Rangierung.Tag;
                        form.Show();
                        m_barItem_View_Rangierung.Checked = true;
                        m_barItem_View_Rangierung_Menu.Checked = true;
                        //activate utility menu
                        ShowMenus((IMergeMenu)m_barItem_View_Rangierung.Tag, allParents, allMenus, true);
                        ShowToolbar((IMergeMenu)m_barItem_View_Rangierung.Tag, true);
                        break;
                    }
                case "ToolbarTopologie":
                case "MenuAnsichtTopologie":
                    {
                        Form form = (Form)m_barItem_View_Topologie.Tag;
                        form.Show();
                        m_barItem_View_Topologie.Checked = true;
                        m_barItem_View_Topologie_Menu.Checked = true;
                        //activate utility menu
                        ShowMenus((IMergeMenu)m_barItem_View_Topologie.Tag, allParents, allMenus, true);
                        ShowToolbar((IMergeMenu)m_barItem_View_Topologie.Tag, true);
                        break;
                    }
            }
            this.enableHelpProviderOfActiveForm(true);

            this.Focus();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Merges or unmerges one form's menu items into the frame's parent menus. menus[i] names
        /// the menu whose items go into parents[i], so both arrays must be of the same length and
        /// order.
        /// </summary>
        void ShowMenus(IMergeMenu menuform, ParentBarItem[] parents, string[] menus, bool show)
        {
            for (int i = 0; i < menus.Length; i++)
            {
                object[] items = menuform.GetMenu(menus[i]);
                // When the form has nothing for this menu, the parent is hidden only if it is
                // empty. Parents that still hold the frame's own items stay visible.
                if (items == null || items.Length <= 0)
                {
                    if (parents[i].Items.Count <= 0) parents[i].Visible = false;
                    continue;
                }
                parents[i].Visible = true;
                // On hide, each removed item is added back to the form's own bar manager. This way
                // the form keeps its items for the next time it is shown. On show, no old manager
                // is needed.
                MainFrameBarManager oldmanager = (show == false) ? menuform.GetMainFrameBarManager() : null;

                foreach (BarItem item in items)
                {
                    if (show)
                    {
                        parents[i].Items.Add(item);
                        m_MainFrameBarManager.Items.Add(item);
                    }
                    else
                    {
                        parents[i].Items.Remove(item);
                        // The items are dropped from the frame's bar manager through
                        // RemoveReferencesToBarItem rather than removed from the parent menu
                        // alone.
                        m_MainFrameBarManager.RemoveReferencesToBarItem(item);
                        if (oldmanager != null) oldmanager.Items.Add(item);
                    }
                }
                // The Selected and Unselected handlers are attached on show and detached on hide,
                // so only the items of the visible form report to the frame.
                this.DeAttachEvents(items, show);
                if (show)
                {
                    // Group separators are applied only on show, after the items are in the
                    // parent, because BeginGroupAt refers to items already in the menu.
                    items = menuform.GetGroupBegins(menus[i]);
                    if (items != null && items.Length > 0)
                    {
                        foreach (BarItem item in items)
                        {
                            parents[i].BeginGroupAt(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or detaches the frame's Selected and Unselected handlers on each item and
        /// recurses into the children of ParentBarItem entries, so nested submenu items are handled
        /// as well. Detaching with a new delegate works because delegates to the same method on the
        /// same instance compare equal.
        /// </summary>
        void DeAttachEvents(object[] baritems, bool attach)
        {
            if (baritems == null || baritems.Length <= 0) return;

            foreach (BarItem item in baritems)
            {
                if (attach)
                {
                    item.Selected += new EventHandler(On_BarItem_Selected);
                    item.Unselected += new EventHandler(On_BarItem_Unselected);
                }
                else
                {
                    item.Selected -= new EventHandler(On_BarItem_Selected);
                    item.Unselected -= new EventHandler(On_BarItem_Unselected);
                }

                ParentBarItem parent = item as ParentBarItem;
                if (parent == null) continue;
                // The children are copied to an object array, and the cast requires parent.Items
                // to be an ArrayList.
                this.DeAttachEvents(((ArrayList)parent.Items).ToArray(typeof(object)) as object[], attach);
            }
        }

        /// <summary>
        /// Adds or removes one form's toolbar items on the frame's toolbar and wires their handlers
        /// in the same way. Group starts from the form's "Toolbar" group list are applied only on
        /// show.
        /// </summary>
        void ShowToolbar(IMergeMenu menuform, bool show)
        {
            object[] toolbaritems = menuform.GetToolbarItems();
            if (toolbaritems == null || toolbaritems.Length <= 0) return;

            foreach (BarItem item in toolbaritems)
            {
                if (show)
                    m_bar_Toolbar.Items.Add(item);
                else
                    m_bar_Toolbar.Items.Remove(item);
            }

            this.DeAttachEvents(toolbaritems, show);

            if (show)
            {
                object[] groups = menuform.GetGroupBegins("Toolbar");
                if (groups == null || groups.Length <= 0) return;
                foreach (BarItem item in groups)
                {
                    m_bar_Toolbar.BeginGroupAt(item);
                }
            }
        }

        /// <summary>
        /// Closes any open project, then starts the given one through an UpdateStartup. It always
        /// returns true, whatever Startup returns.
        /// </summary>
        private bool OpenProject(string filename)
        {
            SclFileManager.Instance.Close();

            UpdateStartup startup = new UpdateStartup();
            startup.ProjectFilePath = filename;
            bool result = SclFileManager.Instance.Startup(startup);

            // Automatic update task should be done AFTER checking if the SCT file requires any update.
            if (m_CmdArgAutoUpdate)
            {
                this.Close();
                return true;
            }

            if (result)
            {
                // Session memory is loaded only when Startup succeeded and left a valid project
                // file.
                if (SclFileManager.Instance.ProjectFile.IsValid)
                {
                    SessionManager.Instance.LoadUserAndProjectSessionMemory();
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the project's substations with those of scdSubstRoot through the
        /// CommandManager, then checks the result. It returns false for a null root, a failed
        /// Initialize or a failed Execute.
        /// </summary>
        private bool SaveSubstationSectionInFile(SclSCL scdSubstRoot)
        {
            if (scdSubstRoot == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "SaveSubstationSectionInFile -  Übergabeparams sind ungültig...");
                return false;
            }

            bool blOK = false;
            ReplaceSubstation replOp = new ReplaceSubstation();
            if (replOp != null && replOp.Initialize(scdSubstRoot.Substations))
            {
                blOK = CommandManager.Instance.Execute(replOp);
            }            
            // Only if Substation alias IDs were saved corrctly in file -> Update nodes in tree
            if (blOK && SubstationSectionImportTools.CheckSubstationSection())
            {
                // When the check returns true, the result becomes whether the substation section
                // still has content. When the check returns false, a successful replace still
                // counts as true.
                blOK = SubstationSectionImportTools.IsSubstationSectionNotEmptyAfterCheck;
            }
            return blOK;
        }
#endregion Helper methods

        #region IProvideContext Members

        /// <summary>
        /// The provider id is the runtime type's full name, so a derived form would report its own
        /// type name.
        /// </summary>
        public string ProviderId
        {
            get { return this.GetType().ToString(); }
        }

        /// <summary>
        /// Switches to the view named by the context tag that GetContext stored. An unknown tag,
        /// including an empty or null one, returns false and changes nothing. A tag that is not a
        /// string makes the cast throw.
        /// </summary>
        public bool RestoreContext(Context con)
        {
            string view = (string)con.Tag;

            object switchView = null;

            switch (view)
            {
                case "Netzwerk":
                    switchView = m_barItem_View_Netzwerk;
                    break;
                case "Topologie":
                    switchView = m_barItem_View_Topologie;
                    break;
                case "Rangierung":
                    switchView = m_barItem_View_Rangierung;
                    break;
                default:
                    return false;
            }

            // The toolbar item is passed as the sender, so the view switch follows the same path
            // as a toolbar click.
            this.On_ChangeView_Click(switchView, new System.EventArgs());

            return true;
        }

        /// <summary>
        /// Reports the view whose toolbar item is checked, testing Netzwerk, then Topologie, then
        /// Rangierung. If none is checked, the tag stays empty, and RestoreContext would reject it.
        /// </summary>
        public Context GetContext()
        {
            string tag = string.Empty;

            if (m_barItem_View_Netzwerk.Checked)
            {
                tag = "Netzwerk";
            }
            else if (m_barItem_View_Topologie.Checked)
            {
                tag = "Topologie";
            }
            else if (m_barItem_View_Rangierung.Checked)
            {
                tag = "Rangierung";
            }

            return new Context(this.ProviderId, tag);
        }

        #endregion
    }
}
