using System;
using System.Windows.Forms;   
using System.Drawing;

namespace Siemens.Fenbelia.IEC61850Conf
{
 public partial class MainFrame : System.Windows.Forms.Form, Siemens.PTD.CommandHandling.IProvideContext
 {
  #region Windows Form Designer generated code
  /// <summary>
  /// This method is required for Windows Form Designer support.
  /// Do not modify the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrame));
   this.m_MainFrameBarManager = new CustomMainFrameBarManager();
   this.m_bar_MainMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.m_MainFrameBarManager, "MainMenu");
   this.m_parentBarItem_Station = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_BarItem_Station_New = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_IconList = new System.Windows.Forms.ImageList(this.components);
   this.m_BarItem_Open = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Save = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Station_Export = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_barItem_Station_Export_IEC61850Device = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Station_Import = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_BarItem_Station_Import_SCD = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_BarItem_Station_Import_ICD = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Import_SubstationSection = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Print = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_BarItem_DruckVorschau = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Printer = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Station_Exit = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Edit = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_barItem_Edit_Undo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Edit_Redo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Insert = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_parentBarItem_View = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_barItem_View_Netzwerk_Menu = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_View_Rangierung_Menu = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_View_Topologie_Menu = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_View_Toolbar = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_View_Statusbar = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_BarItem_View_Reporter = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Window = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_parentBarItem_Help = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_barItem_Help_Index = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Help_Usage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Help_About = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_parentBarItem_Record = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
   this.m_barItem_Record_Play = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Record_Start = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Record_Stop = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_bar_SyskonBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.m_MainFrameBarManager, "SyskonBar");
   this.m_barItem_View_Netzwerk = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_LargeIconList = new System.Windows.Forms.ImageList(this.components);
   this.m_barItem_View_Rangierung = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_View_Topologie = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_bar_Toolbar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.m_MainFrameBarManager, "Toolbar");
   this.m_barItem_View_SyskonBar = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Help_Context = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Help_Introduction = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Help_FirstSteps = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_BarItem_Station_ImportSubstationSection_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_barItem_Edit_ReassignVirtualMACAddresses = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_SmallIconList = new System.Windows.Forms.ImageList(this.components);
   this.m_barItem_Window_Hide = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
   this.m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
   this.m_saveFileDialog_Record = new System.Windows.Forms.SaveFileDialog();
   this.m_openFileDialog_Record = new System.Windows.Forms.OpenFileDialog();
   this.m_statusBar = new System.Windows.Forms.StatusBar();
   this.m_openFileDialog_ICDImport = new System.Windows.Forms.OpenFileDialog();
   this.m_saveFileDialog_New = new System.Windows.Forms.SaveFileDialog();
   this.m_HelpProvider = new System.Windows.Forms.HelpProvider();
   this.m_Panel_Subforms = new System.Windows.Forms.Panel();
   this.m_saveFileDialog_Export_Device = new System.Windows.Forms.SaveFileDialog();
   ((System.ComponentModel.ISupportInitialize)(this.m_MainFrameBarManager)).BeginInit();
   this.SuspendLayout();
   // 
   // m_MainFrameBarManager
   // 
   this.m_MainFrameBarManager.AllowUserRenaming = false;
   this.m_MainFrameBarManager.AutoLoadToolBarPositions = false;
   this.m_MainFrameBarManager.AutoPersistCustomization = false;
   this.m_MainFrameBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("m_MainFrameBarManager.BarPositionInfo")));
   this.m_MainFrameBarManager.Bars.Add(this.m_bar_MainMenu);
   this.m_MainFrameBarManager.Bars.Add(this.m_bar_SyskonBar);
   this.m_MainFrameBarManager.Bars.Add(this.m_bar_Toolbar);
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource1"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource2"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource3"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource4"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource5"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource6"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource7"));
   this.m_MainFrameBarManager.Categories.Add(resources.GetString("resource8"));
   this.m_MainFrameBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
   this.m_MainFrameBarManager.EnableCustomizing = ((bool)(resources.GetObject("m_MainFrameBarManager.EnableCustomizing")));
   this.m_MainFrameBarManager.ExpandPartialMenusAfterDelay = ((bool)(resources.GetObject("m_MainFrameBarManager.ExpandPartialMenusAfterDelay")));
   this.m_MainFrameBarManager.Form = this;
   this.m_MainFrameBarManager.FormName = resources.GetString("m_MainFrameBarManager.FormName");
   this.m_MainFrameBarManager.ImageList = this.m_IconList;
   this.m_MainFrameBarManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_BarItem_Open,
            this.m_barItem_Station_Save,
            this.m_parentBarItem_Station_Export,
            this.m_barItem_Station_Export_IEC61850Device,
            this.m_barItem_View_Netzwerk_Menu,
            this.m_barItem_Station_Export_IEC61850Stationsbeschreibung,
            this.m_barItem_Station_Print,
            this.m_barItem_Station_Printer,
            this.m_barItem_Station_Exit,
            this.m_BarItem_Station_Import_ICD,
            this.m_BarItem_DruckVorschau,
            this.m_barItem_View_Rangierung_Menu,
            this.m_parentBarItem_Station_Import,
            this.m_BarItem_Station_Import_SCD,
            this.m_BarItem_Station_New,
            this.m_barItem_View_Topologie_Menu,
            this.m_barItem_View_SyskonBar,
            this.m_barItem_View_Toolbar,
            this.m_parentBarItem_Station,
            this.m_barItem_View_Statusbar,
            this.m_parentBarItem_Edit,
            this.m_parentBarItem_View,
            this.m_parentBarItem_Window,
            this.m_parentBarItem_Insert,
            this.m_parentBarItem_Help,
            this.m_parentBarItem_Record,
            this.m_barItem_View_Netzwerk,
            this.m_barItem_View_Topologie,
            this.m_barItem_View_Rangierung,
            this.m_barItem_Edit_Undo,
            this.m_barItem_Edit_Redo,
            this.m_barItem_Help_Index,
            this.m_barItem_Help_Context,
            this.m_barItem_Help_Introduction,
            this.m_barItem_Help_FirstSteps,
            this.m_barItem_Help_Usage,
            this.m_barItem_Help_About,
            this.m_barItem_Record_Play,
            this.m_barItem_Record_Start,
            this.m_barItem_Record_Stop,
            this.m_BarItem_View_Reporter,
            this.m_barItem_Station_Import_SubstationSection,
            this.m_BarItem_Station_ImportSubstationSection_C,
            this.m_barItem_Edit_ReassignVirtualMACAddresses});
   this.m_MainFrameBarManager.LargeIcons = ((bool)(resources.GetObject("m_MainFrameBarManager.LargeIcons")));
   this.m_MainFrameBarManager.LargeImageList = this.m_LargeIconList;
   this.m_MainFrameBarManager.PartialMenusResetDelay = ((int)(resources.GetObject("m_MainFrameBarManager.PartialMenusResetDelay")));
   this.m_MainFrameBarManager.ResetCustomization = false;
   this.m_MainFrameBarManager.ShowItemsInCustomizationDialog = ((bool)(resources.GetObject("m_MainFrameBarManager.ShowItemsInCustomizationDialog")));
   this.m_MainFrameBarManager.UsePartialMenus = ((bool)(resources.GetObject("m_MainFrameBarManager.UsePartialMenus")));
   // 
   // m_bar_MainMenu
   // 
   this.m_bar_MainMenu.AllowCustomizing = false;
   this.m_bar_MainMenu.BarName = resources.GetString("m_bar_MainMenu.BarName");
   this.m_bar_MainMenu.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(58));
   this.m_bar_MainMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_parentBarItem_Station,
            this.m_parentBarItem_Edit,
            this.m_parentBarItem_Insert,
            this.m_parentBarItem_View,
            this.m_parentBarItem_Window,
            this.m_parentBarItem_Help,
            this.m_parentBarItem_Record});
   this.m_bar_MainMenu.Manager = this.m_MainFrameBarManager;
   // 
   // m_parentBarItem_Station
   // 
   this.m_parentBarItem_Station.CategoryIndex = 0;
   this.m_parentBarItem_Station.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Station.CloseOnClick")));
   this.m_parentBarItem_Station.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Station.Enabled")));
   this.m_parentBarItem_Station.ID = "MenuStation";
   this.m_parentBarItem_Station.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Station.ImageIndex")));
   this.m_parentBarItem_Station.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Station.IsRecentlyUsedItem")));
   this.m_parentBarItem_Station.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_BarItem_Station_New,
            this.m_BarItem_Open,
            this.m_barItem_Station_Save,
            this.m_parentBarItem_Station_Export,
            this.m_parentBarItem_Station_Import,
            this.m_barItem_Station_Print,
            this.m_BarItem_DruckVorschau,
            this.m_barItem_Station_Printer,
            this.m_barItem_Station_Exit});
   this.m_parentBarItem_Station.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Station.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Station.PaintStyle")));
   this.m_parentBarItem_Station.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Station.ParentStyle")));
   this.m_parentBarItem_Station.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("m_parentBarItem_Station.SeparatorIndices"))),
            ((int)(resources.GetObject("m_parentBarItem_Station.SeparatorIndices1"))),
            ((int)(resources.GetObject("m_parentBarItem_Station.SeparatorIndices2")))});
   this.m_parentBarItem_Station.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Station.Shortcut")));
   this.m_parentBarItem_Station.ShortcutText = resources.GetString("m_parentBarItem_Station.ShortcutText");
   this.m_parentBarItem_Station.Text = resources.GetString("m_parentBarItem_Station.Text");
   this.m_parentBarItem_Station.Tooltip = resources.GetString("m_parentBarItem_Station.Tooltip");
   this.m_parentBarItem_Station.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Station.UsePartialMenus")));
   this.m_parentBarItem_Station.Visible = ((bool)(resources.GetObject("m_parentBarItem_Station.Visible")));
   // 
   // m_BarItem_Station_New
   // 
   this.m_BarItem_Station_New.CategoryIndex = 5;
   this.m_BarItem_Station_New.Enabled = ((bool)(resources.GetObject("m_BarItem_Station_New.Enabled")));
   this.m_BarItem_Station_New.ID = "MenuStationNeu";
   this.m_BarItem_Station_New.ImageIndex = ((int)(resources.GetObject("m_BarItem_Station_New.ImageIndex")));
   this.m_BarItem_Station_New.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Station_New.IsRecentlyUsedItem")));
   this.m_BarItem_Station_New.LargeImageList = this.m_IconList;
   this.m_BarItem_Station_New.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Station_New.PaintStyle")));
   this.m_BarItem_Station_New.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Station_New.Shortcut")));
   this.m_BarItem_Station_New.ShortcutText = resources.GetString("m_BarItem_Station_New.ShortcutText");
   this.m_BarItem_Station_New.Text = resources.GetString("m_BarItem_Station_New.Text");
   this.m_BarItem_Station_New.Tooltip = resources.GetString("m_BarItem_Station_New.Tooltip");
   this.m_BarItem_Station_New.Visible = ((bool)(resources.GetObject("m_BarItem_Station_New.Visible")));
   this.m_BarItem_Station_New.Click += new System.EventHandler(this.On_BarItem_Station_New_Click);
   // 
   // m_IconList
   // 
   this.m_IconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
   this.m_IconList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_IconList.ImageSize")));
   this.m_IconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_IconList.ImageStream")));
   this.m_IconList.TransparentColor = System.Drawing.Color.Transparent;
   // 
   // m_BarItem_Open
   // 
   this.m_BarItem_Open.CategoryIndex = 5;
   this.m_BarItem_Open.Enabled = ((bool)(resources.GetObject("m_BarItem_Open.Enabled")));
   this.m_BarItem_Open.ID = "MenuStationOeffnen";
   this.m_BarItem_Open.ImageIndex = ((int)(resources.GetObject("m_BarItem_Open.ImageIndex")));
   this.m_BarItem_Open.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Open.IsRecentlyUsedItem")));
   this.m_BarItem_Open.LargeImageList = this.m_IconList;
   this.m_BarItem_Open.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Open.PaintStyle")));
   this.m_BarItem_Open.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Open.Shortcut")));
   this.m_BarItem_Open.ShortcutText = resources.GetString("m_BarItem_Open.ShortcutText");
   this.m_BarItem_Open.Text = resources.GetString("m_BarItem_Open.Text");
   this.m_BarItem_Open.Tooltip = resources.GetString("m_BarItem_Open.Tooltip");
   this.m_BarItem_Open.Visible = ((bool)(resources.GetObject("m_BarItem_Open.Visible")));
   this.m_BarItem_Open.Click += new System.EventHandler(this.On_BarItem_Station_Open_Click);
   // 
   // m_barItem_Station_Save
   // 
   this.m_barItem_Station_Save.CategoryIndex = 5;
   this.m_barItem_Station_Save.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Save.Enabled")));
   this.m_barItem_Station_Save.ID = "MenuStationSpeichern";
   this.m_barItem_Station_Save.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Save.ImageIndex")));
   this.m_barItem_Station_Save.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Save.IsRecentlyUsedItem")));
   this.m_barItem_Station_Save.LargeImageList = this.m_IconList;
   this.m_barItem_Station_Save.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Save.PaintStyle")));
   this.m_barItem_Station_Save.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Save.Shortcut")));
   this.m_barItem_Station_Save.ShortcutText = resources.GetString("m_barItem_Station_Save.ShortcutText");
   this.m_barItem_Station_Save.Text = resources.GetString("m_barItem_Station_Save.Text");
   this.m_barItem_Station_Save.Tooltip = resources.GetString("m_barItem_Station_Save.Tooltip");
   this.m_barItem_Station_Save.Visible = ((bool)(resources.GetObject("m_barItem_Station_Save.Visible")));
   this.m_barItem_Station_Save.Click += new System.EventHandler(this.On_barItem_Station_Save_Click);
   // 
   // m_parentBarItem_Station_Export
   // 
   this.m_parentBarItem_Station_Export.CategoryIndex = 5;
   this.m_parentBarItem_Station_Export.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Station_Export.CloseOnClick")));
   this.m_parentBarItem_Station_Export.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Station_Export.Enabled")));
   this.m_parentBarItem_Station_Export.ID = "MenuStationExportieren";
   this.m_parentBarItem_Station_Export.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Station_Export.ImageIndex")));
   this.m_parentBarItem_Station_Export.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Station_Export.IsRecentlyUsedItem")));
   this.m_parentBarItem_Station_Export.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Station_Export_IEC61850Device,
            this.m_barItem_Station_Export_IEC61850Stationsbeschreibung});
   this.m_parentBarItem_Station_Export.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Station_Export.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Station_Export.PaintStyle")));
   this.m_parentBarItem_Station_Export.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Station_Export.ParentStyle")));
   this.m_parentBarItem_Station_Export.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Station_Export.Shortcut")));
   this.m_parentBarItem_Station_Export.ShortcutText = resources.GetString("m_parentBarItem_Station_Export.ShortcutText");
   this.m_parentBarItem_Station_Export.Text = resources.GetString("m_parentBarItem_Station_Export.Text");
   this.m_parentBarItem_Station_Export.Tooltip = resources.GetString("m_parentBarItem_Station_Export.Tooltip");
   this.m_parentBarItem_Station_Export.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Station_Export.UsePartialMenus")));
   this.m_parentBarItem_Station_Export.Visible = ((bool)(resources.GetObject("m_parentBarItem_Station_Export.Visible")));
   // 
   // m_barItem_Station_Export_IEC61850Device
   // 
   this.m_barItem_Station_Export_IEC61850Device.CategoryIndex = 5;
   this.m_barItem_Station_Export_IEC61850Device.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.Enabled")));
   this.m_barItem_Station_Export_IEC61850Device.ID = "MenuStationExportierenDevice";
   this.m_barItem_Station_Export_IEC61850Device.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.ImageIndex")));
   this.m_barItem_Station_Export_IEC61850Device.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.IsRecentlyUsedItem")));
   this.m_barItem_Station_Export_IEC61850Device.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.PaintStyle")));
   this.m_barItem_Station_Export_IEC61850Device.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.Shortcut")));
   this.m_barItem_Station_Export_IEC61850Device.ShortcutText = resources.GetString("m_barItem_Station_Export_IEC61850Device.ShortcutText");
   this.m_barItem_Station_Export_IEC61850Device.Text = resources.GetString("m_barItem_Station_Export_IEC61850Device.Text");
   this.m_barItem_Station_Export_IEC61850Device.Tooltip = resources.GetString("m_barItem_Station_Export_IEC61850Device.Tooltip");
   this.m_barItem_Station_Export_IEC61850Device.Visible = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Device.Visible")));
   this.m_barItem_Station_Export_IEC61850Device.Click += new System.EventHandler(this.On_barItem_Station_Export_IEC61850Device_Click);
   // 
   // m_barItem_Station_Export_IEC61850Stationsbeschreibung
   // 
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.CategoryIndex = 5;
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.Enabled")));
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.ID = "MenuStationExportierenStation";
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.ImageIndex")));
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.IsRecentlyUsedItem")));
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.LargeImageList = this.m_IconList;
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.PaintStyle")));
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.Shortcut")));
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.ShortcutText = resources.GetString("m_barItem_Station_Export_IEC61850Stationsbeschreibung.ShortcutText");
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.Text = resources.GetString("m_barItem_Station_Export_IEC61850Stationsbeschreibung.Text");
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.Tooltip = resources.GetString("m_barItem_Station_Export_IEC61850Stationsbeschreibung.Tooltip");
   this.m_barItem_Station_Export_IEC61850Stationsbeschreibung.Visible = ((bool)(resources.GetObject("m_barItem_Station_Export_IEC61850Stationsbeschreibung.Visible")));
   // 
   // m_parentBarItem_Station_Import
   // 
   this.m_parentBarItem_Station_Import.CategoryIndex = 5;
   this.m_parentBarItem_Station_Import.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Station_Import.CloseOnClick")));
   this.m_parentBarItem_Station_Import.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Station_Import.Enabled")));
   this.m_parentBarItem_Station_Import.ID = "MenuStationImportieren";
   this.m_parentBarItem_Station_Import.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Station_Import.ImageIndex")));
   this.m_parentBarItem_Station_Import.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Station_Import.IsRecentlyUsedItem")));
   this.m_parentBarItem_Station_Import.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_BarItem_Station_Import_SCD,
            this.m_BarItem_Station_Import_ICD,
            this.m_barItem_Station_Import_SubstationSection});
   this.m_parentBarItem_Station_Import.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Station_Import.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Station_Import.PaintStyle")));
   this.m_parentBarItem_Station_Import.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Station_Import.ParentStyle")));
   this.m_parentBarItem_Station_Import.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Station_Import.Shortcut")));
   this.m_parentBarItem_Station_Import.ShortcutText = resources.GetString("m_parentBarItem_Station_Import.ShortcutText");
   this.m_parentBarItem_Station_Import.Text = resources.GetString("m_parentBarItem_Station_Import.Text");
   this.m_parentBarItem_Station_Import.Tooltip = resources.GetString("m_parentBarItem_Station_Import.Tooltip");
   this.m_parentBarItem_Station_Import.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Station_Import.UsePartialMenus")));
   this.m_parentBarItem_Station_Import.Visible = ((bool)(resources.GetObject("m_parentBarItem_Station_Import.Visible")));
   // 
   // m_BarItem_Station_Import_SCD
   // 
   this.m_BarItem_Station_Import_SCD.CategoryIndex = 5;
   this.m_BarItem_Station_Import_SCD.Enabled = ((bool)(resources.GetObject("m_BarItem_Station_Import_SCD.Enabled")));
   this.m_BarItem_Station_Import_SCD.ID = "MenuStationImportierenStation";
   this.m_BarItem_Station_Import_SCD.ImageIndex = ((int)(resources.GetObject("m_BarItem_Station_Import_SCD.ImageIndex")));
   this.m_BarItem_Station_Import_SCD.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Station_Import_SCD.IsRecentlyUsedItem")));
   this.m_BarItem_Station_Import_SCD.LargeImageList = this.m_IconList;
   this.m_BarItem_Station_Import_SCD.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Station_Import_SCD.PaintStyle")));
   this.m_BarItem_Station_Import_SCD.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Station_Import_SCD.Shortcut")));
   this.m_BarItem_Station_Import_SCD.ShortcutText = resources.GetString("m_BarItem_Station_Import_SCD.ShortcutText");
   this.m_BarItem_Station_Import_SCD.Text = resources.GetString("m_BarItem_Station_Import_SCD.Text");
   this.m_BarItem_Station_Import_SCD.Tooltip = resources.GetString("m_BarItem_Station_Import_SCD.Tooltip");
   this.m_BarItem_Station_Import_SCD.Visible = ((bool)(resources.GetObject("m_BarItem_Station_Import_SCD.Visible")));
   // 
   // m_BarItem_Station_Import_ICD
   // 
   this.m_BarItem_Station_Import_ICD.CategoryIndex = 5;
   this.m_BarItem_Station_Import_ICD.Enabled = ((bool)(resources.GetObject("m_BarItem_Station_Import_ICD.Enabled")));
   this.m_BarItem_Station_Import_ICD.ID = "MenuStationImportierenGeraet";
   this.m_BarItem_Station_Import_ICD.ImageIndex = ((int)(resources.GetObject("m_BarItem_Station_Import_ICD.ImageIndex")));
   this.m_BarItem_Station_Import_ICD.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Station_Import_ICD.IsRecentlyUsedItem")));
   this.m_BarItem_Station_Import_ICD.LargeImageList = this.m_IconList;
   this.m_BarItem_Station_Import_ICD.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Station_Import_ICD.PaintStyle")));
   this.m_BarItem_Station_Import_ICD.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Station_Import_ICD.Shortcut")));
   this.m_BarItem_Station_Import_ICD.ShortcutText = resources.GetString("m_BarItem_Station_Import_ICD.ShortcutText");
   this.m_BarItem_Station_Import_ICD.Text = resources.GetString("m_BarItem_Station_Import_ICD.Text");
   this.m_BarItem_Station_Import_ICD.Tooltip = resources.GetString("m_BarItem_Station_Import_ICD.Tooltip");
   this.m_BarItem_Station_Import_ICD.Visible = ((bool)(resources.GetObject("m_BarItem_Station_Import_ICD.Visible")));
   this.m_BarItem_Station_Import_ICD.Click += new System.EventHandler(this.On_BarItem_Station_Import_ICD_Click);
   // 
   // m_barItem_Station_Import_SubstationSection
   // 
   this.m_barItem_Station_Import_SubstationSection.CategoryIndex = 5;
   this.m_barItem_Station_Import_SubstationSection.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Import_SubstationSection.Enabled")));
   this.m_barItem_Station_Import_SubstationSection.ID = "MenuStationImportSubstationSection";
   this.m_barItem_Station_Import_SubstationSection.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Import_SubstationSection.ImageIndex")));
   this.m_barItem_Station_Import_SubstationSection.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Import_SubstationSection.IsRecentlyUsedItem")));
   this.m_barItem_Station_Import_SubstationSection.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Import_SubstationSection.PaintStyle")));
   this.m_barItem_Station_Import_SubstationSection.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Import_SubstationSection.Shortcut")));
   this.m_barItem_Station_Import_SubstationSection.ShortcutText = resources.GetString("m_barItem_Station_Import_SubstationSection.ShortcutText");
   this.m_barItem_Station_Import_SubstationSection.Text = resources.GetString("m_barItem_Station_Import_SubstationSection.Text");
   this.m_barItem_Station_Import_SubstationSection.Tooltip = resources.GetString("m_barItem_Station_Import_SubstationSection.Tooltip");
   this.m_barItem_Station_Import_SubstationSection.Visible = ((bool)(resources.GetObject("m_barItem_Station_Import_SubstationSection.Visible")));
   this.m_barItem_Station_Import_SubstationSection.Click += new System.EventHandler(this.On_barItem_Station_Import_SubstationSection_Click);
   // 
   // m_barItem_Station_Print
   // 
   this.m_barItem_Station_Print.CategoryIndex = 5;
   this.m_barItem_Station_Print.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Print.Enabled")));
   this.m_barItem_Station_Print.ID = "MenuStationDrucken";
   this.m_barItem_Station_Print.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Print.ImageIndex")));
   this.m_barItem_Station_Print.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Print.IsRecentlyUsedItem")));
   this.m_barItem_Station_Print.LargeImageList = this.m_IconList;
   this.m_barItem_Station_Print.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Print.PaintStyle")));
   this.m_barItem_Station_Print.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Print.Shortcut")));
   this.m_barItem_Station_Print.ShortcutText = resources.GetString("m_barItem_Station_Print.ShortcutText");
   this.m_barItem_Station_Print.Text = resources.GetString("m_barItem_Station_Print.Text");
   this.m_barItem_Station_Print.Tooltip = resources.GetString("m_barItem_Station_Print.Tooltip");
   this.m_barItem_Station_Print.Visible = ((bool)(resources.GetObject("m_barItem_Station_Print.Visible")));
   this.m_barItem_Station_Print.Click += new System.EventHandler(this.On_Station_Print_Click);
   // 
   // m_BarItem_DruckVorschau
   // 
   this.m_BarItem_DruckVorschau.CategoryIndex = 5;
   this.m_BarItem_DruckVorschau.Enabled = ((bool)(resources.GetObject("m_BarItem_DruckVorschau.Enabled")));
   this.m_BarItem_DruckVorschau.ID = "MenuStationDruckvorschau";
   this.m_BarItem_DruckVorschau.ImageIndex = ((int)(resources.GetObject("m_BarItem_DruckVorschau.ImageIndex")));
   this.m_BarItem_DruckVorschau.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_DruckVorschau.IsRecentlyUsedItem")));
   this.m_BarItem_DruckVorschau.LargeImageList = this.m_IconList;
   this.m_BarItem_DruckVorschau.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_DruckVorschau.PaintStyle")));
   this.m_BarItem_DruckVorschau.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_DruckVorschau.Shortcut")));
   this.m_BarItem_DruckVorschau.ShortcutText = resources.GetString("m_BarItem_DruckVorschau.ShortcutText");
   this.m_BarItem_DruckVorschau.Text = resources.GetString("m_BarItem_DruckVorschau.Text");
   this.m_BarItem_DruckVorschau.Tooltip = resources.GetString("m_BarItem_DruckVorschau.Tooltip");
   this.m_BarItem_DruckVorschau.Visible = ((bool)(resources.GetObject("m_BarItem_DruckVorschau.Visible")));
   this.m_BarItem_DruckVorschau.Click += new System.EventHandler(this.On_Station_PrintPreview_Click);
   // 
   // m_barItem_Station_Printer
   // 
   this.m_barItem_Station_Printer.CategoryIndex = 5;
   this.m_barItem_Station_Printer.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Printer.Enabled")));
   this.m_barItem_Station_Printer.ID = "MenuStationDruckerEinrichten";
   this.m_barItem_Station_Printer.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Printer.ImageIndex")));
   this.m_barItem_Station_Printer.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Printer.IsRecentlyUsedItem")));
   this.m_barItem_Station_Printer.LargeImageList = this.m_IconList;
   this.m_barItem_Station_Printer.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Printer.PaintStyle")));
   this.m_barItem_Station_Printer.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Printer.Shortcut")));
   this.m_barItem_Station_Printer.ShortcutText = resources.GetString("m_barItem_Station_Printer.ShortcutText");
   this.m_barItem_Station_Printer.Text = resources.GetString("m_barItem_Station_Printer.Text");
   this.m_barItem_Station_Printer.Tooltip = resources.GetString("m_barItem_Station_Printer.Tooltip");
   this.m_barItem_Station_Printer.Visible = ((bool)(resources.GetObject("m_barItem_Station_Printer.Visible")));
   this.m_barItem_Station_Printer.Click += new System.EventHandler(this.On_Station_PrintSetup_Click);
   // 
   // m_barItem_Station_Exit
   // 
   this.m_barItem_Station_Exit.CategoryIndex = 5;
   this.m_barItem_Station_Exit.Enabled = ((bool)(resources.GetObject("m_barItem_Station_Exit.Enabled")));
   this.m_barItem_Station_Exit.ID = "MenuStationBeenden";
   this.m_barItem_Station_Exit.ImageIndex = ((int)(resources.GetObject("m_barItem_Station_Exit.ImageIndex")));
   this.m_barItem_Station_Exit.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Station_Exit.IsRecentlyUsedItem")));
   this.m_barItem_Station_Exit.LargeImageList = this.m_IconList;
   this.m_barItem_Station_Exit.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Station_Exit.PaintStyle")));
   this.m_barItem_Station_Exit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Station_Exit.Shortcut")));
   this.m_barItem_Station_Exit.ShortcutText = resources.GetString("m_barItem_Station_Exit.ShortcutText");
   this.m_barItem_Station_Exit.Text = resources.GetString("m_barItem_Station_Exit.Text");
   this.m_barItem_Station_Exit.Tooltip = resources.GetString("m_barItem_Station_Exit.Tooltip");
   this.m_barItem_Station_Exit.Visible = ((bool)(resources.GetObject("m_barItem_Station_Exit.Visible")));
   this.m_barItem_Station_Exit.Click += new System.EventHandler(this.On_barItem_Station_Exit_Click);
   // 
   // m_parentBarItem_Edit
   // 
   this.m_parentBarItem_Edit.CategoryIndex = 0;
   this.m_parentBarItem_Edit.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Edit.CloseOnClick")));
   this.m_parentBarItem_Edit.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Edit.Enabled")));
   this.m_parentBarItem_Edit.ID = "MenuBearbeiten";
   this.m_parentBarItem_Edit.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Edit.ImageIndex")));
   this.m_parentBarItem_Edit.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Edit.IsRecentlyUsedItem")));
   this.m_parentBarItem_Edit.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Edit_Undo,
            this.m_barItem_Edit_Redo});
   this.m_parentBarItem_Edit.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Edit.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Edit.PaintStyle")));
   this.m_parentBarItem_Edit.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Edit.ParentStyle")));
   this.m_parentBarItem_Edit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Edit.Shortcut")));
   this.m_parentBarItem_Edit.ShortcutText = resources.GetString("m_parentBarItem_Edit.ShortcutText");
   this.m_parentBarItem_Edit.Text = resources.GetString("m_parentBarItem_Edit.Text");
   this.m_parentBarItem_Edit.Tooltip = resources.GetString("m_parentBarItem_Edit.Tooltip");
   this.m_parentBarItem_Edit.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Edit.UsePartialMenus")));
   this.m_parentBarItem_Edit.Visible = ((bool)(resources.GetObject("m_parentBarItem_Edit.Visible")));
   // 
   // m_barItem_Edit_Undo
   // 
   this.m_barItem_Edit_Undo.CategoryIndex = 2;
   this.m_barItem_Edit_Undo.Enabled = ((bool)(resources.GetObject("m_barItem_Edit_Undo.Enabled")));
   this.m_barItem_Edit_Undo.ID = "MenuBearbeitenRueckgaengig";
   this.m_barItem_Edit_Undo.ImageIndex = ((int)(resources.GetObject("m_barItem_Edit_Undo.ImageIndex")));
   this.m_barItem_Edit_Undo.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Edit_Undo.IsRecentlyUsedItem")));
   this.m_barItem_Edit_Undo.LargeImageList = this.m_IconList;
   this.m_barItem_Edit_Undo.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Edit_Undo.PaintStyle")));
   this.m_barItem_Edit_Undo.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Edit_Undo.Shortcut")));
   this.m_barItem_Edit_Undo.ShortcutText = resources.GetString("m_barItem_Edit_Undo.ShortcutText");
   this.m_barItem_Edit_Undo.Text = resources.GetString("m_barItem_Edit_Undo.Text");
   this.m_barItem_Edit_Undo.Tooltip = resources.GetString("m_barItem_Edit_Undo.Tooltip");
   this.m_barItem_Edit_Undo.Visible = ((bool)(resources.GetObject("m_barItem_Edit_Undo.Visible")));
   this.m_barItem_Edit_Undo.Click += new System.EventHandler(this.On_barItem_Edit_Undo);
   // 
   // m_barItem_Edit_Redo
   // 
   this.m_barItem_Edit_Redo.CategoryIndex = 2;
   this.m_barItem_Edit_Redo.Enabled = ((bool)(resources.GetObject("m_barItem_Edit_Redo.Enabled")));
   this.m_barItem_Edit_Redo.ID = "MenuBearbeitenWiederherstellen";
   this.m_barItem_Edit_Redo.ImageIndex = ((int)(resources.GetObject("m_barItem_Edit_Redo.ImageIndex")));
   this.m_barItem_Edit_Redo.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Edit_Redo.IsRecentlyUsedItem")));
   this.m_barItem_Edit_Redo.LargeImageList = this.m_IconList;
   this.m_barItem_Edit_Redo.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Edit_Redo.PaintStyle")));
   this.m_barItem_Edit_Redo.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Edit_Redo.Shortcut")));
   this.m_barItem_Edit_Redo.ShortcutText = resources.GetString("m_barItem_Edit_Redo.ShortcutText");
   this.m_barItem_Edit_Redo.Text = resources.GetString("m_barItem_Edit_Redo.Text");
   this.m_barItem_Edit_Redo.Tooltip = resources.GetString("m_barItem_Edit_Redo.Tooltip");
   this.m_barItem_Edit_Redo.Visible = ((bool)(resources.GetObject("m_barItem_Edit_Redo.Visible")));
   this.m_barItem_Edit_Redo.Click += new System.EventHandler(this.On_barItem_Edit_Redo);
   // 
   // m_parentBarItem_Insert
   // 
   this.m_parentBarItem_Insert.CategoryIndex = 0;
   this.m_parentBarItem_Insert.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Insert.CloseOnClick")));
   this.m_parentBarItem_Insert.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Insert.Enabled")));
   this.m_parentBarItem_Insert.ID = "MenuEinfuegen";
   this.m_parentBarItem_Insert.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Insert.ImageIndex")));
   this.m_parentBarItem_Insert.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Insert.IsRecentlyUsedItem")));
   this.m_parentBarItem_Insert.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Insert.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Insert.PaintStyle")));
   this.m_parentBarItem_Insert.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Insert.ParentStyle")));
   this.m_parentBarItem_Insert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Insert.Shortcut")));
   this.m_parentBarItem_Insert.ShortcutText = resources.GetString("m_parentBarItem_Insert.ShortcutText");
   this.m_parentBarItem_Insert.Text = resources.GetString("m_parentBarItem_Insert.Text");
   this.m_parentBarItem_Insert.Tooltip = resources.GetString("m_parentBarItem_Insert.Tooltip");
   this.m_parentBarItem_Insert.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Insert.UsePartialMenus")));
   this.m_parentBarItem_Insert.Visible = ((bool)(resources.GetObject("m_parentBarItem_Insert.Visible")));
   // 
   // m_parentBarItem_View
   // 
   this.m_parentBarItem_View.CategoryIndex = 0;
   this.m_parentBarItem_View.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_View.CloseOnClick")));
   this.m_parentBarItem_View.Enabled = ((bool)(resources.GetObject("m_parentBarItem_View.Enabled")));
   this.m_parentBarItem_View.ID = "MenuAnsicht";
   this.m_parentBarItem_View.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_View.ImageIndex")));
   this.m_parentBarItem_View.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_View.IsRecentlyUsedItem")));
   this.m_parentBarItem_View.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_View_Netzwerk_Menu,
            this.m_barItem_View_Rangierung_Menu,
            this.m_barItem_View_Topologie_Menu,
            this.m_barItem_View_Toolbar,
            this.m_barItem_View_Statusbar,
            this.m_BarItem_View_Reporter});
   this.m_parentBarItem_View.LargeImageList = this.m_IconList;
   this.m_parentBarItem_View.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_View.PaintStyle")));
   this.m_parentBarItem_View.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_View.ParentStyle")));
   this.m_parentBarItem_View.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("m_parentBarItem_View.SeparatorIndices"))),
            ((int)(resources.GetObject("m_parentBarItem_View.SeparatorIndices1")))});
   this.m_parentBarItem_View.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_View.Shortcut")));
   this.m_parentBarItem_View.ShortcutText = resources.GetString("m_parentBarItem_View.ShortcutText");
   this.m_parentBarItem_View.Text = resources.GetString("m_parentBarItem_View.Text");
   this.m_parentBarItem_View.Tooltip = resources.GetString("m_parentBarItem_View.Tooltip");
   this.m_parentBarItem_View.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_View.UsePartialMenus")));
   this.m_parentBarItem_View.Visible = ((bool)(resources.GetObject("m_parentBarItem_View.Visible")));
   // 
   // m_barItem_View_Netzwerk_Menu
   // 
   this.m_barItem_View_Netzwerk_Menu.CategoryIndex = 3;
   this.m_barItem_View_Netzwerk_Menu.Checked = true;
   this.m_barItem_View_Netzwerk_Menu.Enabled = ((bool)(resources.GetObject("m_barItem_View_Netzwerk_Menu.Enabled")));
   this.m_barItem_View_Netzwerk_Menu.ID = "MenuAnsichtNetzwerk";
   this.m_barItem_View_Netzwerk_Menu.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Netzwerk_Menu.ImageIndex")));
   this.m_barItem_View_Netzwerk_Menu.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Netzwerk_Menu.IsRecentlyUsedItem")));
   this.m_barItem_View_Netzwerk_Menu.LargeImageList = this.m_IconList;
   this.m_barItem_View_Netzwerk_Menu.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Netzwerk_Menu.PaintStyle")));
   this.m_barItem_View_Netzwerk_Menu.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Netzwerk_Menu.Shortcut")));
   this.m_barItem_View_Netzwerk_Menu.ShortcutText = resources.GetString("m_barItem_View_Netzwerk_Menu.ShortcutText");
   this.m_barItem_View_Netzwerk_Menu.Text = resources.GetString("m_barItem_View_Netzwerk_Menu.Text");
   this.m_barItem_View_Netzwerk_Menu.Tooltip = resources.GetString("m_barItem_View_Netzwerk_Menu.Tooltip");
   this.m_barItem_View_Netzwerk_Menu.Visible = ((bool)(resources.GetObject("m_barItem_View_Netzwerk_Menu.Visible")));
   this.m_barItem_View_Netzwerk_Menu.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_barItem_View_Rangierung_Menu
   // 
   this.m_barItem_View_Rangierung_Menu.CategoryIndex = 3;
   this.m_barItem_View_Rangierung_Menu.Enabled = ((bool)(resources.GetObject("m_barItem_View_Rangierung_Menu.Enabled")));
   this.m_barItem_View_Rangierung_Menu.ID = "MenuAnsichtRangierung";
   this.m_barItem_View_Rangierung_Menu.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Rangierung_Menu.ImageIndex")));
   this.m_barItem_View_Rangierung_Menu.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Rangierung_Menu.IsRecentlyUsedItem")));
   this.m_barItem_View_Rangierung_Menu.LargeImageList = this.m_IconList;
   this.m_barItem_View_Rangierung_Menu.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Rangierung_Menu.PaintStyle")));
   this.m_barItem_View_Rangierung_Menu.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Rangierung_Menu.Shortcut")));
   this.m_barItem_View_Rangierung_Menu.ShortcutText = resources.GetString("m_barItem_View_Rangierung_Menu.ShortcutText");
   this.m_barItem_View_Rangierung_Menu.Text = resources.GetString("m_barItem_View_Rangierung_Menu.Text");
   this.m_barItem_View_Rangierung_Menu.Tooltip = resources.GetString("m_barItem_View_Rangierung_Menu.Tooltip");
   this.m_barItem_View_Rangierung_Menu.Visible = ((bool)(resources.GetObject("m_barItem_View_Rangierung_Menu.Visible")));
   this.m_barItem_View_Rangierung_Menu.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_barItem_View_Topologie_Menu
   // 
   this.m_barItem_View_Topologie_Menu.CategoryIndex = 3;
   this.m_barItem_View_Topologie_Menu.Enabled = ((bool)(resources.GetObject("m_barItem_View_Topologie_Menu.Enabled")));
   this.m_barItem_View_Topologie_Menu.ID = "MenuAnsichtTopologie";
   this.m_barItem_View_Topologie_Menu.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Topologie_Menu.ImageIndex")));
   this.m_barItem_View_Topologie_Menu.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Topologie_Menu.IsRecentlyUsedItem")));
   this.m_barItem_View_Topologie_Menu.LargeImageList = this.m_IconList;
   this.m_barItem_View_Topologie_Menu.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Topologie_Menu.PaintStyle")));
   this.m_barItem_View_Topologie_Menu.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Topologie_Menu.Shortcut")));
   this.m_barItem_View_Topologie_Menu.ShortcutText = resources.GetString("m_barItem_View_Topologie_Menu.ShortcutText");
   this.m_barItem_View_Topologie_Menu.Text = resources.GetString("m_barItem_View_Topologie_Menu.Text");
   this.m_barItem_View_Topologie_Menu.Tooltip = resources.GetString("m_barItem_View_Topologie_Menu.Tooltip");
   this.m_barItem_View_Topologie_Menu.Visible = ((bool)(resources.GetObject("m_barItem_View_Topologie_Menu.Visible")));
   this.m_barItem_View_Topologie_Menu.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_barItem_View_Toolbar
   // 
   this.m_barItem_View_Toolbar.CategoryIndex = 3;
   this.m_barItem_View_Toolbar.Checked = true;
   this.m_barItem_View_Toolbar.Enabled = ((bool)(resources.GetObject("m_barItem_View_Toolbar.Enabled")));
   this.m_barItem_View_Toolbar.ID = "MenuAnsichtToolbar";
   this.m_barItem_View_Toolbar.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Toolbar.ImageIndex")));
   this.m_barItem_View_Toolbar.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Toolbar.IsRecentlyUsedItem")));
   this.m_barItem_View_Toolbar.LargeImageList = this.m_IconList;
   this.m_barItem_View_Toolbar.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Toolbar.PaintStyle")));
   this.m_barItem_View_Toolbar.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Toolbar.Shortcut")));
   this.m_barItem_View_Toolbar.ShortcutText = resources.GetString("m_barItem_View_Toolbar.ShortcutText");
   this.m_barItem_View_Toolbar.Text = resources.GetString("m_barItem_View_Toolbar.Text");
   this.m_barItem_View_Toolbar.Tooltip = resources.GetString("m_barItem_View_Toolbar.Tooltip");
   this.m_barItem_View_Toolbar.Visible = ((bool)(resources.GetObject("m_barItem_View_Toolbar.Visible")));
   this.m_barItem_View_Toolbar.Click += new System.EventHandler(this.On_Bar_ShowHide);
   // 
   // m_barItem_View_Statusbar
   // 
   this.m_barItem_View_Statusbar.CategoryIndex = 3;
   this.m_barItem_View_Statusbar.Checked = true;
   this.m_barItem_View_Statusbar.Enabled = ((bool)(resources.GetObject("m_barItem_View_Statusbar.Enabled")));
   this.m_barItem_View_Statusbar.ID = "MenuAnsichtStatusbar";
   this.m_barItem_View_Statusbar.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Statusbar.ImageIndex")));
   this.m_barItem_View_Statusbar.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Statusbar.IsRecentlyUsedItem")));
   this.m_barItem_View_Statusbar.LargeImageList = this.m_IconList;
   this.m_barItem_View_Statusbar.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Statusbar.PaintStyle")));
   this.m_barItem_View_Statusbar.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Statusbar.Shortcut")));
   this.m_barItem_View_Statusbar.ShortcutText = resources.GetString("m_barItem_View_Statusbar.ShortcutText");
   this.m_barItem_View_Statusbar.Text = resources.GetString("m_barItem_View_Statusbar.Text");
   this.m_barItem_View_Statusbar.Tooltip = resources.GetString("m_barItem_View_Statusbar.Tooltip");
   this.m_barItem_View_Statusbar.Visible = ((bool)(resources.GetObject("m_barItem_View_Statusbar.Visible")));
   this.m_barItem_View_Statusbar.Click += new System.EventHandler(this.On_Bar_ShowHide);
   // 
   // m_BarItem_View_Reporter
   // 
   this.m_BarItem_View_Reporter.CategoryIndex = 3;
   this.m_BarItem_View_Reporter.Enabled = ((bool)(resources.GetObject("m_BarItem_View_Reporter.Enabled")));
   this.m_BarItem_View_Reporter.ID = "MenuAnsichtReporter";
   this.m_BarItem_View_Reporter.ImageIndex = ((int)(resources.GetObject("m_BarItem_View_Reporter.ImageIndex")));
   this.m_BarItem_View_Reporter.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_View_Reporter.IsRecentlyUsedItem")));
   this.m_BarItem_View_Reporter.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_View_Reporter.PaintStyle")));
   this.m_BarItem_View_Reporter.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_View_Reporter.Shortcut")));
   this.m_BarItem_View_Reporter.ShortcutText = resources.GetString("m_BarItem_View_Reporter.ShortcutText");
   this.m_BarItem_View_Reporter.Text = resources.GetString("m_BarItem_View_Reporter.Text");
   this.m_BarItem_View_Reporter.Tooltip = resources.GetString("m_BarItem_View_Reporter.Tooltip");
   this.m_BarItem_View_Reporter.Visible = ((bool)(resources.GetObject("m_BarItem_View_Reporter.Visible")));
   this.m_BarItem_View_Reporter.Click += new System.EventHandler(this.On_View_Reporter);
   // 
   // m_parentBarItem_Window
   // 
   this.m_parentBarItem_Window.CategoryIndex = 0;
   this.m_parentBarItem_Window.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Window.CloseOnClick")));
   this.m_parentBarItem_Window.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Window.Enabled")));
   this.m_parentBarItem_Window.ID = "MenuFenster";
   this.m_parentBarItem_Window.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Window.ImageIndex")));
   this.m_parentBarItem_Window.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Window.IsRecentlyUsedItem")));
   this.m_parentBarItem_Window.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Window.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Window.PaintStyle")));
   this.m_parentBarItem_Window.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Window.ParentStyle")));
   this.m_parentBarItem_Window.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Window.Shortcut")));
   this.m_parentBarItem_Window.ShortcutText = resources.GetString("m_parentBarItem_Window.ShortcutText");
   this.m_parentBarItem_Window.Text = resources.GetString("m_parentBarItem_Window.Text");
   this.m_parentBarItem_Window.Tooltip = resources.GetString("m_parentBarItem_Window.Tooltip");
   this.m_parentBarItem_Window.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Window.UsePartialMenus")));
   this.m_parentBarItem_Window.Visible = ((bool)(resources.GetObject("m_parentBarItem_Window.Visible")));
   // 
   // m_parentBarItem_Help
   // 
   this.m_parentBarItem_Help.CategoryIndex = 0;
   this.m_parentBarItem_Help.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Help.CloseOnClick")));
   this.m_parentBarItem_Help.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Help.Enabled")));
   this.m_parentBarItem_Help.ID = "MenuHilfe";
   this.m_parentBarItem_Help.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Help.ImageIndex")));
   this.m_parentBarItem_Help.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Help.IsRecentlyUsedItem")));
   this.m_parentBarItem_Help.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Help_Index,
            this.m_barItem_Help_Usage,
            this.m_barItem_Help_About});
   this.m_parentBarItem_Help.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Help.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Help.PaintStyle")));
   this.m_parentBarItem_Help.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Help.ParentStyle")));
   this.m_parentBarItem_Help.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("m_parentBarItem_Help.SeparatorIndices")))});
   this.m_parentBarItem_Help.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Help.Shortcut")));
   this.m_parentBarItem_Help.ShortcutText = resources.GetString("m_parentBarItem_Help.ShortcutText");
   this.m_parentBarItem_Help.Text = resources.GetString("m_parentBarItem_Help.Text");
   this.m_parentBarItem_Help.Tooltip = resources.GetString("m_parentBarItem_Help.Tooltip");
   this.m_parentBarItem_Help.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Help.UsePartialMenus")));
   this.m_parentBarItem_Help.Visible = ((bool)(resources.GetObject("m_parentBarItem_Help.Visible")));
   // 
   // m_barItem_Help_Index
   // 
   this.m_barItem_Help_Index.CategoryIndex = 4;
   this.m_barItem_Help_Index.Enabled = ((bool)(resources.GetObject("m_barItem_Help_Index.Enabled")));
   this.m_barItem_Help_Index.ID = "MenuHilfeHilfethemen";
   this.m_barItem_Help_Index.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_Index.ImageIndex")));
   this.m_barItem_Help_Index.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_Index.IsRecentlyUsedItem")));
   this.m_barItem_Help_Index.LargeImageList = this.m_IconList;
   this.m_barItem_Help_Index.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_Index.PaintStyle")));
   this.m_barItem_Help_Index.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_Index.Shortcut")));
   this.m_barItem_Help_Index.ShortcutText = resources.GetString("m_barItem_Help_Index.ShortcutText");
   this.m_barItem_Help_Index.Text = resources.GetString("m_barItem_Help_Index.Text");
   this.m_barItem_Help_Index.Tooltip = resources.GetString("m_barItem_Help_Index.Tooltip");
   this.m_barItem_Help_Index.Visible = ((bool)(resources.GetObject("m_barItem_Help_Index.Visible")));
   this.m_barItem_Help_Index.Click += new System.EventHandler(this.On_barItem_Help_Click);
   // 
   // m_barItem_Help_Usage
   // 
   this.m_barItem_Help_Usage.CategoryIndex = 4;
   this.m_barItem_Help_Usage.Enabled = ((bool)(resources.GetObject("m_barItem_Help_Usage.Enabled")));
   this.m_barItem_Help_Usage.ID = "MenuHilfeHilfebenutzen";
   this.m_barItem_Help_Usage.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_Usage.ImageIndex")));
   this.m_barItem_Help_Usage.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_Usage.IsRecentlyUsedItem")));
   this.m_barItem_Help_Usage.LargeImageList = this.m_IconList;
   this.m_barItem_Help_Usage.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_Usage.PaintStyle")));
   this.m_barItem_Help_Usage.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_Usage.Shortcut")));
   this.m_barItem_Help_Usage.ShortcutText = resources.GetString("m_barItem_Help_Usage.ShortcutText");
   this.m_barItem_Help_Usage.Text = resources.GetString("m_barItem_Help_Usage.Text");
   this.m_barItem_Help_Usage.Tooltip = resources.GetString("m_barItem_Help_Usage.Tooltip");
   this.m_barItem_Help_Usage.Visible = ((bool)(resources.GetObject("m_barItem_Help_Usage.Visible")));
   this.m_barItem_Help_Usage.Click += new System.EventHandler(this.On_barItem_Help_Click);
   // 
   // m_barItem_Help_About
   // 
   this.m_barItem_Help_About.CategoryIndex = 4;
   this.m_barItem_Help_About.Enabled = ((bool)(resources.GetObject("m_barItem_Help_About.Enabled")));
   this.m_barItem_Help_About.ID = "MenuHilfeInfo";
   this.m_barItem_Help_About.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_About.ImageIndex")));
   this.m_barItem_Help_About.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_About.IsRecentlyUsedItem")));
   this.m_barItem_Help_About.LargeImageList = this.m_IconList;
   this.m_barItem_Help_About.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_About.PaintStyle")));
   this.m_barItem_Help_About.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_About.Shortcut")));
   this.m_barItem_Help_About.ShortcutText = resources.GetString("m_barItem_Help_About.ShortcutText");
   this.m_barItem_Help_About.Text = resources.GetString("m_barItem_Help_About.Text");
   this.m_barItem_Help_About.Tooltip = resources.GetString("m_barItem_Help_About.Tooltip");
   this.m_barItem_Help_About.Visible = ((bool)(resources.GetObject("m_barItem_Help_About.Visible")));
   this.m_barItem_Help_About.Click += new System.EventHandler(this.On_barItem_Help_About_Click);
   // 
   // m_parentBarItem_Record
   // 
   this.m_parentBarItem_Record.CategoryIndex = 0;
   this.m_parentBarItem_Record.CloseOnClick = ((bool)(resources.GetObject("m_parentBarItem_Record.CloseOnClick")));
   this.m_parentBarItem_Record.Enabled = ((bool)(resources.GetObject("m_parentBarItem_Record.Enabled")));
   this.m_parentBarItem_Record.ID = "MenuAufzeichnung";
   this.m_parentBarItem_Record.ImageIndex = ((int)(resources.GetObject("m_parentBarItem_Record.ImageIndex")));
   this.m_parentBarItem_Record.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_parentBarItem_Record.IsRecentlyUsedItem")));
   this.m_parentBarItem_Record.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Record_Play,
            this.m_barItem_Record_Start,
            this.m_barItem_Record_Stop});
   this.m_parentBarItem_Record.LargeImageList = this.m_IconList;
   this.m_parentBarItem_Record.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_parentBarItem_Record.PaintStyle")));
   this.m_parentBarItem_Record.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_parentBarItem_Record.ParentStyle")));
   this.m_parentBarItem_Record.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("m_parentBarItem_Record.SeparatorIndices")))});
   this.m_parentBarItem_Record.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_parentBarItem_Record.Shortcut")));
   this.m_parentBarItem_Record.ShortcutText = resources.GetString("m_parentBarItem_Record.ShortcutText");
   this.m_parentBarItem_Record.Text = resources.GetString("m_parentBarItem_Record.Text");
   this.m_parentBarItem_Record.Tooltip = resources.GetString("m_parentBarItem_Record.Tooltip");
   this.m_parentBarItem_Record.UsePartialMenus = ((bool)(resources.GetObject("m_parentBarItem_Record.UsePartialMenus")));
   this.m_parentBarItem_Record.Visible = ((bool)(resources.GetObject("m_parentBarItem_Record.Visible")));
   // 
   // m_barItem_Record_Play
   // 
   this.m_barItem_Record_Play.CategoryIndex = 7;
   this.m_barItem_Record_Play.Enabled = ((bool)(resources.GetObject("m_barItem_Record_Play.Enabled")));
   this.m_barItem_Record_Play.ID = "MenuAufzeichnungWiedergeben";
   this.m_barItem_Record_Play.ImageIndex = ((int)(resources.GetObject("m_barItem_Record_Play.ImageIndex")));
   this.m_barItem_Record_Play.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Record_Play.IsRecentlyUsedItem")));
   this.m_barItem_Record_Play.LargeImageList = this.m_IconList;
   this.m_barItem_Record_Play.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Record_Play.PaintStyle")));
   this.m_barItem_Record_Play.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Record_Play.Shortcut")));
   this.m_barItem_Record_Play.ShortcutText = resources.GetString("m_barItem_Record_Play.ShortcutText");
   this.m_barItem_Record_Play.Text = resources.GetString("m_barItem_Record_Play.Text");
   this.m_barItem_Record_Play.Tooltip = resources.GetString("m_barItem_Record_Play.Tooltip");
   this.m_barItem_Record_Play.Visible = ((bool)(resources.GetObject("m_barItem_Record_Play.Visible")));
   this.m_barItem_Record_Play.Click += new System.EventHandler(this.On_barItem_Record_Play_Click);
   // 
   // m_barItem_Record_Start
   // 
   this.m_barItem_Record_Start.CategoryIndex = 7;
   this.m_barItem_Record_Start.Enabled = ((bool)(resources.GetObject("m_barItem_Record_Start.Enabled")));
   this.m_barItem_Record_Start.ID = "MenuAufzeichnungStarten";
   this.m_barItem_Record_Start.ImageIndex = ((int)(resources.GetObject("m_barItem_Record_Start.ImageIndex")));
   this.m_barItem_Record_Start.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Record_Start.IsRecentlyUsedItem")));
   this.m_barItem_Record_Start.LargeImageList = this.m_IconList;
   this.m_barItem_Record_Start.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Record_Start.PaintStyle")));
   this.m_barItem_Record_Start.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Record_Start.Shortcut")));
   this.m_barItem_Record_Start.ShortcutText = resources.GetString("m_barItem_Record_Start.ShortcutText");
   this.m_barItem_Record_Start.Text = resources.GetString("m_barItem_Record_Start.Text");
   this.m_barItem_Record_Start.Tooltip = resources.GetString("m_barItem_Record_Start.Tooltip");
   this.m_barItem_Record_Start.Visible = ((bool)(resources.GetObject("m_barItem_Record_Start.Visible")));
   this.m_barItem_Record_Start.Click += new System.EventHandler(this.On_barItem_Record_Start_Click);
   // 
   // m_barItem_Record_Stop
   // 
   this.m_barItem_Record_Stop.CategoryIndex = 7;
   this.m_barItem_Record_Stop.Enabled = ((bool)(resources.GetObject("m_barItem_Record_Stop.Enabled")));
   this.m_barItem_Record_Stop.ID = "MenuAufzeichnungBeenden";
   this.m_barItem_Record_Stop.ImageIndex = ((int)(resources.GetObject("m_barItem_Record_Stop.ImageIndex")));
   this.m_barItem_Record_Stop.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Record_Stop.IsRecentlyUsedItem")));
   this.m_barItem_Record_Stop.LargeImageList = this.m_IconList;
   this.m_barItem_Record_Stop.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Record_Stop.PaintStyle")));
   this.m_barItem_Record_Stop.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Record_Stop.Shortcut")));
   this.m_barItem_Record_Stop.ShortcutText = resources.GetString("m_barItem_Record_Stop.ShortcutText");
   this.m_barItem_Record_Stop.Text = resources.GetString("m_barItem_Record_Stop.Text");
   this.m_barItem_Record_Stop.Tooltip = resources.GetString("m_barItem_Record_Stop.Tooltip");
   this.m_barItem_Record_Stop.Visible = ((bool)(resources.GetObject("m_barItem_Record_Stop.Visible")));
   this.m_barItem_Record_Stop.Click += new System.EventHandler(this.On_barItem_Record_Stop_Click);
   // 
   // m_bar_SyskonBar
   // 
   this.m_bar_SyskonBar.AllowCustomizing = false;
   this.m_bar_SyskonBar.BarName = resources.GetString("m_bar_SyskonBar.BarName");
   this.m_bar_SyskonBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(56));
   this.m_bar_SyskonBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_View_Netzwerk,
            this.m_barItem_View_Rangierung,
            this.m_barItem_View_Topologie});
   this.m_bar_SyskonBar.Manager = this.m_MainFrameBarManager;
   // 
   // m_barItem_View_Netzwerk
   // 
   this.m_barItem_View_Netzwerk.CategoryIndex = 1;
   this.m_barItem_View_Netzwerk.Enabled = ((bool)(resources.GetObject("m_barItem_View_Netzwerk.Enabled")));
   this.m_barItem_View_Netzwerk.ID = "ToolbarNetzwerk";
   this.m_barItem_View_Netzwerk.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Netzwerk.ImageIndex")));
   this.m_barItem_View_Netzwerk.ImageList = this.m_LargeIconList;
   this.m_barItem_View_Netzwerk.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Netzwerk.IsRecentlyUsedItem")));
   this.m_barItem_View_Netzwerk.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Netzwerk.PaintStyle")));
   this.m_barItem_View_Netzwerk.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Netzwerk.Shortcut")));
   this.m_barItem_View_Netzwerk.ShortcutText = resources.GetString("m_barItem_View_Netzwerk.ShortcutText");
   this.m_barItem_View_Netzwerk.Text = resources.GetString("m_barItem_View_Netzwerk.Text");
   this.m_barItem_View_Netzwerk.Tooltip = resources.GetString("m_barItem_View_Netzwerk.Tooltip");
   this.m_barItem_View_Netzwerk.Visible = ((bool)(resources.GetObject("m_barItem_View_Netzwerk.Visible")));
   this.m_barItem_View_Netzwerk.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_LargeIconList
   // 
   this.m_LargeIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
   this.m_LargeIconList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_LargeIconList.ImageSize")));
   this.m_LargeIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_LargeIconList.ImageStream")));
   this.m_LargeIconList.TransparentColor = System.Drawing.Color.Transparent;
   // 
   // m_barItem_View_Rangierung
   // 
   this.m_barItem_View_Rangierung.CategoryIndex = 1;
   this.m_barItem_View_Rangierung.Enabled = ((bool)(resources.GetObject("m_barItem_View_Rangierung.Enabled")));
   this.m_barItem_View_Rangierung.ID = "ToolbarRangierung";
   this.m_barItem_View_Rangierung.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Rangierung.ImageIndex")));
   this.m_barItem_View_Rangierung.ImageList = this.m_LargeIconList;
   this.m_barItem_View_Rangierung.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Rangierung.IsRecentlyUsedItem")));
   this.m_barItem_View_Rangierung.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Rangierung.PaintStyle")));
   this.m_barItem_View_Rangierung.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Rangierung.Shortcut")));
   this.m_barItem_View_Rangierung.ShortcutText = resources.GetString("m_barItem_View_Rangierung.ShortcutText");
   this.m_barItem_View_Rangierung.Text = resources.GetString("m_barItem_View_Rangierung.Text");
   this.m_barItem_View_Rangierung.Tooltip = resources.GetString("m_barItem_View_Rangierung.Tooltip");
   this.m_barItem_View_Rangierung.Visible = ((bool)(resources.GetObject("m_barItem_View_Rangierung.Visible")));
   this.m_barItem_View_Rangierung.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_barItem_View_Topologie
   // 
   this.m_barItem_View_Topologie.CategoryIndex = 1;
   this.m_barItem_View_Topologie.Enabled = ((bool)(resources.GetObject("m_barItem_View_Topologie.Enabled")));
   this.m_barItem_View_Topologie.ID = "ToolbarTopologie";
   this.m_barItem_View_Topologie.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Topologie.ImageIndex")));
   this.m_barItem_View_Topologie.ImageList = this.m_LargeIconList;
   this.m_barItem_View_Topologie.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Topologie.IsRecentlyUsedItem")));
   this.m_barItem_View_Topologie.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Topologie.PaintStyle")));
   this.m_barItem_View_Topologie.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Topologie.Shortcut")));
   this.m_barItem_View_Topologie.ShortcutText = resources.GetString("m_barItem_View_Topologie.ShortcutText");
   this.m_barItem_View_Topologie.Text = resources.GetString("m_barItem_View_Topologie.Text");
   this.m_barItem_View_Topologie.Tooltip = resources.GetString("m_barItem_View_Topologie.Tooltip");
   this.m_barItem_View_Topologie.Visible = ((bool)(resources.GetObject("m_barItem_View_Topologie.Visible")));
   this.m_barItem_View_Topologie.Click += new System.EventHandler(this.On_ChangeView_Click);
   // 
   // m_bar_Toolbar
   // 
   this.m_bar_Toolbar.AllowCustomizing = false;
   this.m_bar_Toolbar.BarName = resources.GetString("m_bar_Toolbar.BarName");
   this.m_bar_Toolbar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(88));
   this.m_bar_Toolbar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Station_Save,
            this.m_barItem_Station_Print,
            this.m_barItem_Edit_Undo,
            this.m_barItem_Edit_Redo});
   this.m_bar_Toolbar.Manager = this.m_MainFrameBarManager;
   this.m_bar_Toolbar.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("m_bar_Toolbar.SeparatorIndices")))});
   // 
   // m_barItem_View_SyskonBar
   // 
   this.m_barItem_View_SyskonBar.CategoryIndex = 3;
   this.m_barItem_View_SyskonBar.Checked = true;
   this.m_barItem_View_SyskonBar.Enabled = ((bool)(resources.GetObject("m_barItem_View_SyskonBar.Enabled")));
   this.m_barItem_View_SyskonBar.ID = "MenuAnsichtViewbar";
   this.m_barItem_View_SyskonBar.ImageIndex = ((int)(resources.GetObject("m_barItem_View_SyskonBar.ImageIndex")));
   this.m_barItem_View_SyskonBar.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_SyskonBar.IsRecentlyUsedItem")));
   this.m_barItem_View_SyskonBar.LargeImageList = this.m_IconList;
   this.m_barItem_View_SyskonBar.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_SyskonBar.PaintStyle")));
   this.m_barItem_View_SyskonBar.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_SyskonBar.Shortcut")));
   this.m_barItem_View_SyskonBar.ShortcutText = resources.GetString("m_barItem_View_SyskonBar.ShortcutText");
   this.m_barItem_View_SyskonBar.Text = resources.GetString("m_barItem_View_SyskonBar.Text");
   this.m_barItem_View_SyskonBar.Tooltip = resources.GetString("m_barItem_View_SyskonBar.Tooltip");
   this.m_barItem_View_SyskonBar.Visible = ((bool)(resources.GetObject("m_barItem_View_SyskonBar.Visible")));
   this.m_barItem_View_SyskonBar.Click += new System.EventHandler(this.On_Bar_ShowHide);
   // 
   // m_barItem_Help_Context
   // 
   this.m_barItem_Help_Context.CategoryIndex = 4;
   this.m_barItem_Help_Context.Enabled = ((bool)(resources.GetObject("m_barItem_Help_Context.Enabled")));
   this.m_barItem_Help_Context.ID = "MenuHilfeHilfezumKontext";
   this.m_barItem_Help_Context.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_Context.ImageIndex")));
   this.m_barItem_Help_Context.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_Context.IsRecentlyUsedItem")));
   this.m_barItem_Help_Context.LargeImageList = this.m_IconList;
   this.m_barItem_Help_Context.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_Context.PaintStyle")));
   this.m_barItem_Help_Context.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_Context.Shortcut")));
   this.m_barItem_Help_Context.ShortcutText = resources.GetString("m_barItem_Help_Context.ShortcutText");
   this.m_barItem_Help_Context.Text = resources.GetString("m_barItem_Help_Context.Text");
   this.m_barItem_Help_Context.Tooltip = resources.GetString("m_barItem_Help_Context.Tooltip");
   this.m_barItem_Help_Context.Visible = ((bool)(resources.GetObject("m_barItem_Help_Context.Visible")));
   // 
   // m_barItem_Help_Introduction
   // 
   this.m_barItem_Help_Introduction.CategoryIndex = 4;
   this.m_barItem_Help_Introduction.Enabled = ((bool)(resources.GetObject("m_barItem_Help_Introduction.Enabled")));
   this.m_barItem_Help_Introduction.ID = "MenuHilfeEinfuehrung";
   this.m_barItem_Help_Introduction.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_Introduction.ImageIndex")));
   this.m_barItem_Help_Introduction.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_Introduction.IsRecentlyUsedItem")));
   this.m_barItem_Help_Introduction.LargeImageList = this.m_IconList;
   this.m_barItem_Help_Introduction.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_Introduction.PaintStyle")));
   this.m_barItem_Help_Introduction.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_Introduction.Shortcut")));
   this.m_barItem_Help_Introduction.ShortcutText = resources.GetString("m_barItem_Help_Introduction.ShortcutText");
   this.m_barItem_Help_Introduction.Text = resources.GetString("m_barItem_Help_Introduction.Text");
   this.m_barItem_Help_Introduction.Tooltip = resources.GetString("m_barItem_Help_Introduction.Tooltip");
   this.m_barItem_Help_Introduction.Visible = ((bool)(resources.GetObject("m_barItem_Help_Introduction.Visible")));
   // 
   // m_barItem_Help_FirstSteps
   // 
   this.m_barItem_Help_FirstSteps.CategoryIndex = 4;
   this.m_barItem_Help_FirstSteps.Enabled = ((bool)(resources.GetObject("m_barItem_Help_FirstSteps.Enabled")));
   this.m_barItem_Help_FirstSteps.ID = "MenuHilfeErsteSchritte";
   this.m_barItem_Help_FirstSteps.ImageIndex = ((int)(resources.GetObject("m_barItem_Help_FirstSteps.ImageIndex")));
   this.m_barItem_Help_FirstSteps.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Help_FirstSteps.IsRecentlyUsedItem")));
   this.m_barItem_Help_FirstSteps.LargeImageList = this.m_IconList;
   this.m_barItem_Help_FirstSteps.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Help_FirstSteps.PaintStyle")));
   this.m_barItem_Help_FirstSteps.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Help_FirstSteps.Shortcut")));
   this.m_barItem_Help_FirstSteps.ShortcutText = resources.GetString("m_barItem_Help_FirstSteps.ShortcutText");
   this.m_barItem_Help_FirstSteps.Text = resources.GetString("m_barItem_Help_FirstSteps.Text");
   this.m_barItem_Help_FirstSteps.Tooltip = resources.GetString("m_barItem_Help_FirstSteps.Tooltip");
   this.m_barItem_Help_FirstSteps.Visible = ((bool)(resources.GetObject("m_barItem_Help_FirstSteps.Visible")));
   // 
   // m_BarItem_Station_ImportSubstationSection_C
   // 
   this.m_BarItem_Station_ImportSubstationSection_C.CategoryIndex = 8;
   this.m_BarItem_Station_ImportSubstationSection_C.Enabled = ((bool)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.Enabled")));
   this.m_BarItem_Station_ImportSubstationSection_C.ID = "MenuStationImportSubstationSection_C";
   this.m_BarItem_Station_ImportSubstationSection_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.ImageIndex")));
   this.m_BarItem_Station_ImportSubstationSection_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.IsRecentlyUsedItem")));
   this.m_BarItem_Station_ImportSubstationSection_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.PaintStyle")));
   this.m_BarItem_Station_ImportSubstationSection_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.Shortcut")));
   this.m_BarItem_Station_ImportSubstationSection_C.ShortcutText = resources.GetString("m_BarItem_Station_ImportSubstationSection_C.ShortcutText");
   this.m_BarItem_Station_ImportSubstationSection_C.Text = resources.GetString("m_BarItem_Station_ImportSubstationSection_C.Text");
   this.m_BarItem_Station_ImportSubstationSection_C.Tooltip = resources.GetString("m_BarItem_Station_ImportSubstationSection_C.Tooltip");
   this.m_BarItem_Station_ImportSubstationSection_C.Visible = ((bool)(resources.GetObject("m_BarItem_Station_ImportSubstationSection_C.Visible")));
   this.m_BarItem_Station_ImportSubstationSection_C.Click += new System.EventHandler(this.On_barItem_Station_Import_SubstationSection_Click);
   // 
   // m_barItem_Edit_ReassignVirtualMACAddresses
   // 
   this.m_barItem_Edit_ReassignVirtualMACAddresses.CategoryIndex = 2;
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Enabled = ((bool)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.Enabled")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.ID = "MenuBearbeitenVirtuelleMACAdressenNeuVergeben";
   this.m_barItem_Edit_ReassignVirtualMACAddresses.ImageIndex = ((int)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.ImageIndex")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.IsRecentlyUsedItem")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.MergeOrder = 5;
   this.m_barItem_Edit_ReassignVirtualMACAddresses.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.PaintStyle")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.Shortcut")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.ShortcutText = resources.GetString("m_barItem_Edit_ReassignVirtualMACAddresses.ShortcutText");
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Text = resources.GetString("m_barItem_Edit_ReassignVirtualMACAddresses.Text");
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Tooltip = resources.GetString("m_barItem_Edit_ReassignVirtualMACAddresses.Tooltip");
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Visible = ((bool)(resources.GetObject("m_barItem_Edit_ReassignVirtualMACAddresses.Visible")));
   this.m_barItem_Edit_ReassignVirtualMACAddresses.Click += new System.EventHandler(this.On_barItem_Edit_ReassignVirtualMACAddresses_Click);
   // 
   // m_SmallIconList
   // 
   this.m_SmallIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
   this.m_SmallIconList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_SmallIconList.ImageSize")));
   this.m_SmallIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_SmallIconList.ImageStream")));
   this.m_SmallIconList.TransparentColor = System.Drawing.Color.Transparent;
   // 
   // m_barItem_Window_Hide
   // 
   this.m_barItem_Window_Hide.CategoryIndex = 7;
   this.m_barItem_Window_Hide.Enabled = ((bool)(resources.GetObject("m_barItem_Window_Hide.Enabled")));
   this.m_barItem_Window_Hide.ID = "Ausblenden";
   this.m_barItem_Window_Hide.ImageIndex = ((int)(resources.GetObject("m_barItem_Window_Hide.ImageIndex")));
   this.m_barItem_Window_Hide.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Window_Hide.IsRecentlyUsedItem")));
   this.m_barItem_Window_Hide.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Window_Hide.PaintStyle")));
   this.m_barItem_Window_Hide.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Window_Hide.Shortcut")));
   this.m_barItem_Window_Hide.ShortcutText = resources.GetString("m_barItem_Window_Hide.ShortcutText");
   this.m_barItem_Window_Hide.Text = resources.GetString("m_barItem_Window_Hide.Text");
   this.m_barItem_Window_Hide.Tooltip = resources.GetString("m_barItem_Window_Hide.Tooltip");
   this.m_barItem_Window_Hide.Visible = ((bool)(resources.GetObject("m_barItem_Window_Hide.Visible")));
   // 
   // m_OpenFileDialog
   // 
   this.m_OpenFileDialog.Filter = resources.GetString("m_OpenFileDialog.Filter");
   this.m_OpenFileDialog.RestoreDirectory = true;
   this.m_OpenFileDialog.Title = resources.GetString("m_OpenFileDialog.Title");
   // 
   // m_saveFileDialog_Record
   // 
   this.m_saveFileDialog_Record.Filter = resources.GetString("m_saveFileDialog_Record.Filter");
   this.m_saveFileDialog_Record.Title = resources.GetString("m_saveFileDialog_Record.Title");
   // 
   // m_openFileDialog_Record
   // 
   this.m_openFileDialog_Record.Filter = resources.GetString("m_openFileDialog_Record.Filter");
   this.m_openFileDialog_Record.Title = resources.GetString("m_openFileDialog_Record.Title");
   // 
   // m_statusBar
   // 
   this.m_statusBar.AccessibleDescription = resources.GetString("m_statusBar.AccessibleDescription");
   this.m_statusBar.AccessibleName = resources.GetString("m_statusBar.AccessibleName");
   this.m_statusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_statusBar.Anchor")));
   this.m_statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_statusBar.BackgroundImage")));
   this.m_statusBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_statusBar.Dock")));
   this.m_statusBar.Enabled = ((bool)(resources.GetObject("m_statusBar.Enabled")));
   this.m_statusBar.Font = ((System.Drawing.Font)(resources.GetObject("m_statusBar.Font")));
   this.m_HelpProvider.SetHelpKeyword(this.m_statusBar, resources.GetString("m_statusBar.HelpKeyword"));
   this.m_HelpProvider.SetHelpNavigator(this.m_statusBar, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_statusBar.HelpNavigator"))));
   this.m_HelpProvider.SetHelpString(this.m_statusBar, resources.GetString("m_statusBar.HelpString"));
   this.m_statusBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_statusBar.ImeMode")));
   this.m_statusBar.Location = ((System.Drawing.Point)(resources.GetObject("m_statusBar.Location")));
   this.m_statusBar.Name = "m_statusBar";
   this.m_statusBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_statusBar.RightToLeft")));
   this.m_HelpProvider.SetShowHelp(this.m_statusBar, ((bool)(resources.GetObject("m_statusBar.ShowHelp"))));
   this.m_statusBar.Size = ((System.Drawing.Size)(resources.GetObject("m_statusBar.Size")));
   this.m_statusBar.TabIndex = ((int)(resources.GetObject("m_statusBar.TabIndex")));
   this.m_statusBar.Text = resources.GetString("m_statusBar.Text");
   this.m_statusBar.Visible = ((bool)(resources.GetObject("m_statusBar.Visible")));
   // 
   // m_openFileDialog_ICDImport
   // 
   this.m_openFileDialog_ICDImport.DefaultExt = "icd";
   this.m_openFileDialog_ICDImport.Filter = resources.GetString("m_openFileDialog_ICDImport.Filter");
   this.m_openFileDialog_ICDImport.Title = resources.GetString("m_openFileDialog_ICDImport.Title");
   // 
   // m_saveFileDialog_New
   // 
   this.m_saveFileDialog_New.DefaultExt = "kpf";
   this.m_saveFileDialog_New.Filter = resources.GetString("m_saveFileDialog_New.Filter");
   this.m_saveFileDialog_New.Title = resources.GetString("m_saveFileDialog_New.Title");
   // 
   // m_HelpProvider
   // 
   this.m_HelpProvider.HelpNamespace = resources.GetString("m_HelpProvider.HelpNamespace");
   // 
   // m_Panel_Subforms
   // 
   this.m_Panel_Subforms.AccessibleDescription = resources.GetString("m_Panel_Subforms.AccessibleDescription");
   this.m_Panel_Subforms.AccessibleName = resources.GetString("m_Panel_Subforms.AccessibleName");
   this.m_Panel_Subforms.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Subforms.Anchor")));
   this.m_Panel_Subforms.AutoScroll = ((bool)(resources.GetObject("m_Panel_Subforms.AutoScroll")));
   this.m_Panel_Subforms.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Subforms.AutoScrollMargin")));
   this.m_Panel_Subforms.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Subforms.AutoScrollMinSize")));
   this.m_Panel_Subforms.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Subforms.BackgroundImage")));
   this.m_Panel_Subforms.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Subforms.Dock")));
   this.m_Panel_Subforms.Enabled = ((bool)(resources.GetObject("m_Panel_Subforms.Enabled")));
   this.m_Panel_Subforms.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Subforms.Font")));
   this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Subforms, resources.GetString("m_Panel_Subforms.HelpKeyword"));
   this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Subforms, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Subforms.HelpNavigator"))));
   this.m_HelpProvider.SetHelpString(this.m_Panel_Subforms, resources.GetString("m_Panel_Subforms.HelpString"));
   this.m_Panel_Subforms.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Subforms.ImeMode")));
   this.m_Panel_Subforms.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Subforms.Location")));
   this.m_Panel_Subforms.Name = "m_Panel_Subforms";
   this.m_Panel_Subforms.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Subforms.RightToLeft")));
   this.m_HelpProvider.SetShowHelp(this.m_Panel_Subforms, ((bool)(resources.GetObject("m_Panel_Subforms.ShowHelp"))));
   this.m_Panel_Subforms.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Subforms.Size")));
   this.m_Panel_Subforms.TabIndex = ((int)(resources.GetObject("m_Panel_Subforms.TabIndex")));
   this.m_Panel_Subforms.Text = resources.GetString("m_Panel_Subforms.Text");
   this.m_Panel_Subforms.Visible = ((bool)(resources.GetObject("m_Panel_Subforms.Visible")));
   // 
   // m_saveFileDialog_Export_Device
   // 
   this.m_saveFileDialog_Export_Device.Filter = resources.GetString("m_saveFileDialog_Export_Device.Filter");
   this.m_saveFileDialog_Export_Device.RestoreDirectory = true;
   this.m_saveFileDialog_Export_Device.Title = resources.GetString("m_saveFileDialog_Export_Device.Title");
   // 
   // MainFrame
   // 
   this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
   this.AccessibleName = resources.GetString("$this.AccessibleName");
   this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
   this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
   this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
   this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
   this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
   this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
   this.Controls.Add(this.m_Panel_Subforms);
   this.Controls.Add(this.m_statusBar);
   this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
   this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
   this.m_HelpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
   this.m_HelpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
   this.m_HelpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
   this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
   this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
   this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
   this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
   this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
   this.Name = "MainFrame";
   this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
   this.m_HelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
   this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
   this.Text = resources.GetString("$this.Text");
   this.Closing += new System.ComponentModel.CancelEventHandler(this.On_MainFrame_Closing);
   this.Load += new System.EventHandler(this.On_MainFrame_Load);
   this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.On_Help_Requested);
   this.Activated += new System.EventHandler(this.On_MainFrame_Activated);
   ((System.ComponentModel.ISupportInitialize)(this.m_MainFrameBarManager)).EndInit();
   this.ResumeLayout(false);

  }
  #endregion
 }
}
