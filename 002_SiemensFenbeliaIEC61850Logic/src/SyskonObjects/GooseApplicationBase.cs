using System;
using System.Collections;
using System.Globalization;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
    #region GooseApplicationBase

    /// <summary>
    /// Common base for GOOSE applications, whether from Siemens or from other vendors. Timing and
    /// VLAN values use the same units as the SCL GSE elements.
    /// </summary>
    public abstract class GooseApplicationBase : ApplicationBase
    {

        protected GooseApplicationBase() : base(null) { }

        protected GooseApplicationBase(SclPrivate priv) : base(priv) { }

        public abstract GSEAppId GSEAppId { get; set; }

        public abstract int MinTime { get; set; }
        public abstract int MaxTime { get; set; }

        public abstract string VLANId { get; set; }
        public abstract string VLANPriority { get; set; }

        public abstract bool AppIdMACAddrCoupling { get; set; }

        public override CreateDataSetControlBlock GetCreateControlBlockAndDataSetCommand()
        {
            return new CreateDataSetGseControl();
        }

        /// <summary>
        /// Liefert die priv. (Goose) anwendbare Logischen Knoten des Subnetzes.
        /// Hier ist nicht die Applikation (GooseApplicationBase) gemeint sondern der "LogischeKnoten"
        /// bzw. LDevice des Subnetzes aus dem die Goose-Applikationen implizierende Verbindungen der 
        /// LogischenKnoten untereinander hergestellt wird.
        /// </summary>
        public override ArrayList PrivateLConnections
        {
            get
            {
                return GetPrivateLConnections(SclObjectFinder.GetAllLNs(Subnetwork));
            }
        }

        // jede Applikation (mit SclPrivat-Element Anwendungstyp "IED-Configurator-Application") im übergebenen
        // Subnetz wird im konkreten Typ gewandelt und in der Rückgewabe aufgenommen.
        public static ArrayList GetApplications(SclSubNetwork subnet)
        {
            ArrayList apps = new ArrayList();

            // A null subnet gives null, not an empty list. CreateUniqueApplicationName passes this
            // straight to the ArrayList constructor.
            if (subnet == null)
                return null;

            apps.AddRange(ApplicationBase.CollectSiemensApplications(subnet));

            bool bApplFound = false;

            // Create new GOOSE-Apps for all non-Siemens GOOSE-Handlers
            foreach (SclConnectedAP cap in subnet.ConnectedAPs)
            {
                foreach (SclGSE gse in cap.GSEs)
                {
                    // A GSE is treated as Siemens-owned when any matching private on its access
                    // point names the same ldInst and cbName. Otherwise it becomes a third-party
                    // application.
                    bApplFound = false;
                    foreach (SclPrivate pvt in cap.Privates)
                    {
                        if (pvt.type != "Siemens-Application-GSEControl")
                            continue;

                        // der Parameter "priv" setzt sich aus vier Komponenten
                        // "type =UUID", "ldInst", "cbName" und "Description" aufeinander folgend zusammen, "ldInst" und "cbName"
                        // dienen zur Verifzierung daß diese Applikation ein 3rd-Party Element ist.
                        // Falls zu einem Applikationsobjekt eine Übereinstimmung für die IEDName, ldInst, cbName Verifizierung nicht gegeben ist
                        // hier hat während der Anwendung ein Austausch des IEDs (vor oder nach der Projektierung) stattgefunden sei.
                        // Die Goose Anwendung wird dann an dieser Stelle nicht berücksichtigt wird.
                        string[] str = PrivateTools.Parse(pvt, 4);
                        if (str != null &&
                            str.Length == 4 &&
                            str[1] == gse.ldInst &&
                            str[2] == gse.cbName)
                            bApplFound = true;
                    }
                    if (!bApplFound)
                    {
                        // A GSE with no control block or no data set is skipped, so it never shows
                        // up as an application.
                        if (gse.RefGSEControl == null || gse.RefGSEControl.RefDataSet == null)
                            continue;
                        // Applikation erstellen und in der Rückgabe ablegen
                        GooseApplicationBase a = new Goose3rdPartyApplication(gse);
                        apps.Add(a);
                    }
                }
            }
            return apps;
        }

        public override SclContainer GetCorrespondingParentElement()
        {
            return Subnetwork;
        }

        public static string CreateUniqueApplicationName(SclSubNetwork subnet)
        {
            string defaultNameAppGoose = "";
            // For these two UI cultures the English base name is used, which means numbering is
            // checked against English-prefixed names only.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ru-RU")
                defaultNameAppGoose = MessageTable.GetTextEnUS("DefaultNameBase.GooseApplication");
            else
                defaultNameAppGoose = MessageTable.GetText("DefaultNameBase.GooseApplication");

            string defaultAppNameUPCASE = defaultNameAppGoose.ToUpper(CultureInfo.InvariantCulture);
            ArrayList lstGooseApplication = new ArrayList(GooseApplicationBase.GetApplications(subnet));

            System.Collections.Specialized.StringCollection sc = new System.Collections.Specialized.StringCollection();
            foreach (ApplicationBase gooseAppl in lstGooseApplication)
            {
                // Only names beginning with the base name, compared case-insensitively, count. The
                // rest after the prefix is kept as the suffix to compare.
                if (gooseAppl.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(defaultAppNameUPCASE))
                {
                    string appName = gooseAppl.Name;
                    sc.Add(appName.Remove(0, defaultNameAppGoose.Length));
                }
            }

            // Picks the lowest free number. Example: existing suffixes "1" and "3" give base +
            // "2". A suffix such as "01" does not block 1.
            int i = 1;
            while (sc.Contains(i.ToString(CultureInfo.InvariantCulture)))
                i++;

            return defaultNameAppGoose + i.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets a new value to a property with the given index and returns the old value.
        /// </summary>
        /// <param name="newValue">The new value for the specified property.</param>
        /// <param name="pos">The index of the Property.</param>
        /// <returns>The old value.</returns>
        public override string ChangeProperty(string newValue, int pos)
        {
            string oldValue = string.Empty;

            switch (pos)
            {
                case 0:
                    oldValue = Name;
                    Name = newValue;
                    break;
                case 1:
                    oldValue = Description;
                    Description = newValue;
                    break;
                case 2:
                    // Positions 2 and 5 both edit the APPID. On third-party applications this
                    // changes only a temporary GSEAppId, so nothing is kept.
                    oldValue = GSEAppId.GSEAppIdAsHexadecimalString;
                    GSEAppId.GSEAppIdAsHexadecimalString = newValue;
                    break;
                case 3:
                    oldValue = Text;
                    Text = newValue;
                    break;
                case 4:
                    oldValue = ProfileName;
                    ProfileName = newValue;
                    break;
                case 5:
                    oldValue = GSEAppId.GSEAppIdAsHexadecimalString;
                    GSEAppId.GSEAppIdAsHexadecimalString = newValue;
                    break;
                case 6:
                    oldValue = MinTime.ToString(CultureInfo.InvariantCulture);
                    // Throws FormatException for non-numeric text before the old value is
                    // returned.
                    MinTime = Convert.ToInt32(newValue, CultureInfo.InvariantCulture);
                    break;
                case 7:
                    oldValue = MaxTime.ToString(CultureInfo.InvariantCulture);
                    MaxTime = Convert.ToInt32(newValue, CultureInfo.InvariantCulture);
                    break;
                case 8:
                    oldValue = VLANId;
                    VLANId = newValue;
                    break;
                case 9:
                    oldValue = VLANPriority;
                    VLANPriority = newValue;
                    break;
                case 10:
                    oldValue = AppIdMACAddrCoupling.ToString();
                    AppIdMACAddrCoupling = bool.Parse(newValue);
                    break;
            }
            return oldValue;
        }

        public override bool IsDataSetPositionValid(SclDataSet dataSet, SclLNBase sourceObjectLnBase)
        {
            if (dataSet == null || sourceObjectLnBase == null)
                return false;

            SclLDevice ldIED1 = sourceObjectLnBase.get_Parent(SclClassIdNet.LDevice) as SclLDevice;
            SclLDevice ldIED2 = dataSet.get_Parent(SclClassIdNet.LDevice) as SclLDevice;

            // Valid only when the source node and the data set sit in the same LDevice. Two nulls,
            // meaning neither has an LDevice parent, also compare equal.
            return ldIED1 == ldIED2;
        }

        public override string ToString()
        {
            return Name + " - " + Description + " - " + GSEAppId + " - " + Text;
        }
    }

    #endregion
}
