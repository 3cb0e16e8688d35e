/*
 * Handles allocation editing in the Rangierung form's connection list. It moves allocations
 * between applications by initializing a MoveAllocations command, asking for confirmations that
 * may enlarge the moved set or rebuild the command, and then running it through CommandManager. It
 * also decides which cut, copy, paste and delete actions stay enabled, highlights rows that share
 * a virtual DA group, and reselects rows after allocations change. It builds the connection list
 * context menus and completes an allocation with a logical node chosen in a dialog, via
 * ChangeAllocations. Shared state includes the m_CC* fields, the station explorer's single
 * selected application and the list's selected column, which is empty or a "Quelle"/"Ziel" column
 * name.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Grid;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.PTD.CommandHandling;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
	public partial class Rangierung : System.Windows.Forms.Form, IMergeMenu, ISupportTLVContextMenu, ISupportGLContextMenu, IProvideContext
	{
		#region Methods

        /// <summary>
        /// Returns OK when there is nothing to do or a drop is refused, UserCancel when a
        /// confirmation is declined, and Error when the command cannot be initialized or executed.
        /// </summary>
        private AllocationActionResult DoMoveAllocations(Allocation[] sourceAllocs, ApplicationBase sourceApp, Allocation[] destAllocs, ApplicationBase destApp, MoveAllocations.AllocMoveType movetype, bool withDelete, string predefinedErrorkey)
		{
			// A null source array or a null destination application counts as nothing to move and
			// is reported as OK.
			if (sourceAllocs == null || destApp == null)
			{
				return AllocationActionResult.OK;
			}

			// Every source allocation must be droppable on destApp. The first refused one disables
			// the paste item and ends the method with OK, before any command is built and without
			// a message.
			foreach (Allocation alloc in sourceAllocs)
			{
				if (!destApp.IsDropAllowed(alloc))
				{
					m_BarItem_Paste.Enabled = false;
					return AllocationActionResult.OK;
				}
			}

			Cursor cur_sav = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// The warning flags, DependentAllocations and DeleteLastSources read below all come
			// from this initialized command, so Initialize has to run before they are inspected.
			MoveAllocations cmd = new MoveAllocations();
			if (!cmd.Initialize(sourceAllocs, sourceApp, destAllocs, destApp, movetype, withDelete))
				return AllocationActionResult.Error;

			this.Cursor = cur_sav;

			// The two warnings exclude each other and the confirmations below. After either
			// message, nothing is asked, and the command is still executed at the end of the
			// method.
			if (withDelete && cmd.WarnNonDeletableDestinationAllocSources)
			{
				string sources = BuildNonDeletableSourcesString(cmd.NonDeletableDestinationAllocSources);
				MessageBox.Show("Rangierung.NonReplaceableSources", MessageBoxButtons.OK, MessageBoxIcon.Error,sources);
			}
			else if (cmd.WarnNonDeletableSources)
			{
				string sources = BuildNonDeletableSourcesString(cmd.NonDeletableSources);
				MessageBox.Show("Rangierung.SourceMayNotBeMovedToOtherApp", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.None, sources);
			}
			else
			{
				// If the user answers Yes, the dependent allocations are appended to the source
				// list and a fresh command is initialized with the larger set. Example: moving 2
				// allocations that have 1 dependent rebuilds the command with 3, so its
				// DeleteLastSources flag covers all of them.
				if (cmd.DependentAllocations.Count > 0)
				{
					string errorkey = "Rangierung.DOSourceInDangerMove";
					DialogResult rslt = MessageBox.Show(errorkey, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Yes);
					if (rslt != DialogResult.Yes) return AllocationActionResult.UserCancel;
					cur_sav = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					ArrayList all_sourcealloc_list = new ArrayList(sourceAllocs);
					all_sourcealloc_list.AddRange(cmd.DependentAllocations);
					sourceAllocs = (Allocation[])all_sourcealloc_list.ToArray(typeof(Allocation));
					cmd = new MoveAllocations();
					if (!cmd.Initialize(sourceAllocs, sourceApp, destAllocs, destApp, movetype, withDelete))
					{
						this.Cursor = cur_sav;
						return AllocationActionResult.Error;
					}
					this.Cursor = cur_sav;
				}

				// Moving would remove the last sources of the source application; after
				// confirmation the command is rebuilt with the same move type for the same
				// allocations.
				if (cmd.DeleteLastSources)
				{
					string errorkey = "Rangierung.LastAllocsMove";

					// The source application's name is passed as the message argument.
					DialogResult rslt = MessageBox.Show(errorkey, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Yes, sourceApp.Name);
					if (rslt != DialogResult.Yes) return AllocationActionResult.UserCancel;
					cur_sav = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					cmd = new MoveAllocations();
					if (!cmd.Initialize(sourceAllocs, sourceApp, destAllocs, destApp, movetype, withDelete))
					{
						this.Cursor = cur_sav;
						return AllocationActionResult.Error;
					}
					this.Cursor = cur_sav;
				}
			}

			// The wait cursor is restored whether or not execution succeeds. A ClientLNError is
			// shown only when execution failed and the command reports one.
			cur_sav = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			bool cmdok = CommandManager.Instance.Execute(cmd);
			if (!cmdok && cmd.ClientLNError != null)
			{
				ShowClientLNErrorMsg(cmd.ClientLNError);
			}
			this.Cursor = cur_sav;
			if (!cmdok)
			{
				return AllocationActionResult.Error;
			}

			return AllocationActionResult.OK;
		}

		/// <summary>
		/// Works in two passes. First it collects SourceNameWithoutDAGroup from selected rows whose
		/// VirtualDAGroup is non-empty. Then it scans every row, grouping matches by that name for
		/// highlighting and grouping rows that already carry VirtualDAinSel for clearing. Always
		/// returns true.
		/// </summary>
		private static bool HighlightVirtualDAGroups(GroupingList gl, GroupingListNode[] selectedNodes, SelCol selcol)
		{
			ArrayList selected_das = new ArrayList();
			foreach (GroupingListNode selnode in selectedNodes)
			{
				if (selnode == null) continue;
				Allocation all = selnode.Tag as Allocation;
				if (all == null) continue;

				if (all.VirtualDAGroup != null && all.VirtualDAGroup.Length > 0)
				{
					selected_das.Add(all.SourceNameWithoutDAGroup);
				}
			}

			System.Collections.Hashtable highlight_nodes = new Hashtable();
			System.Collections.Hashtable unhighlight_nodes = new Hashtable();
			foreach (GroupingListNode row in gl.Rows)
			{
				if (row == null) continue;
				Allocation all = row.Tag as Allocation;
				if (all == null) continue;

				// When the Target column is selected, no row enters the highlight set, so every
				// row flagged VirtualDAinSel is cleared.
				if (selcol != SelCol.Target && all.VirtualDAGroup != null && all.VirtualDAGroup.Length > 0
					&& selected_das.Contains(all.SourceNameWithoutDAGroup))
				{
					BasicTools.AddToListHash(ref highlight_nodes, all.SourceNameWithoutDAGroup, row);
					continue;
				}

				// The mask isolates VirtualDAinSel from any other effects on the row.
				GroupingListEffect virtualeffect = row.GetEffect(string.Empty) & GroupingListEffect.VirtualDAinSel;
				if (virtualeffect == GroupingListEffect.VirtualDAinSel)
					BasicTools.AddToListHash(ref unhighlight_nodes, all.SourceNameWithoutDAGroup, row);

				continue;
			}

			foreach (ArrayList nodelist in highlight_nodes.Values)
			{
				// Only names matched by more than one row are highlighted. Example: if rows R1 and
				// R2 share base name X, both get the effect. If only R1 matched, it would keep
				// whatever effect it already had, because matching rows never enter the clear set.
				if (nodelist.Count > 1)
				{
					foreach (GroupingListNode node in nodelist)
					{
						node.SetEffect(string.Empty, GroupingListEffect.VirtualDAinSel, true);
					}
				}
			}
			foreach (ArrayList nodelist in unhighlight_nodes.Values)
			{
				foreach (GroupingListNode node in nodelist)
				{
					node.SetEffect(string.Empty, GroupingListEffect.VirtualDAinSel, false);
				}
			}

			return true;
		}

		/// <summary>
		/// Only ever switches flags off, so the caller's incoming values act as the starting
		/// states. m_CCColumn picks the column used for the paste checks: Quelle/QuelleText map to
		/// Source, Ziel/ZielText map to Target, and any other value disables paste. The initial
		/// Line value survives only in that default case.
		/// </summary>
		private void CheckCutCopyPasteDelete(GroupingListNode[] nodes, ref bool cut, ref bool copy, ref bool paste, ref bool delete, SelCol selcol)
		{
			SelCol other_col = SelCol.Line;
			switch (m_CCColumn)
			{
				case "Quelle":
				case "QuelleText":
					other_col = SelCol.Source;
					break;

				case "Ziel":
				case "ZielText":
					other_col = SelCol.Target;
					break;

				default:
					paste = false;
					break;
			}

			// A null or empty selection disables all four actions.
			if (nodes == null || nodes.Length <= 0)
			{
				cut = false;
				copy = false;
				paste = false;
				delete = false;
				return;
			}

			// A row that is null or not tagged with an Allocation disables all four actions and
			// stops the scan.
			foreach (GroupingListNode node in nodes)
			{
				if (node == null || !(node.Tag is Allocation))
				{
					cut = false;
					copy = false;
					paste = false;
					delete = false;
					return;
				}

				Allocation alloc = node.Tag as Allocation;

				// Selecting a side that the allocation lacks disables cut, copy and delete, while
				// paste is left to the checks below.
				if (selcol == SelCol.Source && !alloc.HasSource)
				{
					cut = false;
					copy = false;
					delete = false;
				}
				if (selcol == SelCol.Target && !alloc.HasDestination)
				{
					cut = false;
					copy = false;
					delete = false;
				}

				// Paste survives only if, for every row, the m_CCColumn cell is neither invisible
				// nor read-only and CatalogueProvider reports FitToSelection for m_CCAllocations
				// against this allocation. The bool argument is true for the Source side.
				if (paste)
				{
					if ((node.GetEffect(m_CCColumn) & GroupingListEffect.ColumnInvisible) == GroupingListEffect.ColumnInvisible
						||
						(node.GetEffect(m_CCColumn) & GroupingListEffect.NoEditEffect) == GroupingListEffect.NoEditEffect)
					{
						paste = false;
					}
					else
					{
						CatalogueProvider.AllocState newstate = CatalogueProvider.GetAllocState(this.m_CCAllocations, alloc, (other_col == SelCol.Source));
						if(newstate != CatalogueProvider.AllocState.FitToSelection)
							paste = false;
					}
				}
			}
		}

		/// <summary>
		/// Clears the m_CC* state and refills the connection list, filtered by the given names when
		/// exactly one application is selected in the explorer. It then selects matching rows and
		/// updates both catalogs. With no names, the first visible row is selected. With only
		/// source names, rows with matching SourceName are selected under column Quelle. With only
		/// destination names, DestinationName matches are selected under Ziel. With both, rows
		/// matching either are selected and no column is set.
		/// </summary>
		private void On_AllocationsChanged(StringCollection sourcenames, StringCollection destnames)
		{
			ClearCCMemory();

			TreeListViewNode[] selectedNodes = m_StationExplorer.SelectedNodes;
			if (selectedNodes != null && selectedNodes.Length == 1 && selectedNodes[0] != null
				&& selectedNodes[0].Tag is ApplicationBase)
			{
				// The whitelist filters are set before the list is refilled from the selected
				// application.
				if(sourcenames != null)
					m_ConnectionList.FilterWhiteList(new string[]{"Quelle"},new StringCollection[]{sourcenames});
				if(destnames != null)
					m_ConnectionList.FilterWhiteList(new string[]{"Ziel"},new StringCollection[]{destnames});
				FillConnectionList(selectedNodes[0]);
			}
			else
			{
				m_ConnectionList.FilterWhiteList(null,null);
				FillConnectionList(null);
			}

			
			// An empty collection is handled the same as a null one throughout these branches.
			if ((sourcenames == null || sourcenames.Count <= 0) && (destnames == null || destnames.Count <= 0))
			{
				m_ConnectionList.SelectedColumn = string.Empty;
				if (m_ConnectionList.VisibleRowCount > 0)
				{
					m_ConnectionList.SelectedNodes = new GroupingListNode[] { m_ConnectionList.VisibleRows[0] };
				}
				else
				{
					// Throughout this method, an array holding a single null stands for "nothing
					// selected" rather than an empty array.
					m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
				}
			}
			else if (sourcenames != null && sourcenames.Count > 0 && (destnames == null || destnames.Count <= 0))
			{
				GroupingListNode[] rows = m_ConnectionList.VisibleRows;
				if (rows != null && rows.Length > 0)
				{
					ArrayList matching_list = new ArrayList();
					foreach (GroupingListNode row in rows)
					{
						if (row == null) continue;
						Allocation alloc = row.Tag as Allocation;
						if (sourcenames.Contains(alloc.SourceName))
						{
							matching_list.Add(row);
						}
					}
					m_ConnectionList.SelectedColumn = "Quelle";
					if (matching_list.Count > 0)
					{
						m_ConnectionList.SelectedNodes = (GroupingListNode[])matching_list.ToArray(typeof(GroupingListNode));
					}
					else
					{
						m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
					}
				}
				else
				{
					m_ConnectionList.SelectedColumn = string.Empty;
					m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
				}
			}
			else if ((sourcenames == null || sourcenames.Count <= 0) && destnames != null && destnames.Count > 0)
			{
				GroupingListNode[] rows = m_ConnectionList.VisibleRows;
				if (rows != null && rows.Length > 0)
				{
					ArrayList matching_list = new ArrayList();
					foreach (GroupingListNode row in rows)
					{

						if (row == null) continue;
						Allocation alloc = row.Tag as Allocation;
						if (destnames.Contains(alloc.DestinationName))
						{
							matching_list.Add(row);
						}
					}
					m_ConnectionList.SelectedColumn = "Ziel";
					if (matching_list.Count > 0)
					{
						m_ConnectionList.SelectedNodes = (GroupingListNode[])matching_list.ToArray(typeof(GroupingListNode));
					}
					else
					{
						m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
					}
				}
				else
				{
					m_ConnectionList.SelectedColumn = string.Empty;
					m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
				}
			}
			else if ((sourcenames != null && sourcenames.Count > 0) && (destnames == null || destnames.Count > 0))
			{
				GroupingListNode[] rows = m_ConnectionList.VisibleRows;
				if (rows != null && rows.Length > 0)
				{
					ArrayList matching_list = new ArrayList();
					foreach (GroupingListNode row in rows)
					{
						if (row == null) continue;
						Allocation alloc = row.Tag as Allocation;
						if (sourcenames.Contains(alloc.SourceName) || destnames.Contains(alloc.DestinationName))
						{
							matching_list.Add(row);
						}
					}
					m_ConnectionList.SelectedColumn = string.Empty;
					if (matching_list.Count > 0)
					{
						m_ConnectionList.SelectedNodes = (GroupingListNode[])matching_list.ToArray(typeof(GroupingListNode));
					}
					else
					{
						m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
					}
				}
				else
				{
					m_ConnectionList.SelectedColumn = string.Empty;
					m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
				}
			}
			else
			{
				m_ConnectionList.SelectedColumn = string.Empty;
				m_ConnectionList.SelectedNodes = new GroupingListNode[] { null };
			}

			m_SourceCatalog.Update(true);
			m_TargetCatalog.Update(true);
		}

		/// <summary>
		/// Repaints the whole client area of both grids whenever the connection list is
		/// invalidated, regardless of the region in e.
		/// </summary>
		private void On_ConnectionList_Invalidated(object sender, InvalidateEventArgs e)
		{
			m_GridControl_Source.Invalidate(m_GridControl_Source.ClientRectangle);
			m_GridControl_Target.Invalidate(m_GridControl_Target.ClientRectangle);
		}

		/// <summary>
		/// Acts only when the sender is a GridControl whose Updating flag is false. It records the
		/// current tick count in m_UpdateCounter and repaints both grids.
		/// </summary>
		private void On_ConnectionList_UpdatingChanged(object sender, System.EventArgs e)
		{
			GridControl gl = sender as GridControl;
			if (gl != null && !gl.Updating)
			{
				m_UpdateCounter = DateTime.Now.Ticks;

				m_GridControl_Source.Invalidate(m_GridControl_Source.ClientRectangle);
				m_GridControl_Target.Invalidate(m_GridControl_Target.ClientRectangle);
			}
		}

		/// <summary>
		/// Other lists get an empty list. Cut, Copy, Paste and Delete mirror the bar items' current
		/// Enabled states instead of recomputing them. Complete is added only for exactly one
		/// non-null selected row with the NoTargetAttribute effect, while the selected column is
		/// empty, Ziel or ZielText.
		/// </summary>
		public System.Collections.ArrayList GL_ContextMenu(GroupingList gl)
		{
			ArrayList bis = new ArrayList();
			if (gl == this.m_ConnectionList)
			{
				GroupingListNode[] selnodes = gl.SelectedNodes;
				if (selnodes != null && selnodes.Length > 0)
				{
					if (this.m_BarItem_Cut.Enabled) bis.Add(this.m_BarItem_Cut);
					if (this.m_BarItem_Copy.Enabled) bis.Add(this.m_BarItem_Copy);
					if (this.m_BarItem_Paste.Enabled) bis.Add(this.m_BarItem_Paste);
					if (this.m_BarItem_Delete.Enabled) bis.Add(this.m_BarItem_Delete);
					string selcol = gl.SelectedColumn;
					if (selnodes[0] != null && selnodes.Length == 1
						&& (selnodes[0].GetEffect(string.Empty) & GroupingListEffect.NoTargetAttribute) == GroupingListEffect.NoTargetAttribute
						&& selcol != null
						&& (selcol.Length == 0 || selcol == "Ziel" || selcol == "ZielText"))
					{
						bis.Add(m_BarItem_Complete);
					}
				}
			}
			return bis;
		}

		/// <summary>
		/// Applies the same Complete rule as GL_ContextMenu. Delete is added unconditionally for
		/// the connection list.
		/// </summary>
		public System.Collections.ArrayList GL_ContextMenuGroups(GroupingList gl)
		{
			ArrayList bis = new ArrayList();
			if (gl == this.m_ConnectionList)
			{
				GroupingListNode[] selnodes = gl.SelectedNodes;
				// Delete begins a group whether or not it is offered.
				bis.Add(m_BarItem_Delete);
				if (selnodes != null && selnodes.Length == 1 && selnodes[0] != null
					&& (selnodes[0].GetEffect(string.Empty) & GroupingListEffect.NoTargetAttribute) == GroupingListEffect.NoTargetAttribute)
				{
					string selcol = gl.SelectedColumn;
					if ((selnodes[0].GetEffect(string.Empty) & GroupingListEffect.NoTargetAttribute) == GroupingListEffect.NoTargetAttribute
						&& selcol != null
						&& (selcol.Length == 0 || selcol == "Ziel" || selcol == "ZielText"))
					{
						bis.Add(m_BarItem_Complete);
					}
				}
			}
			return bis;
		}

		/// <summary>
		/// Does nothing unless the sender BarItem's Tag is a row whose Tag is an Allocation. The
		/// application is the explorer's single selected node's tag, or null otherwise. The dialog
		/// appears only when CompleteDialog reports CompletePossible.
		/// </summary>
		private void On_Complete_Click(object sender, System.EventArgs e)
		{
			BarItem binew = sender as BarItem;
			if (binew == null || !(binew.Tag is GroupingListNode) || !((binew.Tag as GroupingListNode).Tag is Allocation)) return;

			ApplicationBase app = null;
			if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1 && m_StationExplorer.SelectedNodes[0] != null)
			{
				app = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;
			}
			GroupingListNode node = binew.Tag as GroupingListNode;
			CompleteDialog cd = new CompleteDialog(app, node);
			if(cd.CompletePossible)
			{
				DialogResult rslt = cd.ShowDialog();
				if (rslt == DialogResult.OK)
				{
					TreeListViewNode lnnode = cd.SelectedObject;
					if (lnnode != null)
					{
						TreeListViewNode lnbasenode = lnnode;
						// Walks up from the chosen node, starting with itself, to the nearest node
						// tagged SclLNBase. If none exists, the method returns early, skipping the
						// reselect at its end.
						while (!(lnbasenode.Tag is SclLNBase))
						{
							if (lnbasenode.Parent == null) return;
							lnbasenode = lnbasenode.Parent;
						}
						SclLNBase sclln = lnbasenode.Tag as SclLNBase;
						Allocation target = node.Tag as Allocation;
						ArrayList initialize_list = new ArrayList();

						// When the chosen node is tagged with a string, the container comes from
						// its parent's tag. Otherwise it comes from the node itself, and either
						// may yield null if the tag is not an SclContainer.
						SclContainer cont = (lnnode.Tag is string) ? lnnode.Parent.Tag as SclContainer : lnnode.Tag as SclContainer;
						initialize_list.Add(new ChangeAllocations.InitializerSet(app, target, sclln, cont));

						Cursor cur_sav = this.Cursor;
						this.Cursor = Cursors.WaitCursor;
						ChangeAllocations cmd = new ChangeAllocations();
						// Execution is skipped when Initialize fails, and either failure shows
						// CompleteFailed.
						if (!cmd.Initialize(initialize_list) || !CommandManager.Instance.Execute(cmd))
						{
							this.Cursor = cur_sav;
							Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("Rangierung.CompleteFailed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						this.Cursor = cur_sav;
					}
				}
			}
			else
			{
				Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("Rangierung.CompleteImpossible", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			this.m_ConnectionList.SelectedNodes = this.m_ConnectionList.SelectedNodes; // Hack! Der Resync im Composite sorgt dafür, dass die Farben aktualisiert werden
		}

		/// <summary>
		/// Forwards the current connection list selection and source catalog selection to
		/// Publish_Source with false as its last argument.
		/// </summary>
		private void On_Source_Publish(object sender, System.EventArgs e)
		{
			GroupingListNode[] connnodes = this.m_ConnectionList.SelectedNodes;
			TreeListViewNode[] lnnodes = this.m_SourceCatalog.SelectedNodes;
			this.Publish_Source(connnodes, lnnodes, false);
		}

		#endregion
	}
}
