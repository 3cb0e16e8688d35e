/*
 * Drives the network view of the running program through its bar items, private handlers and the
 * property grid's facades. It checks the results in the SCL model, the tree, undo and redo through
 * CommandManager, the saved SCD and the reporter page. The constructor switches the frame to the
 * network view, and every test body runs inside the fixture's Invoke. Select decides which facade
 * the grid shows, and Set and Get go through the facade's property descriptors as the grid does.
 * Because the station and its file are shared by the whole "Program" collection, most tests delete
 * what they added or set values back at the end.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Tests.Program;
using Xunit;

namespace Tests.Network
{
  /// <summary>The network view's jobs, run through its handlers and property-grid facades in the running program.</summary>
  [Collection("Program")]
  public class NetworkTests
  {
    readonly ProgramFixture m_Fixture;
    /// <summary>
    /// Set in the constructor. xUnit builds a new instance of the class for each test, so the view
    /// is fetched again every time.
    /// </summary>
    Netzwerk m_View;

    public NetworkTests(ProgramFixture fixture)
    {
      m_Fixture = fixture;
      fixture.Invoke(delegate
      {
        // The frame's view-change handler is called with the network bar item as sender, as a
        // click on that item would call it.
        ProgramFixture.Call(fixture.Frame, "On_ChangeView_Click", ProgramFixture.Field(fixture.Frame, "m_barItem_View_Netzwerk"), EventArgs.Empty);
        m_View = (Netzwerk)ProgramFixture.Field(fixture.Frame, "m_Netzwerk");
      });
    }

    /// <summary>
    /// These read the fields anew on every access. Facade is the grid's SelectedObject, so it
    /// follows the current selection.
    /// </summary>
    TreeListView Tree { get { return (TreeListView)ProgramFixture.Field(m_View, "m_TLV"); } }
    BarItem Item(string name) { return (BarItem)ProgramFixture.Field(m_View, name); }
    object Facade { get { return ((PropertyGrid)ProgramFixture.Field(m_View, "m_propertyGridEigenschaften")).SelectedObject; } }

    /// <summary>
    /// Searches depth first by reference equality of Tag. A node is expanded only after its own tag
    /// didn't match, and before its children are searched. Returns null when no node carries the
    /// tag, leaving every searched node expanded.
    /// </summary>
    TreeListViewNode Find(TreeListViewNodeCollection nodes, object tag)
    {
      foreach (TreeListViewNode node in nodes.ToArray())
      {
        if (node.Tag == tag)
          return node;
        node.Expand();
        TreeListViewNode found = Find(node.Nodes, tag);
        if (found != null)
          return found;
      }
      return null;
    }

    TreeListViewNode[] Select(params object[] tags)
    {
      TreeListViewNode[] nodes = new TreeListViewNode[tags.Length];
      for (int i = 0; i < tags.Length; i++)
        Assert.NotNull(nodes[i] = Find(Tree.Nodes, tags[i]));
      // Setting SelectedNodes changes the grid's selected object; the IsType checks below rely on
      // this.
      Tree.SelectedNodes = nodes;
      return nodes;
    }

    // As the property grid does: the value goes through the facade's property descriptor.
    void Set(string property, string value)
    {
      // A property the facade doesn't have fails the test here instead of being ignored. SetValue
      // runs the facade's setter with its checks. The tests below set refused values, then read
      // the old value back and find the reason on the reporter page.
      PropertyDescriptor pd = TypeDescriptor.GetProperties(Facade)[property];
      Assert.NotNull(pd);
      pd.SetValue(Facade, value);
    }

    string Get(string property)
    {
      // There is no null check: an unknown property name throws NullReferenceException on
      // GetValue.
      return (string)TypeDescriptor.GetProperties(Facade)[property].GetValue(Facade);
    }

    /// <summary>
    /// Returns the first connected AP with that IED name across all subnetworks, or null if there
    /// is none.
    /// </summary>
    static SclConnectedAP ConnectedAP(string ied)
    {
      foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks())
        foreach (SclConnectedAP ap in subnet.ConnectedAPs)
          if (ap.iedName == ied)
            return ap;
      return null;
    }

    static SclSubNetwork Subnet(string name)
    {
      foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks())
        if (subnet.name == name)
          return subnet;
      return null;
    }

    /// <summary>
    /// The subnetwork is added from the selected substation. Exactly one new subnetwork is
    /// expected, and it is taken to be the last one GetAllSubnetworks returns.
    /// </summary>
    SclSubNetwork AddSubnet()
    {
      int before = SubnetworkTools.GetAllSubnetworks().Length;
      Select(SclObjectFinder.GetSubstation());
      Item("m_BarItem_AddSubnet").PerformClick();
      SclSubNetwork[] subnets = SubnetworkTools.GetAllSubnetworks();
      Assert.Equal(before + 1, subnets.Length);
      return subnets[subnets.Length - 1];
    }

    // Station > Save, then the saved SCD as the file holds it.
    XmlDocument Save()
    {
      ((BarItem)ProgramFixture.Field(m_Fixture.Frame, "m_barItem_Station_Save")).PerformClick();
      // The file is read from the fixture's folder after the click, so the checks see what Save
      // wrote rather than the model.
      XmlDocument doc = new XmlDocument();
      doc.Load(Path.Combine(m_Fixture.Folder, "SampleStation.scd"));
      return doc;
    }

    static XmlNode Node(XmlDocument doc, string xpath)
    {
      XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
      // XPath 1.0 matches unprefixed names only outside any namespace. The prefix s is therefore
      // bound to the root element's namespace and used in every path.
      ns.AddNamespace("s", doc.DocumentElement.NamespaceURI);
      return doc.SelectSingleNode(xpath, ns);
    }

    static string IP(XmlDocument doc, string ied, string type)
    {
      // Example: IP(doc, "Q02", "IP-GATEWAY") selects
      // //s:ConnectedAP[@iedName='Q02']/s:Address/s:P[@type='IP-GATEWAY']; a missing element gives
      // null.
      XmlNode p = Node(doc, "//s:ConnectedAP[@iedName='" + ied + "']/s:Address/s:P[@type='" + type + "']");
      return p == null ? null : p.InnerText;
    }

    // The texts on the reporter page, where the fixture sends the message boxes.
    static string Reported()
    {
      // Reads the reporter page's m_tree field and gathers the lines of every section, not only
      // the latest one's.
      TreeView tree = (TreeView)ProgramFixture.Field(Siemens.Fenbelia.IEC61850SharedReporterPage.SharedReporterPage.Instance, "m_tree");
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      foreach (TreeNode section in tree.Nodes)
        foreach (TreeNode line in section.Nodes)
          sb.AppendLine(line.Text);
      return sb.ToString();
    }

    // Undo and redo the last n commands: the model goes back and forth.
    static void UndoRedo(int n, Action before, Action after)
    {
      // Each of the n undos must succeed before the before check runs. The n redos follow, and the
      // after check sees the model as the test left it. n must match the number of commands the
      // test executed.
      for (int i = 0; i < n; i++)
        Assert.True(CommandManager.Instance.Undo());
      before();
      for (int i = 0; i < n; i++)
        Assert.True(CommandManager.Instance.Redo());
      after();
    }

    void Delete(params SclSubNetwork[] subnets)
    {
      // The subnetworks are selected together, and the Delete item must be enabled for that
      // selection.
      Select(subnets);
      BarItem delete = Item("m_BarItem_Delete");
      Assert.True(delete.Enabled);
      // The grid attaches this handler while it has the focus (On_Enter).
      ProgramFixture.Call(m_View, "On_BarItem_Delete_Click", delete, EventArgs.Empty);
    }

    static string Sections()
    {
      // Collects only the section titles, one per line, without their lines.
      TreeView tree = (TreeView)ProgramFixture.Field(Siemens.Fenbelia.IEC61850SharedReporterPage.SharedReporterPage.Instance, "m_tree");
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      foreach (TreeNode section in tree.Nodes)
        sb.AppendLine(section.Text);
      return sb.ToString();
    }

    [Fact]
    public void AddSubnetworkFromTheStation()
    {
      m_Fixture.Invoke(delegate
      {
        SclSubNetwork added = AddSubnet();
        Assert.NotNull(Find(Tree.Nodes, added));
        string name = added.name;
        // Undo must remove the subnetwork from the model and its node from the tree. After redo,
        // the node is looked up through the subnetwork found by name, not through the earlier
        // object.
        UndoRedo(1, delegate { Assert.Null(Subnet(name)); Assert.Null(Find(Tree.Nodes, added)); },
          delegate { Assert.NotNull(Find(Tree.Nodes, Subnet(name))); });
        Assert.NotNull(Node(Save(), "//s:SubNetwork[@name='" + name + "']"));
        // Deleted at the end so the shared station keeps only its own subnetworks.
        Delete(Subnet(name));
      });
    }

    [Fact]
    public void SubnetworkPropertiesAreEditedInTheGrid()
    {
      m_Fixture.Invoke(delegate
      {
        SclSubNetwork subnet = AddSubnet();
        Select(subnet);
        Assert.IsType<NetzwerkFasSclSubNetwork>(Facade);
        // The name and bitrate are kept to compare after undo. A new subnetwork is expected to
        // have an empty description and text.
        string name = subnet.name, bitrate = Get("D_Bitrate");
        Set("A_Name", "Bus2");
        Set("B_Description", "second bus");
        Set("C_Text", "bus text");
        Set("A_StartAddress", "10.1.0.1");
        Set("D_Bitrate", "100");
        Set("E_Type", "8-MMS");
        // Changing the other properties must leave D_Bezeichner filled.
        Assert.False(string.IsNullOrEmpty(Get("D_Bezeichner")));
        // Six undos match the six Set calls above; the type is checked only after redo.
        UndoRedo(6, delegate
        {
          Assert.Equal(name, Get("A_Name"));
          Assert.Equal(string.Empty, Get("B_Description"));
          Assert.Equal(string.Empty, Get("C_Text"));
          Assert.Equal(bitrate, Get("D_Bitrate"));
          Assert.NotEqual("10.1.0.1", Get("A_StartAddress"));
        }, delegate
        {
          Assert.Equal("Bus2", Get("A_Name"));
          Assert.Equal("second bus", Get("B_Description"));
          Assert.Equal("bus text", Get("C_Text"));
          Assert.Equal("10.1.0.1", Get("A_StartAddress"));
          Assert.Equal("100", Get("D_Bitrate"));
          Assert.Equal("8-MMS", Get("E_Type"));
        });
        XmlNode saved = Node(Save(), "//s:SubNetwork[@name='Bus2']");
        Assert.NotNull(saved);
        Assert.Equal("8-MMS", saved.Attributes["type"].Value);
        // The indexer with a name and namespace returns the first child element of that name, so
        // Text and BitRate are read as elements, while type is read as an attribute.
        Assert.Equal("bus text", saved["Text", saved.NamespaceURI].InnerText);
        Assert.Equal("100", saved["BitRate", saved.NamespaceURI].InnerText);
        // The description and start address are only looked for somewhere in the inner XML.
        Assert.Contains("second bus", saved.InnerXml);
        Assert.Contains("10.1.0.1", saved.InnerXml);
        Delete(subnet);
      });
    }

    [Fact]
    public void SubnetworkPropertiesRefuseEmptyNamesBadBitratesAndAddresses()
    {
      m_Fixture.Invoke(delegate
      {
        // other is Q01's subnetwork; its name is used to try a duplicate.
        SclSubNetwork subnet = AddSubnet(), other = (SclSubNetwork)ConnectedAP("Q01").Parent;
        Select(subnet);
        string name = subnet.name, start = Get("A_StartAddress"), bitrate = Get("D_Bitrate");
        // Every value set below is refused: a blank name, a name already taken, a bitrate that is
        // not a number, bitrates 0 and 99999999999, an address with a letter and a mask with a
        // letter.
        Set("A_Name", " ");
        Set("A_Name", other.name);
        Set("D_Bitrate", "fast");
        Set("D_Bitrate", "0");
        Set("D_Bitrate", "99999999999");
        Set("A_StartAddress", "10.1.a.1");
        Set("B_SubnetMask", "255.255.x.0");
        // The name, bitrate and start address read back unchanged; the mask isn't read back.
        Assert.Equal(name, Get("A_Name"));
        Assert.Equal(bitrate, Get("D_Bitrate"));
        Assert.Equal(start, Get("A_StartAddress"));
        string reported = Reported();
        foreach (string key in new string[] { "Network.EmptySubnetNameVerbidden", "Network.SubnetNameNotUnique", "Network.ChangeBitrateErr", "IPErrorCode.IPInvalidChars", "IPErrorCode.SubnetmaskInvalidChars" })
          Assert.Contains(MessageTable.GetText(key), reported);
        // The overflow message is filled with the range 0 to int.MaxValue (2147483647), and
        // 99999999999 lies above it.
        Assert.Contains(MessageTable.GetText("Network.ChangeBitrateErrOvfl", "0", int.MaxValue.ToString()), reported);
        Delete(subnet);
      });
    }

    [Fact]
    public void OverlongDescriptionLosesItsBarsBeforeItIsCut()
    {
      m_Fixture.Invoke(delegate
      {
        SclSubNetwork subnet = AddSubnet();
        Select(subnet);
        // Each word, such as "segment 3.", has 10 characters, so the 100 words give 1000
        // characters plus 99 bars between them, 1099 in all.
        string[] words = new string[100];
        for (int i = 0; i < words.Length; i++)
          words[i] = "segment " + (i % 10) + ".";
        Set("B_Description", string.Join("|", words));
        // The value read back is the words without any bar, 1000 characters, so at this length
        // only the bars are removed and nothing is cut.
        Assert.Equal(string.Join("", words), Get("B_Description"));
        Delete(subnet);
      });
    }

    [Fact]
    public void SubnetworkMaskAndGatewayGoToAllItsAccessPoints()
    {
      m_Fixture.Invoke(delegate
      {
        // This is Q01's subnetwork, which must also hold Q02 and Q03 for the checks on the saved
        // file.
        SclSubNetwork subnet = (SclSubNetwork)ConnectedAP("Q01").Parent;
        Select(subnet);
        string mask = Get("B_SubnetMask"), gateway = Get("C_StandardGateway");
        Set("B_SubnetMask", "255.255.0.0");
        Set("C_StandardGateway", "172.16.0.254");
        // Two undos take back the gateway and then the mask. After redo, every connected AP of the
        // subnetwork has the new mask and gateway.
        UndoRedo(2, delegate { Assert.Equal(mask, Get("B_SubnetMask")); }, delegate
        {
          foreach (SclConnectedAP ap in subnet.ConnectedAPs)
          {
            Assert.Equal("255.255.0.0", AccessPointTools.GetSubnetmask(ap));
            Assert.Equal("172.16.0.254", AccessPointTools.GetStandardGateway(ap));
          }
        });
        XmlDocument doc = Save();
        Assert.Equal("255.255.0.0", IP(doc, "Q03", "IP-SUBNET"));
        Assert.Equal("172.16.0.254", IP(doc, "Q02", "IP-GATEWAY"));
        Set("B_SubnetMask", mask);
        // When there is no gateway, the grid shows the ConnectedAP.WithoutGateway text, so that
        // text is set back as an empty string.
        Set("C_StandardGateway", gateway == MessageTable.GetText("ConnectedAP.WithoutGateway") ? string.Empty : gateway);
      });
    }

    [Fact]
    public void AccessPointAddressesAreEditedAndAnInvalidOneIsRefused()
    {
      m_Fixture.Invoke(delegate
      {
        SclConnectedAP ap = ConnectedAP("Q02");
        string ip = AccessPointTools.GetIPAddress(ap), mask = AccessPointTools.GetSubnetmask(ap), gateway = AccessPointTools.GetStandardGateway(ap);
        Select(ap);
        Assert.IsType<NetzwerkFasSclConnectedAP>(Facade);
        Set("A_IPAddress", "172.016.000.077");
        Set("B_Subnetmask", "255.255.0.0");
        Set("C_StandardGateway", "172.16.0.250");
        // Three undos for the three Set calls; the gateway is only checked after redo.
        UndoRedo(3, delegate
        {
          Assert.Equal(ip, Get("A_IPAddress"));
          Assert.Equal(mask, Get("B_Subnetmask"));
        }, delegate
        {
          Assert.Equal("172.16.0.77", Get("A_IPAddress"));
          Assert.Equal("255.255.0.0", Get("B_Subnetmask"));
          Assert.Equal("172.16.0.250", Get("C_StandardGateway"));
        });

        // Each of these is refused: a letter in the address, an all-255 mask, and a gateway with
        // an octet above 255. All three values stay as before.
        Set("A_IPAddress", "172.16.a.1");
        Set("B_Subnetmask", "255.255.255.255");
        Set("C_StandardGateway", "300.1.1.1");
        Assert.Equal("172.16.0.77", Get("A_IPAddress"));
        Assert.Equal("255.255.0.0", Get("B_Subnetmask"));
        Assert.Equal("172.16.0.250", Get("C_StandardGateway"));
        Assert.Contains(MessageTable.GetText("IPErrorCode.IPInvalidChars"), Reported());
        Assert.Contains(MessageTable.GetText("IPErrorCode.SubnetmaskOutOfRange"), Reported());

        XmlDocument doc = Save();
        Assert.Equal("172.16.0.77", IP(doc, "Q02", "IP"));
        Assert.Equal("255.255.0.0", IP(doc, "Q02", "IP-SUBNET"));
        Assert.Equal("172.16.0.250", IP(doc, "Q02", "IP-GATEWAY"));
        // The original values are set back through the grid; only the address is checked
        // afterwards.
        Set("A_IPAddress", ip);
        Set("B_Subnetmask", mask);
        Set("C_StandardGateway", gateway);
        Assert.Equal(ip, AccessPointTools.GetIPAddress(ap));
      });
    }

    [Fact]
    public void AutomaticAddressingGivesAnAccessPointWithoutAddressAFreeOne()
    {
      m_Fixture.Invoke(delegate
      {
        SclConnectedAP ap = ConnectedAP("Q02");
        SclSubNetwork subnet = (SclSubNetwork)ap.Parent;
        string ip = AccessPointTools.GetIPAddress(ap);
        ChangeConnectedAPAddress clear = new ChangeConnectedAPAddress();
        // Clearing goes through a command, so it sits on the undo stack below the addressing.
        Assert.True(clear.Initialize(ap.Address, string.Empty, "IP"));
        Assert.True(CommandManager.Instance.Execute(clear));
        // The question whether to overwrite the other addresses is answered OK (not Yes): they are kept.
        Select(subnet);
        Item("m_BarItem_Automatic_Addressing").PerformClick();
        // One undo takes back only the addressing, so the address is empty again. After redo, the
        // test expects the address Q02 had before it was cleared, and the saved file must hold
        // that same address.
        UndoRedo(1, delegate { Assert.Equal(string.Empty, AccessPointTools.GetIPAddress(ap)); },
          delegate { Assert.Equal(ip, AccessPointTools.GetIPAddress(ap)); });
        Assert.Equal(ip, IP(Save(), "Q02", "IP"));
      });
    }

    [Fact]
    public void AccessPointsMoveByCutAndPasteAndByDragAndDrop()
    {
      m_Fixture.Invoke(delegate
      {
        // target is a new subnetwork; home is the one Q03 is in at the start.
        SclSubNetwork home = (SclSubNetwork)ConnectedAP("Q03").Parent, target = AddSubnet();
        Select(ConnectedAP("Q03"));
        Item("m_BarItem_Cut").PerformClick();
        Select(target);
        // Paste must be enabled once the target subnetwork is selected after the cut.
        Assert.True(Item("m_BarItem_Paste").Enabled);
        Item("m_BarItem_Paste").PerformClick();
        Assert.Same(target, ConnectedAP("Q03").Parent);
        // The tree must show Q03 under the target's node.
        Assert.NotNull(Find(Find(Tree.Nodes, target).Nodes, ConnectedAP("Q03")));
        UndoRedo(1, delegate { Assert.Same(home, ConnectedAP("Q03").Parent); }, delegate { Assert.Same(target, ConnectedAP("Q03").Parent); });
        Assert.NotNull(Node(Save(), "//s:SubNetwork[@name='" + target.name + "']/s:ConnectedAP[@iedName='Q03']"));

        // Back by drag and drop: the drop as the tree reports it, the dragged nodes onto the subnetwork's node.
        TreeListViewNode[] dragged = Select(ConnectedAP("Q03"));
        // The event args are built through their non-public constructor (the true argument) and
        // filled by reflection, so no real drag is needed.
        DragDropEventArgs args = (DragDropEventArgs)Activator.CreateInstance(typeof(DragDropEventArgs), true);
        typeof(DragDropEventArgs).GetProperty("Objects2Move").SetValue(args, dragged);
        typeof(DragDropEventArgs).GetProperty("TargetParent").SetValue(args, Find(Tree.Nodes, home));
        // The three handlers are called in the order of a drag: query, then drag over with Move
        // expected, then drop.
        Assert.True((bool)ProgramFixture.Call(m_View, "On_TLV_QueryDrag", Tree, dragged));
        Assert.Equal(DragDropEffects.Move, ProgramFixture.Call(m_View, "On_TLV_DragOver", args));
        Assert.True((bool)ProgramFixture.Call(m_View, "On_TLV_DragDrop", args));
        Assert.Same(home, ConnectedAP("Q03").Parent);
        UndoRedo(1, delegate { Assert.Same(target, ConnectedAP("Q03").Parent); }, delegate { Assert.Same(home, ConnectedAP("Q03").Parent); });
        Assert.NotNull(Node(Save(), "//s:SubNetwork[@name='" + home.name + "']/s:ConnectedAP[@iedName='Q03']"));
        // Q03 is back home, so the target is empty again and can be deleted.
        Delete(target);
      });
    }

    [Fact]
    public void DeleteRemovesEmptySubnetworksOnly()
    {
      m_Fixture.Invoke(delegate
      {
        SclSubNetwork empty = AddSubnet(), used = (SclSubNetwork)ConnectedAP("Q01").Parent;
        string name = empty.name;
        // Both subnetworks are selected for deletion. Only the empty one is removed; the used one
        // stays, and the DelSubnetMessage text is reported.
        Delete(empty, used);
        Assert.Null(Subnet(name));
        Assert.Null(Find(Tree.Nodes, empty));
        Assert.NotNull(Subnet(used.name));
        Assert.Contains(MessageTable.GetText("Network.DelSubnetMessage"), Reported());
        // A single undo brings the empty subnetwork back.
        UndoRedo(1, delegate { Assert.NotNull(Subnet(name)); }, delegate { Assert.Null(Subnet(name)); });
        Assert.Null(Node(Save(), "//s:SubNetwork[@name='" + name + "']"));
      });
    }

    [Fact]
    public void DeleteWorksInTheFocusedTreeAfterTheMainWindowIsActivated()
    {
      m_Fixture.Invoke(delegate
      {
        SclSubNetwork empty = AddSubnet();
        string name = empty.name;
        ((Control)ProgramFixture.Field(m_View, "m_gridControlSubnetze")).Focus();
        // The window manager activates the main window, as at the start: the grid of its view keeps the focus.
        ProgramFixture.Call(m_Fixture.Frame, "WndProc", Message.Create(m_Fixture.Frame.Handle, 0x0006, (IntPtr)1, IntPtr.Zero));
        // Unlike the Delete helper, this test clicks the bar item itself, after the activation
        // message has been handled with the grid focused.
        Select(empty);
        Item("m_BarItem_Delete").PerformClick();
        Assert.Null(Subnet(name));
      });
    }

    [Fact]
    public void AutomaticAddressingCountsFromTheStartAddressAndReportsNothingToDo()
    {
      m_Fixture.Invoke(delegate
      {
        SclConnectedAP ap = ConnectedAP("Q03");
        SclSubNetwork home = (SclSubNetwork)ap.Parent, target = AddSubnet();
        string ip = AccessPointTools.GetIPAddress(ap);
        Select(target);
        // The start address is set on the new target before Q03 is moved there.
        Set("A_StartAddress", "10.1.0.20");
        Select(ap);
        Item("m_BarItem_Cut").PerformClick();
        Select(target);
        Item("m_BarItem_Paste").PerformClick();
        // Its address is valid, so it is kept: nothing to do.
        Select(target);
        Item("m_BarItem_Automatic_Addressing").PerformClick();
        // Q03 keeps its valid address, and the NothingToDo text, filled with the target's name, is
        // reported.
        Assert.Equal(ip, AccessPointTools.GetIPAddress(ConnectedAP("Q03")));
        Assert.Contains(MessageTable.GetText("AutoAdress.NothingToDo", target.name), Reported());
        // Without an address it gets the first one from the subnetwork's start address.
        ChangeConnectedAPAddress clear = new ChangeConnectedAPAddress();
        Assert.True(clear.Initialize(ConnectedAP("Q03").Address, string.Empty, "IP"));
        Assert.True(CommandManager.Instance.Execute(clear));
        // After the clear, this other addressing item gives Q03 exactly the start address
        // 10.1.0.20.
        Item("m_BarItem_Automatic_Addressing_C").PerformClick();
        Assert.Equal("10.1.0.20", AccessPointTools.GetIPAddress(ConnectedAP("Q03")));
        // Three undos are enough to bring Q03 back to home with its old address; the target is
        // then deleted.
        for (int i = 0; i < 3; i++)
          Assert.True(CommandManager.Instance.Undo());
        Assert.Same(home, ConnectedAP("Q03").Parent);
        Assert.Equal(ip, AccessPointTools.GetIPAddress(ConnectedAP("Q03")));
        Delete(target);
      });
    }

    [Fact]
    public void ClockMasterIsSetOnAClockAccessPoint()
    {
      m_Fixture.Invoke(delegate
      {
        // The sample's access points are no clocks: make two of them clocks, as an ICD with clock="true" would.
        foreach (string ied in new string[] { "Q01", "Q02" })
          ConnectedAP(ied).RefAccessPoint.CreateSclValue("clock", -1).Value = "true";
        SclConnectedAP ap = ConnectedAP("Q02");
        Select(ap);
        // Before the change, Q02 is not the primary clock master, and the property can be edited.
        Assert.NotEqual(MessageTable.GetText("ConnectedAP.PrimaryClockMaster"), Get("A_SIPROTECClockmaster"));
        Assert.False(TypeDescriptor.GetProperties(Facade)["A_SIPROTECClockmaster"].IsReadOnly);
        Set("A_SIPROTECClockmaster", MessageTable.GetText("ConnectedAP.PrimaryClockMaster"));
        UndoRedo(1, delegate { Assert.NotSame(ap, ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP()); },
          delegate { Assert.Same(ap, ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP()); });
        Assert.Equal(MessageTable.GetText("ConnectedAP.PrimaryClockMaster"), Get("A_SIPROTECClockmaster"));
        // The saved file must hold a Private of that type under Q02's connected AP.
        Assert.NotNull(Node(Save(), "//s:ConnectedAP[@iedName='Q02']/s:Private[@type='Siemens-SNTP']"));
        // Setting the no-time-server text removes Q02 as primary clock master again.
        Set("A_SIPROTECClockmaster", MessageTable.GetText("ConnectedAP.NoTimeServer"));
        Assert.NotSame(ap, ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP());
      });
    }

    [Fact]
    public void ReassignVirtualMacAddressesNeedsExpertMode()
    {
      m_Fixture.Invoke(delegate
      {
        BarItem reassign = m_Fixture.Frame.StationReassignVirtualMACAddressesMenuItem;
        // The expert flag is saved here and set back at the end of the test body.
        bool expert = m_Fixture.Frame.IsExpertMode;
        m_Fixture.Frame.IsExpertMode = false;
        // The substation is selected again after each change of the flag, and Enabled is read
        // after that.
        Select(SclObjectFinder.GetSubstation());
        Assert.False(reassign.Enabled);
        m_Fixture.Frame.IsExpertMode = true;
        Select(SclObjectFinder.GetSubstation());
        Assert.True(reassign.Enabled);
        reassign.PerformClick();
        // Only the first 40 characters of the question, filled with the MAC start address, are
        // looked for on the reporter page.
        Assert.Contains(MessageTable.GetText("ChangeAllMulticastAddresses.AskDecoupling", MulticastAddrTools.GetMACStartAddress()).Substring(0, 40), Reported());
        Assert.Contains(MessageTable.GetText("ChangeAllMulticastAddresses.Reporter.BeginSection"), Sections());
        XmlDocument doc = Save();
        // After the reassignment, Q01's first GSE MAC address in the saved file equals the MAC
        // start address.
        Assert.Equal(MulticastAddrTools.GetMACStartAddress(),
          Node(doc, "//s:ConnectedAP[@iedName='Q01']/s:GSE/s:Address/s:P[@type='MAC-Address']").InnerText);
        m_Fixture.Frame.IsExpertMode = expert;
      });
    }

    // The property grid's editor service: shows the dialog, lets the user enter the memory shares and press OK.
    class EditorService : ITypeDescriptorContext, IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
    {
      /// <summary>
      /// The class stands in as context, service provider and editor service for DialogTextEditor.
      /// Facade is handed out as Instance, and Share is the value the dialog's first row gets.
      /// GetService returns this object for IWindowsFormsEditorService only, and the other members
      /// return null or do nothing.
      /// </summary>
      public object Facade;
      public string Share;
      public IContainer Container { get { return null; } }
      public object Instance { get { return Facade; } }
      public PropertyDescriptor PropertyDescriptor { get { return null; } }
      public bool OnComponentChanging() { return true; }
      public void OnComponentChanged() { }
      public object GetService(Type type) { return type == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null; }
      public void CloseDropDown() { }
      public void DropDownControl(Control control) { }
      /// <summary>
      /// Shown is hooked before the modal dialog runs. The handler writes Share into the Memory
      /// column of the first row of m_Table and clicks OK, which closes the dialog and lets
      /// ShowDialog return.
      /// </summary>
      public DialogResult ShowDialog(Form dialog)
      {
        dialog.Shown += delegate
        {
          System.Data.DataTable table = (System.Data.DataTable)ProgramFixture.Field(dialog, "m_Table");
          table.Rows[0]["Memory"] = Share;
          ((Button)ProgramFixture.Field(dialog, "m_ButtonOK")).PerformClick();
        };
        return dialog.ShowDialog();
      }
    }

    [Fact]
    public void BufferedReportMemoryIsSetByModeAndByTheDialog()
    {
      m_Fixture.Invoke(delegate
      {
        // Only a SIPROTEC 4 device shows the memory row: the sample's Q01 is made one for the test.
        SclIED ied = (SclIED)ConnectedAP("Q01").RefAccessPoint.Parent;
        // The finally block creates this private again with the content "true", after removing the
        // memory privates and the automatic-allocation private the test added.
        SclPrivate sip5 = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IsSiprotec5IED");
        Assert.Equal(SclErrorNet.Success, ied.DeleteChild(sip5));
        try
        {
          string dynamic = MessageTable.GetText("MemoryMode.StaticDynamic");
          // Without memory privates the mode can't be set: the program says so.
          Select(ConnectedAP("Q01"));
          // Without memory privates the change is refused, and ChangeValueErr is reported.
          Set("B_SIPROTECBufReportMemUsage", dynamic);
          Assert.Contains(MessageTable.GetText("Network.ChangeValueErr"), Reported());
          // The memory shares of its buffered report control block, as an import gives them.
          ArrayList shares = new ArrayList();
          SclReportControl brcb = ied.AccessPoints[0].Server.LDevices[0].LN0.ReportControls[0];
          // One share of 50 is given, keyed by the path of the first report control of LN0 in the
          // first logical device of the first access point.
          shares.Add(new DictionaryEntry(TextHelper.GetBufferedReportPath(brcb), 50));
          ChangeBufferedReportMemoryAllocation allocate = new ChangeBufferedReportMemoryAllocation();
          Assert.True(allocate.Initialize(shares, ied));
          Assert.True(CommandManager.Instance.Execute(allocate));
          Select(ConnectedAP("Q01"));
          // The mode read here is compared again after undo.
          string mode = Get("B_SIPROTECBufReportMemUsage");
          Set("B_SIPROTECBufReportMemUsage", dynamic);
          UndoRedo(1, delegate { Assert.Equal(mode, Get("B_SIPROTECBufReportMemUsage")); },
            delegate { Assert.Equal(dynamic, Get("B_SIPROTECBufReportMemUsage")); });

          EditorService service = new EditorService();
          service.Facade = Facade;
          service.Share = "37";
          // The editor gets the service as both context and provider, and the dialog sets the
          // first share to 37.
          new DialogTextEditor().EditValue(service, service, Get("B_SIPROTECBufReportMemUsage"));
          // The first memory private is parsed into two parts, the second of which is the share.
          string[] first = PrivateTools.Parse((SclPrivate)MemoryModeTools.GetMemoryPrivates(ied)[0], 2);
          Assert.Equal("37", first[1]);
          // One undo takes back the dialog's change and leaves the dynamic mode; nothing is
          // checked after redo.
          UndoRedo(1, delegate { Assert.Equal(dynamic, Get("B_SIPROTECBufReportMemUsage")); }, delegate { });
          // The saved IED must hold the content composed from the first part and 37.
          Assert.Contains(PrivateTools.ComposeContent(first[0], "37"), Node(Save(), "//s:IED[@name='Q01']").InnerXml);
        }
        finally
        {
          // Cleanup runs in order: the memory privates first, then the allocation private, then
          // the removed private is created again.
          foreach (SclPrivate memory in MemoryModeTools.GetMemoryPrivates(ied))
            ied.DeleteChild(memory);
          ied.DeleteChild(PrivateTools.GetPrivateByType(ied.Privates, "Siemens-EnableAutomaticMemoryAllocation"));
          SclPrivate restored = (SclPrivate)ied.CreateSclContainer(SclClassIdNet.Private, 0);
          restored.type = "Siemens-IsSiprotec5IED";
          restored.set_Value(SclNameIdNet.sclNIDPrivateContent, "true");
        }
      });
    }
  }
}
