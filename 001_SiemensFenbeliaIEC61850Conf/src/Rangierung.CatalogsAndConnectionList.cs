using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus;

using Siemens.Siprotec.SclNET;

using Siemens.PTD.Controls;
using Siemens.PTD.CommandHandling;


using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Form for managing allocations between components.
	/// </summary>
	public partial class Rangierung : Form, IMergeMenu, ISupportTLVContextMenu 
, ISupportGLContextMenu, IProvideContext
	{
		/// <summary>
		/// Fills a source or target catalogue with the access points of the IEDs that can take part
		/// in the selected application. A GOOSE application is one whose parent is a subnetwork, a
		/// report application one whose parent is a substation; any other item clears the list.
		/// </summary>
		private void BuildCatalog(TreeListView tlv, object item, bool source)
		{
			if (tlv == null) return;

			ApplicationBase app = item as ApplicationBase;
			if (app == null)
			{
				tlv.BeginUpdate();
				tlv.Reset();
				tlv.EndUpdate();
				return;
			}
			SclContainer parent = app.GetCorrespondingParentElement();
			bool station_goose = parent is SclSubNetwork;
			bool station_report = parent is SclSubstation;
			if (!station_goose && !station_report)
			{
				tlv.BeginUpdate();
				tlv.Reset();
				tlv.EndUpdate();
				return;
			}

			string key;
			if(station_goose)
			{
				// Keys 2 and 3 are the GOOSE source and target caches, keys 0 and 1 the report
				// ones, so each kind and side keeps its own node cache.
				key = m_CatalogKeys[source?2:3];
			}
			else
			{
				key = m_CatalogKeys[source?0:1];
			}

			tlv.BeginUpdate();

			// The selection is taken before Reset so it can be put back once the rebuilt list
			// holds the same cached node objects.
			TreeListViewNode[] selected = tlv.SelectedNodes;

			tlv.Reset();

			// Nodes are cached per catalogue key and reused on every rebuild, so children loaded
			// on an earlier expand stay loaded.
			if (!m_CatalogCaching.ContainsKey(key))
				m_CatalogCaching.Add(key, new Hashtable());
			Hashtable cached_nodes = m_CatalogCaching[key] as Hashtable;

			ArrayList access_points = CatalogueProvider.GetAccessPoints(app, source);
			foreach (SclAccessPoint ap in access_points)
			{
				if (ap == null) continue;
				SclIED ied = ap.Parent as SclIED;
				if (ied == null) continue;

				bool relevant;
				if (station_goose)
					relevant = IEDTools.IsGooseCapable(ied, source);
				else
					relevant = IEDTools.IsReportCapable(ied, source);
                if (!relevant) continue;

				// ----- Wenn IED relevant zum aktuellen CB fr das Quellen/Ziel...
				IEDObject iedo = new IEDObject(ap);

				// The "IED/AP" name is the cache key. Two access points giving the same string
				// share one node, so the first one built wins.
				string name = iedo.IED.name + "/" + iedo.AP.name;

				if (!cached_nodes.ContainsKey(name))
				{
					TreeListViewNode node = new TreeListViewNode(iedo);
                    node.Nodes.HasUnloadedChilds = CatalogueProvider.HasChilds(ap, source, app);
                    cached_nodes.Add(name, node);
				}
				tlv.Nodes.Add(cached_nodes[name] as TreeListViewNode);
			}

			// The first update block is closed before the selection is set, so the selection is
			// applied to the list in its new state.
			tlv.EndUpdate();
			tlv.BeginUpdate();

			tlv.SelectedNodes = selected;
			// If none of the earlier nodes remain, the first node is selected so the catalogue
			// never shows without a selection while it has entries.
			if ((tlv.SelectedNodes == null || (tlv.SelectedNodes.Length <= 0)) && tlv.Nodes.Count > 0)
				tlv.SelectedNodes = new TreeListViewNode[] {tlv.Nodes[0]};

			tlv.EndUpdate();
		}

		/// <summary>
		/// Loads children lazily on first expand. A node whose flag is already cleared, for example
		/// a cached one, is never filled a second time.
		/// </summary>
		private void On_Catalog_BeforeExpand(TreeListViewNode tlvn)
		{            
			if (tlvn == null || tlvn.TreeListView == null || !tlvn.Nodes.HasUnloadedChilds)
				return;

			// ----- Baum von Katalog anfordern.
			SclContainer cont = tlvn.Tag as SclContainer;
			if (cont == null)
			{
				IEDObject ied_obj = tlvn.Tag as IEDObject;
				if (ied_obj != null)
					cont = ied_obj.AP;
			}
			if (cont == null) return;

			tlvn.TreeListView.BeginUpdate();

			// ----- Dieser Schritt ist wichtig, hier muss das FLag zurckgesetzt werden. 
			// You have to set the HasUnloadedChilds Flag to false if u want to expand ur TreeListViewNode ...
			tlvn.Nodes.HasUnloadedChilds = false;

			// The side is decided by which control owns the node. Any catalogue other than the
			// source one counts as the target.
			bool src = (tlvn.TreeListView == m_SourceCatalog);

			// The application is taken only when exactly one explorer node is selected; otherwise
			// null is passed on to the provider.
			ApplicationBase app = null;
			if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1)
				if (m_StationExplorer.SelectedNodes[0] != null)
					app = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;
				
			ArrayList nodes = CatalogueProvider.GetChilds(cont, src, app);
			if (nodes != null)
				foreach (object node in nodes)
				{
					TreeListViewNode tlvnode = new TreeListViewNode(node);

					// Childs only for Nodes with Flag "HasUnloadedChilds" TRUE.
					tlvnode.Nodes.HasUnloadedChilds = CatalogueProvider.HasChilds(node as SclContainer, src, app);

					// Sorting 
					if (node is SclLN0) tlvnode.NoSort = true;					
                                        
                    tlvn.Nodes.Add(tlvnode);
				}

			tlvn.TreeListView.EndUpdate();
		}

		/// <summary>
		/// Insert and place are enabled only when every selected node is non-null, allocatable for
		/// this side and application, and not drawn as disabled. An empty selection disables both.
		/// </summary>
		private void On_Catalog_SelectedNodesEvent(TreeListView tlv, TreeListViewNode[] nodes)
		{
			bool b = false;

			bool source = (tlv == m_SourceCatalog);
			BarItem con = source?m_BarItem_Insert_Source:m_BarItem_Insert_Target;

			BarItem plaz = source?m_barItem_Source_Plazieren:m_barItem_Target_Plazieren;

			if ((nodes != null) && (nodes.Length > 0))
			{
				b = true;
				foreach (TreeListViewNode node in nodes)
				{
					if (node == null) 
					{
						b = false;
						break;
					}

					IEDObject iedo = node.Tag as IEDObject;
					object obj = (iedo != null)?iedo.IED:node.Tag;
					ApplicationBase app = null;
					if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1)
						if (m_StationExplorer.SelectedNodes[0] != null)
							app = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;
					
					if (!CatalogueProvider.IsAllocatable(obj, source, app) || 
                        node.Effect == TreeListViewNodeEffects.Disabled)
					{
						b = false;
						break;
					}
				}
			}
			// ----- Insert enabled ?
			con.Enabled = b;
			plaz.Enabled = b;
		}

		/// <summary>
		/// Makes sure, that the connection list gets the focus.
		/// </summary>
		private void On_Label_Connections_Click(object sender, EventArgs e)
		{
			m_GridControl_Connections.Focus();
			ActiveControl = m_GridControl_Connections;
		}

		/// <summary>
		/// Reagiert auf den Fokuswechsel der Controls.
		/// </summary>
		private void On_Control_Enter(object sender, EventArgs e)
		{
			if (sender == m_Label_Connections)
			{
				m_Label_Connections.BackColor = SystemColors.ActiveCaption;
				m_Label_Connections.ForeColor = SystemColors.ActiveCaptionText;
				
				m_GridControl_Connections.Focus();
				ActiveControl = m_GridControl_Connections;
			}
			else if (sender == m_GridControl_Connections)
			{
				m_Label_Connections.BackColor = SystemColors.ActiveCaption;
				m_Label_Connections.ForeColor = SystemColors.ActiveCaptionText;

				// ----- Enabled Wegnahme f³r Delete etc. hier, da sonst anderes Verhalten
				On_ConnectionList_SelectedNodesEvent(m_ConnectionList, m_ConnectionList.SelectedNodes);

				m_BarItem_Delete.Click += new EventHandler(On_ConnectionList_Delete);
			}
			else if (sender == m_GridControl_Source)
			{
				m_BarItem_Delete.Enabled =
				m_BarItem_Cut.Enabled =
				m_BarItem_Copy.Enabled =
				m_BarItem_Paste.Enabled = false;
			}
			else if (sender == m_GridControl_Target)
			{
				m_BarItem_Delete.Enabled =
				m_BarItem_Cut.Enabled =
				m_BarItem_Copy.Enabled =
				m_BarItem_Paste.Enabled = false;
			}
			else if (sender == m_StationExplorerGrid)
			{
				// The element at index 0 is read without a null check, unlike the other places
				// that read the explorer selection.
				if ((m_StationExplorer.SelectedNodes != null) && (m_StationExplorer.SelectedNodes.Length == 1) && (m_StationExplorer.SelectedNodes[0].Tag is ApplicationBase))
				{
					m_BarItem_Delete.Enabled = true;
					m_BarItem_Cut.Enabled =
					m_BarItem_Copy.Enabled =
					m_BarItem_Paste.Enabled = false;
				}
				else
				{
					m_BarItem_Delete.Enabled =
					m_BarItem_Cut.Enabled =
					m_BarItem_Copy.Enabled =
					m_BarItem_Paste.Enabled = false;					
				}

				m_BarItem_Delete.Click += new EventHandler(On_Station_Delete);
			}
			else if (sender == m_PropertyGrid)
			{
				m_BarItem_Delete.Enabled =
				m_BarItem_Cut.Enabled =
				m_BarItem_Copy.Enabled =
				m_BarItem_Paste.Enabled = false;
			}
		}

		/// <summary>
		/// Makes sure that all menu items are disabled leaving the GOOSE station explorer or connection list.
		/// </summary>
		private void On_Control_Leave(object sender, EventArgs e)
		{
			m_BarItem_Delete.Enabled = false;
			m_BarItem_Cut.Enabled = false;
			m_BarItem_Copy.Enabled = false;
			m_BarItem_Paste.Enabled = false;
			m_BarItem_Complete.Enabled = false;

			if (sender == m_Label_Connections)
			{
				m_Label_Connections.BackColor = SystemColors.Control;
				m_Label_Connections.ForeColor = SystemColors.ControlText;
			}
			else if (sender == m_GridControl_Connections)
			{
				m_Label_Connections.BackColor = SystemColors.Control;
				m_Label_Connections.ForeColor = SystemColors.ControlText;
				
				// Removing a fresh delegate still detaches the earlier one, since delegate
				// equality compares target and method.
				m_BarItem_Delete.Click -= new EventHandler(On_ConnectionList_Delete);
			}
			else if (sender == m_GridControl_Source)
			{
				return;
			}
			else if (sender == m_GridControl_Target)
			{
				return;
			}
			else if (sender == m_StationExplorerGrid)
			{

				m_BarItem_Delete.Click -= new EventHandler(On_Station_Delete);
			}
		}

		/// <summary>
		/// Inserts a new GOOSE application.
		/// </summary>
		private void On_Insert_GooseApplication(object sender, EventArgs e)
		{
			BarItem mi = sender as BarItem;
			if (mi == null) return;

			TreeListViewNode node = mi.Tag as TreeListViewNode;
			if (node == null) return;

			// The early return below closes the update block when the tag is not a subnetwork.
			m_StationExplorer.BeginUpdate();
			node.Expand();

			SclSubNetwork net = node.Tag as SclSubNetwork;
			if (net == null) { m_StationExplorer.EndUpdate(); return; }

			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			Siemens.Fenbelia.IEC61850Logic.Commands.CreateGooseApplication cgp = new Siemens.Fenbelia.IEC61850Logic.Commands.CreateGooseApplication();
			// The wait cursor is restored before the error box, so the message is not shown with
			// an hourglass.
			if (!cgp.Initialize(net) || !CommandManager.Instance.Execute(cgp))
			{
				this.Cursor = oldCursor;
				MessageBox.Show("Rangierung.CreateGooseApplicationFailed", MessageBoxButtons.OK, MessageBoxIcon.Error, net.name);
			}
			this.Cursor = oldCursor;

			m_StationExplorer.EndUpdate();
		}

		/// <summary>
		/// Inserts a new report application.
		/// </summary>
		private void On_Insert_IRApplication(object sender, EventArgs e)
		{
			BarItem mi = sender as BarItem;
			if (mi == null) return;

			TreeListViewNode node = mi.Tag as TreeListViewNode;
			if (node == null) return;

			m_StationExplorer.BeginUpdate();
			node.Expand();

			SclSubstation station = node.Tag as SclSubstation;
			if (station == null) { m_StationExplorer.EndUpdate(); return; }

			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			Siemens.Fenbelia.IEC61850Logic.Commands.CreateReportApplication crp = new Siemens.Fenbelia.IEC61850Logic.Commands.CreateReportApplication();
			// Initialize takes no argument here. The station is used only to name it in the error
			// message.
			if (!crp.Initialize() || !CommandManager.Instance.Execute(crp))
			{
				this.Cursor = oldCursor;
				MessageBox.Show("Rangierung.CreateReportApplicationFailed", MessageBoxButtons.OK, MessageBoxIcon.Error, station.name);
			}
			this.Cursor = oldCursor;

			m_StationExplorer.EndUpdate();
		}

		/// <summary>
		/// Deletes the selected GOOSE application.
		/// </summary>
		private void On_Station_Delete(object sender, EventArgs e)
		{
			TreeListViewNode[] nodes = m_StationExplorer.SelectedNodes;
			if (nodes == null || nodes.Length != 1) return;
			ApplicationBase app = nodes[0].Tag as ApplicationBase;
			if (app == null) return;
			// An application that still holds non-deletable allocations is refused before any
			// command is built.
			if (app.NonDeletableAllocs.Count > 0)
			{
				MessageBox.Show("Rangierung.ApplicationNotDeletable", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			Siemens.Fenbelia.IEC61850Logic.Commands.DeleteApplication del = new Siemens.Fenbelia.IEC61850Logic.Commands.DeleteApplication();
			if (!del.Initialize(app) || !CommandManager.Instance.Execute(del))
			{
				this.Cursor = oldCursor;
				MessageBox.Show("Rangierung.DeleteApplicationFailed", MessageBoxButtons.OK, MessageBoxIcon.Error, app.Name);
			}
			this.Cursor = oldCursor;
		}

		/// <summary>
		/// Deletes the selected allocation.
		/// </summary>
		private void On_ConnectionList_Delete(object sender, EventArgs e)
		{
			// ----- Standardstate wiederherstellen.
			BarItem bi = sender as BarItem;
			if (bi != null) bi.Enabled = false;

			GroupingListNode[] nodes = m_ConnectionList.SelectedNodes;
			if (nodes == null) return;

            
			ArrayList alloc_nodes = new ArrayList();
			// A single non-allocation row, a group header or null, empties the list, so nothing is
			// deleted for a mixed selection.
			foreach (GroupingListNode node in nodes)
			{
				if (node != null && node.Tag is Allocation)
					alloc_nodes.Add(node.Tag);
				else
				{
					alloc_nodes.Clear();
					break;
				}
			}
			ApplicationBase app = null;
			{

				TreeListViewNode[] app_nodes = m_StationExplorer.SelectedNodes;
				if (app_nodes != null && app_nodes.Length == 1)
					if (app_nodes[0] != null)
						app = app_nodes[0].Tag as ApplicationBase;

				if ((alloc_nodes.Count < 1) || (app == null)) return;
				Allocation[] allocs = (Allocation[])alloc_nodes.ToArray(typeof(Allocation));

				string column = m_ConnectionList.SelectedColumn;
				// The selected column decides the scope. An empty column name means the whole row,
				// so both sides go. A null column means neither side, and the command is still
				// started with both flags false.
				bool delete_sources = 
					(column != null)
					&& ((column.Length == 0)
					||	(column == "Quelle")
					||	(column == "QuelleText"));
				bool delete_destinations = 
					(column != null)
					&& ((column.Length == 0)
					||	(column == "Ziel")
					||	(column == "ZielText"));

				// alten Cursor sichern (wieder restaurierung auf reale Wert)
				Cursor oldCursor = this.Cursor;
				// cursor sanduhr
				this.Cursor = Cursors.WaitCursor;

				AllocationActionResult ret = DoDeleteAllocations(allocs, app, delete_sources, delete_destinations);
				// UserCancel is not an error, so no message is shown for a declined confirmation.
				if(ret == AllocationActionResult.Error)
				{
					// ----- Fehler im Kommando z.B in der Validie ...

					this.Cursor = oldCursor;

					// The message names what was tried: whole allocations, sources only, or
					// targets only.
					string msg = "Rangierung.DeleteAllocations";
					// Wenn nur die Verbindung vom Target zum AE gelscht
					// werden soll, wird der []-Text entsprechend gesetzt
					if (delete_sources && !delete_destinations)
						msg = "Rangierung.DeleteSources";
					else if(!delete_sources && delete_destinations)
						msg = "Rangierung.DeleteDestinations";
					MessageBox.Show(msg);
				}

				this.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Checks for data inconstistency abd deletes the desired allocations carefully...
		/// </summary>
		private static AllocationActionResult DoDeleteAllocations(Allocation[] allocations, ApplicationBase app, bool source, bool target)
		{
			Siemens.Fenbelia.IEC61850Logic.Commands.DeleteAllocations del = new Siemens.Fenbelia.IEC61850Logic.Commands.DeleteAllocations();
			if (!del.Initialize(allocations,app, source, target)) return AllocationActionResult.Error;

			// ----- Freigabe der Source mu§ berprft werden, sonst knnen evtl IED nicht
			// wieder gelscht werden.
			if (del.NonDeletableSources.Count > 0 && source != false)
			{
				string msg_nonDeletableSources = BuildNonDeletableSourcesString(del.NonDeletableSources);
				MessageBox.Show("Rangierung.NonDeletableSources", MessageBoxButtons.OK, MessageBoxIcon.Error, msg_nonDeletableSources);
			}
			else
			{
				// ----- Alle Targets freigegeben -> Abhng. L.
				if (del.DependentAllocations.Count > 0)
				{
					// A different text is used when both sides are deleted at once.
					string msg = source && target ? "Rangierung.DOSourceInDanger2" : "Rangierung.DOSourceInDanger";
					DialogResult res = MessageBox.Show(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Yes);
					if (res != DialogResult.Yes) return AllocationActionResult.UserCancel;
					ArrayList allocs2 = new ArrayList(allocations);
					allocs2.AddRange(del.DependentAllocations);
					allocations = (Allocation[])allocs2.ToArray(typeof(Allocation));
					del = new Siemens.Fenbelia.IEC61850Logic.Commands.DeleteAllocations();
					if (!del.Initialize(allocations, app, source, target)) return AllocationActionResult.Error;
				}


				// ----- Worst case
				// Letzte Source (oder letzte DO Target) mu§ gelscht werden. Nachfragen.
				if (del.DeleteLastSources)
				{
					// Es bleibt keine Source oder DO Target ber. Wiederholung der Lschung
					// impliziert danach auch das Lschen der AE letzten Targets (Last source
					// delete benutzt DeleteAllocations, welche die Ziele ausfhrt).
					string msg = "Rangierung.DeleteLastAllocs";
					// DefaultButton.None is used so that Enter does not confirm this worst-case
					// deletion.
					DialogResult res = MessageBox.Show(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
						DefaultButton.None, app.Name);
					if (res != DialogResult.Yes) return AllocationActionResult.UserCancel;
					// The target side is deleted as well, because with no source left the targets
					// cannot remain.
					target = true;
					del = new Siemens.Fenbelia.IEC61850Logic.Commands.DeleteAllocations();
					if (!del.Initialize(allocations, app, source, target)) return AllocationActionResult.Error;
				}
			}

			// ----- Kommando ausfhren.
			bool isCommandExecuted = CommandManager.Instance.Execute(del);
			if (!isCommandExecuted)
			{
				return AllocationActionResult.Error;
			}
			return AllocationActionResult.OK;
		}
		
		/// <summary>
		/// Forms a String with IED-name+QCnext+QCreal to display.
		/// </summary>
		/// <param name="nonDeletableSources"> A list of all non deletable iedObjects.</param>
		/// <returns></returns>
		private static string BuildNonDeletableSourcesString(ArrayList nonDeletableSources)
		{
			string msg_nonDeletableSources = string.Empty;
			if ( nonDeletableSources == null ) return msg_nonDeletableSources; 

			// Build a String: if more than one needs to be displayed
			foreach (string ied in nonDeletableSources)
			{
				msg_nonDeletableSources += ied + @"\n";
			}

			return msg_nonDeletableSources;
		}

		/// <summary>
		/// Ensures that the connection control enables the right controls.
		/// </summary>
		private void On_ConnectionList_SelectedNodesEvent(GroupingList gl, GroupingListNode[] nodes)
		{
			if (nodes == null) return;

			// ----- Anfangsbelegung
			bool delete_enabled = true;
			bool cut_enabled = true;
			bool copy_enabled = true;
			// Paste starts out enabled only when clipboard allocations exist, and is narrowed
			// further below.
			bool paste_enabled = (m_CCAllocations.Count > 0);

			if (m_IsSelectedNodeInTreeDataSet)
			{
				delete_enabled = false;
				cut_enabled = false;
				copy_enabled = false;
				paste_enabled = false;
			}
			else
			{
				// ----- Einfgen-Button dies- oder anfgen? fr Source oder Target entscheiden.
				ArrayList allocs = new ArrayList();
				
				// wichtig bei copy to   
				SelCol sel_col = SelCol.Line;
				switch (m_ConnectionList.SelectedColumn)
				{
					case "Quelle":
					case "QuelleText": sel_col = SelCol.Source;
						break;
					case "Ziel":
					case "ZielText":
						sel_col = SelCol.Target;
						break;
				}

			
				// ----- pro Selektiertem Objekt
				foreach (GroupingListNode node in nodes)
				{
					if (node != null && node.Tag is Allocation)
					{
						allocs.Add(node.Tag);
					
						cut_enabled = true;
						delete_enabled = true;
					}
					else
					{
						// ----- es ist ein leerer Node dabei => Sel. unvollstndig
						// wird Effect verwendet => Editierbarkeit ausgeschlossen.
						allocs.Clear();
						cut_enabled = false;
						delete_enabled = false;
						break;
					}
				}
				// ----- Selbstrckfhrung Source, Target + Line besonders passeln.
				HighlightVirtualDAGroups(gl, nodes, sel_col);

				CatalogueProvider.InvalidateSelection(allocs);

				// The timestamp in ticks marks the latest selection change.
				m_UpdateCounter = DateTime.Now.Ticks;
				
				if (this.ActiveControl != m_GridControl_Connections)
				{
					return;
				}

				// ----- Complete enablen ?
				if (nodes.Length == 1 && nodes[0] != null && (nodes[0].GetEffect("") & GroupingListNodeEffects.TargetRequired) == GroupingListNodeEffects.TargetRequired && (sel_col == SelCol.Line || sel_col == SelCol.Target))
				{
					m_BarItem_Complete.Enabled = true;
					m_BarItem_Complete.Tag = nodes[0];
				}
				else
				{
					m_BarItem_Complete.Enabled = false;
					m_BarItem_Complete.Tag = null;
				}


				// ----- ConnectionEditCatalog enabled/disabled
				// Prfe ob ankommendes Ziel des Clipboards ein Ziel eines neuen IED ist,
				// wenn ja, dann ist paste_enabled false, da ein IED lschen Mist ist.
			
				// ----- aktuell selektierter Katalogeintrag immer vorhanden?
				{
					TreeListViewNode[] snn = m_StationExplorer.SelectedNodes;
					TreeListViewNode current = (snn != null && snn.Length == 1)?snn[0]:null;
					TreeListViewNode parent = (current != null)?current.Parent:null;
					
					if (parent != null)
					{
						SclContainer cont = parent.Tag as SclContainer;
						// Paste is allowed only under the same subnetwork or station the clipboard
						// came from, and only where each copied allocation may be dropped.
						paste_enabled = (cont == m_CCSubnetStation);
						// darf nur auf ein Catalogeintrag eingefgt werden, welche das Quell-
						// Attribut haben?
						if (paste_enabled)
							paste_enabled = CanDropAtSelection(current);
					}
					else paste_enabled = false;

					// A single null row is the empty placeholder row. Only paste can apply, and a
					// whole-line copy may not be pasted back into the application it came from.
					if (nodes.Length == 1 && nodes[0] == null)
					{
						delete_enabled = false;
						copy_enabled = false;
						cut_enabled = false;
						// ----- gut, desired Paste kann nicht sein, da Wert dann entweder neu ist
						// oder Condition paste_enabled == false ist.
						// Wichtig ist, das Einfgen in das aktuell selektierte Element zu
						// deaktivieren, selektiert eine Station o.ä..
						if (paste_enabled) paste_enabled = (m_CCColumn != null) && (m_CCColumn.Length == 0)?(current != null && (current.Tag != m_CCAppBase)):paste_enabled;
					}
					else
					{
						// Sonderbehandlung...
						switch (sel_col)
						{
							// Only source columns can be copied.
							case SelCol.Target:
								copy_enabled = false;
								break;                                      
							case SelCol.Line:
								copy_enabled = false;
								break;
						}
					
						// ----- Prfungen der Sel auf Cut, Copy, Paste und Delete.
						// Try for Summerization works, because we have already tested nodes != null
						CheckCutCopyPasteDelete(m_ConnectionList.SelectedNodes, ref cut_enabled, ref copy_enabled, ref paste_enabled, ref delete_enabled, sel_col);
					}
				}
			}

			m_BarItem_Delete.Enabled = delete_enabled;
			m_BarItem_Cut.Enabled = cut_enabled;
			m_BarItem_Copy.Enabled = copy_enabled;
			m_BarItem_Paste.Enabled = paste_enabled;

		}	

		/// <summary>
		/// Non-application tags always accept the drop. For an application, every clipboard
		/// allocation must be allowed. The caller must pass a non-null node.
		/// </summary>
		private bool CanDropAtSelection(TreeListViewNode current)
		{
			if (current.Tag == null)
				return false;
						
			ApplicationBase appBase = current.Tag as ApplicationBase;
			if (appBase != null)
			{
				foreach (object obj in m_CCAllocations)
				{
					if (obj is Allocation && !appBase.IsDropAllowed((Allocation)obj))
						return false;
				}
			}
			return true;
		}
	}
}
