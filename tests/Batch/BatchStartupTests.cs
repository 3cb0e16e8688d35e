/*
 * Each batch startup strategy runs through the shared SclFileManager singleton against a
 * SampleStation, and each test asserts on three things: the returned bool, the strategy's
 * ErrorFlags and the XML the run leaves on disk. MessageBox and SclFileManager.Instance are
 * static, shared state. The xunit "Logic" collection therefore runs these tests one after another
 * with the other tests of that collection. Most tests first call OpenAgain, because with a station
 * opened only once, exports and imports are refused (see the refusal test). Results are read back
 * with XPath in the SCL namespace through Select.
 */
using System;
using System.IO;
using System.Xml;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Tests.Logic;
using Xunit;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Tests.Batch
{
  /// <summary>
  /// The logic library's batch startups, called the way a host calls them: message boxes go to
  /// the reporter page instead of dialogs, one strategy at a time through
  /// SclFileManager.Instance.Startup, the result read from the files written.
  /// </summary>
  [Collection("Logic")]
  public class BatchStartupTests : IDisposable
  {
    public BatchStartupTests()
    {
      MessageBox.Dialog = false;
      MessageBox.Report = true;
    }

    /// <summary>
    /// xunit builds a new instance per test and calls Dispose after each one, so the static
    /// MessageBox switches are restored even when a test fails.
    /// </summary>
    public void Dispose()
    {
      MessageBox.Report = false;
      MessageBox.Dialog = true;
    }

    /// <summary>
    /// Only the success flag comes back; the cause of a failure is read afterwards from the startup
    /// object's ErrorFlags.
    /// </summary>
    static bool Run(StartupStrategy startup)
    {
      return SclFileManager.Instance.Startup(startup);
    }

    // The station as the host finds it after the configurator's first start: SCD created and the
    // project unchanged since (.kpf equal to its .kpb backup).
    static void OpenAgain(SampleStation station)
    {
      Assert.True(station.Open());
      // The first Open's command state is stopped and cleared before the manager is closed, and
      // the second Open must succeed on its own.
      CommandManager.Instance.StopSerializing();
      CommandManager.Instance.ClearCurrentStacks();
      SclFileManager.Instance.Close();
      Assert.True(station.Open());
    }

    static XmlDocument Read(string path)
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(path);
      return doc;
    }

    static XmlNodeList Select(XmlNode node, string xpath)
    {
      // A namespace manager has to be built on the document's NameTable; an XmlDocument itself has
      // a null OwnerDocument, hence the fallback to the node.
      XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
      XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
      // XPath 1.0 cannot match elements in a default namespace without a prefix, so "s" is bound
      // to the SCL namespace and used in every query.
      ns.AddNamespace("s", "http://www.iec.ch/61850/2003/SCL");
      return node.SelectNodes(xpath, ns);
    }

    static string IpOf(XmlDocument scl, string ied)
    {
      // An empty match gives null from the XmlNodeList indexer, and reading InnerText then throws,
      // which fails the test.
      return Select(scl, "//s:ConnectedAP[@iedName='" + ied + "']/s:Address/s:P[@type='IP']")[0].InnerText;
    }

    static ExportICDStartup ExportIcd(string source, string target)
    {
      ExportICDStartup startup = new ExportICDStartup();
      startup.SourcePathICD = source;
      startup.ExportPathICD = target;
      return startup;
    }

    static CIDExportStartup ExportCid(string ied, string target)
    {
      CIDExportStartup startup = new CIDExportStartup();
      startup.CidIedName = ied;
      startup.CidPath = target;
      return startup;
    }

    static ExportStartup ExportScd(string target)
    {
      ExportStartup startup = new ExportStartup();
      startup.ExportSCD = target;
      return startup;
    }

    static ImportStartup ImportScd(string source, bool noCheck)
    {
      ImportStartup startup = new ImportStartup();
      startup.ImportSCD = source;
      startup.NoCheck = noCheck;
      return startup;
    }

    [Fact]
    public void NewStartupCreatesTheProjectAndItsStation()
    {
      // The Guid in "N" format (32 hex digits, no dashes) gives each run its own folder, so runs
      // do not collide on leftover files.
      string folder = Path.Combine(Path.GetTempPath(), "newstation" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      int raised = 0;
      EventHandler count = delegate { raised++; };
      SclFileManager.Instance.ScdRootChanged += count;
      // As in a fresh host process (a failed UpdateStartup leaves the event suppressed).
      SclFileManager.Instance.SupressScdRootChanged = false;
      try
      {
        NewStartup startup = new NewStartup();
        startup.ProjectFilePath = Path.Combine(folder, "New.kpf");
        Assert.True(Run(startup));
        // Creating the project raises ScdRootChanged exactly once.
        Assert.Equal(1, raised);
        string scd = Path.Combine(folder, "New.scd");
        XmlDocument kpf = Read(startup.ProjectFilePath);
        // The SCD is named after the project file (New.kpf gives New.scd) and is stored as the
        // full path beside it.
        Assert.Equal(scd, kpf.SelectSingleNode("//IEC61850Station/Path").InnerText);
        Assert.Equal("SCL", Read(scd).DocumentElement.LocalName);
        SclSCL root = SclFileManager.Instance.ScdRoot;
        Assert.NotNull(root.Header);
        // The nested Single calls require exactly one substation, exactly one voltage level in it
        // and exactly one bay in that.
        Assert.Single(Assert.Single(Assert.Single(root.Substations).VoltageLevels).Bays);
        Assert.NotNull(root.Communication);
      }
      finally
      {
        // The cleanup runs even after a failed assert, so the handler, the command stacks and the
        // open SCD do not carry over into the next test on the singleton.
        SclFileManager.Instance.ScdRootChanged -= count;
        CommandManager.Instance.ClearCurrentStacks();
        SclFileManager.Instance.Close();
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void ExportIcdWritesTheDeviceDescription()
    {
      using (SampleStation station = new SampleStation())
      {
        ExportICDStartup startup = ExportIcd(Path.Combine(station.Folder, "Q01.icd"), Path.Combine(station.Folder, "export.icd"));
        Assert.True(Run(startup));
        // ErrorFlags is checked beside the bool: success must also leave the flags at Success.
        Assert.Equal(StartupError.Success, startup.ErrorFlags);
        XmlDocument icd = Read(startup.ExportPathICD);
        // The header id keeps the source name Q01, while the exported IED is named TEMPLATE and
        // keeps its description and IP address.
        Assert.Equal("Q01", Select(icd, "/s:SCL/s:Header/@id")[0].Value);
        Assert.Equal("Bay unit", Select(icd, "/s:SCL/s:IED[@name='TEMPLATE']/@desc")[0].Value);
        Assert.Equal("192.168.1.11", IpOf(icd, "TEMPLATE"));
      }
    }

    [Fact]
    public void ExportIcdOfAChineseSiprotec4DeviceSwapsInTheAlternativeTexts()
    {
      using (SampleStation station = new SampleStation())
      {
        string source = Path.Combine(station.Folder, "Q01.icd");
        // The SIPROTEC 5 marker is replaced by a zh-CN language private and an alternative
        // description, so the source no longer carries that marker.
        File.WriteAllText(source, File.ReadAllText(source).Replace(
          "<Private type=\"Siemens-IsSiprotec5IED\">true</Private>",
          "<Private type=\"Siemens-ICD-Language\">zh-CN</Private><Private type=\"Siemens-AlternativeDesc\">Bay unit EN</Private>"));
        ExportICDStartup startup = ExportIcd(source, Path.Combine(station.Folder, "export.icd"));
        Assert.True(Run(startup));
        XmlDocument icd = Read(startup.ExportPathICD);
        // The description and Siemens-AlternativeDesc trade values, the old language is recorded
        // under Siemens-IEDAlternativeDescExport, and the ICD language becomes en-US.
        Assert.Equal("Bay unit EN", Select(icd, "/s:SCL/s:IED/@desc")[0].Value);
        Assert.Equal("Bay unit", Select(icd, "/s:SCL/s:IED/s:Private[@type='Siemens-AlternativeDesc']")[0].InnerText);
        Assert.Equal("zh-CN", Select(icd, "/s:SCL/s:IED/s:Private[@type='Siemens-IEDAlternativeDescExport']")[0].InnerText);
        Assert.Equal("en-US", Select(icd, "/s:SCL/s:IED/s:Private[@type='Siemens-ICD-Language']")[0].InnerText);
      }
    }

    [Fact]
    public void ExportIcdOfAMissingFileFailsWithoutWriting()
    {
      using (SampleStation station = new SampleStation())
      {
        ExportICDStartup startup = ExportIcd(Path.Combine(station.Folder, "Q09.icd"), Path.Combine(station.Folder, "export.icd"));
        Assert.False(Run(startup));
        // Failure sets UnknownError alone and leaves no export file behind.
        Assert.Equal(StartupError.UnknownError, startup.ErrorFlags);
        Assert.False(File.Exists(startup.ExportPathICD));
      }
    }

    [Fact]
    public void CidExportWritesTheDeviceWithItsStationAddress()
    {
      using (SampleStation station = new SampleStation())
      {
        // A single Open would make this export fail with StationNotUpToDate, as the refusal test
        // shows.
        OpenAgain(station);
        CIDExportStartup startup = ExportCid("Q02", Path.Combine(station.Folder, "Q02.cid"));
        Assert.True(Run(startup));
        XmlDocument cid = Read(startup.CidPath);
        // Q02 alone: it receives no data of another device.
        Assert.Equal("Q02", Select(cid, "/s:SCL/s:IED[s:Private/@type='Siemens-CID-MainIED']/@name")[0].Value);
        Assert.Equal(1, Select(cid, "/s:SCL/s:IED").Count);
        // The expected address is read from the station SCD's Communication section, so the CID
        // must carry the station's value and not the ICD's.
        Assert.Equal(IpOf(Read(station.Scd), "Q02"), IpOf(cid, "Q02"));
        // Exactly one DataTypeTemplates section is written for the single device.
        Assert.Single(Select(cid, "/s:SCL/s:DataTypeTemplates"));
      }
    }

    [Fact]
    public void CidExportOfAnUnknownDeviceFailsWithoutWriting()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        CIDExportStartup startup = ExportCid("Q09", Path.Combine(station.Folder, "Q09.cid"));
        Assert.False(Run(startup));
        Assert.Equal(StartupError.UnknownError, startup.ErrorFlags);
        Assert.False(File.Exists(startup.CidPath));
      }
    }

    [Fact]
    public void ExportAndImportAreRefusedWhileTheProjectHasDeviceChangesNotMerged()
    {
      using (SampleStation station = new SampleStation())
      {
        // Right after the first start the project's devices all count as new.
        Assert.True(station.Open());
        CIDExportStartup cid = ExportCid("Q01", Path.Combine(station.Folder, "Q01.cid"));
        ExportStartup scd = ExportScd(Path.Combine(station.Folder, "export.scd"));
        ImportStartup import = ImportScd(station.Scd, false);
        Assert.False(Run(cid));
        Assert.False(Run(scd));
        Assert.False(Run(import));
        Assert.Equal(StartupError.StationNotUpToDate, cid.ErrorFlags);
        Assert.Equal(StartupError.StationNotUpToDate, scd.ErrorFlags);
        // The flags combine bitwise: the import reports UnknownError along with
        // StationNotUpToDate, while both exports report StationNotUpToDate alone.
        Assert.Equal(StartupError.StationNotUpToDate | StartupError.UnknownError, import.ErrorFlags);
        // Neither refused export creates its target file.
        Assert.False(File.Exists(cid.CidPath));
        Assert.False(File.Exists(scd.ExportSCD));
      }
    }

    [Fact]
    public void ExportWritesACopyOfTheStationScd()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        ExportStartup startup = ExportScd(Path.Combine(station.Folder, "export.scd"));
        Assert.True(Run(startup));
        // The export is compared as text with the station SCD, so it must be an unchanged copy; it
        // holds all 4 IEDs.
        Assert.Equal(File.ReadAllText(station.Scd), File.ReadAllText(startup.ExportSCD));
        Assert.Equal(4, Select(Read(startup.ExportSCD), "/s:SCL/s:IED").Count);
      }
    }

    [Fact]
    public void ExportInTheAlternativeLanguageSwapsTheTextsOnlyInTheCopy()
    {
      using (SampleStation station = new SampleStation())
      {
        string icd = Path.Combine(station.Folder, "Q01.icd");
        // The same marker swap as in the ICD test, here with ru-RU. It is made before OpenAgain so
        // the changed ICD is in place when the station opens.
        File.WriteAllText(icd, File.ReadAllText(icd).Replace(
          "<Private type=\"Siemens-IsSiprotec5IED\">true</Private>",
          "<Private type=\"Siemens-ICD-Language\">ru-RU</Private><Private type=\"Siemens-AlternativeDesc\">Bay unit EN</Private>"));
        OpenAgain(station);
        ExportStartup startup = ExportScd(Path.Combine(station.Folder, "export.scd"));
        startup.ExportAlternativeLanguage = true;
        Assert.True(Run(startup));
        const string q01 = "/s:SCL/s:IED[@name='Q01']";
        XmlDocument export = Read(startup.ExportSCD);
        Assert.Equal("Bay unit EN", Select(export, q01 + "/@desc")[0].Value);
        Assert.Equal("ru-RU", Select(export, q01 + "/s:Private[@type='Siemens-IEDAlternativeDescExport']")[0].InnerText);
        // The station SCD keeps the original description; only the exported copy is swapped.
        Assert.NotEqual("Bay unit EN", Select(Read(station.Scd), q01 + "/@desc")[0].Value);
      }
    }

    [Fact]
    public void ImportReplacesTheStationScdAndMarksTheDevicesForUpdate()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        string import = Path.Combine(station.Folder, "import.scd");
        // An export of the station serves as the import source, so it matches the project, and
        // then only Q03's IP address is changed.
        Assert.True(Run(ExportScd(import)));
        XmlDocument doc = Read(import);
        Select(doc, "//s:ConnectedAP[@iedName='Q03']/s:Address/s:P[@type='IP']")[0].InnerText = "10.0.0.33";
        doc.Save(import);

        ImportStartup startup = ImportScd(import, false);
        Assert.True(Run(startup));
        Assert.Equal(StartupError.Success, startup.ErrorFlags);
        Assert.Equal("10.0.0.33", IpOf(Read(station.Scd), "Q03"));
        // After the import, every one of the 4 devices is flagged NeedUpdate true, not only Q03
        // whose address changed.
        XmlNodeList flags = Read(station.Kpf).SelectNodes("//IED/NeedUpdate");
        Assert.Equal(4, flags.Count);
        foreach (XmlNode flag in flags)
          Assert.Equal("true", flag.InnerText);
      }
    }

    [Fact]
    public void ImportOfAnScdWithOtherDevicesIsRefusedUnlessUnchecked()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        string import = Path.Combine(station.Folder, "import.scd");
        Assert.True(Run(ExportScd(import)));
        string before = File.ReadAllText(station.Scd);

        // A project device missing from the file.
        XmlDocument doc = Read(import);
        XmlNode q03 = Select(doc, "/s:SCL/s:IED[@name='Q03']")[0];
        // Renaming Q03 to Q09 leaves a project device missing from the file, and that case reports
        // only UnknownError.
        q03.Attributes["name"].Value = "Q09";
        doc.Save(import);
        ImportStartup missing = ImportScd(import, false);
        Assert.False(Run(missing));
        Assert.Equal(StartupError.UnknownError, missing.ErrorFlags);

        // A device (not SIPROTEC) the project does not know.
        q03.Attributes["name"].Value = "Q03";
        XmlNode extra = q03.ParentNode.InsertAfter(q03.CloneNode(true), q03);
        extra.Attributes["name"].Value = "Q09";
        doc.Save(import);
        ImportStartup unknown = ImportScd(import, false);
        Assert.False(Run(unknown));
        Assert.Equal(StartupError.Unknown3rdPartyDevices, unknown.ErrorFlags);
        // The refused import leaves the station SCD text exactly as it was before.
        Assert.Equal(before, File.ReadAllText(station.Scd));

        // With NoCheck set, the same file is accepted and the station SCD then holds 5 IEDs: the 4
        // known ones plus Q09.
        Assert.True(Run(ImportScd(import, true)));
        Assert.Equal(5, Select(Read(station.Scd), "/s:SCL/s:IED").Count);
      }
    }

    [Fact]
    public void ImportOfAnScdWithAnUnknownSiprotec4DeviceOnlyIsRefusedAsSuch()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        string import = Path.Combine(station.Folder, "import.scd");
        Assert.True(Run(ExportScd(import)));
        XmlDocument doc = Read(import);
        XmlNode q03 = Select(doc, "/s:SCL/s:IED[@name='Q03']")[0];
        XmlNode extra = q03.ParentNode.InsertAfter(q03.CloneNode(true), q03);
        extra.Attributes["name"].Value = "Q09";
        // With the manufacturer set to SIEMENS, the extra device is reported as an unknown
        // SIPROTEC device and not as a third-party one.
        extra.Attributes["manufacturer"].Value = "SIEMENS";
        doc.Save(import);

        ImportStartup unknown = ImportScd(import, false);
        Assert.False(Run(unknown));
        Assert.Equal(StartupError.UnknownSIPROTECDevices, unknown.ErrorFlags);
      }
    }

    [Fact]
    public void ImportOfAMissingFileFails()
    {
      using (SampleStation station = new SampleStation())
      {
        OpenAgain(station);
        string before = File.ReadAllText(station.Scd);
        ImportStartup startup = ImportScd(Path.Combine(station.Folder, "none.scd"), false);
        Assert.False(Run(startup));
        Assert.Equal(StartupError.UnknownError, startup.ErrorFlags);
        // A missing source file fails with UnknownError and leaves the station SCD untouched.
        Assert.Equal(before, File.ReadAllText(station.Scd));
      }
    }
  }
}
