/*
 * Runs station logic directly, without the UI, on project files (.kpf) and their backups
 * (.kpf.kpb). A typical test opens a SampleStation, saves and closes it as on exit, edits its
 * files, then opens it again and inspects ProjectFileManager's lists of new, deleted, renamed and
 * updated devices, the SCD's IEDs and the reporter page. Helpers build minimal project XML, edit
 * the project file by regex and return IED names sorted, so assertions do not depend on order.
 * Message-box answers are preset through MessageMemory so that reopening does not wait for a user.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Tests.Logic;
using Xunit;

namespace Tests.Life
{
  /// <summary>Re-opening a station whose project file changed, the station check on closing, the crash recovery at the next start.</summary>
  [Collection("Logic")]
  public class StationLifeTests
  {
    /// <summary>
    /// Builds one IED element with an empty namespace; when reimport is null the NeedReimport
    /// element is left out, as for device E below.
    /// </summary>
    static string Ied(string name, string id, string reimport)
    {
      return "<IED xmlns=\"\"><Name>" + name + "</Name><IedId>" + id + "</IedId><Path>" + name + ".icd</Path>" +
        (reimport == null ? "" : "<NeedReimport>" + reimport + "</NeedReimport>") + "</IED>";
    }

    /// <summary>
    /// Every project written here names station S with S.scd; only its IED elements differ.
    /// </summary>
    static void WriteProject(string path, params string[] ieds)
    {
      File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><SyskonProject xmlns=\"Siemens.Fenbelia.Syskon\">" +
        "<IEC61850Station xmlns=\"\"><Name>S</Name><Path>S.scd</Path></IEC61850Station>" + string.Join("", ieds) + "</SyskonProject>");
    }

    /// <summary>
    /// Copies any non-generic collection into a sorted array; an element that is not a string makes
    /// the foreach throw InvalidCastException.
    /// </summary>
    static string[] Names(IEnumerable names)
    {
      List<string> l = new List<string>();
      foreach (string n in names)
        l.Add(n);
      l.Sort();
      return l.ToArray();
    }

    // Closes the station as the program does on exit: saved, then the file manager closed.
    static void SaveAndClose(SampleStation station)
    {
      Assert.True(new ThreadedSclSaver().Execute(station.Scd, null, true));
      // Journal writing is stopped before the file manager closes, as on a normal exit.
      CommandManager.Instance.StopSerializing();
      SclFileManager.Instance.Close();
    }

    static void EditProject(SampleStation station, string pattern, string replacement)
    {
      string text = File.ReadAllText(station.Kpf);
      // Asserting the match first makes a stale pattern fail the test instead of leaving the file
      // unchanged; Singleline lets "." cross line breaks.
      Assert.Matches(new Regex(pattern, RegexOptions.Singleline), text);
      File.WriteAllText(station.Kpf, Regex.Replace(text, pattern, replacement, RegexOptions.Singleline));
    }

    static string[] ScdIeds()
    {
      List<string> l = new List<string>();
      // Reads the SCD that is currently loaded, so it only reflects the station opened last.
      foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
        l.Add(ied.name);
      l.Sort();
      return l.ToArray();
    }

    [Fact]
    public void ProjectFileAgainstItsBackupGivesNewDeletedRenamedAndUpdatedIeds()
    {
      // A fresh folder per run keeps old .kpb backups from affecting the analysis.
      string dir = Path.Combine(Path.GetTempPath(), "kpf" + System.Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      try
      {
        string kpf = Path.Combine(dir, "S.kpf");
        WriteProject(kpf + ".kpb", Ied("A", "1", "false"), Ied("B", "2", "false"), Ied("C", "3", "false"), Ied("D", "4", "false"));
        WriteProject(kpf, Ied("A", "1", "false"), Ied("B2", "2", "false"), Ied("D", "4", "true"), Ied("E", "5", null));
        Assert.True(ProjectFileManager.Instance.AnalyzeProjectFile(kpf));
        Assert.Equal(new[] { "E" }, Names(ProjectFileManager.Instance.NewIedNames));
        Assert.Equal(new[] { "C" }, Names(ProjectFileManager.Instance.DeletedIedNames));
        Assert.Equal(new[] { "B2" }, Names(ProjectFileManager.Instance.RenamedIedNames));
        Assert.Equal("B", ProjectFileManager.Instance.GetOldNameOfRenamedIed("B2"));
        Assert.Equal(new[] { "D" }, Names(ProjectFileManager.Instance.UpdatedIedNames));
        // With a backup present, new devices are not connected automatically.
        Assert.False(ProjectFileManager.Instance.ConnectNewIEDs);

        // Two devices renamed to one name: the project is refused.
        WriteProject(kpf, Ied("A", "1", "false"), Ied("X", "2", "false"), Ied("X", "3", "false"), Ied("D", "4", "false"));
        Assert.False(ProjectFileManager.Instance.AnalyzeProjectFile(kpf));
        Assert.False(ProjectFileManager.Instance.IsValid);

        // Without a backup every device is new and gets connected.
        File.Delete(kpf + ".kpb");
        Assert.True(ProjectFileManager.Instance.AnalyzeProjectFile(kpf));
        Assert.Equal(4, ProjectFileManager.Instance.NewIedNames.Count);
        Assert.True(ProjectFileManager.Instance.NewScdFile);
        Assert.True(ProjectFileManager.Instance.ConnectNewIEDs);
      }
      finally
      {
        // Runs even when an assertion fails, closing the file manager and removing the temporary
        // folder.
        SclFileManager.Instance.Close();
        Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void ReopeningAChangedProjectMergesItIntoTheScd()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SaveAndClose(station);
        // Q04 added, Q02 renamed to Q12, Q03 deleted, Q01 marked for re-import.
        EditProject(station, "<GracefullyShutdown", "<IED xmlns=\"\"><Name>Q04</Name><IedId>1004</IedId><ObjectType>SIPROTECDevice</ObjectType><Path>" +
          Path.Combine(station.Folder, "Q02.icd") + "</Path></IED><GracefullyShutdown");
        EditProject(station, "<Name>Q02</Name>", "<Name>Q12</Name>");
        // The lazy ".*?" stops at the first closing IED tag after Q03, so only that device's
        // element is removed.
        EditProject(station, "<IED[^>]*>\\s*<Name>Q03</Name>.*?</IED>", "");
        // "$1" keeps everything from Q01's name up to its first NeedReimport tag, so only that
        // flag is set to true.
        EditProject(station, "(<Name>Q01</Name>.*?<NeedReimport>)false", "$1true");

        Assert.True(station.Open());
        Assert.Equal(new[] { "Q01" }, Names(ProjectFileManager.Instance.UpdatedIedNames));
        Assert.Equal(new[] { "Q03" }, Names(ProjectFileManager.Instance.DeletedIedNames));
        Assert.Equal(new[] { "Q01", "Q04", "Q05", "Q12" }, ScdIeds());
        List<string> connected = new List<string>();
        foreach (SclConnectedAP ap in SubnetworkTools.GetAllSubnetworks()[0].ConnectedAPs)
          connected.Add(ap.iedName);
        Assert.Equal(new[] { "Q01", "Q12", "Q05" }, connected.ToArray());
      }
    }

    [Fact]
    public void ReimportReportsARemovedSourceOfAOneAccessPointDeviceWithoutItsAccessPoint()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SaveAndClose(station);
        // The re-imported Q01 no longer has XCBR1 Pos, which its GOOSE and report data sets use.
        string icd = Path.Combine(station.Folder, "Q01.icd");
        // Removes the Pos data object from the XCBR_1 node type in Q01's ICD before it is
        // re-imported.
        File.WriteAllText(icd, Regex.Replace(File.ReadAllText(icd), "(id=\"XCBR_1\".*?)<DO name=\"Pos\"[^>]*/>", "$1", RegexOptions.Singleline));
        EditProject(station, "(<Name>Q01</Name>.*?<NeedReimport>)false", "$1true");

        Assert.True(station.Open());
        // The reporter page's first control is its tree, and the update report is expected as its
        // last top-level node.
        TreeView tree = (TreeView)SharedReporterPage.Instance.Controls[0];
        TreeNode section = tree.Nodes[tree.Nodes.Count - 1];
        Assert.Equal(MessageTable.GetText("UpdateReporterController.Title"), section.Text);
        List<string> sources = new List<string>();
        foreach (TreeNode line in section.Nodes)
          if (line.Text.Contains(" - Q01/"))
            sources.Add(Regex.Replace(line.Text.Trim(), "  \\(.*", ""));
        // Q01 has one access point (S1): the path is IED/LD/LN/DO.
        Assert.Equal(new[] { "- Q01/CTRL/XCBR1/Pos", "- Q01/CTRL/XCBR1/Pos" }, sources.ToArray());
      }
    }

    [Fact]
    public void StationCheckOnClosingRefusesAnAddressUsedTwice()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        // The sample station must first pass the multicast check and the station check, so the
        // later failure comes from the address change alone.
        MulticastCheck multicast = new MulticastCheck();
        Assert.True(multicast.Initialize());
        Assert.True(multicast.Check());
        Assert.True(new SclExpert().Execute(null));

        // If Q02 is not connected to the first subnetwork, q02 stays null and the next call
        // throws.
        SclConnectedAP q02 = null;
        foreach (SclConnectedAP ap in SubnetworkTools.GetAllSubnetworks()[0].ConnectedAPs)
          if (ap.iedName == "Q02")
            q02 = ap;
        ChangeConnectedAPAddress change = new ChangeConnectedAPAddress();
        Assert.True(change.Initialize(q02.Address, "172.16.0.1", "IP"));
        // The change goes through the command manager like a user edit, and then the station check
        // on closing is expected to fail.
        Assert.True(CommandManager.Instance.Execute(change));
        Assert.False(new SclExpert().Execute(null));
      }
    }

    [Fact]
    public void JournalOfAnUnsavedSessionIsReplayedOnlyWhenTheUserAgrees()
    {
      // Kept so the preset answers below do not leak into other tests.
      object memory = MessageMemory.Instance.GetMementoObject();
      try
      {
        foreach (DialogResult answer in new[] { DialogResult.Yes, DialogResult.No })
          using (SampleStation station = new SampleStation())
          {
            Assert.True(station.Open());
            AddSubNetwork add = new AddSubNetwork();
            Assert.True(add.Initialize());
            Assert.True(CommandManager.Instance.Execute(add));
            // The session ends without saving: its journal stays next to the SCD.
            CommandManager.Instance.StopSerializing();
            SclFileManager.Instance.Close();
            // Closing without saving leaves a non-empty journal next to the SCD, which the next
            // open finds.
            Assert.True(new FileInfo(station.Scd + ".kpc").Length > 0);

            Hashtable answers = new Hashtable();
            answers["UpdateStartup.NotGracefullyShutdown"] = new MessageVisibility("UpdateStartup.NotGracefullyShutdown", answer, false);
            // Presets the answer to the startup question about an unclean shutdown: Yes replays
            // the journal and brings back the added subnetwork (2), No leaves the saved station
            // (1).
            MessageMemory.Instance.SetMementoObject(answers);
            Assert.True(station.Open());
            Assert.Equal(answer == DialogResult.Yes ? 2 : 1, SubnetworkTools.GetAllSubnetworks().Length);
          }
      }
      finally
      {
        MessageMemory.Instance.SetMementoObject(memory);
      }
    }
  }
}
