/*
 * Manages the station explorer tree of this form and the views that depend on its selection. Tree
 * nodes are built lazily: the substation node is flagged as unloaded, and its report applications
 * and subnetworks are created on first expansion. Subnetworks then yield GOOSE applications, and
 * in expert mode applications yield data-set child nodes. Selecting one node sets toolbar items,
 * the property grid, the allocation-based connection list and the source/target catalogs. Model
 * events rebuild only the affected subtree, saving expansion and selection state before the
 * rebuild and restoring it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;

using Siemens.PTD.Controls;

using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic;
using SclToolkit = Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using SyskonObjects = Siemens.Fenbelia.IEC61850Logic.SyskonObjects;


namespace Siemens.Fenbelia.IEC61850Conf {
	public partial class Rangierung : Form, IMergeMenu, ISupportTLVContextMenu, ISupportGLContextMenu, Siemens.PTD.CommandHandling.IProvideContext {


		#region event handler methods for the controls

		#region Station_explorer - TreeListView

		/// <summary>
		/// Builds a node's children on its first expansion. Every branch clears HasUnloadedChilds,
		/// even for untagged or unknown tags, so a node loads at most once; later changes come in
		/// through the model event handlers instead. A substation gets report applications and
		/// subnetworks as siblings, which is why each Fill method removes only its own kind of
		/// child.
		/// </summary>
		private void On_StationExplorer_BeforeExpand ( TreeListViewNode node ) {

			// Suspends redraw for the whole expansion; EndUpdate(node) below ends it, with the
			// Fill methods' own update brackets running inside.
			m_StationExplorer.BeginUpdate();

			// Die Funktion wird nur beim expandieren ausgelößt
			// wenn nodes = null oder der gerade expandierte node nicht bekannt ist
			// dann wird eine AssertException geworfen
			if ( node != null && node.Nodes.HasUnloadedChilds ) {
				if ( node.Tag == null ) {
					node.Nodes.HasUnloadedChilds = false;

                } else if ( node.Tag.GetType() == typeof(SclSubstation) ) {
					node.Nodes.HasUnloadedChilds = false;
                    FillInfoReport(node);
					FillSubnetworks( node );

                } else if(node.Tag.GetType() == typeof(SclSubNetwork)) {
					node.Nodes.HasUnloadedChilds = false;
					FillGOOSE( node );

				} else if ( node.Tag is SyskonObjects.GooseApplicationBase ) {
					node.Nodes.HasUnloadedChilds = false;
					// Data-set children appear only in expert mode; see FillDataSets.
					FillDataSets( ((SyskonObjects.GooseApplicationBase)node.Tag).DataSets, node );

				} else if ( node.Tag is SyskonObjects.ReportApplicationBase ) {
					node.Nodes.HasUnloadedChilds = false;
					FillDataSets( ((SyskonObjects.ReportApplicationBase)node.Tag).DataSets, node );

				} else {
					node.Nodes.HasUnloadedChilds = false;

				}
			}

			m_StationExplorer.EndUpdate( node );

		}



        /// <summary>
        /// Replaces the report application children of root. Every child whose Tag is an
        /// ApplicationBase is removed, so subnetwork siblings stay. Then one node per application
        /// from ReportApplicationBase.GetApplications is appended, and each node's children are set
        /// up by CheckReportChilds with the current expert-mode flag.
        /// </summary>
        private void FillInfoReport(TreeListViewNode root) {

			if( root == null ) { return; }

			if( root.TreeListView != null ) { root.TreeListView.BeginUpdate(); }

			// --- variable Teilbäume löschen
			// alte Teilbäume ermitteln
			ArrayList stale = new ArrayList();
			// Stale nodes are collected first and removed in a second loop, because removing them
			// inside this foreach would change root.Nodes while it is being enumerated.
			foreach( TreeListViewNode nn in root.Nodes) {
				if( (nn.Tag as SyskonObjects.ApplicationBase) != null) {
					stale.Add(nn);
				}
			}

			// alte Teilbäume löschen
			foreach( TreeListViewNode nn in stale ) {
				root.Nodes.Remove(nn);
			}


			// --- neue Teilbäume erzeugen
			ArrayList apps = SyskonObjects.ReportApplicationBase.GetApplications();

			foreach(SyskonObjects.ApplicationBase app in apps) {
				TreeListViewNode subnode = new TreeListViewNode(app);
				root.Nodes.Add( subnode );

				CheckReportChilds( ref subnode, m_barItem_View_Expertnmodus.Checked );
			}

			if( root.TreeListView != null ) { root.TreeListView.EndUpdate(root); }

		}

		/// <summary>
		/// Replaces the SclSubNetwork children of root with every subnetwork from SubnetworkTools,
		/// leaving report application siblings in place.
		/// </summary>
		private static void FillSubnetworks(TreeListViewNode root) {
			if( root == null ) { return; }

			if( root.TreeListView != null ) { root.TreeListView.BeginUpdate(); }

			// --- variable Teilbäume löschen
			// alte Teilbäume ermitteln
			ArrayList stale = new ArrayList();
			foreach( TreeListViewNode nn in root.Nodes) {
				if( (nn.Tag as SclSubNetwork) != null) {
					stale.Add(nn);
				}
			}

			// alte Teilbäume löschen
			foreach( TreeListViewNode nn in stale ) {
				root.Nodes.Remove(nn);
			}


			// --- neue Teilbäume erzeugen
			SclSubNetwork[] subNetworks = SclToolkit.SubnetworkTools.GetAllSubnetworks();
			// A null result leaves root with no subnetwork children, but its report application
			// nodes remain.
			if(subNetworks != null) {
				foreach(SclSubNetwork subnet in subNetworks) {
					TreeListViewNode subnode = new TreeListViewNode(subnet);
					// A subnetwork becomes expandable only if it has applications; expanding it
					// later runs FillGOOSE through On_StationExplorer_BeforeExpand.
					subnode.Nodes.HasUnloadedChilds = SyskonObjects.ApplicationBase.HasApplications( subnet );
					root.Nodes.Add(subnode);
				}
			}


			if( root.TreeListView != null ) { root.TreeListView.EndUpdate(root); }
		}

		/// <summary>
		/// Replaces the application children of a subnetwork node with the GOOSE applications of
		/// root.Tag. Each new node's children are set up by CheckGooseChilds with the expert-mode
		/// flag. A null application list leaves the node without application children.
		/// </summary>
		private void FillGOOSE(TreeListViewNode root) {

			if( root == null ) { return; }

			if( root.TreeListView != null ) { root.TreeListView.BeginUpdate(); }

			// --- variable Teilbäume löschen
			// alte Teilbäume ermitteln
			ArrayList stale = new ArrayList();
			foreach( TreeListViewNode nn in root.Nodes) {
				if( (nn.Tag as SyskonObjects.ApplicationBase) != null) {
					stale.Add(nn);
				}
			}

			// alte Teilbäume löschen
			foreach( TreeListViewNode nn in stale ) {
				root.Nodes.Remove(nn);
			}


			// --- neue Teilbäume erzeugen
			ArrayList apps = SyskonObjects.GooseApplicationBase.GetApplications( root.Tag as SclSubNetwork );
			if(apps != null) {
				foreach(SyskonObjects.ApplicationBase app in apps) {
					TreeListViewNode subnode = new TreeListViewNode(app);
					root.Nodes.Add( subnode );

					CheckGooseChilds( ref subnode , m_barItem_View_Expertnmodus.Checked );
				}
			}


			if( root.TreeListView != null ) { root.TreeListView.EndUpdate(root); }

		}

		/// <summary>
		/// Rebuilds the data-set children of an application node. All existing children are cleared
		/// first. In expert mode, each data set is wrapped in a new data-set application object
		/// under its own node; outside expert mode the node is left without children.
		/// </summary>
		private void FillDataSets(SclDataSet[] dataSets, TreeListViewNode appNode) {

			if( appNode == null ) { return; }

			if( appNode.TreeListView != null ) { appNode.TreeListView.BeginUpdate(); }

			// --- eventuell vorhandene Knoten löschen
			appNode.Nodes.Clear();

			if(m_barItem_View_Expertnmodus.Checked  &&  appNode.Nodes.Count == 0) {
				foreach(SclDataSet ds in dataSets) {

					SyskonObjects.ApplicationBase app = new SyskonObjects.SiemensDataSetApplication(ds);
					TreeListViewNode subnode = new TreeListViewNode(app);
					appNode.Nodes.Add(subnode);
				}
			}


			if(appNode.TreeListView != null) { appNode.TreeListView.EndUpdate(appNode); }
		}

		#endregion

		#region Station_explorer - SelectedNodesEvent


		/// <summary>
		/// Reconfigures the editing area for a single selected node. Anything other than exactly
		/// one node with a Tag only empties both catalogs and returns. Otherwise the branches below
		/// set toolbar items and the connection list by tag type, and both catalogs are rebuilt for
		/// the tag. A tag of any other type changes no toolbar items but still gets catalogs.
		/// </summary>
		private void On_StationExplorer_SelectedNodesEvent(TreeListView tlv, TreeListViewNode[] nodes) {

			// wenn der Selektierte Knoten nicht eindeutig ist,
			// dann ebene source und target Liste leeren
			if(nodes == null || nodes.Length != 1 || nodes[0].Tag == null) {
				BuildCatalog( m_SourceCatalog, null, true );
				BuildCatalog( m_TargetCatalog, null, false );

				return;
			}

			// Reset on every selection; only the data-set branch sets it back to true.
			m_IsSelectedNodeInTreeDataSet = false;

			// --- GridControl´s sichtbar schalten
			m_GridControl_Source.Visible = true;
			m_GridControl_Target.Visible = true;
			m_Label_Connections.ForeColor = SystemColors.ControlText;

			m_GridControl_Connections.ReadOnly = false;
			m_GridControl_Connections.AllowDrop = true;

			// --- Mauszeiger ändern
			Cursor orgCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// --- Whitelist filtern ist für die Anzeige nicht gewünscht !!
			// Achtung :
			// Die Whitelist kann erst wieder gesetzt werden, nachdem sicher gestellt ist,
			// dass die neue vom Verbindungsmanager noch angezogen wird, oder nachdem die
			// ganze Liste der Verbindungsmanager  verbindungen wieder angezogen wird.
			m_ConnectionList.FilterWhiteList( null, null );

			// --- gewählten Knoten aus der Baumansicht holen
			TreeListViewNode node = nodes[0];

			// --- Zeige die selektierte Node im PropertyGrid an
			object parentNode = null;
			// The parent's tag goes to the property grid with the node; a root node passes null.
			if(node.Parent != null)
				parentNode = node.Parent.Tag;

			PropertyGridFactory.RangierungSelObj(node.Tag, m_barItem_View_Expertnmodus.Checked, parentNode );



			// --- Enabled/Disabled entscheiden
			MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Enabled = false;
			MainFrame.GetMe(this).StationImportSubstationSectionContextMenuItem.Enabled = false;


			if( node.Tag.GetType() == typeof(SclSubstation) ) {
				m_BarItem_Delete.Enabled		 = false;
				m_BarItem_Cut.Enabled			 = false;
				m_BarItem_Copy.Enabled			 = false;
				m_BarItem_Paste.Enabled			 = false;
				m_BarItem_Insert_LGroup.Enabled	 = false;
				m_BarItem_Insert_LGroup_C.Enabled	 = false;

				// Inserting an IR group is offered only when a communication section exists.
				m_BarItem_Insert_IR_Group.Enabled	 = (SclToolkit.SclObjectFinder.GetCommunicationSection() != null);
				m_BarItem_Insert_IR_Group_C.Enabled = (SclToolkit.SclObjectFinder.GetCommunicationSection() != null);


				// The selected node is stored in the item's Tag, so the insert command knows where
				// to add the group.
				m_BarItem_Insert_IR_Group.Tag = nodes[0];
				m_BarItem_Insert_IR_Group_C.Tag = nodes[0];


				MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Enabled = MainFrame.GetMe(this).IsExpertMode;
				MainFrame.GetMe(this).StationImportSubstationSectionContextMenuItem.Enabled = true;


				// Passing null leaves the connection list empty.
				FillConnectionList( null );

				SyskonObjects.CatalogueProvider.InvalidateSelection(null);

				m_DockingClientPanel.Enabled = false;
			} else if( node.Tag.GetType() == typeof(SyskonObjects.SiemensDataSetApplication)) {
				m_BarItem_Delete.Enabled		 = false;
				m_BarItem_Cut.Enabled			 = false;
				m_BarItem_Copy.Enabled			 = false;
				m_BarItem_Paste.Enabled			 = false;
				m_BarItem_Insert_LGroup.Enabled	 = false;
				m_BarItem_Insert_LGroup_C.Enabled	 = false;

				m_BarItem_Insert_IR_Group.Enabled = false;
				m_BarItem_Insert_IR_Group_C.Enabled = false;

				m_IsSelectedNodeInTreeDataSet = true;

				FillConnectionList( nodes[0] );

				SyskonObjects.CatalogueProvider.InvalidateSelection(null);
				m_DockingClientPanel.Enabled = true;
				m_ConnectionList.SelectedColumn = string.Empty;
				// Selects the first visible row; when the list is empty, the selection becomes an
				// array that holds one null.
				GroupingListNode node2 = m_ConnectionList.VisibleRowCount > 0 ? m_ConnectionList.VisibleRows[0] : null;
				m_ConnectionList.SelectedNodes = new GroupingListNode[] { node2 };

				// --- DataSetApplication selektiert -> keine Connectionliste sichtbar
				m_GridControl_Source.Visible = false;
				m_GridControl_Target.Visible = false;
				m_GridControl_Connections.ReadOnly = true;
				m_GridControl_Connections.AllowDrop = false;

				m_GridControl_Connections.Invalidate();
				m_GridControl_Connections.Refresh();

			} else if( node.Tag is SyskonObjects.ApplicationBase )  {
				// Delete is enabled only for non-data-set applications.
				m_BarItem_Delete.Enabled		 = true;
				m_BarItem_Cut.Enabled			 = false;
				m_BarItem_Copy.Enabled			 = false;
				m_BarItem_Paste.Enabled			 = false;
				m_BarItem_Insert_LGroup.Enabled	 = false;
				m_BarItem_Insert_LGroup_C.Enabled	 = false;

				m_BarItem_Insert_IR_Group.Enabled = false;
				m_BarItem_Insert_IR_Group_C.Enabled = false;

				FillConnectionList( nodes[0] );

				SyskonObjects.CatalogueProvider.InvalidateSelection(null);
				m_DockingClientPanel.Enabled = true;
				m_ConnectionList.SelectedColumn = string.Empty;
				GroupingListNode node2 = m_ConnectionList.VisibleRowCount > 0 ? m_ConnectionList.VisibleRows[0] : null;
				m_ConnectionList.SelectedNodes = new GroupingListNode[] { node2 };

			} else if( node.Tag.GetType() == typeof(SclSubNetwork) ) {
				m_BarItem_Delete.Enabled		 = false;
				m_BarItem_Cut.Enabled			 = false;
				m_BarItem_Copy.Enabled			 = false;
				m_BarItem_Paste.Enabled			 = false;
				m_BarItem_Insert_LGroup.Enabled	 = true;
				m_BarItem_Insert_LGroup_C.Enabled	 = true;

				m_BarItem_Insert_IR_Group.Enabled = false;
				m_BarItem_Insert_IR_Group_C.Enabled = false;


				// The subnetwork node is stored for the insert command, just as the substation
				// node is for IR groups.
				m_BarItem_Insert_LGroup.Tag = nodes[0];
				m_BarItem_Insert_LGroup_C.Tag = nodes[0];


				FillConnectionList( null );

				SyskonObjects.CatalogueProvider.InvalidateSelection(null);
				m_DockingClientPanel.Enabled = false;
			}

			BuildCatalog( m_SourceCatalog, nodes[0].Tag, true );
			BuildCatalog( m_TargetCatalog, nodes[0].Tag , false );

			// --- Standardcursor herstellen
			this.Cursor = orgCursor;

		}

		/// <summary>
		/// Rebuilds the connection list from the allocations of the application behind node; a null
		/// node leaves the list empty, but the filter still runs. Rows whose allocation matches one
		/// remembered in the CC memory (m_CCAllocations for m_CCAppBase) are marked again in column
		/// m_CCColumn.
		/// </summary>
		private void FillConnectionList( TreeListViewNode node ) {
			m_ConnectionList.BeginUpdate();
			m_ConnectionList.Clear();

			if(node != null) {
				if( node.Tag is SyskonObjects.ApplicationBase || node.Tag.GetType() == typeof(SyskonObjects.SiemensDataSetApplication) ) {

                    SyskonObjects.ApplicationBase app = null;
                    SyskonObjects.Allocation[] allocs = null;
                    GetAllocationListForApplication(ref node, ref app, ref allocs);

                    if (allocs != null) {
                        StringCollection srcDestList = new StringCollection();
                        if (m_CCAllocations.Count > 0) {
                            foreach (SyskonObjects.Allocation aa in m_CCAllocations) {
                                // The key joins source and destination; for example, source "A"
                                // and destination "B" give "SA//ZB".
                                string SrcDest = "S" + aa.SourceName + "//Z" + aa.DestinationName;
                                srcDestList.Add(SrcDest);
                            }
                            if (srcDestList.Count <= 0) {
                                ClearCCMemory();
                            }
                        }
                        ArrayList reselectNodes = new ArrayList();
                        ArrayList allocReselectNodeTag = new ArrayList();
                        // Marking happens only when memory exists and the listed application is
                        // the remembered one, compared with ==.
                        bool copy = m_CCAllocations.Count > 0 && app != null && app == m_CCAppBase;
                        foreach (SyskonObjects.Allocation alloc in allocs) {
                            GroupingListNode gln = new GroupingListNode(alloc);
                            m_ConnectionList.Add(gln);

                            // --- Kennzeichnung wenn Source oder Destination fehlt
                            if (alloc.IsSiprotec4DestinationIncomplete(app)) {
                                // An allocation with an incomplete destination for app is flagged
                                // with an empty column key.
                                gln.SetEffect(string.Empty, GroupingListEffect.NonExisitingTargetItem, true);
                            }
                            if (copy) {
                                string SrcDest;
                                SrcDest = SrcDest = "S" + alloc.SourceName + "//Z" + alloc.DestinationName;
                                if (srcDestList.Contains(SrcDest)) {
                                    // Each match is taken out of the key list, so duplicate
                                    // allocations with the same key mark only as many rows as were
                                    // remembered.
                                    srcDestList.Remove(SrcDest);
                                    // Remembered copies show as ErrorItem and other remembered
                                    // entries as UnknownItem.
                                    gln.SetEffect(m_CCColumn, m_CCCopy ? GroupingListEffect.ErrorItem : GroupingListEffect.UnknownItem, true);
                                    reselectNodes.Add(gln);
                                    allocReselectNodeTag.Add(gln.Tag);
                                }
                            }
                        }
                        if (copy) {
                            // The memory is replaced by the rows matched now, so remembered
                            // allocations that no longer exist drop out of it.
                            m_CCNodes = reselectNodes;
                            m_CCAllocations = allocReselectNodeTag;
                        }

                    }
                }

			}

			FilterList( m_FilterIndex );

			m_ConnectionList.EndUpdate();
		}

		/// <summary>
		/// Resolves node to its application and that application's allocations. For a data-set node
		/// with a parent, node is moved to the parent through the ref parameter, so the caller's
		/// node changes too, and the allocations are limited to the data set's sets via
		/// AllocTools.GetAllocations. A data-set node without a parent is itself an
		/// ApplicationBase, so it yields its own Allocations. If the resolved node is not an
		/// application, app and allocs keep the caller's values.
		/// </summary>
		private static void GetAllocationListForApplication(ref TreeListViewNode node, ref SyskonObjects.ApplicationBase app, ref SyskonObjects.Allocation[] allocs) {
			TreeListViewNode datasetNode = null;
			SyskonObjects.SiemensDataSetApplication dtApp = null;
			if (node.Tag.GetType() == typeof(SyskonObjects.SiemensDataSetApplication) && node != null && node.Parent != null) {
				datasetNode = node;
				dtApp = datasetNode.Tag as SyskonObjects.SiemensDataSetApplication;
				node = datasetNode.Parent;
			}
			if (node != null && node.Tag is SyskonObjects.ApplicationBase) {
				app = node.Tag as SyskonObjects.ApplicationBase;
			} else {
				return;
			}
			// Only the first data-set entry is checked before the restricted lookup is used.
			if (dtApp != null && dtApp.DataSets != null && dtApp.DataSets[0] != null) {
				allocs = SyskonObjects.AllocTools.GetAllocations(app, dtApp.DataSets); 
			} else {
				allocs = app.Allocations;
			}
		}

		#endregion

		#region Station_explorer - ChildCountChanged


		/// <summary>
		/// Refreshes the part of the tree affected by an added or removed child. The CC memory is
		/// cleared first on every event, even when nothing else happens. Subtrees still flagged as
		/// unloaded are usually skipped, since expanding them later builds them from the current
		/// model.
		/// </summary>
		private void On_SclChildCountChanged( SclToolkit.ChildCountChangedEventArgs eargs ) {
			ClearCCMemory();
            if(eargs == null || m_StationExplorer.Nodes.Count <= 0) { return; }

			Hashtable expandedNodes = new Hashtable();
			TreeListViewNode node = null;


			switch( eargs.ChildType ) {
				case SclToolkit.ChildCountChangedEventType.GOOSEAppSiemens:
				case SclToolkit.ChildCountChangedEventType.GOOSEApp3rdParty:

					node = FindObject( m_StationExplorer.Nodes, eargs.Parent );
					if(node == null ) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					if(node.Nodes.HasUnloadedChilds) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					m_StationExplorer.BeginUpdate();
					// The Fill methods replace nodes with new objects, so expansion state is saved
					// before the rebuild and reapplied afterwards.
					m_StationExplorer.SaveTreeState( m_StationExplorer.Nodes, ref expandedNodes );

					FillGOOSE( node );

					m_StationExplorer.LoadTreeState( m_StationExplorer.Nodes, ref expandedNodes );
					m_StationExplorer.SelectedNodes = new TreeListViewNode[] { node };
					node.Expand();
					m_StationExplorer.EndUpdate();

					return;

				case SclToolkit.ChildCountChangedEventType.InfoReportAppSiemens:
				case SclToolkit.ChildCountChangedEventType.InfoReportApp3rdParty:

					node = FindObject( m_StationExplorer.Nodes, eargs.Parent );
					if(node == null ) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					if(node.Nodes.HasUnloadedChilds) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					m_StationExplorer.BeginUpdate();
					m_StationExplorer.SaveTreeState( m_StationExplorer.Nodes, ref expandedNodes );

					FillInfoReport( node );

					m_StationExplorer.LoadTreeState( m_StationExplorer.Nodes, ref expandedNodes );
					m_StationExplorer.SelectedNodes = new TreeListViewNode[] { node };
					node.Expand();
					m_StationExplorer.EndUpdate();

					return;

				case SclToolkit.ChildCountChangedEventType.SclSubNetwork:
					// Subnetworks hang under the substation node, so the substation is searched
					// for rather than eargs.Parent.
					node = FindObject( m_StationExplorer.Nodes, SclToolkit.SclObjectFinder.GetSubstation() );
					if(node == null ) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					if(node.Nodes.HasUnloadedChilds) { return; }

					// --- noch nicht expandierten Teilbaum beibehalten
					m_StationExplorer.BeginUpdate();
					m_StationExplorer.SaveTreeState( m_StationExplorer.Nodes, ref expandedNodes );

					ArrayList selectedNodes = null;
					m_StationExplorer.SaveSelectionState( ref selectedNodes );

					FillSubnetworks( node );

					m_StationExplorer.LoadTreeState( m_StationExplorer.Nodes, ref expandedNodes );
					m_StationExplorer.EndUpdate();

					m_StationExplorer.LoadSelectionState( ref selectedNodes );

					// When the earlier selection cannot be restored, the substation node is
					// selected instead.
					if(m_StationExplorer.SelectedNodes == null) {
						m_StationExplorer.SelectedNodes = new TreeListViewNode[] { node };
					}

					return;


				case SclToolkit.ChildCountChangedEventType.TopologyElement:

					// --- Substation muss vorhanden sein
					node = FindObject( m_StationExplorer.Nodes, SclToolkit.SclObjectFinder.GetSubstation() );
					if( node == null ) { return; }

					ArrayList selectedNodes2 = null;

					// --- noch nicht expandierten Teilbaum beibehalten
					m_StationExplorer.SaveSelectionState( ref selectedNodes2 );
					m_StationExplorer.SaveTreeState( m_StationExplorer.Nodes, ref expandedNodes );

					m_StationExplorer.BeginUpdate( );
					// An unloaded substation means the tree was never expanded; it is rebuilt from
					// the root, and On_ScdRootChanged with a null sender passes its guard.
					if(node.Nodes.HasUnloadedChilds) {
						On_ScdRootChanged( this, null );
					} else {
						// Report applications live under the first root node, the substation.
						FillInfoReport( m_StationExplorer.Nodes[0] );

						node = FindObject( m_StationExplorer.Nodes, eargs.Parent );

						// FindObject may return null here; FillGOOSE then returns without changes.
						FillGOOSE( node );
					}

					m_StationExplorer.LoadTreeState( m_StationExplorer.Nodes, ref expandedNodes );
					m_StationExplorer.EndUpdate( );
					m_StationExplorer.LoadSelectionState( ref selectedNodes2 );
					return;

				case SclToolkit.ChildCountChangedEventType.SiemensDataSetApp:
					// This case refreshes even unloaded nodes: child state is set up again and the
					// data-set children are rebuilt.
					node = FindObject( m_StationExplorer.Nodes, eargs.Parent );
					if(node == null ) { return; }

					m_StationExplorer.BeginUpdate();
					m_StationExplorer.SaveTreeState(m_StationExplorer.Nodes, ref expandedNodes);

					if(node.Tag is SyskonObjects.GooseApplicationBase) {
						CheckGooseChilds(ref node, m_barItem_View_Expertnmodus.Checked);
						FillDataSets(((SyskonObjects.GooseApplicationBase)(node.Tag as SyskonObjects.GooseApplicationBase)).DataSets, node);
					} else if(node.Tag is SyskonObjects.ReportApplicationBase) {
						CheckReportChilds(ref node, m_barItem_View_Expertnmodus.Checked);
						FillDataSets(((SyskonObjects.ReportApplicationBase)(node.Tag as SyskonObjects.ReportApplicationBase)).DataSets, node);
					}

					m_StationExplorer.LoadTreeState(m_StationExplorer.Nodes, ref expandedNodes);
					m_StationExplorer.SelectedNodes = new TreeListViewNode[] { node };
					m_StationExplorer.EndUpdate();
					return;

			} // - switch - eargs.ChildType

		}

		#endregion

		#region Station_explorer - SclItemChanged

		/// <summary>
		/// Only repaints, because the grid and tree read their values from the changed item.
		/// </summary>
		private void On_SclItemChanged( SclContainer item ) {
			m_PropertyGrid.Refresh();
			m_StationExplorer.Refresh();
		}

		#endregion

		#region Station_explorer - ScdRootChanged

		/// <summary>
		/// Rebuilds the tree for a new SCL root. An event from a file manager whose ScdRoot is null
		/// is ignored. Otherwise the catalog cache and all nodes are dropped and one substation
		/// node, flagged as unloaded, is added; with no substation, the tree stays empty.
		/// </summary>
		private void On_ScdRootChanged(object sender, EventArgs e) {

			if(sender is IEC61850Logic.Control.SclFileManager && ((IEC61850Logic.Control.SclFileManager)sender).ScdRoot == null) { return; }

			// --- Chache von Catalogen wird verworfen bei neuem SCL File
			m_CatalogCaching.Clear();

			m_StationExplorer.Nodes.Clear();

			SclSubstation sub = SclToolkit.SclObjectFinder.GetSubstation();
			TreeListViewNode subNode;
			if(sub != null) {
				subNode = new TreeListViewNode(sub);
				subNode.Nodes.HasUnloadedChilds = true;
				m_StationExplorer.Nodes.Add(subNode);
			}
		}


		#endregion

		#region Station_explorer - SclItemMoved

		/// <summary>
		/// Reacts only to items moved into a subnetwork, either from another subnetwork or from no
		/// parent. An already loaded old subnetwork gets its GOOSE list rebuilt; with no old
		/// parent, the report applications under the first root node are rebuilt instead. The new
		/// subnetwork is refreshed the same way, both are expanded, and the earlier selection is
		/// restored.
		/// </summary>
		private void On_SclItemMoved(SclContainer oldParent, SclContainer newParent) {

			ClearCCMemory();

			// --- Unterscheidung GOOSE <-> SendVal
			// Damit ist es möglich, dass bei Änderung eines Eintrags, der sich auf die Liste auswirkt,
			// das die Liste entsprechend aktuallisiert wird
			if(oldParent == null || oldParent is SclSubNetwork) {

				if(newParent is SclSubNetwork) {

					ArrayList selectedNodes = null;
					m_StationExplorer.SaveSelectionState( ref selectedNodes );

					m_StationExplorer.BeginUpdate();

					if(oldParent is SclSubNetwork) {
						TreeListViewNode oldNode = FindObject( m_StationExplorer.Nodes, oldParent );
						if(oldNode != null) {
							if(!oldNode.Nodes.HasUnloadedChilds) {
								FillGOOSE( oldNode );
							}
							oldNode.Expand();
						}
					} else if(m_StationExplorer != null && m_StationExplorer.Nodes.Count > 0) {
						FillInfoReport( m_StationExplorer.Nodes[0] );
					}

					TreeListViewNode newNode = FindObject( m_StationExplorer.Nodes, newParent );
					if(newNode != null) {
						if(!newNode.Nodes.HasUnloadedChilds) {
							FillGOOSE( newNode );
						}
						newNode.Expand();
					}

					m_StationExplorer.EndUpdate();

					m_StationExplorer.LoadSelectionState( ref selectedNodes );

				}
			}

		}
		#endregion

		#region Catalog-TLV´s - SelectedNodes

		/// <summary>
		/// Compares by reference with the source catalog control.
		/// </summary>
		internal bool IsSourceCatalog( TreeListView tlv ) {
			return tlv == m_SourceCatalog;
		}

		#endregion

		#region Catalog-TLV´s - UpdateCounter

		/// <summary>
		/// Returns m_UpdateCounter as is.
		/// </summary>
		internal long LastUpdate() {
			return m_UpdateCounter;
		}

		#endregion

		#region FindObject

		/// <summary>
		/// Depth-first search for the node whose Tag equals obj, returning the first match in
		/// pre-order. A collection still flagged as unloaded yields null, and only children already
		/// present are searched, so objects in unexpanded subtrees are not found.
		/// </summary>
		private TreeListViewNode FindObject( TreeListViewNodeCollection nodes, object obj ) {
			if(nodes == null || nodes.HasUnloadedChilds || obj == null) {	return null;	}

			foreach( TreeListViewNode node in nodes ) {
				if(node == null) { continue; }

				if( (node.Tag).Equals(obj) ) {
					return node;
				}

				if(node.Nodes.Count > 0) {
					TreeListViewNode foundNode = FindObject( node.Nodes, obj );
					if(foundNode != null) {
						return foundNode;
					}
				}
			}

			return null;

		}

		#endregion

		#region Tlv - CreateColumnHeader

		/// <summary>
		/// Looks up a display header for a column key; if the lookup throws, the key itself is
		/// used.
		/// </summary>
		private string On_CreateColumnHeader( string columnkey ) {
			string ret = columnkey;
			try {
				ret = IEC61850Msg.MessageTable.GetTLVHeader( columnkey );
			} catch {}
			return ret;
		}
		#endregion

		#region DataLogic - Activate / Deactivate

		/// <summary>
		/// Keeps the toolbars and grids in step with the docking panel inside this form; other
		/// panels raising the event are ignored.
		/// </summary>
		private void On_EnabledChanged(object sender,EventArgs e) {
			if(sender is DockingClientPanel) {
				DockingClientPanel panel = sender as DockingClientPanel;

				// --- betrifft nur den Dockingclient der innerhalb dieser Form liegt.
				if(panel == m_DockingClientPanel) {
					m_ToolBar_Source.Enabled = panel.Enabled;
					m_ToolBar_Target.Enabled = panel.Enabled;
					m_GridControl_Connections.Visible = panel.Enabled;

					m_GridControl_Source.Visible = panel.Enabled;
					m_GridControl_Target.Visible = panel.Enabled;

				}
			}
		}

		#endregion

		#endregion


		/// <summary>
		/// Depth-first search for the first GridControl or PropertyGrid below rootcontrol. Each
		/// child is tested before its own descendants, and null is returned when there is none.
		/// </summary>
		private Control SearchControl( Control rootcontrol ){

			if(rootcontrol == null) { return null; }

			foreach(Control child in rootcontrol.Controls){
				if( child is GridControl || child is PropertyGrid){
					return child;
				}

				Control c = SearchControl( child );
				// The recursive result is already one of the two types or null, so this test only
				// passes on a hit.
				if( c is GridControl || c is PropertyGrid){
					return c;
				}
			}

			return null;	// nothing found
		}
	}
}
