/*
 * Shows the destination logical node of one allocation as a tree of catalogue objects and lets the
 * user pick one of them as the completion target. The constructor builds the root node from the
 * allocation's DestinationLNBase and adds its first-level children from CatalogueProvider. Each
 * child is marked Transparent when GetAllocStateForDestinationObject returns FitToSelection, and
 * Inactive otherwise. Deeper levels load lazily on expand. OK, double-click and Enter accept only
 * a single node that is allocatable and Transparent; Escape closes with Abort. Callers read
 * CompletePossible and SelectedObject afterwards.
 */
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Zusammenfassung für CompleteDialog.
	/// </summary>
	public class CompleteDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tree-list view that renders into m_GridControl_Complete. It is created in the
		/// constructor with two columns.
		/// </summary>
		private TreeListView				m_CompleteCatalog;

		private System.Windows.Forms.Button m_Button_OK;
		private System.Windows.Forms.Button m_Button_Cancel;

		private System.Windows.Forms.Panel m_Panel_All;
		private System.Windows.Forms.Panel m_Panel_GridControl;
		private System.Windows.Forms.Panel m_Panel_Buttons;

		private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl_Complete;

		private System.Windows.Forms.Label m_Label_LNBaseText;
		private System.Windows.Forms.Label m_Label_LNText;

		/// <summary>
		/// Becomes true only when at least one first-level child got FitToSelection. It stays false
		/// after an early return or when the node has no children.
		/// </summary>
		private bool m_CompletePossible = false;
		private ApplicationBase				m_AppBase = null;
		private string	m_HelpProviderNamespace = null;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Not reachable from outside the class; instances come only from the public constructor.
		/// </summary>
		private CompleteDialog()
		{}

		public CompleteDialog(ApplicationBase app, GroupingListNode node)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			//
			// Tastatureingabe für das Fenster aktivieren

			this.KeyDown += new KeyEventHandler(this.On_KeyDown);
			// The grid is wired to On_KeyDown too, so Escape and Enter are handled while the grid
			// has focus.
			m_GridControl_Complete.KeyDown += new KeyEventHandler(this.On_KeyDown);

			// TLV der Source;
			m_CompleteCatalog = new TreeListView(m_GridControl_Complete, this);
			// The column keys are turned into header text by On_CreateColumnHeader.
			m_CompleteCatalog.AddColumn("Name_Rangierung");
			m_CompleteCatalog.AddColumn("SiprotecText");			
			// Callbacks für die Anzeigen-Generierung
			m_CompleteCatalog.CreateVisualizer += new EventHandlerCreateVisualizer(VisualizerFactory.CreateTLVVisualizer);

			// Callbacks für eine Wertänderung einzelner Items
			m_CompleteCatalog.BeforeExpand += new EventHandlerExpandCollapseNode(this.On_BeforeExpand);
			m_CompleteCatalog.CreateColumnHeader += new EventHandlerCreateColumnHeader(this.On_CreateColumnHeader);
			m_CompleteCatalog.SelectedNodesEvent += new EventHandlerSelectedNodes(this.On_SelectedNodesEvent);
			m_CompleteCatalog.DoubleClick += new EventHandlerDoubleClick(this.On_DoubleClick);


			//
			// Grid - Spaltenbreite
			m_GridControl_Complete.SetColWidth(1,1,147);			
			// Sets widths for grid columns 1 and 2, one for each added column.
			m_GridControl_Complete.SetColWidth(2,2,250);	

			// keine Tastatureingaben, diese sollen in den Dialog geleitet werden
			m_GridControl_Complete.WantEnterKey		= false;
			// Together with WantEnterKey, these settings leave Enter, Escape and Tab to the
			// dialog, so On_KeyDown can close it.
			m_GridControl_Complete.WantEscapeKey	= false;
			m_GridControl_Complete.WantTabKey		= false;

			
			m_CompletePossible				= false;
			// On early return the tree has columns but no nodes, m_AppBase stays null and
			// CompletePossible stays false.
			if( (node == null) || !( node.Tag is Allocation ) || (app == null) )
				return;

			m_AppBase = app;

			Allocation thisAlloc = (node.Tag as Allocation);
			// An empty destination name is shown as "Not available".
			this.m_Label_LNText.Text = ((thisAlloc.DestinationName != string.Empty) ? thisAlloc.DestinationName : "Not available");

			SclContainer destLNBase		= thisAlloc.DestinationLNBase;						// Destination : ld

			// Paired with EndUpdate below, so the tree is filled without redrawing each added
			// node.
			m_CompleteCatalog.BeginUpdate();

			#region Aufbau der complete-Ansicht .....
			//
			// --- Root - Element anlegen - Name entspricht der LN
			TreeListViewNode				extensionRootNode = new TreeListViewNode(destLNBase);
			// 
			m_CompleteCatalog.Nodes.Add(extensionRootNode);

			// Catalogue-Informationen holen (Datenobjekte der LN)
			ArrayList collExtDO = CatalogueProvider.GetChilds(destLNBase, false/*check elements*/, m_AppBase);
			// zumindest ein Element vorhanden ?
			if( (collExtDO != null) && collExtDO.Count > 0)
			{
				// The single allocation is wrapped in a list because InvalidateSelection is passed
				// an ArrayList.
				ArrayList allocationArr = new ArrayList();
				allocationArr.Add(thisAlloc);
				CatalogueProvider.InvalidateSelection(allocationArr);

				// dominierende LN
				SclLNBase dominatorLNBase = thisAlloc.DestinationLNBase;

				// für LN die DO-Elemente anlegen
				foreach(SclContainer extDOItem in collExtDO)
				{
					// Node anlegen
					TreeListViewNode extDONode = new TreeListViewNode(extDOItem);
					
					// Only flags whether children exist; they are loaded in On_BeforeExpand when
					// the node is first expanded.
					extDONode.Nodes.HasUnloadedChilds = CatalogueProvider.HasChilds(extDOItem, false/*check readyness*/, m_AppBase);
	
					// Zuordnungsversuch : Target-Linien
					// ist Destination belegbar (Reverse/ Balken)

					if(CatalogueProvider.GetAllocStateForDestinationObject(extDOItem, 
							// Destination; dominierende LN
							dominatorLNBase, 
							// Source; wer will alles auf den dominierendenNode ?
							(ArrayList)null) == CatalogueProvider.AllocState.FitToSelection )
					{
						// dh. das Element ist neuer "Dominator" für selektierte Enden
						// hier eine LN/ DO
						extDONode.Effect = TreeListViewNodeEffects.Transparent;

						// One fitting child is enough to make completion possible.
						this.m_CompletePossible = true;
					}
					else
					{						
						// Inactive nodes can never enable OK or close the dialog, because both
						// checks require Transparent.
						extDONode.Effect = TreeListViewNodeEffects.Inactive;
					}

					// dem Stamm das DO hinzufügen
					extensionRootNode.Nodes.Add(extDONode);
				}
				// Expanded so the first child level is visible immediately.
				extensionRootNode.Expand();								
			}
			else
			{
				// No children: only the root node is shown.
				this.m_CompletePossible = false;
			}			
			#endregion			

			m_CompleteCatalog.EndUpdate();					
			// The dialog opens with the root node selected.
			m_CompleteCatalog.SelectedNodes		= new TreeListViewNode[] {extensionRootNode};
		}

		/// <summary>
		/// Bereinigung der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CompleteDialog));
			this.m_Button_OK = new System.Windows.Forms.Button();
			this.m_Button_Cancel = new System.Windows.Forms.Button();
			this.m_Panel_GridControl = new System.Windows.Forms.Panel();
			this.m_GridControl_Complete = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.m_Panel_Buttons = new System.Windows.Forms.Panel();
			this.m_Panel_All = new System.Windows.Forms.Panel();
			this.m_Label_LNText = new System.Windows.Forms.Label();
			this.m_Label_LNBaseText = new System.Windows.Forms.Label();
			this.m_Panel_GridControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Complete)).BeginInit();
			this.m_Panel_Buttons.SuspendLayout();
			this.m_Panel_All.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Button_OK
			// 
			this.m_Button_OK.AccessibleDescription = resources.GetString("m_Button_OK.AccessibleDescription");
			this.m_Button_OK.AccessibleName = resources.GetString("m_Button_OK.AccessibleName");
			this.m_Button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_OK.Anchor")));
			this.m_Button_OK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.BackgroundImage")));
			this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_Button_OK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_OK.Dock")));
			this.m_Button_OK.Enabled = ((bool)(resources.GetObject("m_Button_OK.Enabled")));
			this.m_Button_OK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_OK.FlatStyle")));
			this.m_Button_OK.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_OK.Font")));
			this.m_Button_OK.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.Image")));
			this.m_Button_OK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.ImageAlign")));
			this.m_Button_OK.ImageIndex = ((int)(resources.GetObject("m_Button_OK.ImageIndex")));
			this.m_Button_OK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_OK.ImeMode")));
			this.m_Button_OK.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_OK.Location")));
			this.m_Button_OK.Name = "m_Button_OK";
			this.m_Button_OK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_OK.RightToLeft")));
			this.m_Button_OK.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_OK.Size")));
			this.m_Button_OK.TabIndex = ((int)(resources.GetObject("m_Button_OK.TabIndex")));
			this.m_Button_OK.Text = resources.GetString("m_Button_OK.Text");
			this.m_Button_OK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.TextAlign")));
			this.m_Button_OK.Visible = ((bool)(resources.GetObject("m_Button_OK.Visible")));
			// 
			// m_Button_Cancel
			// 
			this.m_Button_Cancel.AccessibleDescription = resources.GetString("m_Button_Cancel.AccessibleDescription");
			this.m_Button_Cancel.AccessibleName = resources.GetString("m_Button_Cancel.AccessibleName");
			this.m_Button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Cancel.Anchor")));
			this.m_Button_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.BackgroundImage")));
			this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Button_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Cancel.Dock")));
			this.m_Button_Cancel.Enabled = ((bool)(resources.GetObject("m_Button_Cancel.Enabled")));
			this.m_Button_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Cancel.FlatStyle")));
			this.m_Button_Cancel.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Cancel.Font")));
			this.m_Button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.Image")));
			this.m_Button_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.ImageAlign")));
			this.m_Button_Cancel.ImageIndex = ((int)(resources.GetObject("m_Button_Cancel.ImageIndex")));
			this.m_Button_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Cancel.ImeMode")));
			this.m_Button_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Cancel.Location")));
			this.m_Button_Cancel.Name = "m_Button_Cancel";
			this.m_Button_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Cancel.RightToLeft")));
			this.m_Button_Cancel.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Cancel.Size")));
			this.m_Button_Cancel.TabIndex = ((int)(resources.GetObject("m_Button_Cancel.TabIndex")));
			this.m_Button_Cancel.Text = resources.GetString("m_Button_Cancel.Text");
			this.m_Button_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.TextAlign")));
			this.m_Button_Cancel.Visible = ((bool)(resources.GetObject("m_Button_Cancel.Visible")));
			// 
			// m_Panel_GridControl
			// 
			this.m_Panel_GridControl.AccessibleDescription = resources.GetString("m_Panel_GridControl.AccessibleDescription");
			this.m_Panel_GridControl.AccessibleName = resources.GetString("m_Panel_GridControl.AccessibleName");
			this.m_Panel_GridControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_GridControl.Anchor")));
			this.m_Panel_GridControl.AutoScroll = ((bool)(resources.GetObject("m_Panel_GridControl.AutoScroll")));
			this.m_Panel_GridControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_GridControl.AutoScrollMargin")));
			this.m_Panel_GridControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_GridControl.AutoScrollMinSize")));
			this.m_Panel_GridControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_GridControl.BackgroundImage")));
			this.m_Panel_GridControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Panel_GridControl.Controls.Add(this.m_GridControl_Complete);
			this.m_Panel_GridControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_GridControl.Dock")));
			this.m_Panel_GridControl.Enabled = ((bool)(resources.GetObject("m_Panel_GridControl.Enabled")));
			this.m_Panel_GridControl.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_GridControl.Font")));
			this.m_Panel_GridControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_GridControl.ImeMode")));
			this.m_Panel_GridControl.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_GridControl.Location")));
			this.m_Panel_GridControl.Name = "m_Panel_GridControl";
			this.m_Panel_GridControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_GridControl.RightToLeft")));
			this.m_Panel_GridControl.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_GridControl.Size")));
			this.m_Panel_GridControl.TabIndex = ((int)(resources.GetObject("m_Panel_GridControl.TabIndex")));
			this.m_Panel_GridControl.Text = resources.GetString("m_Panel_GridControl.Text");
			this.m_Panel_GridControl.Visible = ((bool)(resources.GetObject("m_Panel_GridControl.Visible")));
			// 
			// m_GridControl_Complete
			// 
			this.m_GridControl_Complete.AccessibleDescription = resources.GetString("m_GridControl_Complete.AccessibleDescription");
			this.m_GridControl_Complete.AccessibleName = resources.GetString("m_GridControl_Complete.AccessibleName");
			this.m_GridControl_Complete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_GridControl_Complete.Anchor")));
			this.m_GridControl_Complete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_GridControl_Complete.BackgroundImage")));
			this.m_GridControl_Complete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_GridControl_Complete.Dock")));
			this.m_GridControl_Complete.Enabled = ((bool)(resources.GetObject("m_GridControl_Complete.Enabled")));
			this.m_GridControl_Complete.Font = ((System.Drawing.Font)(resources.GetObject("m_GridControl_Complete.Font")));
			this.m_GridControl_Complete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_GridControl_Complete.ImeMode")));
			this.m_GridControl_Complete.Location = ((System.Drawing.Point)(resources.GetObject("m_GridControl_Complete.Location")));
			this.m_GridControl_Complete.Name = "m_GridControl_Complete";
			this.m_GridControl_Complete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_GridControl_Complete.RightToLeft")));
			this.m_GridControl_Complete.Size = new System.Drawing.Size(397, 194);
			this.m_GridControl_Complete.TabIndex = ((int)(resources.GetObject("m_GridControl_Complete.TabIndex")));
			this.m_GridControl_Complete.Text = resources.GetString("m_GridControl_Complete.Text");
			this.m_GridControl_Complete.Visible = ((bool)(resources.GetObject("m_GridControl_Complete.Visible")));
			// 
			// m_Panel_Buttons
			// 
			this.m_Panel_Buttons.AccessibleDescription = resources.GetString("m_Panel_Buttons.AccessibleDescription");
			this.m_Panel_Buttons.AccessibleName = resources.GetString("m_Panel_Buttons.AccessibleName");
			this.m_Panel_Buttons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Buttons.Anchor")));
			this.m_Panel_Buttons.AutoScroll = ((bool)(resources.GetObject("m_Panel_Buttons.AutoScroll")));
			this.m_Panel_Buttons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.AutoScrollMargin")));
			this.m_Panel_Buttons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.AutoScrollMinSize")));
			this.m_Panel_Buttons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Buttons.BackgroundImage")));
			this.m_Panel_Buttons.Controls.Add(this.m_Button_Cancel);
			this.m_Panel_Buttons.Controls.Add(this.m_Button_OK);
			this.m_Panel_Buttons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Buttons.Dock")));
			this.m_Panel_Buttons.Enabled = ((bool)(resources.GetObject("m_Panel_Buttons.Enabled")));
			this.m_Panel_Buttons.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Buttons.Font")));
			this.m_Panel_Buttons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Buttons.ImeMode")));
			this.m_Panel_Buttons.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Buttons.Location")));
			this.m_Panel_Buttons.Name = "m_Panel_Buttons";
			this.m_Panel_Buttons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Buttons.RightToLeft")));
			this.m_Panel_Buttons.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.Size")));
			this.m_Panel_Buttons.TabIndex = ((int)(resources.GetObject("m_Panel_Buttons.TabIndex")));
			this.m_Panel_Buttons.Text = resources.GetString("m_Panel_Buttons.Text");
			this.m_Panel_Buttons.Visible = ((bool)(resources.GetObject("m_Panel_Buttons.Visible")));
			// 
			// m_Panel_All
			// 
			this.m_Panel_All.AccessibleDescription = resources.GetString("m_Panel_All.AccessibleDescription");
			this.m_Panel_All.AccessibleName = resources.GetString("m_Panel_All.AccessibleName");
			this.m_Panel_All.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_All.Anchor")));
			this.m_Panel_All.AutoScroll = ((bool)(resources.GetObject("m_Panel_All.AutoScroll")));
			this.m_Panel_All.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_All.AutoScrollMargin")));
			this.m_Panel_All.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_All.AutoScrollMinSize")));
			this.m_Panel_All.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_All.BackgroundImage")));
			this.m_Panel_All.Controls.Add(this.m_Label_LNText);
			this.m_Panel_All.Controls.Add(this.m_Label_LNBaseText);
			this.m_Panel_All.Controls.Add(this.m_Panel_GridControl);
			this.m_Panel_All.Controls.Add(this.m_Panel_Buttons);
			this.m_Panel_All.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_All.Dock")));
			this.m_Panel_All.Enabled = ((bool)(resources.GetObject("m_Panel_All.Enabled")));
			this.m_Panel_All.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_All.Font")));
			this.m_Panel_All.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_All.ImeMode")));
			this.m_Panel_All.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_All.Location")));
			this.m_Panel_All.Name = "m_Panel_All";
			this.m_Panel_All.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_All.RightToLeft")));
			this.m_Panel_All.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_All.Size")));
			this.m_Panel_All.TabIndex = ((int)(resources.GetObject("m_Panel_All.TabIndex")));
			this.m_Panel_All.Text = resources.GetString("m_Panel_All.Text");
			this.m_Panel_All.Visible = ((bool)(resources.GetObject("m_Panel_All.Visible")));
			// 
			// m_Label_LNText
			// 
			this.m_Label_LNText.AccessibleDescription = resources.GetString("m_Label_LNText.AccessibleDescription");
			this.m_Label_LNText.AccessibleName = resources.GetString("m_Label_LNText.AccessibleName");
			this.m_Label_LNText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_LNText.Anchor")));
			this.m_Label_LNText.AutoSize = ((bool)(resources.GetObject("m_Label_LNText.AutoSize")));
			this.m_Label_LNText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_Label_LNText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_LNText.Dock")));
			this.m_Label_LNText.Enabled = ((bool)(resources.GetObject("m_Label_LNText.Enabled")));
			this.m_Label_LNText.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_LNText.Font")));
			this.m_Label_LNText.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_LNText.Image")));
			this.m_Label_LNText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_LNText.ImageAlign")));
			this.m_Label_LNText.ImageIndex = ((int)(resources.GetObject("m_Label_LNText.ImageIndex")));
			this.m_Label_LNText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_LNText.ImeMode")));
			this.m_Label_LNText.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_LNText.Location")));
			this.m_Label_LNText.Name = "m_Label_LNText";
			this.m_Label_LNText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_LNText.RightToLeft")));
			this.m_Label_LNText.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_LNText.Size")));
			this.m_Label_LNText.TabIndex = ((int)(resources.GetObject("m_Label_LNText.TabIndex")));
			this.m_Label_LNText.Text = resources.GetString("m_Label_LNText.Text");
			this.m_Label_LNText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_LNText.TextAlign")));
			this.m_Label_LNText.Visible = ((bool)(resources.GetObject("m_Label_LNText.Visible")));
			// 
			// m_Label_LNBaseText
			// 
			this.m_Label_LNBaseText.AccessibleDescription = resources.GetString("m_Label_LNBaseText.AccessibleDescription");
			this.m_Label_LNBaseText.AccessibleName = resources.GetString("m_Label_LNBaseText.AccessibleName");
			this.m_Label_LNBaseText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_LNBaseText.Anchor")));
			this.m_Label_LNBaseText.AutoSize = ((bool)(resources.GetObject("m_Label_LNBaseText.AutoSize")));
			this.m_Label_LNBaseText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_LNBaseText.Dock")));
			this.m_Label_LNBaseText.Enabled = ((bool)(resources.GetObject("m_Label_LNBaseText.Enabled")));
			this.m_Label_LNBaseText.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_LNBaseText.Font")));
			this.m_Label_LNBaseText.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_LNBaseText.Image")));
			this.m_Label_LNBaseText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_LNBaseText.ImageAlign")));
			this.m_Label_LNBaseText.ImageIndex = ((int)(resources.GetObject("m_Label_LNBaseText.ImageIndex")));
			this.m_Label_LNBaseText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_LNBaseText.ImeMode")));
			this.m_Label_LNBaseText.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_LNBaseText.Location")));
			this.m_Label_LNBaseText.Name = "m_Label_LNBaseText";
			this.m_Label_LNBaseText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_LNBaseText.RightToLeft")));
			this.m_Label_LNBaseText.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_LNBaseText.Size")));
			this.m_Label_LNBaseText.TabIndex = ((int)(resources.GetObject("m_Label_LNBaseText.TabIndex")));
			this.m_Label_LNBaseText.Text = resources.GetString("m_Label_LNBaseText.Text");
			this.m_Label_LNBaseText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_LNBaseText.TextAlign")));
			this.m_Label_LNBaseText.Visible = ((bool)(resources.GetObject("m_Label_LNBaseText.Visible")));
			// 
			// CompleteDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_Panel_All);
			this.DockPadding.Bottom = 14;
			this.DockPadding.Left = 14;
			this.DockPadding.Right = 14;
			this.DockPadding.Top = 10;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "CompleteDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.m_Panel_GridControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Complete)).EndInit();
			this.m_Panel_Buttons.ResumeLayout(false);
			this.m_Panel_All.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Meant to be read by the caller to decide whether the dialog's result is usable.
		/// </summary>
		public bool CompletePossible
		{
			get
			{		
				return m_CompletePossible;
			}
		}

		/// <summary>
		/// Returns null when nothing or more than one node is selected.
		/// </summary>
		public TreeListViewNode SelectedObject
		{
			get
			{
				TreeListViewNode[] oldnodes			= m_CompleteCatalog.SelectedNodes;
				return ( oldnodes != null && oldnodes.Length==1 ) ? oldnodes[0] : null;
			}
		}

		/// <summary>
		/// Loads children lazily. The flag is cleared before loading, so a second expand adds no
		/// duplicates. A null result leaves the node empty and is not retried.
		/// </summary>
		private void On_BeforeExpand(TreeListViewNode tlvn)
		{
			if((tlvn == null) || !tlvn.Nodes.HasUnloadedChilds)
				return;

			tlvn.Nodes.HasUnloadedChilds = false;

			// DO auslesen anhand des DA's
			ArrayList DOs = CatalogueProvider.GetChilds(tlvn.Tag as SclContainer, false, m_AppBase);
			// zumindest ein Element vorhanden ?
			if(DOs != null)
			{				
				foreach(SclContainer DO in DOs)
				{
					TreeListViewNode extChildNode = new TreeListViewNode( DO );
					extChildNode.Nodes.HasUnloadedChilds = CatalogueProvider.HasChilds(DO, false/*check readyness*/, m_AppBase);
					tlvn.Nodes.Add(extChildNode);
				}
			}			
		}

		/// <summary>
		/// If the message table lookup throws, the raw column key is used as the header.
		/// </summary>
		private string On_CreateColumnHeader(string columnkey)
		{
			string retVal = columnkey;
			try
			{
				retVal = MessageTable.GetTLVHeader(columnkey);
			}
			catch
			{}
			return retVal;
		}

		/// <summary>
		/// Eventhandler, der aufgerufen wird, wenn die selektierte Node im TLV geändert wird
		/// </summary>
		/// <param name="tlv">Eigenschaften des TLV:</param>
		/// <param name="nodes">selektierte Nodes:</param>
		private void On_SelectedNodesEvent(TreeListView tlv, TreeListViewNode[] nodes)
		{
			// No selection or a multi-selection disables OK.
			if(tlv == null || nodes == null || nodes.Length != 1)
			{
				this.m_Button_OK.Enabled = false;
			}
			else
			{
				// Both conditions must hold: an allocatable but Inactive node, for example, leaves
				// OK disabled.
				m_Button_OK.Enabled = CatalogueProvider.IsAllocatable(nodes[0].Tag, false/*check readyness*/, m_AppBase) && (nodes[0].Effect == TreeListViewNodeEffects.Transparent);
			}
		}

		/// <summary>
		/// DoubleClick -> Dialog mit OK abschließen, falls das Objekt zuordenbar ist
		/// </summary>
		/// <param name="node">Node:</param>
		private void On_DoubleClick(TreeListViewNode node)
		{
			// darf übergeben werden ...
			if(CatalogueProvider.IsAllocatable(node.Tag, false/*check readyness*/, m_AppBase) && (node.Effect == TreeListViewNodeEffects.Transparent))
			{				
				// Uses the same test as the OK button, but checks the clicked node directly
				// instead of the button state.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}	
		}

		/// <summary>
		/// Behandlung von Tastatureingaben: Abbruch mittels ESC bzw. Abschluß des Konfigurierungsvorgangs mittels ENTER
		/// </summary>
		private void On_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape closes with Abort, whereas the Cancel button returns Cancel.
			if(e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				this.DialogResult = DialogResult.Abort;
				this.Close();
				return;
			}

			// Enter is always consumed, but it closes the dialog only while OK is enabled.
			if(e.KeyCode == Keys.Enter)
			{
				// Control wollte Handling der EINGABE Taste
				e.Handled = true;
				if(m_Button_OK.Enabled)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}
	}
}
