/*
 * Static helpers that answer capability and identity questions about an SCL IED object: whether it
 * is a Siemens device, which Siprotec generation it is, whether it can publish GOOSE or reports,
 * and the limits declared in its Services section. Most limits are string attributes of Services
 * that are turned into integers by TextHelper.GetSafeIntFromString, and a missing or empty
 * attribute generally means "not capable" or zero. The Siprotec 4/5 split depends only on whether
 * a private of type "Siemens-IsSiprotec5IED" is present. Several methods build on IsSiemensDevice,
 * IsGooseCapable and IsReportCapable, and GetIEDByName searches the shared SclObjectFinder.ScdScl
 * document.
 */
using System;
using System.Collections;
using System.Globalization;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    // ********************************************
    // class IEDTools
    // ********************************************
    public class IEDTools
    {
        // private members
        private const int DefaultMaxFcdaCount = 60;

        // public
        public const string SiprotecManufacturer = "SIEMENS";
        public const string SiprotecType = "Siprotec";

        // helpers
        private IEDTools()
        {
        }

        /// <summary>
        /// A null device, or one with no access points, counts as valid. Otherwise every access
        /// point needs a non-empty name, and the first null or empty name makes the result false.
        /// </summary>
        public static bool AllAccessPointNamesValid(SclIED ied)
        {
            // a device with zero access points is always valid
            // regarding the access point names
            if (ied == null || ied.AccessPointCount < 1)
            {
                return true;
            }

            foreach (SclAccessPoint ap in ied.AccessPoints)
            {
                if (ap.name == null || (ap != null && ap.name != null && ap.name.Length == 0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks up from the container to its enclosing SclIED through get_Parent. It returns
        /// String.Empty instead of null when the container is null or has no IED ancestor.
        /// </summary>
        public static string GetParentIedName(SclContainer container)
        {
            if (container != null)
            {
                SclIED ied = container.get_Parent(SclClassIdNet.SclIED) as SclIED;
                if (ied != null)
                {
                    return ied.name;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Uses the same parent lookup as GetParentIedName but returns the IED object, or null when
        /// none is found.
        /// </summary>
        public static SclIED GetParentIed(SclContainer container)
        {
            if (container != null)
            {
                SclIED ied = container.get_Parent(SclClassIdNet.SclIED) as SclIED;
                if (ied != null)
                {
                    return ied;
                }
            }

            return null;
        }
        public static bool IsSiemensDevice(SclIED ied)
        {
            if (ied == null || ied.manufacturer == null || (ied != null && ied.manufacturer != null && ied.manufacturer.Length == 0))
            {
                return false;
            }

            // Matches a substring in upper case, so any manufacturer text that contains
            // SiprotecManufacturer in any letter case qualifies, not only an exact value.
            return ied.manufacturer.ToUpper(CultureInfo.InvariantCulture).IndexOf(SiprotecManufacturer) > -1;
        }

        /// <summary>
        /// A Siemens device without the Siprotec 5 marker private counts as Siprotec 4. For Siemens
        /// devices this method and IsSip5Device always give opposite answers, and both are false
        /// for null or non-Siemens devices.
        /// </summary>
        public static bool IsSip4Device(SclIED ied)
        {
            if (!IEDTools.IsSiemensDevice(ied))
            {
                return false;
            }

            SclPrivate priv = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IsSiprotec5IED");
            return (priv == null);
        }

        public static bool IsSip5Device(SclIED ied)
        {
            if (!IEDTools.IsSiemensDevice(ied))
            {
                return false;
            }

            SclPrivate priv = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IsSiprotec5IED");
            return (!(priv == null));
        }

        /// <summary>
        /// isServer picks the rule. A client is capable unless GOOSE.client equals "false" in any
        /// case, so "true" or any other text passes. A server needs GOOSE.max to parse to a value
        /// above zero.
        /// </summary>
        public static bool IsGooseCapable(SclIED ied, bool isServer)
        {
            if (ied == null || ied.Services == null || ied.Services.GOOSE == null)
            {
                return false;
            }

            // client shall not support this
            if (!isServer)
            {
                if (ied.Services.GOOSE.client.ToUpper(CultureInfo.InvariantCulture) == bool.FalseString.ToUpper(CultureInfo.InvariantCulture))
                {
                    return false;
                }

                return true;
            }

            int gooseCount = 0;

            if (ied.Services.GOOSE.max == null || (ied != null && ied.Services != null && ied.Services.GOOSE != null && ied.Services.GOOSE.max != null && ied.Services.GOOSE.max.Length == 0))
            {
                return false;
            }

            gooseCount = TextHelper.GetSafeIntFromString(ied.Services.GOOSE.max);
            return (gooseCount > 0);
        }

        /// <summary>
        /// Adds up the report control blocks already held by every logical node on all access
        /// points and allows one more only while that sum stays below ConfReportControl.max.
        /// Example: max "8" with nodes holding 3 and 5 gives 8, which is not below 8, so the result
        /// is false.
        /// </summary>
        public static bool IsReportControlBlockCreationAllowed(SclIED ied)
        {
            if (ied == null)
            {
                return false;
            }

            if (ied.Services == null
                || ied.Services.ConfReportControl == null
                || ied.Services.ConfReportControl.max == null
                || (ied != null && ied.Services != null && ied.Services.ConfReportControl != null && ied.Services.ConfReportControl.max != null && ied.Services.ConfReportControl.max.Length == 0))
            {
                return false;
            }

            int maxRcb = TextHelper.GetSafeIntFromString(ied.Services.ConfReportControl.max);

            int rcbCounter = 0;
            foreach (SclAccessPoint accessPoint in ied.AccessPoints)
            {
                ArrayList logicalNodes = SclObjectFinder.GetAllLNs(accessPoint);

                foreach (SclLNBase logicalNode in logicalNodes)
                {
                    rcbCounter += logicalNode.ReportControlCount;
                }
            }

            return (rcbCounter < maxRcb);
        }

        /// <summary>
        /// On the client side, Siprotec 5 devices are never report clients. Other devices are
        /// clients unless their type contains "Siprotec" in any case, and a null type is treated as
        /// empty, which gives true. On the server side, ConfReportControl.max must parse above
        /// zero.
        /// </summary>
        public static bool IsReportCapable(SclIED ied, bool isServer)
        {
            if (ied == null)
            {
                return false;
            }

            // client
            if (!isServer)
            {
                if ((IEDTools.IsSip5Device(ied)))
                {
                    return false;
                }
                else
                {
                    string upperType = (ied.type ?? String.Empty).ToUpper(CultureInfo.InvariantCulture);
                    return (upperType.IndexOf(SiprotecType.ToUpper(CultureInfo.InvariantCulture)) == -1);
                }
            }

            if (ied.Services == null
                || ied.Services.ConfReportControl == null
                || ied.Services.ConfReportControl.max == null
                || (ied != null && ied.Services != null && ied.Services.ConfReportControl != null && ied.Services.ConfReportControl.max != null && ied.Services.ConfReportControl.max.Length == 0))
            {
                return false;
            }

            // server
            int reportCount = TextHelper.GetSafeIntFromString(ied.Services.ConfReportControl.max);
            return (reportCount > 0);
        }

        /// <summary>
        /// When Services exists without ConfDataSet, only Siprotec 4 devices are allowed. When
        /// ConfDataSet exists, a modify value of "false" in any case blocks reconfiguration. A null
        /// Services passes both checks and gives true.
        /// </summary>
        public static bool IsDataSetReConfigurationAllowed(SclIED ied)
        {
            if (ied == null)
            {
                return false;
            }

            if ((ied.Services != null && ied.Services.ConfDataSet == null) && !IEDTools.IsSip4Device(ied))
            {
                return false;
            }

            if (ied.Services != null
                && ied.Services.ConfDataSet != null
                && ied.Services.ConfDataSet.modify.ToUpper(CultureInfo.InvariantCulture) == bool.FalseString.ToUpper(CultureInfo.InvariantCulture))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The server-side IsReportCapable check makes sure Services.ConfReportControl.max is
        /// non-null and non-empty before it is parsed; otherwise the result is 0.
        /// </summary>
        public static int GetMaxReportControlBlockCount(SclIED ied)
        {
            if (!IsReportCapable(ied, true))
            {
                return 0;
            }

            int max = TextHelper.GetSafeIntFromString(ied.Services.ConfReportControl.max);
            return max;
        }

        /// <summary>
        /// The server-side IsGooseCapable check makes sure GOOSE.max is present before it is
        /// parsed; otherwise the result is 0.
        /// </summary>
        public static int GetMaxGooseControlBlockCount(SclIED ied)
        {
            if (!IsGooseCapable(ied, true))
            {
                return 0;
            }

            int max = TextHelper.GetSafeIntFromString(ied.Services.GOOSE.max);
            return max;
        }

        /// <summary>
        /// The goose flag chooses which capability gates the lookup: GOOSE server capability for
        /// GOOSE data sets, report server capability otherwise. ConfDataSet must then exist.
        /// Example: goose true, GOOSE max "4" and a ConfDataSet without maxAttributes give
        /// DefaultMaxFcdaCount, 60.
        /// </summary>
        public static int GetMaxFCDACount(SclIED ied, bool goose)
        {
            if (ied == null)
            {
                return 0;
            }

            if (!IsGooseCapable(ied, true) && goose == true)
            {
                return 0;
            }

            if (!IsReportCapable(ied, true) && !goose)
            {
                return 0;
            }

            if (ied == null || ied.Services == null || ied.Services.ConfDataSet == null)
            {
                return 0;
            }

            if (ied.Services.ConfDataSet.maxAttributes == null
                || (ied != null && ied.Services.ConfDataSet.maxAttributes != null && ied.Services.ConfDataSet.maxAttributes.Length == 0))
            {
                return DefaultMaxFcdaCount;
            }

            return TextHelper.GetSafeIntFromString(ied.Services.ConfDataSet.maxAttributes);
        }

        /// <summary>
        /// Reads the content of the "Siemens-ICD-Language" private and maps a null result to
        /// String.Empty, so callers always get a string.
        /// </summary>
        public static string GetICDLanguageString(SclIED ied)
        {
            if (ied == null)
            {
                return String.Empty;
            }

            string language = PrivateTools.GetPrivateContentByType(ied.Privates, "Siemens-ICD-Language");
            if (language == null)
            {
                return String.Empty;
            }

            return language;
        }

        /// <summary>
        /// Compares names exactly and case-sensitively across the IEDs of the shared SCD document
        /// and returns the first match. It returns null when no match is found or when
        /// SclObjectFinder.ScdScl has not been set.
        /// </summary>
        public static SclIED GetIEDByName(string iedName)
        {
            if (SclObjectFinder.ScdScl == null)
            {
                return null;
            }

            foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
            {
                if (ied.name == iedName)
                {
                    return ied;
                }
            }

            return null;
        }
    }
}
