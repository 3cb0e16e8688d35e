/*
 * Pins down the rules of the address helpers with fixed inputs, and checks the multicast check end
 * to end on a fresh SampleStation copy. The IP tests call IPControlling's static methods and
 * compare both the returned IPErrorCode and the out value. The MAC tests compare StringCollections
 * through ToArray, which keeps their order. The last test breaks the model with a command, then
 * calls MulticastCheck in the order Initialize, Check, Repair, and disposes the station so the
 * file manager and command stacks are closed again.
 */
using System.Collections.Specialized;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Xunit;

namespace Tests.Logic
{
  /// <summary>The rules the network and GOOSE jobs rest on.</summary>
  [Collection("Logic")]
  public class RuleTests
  {
    [Theory]
    [InlineData("192.168.001.010", IPErrorCode.None, "192.168.1.10")]
    [InlineData("", IPErrorCode.IPEmpty, "")]
    [InlineData("10.a.0.1", IPErrorCode.IPInvalidChars, "")]
    [InlineData("10.0.0.0", IPErrorCode.IPInvalidChars, "")]
    [InlineData("10.0.260.1", IPErrorCode.IPOutOfRange, "")]
    [InlineData("127.0.0.1", IPErrorCode.IPInvalidParts, "")]
    [InlineData("230.1.1.1", IPErrorCode.IPInvalidParts, "")]
    [InlineData("10.255.0.1", IPErrorCode.IPInvalidParts, "")]
    public void IpAddressIsCleanedOrRefused(string ip, IPErrorCode expected, string cleaned)
    {
      string result;
      // On every refused row the out value is the empty string, never null.
      Assert.Equal(expected, IPControlling.ValidateIP(ip, "255.255.255.0", out result));
      Assert.Equal(cleaned, result);
    }

    /// <summary>
    /// An all-255 mask counts as out of range, and a letter in an octet counts as invalid
    /// characters.
    /// </summary>
    [Theory]
    [InlineData("255.255.255.0", IPErrorCode.None)]
    [InlineData("255.255.255.255", IPErrorCode.SubnetmaskOutOfRange)]
    [InlineData("255.255.x.0", IPErrorCode.SubnetmaskInvalidChars)]
    public void SubnetMaskIsCheckedForRangeAndCharacters(string mask, IPErrorCode expected)
    {
      string result;
      // Only the code is checked here; the cleaned mask in result is ignored.
      Assert.Equal(expected, IPControlling.ValidateSubnetmask(mask, out result));
    }

    [Fact]
    public void IncrementedAddressesSkipBroadcastAndNetworkAddresses()
    {
      StringCollection ips;
      Assert.Equal(IPErrorCode.None, IPControlling.IncrementIPs("172.16.0.253", "255.255.0.0", 3, out ips));
      Assert.Equal(new[] { "172.16.0.253", "172.16.0.254", "172.16.1.1" }, ToArray(ips));
    }

    [Fact]
    public void IncrementingStopsAtTheEndOfTheAddressSpace()
    {
      StringCollection ips;
      // Five addresses are asked for, but only two exist before the end. The code is
      // IPNoMoreIPsInSubnet, while the out collection still holds the two that were found.
      Assert.Equal(IPErrorCode.IPNoMoreIPsInSubnet, IPControlling.IncrementIPs("254.254.254.253", "255.0.0.0", 5, out ips));
      Assert.Equal(new[] { "254.254.254.253", "254.254.254.254" }, ToArray(ips));
      // A refused start address gives InvalidStartAdresse and a null collection, not an empty one.
      Assert.Equal(IPErrorCode.InvalidStartAdresse, IPControlling.IncrementIPs("127.0.0.1", "255.0.0.0", 1, out ips));
      Assert.Null(ips);
    }

    [Fact]
    public void MacAddressesOfAnAppIdDependOnItsLowSixBitsOnly()
    {
      // AppIds 1 and 65 differ by 64, so their low six bits are equal (000001), while 2 differs in
      // those bits.
      StringCollection one = MulticastAddrTools.GetAllMulticastAddressesForAppId(new GSEAppId(1));
      StringCollection sixtyFive = MulticastAddrTools.GetAllMulticastAddressesForAppId(new GSEAppId(65));
      StringCollection two = MulticastAddrTools.GetAllMulticastAddressesForAppId(new GSEAppId(2));
      // Each AppId yields 1020 addresses. AppIds 1 and 65 give the same ones in the same order,
      // and no address of AppId 2 is among those of AppId 1.
      Assert.Equal(1020, one.Count);
      Assert.Equal(ToArray(one), ToArray(sixtyFive));
      Assert.StartsWith("01-0C-CD-01-", one[0]);
      foreach (string mac in two)
        Assert.False(one.Contains(mac));
    }

    /// <summary>
    /// The last byte carries into the one before it, and FF-FF wraps to 00-00 while the first four
    /// bytes 01-0C-CD-01 stay unchanged.
    /// </summary>
    [Theory]
    [InlineData("01-0C-CD-01-00-FF", "01-0C-CD-01-01-00")]
    [InlineData("01-0C-CD-01-FF-FF", "01-0C-CD-01-00-00")]
    public void NextMacAddressCarriesAndWrapsInTheGooseRange(string mac, string next)
    {
      // Round trip: the string is turned into bytes, incremented and formatted back, so both
      // conversions are exercised as well.
      Assert.Equal(next, MulticastAddrTools.ConvertMulticastToStringFormat(
        MulticastAddrTools.IncrementAddress(MulticastAddrTools.ConvertMulticastToByteFormat(mac))));
    }

    [Fact]
    public void MulticastCheckFindsAndRepairsADuplicateMacAddress()
    {
      // The using block disposes the station even when an assertion fails, which closes the file
      // manager and deletes the temporary folder.
      using (SampleStation station = new SampleStation())
      {
        Assert.True(station.Open());
        SclGSE q01 = null, q02 = null;
        // Only the first subnetwork is searched. Q01 and Q02 must both be connected there with at
        // least one GSE each, or the later lines meet a null.
        foreach (SclConnectedAP ap in SubnetworkTools.GetAllSubnetworks()[0].ConnectedAPs)
        {
          if (ap.iedName == "Q01") q01 = ap.GSEs[0];
          if (ap.iedName == "Q02") q02 = ap.GSEs[0];
        }
        ChangeConnectedAPAddress change = new ChangeConnectedAPAddress();
        // The change goes through CommandManager, so Q02's first GSE gets Q01's MAC address the
        // way an edit in the program would set it.
        Assert.True(change.Initialize(q02.Address, MulticastAddrTools.GetMACAddress(q01), "MAC-Address"));
        Assert.True(CommandManager.Instance.Execute(change));

        MulticastCheck check = new MulticastCheck();
        Assert.True(check.Initialize());
        // Check returns false while the duplicate exists; after Repair the two MAC addresses
        // differ.
        Assert.False(check.Check());
        Assert.True(check.Repair());
        Assert.NotEqual(MulticastAddrTools.GetMACAddress(q01), MulticastAddrTools.GetMACAddress(q02));
        // Because of the &&, Check runs only when the new instance's Initialize has succeeded.
        Assert.True(new MulticastCheck().Initialize() && check.Check());
      }
    }

    /// <summary>
    /// Copies the collection into an array so Assert.Equal compares it element by element, in
    /// order.
    /// </summary>
    static string[] ToArray(StringCollection c)
    {
      string[] a = new string[c.Count];
      c.CopyTo(a, 0);
      return a;
    }
  }
}
