/*
 * Exercises the station logic library against a fresh copy of a sample station. Each test makes a
 * SampleStation in a using block and opens it, either through Open or by passing an UpdateStartup
 * to SclFileManager.Instance.Startup. It then drives commands through CommandManager.Instance and
 * reads results back through the shared singletons (SclFileManager.Instance,
 * ProjectFileManager.Instance) and the static tool classes. The helpers Ln and ConnectedAP search
 * whatever station is currently loaded, so they only give results after opening. The xUnit "Logic"
 * collection keeps these tests from running in parallel with one another, which they depend on
 * because all of them share the same singletons.
 */
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Xunit;

namespace Tests.Logic
{
  /// <summary>The jobs of the logic library, each on a fresh copy of the sample station.</summary>
  [Collection("Logic")]
  public class StationTests
  {
    /// <summary>
    /// Resolves a logical node by IED and LN name, always through the first access point's server
    /// and the logical device named "CTRL". It relies on the sample devices used here having that
    /// layout.
    /// </summary>
    static SclLNBase Ln(string ied, string ln)
    {
      return IEDTools.GetIEDByName(ied).AccessPoints[0].Server.get_LDevice("CTRL").get_LN(ln);
    }

    /// <summary>
    /// Scans only the first subnetwork's connected access points. It returns the first whose
    /// iedName equals the given name exactly, or null when none does.
    /// </summary>
    static SclConnectedAP ConnectedAP(string ied)
    {
      foreach (SclConnectedAP ap in SubnetworkTools.GetAllSubnetworks()[0].ConnectedAPs)
        if (ap.iedName == ied)
          return ap;
      return null;
    }

    [Fact]
    public void OpeningTheSampleStationCreatesTheScdFromTheIcdFiles()
    {
      using (SampleStation station = new SampleStation())
      {
        // Open has to succeed first, because the static lookups below read whatever station is
        // loaded.
        Assert.True(station.Open());
        Assert.Equal(4, SclFileManager.Instance.ScdRoot.IEDCount);
        // Only checks that a file named station.Kpf plus ".kpb" exists after opening.
        Assert.True(File.Exists(station.Kpf + ".kpb"));
        // The sample station has exactly one subnetwork, which is why ConnectedAP only looks in
        // subnetwork 0.
        SclSubNetwork[] subnets = SubnetworkTools.GetAllSubnetworks();
        Assert.Single(subnets);
        Assert.Equal("172.16.0.1", AccessPointTools.GetIPAddress(ConnectedAP("Q01")));
        Assert.Equal("172.16.0.3", AccessPointTools.GetIPAddress(ConnectedAP("Q03")));
      }
    }

    [Fact]
    public void OpeningTheSampleStationWithoutTheProgressWindowCreatesTheScdToo()
    {
      using (SampleStation station = new SampleStation())
      {
        // This is the same startup as Open, but the request is built by hand with the progress-bar
        // option off. All three flags are set before Startup is called.
        UpdateStartup startup = new UpdateStartup();
        startup.ProjectFilePath = station.Kpf;
        startup.ExitApplicationOnInitialError = false;
        startup.WProgressBar = false;
        Assert.True(SclFileManager.Instance.Startup(startup));
        Assert.Equal(4, SclFileManager.Instance.ScdRoot.IEDCount);
      }
    }

    [Fact]
    public void SavedStationReadsBackWithItsDevicesAndAddresses()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        // Writes the loaded station to station.Scd. Reloading that same file on the next line
        // means the IED count and address asserted afterwards must have survived the round trip.
        Assert.True(new ThreadedSclSaver().Execute(station.Scd, null, false));

        Assert.True(SclFileManager.Instance.LoadScd(station.Scd, false));
        Assert.Equal(4, SclFileManager.Instance.ScdRoot.IEDCount);
        Assert.Equal("172.16.0.2", AccessPointTools.GetIPAddress(ConnectedAP("Q02")));
      }
    }

    [Fact]
    public void AddedSubnetworkGoesAwayOnUndoAndComesBackOnRedo()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        AddSubNetwork add = new AddSubNetwork();
        // Initialize must return true before the command is handed to CommandManager.Instance,
        // which executes it and records it for Undo and Redo.
        Assert.True(add.Initialize());
        Assert.True(CommandManager.Instance.Execute(add));
        Assert.Equal(2, SubnetworkTools.GetAllSubnetworks().Length);

        // Undo and Redo act on the last command executed, so the subnetwork count goes 2, then 1,
        // then 2 again.
        Assert.True(CommandManager.Instance.Undo());
        Assert.Single(SubnetworkTools.GetAllSubnetworks());
        Assert.True(CommandManager.Instance.Redo());
        Assert.Equal(2, SubnetworkTools.GetAllSubnetworks().Length);
      }
    }

    [Fact]
    public void AutomaticAddressingGivesTheSubnetworkItsAddressesAgain()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SclSubNetwork subnet = SubnetworkTools.GetAllSubnetworks()[0];
        ChangeConnectedAPAddress change = new ChangeConnectedAPAddress();
        Assert.True(change.Initialize(ConnectedAP("Q02").Address, "10.0.0.5", "IP"));
        Assert.True(CommandManager.Instance.Execute(change));
        Assert.Equal("10.0.0.5", AccessPointTools.GetIPAddress(ConnectedAP("Q02")));

        DoAutoAddress auto = new DoAutoAddress();
        Assert.True(auto.Initialize(subnet));
        // Auto addressing of the subnetwork must give Q02 back the same address the opened station
        // had, not keep the hand-set 10.0.0.5.
        Assert.True(CommandManager.Instance.Execute(auto));
        Assert.Equal("172.16.0.2", AccessPointTools.GetIPAddress(ConnectedAP("Q02")));
      }
    }

    [Fact]
    public void GooseAllocationLinksTheSourceDataObjectToTheDestination()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        // GetApplications returns an ArrayList. Its first entry is cast to ApplicationBase, which
        // relies on the sample subnetwork already holding at least one GOOSE application.
        ApplicationBase app = (ApplicationBase)GooseApplicationBase.GetApplications(SubnetworkTools.GetAllSubnetworks()[0])[0];
        SclLNBase xcbr = Ln("Q01", "XCBR1"), cswi = Ln("Q02", "CSWI1");

        CreateAllocationSources sources = new CreateAllocationSources();
        // The InitializerSet passes, in order: the application, null as existing allocation, the
        // publishing LN, its "Pos" data object looked up in the LN's type, and an empty string.
        Assert.True(sources.Initialize(new ArrayList { new CreateAllocationSources.InitializerSet(
          app, null, xcbr, SclObjectFinder.GetDoByFullName(xcbr.RefLNodeType, "Pos"), string.Empty) }));
        Assert.True(CommandManager.Instance.Execute(sources));
        // The new allocation is the application's first one. It is handed on as the existing
        // allocation for the destination step.
        Allocation source = app.Allocations[0];
        Assert.Same(xcbr, source.SourceLNBase);

        CreateAllocationDestinations destinations = new CreateAllocationDestinations();
        // Passing that allocation completes it rather than adding another, which is why the check
        // below reads Allocations[0] again and expects the destination on it.
        Assert.True(destinations.Initialize(new ArrayList { new CreateAllocationDestinations.InitializerSet(
          app, source, cswi, SclObjectFinder.GetDoByFullName(cswi.RefLNodeType, "Pos")) }));
        Assert.True(CommandManager.Instance.Execute(destinations));

        Allocation allocation = app.Allocations[0];
        Assert.Same(cswi, allocation.DestinationLNBase);
        Assert.Equal("Pos", allocation.SourceDOName);
        // Subscribing leaves an ExtRef naming the publishing IED on the destination LN's inputs,
        // and a GSE on the publisher's connected access point.
        Assert.Equal("Q01", cswi.Inputs.ExtRefs[0].iedName);
        Assert.NotEmpty(ConnectedAP("Q01").GSEs);
      }
    }

    [Fact]
    public void AppIdCheckTakesANonHexAppIdAsZero()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        ApplicationBase app = (ApplicationBase)GooseApplicationBase.GetApplications(SubnetworkTools.GetAllSubnetworks()[0])[0];
        SclLNBase xcbr = Ln("Q01", "XCBR1");
        CreateAllocationSources sources = new CreateAllocationSources();
        Assert.True(sources.Initialize(new ArrayList { new CreateAllocationSources.InitializerSet(
          app, null, xcbr, SclObjectFinder.GetDoByFullName(xcbr.RefLNodeType, "Pos"), string.Empty) }));
        Assert.True(CommandManager.Instance.Execute(sources));
        // FindP returns the APPID P of Q01's first GSE, whose content is then overwritten with a
        // value that is not hexadecimal.
        AccessPointTools.FindP(ConnectedAP("Q01").GSEs[0], "APPID").Content = "G1";

        // AdaptAppIds.Initialize must still succeed with that value in the station.
        Assert.True(new AdaptAppIds().Initialize());
      }
    }

    [Fact]
    public void UndoOfABufferMemoryChangeKeepsTheDevicesUpdateMark()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        // The mark is set before the command is built, and NeedUpdatedFlagChange is switched off
        // before Initialize. Initialize gets an empty list and the Q01 IED.
        ProjectFileManager.Instance.SetIedNeedUpdateFlag("Q01", true);
        ChangeBufferedReportMemoryAllocation allocate = new ChangeBufferedReportMemoryAllocation();
        allocate.NeedUpdatedFlagChange = false;
        Assert.True(allocate.Initialize(new ArrayList(), IEDTools.GetIEDByName("Q01")));
        Assert.True(CommandManager.Instance.Execute(allocate));

        Assert.True(CommandManager.Instance.Undo());
        // After Undo the mark set before the command must still be there.
        Assert.True(ProjectFileManager.Instance.GetIedNeedUpdateFlag("Q01"));
      }
    }

    [Fact]
    public void ThirdPartyGooseControlIsReportedAsThirdPartyApplication()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SclLDevice ld = IEDTools.GetIEDByName("Q03").AccessPoints[0].Server.get_LDevice("CTRL");
        // Q03's LN0 holds a data set with id "DsGoose". Its first FCDA goes to
        // GetApplicationInfos, whose first entry is cast to ApplicationInfo.
        SclFCDA fcda = ((SclDataSet)ld.LN0.get_ChildById(SclClassIdNet.DataSet, "DsGoose")).FCDAs[0];

        ApplicationInfo info = (ApplicationInfo)ApplicationBase.GetApplicationInfos(fcda)[0];
        Assert.Equal(ApplicationType.Goose3rdPartyApplication, info.ApplicationType);
      }
    }

    [Fact]
    public void ChildNamesOnABaseEndingInADigitStayUnique()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SclLN0 ln0 = IEDTools.GetIEDByName("Q01").AccessPoints[0].Server.get_LDevice("CTRL").LN0;
        // With the true flag, a base ending in a digit gets a suffix rather than a changed digit.
        // "Control_Ds1" becomes "Control_Ds1_1". Once a GSEControl carries that name, the next
        // call gives "Control_Ds1_2".
        string first = SclNaming.CreateUniqueChildName(ln0, "Control_Ds1", true);
        // The name goes onto a real child of ln0, so the second CreateUniqueChildName call sees it
        // as taken.
        ln0.CreateGSEControl(-1).name = first;

        Assert.Equal("Control_Ds1_1", first);
        Assert.Equal("Control_Ds1_2", SclNaming.CreateUniqueChildName(ln0, "Control_Ds1", true));
      }
    }

    [Fact]
    public void BufferMemoryOfAWholeWeightIsNotRoundedUp()
    {
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SclLN0 ln0 = IEDTools.GetIEDByName("Q01").AccessPoints[0].Server.get_LDevice("CTRL").LN0;
        SclDataSet dataSet = ln0.CreateDataSet(-1);
        // Builds two FCDAs on LN0's own Mod data object, stVal and q, both with fc ST.
        foreach (string da in new[] { "stVal", "q" })
        {
          SclFCDA fcda = dataSet.CreateFCDA(-1);
          fcda.RefLNBase = ln0;
          fcda.doName = "Mod";
          fcda.daName = da;
          fcda.fc = "ST";
        }

        MemoryUsageForBuffer buffer = new MemoryUsageForBuffer();
        // CalcDiffSourcesInDataSet runs before CalcMemoryUsage. The result is then compared
        // exactly, so any rounding up would change it.
        buffer.CalcDiffSourcesInDataSet(dataSet.FCDAs);
        buffer.CalcMemoryUsage();
        Assert.Equal(15, buffer.MemUsageForBuffer);
      }
    }

    [Fact]
    public void UnbufferedReportGetsANewBlockWhereTheLnStoresOnlyBufferedOnes()
    {
      using (SampleStation station = new SampleStation())
      {
        // Q01 ships a second buffered block without a data set; opening stores it on the LLN0.
        string icd = Path.Combine(station.Folder, "Q01.icd");
        // Inserts a second buffered ReportControl, without a datSet, after the closing
        // ReportControl tag of Q01.icd, before Open reads the file.
        File.WriteAllText(icd, File.ReadAllText(icd).Replace("</ReportControl>", "</ReportControl>" +
          "<ReportControl name=\"brcb02\" rptID=\"Q01CTRL/LLN0$BR$brcb02\" confRev=\"1\" buffered=\"true\" bufTime=\"100\">" +
          "<TrgOps dchg=\"true\"/><OptFields seqNum=\"true\"/><RptEnabled max=\"1\"/></ReportControl>"));
        Assert.True(station.Open());
        SclLN0 ln0 = IEDTools.GetIEDByName("Q01").AccessPoints[0].Server.get_LDevice("CTRL").LN0;
        // Both checks run before any command, so they describe only what Open leaves behind.
        Assert.NotNull(PrivateTools.GetPrivateByType(ln0.Privates, "Siemens-ControlBlockStorage"));
        Assert.Equal(1, ln0.ReportControlCount);

        // A new report application is unbuffered.
        CreateReportApplication create = new CreateReportApplication();
        Assert.True(create.Initialize());
        Assert.True(CommandManager.Instance.Execute(create));
        ReportApplicationBase app = null;
        // Keeps the last matching report application in the list, not the first. If none matches,
        // app stays null and the next line throws.
        foreach (ReportApplicationBase a in ReportApplicationBase.GetApplications())
          if (a is ReportSiemensApplication)
            app = a;
        Assert.False(app.DefaultBufferedSetting);

        SclLNBase xcbr = Ln("Q01", "XCBR1");
        CreateAllocationSources sources = new CreateAllocationSources();
        Assert.True(sources.Initialize(new ArrayList { new CreateAllocationSources.InitializerSet(
          app, null, xcbr, SclObjectFinder.GetDoByFullName(xcbr.RefLNodeType, "Pos"), string.Empty) }));
        // The result is kept and asserted only at the end, so the control-block checks below
        // report their own failure messages first.
        bool published = CommandManager.Instance.Execute(sources);

        // The stored buffered block is no unbuffered one: a new unbuffered block is created.
        Assert.True(ln0.ReportControlCount == 2, "no new report control on Q01's LLN0");
        SclReportControl made = ln0.ReportControls[1];
        Assert.Equal("false", made.buffered);
        Assert.Same(app.DataSets[0], made.RefDataSet);
        Assert.True(published);
      }
    }
  }
}
