/*
 * Checks that the running program, shared through the "Program" collection fixture, has opened the
 * sample station and shows its network view. Inside m_Program.Invoke the test fetches the frame's
 * m_Netzwerk form and its m_TLV tree by field name, and Collect walks that tree recursively,
 * sorting node tags into subnetwork names and IED names. The assertions then check the file
 * manager's root, the SCD file in the fixture's folder, the form's visibility and the sample IEDs
 * Q01, Q02 and Q03.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Tests.Program;
using Xunit;

namespace Tests.Conf
{
  /// <summary>
  /// xUnit gives every class in the "Program" collection the same ProgramFixture instance and runs
  /// them one after another, so the program's state carries over between these tests.
  /// </summary>
  [Collection("Program")]
  public class MainFrameTests
  {
    readonly ProgramFixture m_Program;

    public MainFrameTests(ProgramFixture program)
    {
      m_Program = program;
    }

    /// <summary>
    /// Walks the tree depth first, expanding each node before its Nodes are visited. A node whose
    /// tag matches none of the three types still has its children walked.
    /// </summary>
    static void Collect(TreeListViewNodeCollection nodes, List<string> subnetworks, List<string> names)
    {
      foreach (TreeListViewNode node in nodes.ToArray())
      {
        node.Expand();
        // The type tests run in this order. Connected-AP and access-point tags both add an IED
        // name, so one IED can appear more than once in names. For an access point the name comes
        // from its Parent cast to SclIED, and a parent of another type would throw
        // InvalidCastException.
        if (node.Tag is SclSubNetwork)
          subnetworks.Add(((SclSubNetwork)node.Tag).name);
        else if (node.Tag is SclConnectedAP)
          names.Add(((SclConnectedAP)node.Tag).iedName);
        else if (node.Tag is SclAccessPoint)
          names.Add(((SclIED)((SclAccessPoint)node.Tag).Parent).name);
        Collect(node.Nodes, subnetworks, names);
      }
    }

    [Fact]
    public void StartOpensTheSampleStationInTheNetworkView()
    {
      List<string> subnetworks = new List<string>(), names = new List<string>();
      // The tree is read and the visibility captured inside Invoke: the delegate's bool comes back
      // as Invoke's result, while the two lists are filled as a side effect.
      bool networkVisible = m_Program.Invoke(delegate
      {
        Form network = (Form)ProgramFixture.Field(m_Program.Frame, "m_Netzwerk");
        Collect(((TreeListView)ProgramFixture.Field(network, "m_TLV")).Nodes, subnetworks, names);
        return network.Visible;
      });
      // The first start creates the station description from the devices' ICD files.
      Assert.NotNull(SclFileManager.Instance.ScdRoot);
      // The SCD is expected beside the fixture's other station files, under the fixed name
      // SampleStation.scd.
      Assert.True(File.Exists(Path.Combine(m_Program.Folder, "SampleStation.scd")));
      Assert.True(networkVisible);
      Assert.NotEmpty(subnetworks);
      Assert.Contains("Q01", names);
      Assert.Contains("Q02", names);
      Assert.Contains("Q03", names);
    }
  }
}
