/*
 * Main application window. The constructor applies the command-line culture and the names of the
 * Win32 events used to talk to another process. It then builds the designer components, hooks
 * every bar item's select and unselect events, links the view toggle items to the bars they show,
 * and subscribes to the SCL file manager and the command manager singletons. It starts with the
 * open, new and import commands disabled. Dispose closes the shared reporter page before the
 * form's own components are released.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

using System.Threading;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms;

using Siemens.PTD.CommandHandling;

using DisplayObject = System.Drawing.Image;
using System.Runtime.InteropServices;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Conf
{
	public partial class MainFrame : System.Windows.Forms.Form, IProvideContext
	{
		#region TYPEDEF
		public event EventHandlerChangeView ChangeView;
		// Views may veto a view change or the closing (collapsing their trees), or a save.
		public event EventHandlerChangeView CollapseAllSCLTreeNodesEvent;
		private EventHandlerChangeView m_CanSaveForm;
		#endregion

		#region MEMBER
		/// <summary>
		/// Static access to s_IconList, which the constructor copies from m_IconList, so it stays
		/// null until a MainFrame has been constructed.
		/// </summary>
		public static System.Windows.Forms.ImageList IconList
		{
			get { return s_IconList; }
		}

		/// <summary>
		/// Both this and LargeIconList return m_IconList, the same instance that IconList returns
		/// after construction.
		/// </summary>
		public System.Windows.Forms.ImageList SmallIconList
		{
			get { return m_IconList; }
		}

		public System.Windows.Forms.ImageList LargeIconList
		{
			get { return m_IconList; }
		}
        /// <summary>
        /// Exposes the station's context-menu item for importing the substation section to code
        /// outside the form.
        /// </summary>
        public BarItem StationImportSubstationSectionContextMenuItem
        {
            get { return m_BarItem_Station_ImportSubstationSection_C; }
        }
        public BarItem StationReassignVirtualMACAddressesMenuItem
        {
            get { return m_barItem_Edit_ReassignVirtualMACAddresses; }
        }
		#endregion

		#region P/Invoke for bringing in foreground
		/// <summary>
		/// ShowWindowAsync posts the show command to the window's thread without waiting for it to
		/// be processed.
		/// </summary>
		[DllImport("User32.dll", EntryPoint="ShowWindowAsync")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

		[DllImport("User32.dll", EntryPoint="SetForegroundWindow")]
		private static extern bool SetForegroundWindow (IntPtr hWnd);

		[DllImport("User32.dll")]
		private static extern bool IsIconic(IntPtr hWnd);

		/// <summary>
		/// Win32 show command that restores a minimized or maximized window to its normal size and
		/// position.
		/// </summary>
		const int SW_RESTORE = 9;
		#endregion

		/// <summary>
		/// Filled in by the constructor from the help provider after InitializeComponent, and null
		/// before that.
		/// </summary>
		private string m_DefaultHelpKeyword                  = null;

		/// <summary>
		/// Never null, because the constructor maps a null filename to string.Empty.
		/// </summary>
		private string m_CmdArgFileName						 = string.Empty;
		private bool m_CmdArgAutoUpdate						 = false;

		// Win32 event names for IPC
		private string m_CmdArg_Win32EventName_EnterControlStructure = "FENBELIA_SYSKON_ENTERCONTROLSTRUCTURE";
		/// <summary>
		/// The constructor always overwrites both initial names with its arguments, so a caller
		/// passing null leaves these fields null rather than keeping these defaults.
		/// </summary>
		private string m_CmdArg_Win32EventName_LeaveControlStructure = "FENBELIA_SYSKON_LEAVECONTROLSTRUCTURE";

		/// <summary>Instance of the printing document</summary>
		private System.Drawing.Printing.PrintDocument m_PrintDocument = new System.Drawing.Printing.PrintDocument();

		private const string ReportKey = "Common";

        #region Experten-Modus
        static bool m_IsExpertMode; // statisch, damit es zu Syskon zurückgegeben werden kann
        public bool IsExpertMode {
            get { return m_IsExpertMode; }
            // Writes the static field, so the value is shared by every MainFrame instance. The
            // event fires on every assignment, even when the value does not change, and it passes
            // null as the EventArgs.
            set {
                m_IsExpertMode = value;
                // The null check skips raising the event when nothing has subscribed, which would
                // otherwise throw NullReferenceException.
                if (ExpertModeChanged != null)
                    ExpertModeChanged(this, null);
            }
        }
        public event EventHandler ExpertModeChanged;
        #endregion

		/// <summary>
		/// The constructor is private, so instances can only be created from inside the class. The
		/// culture is switched before InitializeComponent, so component setup that reads the
		/// thread's culture sees the new one.
		/// </summary>
		private MainFrame(string filename, string cultureinfo, string enter_struct, string leave_struct, bool autoUpdate)
		{
			m_CmdArgFileName = ((null == filename) ? string.Empty : filename);
			m_CmdArgAutoUpdate = autoUpdate;

			// change language if necessary
			if ((null != cultureinfo) && ( cultureinfo.Length > 0))
			{
				// With useUserOverride false, a name such as "de-DE" gets the stock culture
				// settings and ignores the user's overrides. An unknown name throws here and
				// aborts construction.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cultureinfo, false);
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureinfo, false);
			}

			// if passed as args
			m_CmdArg_Win32EventName_EnterControlStructure = enter_struct;
			m_CmdArg_Win32EventName_LeaveControlStructure = leave_struct;

			MenuColors.InactiveItemAlphaBlendFactor = 255;			

			InitializeComponent();

			//Following code registers Syncfusion BarItems in the event handler for Opening and 
			//Closing the Dropdown window
			foreach(BarItem item in m_MainFrameBarManager.Items)
			{
				// This runs after InitializeComponent because the bar manager's items only exist
				// from then on. Items added later do not get these handlers.
				item.Selected += new EventHandler(On_BarItem_Selected);
				item.Unselected += new EventHandler(On_BarItem_Unselected);
			}

			// Each view toggle item stores the control it belongs to in Tag: the two bars and the
			// status bar.
			m_barItem_View_SyskonBar.Tag		= m_bar_SyskonBar;
			m_barItem_View_Toolbar.Tag			= m_bar_Toolbar;
			m_barItem_View_Statusbar.Tag		= m_statusBar;

			// BeforePopup takes a CancelEventHandler, so the handler can stop the View menu from
			// opening.
			m_parentBarItem_View.BeforePopup += new System.ComponentModel.CancelEventHandler(On_View_BeforePopup);

			// set eventhandler
			s_IconList = m_IconList;
            // These subscriptions go to singletons that outlive any single view. The form is then
            // registered as the initial context provider for commands.
            Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRootChanged += new EventHandler(On_SclFileManager_ScdRootChanged);
            CommandManager.Instance.StackContentChanged += new StackContentChangedEventHandler(On_CM_StackContentChanged);
            CommandManager.Instance.RegisterContextProvider(this); // initially register MainFrame

            // Open, new station, SCD/ICD import and the IEC61850 description export start
            // disabled, and that export is also hidden. The import and export parent menus are
            // forced enabled and visible.
            m_BarItem_Open.Enabled = false;
            m_BarItem_Station_New.Enabled = false;
            m_BarItem_Station_Import_ICD.Enabled = false;
            m_BarItem_Station_Import_SCD.Enabled = false;
            m_barItem_Station_Export_IEC61850Stationsbeschreibung.Enabled = false;
            m_barItem_Station_Export_IEC61850Stationsbeschreibung.Visible = false; 

            m_parentBarItem_Station_Import.Enabled = true;
            m_parentBarItem_Station_Export.Enabled = true;
            m_parentBarItem_Station_Import.Visible = true;
            m_parentBarItem_Station_Export.Visible = true;
            m_barItem_Station_Export_IEC61850Device.Visible = true;

			// Store Default Help Keyword and HelpNavigator
			m_DefaultHelpKeyword = m_HelpProvider.GetHelpKeyword( this );
			// Captured right after InitializeComponent, so these are the designer-set help keyword
			// and navigator.
			m_DefaultHelpNavigator = m_HelpProvider.GetHelpNavigator( this );

            // The Topologie view item is hidden in both the toolbar and the menu.
            m_barItem_View_Topologie.Visible = false;
            m_barItem_View_Topologie_Menu.Visible = false;


            // setting the reference to the application TopFrame window
            Siemens.Fenbelia.IEC61850Msg.MessageBox.ParentForm = this;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // close the Reporter if it is open
            Siemens.Fenbelia.IEC61850SharedReporterPage.SharedReporterPage.Instance.DeregisterAndInvokeClose();
			// The reporter is closed before this check, so it runs whether Dispose is called
			// explicitly or from the finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					// Disposing the designer container releases every component that
					// InitializeComponent added to it.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Owns the menus and toolbars whose items the constructor walks to attach the
        /// select/unselect handlers.
        /// </summary>
        private CustomMainFrameBarManager m_MainFrameBarManager;

        // Menu Station
        private ParentBarItem m_parentBarItem_Station;					// Syskon.UI.MenuAdapterNew
        private Bar m_bar_MainMenu;
        private ParentBarItem m_parentBarItem_Edit;
        private ParentBarItem m_parentBarItem_View;
        private ParentBarItem m_parentBarItem_Insert;
        private ParentBarItem m_parentBarItem_Help;
        private BarItem m_barItem_View_Topologie;
        private BarItem m_barItem_Edit_Undo; // Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Edit_Redo; // Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_View_Statusbar;
        private BarItem m_barItem_Help_Index;	// Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Help_Context;	// Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Help_Introduction;
        private BarItem m_barItem_Help_FirstSteps;
        private BarItem m_barItem_Help_Usage;
        private BarItem m_barItem_Help_About;
        private BarItem m_barItem_Station_Save;						// Syskon.UI.MenuAdapterNew
        private ParentBarItem m_parentBarItem_Station_Export;
        private BarItem m_barItem_Station_Export_IEC61850Stationsbeschreibung;
        private BarItem m_barItem_Station_Print;					// Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Station_Printer;					// Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Station_Exit;						// Syskon.UI.MenuAdapterNew
        private BarItem m_barItem_Window_Hide;

        // SyskonBar
        private Bar m_bar_SyskonBar;
        private BarItem m_barItem_View_SyskonBar;

        // Toolbar
        private BarItem m_barItem_View_Toolbar;
        private Bar m_bar_Toolbar;

        private Rangierung m_Rangierung;

        private Netzwerk m_Netzwerk;
		private BarItem m_barItem_View_Netzwerk;
		private BarItem m_barItem_View_Rangierung;

		#region Open and Create Station
		private BarItem m_BarItem_Open;						// Syskon.UI.MenuAdapterNew
		private System.Windows.Forms.OpenFileDialog m_OpenFileDialog;
		#endregion


		#region Record
		private BarItem m_barItem_Record_Play;
		private BarItem m_barItem_Record_Start;
		private BarItem m_barItem_Record_Stop;
		private ParentBarItem m_parentBarItem_Record;
		private System.Windows.Forms.SaveFileDialog m_saveFileDialog_Record;
		private System.Windows.Forms.OpenFileDialog m_openFileDialog_Record;
		#endregion


		/// <summary>DisplayObjects for MenuItems with Images</summary>
		private System.Windows.Forms.ImageList m_LargeIconList;

		private BarItem m_BarItem_DruckVorschau;
		private ParentBarItem m_parentBarItem_Window;
		/// <summary>
		/// Stored as the Tag of m_barItem_View_Statusbar in the constructor.
		/// </summary>
		private System.Windows.Forms.StatusBar m_statusBar;
		private System.Windows.Forms.ImageList m_SmallIconList;
		private System.Windows.Forms.ImageList m_IconList;

		private BarItem m_barItem_View_Netzwerk_Menu;
		private BarItem m_barItem_View_Rangierung_Menu;
		private BarItem m_barItem_View_Topologie_Menu;
        private BarItem m_BarItem_View_Reporter;
        private Topologie m_Topologie;
        /// <summary>
        /// Assigned by every constructor call, so it holds the icon list of the most recently
        /// constructed frame.
        /// </summary>
        private static System.Windows.Forms.ImageList s_IconList;
        private BarItem m_BarItem_Station_New;
        #endregion
        private BarItem m_BarItem_Station_Import_SCD;

        #region For SCL Manager Button under Station Menu
        private ParentBarItem m_parentBarItem_Station_Import;
        private BarItem m_BarItem_Station_Import_ICD;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog_ICDImport;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog_New;
        #endregion
        #region for SCD export
        private BarItem m_barItem_Station_Export_IEC61850Device;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog_Export_Device;
        #endregion
        private BarItem m_barItem_Station_Import_SubstationSection;
        private BarItem m_BarItem_Station_ImportSubstationSection_C;
        private BarItem m_barItem_Edit_ReassignVirtualMACAddresses;
        /// <summary>
        /// Together with m_DefaultHelpKeyword, this keeps the help settings read from
        /// m_HelpProvider for this form during construction.
        /// </summary>
        private System.Windows.Forms.HelpNavigator m_DefaultHelpNavigator;
        private System.Windows.Forms.HelpProvider m_HelpProvider;
        private Panel m_Panel_Subforms;
    }
}
