/*
 * Each fact performs a menu action or calls a frame handler on the UI thread through the fixture,
 * and Run answers the modal dialogs that action opens, in a given order, from a timer. Results are
 * read back from three places: SCL files queried with XPath, the newest node of the shared
 * reporter tree, and the station model held by the file manager. Private fields and handlers are
 * reached by name through the fixture's reflection helpers. All facts share one running program,
 * so each sees the station, files and reports left by earlier facts, and the constructor first
 * returns to the network view.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Tests.Program;
using Xunit;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Tests.Station
{
  /// <summary>The station, view, help and record menus of the main window, run through its handlers in the running program.</summary>
  [Collection("Program")]
  public class StationTests
  {
    /// <summary>
    /// The shared running program: every fact goes through its UI-thread Invoke, its main frame and
    /// its working folder.
    /// </summary>
    readonly ProgramFixture m_Fixture;

    public StationTests(ProgramFixture fixture)
    {
      m_Fixture = fixture;
      // xUnit builds a new instance for each fact, so every fact starts with the network view
      // shown, whichever view the previous fact left open.
      fixture.Invoke(delegate { Item("m_barItem_View_Netzwerk_Menu").PerformClick(); });
    }

    MainFrame Frame { get { return m_Fixture.Frame; } }
    /// <summary>
    /// Menu items are private fields of the frame, looked up by field name, so a misspelt name
    /// fails inside Field or at the cast.
    /// </summary>
    BarItem Item(string name) { return (BarItem)ProgramFixture.Field(Frame, name); }
    /// <summary>
    /// Files that facts write or import are kept under the fixture's folder.
    /// </summary>
    string InFolder(string name) { return Path.Combine(m_Fixture.Folder, name); }

    // Runs a user's action on the UI thread and answers the dialogs it opens, in order, as the user would.
    void Run(Action action, params Func<Form, bool>[] answers)
    {
      // Counts the answers used so far. It is read by every tick and by the final assertion.
      int next = 0;
      m_Fixture.Invoke(delegate
      {
        // A Windows Forms timer created inside Invoke ticks on the UI thread. It keeps ticking
        // while a modal dialog runs its own message loop, so it can answer dialogs that keep
        // action() from returning until they close.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += delegate
        {
          // Once every answer is used, ticks do nothing until the timer is disposed.
          if (next >= answers.Length)
            return;
          // The open forms are copied first because an answer may close a form, which changes
          // Application.OpenForms during the loop. Each tick uses at most one answer, strictly in
          // order: with answers (selector, file name), the file name is not tried until the
          // selector has been answered.
          foreach (Form form in new List<Form>(EachForm()))
            if (form.Visible && answers[next](form))
            {
              next++;
              return;
            }
        };
        timer.Start();
        // The timer is disposed even when the action throws, so its ticks cannot answer dialogs
        // opened by a later fact.
        try { action(); }
        finally { timer.Dispose(); }
      });
      // Fails when fewer dialogs were answered than expected. For example, two answers with only
      // one dialog opened leave next at 1.
      Assert.Equal(answers.Length, next);
    }

    static IEnumerable<Form> EachForm()
    {
      // Yields the non-generic OpenForms collection as typed forms, so the collection can be
      // copied into a list.
      foreach (Form form in Application.OpenForms)
        yield return form;
    }

    /// <summary>
    /// Walks the control tree depth-first, each control before its children. The parent itself is
    /// not included.
    /// </summary>
    static IEnumerable<Control> All(Control parent)
    {
      foreach (Control c in parent.Controls)
      {
        yield return c;
        foreach (Control d in All(c))
          yield return d;
      }
    }

    // The file dialog: the name typed into its file name box, then Open/Save.
    static Func<Form, bool> FileName(string path)
    {
      return delegate(Form form)
      {
        // The file dialog's form is recognised by its runtime type name and its owner field. Any
        // other form is declined, so a later tick can try again.
        FileDialog dialog = form.GetType().Name == "DialogForm" ? ProgramFixture.Field(form, "owner") as FileDialog : null;
        if (dialog == null)
          return false;
        ((ComboBox)ProgramFixture.Field(dialog, "fileNameComboBox")).Text = path;
        ((Button)ProgramFixture.Field(dialog, "openSaveButton")).PerformClick();
        return true;
      };
    }

    static Func<Form, bool> Press(DialogResult result)
    {
      return delegate(Form form)
      {
        // Only message boxes and the device selector are answered; the first button found with the
        // wanted DialogResult is clicked.
        foreach (Control c in All(form))
          if (c is Button && ((Button)c).DialogResult == result && (form is MessageBoxForm || form is ContainerSelector))
          {
            ((Button)c).PerformClick();
            return true;
          }
        return false;
      };
    }

    static Func<Form, bool> SelectDevice(string ied)
    {
      return delegate(Form form)
      {
        if (!(form is ContainerSelector))
          return false;
        TreeListView tree = (TreeListView)ProgramFixture.Field(form, "m_TLV");
        // Only top-level nodes are searched. Each matching IED node replaces the selection, so the
        // last match wins. If nothing matches, OK is still pressed with the selection left
        // unchanged.
        foreach (TreeListViewNode node in tree.Nodes.ToArray())
          if (node.Tag is IEDObject && ((IEDObject)node.Tag).IED.name == ied)
            tree.SelectedNodes = new TreeListViewNode[] { node };
        return Press(DialogResult.OK)(form);
      };
    }

    static TreeNode LastReport()
    {
      // The reporter page's first control is its tree, and each report is a top-level node, so the
      // newest report is the last node. This throws when the tree is empty.
      TreeView tree = (TreeView)SharedReporterPage.Instance.Controls[0];
      return tree.Nodes[tree.Nodes.Count - 1];
    }

    static XmlNodeList Select(string path, string xpath)
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(path);
      XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
      // SCL elements are in the IEC 61850 SCL default namespace, so the XPath needs the prefix s
      // bound to that namespace. Unprefixed element names would match nothing.
      ns.AddNamespace("s", "http://www.iec.ch/61850/2003/SCL");
      return doc.SelectNodes(xpath, ns);
    }

    [Fact]
    public void ExportDeviceWritesTheCidOfTheChosenIed()
    {
      string cid = InFolder("Export_Q02.cid");
      // The device selector comes first and the save dialog second, matching the order in which
      // the handler opens them.
      Run(delegate { Item("m_barItem_Station_Export_IEC61850Device").PerformClick(); }, SelectDevice("Q02"), FileName(cid));
      // The IEDs it subscribes from come along; the private marks the exported one.
      XmlNodeList main = Select(cid, "/s:SCL/s:IED[s:Private/@type='Siemens-CID-MainIED']");
      Assert.Single(main.Cast<XmlNode>());
      Assert.Equal("Q02", main[0].Attributes["name"].Value);
      // The exported IED's communication section keeps exactly one connected access point of that
      // IED.
      Assert.Equal(1, Select(cid, "//s:ConnectedAP[@iedName='Q02']").Count);
      // The newest report's title is the success title for saving a CID.
      Assert.Equal(MessageTable.GetTitle("MainFrame.SuccessSaveCID"), LastReport().Text);
    }

    [Fact]
    public void ExportFromTheNetworkContextMenuTakesTheSelectedAccessPointsIed()
    {
      string cid = InFolder("Context_Q03.cid");
      Run(delegate
      {
        Netzwerk view = (Netzwerk)ProgramFixture.Field(Frame, "m_Netzwerk");
        TreeListView tree = (TreeListView)ProgramFixture.Field(view, "m_TLV");
        // Selecting Q03's access point is what makes the context menu's export take that IED. Find
        // expands nodes along the way.
        tree.SelectedNodes = new TreeListViewNode[] { Find(tree.Nodes, "Q03") };
        ((BarItem)ProgramFixture.Field(view, "m_barItem_Export_Device")).PerformClick();
      }, FileName(cid));
      Assert.Equal("Q03", Select(cid, "/s:SCL/s:IED[s:Private/@type='Siemens-CID-MainIED']")[0].Attributes["name"].Value);
    }

    static TreeListViewNode Find(TreeListViewNodeCollection nodes, string ied)
    {
      // The collection is copied before the loop, so expanding a node cannot change what is being
      // enumerated. A node's own match is checked before its children are searched.
      foreach (TreeListViewNode node in nodes.ToArray())
      {
        if (node.Tag is SclConnectedAP && ((SclConnectedAP)node.Tag).iedName == ied)
          return node;
        // Each node is expanded before its children are searched. Nodes searched without a match
        // stay expanded.
        node.Expand();
        TreeListViewNode found = Find(node.Nodes, ied);
        if (found != null)
          return found;
      }
      // Returns null when no access point of that IED lies anywhere under the given nodes.
      return null;
    }

    [Fact]
    public void CancelledDeviceChoiceExportsNothing()
    {
      // The number of reports before the action; cancelling the device choice must add none.
      int reports = m_Fixture.Invoke(() => ((TreeView)SharedReporterPage.Instance.Controls[0]).Nodes.Count);
      Run(delegate { Item("m_barItem_Station_Export_IEC61850Device").PerformClick(); }, Press(DialogResult.Cancel));
      Assert.Equal(reports, m_Fixture.Invoke(() => ((TreeView)SharedReporterPage.Instance.Controls[0]).Nodes.Count));
    }

    [Fact]
    public void ImportIcdAddsTheDeviceUnderANewName()
    {
      string icd = InFolder("Extra.icd");
      // The breaker's type in this file has one data object more than the station's type of that id.
      string text = File.ReadAllText(InFolder("Q01.icd"));
      // The extra data object is inserted just before BlkCls, so Q01.icd must contain that
      // element. If it does not, IndexOf gives -1 and Insert throws.
      int at = text.IndexOf("<DO name=\"BlkCls\"");
      File.WriteAllText(icd, text.Insert(at, "<DO name=\"CBOpCap\" type=\"INS_1\"/>"));
      // The IED count before the import; the import must add exactly one.
      int before = m_Fixture.Invoke(() => SclFileManager.Instance.ScdRoot.IEDs.Length);
      Assert.True(m_Fixture.Invoke(() => Item("m_BarItem_Station_Import_ICD").Enabled));
      Run(delegate { Item("m_BarItem_Station_Import_ICD").PerformClick(); }, FileName(icd));
      SclIED[] ieds = m_Fixture.Invoke(() => SclFileManager.Instance.ScdRoot.IEDs);
      Assert.Equal(before + 1, ieds.Length);
      // The imported IED is appended last. Its new name is read back from the model rather than
      // predicted.
      string name = ieds[ieds.Length - 1].name;
      Assert.NotNull(SclFileManager.Instance.ProjectFile.AllIedInfos[name]);
      Assert.Equal(icd, SclFileManager.Instance.ProjectFile.AllIedInfos[name].Path);
      Assert.True(SclFileManager.Instance.ProjectFile.AllIedInfos[name].ExplicitUserImport);
      // The breaker is searched in the first logical device of the first access point.
      SclLN breaker = Array.Find(ieds[ieds.Length - 1].AccessPoints[0].Server.LDevices[0].LNs, ln => ln.lnClass == "XCBR");
      // The breaker's type must now include CBOpCap, so the imported IED uses a type that holds
      // the extra data object, not the station's narrower type with the same id.
      Assert.NotNull(m_Fixture.Invoke(() => breaker.RefLNodeType.get_DO("CBOpCap")));
    }

    /// <summary>
    /// A format template: {0} is the bay name, and {1} is the IED that the bay's single breaker
    /// node refers to. There is one substation with one voltage level, E1, and one bay.
    /// </summary>
    const string Section =
      "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><Header id=\"S\"/><Substation name=\"Imported\">" +
      "<VoltageLevel name=\"E1\"><Bay name=\"{0}\"><LNode iedName=\"{1}\" ldInst=\"PROT\" lnClass=\"XCBR\" lnInst=\"1\"/>" +
      "</Bay></VoltageLevel></Substation></SCL>";

    // Station > Import > substation section, from the menu or the views' context menu (the same handler).
    void ImportSection(string file, string bay, string ied, string item)
    {
      File.WriteAllText(InFolder(file), string.Format(Section, bay, ied));
      Run(delegate { Item(item).PerformClick(); }, FileName(InFolder(file)));
    }

    [Fact]
    public void ImportSubstationSectionReplacesTheStationsSectionAfterABrokenFileFailed()
    {
      // "<SCL" is not well-formed XML, so loading it fails. The error text appears as the first
      // child of the newest report.
      File.WriteAllText(InFolder("Broken.scd"), "<SCL");
      Run(delegate { Item("m_barItem_Station_Import_SubstationSection").PerformClick(); }, FileName(InFolder("Broken.scd")));
      Assert.Equal(MessageTable.GetText("Network.AddSubstationSectionErr"), LastReport().Nodes[0].Text);
      // A valid section, bay B7 on Q01, is imported right after the failure, which shows that the
      // failed import does not block later ones.
      ImportSection("Section.scd", "B7", "Q01", "m_barItem_Station_Import_SubstationSection");
      Assert.Equal(MessageTable.GetTitle("Network.AddSubstationSection"), LastReport().Text);
      SclSubstation[] substations = m_Fixture.Invoke(() => SclFileManager.Instance.ScdRoot.Substations);
      // Exactly one substation is left, holding E1 and B7, so the section replaced the station's
      // substation section rather than adding a second one.
      Assert.Equal(1, substations.Length);
      Assert.Equal("E1", substations[0].VoltageLevels[0].name);
      Assert.Equal("B7", substations[0].VoltageLevels[0].Bays[0].name);
    }

    [Fact]
    public void SectionOfDevicesNotInTheStationIsRefused()
    {
      m_Fixture.Invoke(delegate
      {
        // The context menu item is there while the station is selected in the network view.
        TreeListView tree = (TreeListView)ProgramFixture.Field(ProgramFixture.Field(Frame, "m_Netzwerk"), "m_TLV");
        // The first node of the network tree is the station; selecting it makes the context-menu
        // item usable.
        tree.SelectedNodes = new TreeListViewNode[] { tree.Nodes[0] };
      });
      // NOTHERE is not an IED of the station, so this section must be refused.
      ImportSection("Foreign.scd", "B8", "NOTHERE", "m_BarItem_Station_ImportSubstationSection_C");
      Assert.Equal(MessageTable.GetTitle("Network.AddSubstationSectionErr"), LastReport().Text);
      SclSubstation[] substations = m_Fixture.Invoke(() => SclFileManager.Instance.ScdRoot.Substations);
      // Every bay in every voltage level of every substation is checked, so bay B8 was added
      // nowhere.
      foreach (SclSubstation substation in substations)
        foreach (SclVoltageLevel level in substation.VoltageLevels)
          foreach (SclBay bay in level.Bays)
            Assert.NotEqual("B8", bay.name);
    }

    /// <summary>
    /// The frame's print document. It is read outside Invoke, from the test thread.
    /// </summary>
    PrintDocument Printing { get { return (PrintDocument)ProgramFixture.Field(Frame, "m_PrintDocument"); } }

    // The machine's printer is the cups-pdf printer of stubs/Printer/setup.sh, writing to /tmp/cups-pdf.
    [Fact]
    public void PrintPrintsTheNetworkGridAndPreviewAndSetupShowTheirDialogs()
    {
      // The message names what is missing when no valid printer is configured.
      Assert.True(Printing.PrinterSettings.IsValid, "a printer (stubs/Printer/setup.sh)");
      Assert.True(m_Fixture.Invoke(() => Item("m_barItem_Station_Print").Enabled && Item("m_BarItem_DruckVorschau").Enabled && Item("m_barItem_Station_Printer").Enabled));
      // The subnetwork names are read first; the printed network grid must contain the first name.
      string[] names = m_Fixture.Invoke(() => Array.ConvertAll(SubnetworkTools.GetAllSubnetworks(), n => n.name));
      m_Fixture.Invoke(delegate
      {
        TreeListView tree = (TreeListView)ProgramFixture.Field(ProgramFixture.Field(Frame, "m_Netzwerk"), "m_TLV");
        tree.Nodes[0].Expand();
      });
      // One second is taken off the start time, so a PDF written within the same second still
      // counts as new despite coarse file times.
      DateTime started = DateTime.Now.AddSeconds(-1);
      Run(delegate { Item("m_barItem_Station_Print").PerformClick(); });
      string text = "";
      // Polls up to 60 times at 500 ms, about 30 seconds, for a PDF written since the start. Text
      // is appended on every pass, so one file may be read more than once; only containment
      // matters.
      for (int i = 0; i < 60 && !text.Contains(names[0]); i++)
      {
        Thread.Sleep(500);
        foreach (FileInfo file in new DirectoryInfo("/tmp/cups-pdf").GetFiles("*.pdf"))
          if (file.LastWriteTime >= started)
            text += Tests.Printing.PrnTests.PdfText(file.FullName);
      }
      Assert.Contains(names[0], text);

      string previewed = null;
      Run(delegate { Item("m_BarItem_DruckVorschau").PerformClick(); }, delegate(Form form)
      {
        if (!(form is PrintPreviewDialog))
          return false;
        // The preview's document name is read before the dialog closes. It must start with the
        // window's base title.
        previewed = ((PrintPreviewDialog)form).Document.DocumentName;
        form.Close();
        return true;
      });
      Assert.StartsWith(MessageTable.GetText("MainFrame.TitleBase"), previewed);
      Run(delegate { Item("m_barItem_Station_Printer").PerformClick(); }, delegate(Form form)
      {
        // The print setup dialog is recognised the same way as the file dialog: by the DialogForm
        // type name and by what its owner field holds.
        if (!(form.GetType().Name == "DialogForm" && ProgramFixture.Field(form, "owner") is PrintDialog))
          return false;
        form.Close();
        return true;
      });
    }

    [Fact]
    public void WithoutAPrinterPrintingSaysSo()
    {
      // The printer name is restored in finally, so later facts can print again.
      string printer = Printing.PrinterSettings.PrinterName;
      // Keys and handler names pair by index: print, preview, setup.
      string[] keys = { "MainFrame.NoPrinterAvailablePrint", "MainFrame.NoPrinterAvailablePreview", "MainFrame.NoPrinterAvailableSetup" };
      string[] handlers = { "On_Station_Print_Click", "On_Station_PrintPreview_Click", "On_Station_PrintSetup_Click" };
      try
      {
        // Mono fails loading the settings of a printer it does not know, after taking its name.
        try { Printing.PrinterSettings.PrinterName = "No printer"; }
        catch (NullReferenceException) { }
        // An unknown printer name leaves the settings invalid, which is the case each handler must
        // report.
        Assert.False(Printing.PrinterSettings.IsValid);
        for (int i = 0; i < keys.Length; i++)
        {
          // Each handler is called by name with the frame as sender. Invoke runs synchronously, so
          // the closure reads the current i.
          m_Fixture.Invoke(delegate { ProgramFixture.Call(Frame, handlers[i], Frame, EventArgs.Empty); });
          Assert.Equal(MessageTable.GetTitle(keys[i]), LastReport().Text);
        }
      }
      finally
      {
        Printing.PrinterSettings.PrinterName = printer;
      }
    }

    [Fact]
    public void RoutingViewWithoutAnApplicationHasNothingToPrint()
    {
      m_Fixture.Invoke(delegate
      {
        // Switches to the routing view and clears the explorer's selection before calling the
        // print handler.
        Item("m_barItem_View_Rangierung_Menu").PerformClick();
        TreeListView explorer = (TreeListView)ProgramFixture.Field(ProgramFixture.Field(Frame, "m_Rangierung"), "m_StationExplorer");
        explorer.SelectedNodes = new TreeListViewNode[0];
        ProgramFixture.Call(Frame, "On_Station_Print_Click", Frame, EventArgs.Empty);
      });
      Assert.Equal(MessageTable.GetTitle("MainFrame.NoObjects2Print"), LastReport().Text);
    }

    [Fact]
    public void ViewMenuSwitchesViewsAndBarsAndShowsTheReporter()
    {
      m_Fixture.Invoke(delegate
      {
        Form network = (Form)ProgramFixture.Field(Frame, "m_Netzwerk"), routing = (Form)ProgramFixture.Field(Frame, "m_Rangierung");
        Item("m_barItem_View_Rangierung_Menu").PerformClick();
        Assert.True(routing.Visible && !network.Visible);
        // The view's menu item and its other bar item are checked together, and the other view's
        // items are unchecked.
        Assert.True(Item("m_barItem_View_Rangierung").Checked && !Item("m_barItem_View_Netzwerk").Checked);
        Item("m_barItem_View_Netzwerk").PerformClick();
        Assert.True(network.Visible && !routing.Visible);
        Assert.True(Item("m_barItem_View_Netzwerk_Menu").Checked && !Item("m_barItem_View_Rangierung_Menu").Checked);

        CommandBarManager bars = ((MainFrameBarManager)ProgramFixture.Field(Frame, "m_MainFrameBarManager")).GetCommandBarManager();
        foreach (string name in new string[] { "m_barItem_View_Toolbar", "m_barItem_View_SyskonBar" })
        {
          // Each toggle item holds its bar in Tag. Two clicks hide the bar and then show it again,
          // and the item's check mark follows the bar each time.
          Bar bar = (Bar)Item(name).Tag;
          Item(name).PerformClick();
          Assert.False(bars.IsBarVisible(bar) || Item(name).Checked);
          Item(name).PerformClick();
          Assert.True(bars.IsBarVisible(bar) && Item(name).Checked);
        }
        Control status = (Control)ProgramFixture.Field(Frame, "m_statusBar");
        Item("m_barItem_View_Statusbar").PerformClick();
        Assert.False(status.Visible || Item("m_barItem_View_Statusbar").Checked);
        Item("m_barItem_View_Statusbar").PerformClick();
        Assert.True(status.Visible && Item("m_barItem_View_Statusbar").Checked);

        // Showing a known message gives the reporter a predictable newest report before the
        // reporter is opened.
        MessageBox.Show("MainFrame.NoObjects4Preview");
        Item("m_BarItem_View_Reporter").PerformClick();
        Form reporter = SharedReporterPage.Instance.FindForm();
        Assert.True(reporter != null && reporter.Visible);
        Assert.Equal(MessageTable.GetTitle("MainFrame.NoObjects4Preview"), LastReport().Text);
        reporter.Close();
      });
    }

    [Fact]
    public void OpeningTheViewMenuChecksTheBarsAsTheyAre()
    {
      m_Fixture.Invoke(delegate
      {
        CommandBarManager bars = ((MainFrameBarManager)ProgramFixture.Field(Frame, "m_MainFrameBarManager")).GetCommandBarManager();
        Bar toolbar = (Bar)Item("m_barItem_View_Toolbar").Tag;
        bars.SetBarVisibility(toolbar, false);
        // RaiseBeforePopup is called by reflection, as when the View menu opens. It sets the
        // toolbar item's check mark from the bar's actual visibility.
        ProgramFixture.Call(Item("m_parentBarItem_View"), "RaiseBeforePopup");
        Assert.False(Item("m_barItem_View_Toolbar").Checked);
        bars.SetBarVisibility(toolbar, true);
        ProgramFixture.Call(Item("m_parentBarItem_View"), "RaiseBeforePopup");
        Assert.True(Item("m_barItem_View_Toolbar").Checked);
      });
    }

    // Mono's help without a viewer for the host's help file says so in a box of its own.
    static bool CloseHelpBox(Form form)
    {
      // Matched by full type name: this is the form nested in System.Windows.Forms.MessageBox, not
      // the MessageBoxForm that Press answers.
      if (form.GetType().FullName != "System.Windows.Forms.MessageBox+MessageBoxForm")
        return false;
      form.Close();
      return true;
    }

    [Fact]
    public void HelpWithoutTheHelpFileKeepsTheProgramAndAboutShowsTheVersion()
    {
      Run(delegate { Item("m_barItem_Help_Index").PerformClick(); }, CloseHelpBox);
      Run(delegate { Item("m_barItem_Help_Usage").PerformClick(); }, CloseHelpBox);
      string version = null;
      Run(delegate { Item("m_barItem_Help_About").PerformClick(); }, delegate(Form form)
      {
        if (!(form is AboutBox))
          return false;
        version = ((Label)ProgramFixture.Field(form, "m_label_Version")).Text;
        form.Close();
        return true;
      });
      // The About box shows the product version, and the frame is still visible after both help
      // items ran.
      Assert.Equal(Application.ProductVersion, version);
      Assert.True(m_Fixture.Invoke(() => Frame.Visible));
    }

    [Fact]
    public void AHighlightedMenuItemGivesF1ItsPage()
    {
      HelpProvider help = (HelpProvider)ProgramFixture.Field(Frame, "m_HelpProvider");
      m_Fixture.Invoke(delegate
      {
        // The keyword is saved so the fact can check that unselecting the item restores it.
        string keyword = help.GetHelpKeyword(Frame);
        Frame.On_BarItem_Selected(Item("m_barItem_Station_Print"), EventArgs.Empty);
        Assert.Equal(HelpMapping.MenuStationDrucken, help.GetHelpKeyword(Frame));
        Assert.Equal(HelpNavigator.Topic, help.GetHelpNavigator(Frame));
        Frame.On_BarItem_Unselected(Item("m_barItem_Station_Print"), EventArgs.Empty);
        Assert.Equal(keyword, help.GetHelpKeyword(Frame));
      });
      // A key without a page has none, an unknown key an empty one.
      Assert.Null(HelpMapping.GetHtml("MenuAnsichtReporter"));
      Assert.Equal(string.Empty, HelpMapping.GetHtml("NoSuchKey"));
    }

    /// <summary>
    /// Reads the station model, so callers run it inside Invoke.
    /// </summary>
    static int Subnetworks() { return SubnetworkTools.GetAllSubnetworks().Length; }

    [Fact]
    public void RecordedCommandsPlayAgainOnTheRecordedState()
    {
      string journal = InFolder("Record.kpc");
      // Set for this fact only and reset in finally.
      MessageBox.Dialog = true;
      // Reads, on the UI thread, whether Start, Play and Stop are enabled, in that order.
      Func<bool[]> items = () => m_Fixture.Invoke(() => new bool[] { Item("m_barItem_Record_Start").Enabled, Item("m_barItem_Record_Play").Enabled, Item("m_barItem_Record_Stop").Enabled });
      try
      {
        // The crash journal runs from the start; only a recording disables Start and Play.
        Assert.Equal(new bool[] { true, true, false }, items());
        // Starting a recording first asks a question, answered Yes, then asks for the journal
        // file. A .kpd file is written next to the journal.
        Run(delegate { Item("m_barItem_Record_Start").PerformClick(); }, Press(DialogResult.Yes), FileName(journal));
        Assert.True(File.Exists(journal) && File.Exists(journal + ".kpd"));
        Assert.Equal(new bool[] { false, false, true }, items());
        int before = m_Fixture.Invoke(() => Subnetworks());
        m_Fixture.Invoke(delegate
        {
          Netzwerk view = (Netzwerk)ProgramFixture.Field(Frame, "m_Netzwerk");
          TreeListView tree = (TreeListView)ProgramFixture.Field(view, "m_TLV");
          // With the station selected, one subnet is added while recording. Stop ends the
          // recording, and Undo then brings the subnetwork count back to the earlier value.
          tree.SelectedNodes = new TreeListViewNode[] { tree.Nodes[0] };
          ((BarItem)ProgramFixture.Field(view, "m_BarItem_AddSubnet")).PerformClick();
          Item("m_barItem_Record_Stop").PerformClick();
          Item("m_barItem_Edit_Undo").PerformClick();
        });
        Assert.Equal(new bool[] { true, true, false }, items());
        // After Undo the model matches the state at the start of the recording, which is the state
        // the replay applies to.
        Assert.Equal(before, m_Fixture.Invoke(() => Subnetworks()));
        Run(delegate { Item("m_barItem_Record_Play").PerformClick(); }, Press(DialogResult.Yes), FileName(journal));
        // Replaying the journal adds the recorded subnet again: before + 1.
        Assert.Equal(before + 1, m_Fixture.Invoke(() => Subnetworks()));
        // The network view shows the replayed station, not the one the replay replaced.
        TreeListView shown = (TreeListView)ProgramFixture.Field(ProgramFixture.Field(Frame, "m_Netzwerk"), "m_TLV");
        Assert.Same(SclObjectFinder.GetSubstation(), m_Fixture.Invoke(() => shown.Nodes[0].Tag));
      }
      finally
      {
        MessageBox.Dialog = false;
        // Saving starts the crash journal again, which the recording replaced.
        m_Fixture.Invoke(delegate { Item("m_barItem_Station_Save").PerformClick(); });
      }
    }
  }
}
