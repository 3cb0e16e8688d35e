using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf
{
	//	SessionObject
	public enum ContainerSelectorType
	{
		/// <summary>
		/// Implicit values start at 0, so LNode is this enum's default.
		/// </summary>
		LNode,
		ConnectivityNode,
		DeviceExport,
		AccessPointSelection,
	}

	//  SessionHandling
	public delegate bool EventHandlerChangeView(System.Windows.Forms.Form form);

	// IEC61850.IecWorkbench
	interface IMergeMenu
	{
		/// <summary>
		/// Without an access modifier this interface is internal to its assembly.
		/// </summary>
		object[] GetMenu(string menu);
		object[] GetGroupBegins(string menu);
		object[] GetToolbarItems();

		object[] GetObjectsToPrint();

		Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager GetMainFrameBarManager();
	}

	//Achtung!!!! Diese Enumeration enthält NICHT UIManager.png sondern auch andere bilder!!!
    public enum Icons
	{  // Aenderungen im Image Verzeichnis muessen hier auch nachgepflegt werden
		/// <summary>
		/// Values are implicit positions from Undo = 0, so Record is 17 and SclVoltageLevel 18.
		/// Inserting or reordering a member renumbers every one after it.
		/// </summary>
		Undo,					//FenbeliaIcon16_Pfeil_Rechts.png
		Redo,					//FenbeliaIcon16_Pfeil_Links.png
		Save,					//FenbeliaIcon16_Diskette.png
		SaveAll,				//FenbeliaIcon16_4_Disketten.png
		PageSetup,				//FenbeliaIcon16_PageSetup.png
		Print,					//FenbeliaIcon16_Print.png
		Paste,					//FenbeliaIcon16_Paste.png
		Copy,					//FenbeliaIcon16_Copy.png
		Cut,					//FenbeliaIcon16_Cut.png
		Delete,					//FenbeliaIcon16_Radierer_1.png
		Publizieren,			//FenbeliaIcon16_Blitz.png FenbeliaIcon16_Weltkugel.gif
		ExpandAll,				//FenbeliaIcon16_Expand-all.png
		CollapseAll,			//FenbeliaIcon16_Absteigend.png
		Help,					//FenbeliaIcon16_Fragezeichen.png
		ContextHelp,			//Help_CatchIt___22_16x16.png
		Play,
		Stop,
		Record,

		//IEC61850.Properties.Resources (IecToolBarManager)
		//ToolBar in Topologie
		SclVoltageLevel,		//"Container_SVL.ico",
		SclBay,					//"Bay.ico"
		SclDevice,				//"SclDevice.ico"
		SclSubdevice,			//"SclDevice_onActiveGround.ico"
		SclConNode,				//"SclReference.ico"
		SclLNode,				//"Container_CNOD.ico"
		SclConnection,			//"SclConnection.ico"

		//ToolBar in Rangierung
		SclIED,					//"Container_IED.ico"--TreeView
		SclLDevice,				//"Container_LD.ico"--TreeView
		SclLN,					//"Container_LN.ico" --TreeView == IEDObject.ico
		SclDO,					//"Container_DO.ico"
		SclConnectedAP,			//"Container_CAP.ico"
		SclServer,				//"Container_SRV.ico" == Server == IEDServer.ico
		SclSubstation,			//"Container_SST.ico"
		SclSubNetwork,			//"Container_SNW.ico"
		SclAccessPoint,			//"Container_AP.ico"
		SclLN0,					// IEC61850Conf.Resources.Container_LN0.ico"
		SiemensGooseApplication,//Nur Rangierung -- TreeView: SiemensGoosePublish.ico & SiemensGooseSubscribe.ico
		/// <summary>
		/// SortAtoZ sits among the GOOSE entries; only its position (36) fixes its value, not the
		/// comment grouping.
		/// </summary>
		SortAtoZ,
		NonSiemensGooseApplication,//Nur Rangierung -- TreeView: NonSiemensGooseSubscribe.ico
		SclDA,					// IEC61850Conf.Resources.SclDA.ico"
		AutomaticAddressing,
		DefaultSubnetwork,		// IEC61850Conf.Resources.DefaultSubnetwork.ico"
		DefaultSubnetworkSelected,

		//IEC61850.Properties.Resources (Help)
		HelpInfoAbout,			//FenbeliaIcon16_Info.png
		/// <summary>
		/// Shares its image file with Help, yet the two members keep distinct values, 13 and 43.
		/// </summary>
		HelpUsingHelp,			//FenbeliaIcon16_Fragezeichen.png
		//"FenbeliaIcon16_Drucker.png"
		PrintPreview,
		//FenbeliaIcon16_Fenster-Pos_Properties.png
		PropertyWindow,		  
		//FenbeliaIcon16_Fenster-Pos_Quell.png
		SourceCatWindow,		  
		//FenbeliaIcon16_Fenster-Pos_Ziel.png
		TargetCatWindow,			
		//FenbeliaIcon16_Fenster-Pos_Aktiv-Ref.png
		GroupWindow,	
		SiemensReportApplication,//Nur Rangierung -- TreeView: SiemensReportSubscribe.ico
		DeleteAll,//Nur Rangierung 
		Open,//Nur SCD Bearbeiter
		New, //Nur SCD Bearbeiter
		Import, 
		Export, 
		NonSiemensReportApplikation, //Nur Rangierung -- TreeView: NonSiemensReportSubscribe.ico
		SclDataSet,
		/// <summary>
		/// Unknown ends the list at 57; any member added before it raises its value.
		/// </summary>
		Unknown
    }

	// Image indexes of the network view (MainFrame's icon list)
	public enum MyIconList
	{
		SubNetworkNormal = Icons.SclSubNetwork,
		AutoAddressing = Icons.AutomaticAddressing,
		SubstationSectionImport = Icons.Import,
		Properties = Icons.PropertyWindow,
	}

	// Image indexes of the routing view (MainFrame's icon list)
	public enum Images
	{
		GL_SAS_16_x_16 = Icons.SiemensReportApplication,
	}
}
