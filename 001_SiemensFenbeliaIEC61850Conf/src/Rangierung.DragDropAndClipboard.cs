/*
 * Handles drag-and-drop, cut/copy/paste and context save/restore for the allocation form. Drops
 * onto the connection list either publish catalog nodes or move and copy allocations between rows.
 * Drops onto the station explorer move allocations to a sibling application. Cut and copy record
 * the selected allocations, their column, the mode and the owning application and station in
 * shared m_CC fields, and paste reads these fields later. All move paths end in DoMoveAllocations,
 * with a resource key for the error message to show when the result is Error.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using AllocMoveType = Siemens.Fenbelia.IEC61850Logic.Commands.MoveAllocations.AllocMoveType;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Summary description for Rangierung.
	/// </summary>
	public partial class Rangierung : Form , IMergeMenu, ISupportTLVContextMenu, ISupportGLContextMenu, IProvideContext
	{
		enum SelCol : int
		{
			Source = 0,
			Target,
			Line
		}		

		/// <summary>
		/// Callers here treat only Error as failure. On_StationExplorer_DragDrop reports UserCancel
		/// and OK alike as a handled drop.
		/// </summary>
		enum AllocationActionResult : int
		{
			UserCancel = 0,
			OK,
			Error
		}

		#region Connection list

		/// <summary>
		/// Returns false to reject a drop and true once it is handled, even when the move itself
		/// reports an error. Only GroupingList targets with at least one dragged object are
		/// accepted.
		/// </summary>
		private bool On_ConnectionList_DragDrop (DragDropEventArgs args)
		{
			if (args == null ||
				args.Objects2Move == null || args.Objects2Move.Length <= 0 ||
				! (args.TargetContainer is GroupingList))
			{
				return false;
			}

			// The ToArray casts below need every target parent to be a GroupingListNode.
			ArrayList targets = new ArrayList (args.TargetParents);

			// Catalog drops publish the dragged tree nodes onto the target rows instead of moving
			// allocations.
			if (args.SourceContainer == m_SourceCatalog)
			{
				TreeListViewNode [] sources = (TreeListViewNode [])args.Objects2Move;
				GroupingListNode [] nodes = (GroupingListNode []) targets.ToArray (typeof (GroupingListNode));
				Publish_Source (nodes, sources, true);
			}
			else if (args.SourceContainer == m_TargetCatalog)
			{
				TreeListViewNode [] sources = (TreeListViewNode [])args.Objects2Move;
				GroupingListNode [] nodes = (GroupingListNode []) targets.ToArray (typeof (GroupingListNode));
				Publish_Target (nodes, sources, true);
			}
			else if (args.SourceContainer == m_ConnectionList)
			{
				// Move Allocations
				AllocMoveType action;
				string msgBoxText = string.Empty;
				string msgBoxText2 = string.Empty;
				bool evalTargets = true;
				bool skip_FileExistMessage = false;

				switch (args.DragStartColumn) 
				{
					case "Quelle":
					case "QuelleText":
						// A source-column drag copies or moves depending on the drag action. The
						// message key gets a suffix from the column it ended in, so a drop from
						// Quelle onto ZielText gives "Rangierung.MoveReplaceSourceTarget".
						if (args.DragDropAction == DragDropAction.CopyCtrlDraggedToCtrl
							|| args.DragDropAction == DragDropAction.CopyDraggedToCtrl)
							action = AllocMoveType.CopyToSource;
						else
							action = AllocMoveType.MoveToSource;
						msgBoxText2 = "Rangierung.ErrorMoveReplaceSource";
						msgBoxText = "Rangierung.MoveReplaceSource" + (
							(args.DragEndColumn == "Ziel" || args.DragEndColumn == "ZielText") ? "Target": "Source");
						break;
					case "Ziel":
					case "ZielText":
						msgBoxText2 = "Rangierung.ErrorMoveReplaceTarget";
						msgBoxText = "Rangierung.MoveReplaceTarget";
						action = AllocMoveType.MoveToDest;
						// For target drags, only a drop that ends in a target column needs the
						// replace check.
						evalTargets = (args.DragEndColumn == "Ziel" || args.DragEndColumn == "ZielText");
						break;
					default:
						return false;
				}
				
				// Collects the Allocation tags of the dragged rows, skipping null rows and
				// non-allocation rows.
				ArrayList al = new ArrayList();
				foreach (GroupingListNode g in args.Objects2Move)
				{
					if (g != null && g.Tag is Allocation && ! targets.Contains(g.Tag))
						al.Add (g.Tag);
				}

				Allocation[] dest = null;

				// dest stays null when no target row carries an allocation, and in that case no
				// confirmation is asked.
				if (args.TargetParents != null && args.TargetParents.Length > 0 && args.TargetParents[0] != null)
				{
					ArrayList al2 = new ArrayList();
					foreach (GroupingListNode g in args.TargetParents)
					{
						if (g != null && g.Tag is Allocation)
							al2.Add (g.Tag);
					}
				
					dest = (al2.Count <= 0) ? null : (Allocation []) al2.ToArray(typeof(Allocation));
					if (evalTargets && dest != null)
					{
						Allocation a = dest[0];
						// Only the first target allocation decides whether something would be
						// overwritten. A move to destination checks HasDestination, and the source
						// actions check HasSource.
						evalTargets = (action == AllocMoveType.MoveToDest) ? a.HasDestination : a.HasSource;
					}
				}
	
				if (evalTargets && dest != null)
				{
					if (Siemens.Fenbelia.IEC61850Msg.MessageBox.Show (
						msgBoxText, 
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						// Yes passes skip_FileExistMessage as true to DoMoveAllocations.
						skip_FileExistMessage = true;
					}
					else
					{
						// Declining aborts every drag except target-to-target. That drag goes on
						// with skip_FileExistMessage left false.
						if (! (args.DragStartColumn != "Quelle" && args.DragStartColumn != "QuelleText" &&
							(args.DragEndColumn == "Ziel" || args.DragEndColumn == "ZielText")))
						{
							return false;
						}
					}
				}
				// The application selected in the station explorer is passed as both source and
				// target application, so the move stays inside one application.
				ApplicationBase destApp = (m_StationExplorer.SelectedNodes [0] != null) ? 
					(m_StationExplorer.SelectedNodes [0].Tag as ApplicationBase) : null;
				Allocation[] source2 = (Allocation [])al.ToArray(typeof(Allocation));
				System.Windows.Forms.Cursor oldCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				AllocationActionResult ar = DoMoveAllocations(source2, destApp, dest, destApp, action, skip_FileExistMessage, msgBoxText2);
				if (ar == AllocationActionResult.Error)
				{
					// The cursor is restored before the error box opens, so the wait cursor does
					// not show while the message is up.
					this.Cursor = oldCursor;
					Siemens.Fenbelia.IEC61850Msg.MessageBox.Show(msgBoxText2, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				this.Cursor = oldCursor;
			}
			return true;
		}
		
		/// <summary>
		/// A drag starts only from a GroupingList and only with at least one object.
		/// </summary>
		private bool On_ConnectionList_QueryDrag (Object sender, Object[] objects2move)
		{
			GroupingList gl = sender as GroupingList;
			if (gl == null || objects2move == null || objects2move.Length <= 0)
				return false;
			return true;
		}

		/// <summary>
		/// Gets the message format strings from resources and builds the complete message.
		/// </summary>
		/// <param name="result">CreateClientLNResult</param>
		private static void ShowClientLNErrorMsg (CreateClientLNResult result)
		{
			// The other-application case fills its message with the added LN, the source name and
			// the application that holds it. Every other result lists the client LNs that already
			// exist, together with the maximum.
			if (result.Result == CreateClientLNResultCode.ClientLNUsedInOtherApp)
			{
				Siemens.Fenbelia.IEC61850Msg.MessageBox.Show(
					"Rangierung.LnReservedByOtherApplication",														// MessageResID
					System.Windows.Forms.MessageBoxButtons.OK,														// MessageBoxButtons
					System.Windows.Forms.MessageBoxIcon.Error,														// MessageBoxIcon
					result.AddedLnName, result.SourceName, result.ExistingApp);
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				foreach(string lnName in result.ExistingClientLnNames)
				{
					sb.Append(lnName);
					// The string is escaped, so each name is followed by the two characters
					// backslash and n, not by a newline character.
					sb.Append("\\n");
				}
				Siemens.Fenbelia.IEC61850Msg.MessageBox.Show(
					"Rangierung.LnReserved",																		// MessageResID
					System.Windows.Forms.MessageBoxButtons.OK,														// MessageBoxButtons
					System.Windows.Forms.MessageBoxIcon.Error,														// MessageBoxIcon
					result.AddedLnName, result.MaxClientLNs, sb.ToString());
			}
		}

		#endregion Connection list

		#region Station explorer

		/// <summary>
		/// Allows a Move effect only when connection-list rows are dragged onto a sibling of the
		/// single selected explorer node. That node must be a different node under the same parent
		/// whose tag is an ApplicationBase.
		/// </summary>
		private DragDropEffects On_StationExplorer_DragOver(DragDropEventArgs args)
		{
			if (args.SourceContainer != m_ConnectionList || 
				args.Objects2Move == null || args.Objects2Move.Length <= 0 ||
				m_StationExplorer.SelectedNodes == null || m_StationExplorer.SelectedNodes.Length != 1 ||
				! (args.TargetParent is TreeListViewNode))
			{
				return DragDropEffects.None;
			}
			TreeListViewNode source = m_StationExplorer.SelectedNodes[0];
			TreeListViewNode dest = args.TargetParent as TreeListViewNode;
			ApplicationBase destApp = null;
			if (dest != null)
				destApp = dest.Tag as ApplicationBase;
				
			if (source == dest || source.Parent != dest.Parent || destApp == null ||
				(args.Objects2Move.Length == 1 && args.Objects2Move[0] == null))
			{
				return DragDropEffects.None;
			}

			bool sourceCol = false;

			// An empty start column means whole lines are dragged, so each allocation only has to
			// pass IsDropAllowed. A null column takes the else branch and is checked as a
			// target-column drag.
			if (args.DragStartColumn != null && args.DragStartColumn.Length == 0)
			{
				// Testing Line drag
				foreach (GroupingListNode g in args.Objects2Move)
				{
					if (g == null)
						return DragDropEffects.None;
					Allocation a = g.Tag as Allocation;
					if (a == null)
						return DragDropEffects.None;
					if (! destApp.IsDropAllowed (a))
						return DragDropEffects.None;
				}
			}
			else
			{
				if (args.DragStartColumn == "Quelle" || args.DragStartColumn == "QuelleText")
					sourceCol = true;

				foreach (GroupingListNode g in args.Objects2Move)
				{
					if (g == null)
						return DragDropEffects.None;
					Allocation a = g.Tag as Allocation;
					if (a == null)
						return DragDropEffects.None;
					// A column drag also needs the dragged side to exist. Dragging Quelle needs
					// HasSource, and any other column needs HasDestination.
					bool hasEntry = (sourceCol) ? a.HasSource : a.HasDestination;
					if (! hasEntry)
						return DragDropEffects.None;
					if (! destApp.IsDropAllowed (a))
						return DragDropEffects.None;
				}
			}

			return DragDropEffects.Move;
		}

		private bool On_StationExplorer_QueryDrag(Object sender, Object[] objects2move)
		{
			return true;
		}

		/// <summary>
		/// Repeats the sibling check from DragOver and then moves the rows from the selected
		/// application to the dropped-on one. A start column that matches no case keeps
		/// AllocsToOtherApp, which moves whole allocations.
		/// </summary>
		private bool On_StationExplorer_DragDrop(DragDropEventArgs args)
		{
			if (args.SourceContainer != m_ConnectionList || 
				args.Objects2Move == null || args.Objects2Move.Length <= 0 ||
				m_StationExplorer.SelectedNodes == null || m_StationExplorer.SelectedNodes.Length != 1 ||
				! (args.TargetParent is TreeListViewNode))
			{
				return false;
			}
			TreeListViewNode source = m_StationExplorer.SelectedNodes[0];
			TreeListViewNode dest = args.TargetParent as TreeListViewNode;
				
			if (source == dest || source.Parent != dest.Parent)
			{
				return false;
			}

			ApplicationBase sourceApp = source.Tag as ApplicationBase;
			ApplicationBase destApp = dest.Tag as ApplicationBase;

			ArrayList sources = new ArrayList();
			// Null rows are skipped, but the other tags go into the array unchecked, so the cast
			// needs them all to be Allocation.
			foreach (GroupingListNode g in args.Objects2Move)
			{
				if (g != null)
					sources.Add (g.Tag);
			}
			Allocation[] sources2 = (Allocation [])sources.ToArray(typeof(Allocation));
			string msgBoxText2 = "Rangierung.MoveAllocationsFailed";
			AllocMoveType action = AllocMoveType.AllocsToOtherApp;

			switch (args.DragStartColumn) 
			{
				case "Quelle":
				case "QuelleText":
					msgBoxText2 = "Rangierung.MoveSourcesFailed";
					action = AllocMoveType.SourceToOtherApp;
					break;
				case "Ziel":
				case "ZielText":
					msgBoxText2 = "Rangierung.MoveTargetsFailed";
					action = AllocMoveType.DestToOtherApp;
					break;
			}

			AllocationActionResult ar = DoMoveAllocations(sources2, sourceApp, null, destApp, action, false, msgBoxText2);
			return (ar != AllocationActionResult.Error);
		}

		#endregion Station explorer

		#region Merge the Context Menues

		/// <summary>
		/// Uses the runtime type name, so a Context is restored only by a form of the same type
		/// that produced it.
		/// </summary>
		public string ProviderId => base.GetType().ToString();

		public bool RestoreContext(Context con)
		{
			if (con == null || con.ProviderId != ProviderId)
				return false;
			ArrayList context = con.Tag as ArrayList;
			if (context == null)
				return false;
			// Selection loading is bracketed by BeginUpdate/EndUpdate so the tree redraws once at
			// the end.
			m_StationExplorer.BeginUpdate();
			m_StationExplorer.LoadSelectionState (ref context);
			m_StationExplorer.EndUpdate();
			return true;
		}
		
		/// <summary>
		/// Wraps the explorer's saved selection state, tagged with ProviderId, for a later
		/// RestoreContext.
		/// </summary>
		public Context GetContext()
		{
			m_StationExplorer.BeginUpdate();
			ArrayList context = null;
			m_StationExplorer.SaveSelectionState (ref context);
			m_StationExplorer.EndUpdate();
			Context dc = new Context(ProviderId, context);
			return dc;
		}
		#endregion Merge the Context Menues

		#region Copy/Cut/Paste

		/// <summary>
		/// Records the connection-list selection for a later paste and highlights it with a copy or
		/// cut background.
		/// </summary>
		private void CutCopy (BarItem bi, bool copy)
		{
			// Remove old selection
			foreach (GroupingListNode n in m_CCNodes)
				n.SetEffect (m_CCColumn, m_CCCopy ? GroupingListEffect.CopyBackground : GroupingListEffect.CutBackground, false);
			m_CCNodes.Clear();
			m_CCAllocations.Clear();
			GroupingListNode[] selectedNodes = m_ConnectionList.SelectedNodes;

			if (selectedNodes == null || selectedNodes.Length <= 0 || selectedNodes[0] == null)
			{
				// With nothing selected, the clicked bar item is disabled and the earlier state is
				// kept, apart from the cleared node lists.
				if (bi != null)
					bi.Enabled = false;
				return;
			}

			m_CCCopy = copy;
			m_CCColumn = m_ConnectionList.SelectedColumn;

			// The clipboard needs exactly one explorer node: its tag is the owning application and
			// its parent's tag is the station container that paste compares against.
			if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1
				&& m_StationExplorer.SelectedNodes [0] != null && m_StationExplorer.SelectedNodes [0].Parent != null)
			{
				m_CCAppBase = m_StationExplorer.SelectedNodes [0].Tag as ApplicationBase;
				m_CCSubnetStation = m_StationExplorer.SelectedNodes [0].Parent.Tag as SclContainer;
			}
			else
			{
				m_CCAppBase = null;
				m_CCSubnetStation = null;
			}

			if (m_CCAppBase == null || m_CCSubnetStation == null)
				return;
			
			// Loop Tags -> Annotations are not accepted
			foreach (GroupingListNode n in selectedNodes)
			{
				if (n == null || ! (n.Tag is Allocation))
				{
					// A single non-allocation row, such as an annotation, cancels the whole cut or
					// copy and disables paste.
					ClearCCMemory();
					return;
				}
			}

			// Mark new selection
			foreach (GroupingListNode n in selectedNodes)
			{
				m_CCNodes.Add (n);
				m_CCAllocations.Add (n.Tag);
				n.SetEffect (m_ConnectionList.SelectedColumn, copy ? 
					GroupingListEffect.CopyBackground : GroupingListEffect.CutBackground, true);
			}
		}

		private void On_BarItem_Cut_Click(object sender, EventArgs e)
		{
			CutCopy (sender as BarItem, false);
		}

		private void On_BarItem_Copy_Click(object sender, EventArgs e)
		{
			CutCopy (sender as BarItem, true);
		}

		/// <summary>
		/// Pastes the recorded allocations onto the selected rows, in the application currently
		/// selected in the explorer.
		/// </summary>
		private void On_BarItem_Paste_Click(object sender, EventArgs e)
		{
			if (m_CCAppBase == null || m_CCSubnetStation == null || 
				m_CCAllocations.Count <= 0 ||
				m_ConnectionList.SelectedNodes == null || m_ConnectionList.SelectedNodes.Length <= 0)
			{
				return;
			}

			GroupingListNode[] dest = m_ConnectionList.SelectedNodes;
			string col = m_ConnectionList.SelectedColumn;

			TreeListViewNode[] sel = m_StationExplorer.SelectedNodes;
			TreeListViewNode node = (sel != null && sel.Length == 1) ? sel[0] : null;
			TreeListViewNode nodeParent = (node != null) ? node.Parent : null;
			ApplicationBase app = (node != null) ? node.Tag as ApplicationBase : null;
			SclContainer sysPar = (nodeParent != null) ? nodeParent.Tag as SclContainer : null;	

			Allocation[] sources = (Allocation[])m_CCAllocations.ToArray(typeof(Allocation));

			// Paste works only inside the same station container the cut or copy came from.
			// Otherwise paste is disabled.
			if (m_CCSubnetStation != sysPar)
			{
				m_BarItem_Paste.Enabled = false;
				return;
			}

			AllocMoveType action;

			// A source column copies or moves to the source according to m_CCCopy, a target column
			// moves to the destination, and any other column moves whole allocations.
			switch (m_CCColumn)
			{
				case "Quelle":
				case "QuelleText":
					action = CheckCopyMove (m_CCCopy);
					break;
				case "Ziel":
				case "ZielText":
					action = AllocMoveType.MoveToDest;
					break;
				default:
					action = AllocMoveType.AllocsToOtherApp;
					break;
			}

			ArrayList al1 = new ArrayList();
			foreach (GroupingListNode g in dest)
			{
				if (g != null && g.Tag is Allocation)
					al1.Add (g.Tag);
			}

			Allocation[] destAlloc = (Allocation []) al1.ToArray(typeof(Allocation));

			// Check, whether there are source/target allocations 
			bool hasSource = false;
			bool hasDestination = false;
			// hasSource and hasDestination become true if any selected target allocation has that
			// side. The loop stops once both are found.
			if (destAlloc != null)
			{
				foreach (Allocation dest2 in destAlloc)
				{
					if (dest2 != null)
					{
						if (dest2.HasSource)
							hasSource = true;
						if (dest2.HasDestination)
							hasDestination = true;
						if (hasSource && hasDestination)
							break;
					}
				}
			}

			// Decide, whether there is a message to sent..
			string msgBoxText2 = string.Empty;
			bool skip_FileExistMessage = true;
			switch (action)
			{
				case AllocMoveType.AllocsToOtherApp:
					msgBoxText2 = "Rangierung.MoveAllocationsFailed";
					break;
				case AllocMoveType.SourceToOtherApp:
					msgBoxText2 = "Rangierung.MoveSourcesFailed";
					break;
				case AllocMoveType.DestToOtherApp:
					msgBoxText2 = "Rangierung.MoveTargetsFailed";
					break;
				case AllocMoveType.CopyToSource:
				case AllocMoveType.MoveToSource:
					if (hasSource)
					{
						string msgBoxText = "Rangierung.MoveReplaceSource" + (
							(col == "Ziel" || col == "ZielText") ? "Target": "Source");
						DialogResult result = Siemens.Fenbelia.IEC61850Msg.MessageBox.Show (
							msgBoxText, 
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning);
						// Declining the overwrite warning cancels a source paste.
						if (result != DialogResult.Yes)
							return;
					}
					msgBoxText2 = "Rangierung.ErrorMoveReplaceSource";
					break;
				case AllocMoveType.MoveToDest:
					if (hasDestination)
					{
						if (col == "Ziel" || col == "ZielText")
						{
							string msgBoxText = "Rangierung.MoveReplaceTarget";
							DialogResult result = Siemens.Fenbelia.IEC61850Msg.MessageBox.Show (
								msgBoxText, 
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning);
							// For target pastes, declining or pasting onto a non-target column
							// does not cancel. It only passes skip_FileExistMessage as false.
							if (result != DialogResult.Yes)
								skip_FileExistMessage = false;
						}
						else
							skip_FileExistMessage = false;
					}
					msgBoxText2 = "Rangierung.ErrorMoveReplaceTarget";
					break;
				// A paste that resolves to an unlisted action does nothing.
				default:
					return;
			}

			DoMoveAllocations(sources, m_CCAppBase, destAlloc, app, action, skip_FileExistMessage, msgBoxText2);
		}

		private static AllocMoveType CheckCopyMove(bool copy)
		{
			if (copy)
				return AllocMoveType.CopyToSource;
			return AllocMoveType.MoveToSource;
		}

		/// <summary>
		/// Removes the clipboard highlight, forgets all recorded allocations and the owning
		/// application, and disables paste, so On_BarItem_Paste_Click returns at its first check
		/// until the next cut or copy.
		/// </summary>
		private void ClearCCMemory()
		{
			foreach (GroupingListNode n in m_CCNodes)
				n.SetEffect (m_CCColumn, m_CCCopy ? GroupingListEffect.CopyBackground : GroupingListEffect.CutBackground, false);
			m_CCNodes.Clear();
			m_CCAllocations.Clear();
			
			m_CCAppBase = null;
			m_CCSubnetStation = null;

			m_BarItem_Paste.Enabled = false;
		}

		#endregion Copy/Cut/Paste
	}
}
