/*
 * Runs the configurator: Main parses the command line, lets only one process own a named mutex,
 * and either opens the project form or hands control to a running instance. Once running,
 * MainFrame saves and restores its window, view and bar layout through SessionManager mementos. It
 * enables project-dependent menus whenever SclFileManager reports a new SCD root. Menu handlers
 * drive status-bar text and help topics, bar visibility, undo/redo, MAC address reassignment,
 * printing and opening, saving, importing or creating projects. Printing and the save check run
 * over the three view forms m_Netzwerk, m_Rangierung and m_Topologie in that order.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Printing;

using Siemens.Fenbelia.IEC61850Msg;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;

using Siemens.Fenbelia.IEC61850Logic.Control;

using Siemens.PTD.CommandHandling;
using PTDTrace = Siemens.PTD.Trace;
using Siemens.Fenbelia.IEC61850SharedReporterPage;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Tools;

namespace Siemens.Fenbelia.IEC61850Conf
{
	public
	partial
	class MainFrame
		:
		System.Windows.Forms.Form, IProvideContext
		{
		#region Helper stuff
		/// <summary>
		/// Walks two parent levels up from the child form. The result is null when that grandparent
		/// is not a MainFrame, and a child without a parent throws NullReferenceException.
		/// </summary>
		public
		static
		MainFrame GetMe ( System.Windows.Forms.Form childForm )
			{
			MainFrame mf = childForm.Parent.Parent as MainFrame;
			return mf;
			}
		#endregion Helper stuff

		#region initialization
		/// <summary>
		/// Scans every argument, including the executable path at index 0. /ExitInstance sets close
		/// and stops the scan at once, so any argument after it is ignored. If several .kpf paths
		/// are given, the last one wins. Unknown slash options are skipped, and matching against
		/// .kpf is case-sensitive.
		/// </summary>
		static void CheckCommandLineArgs(ref string filename, ref string cultureinfo, ref bool close, ref string enter_struct, ref string leave_struct, ref bool autoUpdate)
			{
			if ( System.Environment.GetCommandLineArgs() != null )
				{
				string[] commandLineArgs  = System.Environment.GetCommandLineArgs();
				int i = 0, len = commandLineArgs.Length;

				while ( i < len )
					{
					if ( commandLineArgs[i].StartsWith("/") )
						{ //parsing / args
						if ( commandLineArgs[i] == "/ExitInstance" )
							{
							close = true;
							return;
							}
						if ( commandLineArgs[i] == "/AutoUpdate" )
							{
							autoUpdate = true;
							}
						else
							{
							// The culture group keeps only the first two dash-separated parts. For
							// example, "/L:de-DE" yields "de-DE", while "/L:zh-Hans-CN" yields
							// "zh-Hans" because "-CN" falls into the trailing repeated group.
							Match reg = Regex.Match(commandLineArgs[i], @"^/L:([a-zA-Z]*-[a-zA-Z]*)(-[a-zA-Z]*)*$", RegexOptions.IgnoreCase);
							if ( reg != null && reg.Success && reg.Groups.Count > 1 )
								{
								cultureinfo = reg.Groups[1].Value;
								}
							else
								{
								// The name may be empty, since the pattern uses *. For example,
								// "/EventEnter:" stores an empty string.
								reg = Regex.Match(commandLineArgs[i], @"^/EventEnter:([a-zA-Z0-9_]*)$", RegexOptions.IgnoreCase);
								if ( reg != null && reg.Success && reg.Groups.Count == 2 )
									{
									enter_struct = reg.Groups[1].Value;
									}
								else
									{
									reg = Regex.Match(commandLineArgs[i], @"^/EventLeave:([a-zA-Z0-9_]*)$", RegexOptions.IgnoreCase);
									if ( reg != null && reg.Success && reg.Groups.Count == 2 )
										{
										leave_struct = reg.Groups[1].Value;
										}
									}
								}
							}
						}
					else if ( commandLineArgs[i].EndsWith(".kpf") )
						{
						filename = commandLineArgs[i];
						}
					++i;
					}
				}
			}

		/// <summary>
		/// Returns 0 when this process owned the mutex, even if it only showed a message and quit.
		/// Returns -1 when another instance already held the mutex.
		/// </summary>
		[STAThread]
		static int Main ( )
			{
			// parsing commandline arguments
			string projPathName = string.Empty;
			string cultureinfo = string.Empty;
			bool closeAllInstances = false;
			bool autoUpdate = false;
			// trace
			string strEnterStruct = string.Empty;
			string strLeaveStruct = string.Empty;
			
			CheckCommandLineArgs(ref projPathName, ref cultureinfo, ref closeAllInstances, ref strEnterStruct, ref strLeaveStruct, ref autoUpdate);
			// set cultureinfo
			if ( cultureinfo != null && cultureinfo.Length > 0 )
				{
				// This is set before any MessageBox call, so the startup messages below already
				// use the requested language.
				MessageBox.CultureInfo = cultureinfo;
				}
			#region start stops

			// Prevent other instance of this application from running
			string progName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
			// use "new" keyword to init mutex to avoid CS warning
			bool createdNew;
			// The mutex is named after the assembly name and requested as initially owned.
			// createdNew reports whether this process actually became its owner.
			Mutex mutex = new Mutex( true, progName, out createdNew );
			if ( createdNew )
				{ //dont start other instance
				try
					{
					if ( closeAllInstances )
						{
						MessageBox.Show( "MainFrame.CloseEnabled" );
						}
					else
						{
						// Without a .kpf argument, the form is never created, and Main returns 0
						// after the message.
						if(projPathName == string.Empty) // kpf is obligatory
							{
							MessageBox.Show( "MainFrame.EmptyFilename" );
							}
						else
							{
							// Handle the ThreadException event
							Application.ThreadException += new System.Threading.ThreadExceptionEventHandler ( On_ThreadException );
							// An empty culture string gives the invariant culture. An unknown name
							// throws, and that exception reaches the catch below.
							Application.CurrentCulture = new System.Globalization.CultureInfo( cultureinfo, true );

							// Trace Switch initialization
							TraceFileManager.InitTraceFile();
							// The trace file is initialised before the form is constructed, so
							// tracing in the MainFrame constructor already has a target.
							Application.Run(new MainFrame(projPathName, cultureinfo, strEnterStruct, strLeaveStruct, autoUpdate));
							}
						}
					}
				catch ( Exception e )
					{
					// Startup failures go through the same handler as UI-thread exceptions, with a
					// null sender.
					On_ThreadException ( null, new ThreadExceptionEventArgs(e) );
					}
				}
			else
				{//another instance exists
				//cleanup
				System.Diagnostics.Process currentProc = System.Diagnostics.Process.GetCurrentProcess();
				// Only the first process with the same name but a different Id is handled, because
				// of the break below. It is then raised to the foreground, even after a close
				// request was sent to it.
				System.Diagnostics.Process[] procCollection = System.Diagnostics.Process.GetProcessesByName(progName);
				//search existing instance
				foreach (System.Diagnostics.Process proc in procCollection)
					{
					if ( currentProc.Id != proc.Id ) //is it our running instance
						{
						if ( closeAllInstances )
							{
							// Sends one close request to the running instance; if its main window
							// does not take the message, the instance is left running and this
							// process waits a second before going on.
							if ( !proc.CloseMainWindow() ) //dont send a msg but close it nicely?
								{
								Thread.Sleep( 1000 );
								}
							}
						//pops up existing instance
						IntPtr wnd = proc.MainWindowHandle;
						// A minimized window is restored first, because bringing it to the
						// foreground alone would leave it iconic.
						if ( IsIconic( wnd ) ) //is iconic ?
							{
							ShowWindowAsync( wnd, SW_RESTORE );
							}
						SetForegroundWindow ( wnd );
						break;
						}	
					}
				}
			int result = 0;
			// Only the owner may release a mutex. Calling ReleaseMutex when createdNew is false
			// would throw ApplicationException, so that path only sets the -1 result.
			if ( mutex != null && createdNew != false)
				{
				mutex.ReleaseMutex();
				}
			else
				{
				result = -1;
				}
			// The handle is closed on both paths.
			mutex.Close();
			return result;
			#endregion
	}
		#endregion initialization

	#region Eventhandler

		/// <summary>
		/// Builds a Hashtable memento for the project session. The "ProjSessionData" marker key
		/// must be present, or On_RestoreProjSessionData ignores the whole table. The active view
		/// is recorded as the ID of the first checked item on m_bar_SyskonBar. If no item is
		/// checked, that key is absent.
		/// </summary>
		private void On_RequestProjSessionData(object sender, EventArgs e)
		{
			SessionMemento session = new SessionMemento();
			session.Id = SessionMemoryId.MainFrame;

			Hashtable hashTable = new Hashtable();
			hashTable.Add("ProjSessionData", "ProjSessionData");
			//
			// get view/tabpage info
			//
			foreach (BarItem item in m_bar_SyskonBar.Items)
			{
				if (item.Checked == true)
				{
					hashTable.Add(SessionMemoryKeys.ActiveView, item.ID);
					break;
				}
			}
			//
			// get menu info
			//
			MainFrameBarManagerDec menuMemento = new MainFrameBarManagerDec(m_MainFrameBarManager);
			Stream barLayout = (null != menuMemento ? menuMemento.SaveToMemoryStream () : null);
			hashTable.Add (SessionMemoryKeys.MenuState, barLayout );

			// get toolbar/statusbar visibility
			hashTable.Add(SessionMemoryKeys.ToolbarVisible, m_barItem_View_Toolbar.Checked);
			hashTable.Add(SessionMemoryKeys.StatusBarVisible, m_barItem_View_Statusbar.Checked);

			//
			// get form size & position
			//
			hashTable.Add(SessionMemoryKeys.FormState, (this.WindowState == System.Windows.Forms.FormWindowState.Minimized ? System.Windows.Forms.FormWindowState.Normal : this.WindowState));
			// The views are hidden and the form forced to Normal before Location and Size are
			// read. Read while maximized, these would hold the maximized bounds instead of the
			// normal ones. The window itself changes as a side effect.
			m_Netzwerk.Hide();
			m_Rangierung.Hide();
			m_Topologie.Hide();

			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			hashTable.Add(SessionMemoryKeys.FormPosition, this.Location);
			hashTable.Add(SessionMemoryKeys.FormSize, this.Size);

			session.SerializableTag = hashTable;
			SessionManager.Instance.EnqueueProjectSessionMemento(session);
		}

		/// <summary>
		/// Applies a memento only when its Id is MainFrame and its table has the marker key.
		/// Location and Size are applied before WindowState, so a stored Maximized state keeps the
		/// normal bounds as its restore size.
		/// </summary>
		private void On_RestoreProjSessionData(object sender, RestoreSessionDataEventArgs e)
			{
			if ( e.SessionDataMemento.Id != SessionMemoryId.MainFrame )
				{
				return;
				}
			Hashtable hashTable = e.SessionDataMemento.SerializableTag as Hashtable;

			if ( ( null == hashTable ) || ( !hashTable.ContainsKey ( "ProjSessionData" )) )
				{
				return;
				}

			if (hashTable.ContainsKey(SessionMemoryKeys.ActiveView))
				{
				//
				// show the view
				//
				string strActiveView = (string) hashTable[SessionMemoryKeys.ActiveView];

				foreach (BarItem item in m_bar_SyskonBar.Items)
					{
					// The view is switched only if it is not already checked, because
					// On_ChangeView_Click is invoked as if the item had been clicked.
					if ( item.ID == strActiveView && !item.Checked )
						{
						On_ChangeView_Click(item, null);
						break;
						}
					}
				}

				if (hashTable.ContainsKey(SessionMemoryKeys.MenuState))
					{
					System.IO.Stream stream = (System.IO.Stream) (hashTable[SessionMemoryKeys.MenuState]);
					if(null != stream)
						{
						MainFrameBarManagerDec barmanager = new MainFrameBarManagerDec(m_MainFrameBarManager);
						barmanager.RestoreFromMemoryStream(stream);
						}
					}

				if (hashTable.ContainsKey(SessionMemoryKeys.FormPosition))
					{
					this.Location = (System.Drawing.Point) (hashTable[SessionMemoryKeys.FormPosition]);
					}

				if (hashTable.ContainsKey(SessionMemoryKeys.FormSize))
					{
					this.Size = (System.Drawing.Size) (hashTable[SessionMemoryKeys.FormSize]);
					}

				if (hashTable.ContainsKey(SessionMemoryKeys.FormState))
					{
					this.WindowState = (System.Windows.Forms.FormWindowState) (hashTable[SessionMemoryKeys.FormState]);
					}

				// On_Bar_ShowHide toggles, so it is called only when the current check state
				// differs from the stored one. Any exception here is swallowed, and the bars stay
				// as they are.
				try
					{
					if (hashTable.ContainsKey(SessionMemoryKeys.StatusBarVisible) && m_barItem_View_Statusbar.Checked != (bool) hashTable[SessionMemoryKeys.StatusBarVisible])
						{
						On_Bar_ShowHide(m_barItem_View_Statusbar, null);
						}
					if (hashTable.ContainsKey(SessionMemoryKeys.ToolbarVisible) && m_barItem_View_Toolbar.Checked != (bool) hashTable[SessionMemoryKeys.ToolbarVisible])
						{
						On_Bar_ShowHide(m_barItem_View_Toolbar, null);
						}
					}
				catch
					{
					//nothing
					}
			}
		
		/// <summary>
		/// Stores the message-box memory object as a user-level memento, separate from the project
		/// memento.
		/// </summary>
		private
		void On_RequestUsrSessionDataMsgBox ( Object sender, EventArgs e )
			{
			SessionMemento session = new SessionMemento();
			session.Id = SessionMemoryId.MessageBox;
			session.SerializableTag = MessageMemory.Instance.GetMementoObject();
			SessionManager.Instance.EnqueueUserSessionMemento(session); 
			}

		private
		void On_RestoreUsrSessionDataMsgBox ( Object sender, RestoreSessionDataEventArgs e )
			{
			// Each registered restore handler sees every memento, so each one filters on its own
			// Id.
			if ( e.SessionDataMemento.Id != SessionMemoryId.MessageBox )
				{
				return;
				}
			MessageMemory.Instance.SetMementoObject ( e.SessionDataMemento.SerializableTag );
			}

		/// <summary>
		/// Without an SCD root, the views and every project command are disabled, and the title
		/// shows only the base text. With a root, they are enabled, but Print, Print Preview and
		/// printer selection depend on the printer settings of m_PrintDocument being valid.
		/// </summary>
		private void On_SclFileManager_ScdRootChanged ( Object sender, EventArgs e)
			{
			if (SclFileManager.Instance.ScdRoot == null)
				{
				m_Netzwerk.Enabled = false;
				m_Rangierung.Enabled = false;
				m_Topologie.Enabled = false;
				m_barItem_Station_Save.Enabled = false;

				m_parentBarItem_Station_Import.Enabled = false;
				m_BarItem_Station_Import_ICD.Enabled = false;
				m_barItem_Station_Export_IEC61850Stationsbeschreibung.Enabled = false;
				m_parentBarItem_Station_Export.Enabled = false;
				m_barItem_Station_Print.Enabled = false;
				m_BarItem_DruckVorschau.Enabled = false;
				this.Text = MessageTable.GetText( "MainFrame.TitleBase" );
				}
			else
				{
				m_Netzwerk.Enabled = true;
				m_Rangierung.Enabled = true;
				m_Topologie.Enabled = true;
				m_barItem_Station_Save.Enabled = true;
				m_parentBarItem_Station_Import.Enabled = true;
				m_BarItem_Station_Import_ICD.Enabled = true;
				m_barItem_Station_Export_IEC61850Stationsbeschreibung.Enabled = true;
				m_parentBarItem_Station_Export.Enabled = true;

				//Activate Print & Print Preview only if there's a valid PrintDocument on the system
				m_barItem_Station_Print.Enabled = m_PrintDocument.PrinterSettings.IsValid;
				m_BarItem_DruckVorschau.Enabled = m_PrintDocument.PrinterSettings.IsValid;

				bool EnablePrintFunction = m_PrintDocument.PrinterSettings.IsValid;

				// enable/disable Drucken
				m_barItem_Station_Print.Enabled = EnablePrintFunction;

				// Druckvorschau
				m_BarItem_DruckVorschau.Enabled = EnablePrintFunction;

				// Druckerauswahl
				m_barItem_Station_Printer.Enabled = EnablePrintFunction;

				// The station hierarchy name is appended only for a valid project file. Otherwise
				// the title keeps its previous text.
				if (SclFileManager.Instance.ProjectFile.IsValid)
					{
					this.Text =  MessageTable.GetText( "MainFrame.TitleBase" ) + SclFileManager.Instance.ProjectFile.IEC61850StationInfo.HierName;
					}
				}
			}


        #endregion Eventhandler

		#region Eventhandler bars

		// bars
		public void On_BarItem_Selected ( Object sender, EventArgs e)
			{
			BarItem item = sender as BarItem;
			if( null == item )
				{
				return;
				}
			if( null != item.Tooltip && ( item.Tooltip.Length > 0 ) )
				{
				m_statusBar.Text = item.Tooltip;
				}
			if( item.ID.Length > 0 )
				{
				enableHelpProviderOfActiveForm ( false );
				HelpMapping.SetHelpTopicForKey ( ref m_HelpProvider, this, item.ID );
				}
			}

		/// <summary>
		/// Restores the default help keyword and navigator, and re-enables the active form's help
		/// provider, undoing On_BarItem_Selected.
		/// </summary>
		public void On_BarItem_Unselected ( Object sender, EventArgs e)
			{
			m_statusBar.Text = String.Empty;
			m_HelpProvider.SetHelpKeyword ( this, m_DefaultHelpKeyword );
			m_HelpProvider.SetHelpNavigator ( this, m_DefaultHelpNavigator );
			enableHelpProviderOfActiveForm ( true );
			}

		// shows/hides the menu bar and status bar
		private void On_Bar_ShowHide(object sender, EventArgs e)
			{
			BarItem barItem = sender as BarItem;
			if ( barItem == null || barItem.Tag == null )
				{
				return;
				}
			
			else
				{
				switch ( barItem.Tag.GetType().Name)
					{
					case "Bar":
						Bar bar = barItem.Tag as Bar;
						if ( bar != null )
							{
							CommandBarManager cbm = m_MainFrameBarManager.GetCommandBarManager();
							if ( null != cbm )
								{
								// For a Bar, the check mark is flipped first and visibility
								// follows it. For a StatusBar, the order is reversed: visibility
								// is flipped, then copied into Checked.
								barItem.Checked = !barItem.Checked;
								cbm.SetBarVisibility(bar, barItem.Checked );
								}
							}
						break;
					case "StatusBar":
						StatusBar statusBar = barItem.Tag as StatusBar;
						if ( statusBar != null )
							{
							statusBar.Visible = !statusBar.Visible;
							barItem.Checked = statusBar.Visible;
							}
						break;
					default:
						break;
					}
				}
		}
			
		/// <summary>
		/// Runs before the View menu opens and refreshes each check mark from the bar's real
		/// visibility. Items whose Tag is not a Bar get null here, so GetCommandBarManager returns
		/// null and their mark is left alone. The status bar mark is kept by On_Bar_ShowHide
		/// instead.
		/// </summary>
		public void On_View_BeforePopup(Object sender, System.ComponentModel.CancelEventArgs e )
			{
			ParentBarItem popup =  sender as ParentBarItem;

			if( null == popup)
				{
				return;
				}

			//loop through all existing menu items for recording the attribute "Visible" for the corresponding dock window
			foreach ( BarItem barItem in popup.Items )
				{
				if ( null == barItem || null == barItem.Tag  )
					{
					continue;
					}
				//
                //	+ Ein 'Bar'-Container muss einem entsprechendem Menueintrag zugeordnet sein
				//
				Bar bar = barItem.Tag as Bar;
				// get the Command Bar Manager from the corresponding Bar item
				CommandBarManager cbm = ( GetCommandBarManager ( bar ) );
				if ( null != cbm )
					{
					// checked, if the bar is visible
					barItem.Checked = cbm.IsBarVisible(bar);
					}
				}
			}

		// Helper function to get the command bar manager from a given bar
		// null is returned if bar or corresponding command bar manager don't exist
		private CommandBarManager GetCommandBarManager ( Bar bar )
			{
			if ( null == bar )
				{
				return (null);
				}
			BarManager barManager = bar.Manager;
			if ( null == barManager )
				{
				return (null);
				}
			MainFrameBarManager mfbm = barManager.MainFrameBarManager;
			if ( null == mfbm )
				{
				return (null);
				}
			CommandBarManager cbm = mfbm.GetCommandBarManager();
			if ( null == cbm )
				{
				return (null);
				}
			return (cbm);
			}
		#endregion Eventhandler Bars

		#region Eventhandler View

		private void On_View_Reporter ( Object sender, EventArgs e )
			{
			SharedReporterPage.ShowPage();
			}

		#endregion Eventhandler View

		#region Eventhandler Edit

		/// <summary>
		/// On_barItem_Edit_Undo handler.
		/// </summary>
		private void On_barItem_Edit_Undo ( Object sender, EventArgs e )
			{
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Undo is attempted only when the peeked undo stack is non-empty. A false return is
			// only traced, and the user sees nothing.
			if ( (null != CommandManager.Instance.PeekUndoStack()) &&
				( 0 < CommandManager.Instance.PeekUndoStack().Length ) &&
				( !CommandManager.Instance.Undo() ) )
				{
				PTDTrace.WriteLineIf ( s_traceSwitch.TraceError, "Die Methode Undo des CommandManagers lieferte false zurück.", "MainFrame.On_BarItem_Edit_Undo" );
				}
			this.Cursor = oldCursor;
			}

		/// <summary>
		/// On_barItem_Edit_Redo handler.
		/// </summary>
		private void On_barItem_Edit_Redo ( Object sender, EventArgs e )
			{
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Mirrors the undo handler: Redo runs only when the peeked redo stack is non-empty,
			// and a false return is only traced.
			if ( (CommandManager.Instance.PeekRedoStack() != null ) && ( 0 < CommandManager.Instance.PeekRedoStack().Length ) && ! CommandManager.Instance.Redo() )
				{
				PTDTrace.WriteLineIf ( s_traceSwitch.TraceError, "Die Methode Redo des CommandManagers lieferte false zurück.", "MainFrame.On_BarItem_Edit_Redo" );
				}
			this.Cursor = oldCursor;
			}

		/// <summary>
		/// On_AutoAssignVirtualMACAddress handler.
        /// </summary>
        private void On_barItem_Edit_ReassignVirtualMACAddresses_Click ( Object sender, EventArgs e )
			{
			// The start MAC address is inserted into the confirmation text, so the user sees where
			// renumbering begins before agreeing.
			string startMacAddr = MulticastAddrTools.GetMACStartAddress();
			DialogResult result = MessageBox.Show( "ChangeAllMulticastAddresses.AskDecoupling", MessageBoxButtons.OKCancel, MessageBoxIcon.Information, startMacAddr );
			if ( DialogResult.OK == result)
				{
				Cursor currentCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				DoAutoAddressMAC command = new DoAutoAddressMAC();
				// If Initialize or Execute fails, the cursor is restored and the handler returns
				// without writing a reporter section.
				if ( ! command.Initialize() )
					{
					PTDTrace.WriteLineIf(s_traceSwitch.TraceError, "Unable to initialize the command for reassigning MAC Addresses");
					Cursor.Current = currentCursor;
					return;
					}
				if ( ! CommandManager.Instance.Execute( command ) )
					{
					Cursor.Current = currentCursor;
					PTDTrace.WriteLineIf(s_traceSwitch.TraceError, "Execution of the command for reassigning MAC Addresses failed");
					return;
					}

				//report the operation to the Reporter
				SharedReporterPage.BeginSection(MessageTable.GetText("ChangeAllMulticastAddresses.Reporter.BeginSection"));

				// Each changed dataset becomes one line at indentation level 1 inside the section,
				// for example "Dataset: <path>: <old> -> <new>".
				foreach ( AutoAddressMacResultInfo rInfo in command.ResultInfos)
					{
					SharedReporterPage.AddMessage( "Dataset: " + rInfo.DataSetPath + ": " + rInfo.OldMacAddress + " -> " + rInfo.NewMacAddress, 1, FenbeliaMessageType.Info );
					}
				
				SharedReporterPage.EndSection(MessageTable.GetText("ChangeAllMulticastAddresses.Reporter.EndSection"), FenbeliaMessageType.Info);
				
				Cursor.Current = currentCursor;
				}
			}

		#endregion Eventhandler Edit

		#region Eventhandler Help

		private void On_barItem_Help_About_Click(object sender, EventArgs e)
			{
			AboutBox dlg = new AboutBox();
			dlg.ShowDialog(this);
			}

		#endregion Eventhandler Help

		#region Eventhandler Station

		// helper function to get the Object to print
		// null is returned if there are no available
		private object[] getObjectForPrint()
		{
			Form[] forms = { m_Netzwerk, m_Rangierung, m_Topologie };

			foreach (Form form in forms)
				// select the visible form
				if (form.Visible)
					// use the visible form to print
					return ((IMergeMenu) form).GetObjectsToPrint();
			return null;
		}

		// Station_Print handler.
		private void On_Station_Print_Click(object sender, EventArgs e)
			{
			// get printable objects
			object[] objects = this.getObjectForPrint();
			if (objects == null || objects.Length <= 0)
				{
				MessageBox.Show("MainFrame.NoObjects2Print");
				return;
				}
			// The document name is the title base plus the station hierarchy name, matching the
			// window title set in On_SclFileManager_ScdRootChanged.
			string documentName = MessageTable.GetText("MainFrame.TitleBase");
			if ( SclFileManager.Instance.ProjectFile.IsValid )
				{
				documentName += SclFileManager.Instance.ProjectFile.IEC61850StationInfo.HierName;
				}
			//print objects
			foreach (object obj in objects)
				{
				System.Type type = obj.GetType();
				System.Reflection.MethodInfo objectPrintMethod = null;
				
				try
					{
					objectPrintMethod = type.GetMethod ( "Print", new Type[] {typeof(PrintDocument), typeof(string)} );
					}
				catch (Exception ex)
					{
					objectPrintMethod = null;
					System.Console.WriteLine("On_Station_Print_Click() *** error - {0}\n",ex.Message);
					}
				catch
					{
					objectPrintMethod = null;
					}
					
				// The printer is checked once per object. With no valid printer and three objects,
				// the error message appears three times.
				if (m_PrintDocument.PrinterSettings.IsValid)
					{
					if (objectPrintMethod != null)
						{
						objectPrintMethod.Invoke ( obj, new object[] { m_PrintDocument, documentName } );
						}
					}
				else
					{
					MessageBox.Show ( "MainFrame.NoPrinterAvailablePrint", MessageBoxButtons.OK, MessageBoxIcon.Error );	
					}
				}
		}

		// Station_PrintPreview handler.
		private void On_Station_PrintPreview_Click(object sender, EventArgs e)
			{
			// Works like On_Station_Print_Click, but looks up PrintPreview(PrintDocument, string)
			// instead. With no valid printer, the error appears once per object here too.
			object[] objects = this.getObjectForPrint();
			if (objects == null || objects.Length <= 0)
				{
				MessageBox.Show("MainFrame.NoObjects4Preview");
				return;
				}
			string documentName = MessageTable.GetText("MainFrame.TitleBase");
			if ( SclFileManager.Instance.ProjectFile.IsValid )
				{
				documentName += SclFileManager.Instance.ProjectFile.IEC61850StationInfo.HierName;
				}

			foreach (object obj in objects)
				{
				System.Type type = obj.GetType();
				System.Reflection.MethodInfo objectPrintPreviewMethod = null;
				try
					{
					objectPrintPreviewMethod = type.GetMethod ( "PrintPreview", new Type[] {typeof(PrintDocument), typeof(string)} );
					}
				catch
					{
					objectPrintPreviewMethod = null;
					}
				
				if (m_PrintDocument.PrinterSettings.IsValid)
					{
					if (objectPrintPreviewMethod != null)
						{
						objectPrintPreviewMethod.Invoke ( obj, new object[] { m_PrintDocument, documentName } );
						}
					}
				else
					{
					MessageBox.Show ( "MainFrame.NoPrinterAvailablePreview", MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
				}
			}

		// Station_PrintSetup handler.
		private void On_Station_PrintSetup_Click ( Object sender, EventArgs e )
			{
			// The dialog edits the shared m_PrintDocument. A printer chosen here is therefore used
			// by the later Print and Print Preview calls, which pass the same document.
			if ( m_PrintDocument.PrinterSettings.IsValid  )
				{
				PrintDialog dlgPrintDialog = new PrintDialog();
				dlgPrintDialog.Document = m_PrintDocument;
				dlgPrintDialog.ShowDialog(); 
				}
			else
				{
				MessageBox.Show ( "MainFrame.NoPrinterAvailableSetup", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
		}

		// Menu_File_Open handler.
		private void On_BarItem_Station_Open_Click(object sender, EventArgs e)
			{
                        if ( m_OpenFileDialog.ShowDialog() == DialogResult.OK )
				{
				// The result of OpenProject is not acted on here.
				if ( !OpenProject( m_OpenFileDialog.FileName ) )
					{
					}
				}
			}

		// Menu_File_Save handler.
		private void On_barItem_Station_Save_Click ( Object sender, EventArgs e )
			{
			// Saving requires both a valid project file and an SCD root. Otherwise the attempt is
			// traced and ignored.
			if ( ! SclFileManager.Instance.ProjectFile.IsValid )
				{
				PTDTrace.WriteLineIf(s_traceSwitch.TraceError, "Das Speichern wurde angestossen, ohne das ein Projekt geöffnet wäre: Programmierfehler", "MainFrame.On_barItem_Station_Save_Click");
				return;
				}
			if ( null == SclFileManager.Instance.ScdRoot )
					{
					PTDTrace.WriteLineIf(s_traceSwitch.TraceError, "Das Speichern wurde angestossen, ohne das eine Station existieren würde.", "MainFrame.On_barItem_Station_Save_Click");
					return;
					}
			// If the m_CanSaveForm callback is set, each of the three views is asked in order, and
			// the first refusal cancels the whole save.
			if ( m_CanSaveForm != null )
				{
				Form[] baseForms = {m_Netzwerk, m_Rangierung, m_Topologie};
				foreach ( Form baseForm in baseForms )
					{
					if (!m_CanSaveForm(baseForm))
						{
						return;
						}
					}
				}
			// The substation section is checked before the saver thread starts, so the save
			// operates on the checked tree.
			SubstationSectionImportTools.CheckSubstationSection();

			// The save runs on a worker thread and writes to the path of the current project file.
			ThreadedSclSaver sclSaverThread = new ThreadedSclSaver();
			// will start thread
			sclSaverThread.Execute( SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path,
				this, false );  
			}

		private void On_BarItem_Station_Import_ICD_Click ( Object sender, EventArgs e )
			{
			//show file open dialog
			if ( m_openFileDialog_ICDImport.ShowDialog() == DialogResult.OK )
				{
				// The chosen ICD file is imported on a worker thread, with this form passed to
				// Execute.
				ThreadedIcdImport worker = new ThreadedIcdImport();
				worker.Execute( m_openFileDialog_ICDImport.FileName, this );
				}
			}

		private void On_BarItem_Station_New_Click ( Object sender, EventArgs e )
			{
			//show file save dialog
			if ( m_saveFileDialog_New.ShowDialog() == DialogResult.OK )
				{
				// A new project starts at the path chosen in the save dialog. SclFileManager then
				// raises its root change, which On_SclFileManager_ScdRootChanged handles.
				NewStartup newStartup = new NewStartup();
				newStartup.ProjectFilePath = m_saveFileDialog_New.FileName;
				SclFileManager.Instance.Startup ( newStartup );
				}
			}

		// Menu_File_Exit handler.
		private void On_barItem_Station_Exit_Click(object sender, EventArgs e)
			{
			// Closing the form goes through the normal FormClosing path, so this ends
			// Application.Run in Main.
			this.Close();
			}
		#endregion Eventhandler Station
	}
}
