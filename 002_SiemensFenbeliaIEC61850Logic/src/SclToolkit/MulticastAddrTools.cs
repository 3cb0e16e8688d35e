namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;

    using Siemens.PTD;
    using Siemens.Siprotec.SclNET;

    /// <summary>
    /// Für Goose-Subbscriber. Welche MulticastAddress korrespondiert mit welcher AppId.
    /// </summary>
    public class MulticastAddrTools
    {
        #region section constants

        /// <summary>
        /// Max is the last address of the range, and Ovfl is the first value past it, used to
        /// detect a wrap.
        /// </summary>
        private const string MacAddrMin = "01-0C-CD-01-00-00"; // Minimum laut IEC61850
        private const string MacAddrMax = "01-0C-CD-01-FF-FF";
        private const string MacAddrOvfl = "01-0C-CD-02-00-00";

        #endregion

        #region section constructor
        
            private MulticastAddrTools()
        {
        }

        #endregion

        #region section public methods

        /// <summary>
        /// Increment Mac-Address to next address.
        /// </summary>
        /// <param name="macAddress">Mac-Address</param>
        /// <returns>Mac-Address as byte-Array, Overflow: 01-0C-CD-01-00-00</returns>
        public static byte[] IncrementAddress(byte[] macAddress)
        {
            // A null array throws here; only the length is checked.
            if (macAddress.Length != 6)
                return null;

            byte[] newAddress = new byte[6];
            macAddress.CopyTo(newAddress, 0);

            Helpers.CRC32R.AddrInc(ref newAddress);
            // When incrementing past the top of the range, the address wraps to the minimum.
            // Example: 01-0C-CD-01-FF-FF gives 01-0C-CD-01-00-00.
            if (ConvertMulticastToStringFormat(newAddress) == MacAddrOvfl)
                return ConvertMulticastToByteFormat(MacAddrMin);

            return newAddress;
        }


        /// <summary>
        /// Create unique MulticastAdr from AppId
        /// </summary>
        /// <param name="p_gse">GSE-Element in scl-file</param>
        /// <param name="gseAppId">Value of Multicast-appid</param>
        /// <param name="linearMode">if true create linear mac-address</param>
        /// <returns>MulticastAdr as string</returns>
        public static string CreateUniqueMultiCastAdr(SclGSE p_gse, GSEAppId gseAppId, bool linearMode)
        {
            StringCollection multicastAddrs = GetAllMulticastAddressesForAppId(gseAppId);
            if (multicastAddrs == null)
                return string.Empty;

            // Addresses are gathered from every subnetwork, so a new address is unique
            // project-wide and not just within one subnet.
            StringCollection allExistingAddresses = new StringCollection();
            SclSubNetwork[] subnetworks = SubnetworkTools.GetAllSubnetworks();
            foreach (SclSubNetwork subnet in subnetworks)
            {
                StringCollection onlyInThisSubnetAddresses = FindExistingMacAddresses(subnet);

                foreach (string addr in onlyInThisSubnetAddresses)
                    allExistingAddresses.Add(addr);
            }

            // In linear mode the AppId candidates are ignored, and the address after the highest
            // existing one is returned.
            if (linearMode)         //Linear-Bit at ApplicationPage is set
            {
                string newLinearMac = GetNextLinearMac(allExistingAddresses);
                return newLinearMac;
            }

            string newMac = string.Empty;
            // The first AppId candidate not yet used wins. If all are taken, an empty string is
            // returned.
            foreach (string addr in multicastAddrs)
            {
                if (! allExistingAddresses.Contains(addr))
                {
                    newMac = addr;
                    break;
                }
            }

            if (newMac == string.Empty)
                Trace.WriteLineIf(s_traceSwitch.TraceWarning, "Es kann keine neue eindeutige MulticastAdresse vergeben werden");
            return newMac;
        }


        /// <summary>
        /// Find all existing MulticastAdressees in all subnetworks
        /// </summary>
        /// <param name="multicastAddr2GSEs">output: hastable: multicast to list of GSEs</param>
        /// <returns>List of available multicast addreses.</returns>
        public static StringCollection FindExistingMacAddresses(ref Hashtable multicastAddr2GSEs)
        {
            StringCollection existingAddresses = new StringCollection();

            if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Communication == null)
                return existingAddresses;

            foreach (SclSubNetwork subNet in SclObjectFinder.ScdScl.Communication.SubNetworks)
            {
                StringCollection addressesInSubnet = FindExistingMacAddresses(subNet, ref multicastAddr2GSEs);
                if (addressesInSubnet != null)
                {
                    //specific Length, because: param style = System.Runtime.InteropServices.ParamArrayAttribute
                    string[] tempArray = new string[addressesInSubnet.Count];
                    addressesInSubnet.CopyTo(tempArray, 0);
                    existingAddresses.AddRange(tempArray);
                }
            }

            return existingAddresses;
        }

        /// <summary>
        /// Find all existing MulticastAdressees in a subnetwork
        /// </summary>
        /// <param name="subnet">Subnetwork</param>
        /// <returns>List of available GooseAdressees.</returns>
        public static StringCollection FindExistingMacAddresses(SclSubNetwork subnet)
        {
            Hashtable multicastAddr2GSEs = new Hashtable();
            return FindExistingMacAddresses(subnet, ref multicastAddr2GSEs);
        }

        /// <summary>
        /// The same address can be collected more than once; the hashtable groups every GSE that
        /// uses a given address.
        /// </summary>
        public static StringCollection FindExistingMacAddresses(SclSubNetwork subnet, ref Hashtable multicastAddr2GSEs)
        {
            StringCollection existingAddresses = new StringCollection();

            if (subnet == null)
                return existingAddresses;

            ArrayList macAddressProps = GetAllAddrPTypesInSubnet(subnet);
            foreach (SclP addrProperty in macAddressProps)
            {
                string multicastAddr = addrProperty.Content;

                // Contents without dashes are normalized in place, and contents too short for six
                // groups are skipped.
                if ( !CorrectMulticastFormat(ref multicastAddr) )    //GOOSE-Adresse als hex number
                    continue;

                existingAddresses.Add(multicastAddr);

                AddAddress2GSEListHashtable(multicastAddr, addrProperty.get_Parent(SclClassIdNet.GSE) as SclGSE, ref multicastAddr2GSEs);
            }
            
            return existingAddresses;
        }


        /// <summary>
        /// Gibt die Multicastaddressen für das Goose/SV aus dem übergebenen AppId-Parameter zurück.
        /// </summary>
		/// <param name="gseAppID">AppId der Goose-Connection</param>
        /// <returns>Liste aller Adressen für die AppId</returns>
        public static StringCollection GetAllMulticastAddressesForAppId(GSEAppId gseAppID)
        {
            // An invalid or missing AppId yields an empty list, not null.
            if (gseAppID == null || gseAppID.GSEAppIdAsHexadecimalString == string.Empty ||
                (gseAppID.GSEAppIdAsInt == -1))
            {
                return new StringCollection();
            }

			int monoMacStep = gseAppID.GSEAppIdAsInt;

            // Only the AppId value modulo 64 selects the candidate set. Example: AppId 65 and
            // AppId 1 give the same candidates.
            monoMacStep %= 64;

            byte[] baseMACin = {0x01, 0x0C, 0xCD, 0x01, 0x00, 0x00 };
            return Helpers.CRC32R.GetCRC(baseMACin, monoMacStep);
        }


        /// <summary>
        /// Überprüft ob die Multicast-Addresse zur AppId passt
        /// </summary>
        /// <param name="gse">Gooseverbindung</param>
        public static bool DoesMulticastAddrMatchAppId(SclGSE gse)
        {
            if (gse == null || gse.Address == null)
                return false;

            GSEAppId gseAppId = new GSEAppId(SubnetworkTools.GetP(gse.Address, "APPID"));
            if (gseAppId.GSEAppIdAsInt == -1)
                return false;             //APPID nicht gesetzt

            string currMultiCastAddr = SubnetworkTools.GetP(gse.Address, "MAC-Address");
            if (currMultiCastAddr == string.Empty)
                return false;             //MAC-Adresse nicht gesetzt

            StringCollection possibleMultiCastAdrs = GetAllMulticastAddressesForAppId(gseAppId);
            if (possibleMultiCastAdrs == null)
                return false;

            // The comparison is an exact string match, so a correct address in another notation,
            // such as lowercase or without dashes, does not match.
            return (possibleMultiCastAdrs.Contains(currMultiCastAddr));
        }


        /// <summary>
        /// Get Mac-Start-Address of active Subnetwork
        /// </summary>
        /// <returns>18 byte string, format: "01-0C-CD-01-00-00"</returns>
        public static string GetMACStartAddress()
        {
            string privateRes = null;

            // This assumes ScdScl and its Communication are non-null; unlike
            // FindExistingMacAddresses, nothing here checks them.
            privateRes = PrivateTools.GetPrivateContentByType(SclObjectFinder.ScdScl.Communication.Privates,
                                                                "Siemens-MACAutoAddressing-StartAddress");

            if (privateRes == null || privateRes.Length == 0)
                return MacAddrMin;

            // A start address that is reported as not unique is still accepted; any other check
            // result falls back to the minimum.
            switch (SclCheck.PropertyValidator.CheckMacAddress(privateRes))
            {
                case SclCheck.MacAddressCheckResult.Valid:
                case SclCheck.MacAddressCheckResult.NotUnique:
                    return privateRes;
            }

            return MacAddrMin;
        }
        #endregion

        #region section private methods

        /// <summary>
        /// Find all Addresses in a subnetwork
        /// </summary>
        /// <param name="subnet">Subnetwork</param>
        /// <returns>List of MAC-Address P-elements</returns>
        private static ArrayList GetAllAddrPTypesInSubnet(SclSubNetwork subnet)
        {
            ArrayList multicastAddrs = new ArrayList();
            foreach (SclConnectedAP connAp in subnet.ConnectedAPs)
                multicastAddrs.AddRange(GetAllAddrPTypesInConnectedAP(connAp));

            return multicastAddrs;
        }


        /// <summary>
        /// Find all Addresses in a ConnectedAP
        /// </summary>
        /// <param name="connAp">ConnectedAP</param>
        /// <returns>List of MAC-Address P-elements</returns>
        private static ArrayList GetAllAddrPTypesInConnectedAP(SclConnectedAP connAp)
        {
            ArrayList multicastAddrs = new ArrayList();
            if (connAp == null)
                return multicastAddrs;

            foreach (SclGSE gse in connAp.GSEs)
            {
                if (gse.Address == null)
                    continue;

                foreach (SclP addrProperty in gse.Address.Ps)
                    if (addrProperty.type == "MAC-Address")
                        multicastAddrs.Add(addrProperty);
            }
            return multicastAddrs;
        }


        /// <summary>
        /// Adds an address to a hashtable of addresses and a list of gse's.
        /// </summary>
        /// <param name="address">Multicast-Address</param>
        /// <param name="gse">Added GSE</param>
        /// <param name="address2GSEList">List of hashtable: Key = multicast-address, Value = list of GSEs</param>
        private static void AddAddress2GSEListHashtable(string address, SclGSE gse,ref Hashtable address2GSEList)
        {
            if (address2GSEList.ContainsKey(address))
            {
                ArrayList gses = (address2GSEList[address] as ArrayList);

                if (gses != null)
                    gses.Add(gse);
            }
            else
            {
                ArrayList arl = new ArrayList();
                arl.Add(gse);
                address2GSEList.Add(address, arl);
            }
        }


        /// <summary>
        /// Converts Multicast-Address to Byte-Array.
        /// </summary>
        /// <param name="multicast">Multicast Format: 01-0C-CD-01-00-00</param>
        /// <returns>Multicast as byte-Array (Length = 6)</returns>
        public static byte[] ConvertMulticastToByteFormat(string multicast)
        {
            // Only the 17-character dashed form is accepted, six two-digit groups with five
            // dashes.
            if (multicast == null || multicast.Length != 17)
                return null;

            string[] tempMulticast = multicast.Split('-');
            if (tempMulticast == null || tempMulticast.Length != 6)
                return null;

            byte[] destMulti = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                try
                {
                    destMulti[i] = System.Byte.Parse(tempMulticast[i],
                                        System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Conversion from Hex-String to UInt32 failed");
                    return null;
                }
            }

            return destMulti;
        }

        /// <summary>
        /// Converts Multicast-Address to string.
        /// </summary>
        /// <param name="multicast">Byte-Array</param>
        /// <returns>Multicast as string Format: 01-0C-CD-01-00-00</returns>
        public static string ConvertMulticastToStringFormat(byte[] multicast)
        {
            if (multicast == null || multicast.Length != 6)
                return string.Empty;

            byte[] convMulti = new byte[6];
            multicast.CopyTo(convMulti, 0);
            string newNumber = string.Empty;
            foreach (byte currByte in convMulti)
                newNumber += (string.Format("{0:x2}-", System.Convert.ToUInt32(currByte)));

            newNumber = newNumber.Remove(newNumber.Length - 1, 1);
            newNumber = newNumber.ToUpper();

            return newNumber;
        }


        /// <summary>
        /// Checks Mac-Format, adds '-' if missing
        /// </summary>
        /// <param name="multicastAddress">Multicast-Address, e.g: 010CCD050200</param>
        private static bool CorrectMulticastFormat(ref string multicastAddress)
        {
            bool correctFormat = true;
            // Any dash at all counts as already formatted; the rest of the string is not
            // validated.
            if (multicastAddress.IndexOf("-") != -1)
                return correctFormat;

            // Dashes are inserted at positions 2, 5, 8, 11 and 14, because each insert shifts the
            // following characters by one. Example: 010CCD050200 becomes 01-0C-CD-05-02-00.
            for (int i = 2; i < 15; i+=3)
                if (multicastAddress.Length > i)
                    multicastAddress = multicastAddress.Insert(i, "-");
                else
                {
                    correctFormat = false;
                    break;
                }

            multicastAddress = multicastAddress.ToUpper();
            return correctFormat;
        }

        /// <summary>
        /// Get next Linear-Mac-Address, the address after the highest existing one, see Linear-Bit in Application-Page.
        /// </summary>
        /// <param name="existingAddresses">all existing Mac-Addresses of subnet.</param>
        /// <returns>format MAC-Address, 01-0C-CD-01-00-00</returns>
        private static string GetNextLinearMac(StringCollection existingAddresses)
        {
            // smallest GOOSE MAC-Address
            byte[] tempAddr = ConvertMulticastToByteFormat(MacAddrMin);
            

            // The loop keeps the highest address compared byte by byte, starting from the minimum,
            // so addresses below the range never win.
            foreach (string address in existingAddresses)
            {
                // An unparsable address gives null here and is skipped.
                byte[] macAddr = ConvertMulticastToByteFormat(address);
                if (macAddr == null)
                    continue;
                int i;
                for (i = 0; i < 6; i++)
                {
                    if (macAddr[i] < tempAddr[i])     //smaller than tempAddr
                    {
                        break;
                    }
                    else if (macAddr[i] > tempAddr[i])     //greater than tempAddr
                    {
                        tempAddr = macAddr;          //different Networks -> different MAC
                        break;
                    }
                }
            }

            // The highest address plus one is returned; if the highest is the top of the range,
            // this wraps to the minimum.
            byte[] newData = IncrementAddress(tempAddr);
            string newMac = ConvertMulticastToStringFormat(newData);

            return newMac;
        }
        #endregion

        /// <summary>
        /// Gibt die MAC-Adresse im GE-typischen Format ("01-0C-CD-xx-xx-xx")
        /// für eine GSE- oder SV-Verbindung zurück.
        /// </summary>
        /// <param name="gse">GOOSE-Publisher oder -Subscriber</param>
        /// <returns>MAC-Adresse oder null</returns>
        public static string GetMACAddress(SclGSE gse)
        {
            if ((gse == null) || (gse.Address == null))
                return null;

            SclP macP = null;
            foreach (SclP p in gse.Address.Ps)
                if (p.type == "MAC-Address")
                {
                    macP = p;
                    break;
                }
            if (macP == null)
                return null;

            // The content is returned as stored, without format normalization.
            return macP.Content; 
        }

        #region section member variables
        /// <summary>
        /// Traceschnittstelle
        /// </summary>
        private static readonly TraceSwitch s_traceSwitch =
            new TraceSwitch("FENBELIA_IEC61850Logic_MulticastAddrHelper", "Traces Multicast Address Hilfsmethoden");
        #endregion
    } //class MulticastAddrTools
} // namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
