/*
 * Drives the program's routing view through its own UI entry points inside the running program
 * shared by the "Program" collection. Menu items are clicked with PerformClick, private handlers
 * and fields are reached through ProgramFixture.Call and ProgramFixture.Field, and explorer and
 * catalogue nodes are selected as a user would. xUnit makes a new instance for each test, so the
 * constructor switches the frame to the routing view before every test. Every test body runs
 * inside Run. Run executes the body on the UI thread, then leaves expert mode and undoes commands
 * down to the undo stack depth it saw before. Helpers find nodes, rows, allocations and
 * applications by displayed path or name, and edit the property grid's selected object through
 * TypeDescriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD.CommandHandling;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Tests.Program;
using Xunit;

namespace Tests.Routing
{
  /// <summary>The routing view's jobs, run through its own menu items, catalogues, connection list and property grid.</summary>
  [Collection("Program")]
  public class RoutingTests
  {
    /// <summary>
    /// Shared program fixture. Every UI access goes through its Invoke, so it runs on the program's
    /// UI thread.
    /// </summary>
    readonly ProgramFixture m_Fixture;
    Rangierung m_View;

    public RoutingTests(ProgramFixture fixture)
    {
      m_Fixture = fixture;
      // Calls the frame's private view-change handler with its own View menu item as sender, as a
      // menu click would.
      fixture.Invoke(delegate
      {
        // View > Routing
        ProgramFixture.Call(fixture.Frame, "On_ChangeView_Click", ProgramFixture.Field(fixture.Frame, "m_barItem_View_Rangierung"), EventArgs.Empty);
        // The routing view is read only after the switch. Every F lookup reads private fields of
        // this instance.
        m_View = (Rangierung)ProgramFixture.Field(fixture.Frame, "m_Rangierung");
      });
    }

    #region Helpers

    // Runs a job on the program's UI thread and takes its commands back afterwards (Edit > Undo), so the shared
    // station is left as it was.
    void Run(Action job)
    {
      // Reads the command manager's private undo stack directly, so its depth can be compared
      // before and after the job.
      Stack undo = (Stack)ProgramFixture.Field(CommandManager.Instance, "m_undoStack");
      int depth = m_Fixture.Invoke(() => undo.Count);
      try
      {
        // An exception from the job still propagates; the finally block below restores the station
        // first.
        m_Fixture.Invoke(job);
      }
      finally
      {
        m_Fixture.Invoke(delegate
        {
          // Expert mode is left before undoing, since a job that switched it on may have failed
          // before switching it off.
          Expert(false);
          // Stops at the recorded depth, or as soon as Undo returns false, so a command that
          // cannot be undone does not loop forever.
          while (undo.Count > depth && CommandManager.Instance.Undo())
          {
          }
        });
      }
    }

    /// <summary>
    /// Reads a private field of the routing view by name. The properties below call it on each
    /// access, so they always see the current control.
    /// </summary>
    object F(string name) { return ProgramFixture.Field(m_View, name); }
    TreeListView Explorer { get { return (TreeListView)F("m_StationExplorer"); } }
    GroupingList List { get { return (GroupingList)F("m_ConnectionList"); } }
    BarItem Item(string name) { return (BarItem)F(name); }
    /// <summary>
    /// Whatever object the property grid currently shows, set by the last selection. Set and Get
    /// both work on it.
    /// </summary>
    object Facade { get { return ((PropertyGrid)F("m_PropertyGrid")).SelectedObject; } }
    /// <summary>
    /// The loaded station's first subnetwork, looked up again on each access so it follows undo and
    /// reload.
    /// </summary>
    static SclSubNetwork Subnet { get { return SubnetworkTools.GetAllSubnetworks()[0]; } }
    static SclLDevice Ctrl(string ied) { return IEDTools.GetIEDByName(ied).AccessPoints[0].Server.get_LDevice("CTRL"); }

    // Finds a node of the station explorer, opening the substation and subnetworks on the way as a user would.
    static TreeListViewNode Find(TreeListViewNodeCollection nodes, object tag)
    {
      // Walks a snapshot of the collection depth-first and returns the first node whose Tag equals
      // the given object. It descends only below substation and subnetwork nodes, so a tag under
      // any other node gives null.
      foreach (TreeListViewNode node in nodes.ToArray())
      {
        if (node.Tag.Equals(tag))
          return node;
        if (node.Tag is SclSubstation || node.Tag is SclSubNetwork)
        {
          node.Expand();
          TreeListViewNode found = Find(node.Nodes, tag);
          if (found != null)
            return found;
        }
      }
      return null;
    }

    /// <summary>
    /// Fails when the tag is not reachable through Find. Otherwise the node becomes the explorer's
    /// only selected node.
    /// </summary>
    void Select(object tag)
    {
      TreeListViewNode node = Find(Explorer.Nodes, tag);
      Assert.NotNull(node);
      Explorer.SelectedNodes = new TreeListViewNode[] { node };
    }

    // A catalogue node by the texts of its path, e.g. "Q01/CTRL/XCBR1/Pos/stVal,q".
    TreeListViewNode CatalogNode(string catalog, string path)
    {
      // Splits the path at '/' and, at each level, takes the last child whose text matches
      // exactly, expands it and goes on in its children. For XcbrPos that is five levels, ending
      // at the node with the text "stVal,q". A missing part fails with the whole path as the
      // message.
      TreeListViewNodeCollection nodes = ((TreeListView)F(catalog)).Nodes;
      TreeListViewNode node = null;
      foreach (string part in path.Split('/'))
      {
        node = null;
        foreach (TreeListViewNode n in nodes.ToArray())
          if (n.Text == part)
            node = n;
        Assert.True(node != null, path);
        node.Expand();
        nodes = node.Nodes;
      }
      return node;
    }

    /// <summary>
    /// Selects the node alone in its own tree, found through node.TreeListView, and returns it so
    /// callers can also pass it on.
    /// </summary>
    TreeListViewNode Pick(string catalog, string path)
    {
      TreeListViewNode node = CatalogNode(catalog, path);
      node.TreeListView.SelectedNodes = new TreeListViewNode[] { node };
      return node;
    }

    // Insert > GOOSE application on the subnetwork.
    GooseApplicationBase NewGooseApplication()
    {
      // Snapshots the subnetwork's applications, clicks Insert with the subnetwork selected, then
      // returns the first application not in the snapshot, or null if the click added none.
      ArrayList before = GooseApplicationBase.GetApplications(Subnet);
      Select(Subnet);
      Item("m_BarItem_Insert_LGroup").PerformClick();
      foreach (GooseApplicationBase app in GooseApplicationBase.GetApplications(Subnet))
        if (!before.Contains(app))
          return app;
      return null;
    }

    // Insert > report application on the substation.
    ReportApplicationBase NewReportApplication()
    {
      // Same pattern for report applications, which are inserted with the substation selected.
      ArrayList before = ReportApplicationBase.GetApplications();
      Select(SclObjectFinder.GetSubstation());
      Item("m_BarItem_Insert_IR_Group").PerformClick();
      foreach (ReportApplicationBase app in ReportApplicationBase.GetApplications())
        if (!before.Contains(app))
          return app;
      return null;
    }

    // A property grid edit, as the grid makes it.
    void Set(string property, object value)
    {
      // Looks the property up by its programmatic name on the grid's selected object. A missing
      // name fails with that name as the message. Facade is read twice, so the selection must not
      // change between the lookup and the set.
      PropertyDescriptor p = TypeDescriptor.GetProperties(Facade)[property];
      Assert.True(p != null, property);
      p.SetValue(Facade, value);
    }

    object Get(string property)
    {
      // Unlike Set there is no check here, so an unknown name gives a null descriptor and the call
      // throws.
      return TypeDescriptor.GetProperties(Facade)[property].GetValue(Facade);
    }

    void Expert(bool on)
    {
      // Clicks the menu item only when its Checked state differs from the wanted one, so a call
      // with the current state does nothing.
      if (Item("m_barItem_View_Expertnmodus").Checked != on)
        Item("m_barItem_View_Expertnmodus").PerformClick();
    }

    int ReportedMessages
    {
      // Counts the top-level nodes of the shared reporter page's private tree. Tests compare the
      // count before and after an action to see one more message.
      get { return ((TreeView)ProgramFixture.Field(Siemens.Fenbelia.IEC61850SharedReporterPage.SharedReporterPage.Instance, "m_tree")).Nodes.Count; }
    }

    static SclGSE GseOf(SclGSEControl control)
    {
      // Matches both the connected access point's IED with the control block's parent IED and the
      // GSE's cbName with the control block's name, on the first subnetwork only.
      foreach (SclConnectedAP ap in Subnet.ConnectedAPs)
        foreach (SclGSE gse in ap.GSEs)
          if (ap.iedName == IEDTools.GetParentIedName(control) && gse.cbName == control.name)
            return gse;
      return null;
    }

    static string P(SclGSE gse, string type)
    {
      // Content of the first P of the given type in the GSE's address, or null when there is none.
      foreach (SclP p in gse.Address.Ps)
        if (p.type == type)
          return p.Content;
      return null;
    }

    // A source published as below, then the target catalogue's publish button.
    void Connect(ApplicationBase app, string source, string target)
    {
      // The source is published first. The target catalogue's button then gives that new
      // allocation its destination.
      Publish(app, source);
      Pick("m_TargetCatalog", target);
      Item("m_barItem_Target_Plazieren").PerformClick();
    }

    // The empty row of the application's connection list, then the source catalogue's publish button.
    void Publish(ApplicationBase app, string source)
    {
      // Selecting the application fills the connection list. The single null element in
      // SelectedNodes is how the empty row gets selected.
      Select(app);
      List.SelectedNodes = new GroupingListNode[] { null };
      Pick("m_SourceCatalog", source);
      Item("m_barItem_Source_Plazieren").PerformClick();
    }

    // A click into the connection list gives it the focus, which joins the edit items to it.
    void FocusConnections(GroupingListNode row, string column)
    {
      // The grid control is made active first, then the column and row are set. Tests pass either
      // string.Empty or "Ziel" as the column.
      m_View.ActiveControl = (Control)F("m_GridControl_Connections");
      List.SelectedColumn = column;
      List.SelectedNodes = new GroupingListNode[] { row };
    }

    GroupingListNode Row(string source)
    {
      // Searches visible rows only, so an active filter hides rows from it. Each row's Tag is an
      // Allocation, and the first whose SourceName matches is returned, else null.
      foreach (GroupingListNode row in List.VisibleRows)
        if (((Allocation)row.Tag).SourceName == source)
          return row;
      return null;
    }

    static bool Has(ApplicationBase app, string source, string destination)
    {
      // Both names must match exactly. A report allocation without a client has an empty
      // DestinationName.
      foreach (Allocation a in app.Allocations)
        if (a.SourceName == source && a.DestinationName == destination)
          return true;
      return false;
    }

    static ApplicationBase Named(string name)
    {
      // Joins the subnetwork's GOOSE applications and the report applications and returns the
      // first with the given name, or null. Tests use it after Undo and Redo instead of earlier
      // object references.
      ArrayList apps = GooseApplicationBase.GetApplications(Subnet);
      apps.AddRange(ReportApplicationBase.GetApplications());
      foreach (ApplicationBase app in apps)
        if (app.Name == name)
          return app;
      return null;
    }

    static SclDataSet DataSetOf(ApplicationBase app, string ied)
    {
      // The application's data set that belongs to the given IED, or null when it has none there,
      // as after undoing its source.
      foreach (SclDataSet ds in app.DataSets)
        if (IEDTools.GetParentIedName(ds) == ied)
          return ds;
      return null;
    }

    string SavedScd()
    {
      // Calls the frame's Save handler directly with a null sender, then reads the written station
      // file as text so assertions can search the XML.
      ProgramFixture.Call(m_Fixture.Frame, "On_barItem_Station_Save_Click", null, EventArgs.Empty);
      return File.ReadAllText(SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path);
    }

    /// <summary>
    /// Source paths in the form CatalogNode walks; the last segment is a node text in the source
    /// catalogue.
    /// </summary>
    const string XcbrPos = "Q01/CTRL/XCBR1/Pos/stVal,q", Ind1 = "Q01/CTRL/GGIO1/Ind1/stVal,q", PtocOp = "Q01/CTRL/PTOC1/Op/general,q";
    // Q05's inputs (SIPROTEC 4) name these without an internal address: published, each has Q05 as destination without its data attribute.
    const string XcbrLoc = "Q01/CTRL/XCBR1/Loc/stVal,q", PtocStr = "Q01/CTRL/PTOC1/Str/general,q";

    #endregion

    [Fact]
    public void InsertsAGooseAndAReportApplicationUndoablyIntoTheSavedStation()
    {
      // Each insert is one command, so two Undo calls remove both applications and two Redo calls
      // bring them back. Presence is checked by name.
      Run(delegate
      {
        GooseApplicationBase goose = NewGooseApplication();
        ReportApplicationBase report = NewReportApplication();
        Assert.NotNull(goose);
        Assert.NotNull(report);
        string gooseName = goose.Name, reportName = report.Name;
        // The new applications show in the station explorer.
        Assert.NotNull(Find(Explorer.Nodes, goose));
        Assert.NotNull(Find(Explorer.Nodes, report));

        Assert.True(CommandManager.Instance.Undo());
        Assert.True(CommandManager.Instance.Undo());
        Assert.Null(Named(gooseName));
        Assert.True(CommandManager.Instance.Redo());
        Assert.True(CommandManager.Instance.Redo());
        Assert.NotNull(Named(gooseName));

        // Saving after Redo puts both names in the file. Run then undoes both inserts again.
        string scd = SavedScd();
        Assert.Contains(gooseName, scd);
        Assert.Contains(reportName, scd);
      });
    }

    [Fact]
    public void PublishButtonsConnectASourceToADestinationWithDataSetControlBlockAndInputs()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Select(app);
        List.SelectedNodes = new GroupingListNode[] { null };
        Pick("m_SourceCatalog", XcbrPos);
        // The insert item is enabled only once a node of that level is picked in the source
        // catalogue.
        Assert.True(Item("m_BarItem_Insert_Source").Enabled);
        Item("m_BarItem_Insert_Source").PerformClick();
        Pick("m_TargetCatalog", "Q02/CTRL/CSWI1");
        Item("m_BarItem_Insert_Target").PerformClick();

        Assert.True(Has(app, XcbrPos, "Q02/CTRL/CSWI1"));
        Assert.NotNull(Row(XcbrPos));
        SclDataSet ds = DataSetOf(app, "Q01");
        // One FCDA per attribute of the picked group, in the order q, stVal.
        Assert.Equal(new[] { "q", "stVal" }, Array.ConvertAll(ds.FCDAs, f => f.daName));
        // The control block is found through its datSet reference, which must equal the new data
        // set's name.
        SclGSEControl gse = Array.Find(Ctrl("Q01").LN0.GSEControls, g => g.datSet == ds.name);
        Assert.NotNull(gse);
        SclExtRef[] inputs = Ctrl("Q02").get_LN("CSWI1").Inputs.ExtRefs;
        Assert.Contains(inputs, r => r.iedName == "Q01" && r.doName == "Pos" && r.daName == "stVal");

        // Undo takes the destination, then the source with its data set away; Redo brings them back.
        Assert.True(CommandManager.Instance.Undo());
        Assert.True(CommandManager.Instance.Undo());
        Assert.Empty(app.Allocations);
        Assert.Null(DataSetOf(app, "Q01"));
        Assert.True(CommandManager.Instance.Redo());
        Assert.True(CommandManager.Instance.Redo());
        Assert.True(Has(app, XcbrPos, "Q02/CTRL/CSWI1"));

        string scd = SavedScd();
        // Searching with the name=" prefix checks for an attribute value, not just any occurrence
        // of the text.
        Assert.Contains("name=\"" + DataSetOf(app, "Q01").name + "\"", scd);
        Assert.Contains("name=\"" + gse.name + "\"", scd);
      });
    }

    [Fact]
    public void DoubleClickAndDragFromTheCataloguesConnectToo()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Select(app);
        List.SelectedNodes = new GroupingListNode[] { null };
        // The handler gets the picked source node as its only argument; with the empty row
        // selected, it publishes that source.
        ProgramFixture.Call(m_View, "On_Catalog_DoubleClick", Pick("m_SourceCatalog", Ind1));
        GroupingListNode row = Row(Ind1);
        Assert.NotNull(row);

        // Drag the destination from the target catalogue onto the row.
        DragDropEventArgs args = (DragDropEventArgs)Activator.CreateInstance(typeof(DragDropEventArgs), true);
        Action<string, object> set = (p, v) => typeof(DragDropEventArgs).GetProperty(p).SetValue(args, v, null);
        set("Objects2Move", new TreeListViewNode[] { CatalogNode("m_TargetCatalog", "Q02/CTRL/GGIO1") });
        set("SourceContainer", F("m_TargetCatalog"));
        set("TargetContainer", List);
        set("TargetParent", row);
        set("TargetParents", new GroupingListNode[] { row });
        set("DragStartColumn", "Name_Rangierung");
        set("DragEndColumn", "Ziel");
        // DragOver must allow a drop before DragDrop is called. DragDrop's true result and the new
        // ExtRef on Q02's GGIO1 together show the connection was made.
        Assert.NotEqual(DragDropEffects.None, (DragDropEffects)ProgramFixture.Call(m_View, "On_ConnectionList_DragOver", args));
        Assert.True((bool)ProgramFixture.Call(m_View, "On_ConnectionList_DragDrop", args));
        Assert.True(Has(app, Ind1, "Q02/CTRL/GGIO1"));
        Assert.Contains(Ctrl("Q02").get_LN("GGIO1").Inputs.ExtRefs, r => r.iedName == "Q01" && r.doName == "Ind1");
      });
    }

    [Fact]
    public void CutAndPasteMoveAnAllocationToAnotherApplication()
    {
      Run(delegate
      {
        GooseApplicationBase a = NewGooseApplication(), b = NewGooseApplication();
        Connect(a, XcbrPos, "Q02/CTRL/CSWI1");
        Connect(a, PtocOp, "Q03/CTRL/GGIO1");
        Select(a);
        // An empty column with the row selected makes Cut act on that allocation only.
        FocusConnections(Row(PtocOp), string.Empty);
        Assert.True(Item("m_BarItem_Cut").Enabled);
        Item("m_BarItem_Cut").PerformClick();
        Select(b);
        List.SelectedNodes = new GroupingListNode[] { null };
        Assert.True(Item("m_BarItem_Paste").Enabled);
        Item("m_BarItem_Paste").PerformClick();

        Assert.True(Has(b, PtocOp, "Q03/CTRL/GGIO1"));
        Assert.False(Has(a, PtocOp, "Q03/CTRL/GGIO1"));
        Assert.True(Has(a, XcbrPos, "Q02/CTRL/CSWI1"));
        // A single Undo must both put the allocation back into a and empty b, so cut and paste are
        // undone as one step.
        Assert.True(CommandManager.Instance.Undo());
        Assert.True(Has(a, PtocOp, "Q03/CTRL/GGIO1"));
        Assert.Empty(b.Allocations);
      });
    }

    [Fact]
    public void DeletesAnAllocationAndAnApplication()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        Connect(app, PtocOp, "Q03/CTRL/GGIO1");
        Select(app);
        FocusConnections(Row(PtocOp), string.Empty);
        // With the connection list focused, Delete removes only the selected row's allocation; the
        // other one stays.
        Item("m_BarItem_Delete").PerformClick();
        Assert.False(Has(app, PtocOp, "Q03/CTRL/GGIO1"));
        Assert.True(Has(app, XcbrPos, "Q02/CTRL/CSWI1"));

        // Delete on the station explorer's application takes its allocations with it.
        string name = app.Name;
        Select(app);
        // Making the explorer grid active makes Delete act on the selected application instead of
        // a row.
        m_View.ActiveControl = (Control)F("m_StationExplorerGrid");
        Item("m_BarItem_Delete").PerformClick();
        Assert.Null(Named(name));
        Assert.DoesNotContain(Ctrl("Q02").get_LN("CSWI1").Inputs.ExtRefs, r => r.iedName == "Q01" && r.doName == "Pos");

        // One Undo brings the application back together with its remaining allocation.
        Assert.True(CommandManager.Instance.Undo());
        Assert.True(Has(Named(name), XcbrPos, "Q02/CTRL/CSWI1"));
      });
    }

    [Fact]
    public void CompleteIsRefusedForADestinationThatNeedsNoCompletion()
    {
      Run(delegate
      {
        // Q02 is no SIPROTEC 4 device, whose inputs may need completing.
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        Select(app);
        FocusConnections(Row(XcbrPos), string.Empty);
        Assert.False(Item("m_BarItem_Complete").Enabled);
        int messages = ReportedMessages;
        BarItem complete = Item("m_BarItem_Complete");
        // The row goes into the item's Tag, and the handler is called directly even though the
        // item is disabled. It must report exactly one message and leave the allocation unchanged.
        complete.Tag = Row(XcbrPos);
        ProgramFixture.Call(m_View, "On_Complete_Click", complete, EventArgs.Empty);
        Assert.Equal(messages + 1, ReportedMessages);
        Assert.True(Has(app, XcbrPos, "Q02/CTRL/CSWI1"));
      });
    }

    [Fact]
    public void CompleteGivesAnIncompleteSiprotec4DestinationTheChosenDataObject()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        // Only a source is published here; the destination comes from Q05's inputs.
        Publish(app, XcbrLoc);
        Assert.True(Has(app, XcbrLoc, "Q05/CTRL/GGIO1"));
        FocusConnections(Row(XcbrLoc), "Ziel");
        Assert.True(Item("m_BarItem_Complete").Enabled);
        // In the dialog the user takes the data object whose class receives stVal,q, and OK where it is enabled.
        m_View.BeginInvoke(new MethodInvoker(delegate
        {
          Form dialog = Array.Find(new ArrayList(Application.OpenForms).ToArray(), f => f is CompleteDialog) as Form;
          TreeListView tlv = (TreeListView)ProgramFixture.Field(dialog, "m_CompleteCatalog");
          tlv.SelectedNodes = Array.FindAll(tlv.Nodes[0].Nodes.ToArray(), n => n.Text == "ExtSP1");
          Button ok = (Button)ProgramFixture.Field(dialog, "m_Button_OK");
          dialog.DialogResult = ok.Enabled ? ok.DialogResult : DialogResult.Cancel;
        }));
        Item("m_BarItem_Complete").PerformClick();
        // After completing, the destination includes the chosen data object, and both attributes
        // get an internal address in the saved file.
        Assert.True(Has(app, XcbrLoc, "Q05/CTRL/GGIO1/ExtSP1"));
        string scd = SavedScd();
        Assert.Contains("doName=\"Loc\" intAddr=\"CTRL/GGIO1/ST/ExtSP1/stVal\"", scd);
        Assert.Contains("doName=\"Loc\" intAddr=\"CTRL/GGIO1/ST/ExtSP1/q\"", scd);
      });
    }

    [Fact]
    public void CompleteIsImpossibleWhereNoDataObjectReceivesTheSource()
    {
      Run(delegate
      {
        // No data object of Q05's GGIO1 has the class general,q.
        GooseApplicationBase app = NewGooseApplication();
        Publish(app, PtocStr);
        FocusConnections(Row(PtocStr), "Ziel");
        Assert.True(Item("m_BarItem_Complete").Enabled);
        int messages = ReportedMessages;
        // Complete is enabled, yet no fitting data object exists. One message is reported and the
        // allocation keeps its bare LN destination.
        Item("m_BarItem_Complete").PerformClick();
        Assert.Equal(messages + 1, ReportedMessages);
        Assert.True(Has(app, PtocStr, "Q05/CTRL/GGIO1"));
      });
    }

    [Fact]
    public void FilterExpertModeAndPanelsFollowTheirMenuItems()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        Select(app);
        List.SelectedNodes = new GroupingListNode[] { null };
        Pick("m_SourceCatalog", Ind1);
        Item("m_barItem_Source_Plazieren").PerformClick();
        Select(app);
        // Two rows: one connected allocation and one only published.
        Assert.Equal(2, List.VisibleRowCount);

        // The Rangiert filter leaves only the connected row; Publiziert leaves only the published
        // one.
        Item("m_BarItem_Rangiert").PerformClick();
        Assert.Single(List.VisibleRows);
        Assert.Same(Row(XcbrPos), List.VisibleRows[0]);
        Item("m_BarItem_Publiziert").PerformClick();
        Assert.Same(Row(Ind1), Assert.Single(List.VisibleRows));
        // The toolbar's filter box shows the same choice and takes one too.
        ComboBoxBarItem combo = (ComboBoxBarItem)F("m_ComboBox_ToolBar_Filter");
        // The combo box shows the menu item's text without its "&" mnemonic marks.
        Assert.Equal(Item("m_BarItem_Publiziert").Text.Replace("&", ""), combo.TextBoxValue);
        // After the text is set, the selection handler is called by hand. The first choice is
        // expected to clear the filter, as the NoFilter check confirms.
        combo.TextBoxValue = (string)combo.ChoiceList[0];
        ProgramFixture.Call(m_View, "On_Filter_Selected", combo, EventArgs.Empty);
        Assert.Equal(2, List.VisibleRowCount);
        Assert.True(Item("m_BarItem_NoFilter").Checked);

        // Expert mode shows the application's data sets with their own properties.
        Expert(true);
        Assert.True(m_Fixture.Frame.IsExpertMode);
        TreeListViewNode node = Find(Explorer.Nodes, app);
        node.Expand();
        // In expert mode the application's node has exactly one child, the data set, and selecting
        // it puts the data-set object into the grid.
        Assert.IsType<SiemensDataSetApplication>(Assert.Single(node.Nodes.ToArray()).Tag);
        Explorer.SelectedNodes = new TreeListViewNode[] { node.Nodes[0] };
        Assert.IsType<RangierungFasDataSetApplicationSiemens>(Facade);

        // A panel's View item hides it and loses its check; Restore dockings leaves expert mode.
        Item("m_BarItem_View_Quellkatalog").PerformClick();
        Assert.False(Item("m_BarItem_View_Quellkatalog").Checked);
        // Restoring dockings also switches expert mode off, and the data-set child disappears from
        // the application's node.
        Item("m_BarItem_RestoreDockings").PerformClick();
        Assert.False(Item("m_barItem_View_Expertnmodus").Checked);
        Assert.Empty(node.Nodes.ToArray());
        Expert(false);
      });
    }

    [Fact]
    public void GooseApplicationPropertiesChangeItsControlBlocksUndoably()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        SclGSE gse = GseOf(Array.Find(Ctrl("Q01").LN0.GSEControls, g => g.datSet == DataSetOf(app, "Q01").name));
        Select(app);
        // The profile is set through its UI text. The control block's times and the stored
        // internal profile name then follow that preset.
        Set("E_Profile", GOOSEProfileTools.GetUITextByProfileName("Priority medium"));
        Assert.Equal("2000", gse.MaxTime.Content);
        Assert.Equal("16", gse.MinTime.Content);
        Assert.Equal("Priority medium", app.ProfileName);

        // Times and VLAN can be set one by one in expert mode.
        Expert(true);
        Select(app);
        // The VLAN priority is kept so the second Undo can be compared against it.
        string priority = P(gse, "VLAN-PRIORITY");
        Set("G_MaxTime", "3000");
        Set("H_VLANId", "5");
        Set("I_VLANPriority", "6");
        Assert.Equal("3000", gse.MaxTime.Content);
        // A VLAN ID entered as "5" is stored padded to three digits, "005".
        Assert.Equal("005", P(gse, "VLAN-ID"));
        Assert.Equal("6", P(gse, "VLAN-PRIORITY"));
        Set("A_AppIdMacCoupling", false);
        Assert.False(app.AppIdMACAddrCoupling);
        Expert(false);

        // Undo goes newest first: the coupling change is reverted first, then the VLAN priority.
        // The Expert calls between them are not commands.
        Assert.True(CommandManager.Instance.Undo());
        Assert.True(app.AppIdMACAddrCoupling);
        Assert.True(CommandManager.Instance.Undo());
        Assert.Equal(priority, P(gse, "VLAN-PRIORITY"));
        Assert.True(CommandManager.Instance.Redo());
        // Redo restores the priority; the earlier MaxTime of 3000 is still in the station and
        // shows in the saved file.
        Assert.Contains(">3000</MaxTime>", SavedScd());
      });
    }

    [Fact]
    public void GooseTimesSetBackToAPresetStoreThatProfilesName()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        // Reads one field of the application's parsed private element; the test compares it
        // against the preset's name.
        Func<string> stored = () => PrivateTools.Parse((SclPrivate)app.GetRepresentationElement(), 11)[4];
        Select(app);
        Set("E_Profile", GOOSEProfileTools.GetUITextByProfileName("Priority medium"));
        Expert(true);
        Select(app);
        Set("G_MaxTime", "3000");
        Assert.NotEqual("Priority medium", stored());
        // Back at the preset's values (its VLAN ID among them) the preset's name is stored again.
        Set("G_MaxTime", "2000");
        Assert.Equal("Priority medium", stored());
      });
    }

    [Fact]
    public void DataSetPropertiesSetGoIdMacAddressAndName()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        SclDataSet ds = DataSetOf(app, "Q01");
        SclGSEControl control = Array.Find(Ctrl("Q01").LN0.GSEControls, g => g.datSet == ds.name);
        Expert(true);
        TreeListViewNode node = Find(Explorer.Nodes, app);
        node.Expand();
        // In expert mode the application's first child node is its data set, whose grid object
        // offers these properties.
        Explorer.SelectedNodes = new TreeListViewNode[] { node.Nodes[0] };
        Set("S_GOIDGseCtrl", "RoutingGoId");
        // Clears Q02's mark right before the rename, so only the rename can set it again.
        SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag("Q02", false);
        Set("S_GSECtrlName", "RoutingGse");
        // The subscriber of the renamed control block needs an update too.
        Assert.True(SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag("Q02"));
        Set("S_MAC_Address", "01-0C-CD-01-00-3E");
        // Renaming the data set must also update the control block's datSet reference.
        Set("S_DataSetName", "RoutingSet");
        Expert(false);
        Assert.Equal("RoutingGoId", control.appID);
        Assert.Equal("RoutingGse", control.name);
        Assert.Equal("01-0C-CD-01-00-3E", P(GseOf(control), "MAC-Address"));
        Assert.Equal("RoutingSet", ds.name);
        Assert.Equal("RoutingSet", control.datSet);

        // Only the last command, the data set rename, is undone; Redo restores it before saving.
        Assert.True(CommandManager.Instance.Undo());
        Assert.NotEqual("RoutingSet", ds.name);
        Assert.True(CommandManager.Instance.Redo());
        string scd = SavedScd();
        Assert.Contains("RoutingGoId", scd);
        Assert.Contains("01-0C-CD-01-00-3E", scd);
      });
    }

    [Fact]
    public void ReportApplicationSetsBufferedAndClientBinding()
    {
      Run(delegate
      {
        ReportApplicationBase app = NewReportApplication();
        Select(app);
        List.SelectedNodes = new GroupingListNode[] { null };
        // For a report application a data object level node is picked, not an attribute group.
        Pick("m_SourceCatalog", "Q01/CTRL/XCBR1/Pos");
        Item("m_barItem_Source_Plazieren").PerformClick();
        Assert.NotEmpty(app.Allocations);
        // A new application has no client until one is given.
        Assert.All(app.Allocations, a => Assert.Equal(string.Empty, a.DestinationName));
        Assert.IsType<RangierungFasReportApplicationSiemens>(Facade);
        // The grid takes and shows the converter's display text for true, read from the message
        // table.
        string yes = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(BufferedFlagConverter.FlagStateTrue);
        // The control block is made again with the new setting.
        Func<SclReportControl> rc = () => Array.Find(Ctrl("Q01").LN0.ReportControls, r => r.datSet == DataSetOf(app, "Q01").name);
        string buffered = rc().buffered;
        Set("D_Buffered", yes);
        Assert.Equal(yes, Get("D_Buffered"));
        Assert.Equal("true", rc().buffered);
        Assert.True(CommandManager.Instance.Undo());
        Assert.Equal(buffered, rc().buffered);
        Assert.True(CommandManager.Instance.Redo());
        // Client binding is set after Redo, so buffered is still true when the station is saved.
        Set("E_ClientBinding", yes);
        Assert.Equal(yes, Get("E_ClientBinding"));
        Assert.Contains("buffered=\"true\"", SavedScd());
      });
    }

    [Fact]
    public void CataloguesOfferOnlyAllowedSourcesAndDestinations()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Select(app);
        // A logical node is no source, its DA groups are; destinations are logical nodes.
        Pick("m_SourceCatalog", "Q01/CTRL/XCBR1");
        Assert.False(Item("m_BarItem_Insert_Source").Enabled);
        Pick("m_SourceCatalog", XcbrPos);
        Assert.True(Item("m_BarItem_Insert_Source").Enabled);
        Pick("m_TargetCatalog", "Q02");
        Assert.False(Item("m_BarItem_Insert_Target").Enabled);
        Pick("m_TargetCatalog", "Q02/CTRL/CSWI1");
        Assert.True(Item("m_BarItem_Insert_Target").Enabled);

        // A third-party device's own application takes no source of another device.
        GooseApplicationBase other = null;
        // Keeps the last third-party GOOSE application whose name starts with "Q03." (ordinal
        // comparison). If none exists, other stays null and the next line throws.
        foreach (GooseApplicationBase a in GooseApplicationBase.GetApplications(Subnet))
          if (a is Goose3rdPartyApplication && a.Name.StartsWith("Q03.", StringComparison.Ordinal))
            other = a;
        int allocations = other.Allocations.Length;
        Select(other);
        List.SelectedNodes = new GroupingListNode[] { null };
        Pick("m_SourceCatalog", XcbrPos);
        Item("m_barItem_Source_Plazieren").PerformClick();
        // Publishing another device's source into it leaves its allocation count unchanged.
        Assert.Equal(allocations, other.Allocations.Length);
      });
    }

    [Fact]
    public void AppIdKeepsItsRangeAndMovesACoupledMacAddress()
    {
      Run(delegate
      {
        GooseApplicationBase app = NewGooseApplication();
        Connect(app, XcbrPos, "Q02/CTRL/CSWI1");
        SclGSE gse = GseOf(Array.Find(Ctrl("Q01").LN0.GSEControls, g => g.datSet == DataSetOf(app, "Q01").name));
        Select(app);
        // The AppId is read back through the grid, and the current MAC address is kept for
        // comparison.
        string appId = (string)Get("E_AppId"), mac = P(gse, "MAC-Address");
        // "64" is refused, so the value read back must equal the one before; "60" is then
        // accepted.
        Set("E_AppId", "64");
        Assert.Equal(appId, Get("E_AppId"));

        // Coupled, the multicast address follows the AppId; uncoupled it stays.
        Set("E_AppId", "60");
        Assert.Equal("60", Get("E_AppId"));
        Assert.NotEqual(mac, P(gse, "MAC-Address"));
        // The MAC address is taken again after the coupled change, so the last check compares
        // against the newest value.
        mac = P(gse, "MAC-Address");
        Expert(true);
        Select(app);
        // Coupling can only be switched off in expert mode. After that, AppId "61" is stored but
        // the MAC address stays as it was.
        Set("A_AppIdMacCoupling", false);
        Set("E_AppId", "61");
        Expert(false);
        Assert.Equal("61", Get("E_AppId"));
        Assert.Equal(mac, P(gse, "MAC-Address"));
      });
    }
  }
}
