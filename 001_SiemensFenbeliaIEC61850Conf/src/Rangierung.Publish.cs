/*
 * Hands catalogue entries from the source and target trees to allocations in the connection list,
 * either from menu or double-click actions or from drag and drop. Publish_Source and
 * Publish_Target share one pattern: collect the selected allocations' source names, walk each
 * catalogue node up to its logical-node ancestor, and build one initializer set per node. They
 * then either create new sources or destinations or, after a Yes/No confirmation, replace the
 * existing ones through the CommandManager, and finally refresh both catalogues. The drag handlers
 * decide which drops onto the connection list are allowed, using CatalogueProvider allocation
 * states.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus; 
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.Controls;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Commands;


using Siemens.Siprotec.SclNET;

using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
	public partial class Rangierung : System.Windows.Forms.Form, IMergeMenu, Siemens.PTD.Controls.ISupportTLVContextMenu, Siemens.PTD.Controls.ISupportGLContextMenu, Siemens.PTD.CommandHandling.IProvideContext
	{
        /// <summary>
        /// Allocs are the connection-list rows and nodes are the source-catalogue entries to
        /// attach. Dragdrop is true for drops, and then node effects do not prevent the replace
        /// path. Returns without any message when no catalogue nodes are given.
        /// </summary>
        private void Publish_Source(GroupingListNode[] allocs, TreeListViewNode[] nodes, bool dragdrop)
        {
            if (nodes == null || nodes.Length <= 0) return;

            // Distinct source names of the selected allocations; a null row adds null once, which
            // later rules out the replace path. Example: rows named "A","A" give ["A"], while
            // "A","B" give two entries and force new sources.
            StringCollection sourceNames = new StringCollection();
            foreach (GroupingListNode alloc in allocs)
            {
                if (alloc == null) { if (!sourceNames.Contains(null)) sourceNames.Add(null); continue; }
                Allocation obj = alloc.Tag as Allocation;
                if (obj == null) continue;
                string s = obj.SourceName;
                if (!sourceNames.Contains(s)) sourceNames.Add(s);
            }
            
            ArrayList parents = new ArrayList(), sourceDisplayNodes = new ArrayList();
            bool m = true, samesource = true;
            ApplicationBase selectedApplication = null;
            // An application is used only when exactly one station-explorer node is selected;
            // otherwise null is passed on.
            if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1 && m_StationExplorer.SelectedNodes[0] != null)
                selectedApplication = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;

            foreach (TreeListViewNode n in nodes)
            {
                if (n == null) continue;
                // One non-allocatable node rejects the whole selection and stops the loop.
                if (!CatalogueProvider.IsAllocatable(n.Tag, true, selectedApplication)) { m = false; break; }
                TreeListViewNode o = n;
                // Walks up from the node until a tag is an SclLNBase or the root is reached; nodes
                // with no such ancestor are dropped silently.
                for (; !(o.Tag is SclLNBase); o = o.Parent)
                    if (o.Parent == null) break;
                if (o.Tag is SclLNBase) 
                { 
                    // Parents and sourceDisplayNodes are parallel lists: index i in one matches
                    // index i in the other.
                    parents.Add(o);
                    if (!dragdrop && n.Effect != TreeListViewNodeEffects.None) samesource = false;
                    sourceDisplayNodes.Add(n);
                }
            }
            // Also reached when every node lacked a logical-node ancestor, so nothing would be
            // published.
            if (!m || sourceDisplayNodes.Count <= 0)
            {
                MessageBox.Show("Rangierung.ErrorOnInsertSource");
                return;
            }
            ArrayList initSets = new ArrayList();
            bool replace = false;
            string sourceName = string.Empty;
            string sourceDisplayText = string.Empty;
            // The replace path needs one catalogue node, no blocking node effect, and exactly one
            // distinct, non-null source name among the rows.
            if (samesource && nodes.Length == 1 && sourceNames.Count == 1 && !sourceNames.Contains(null))
            {
                // Existing Sources are overwritten
                // Prepare SourceDisplay Object
                SclLNBase lnSource = (parents[0] as TreeListViewNode).Tag as SclLNBase;
                TreeListViewNode tlvn = sourceDisplayNodes[0] as TreeListViewNode;
                string ldInst = string.Empty;
                SclContainer an = null;
                // A string tag is the LD instance, with the container taken from the parent node;
                // any other tag is read as the container itself.
                if (tlvn.Tag is string) 
                {
                    ldInst = tlvn.Tag as string;
                    an = tlvn.Parent.Tag as SclContainer;
                }
                else an = tlvn.Tag as SclContainer;

                // Safe only because the entries share one source name; that shared name
                // stands for all of them.
                sourceName = sourceNames[0];
                sourceDisplayText = (tlvn != null) ? TextHelper.CreateObjectPath(lnSource, an, ldInst) : "?";
                DialogResult dr = DialogResult.No;
                // When the shared source name is the empty string no question is asked, dr stays
                // No, and the rows get the new source through the create path.
                if (!sourceNames.Contains(string.Empty))
                    dr = MessageBox.Show(
                        "Rangierung.ReplaceSource", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question, 
                        DefaultButton.Button2, 
                        sourceName, sourceDisplayText);
                if (dr == DialogResult.Yes)
                {
                    replace = true;
                    // In both answers one initializer set per row is built from the same logical
                    // node, container and LD instance; only the replace flag differs.
                    foreach (GroupingListNode n in allocs)
                    {
                        Allocation a = n.Tag as Allocation;
                        initSets.Add(new CreateAllocationSources.InitializerSet(
                            selectedApplication, 
                            a,
                            lnSource, 
                            an, 
                            ldInst));
                    }
                }
                else foreach (GroupingListNode n in allocs)
                {
                    Allocation a = n.Tag as Allocation;
                    initSets.Add(new CreateAllocationSources.InitializerSet(
                        selectedApplication, 
                        a,
                        lnSource, 
                        an, 
                        ldInst));
                }
            }
            else
            {
                // Several nodes or mixed sources: one set per catalogue node with no allocation,
                // so each becomes a new source.
                for (int i = 0; i < sourceDisplayNodes.Count; i++)
                {
                    TreeListViewNode sd = sourceDisplayNodes[i] as TreeListViewNode;
                    TreeListViewNode sl = parents[i] as TreeListViewNode;

                    string ldInst = string.Empty;
                    SclContainer an = null;
                    if (sd.Tag is string) 
                    {
                        ldInst = sd.Tag as string;
                        an = sd.Parent.Tag as SclContainer;
                    }
                    else an = sd.Tag as SclContainer;
                    SclLNBase lnSource = sl.Tag as SclLNBase;
                    initSets.Add(new CreateAllocationSources.InitializerSet(
                        selectedApplication, null, lnSource, an, ldInst));
                }
            } // replace or new

            // Runs before either source command and whatever it decides; a failure or error
            // message is only written to the console and undone, and publishing goes on.
            UpdateBufReportApplications updateBufReportApplications = new UpdateBufReportApplications();
            if (!updateBufReportApplications.Initialize() || !updateBufReportApplications.Execute() || !string.IsNullOrEmpty(updateBufReportApplications.ErrorMessage))
            {
                string message = "Umstellung auf 5 clients war leider fehlerhaft... Schade...";
                message += updateBufReportApplications.ErrorMessage;
                Console.WriteLine(message, "FEHLER - 5 CLIENTS");
                updateBufReportApplications.Undo();
            }

            if (!replace)
            {
                // The cursor is restored before any error dialog so the dialog does not show the
                // wait cursor, and restored again at the end on success.
                Cursor orgCursor = this.Cursor; 
                this.Cursor = Cursors.WaitCursor;
                CreateAllocationSources c = new CreateAllocationSources();
                if (!c.Initialize(initSets) || !CommandManager.Instance.Execute(c))
                {
                    this.Cursor = orgCursor;
                    // Error order: client LN error first, then the command's own message for the
                    // affected IED, then a generic message.
                    if (c.ClientLNError != null) 
                        ShowClientLNErrorMsg(c.ClientLNError);
                    else if (!string.IsNullOrEmpty(c.ErrorMessage))
                        MessageBox.Show(
                            c.ErrorMessage, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error, c.AffectedIED);
                    else
                        MessageBox.Show(
                            "Rangierung.ErrorOnInsertSource", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
                }
                this.Cursor = orgCursor;
            }
            else
            {
                Cursor orgCursor = this.Cursor; 
                this.Cursor = Cursors.WaitCursor;
                bool error = false;
                ChangeAllocationsSource rs = new ChangeAllocationsSource();
                // A failed Initialize counts as an error.
                if (!rs.Initialize(initSets))
                    error = true;
                else if (rs.NonDeletableSources.Count > 0) 
                {
                    string nonRep = BuildNonDeletableSourcesString(rs.NonDeletableSources);
                    MessageBox.Show(
                        "Rangierung.NonReplaceableSources", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, nonRep);
                }
                else error = !CommandManager.Instance.Execute(rs);
                if (error)
                {
                    this.Cursor = orgCursor;
                    if (rs.ClientLNError != null)
                        ShowClientLNErrorMsg(rs.ClientLNError);
                    else if (!string.IsNullOrEmpty(rs.ErrorMessage))
                        MessageBox.Show(
                            rs.ErrorMessage,
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error, rs.AffectedIED);
                    else
                        MessageBox.Show(
                            "Rangierung.ErrorOnReplaceSource", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error, 
                            sourceName, sourceDisplayText);
                }
                this.Cursor = orgCursor;
            }
            // Both catalogues are refreshed after any outcome past validation, so their displayed
            // state follows the changed allocations.
            m_SourceCatalog.Update(false);
            m_TargetCatalog.Update(false);
        }

        /// <summary>
        /// Publishes the selected target-catalogue nodes onto the selected connection-list rows,
        /// with drag-and-drop rules off.
        /// </summary>
        private void On_Target_Publish(object sender, EventArgs e)
        {
            GroupingListNode[] allocs = m_ConnectionList.SelectedNodes;
            TreeListViewNode[] nodes = m_TargetCatalog.SelectedNodes;
            Publish_Target(allocs, nodes, false);
        }

        /// <summary>
        /// Destination counterpart of Publish_Source with the same node walk and parallel lists,
        /// but replace does not require a single catalogue node, and the old allocations are passed
        /// to the change command.
        /// </summary>
        private void Publish_Target(GroupingListNode[] allocs, TreeListViewNode[] nodes, bool dragdrop)
        {
            if (nodes == null || nodes.Length <= 0) return;

            StringCollection sourceNames = new StringCollection();
            ArrayList allocsArray = new ArrayList();
            // Cleared when any row has a non-null but empty destination name; then no confirmation
            // is shown and dr stays No, so destinations are created instead of replaced.
            bool lamps = true;
            foreach (GroupingListNode alloc in allocs)
            {
                if (alloc == null) { if (!sourceNames.Contains(null)) sourceNames.Add(null); continue; }
                Allocation obj = alloc.Tag as Allocation;
                if (obj == null) continue;
                string s = obj.SourceName;
                if (!sourceNames.Contains(s)) sourceNames.Add(s);
                allocsArray.Add(obj);
                if (obj.DestinationName != null && obj.DestinationName.Length == 0)
                    lamps = false;
            }

            ArrayList parents = new ArrayList(), receiverDisplayNodes = new ArrayList();
            bool m = true, samedestination = true;
            ApplicationBase selectedApplication = null;
            if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length == 1 && m_StationExplorer.SelectedNodes[0] != null)
                selectedApplication = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;

            foreach (TreeListViewNode n in nodes)
            {
                if (n == null) continue;
                if (!CatalogueProvider.IsAllocatable(n.Tag, false, selectedApplication)) { m = false; break; }
                TreeListViewNode o = n;
                for (; !(o.Tag is SclLNBase); o = o.Parent)
                    if (o.Parent == null) break;
                if (o.Tag is SclLNBase) 
                { 
                    parents.Add(o);
                    if (!dragdrop && n.Effect != TreeListViewNodeEffects.None) samedestination = false;
                    receiverDisplayNodes.Add(n);
                }
            }
            if (!m || receiverDisplayNodes.Count <= 0)
            {
                MessageBox.Show("Rangierung.ErrorOnInsertTarget");
                return;
            }
            ArrayList initSets = new ArrayList();
            bool replace = false;
            string lamps_old = string.Empty;
            string lamps_new = string.Empty;
            // Replace needs no blocking node effect and exactly one distinct non-null source name
            // among the rows.
            if (samedestination && sourceNames.Count == 1 && !sourceNames.Contains(null))
            {
                // Existing Targets are overwritten
                // Prepare string representation of DisplayLists
                StringCollection exisFT = new StringCollection();
                // Builds the text of the current destinations: distinct destination names, "?" for
                // a row without an Allocation tag, joined with CRLF.
                foreach (GroupingListNode nd in allocs)
                {
                    Allocation ad = nd.Tag as Allocation;
                    string fti = (ad != null) ? ad.DestinationName: "?";
                    if (!exisFT.Contains(fti)) exisFT.Add(fti);
                }
                string[] ex;
                if (exisFT.Count > 0) {
                    ex = new string[exisFT.Count];
                    exisFT.CopyTo(ex, 0);
                }
                else {
                    ex = new string[1]; 
                    ex[0] = "?";
                }
                lamps_old = string.Join("\r\n", ex);
        
                // Array list of display texts
                exisFT.Clear();
                // Every new destination set is tied to the first row's allocation.
                Allocation allocation = allocs[0].Tag as Allocation;
                for (int i = 0; i < receiverDisplayNodes.Count; i ++)
                {
                    TreeListViewNode r = receiverDisplayNodes[i] as TreeListViewNode;
                    TreeListViewNode l = parents[i] as TreeListViewNode;
                    // The receiver node's own tag is the container; unlike the source side there
                    // is no LD-instance string case.
                    SclContainer an = r.Tag as SclContainer;
                    SclLNBase ln = l.Tag as SclLNBase;

                    initSets.Add(new CreateAllocationDestinations.InitializerSet(
                        selectedApplication,
                        allocation,
                        ln,
                        an));
                    exisFT.Add(TextHelper.CreateObjectPath(ln, an));
                }
                // Falls back to "?" when no destination text was collected, so the dialog always
                // gets text.
                if (exisFT.Count > 0) {
                    ex = new string[exisFT.Count];
                    exisFT.CopyTo(ex, 0);
                }
                else {
                    ex = new string[1]; 
                    ex[0] = "?";
                }
                lamps_new = string.Join("\r\n", ex);
                DialogResult dr = DialogResult.No;
                if (lamps)
                    dr = MessageBox.Show(
                        "Rangierung.ReplaceTargets", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question, 
                        DefaultButton.Button2, 
                        lamps_old, lamps_new);
                // Anything other than Yes, including a skipped dialog, leads to creating new
                // destinations.
                replace = (dr == DialogResult.Yes);
            }
            else
            {
                for (int i = 0; i < receiverDisplayNodes.Count; i ++)
                {                    
                    TreeListViewNode r = receiverDisplayNodes[i] as TreeListViewNode;
                    TreeListViewNode l = parents[i] as TreeListViewNode;
                    SclContainer an = r.Tag as SclContainer;
                    SclLNBase ln = l.Tag as SclLNBase;

                    initSets.Add(new CreateAllocationDestinations.InitializerSet(
                        selectedApplication, null, ln, an));
                }
            }

            if (!replace)
            {
                Cursor orgCursor = this.Cursor; 
                this.Cursor = Cursors.WaitCursor;
                CreateAllocationDestinations c = new CreateAllocationDestinations();
                if (!c.Initialize(initSets) || !CommandManager.Instance.Execute(c))
                {
                    this.Cursor = orgCursor;
                    if (c.ClientLNError != null) 
                        ShowClientLNErrorMsg(c.ClientLNError);
                    else
                        MessageBox.Show(
                            "Rangierung.ErrorOnInsertTarget", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
                }
                this.Cursor = orgCursor;
            }
            else
            {
                Cursor orgCursor = this.Cursor; 
                this.Cursor = Cursors.WaitCursor;
                ChangeAllocationsDestination rd = new ChangeAllocationsDestination();
                // Needs both the old allocations and the new destination sets.
                if (!rd.Initialize(allocsArray, initSets) || !CommandManager.Instance.Execute(rd))
                {
                    this.Cursor = orgCursor;
                    if (rd.ClientLNError != null) 
                        ShowClientLNErrorMsg(rd.ClientLNError);
                    else
                        MessageBox.Show(
                            "Rangierung.ErrorOnReplaceTarget", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error,
                            lamps_old, lamps_new);
                }
                this.Cursor = orgCursor;
            }
            m_SourceCatalog.Update(false);
            m_TargetCatalog.Update(false);
        }

        /// <summary>
        /// Double-click publishes from the catalogue the node belongs to, only when that
        /// catalogue's place menu item is enabled.
        /// </summary>
        private void On_Catalog_DoubleClick(TreeListViewNode node)
        {
            if (node == null) return;

            if (node.TreeListView == m_SourceCatalog) { if (m_barItem_Source_Plazieren.Enabled) On_Source_Publish(null, null); }
            else if (node.TreeListView == m_TargetCatalog) { if (m_barItem_Target_Plazieren.Enabled) On_Target_Publish(null, null); }
        }

        /// <summary>
        /// Any non-empty drag from a TreeListView sender is allowed to start; whether it can be
        /// dropped is decided in the drag-over handlers.
        /// </summary>
        private bool On_Catalog_QueryDrag(object sender, object[] objects2move)
        {
            TreeListView tlv = sender as TreeListView;
            if (tlv != null && objects2move != null && objects2move.Length > 0) { return true; }
            return false;
        }
        
        /// <summary>
        /// Returns the allowed effect for a drag over the connection list: catalogue drops go to
        /// DD_Catalog2ConnList, and moves inside the list are checked row by row.
        /// </summary>
        private System.Windows.Forms.DragDropEffects On_ConnectionList_DragOver(DragDropEventArgs args)
        {
            if (args == null || args.Objects2Move == null || args.Objects2Move.Length <= 0) return 
                System.Windows.Forms.DragDropEffects.None;

            if ((args.SourceContainer == m_SourceCatalog || args.SourceContainer == m_TargetCatalog) && 
                args.TargetContainer == m_ConnectionList && 
                args.TargetParents != null && args.TargetParents.Length > 0)
            {
                // call local function
                return DD_Catalog2ConnList(args);
            }
            else if (args.SourceContainer == m_ConnectionList && args.TargetContainer == m_ConnectionList &&
                args.DragStartColumn != null && args.DragStartColumn.Length > 0 && 
                args.TargetParents != null && args.TargetParents.Length > 0)
            {
                // A drag started in column "Quelle" or "QuelleText" moves sources; any other start
                // column moves destinations.
                bool isSource = args.DragStartColumn == "Quelle" || args.DragStartColumn == "QuelleText";    

                ArrayList allocs = new ArrayList();
                string firstSourceName = null;
                foreach (GroupingListNode node in args.Objects2Move)
                {
                    // Any row without an Allocation tag, or lacking the endpoint being moved,
                    // rejects the whole drag.
                    if (node == null || !(node.Tag is Allocation)) return DragDropEffects.None;
                    Allocation alloc = (Allocation) node.Tag;
                    if ((isSource ? !alloc.HasSource : !alloc.HasDestination))
                        return DragDropEffects.None;
                    // When the drop target is a row, all dragged sources must share the first
                    // row's source name; a different name rejects the drag.
                    if (isSource && null != args.TargetParents[0])
                    {
                        if (firstSourceName == null)
                            firstSourceName = alloc.SourceName;
                        else if (alloc.SourceName != firstSourceName)
                            return DragDropEffects.None;
                    }
                    // Duplicate allocations are counted once.
                    if (!allocs.Contains(node.Tag)) allocs.Add(node.Tag);
                }
                if (allocs.Count <= 0) return DragDropEffects.None;

                // get indicated allocation
                GroupingListNode gln = args.TargetParents[0] as GroupingListNode;
                // A target that is not a GroupingListNode is compared as Allocation.None, meaning
                // no existing group.
                Allocation group = gln != null ? gln.Tag as Allocation : Allocation.None;
                
                // check out every object:
                // AllocState und HasSource/Destination matchen nicht, dann ist es ein anderes Datenobjekt - no drop
                // AllocState ist void - drop & create new virtual group
                // AllocState matcht - drop everything inside;
                // AllocState matcht nicht, zielobjekt ist aber neu - verbiete drop

                CatalogueProvider.AllocState state = CatalogueProvider.GetAllocState(allocs, group, isSource);

                switch (state)
                {
                    // A fitting selection allows copy or move for sources but only move for
                    // destinations.
                    case CatalogueProvider.AllocState.FitToSelection: return isSource ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.Move;
                    case CatalogueProvider.AllocState.Available:
                        // An available state is accepted only for a drop outside any existing
                        // group, which creates a new one; over a group it falls through to None.
                        if (group == Allocation.None)
                            return isSource ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.Move;
                        break;
                }
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Every dragged catalogue node must be allocatable and fit the target allocation; the
        /// first failure gives None, otherwise Move. Direction comes from whether the source
        /// catalogue is the drag origin.
        /// </summary>
        private DragDropEffects DD_Catalog2ConnList(DragDropEventArgs args)
        {
            TreeListViewNode node = args.Objects2Move[0] as TreeListViewNode;
            GroupingListNode tgt = args.TargetParents[0] as GroupingListNode;
            if (null == node)
                return DragDropEffects.None;

            // Null when the drop target is not a connection-list row.
            Allocation p = tgt != null ? tgt.Tag as Allocation : null;

            DragDropEffects output = DragDropEffects.Move;
            bool m = (args.SourceContainer == m_SourceCatalog);
            SclLNBase ln = null;
            // The logical node is taken from the first dragged node's ancestors only and is used
            // to check all dragged nodes.
            for (; node != null; node = node.Parent)
            { 
                if (node.Tag is SclLNBase) { ln = node.Tag as SclLNBase; break; }
            }
            foreach (TreeListViewNode o in args.Objects2Move)
            {
                if (o == null || o.Tag == null) { output = DragDropEffects.None; break; }
                object ident = o.Tag;

                ApplicationBase selectedApplication = null;
                // Uses the first selected node of the station explorer, if any; unlike the publish
                // methods, more than one selected node is accepted here.
                if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length > 0 && m_StationExplorer.SelectedNodes[0] != null)
                    selectedApplication = m_StationExplorer.SelectedNodes[0].Tag as ApplicationBase;
                if (!CatalogueProvider.IsAllocatable(ident, m, selectedApplication)) { output = DragDropEffects.None; break; }

                // A null target allocation is passed through as is; only FitToSelection allows the
                // drop.
                CatalogueProvider.AllocState state = CatalogueProvider.GetAllocState(ident, ln, m, p, true);
                if (state != CatalogueProvider.AllocState.FitToSelection) { output = DragDropEffects.None;  break; }
            }
            return output;
        }
	}
}
