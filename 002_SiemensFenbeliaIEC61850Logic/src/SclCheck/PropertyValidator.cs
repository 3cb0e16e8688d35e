/*
 * Provides static checks that a proposed property value passes before the change command for it is
 * created. Each check returns an enum result, and the checks run in a fixed order so that the
 * first failure found decides the result. CheckAcsiName builds on CheckVisibleMMSString and adds
 * sibling-name uniqueness and a leading-letter test; the data set, GSE control and report control
 * checks call it with a 32-character limit. The MAC address and goId checks, and the two lookups
 * at the end, compare against values already present in the document through MulticastAddrTools
 * and SclObjectFinder. CheckString differs from the others: it shows warnings and returns a
 * cleaned copy of the text.
 */
using System;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;


namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
    /// <summary>
    /// This class provides methods to check proposed property values 
    /// prior to the actual change command for the respective property is created and executed.
    /// </summary>
    public class PropertyValidator
    {
        /// <summary>
        /// Required prefix of a multicast MAC address. StartsWith compares it case-sensitively.
        /// </summary>
        private const string MacAddressStartOctets = "01-0C-CD-01";

        private const int VisibleString65Length = 65;
        private const int VisibleString64Length = 64;
        private const int VisibleString255Length = 255;
        /// <summary>
        /// Length limit used for data set, GSE control and report control names.
        /// </summary>
        private const int DataSetNameMaxLength = 32;

        /// <summary>
        /// Allows only letters, digits and underscore. An empty string also matches, so emptiness
        /// is tested separately before this pattern is applied.
        /// </summary>
        private const string VisibleStringRegexPattern = "^([A-Za-z0-9_]*)$";
        /// <summary>
        /// Like the visible-string pattern, but it also allows hyphen and space (\040 is the octal
        /// escape for a space).
        /// </summary>
        private const string ApplicationNameRegexPattern = @"^([A-Za-z0-9_\-\040]*)$";
        /// <summary>
        /// Tests only the first character. Because callers pass IgnoreCase, lowercase first letters
        /// pass as well.
        /// </summary>
        private const string StartLetterUppercaseRegexPattern = "^([A-Za-z]{1})";
        /// <summary>
        /// Six groups of two hex digits, each followed by '-' or the end of the string, so
        /// 01-0C-CD-01-00-0A matches and a colon-separated address does not.
        /// </summary>
        private const string MACAddressFormatRegexPattern = @"^([0-9a-fA-F]{2}([-]|$)){6}$";

        /// <summary>
        /// The constructor is private, so the class is used only through its static methods.
        /// </summary>
        private PropertyValidator()
        {
        }

        /// <summary>
        /// Uniqueness is checked first, so a name that is both duplicated and badly formed returns
        /// NotUnique.
        /// </summary>
        public static ApplicationNameCheckResult CheckApplicationName(ApplicationBase app, string name)
        {
            if (!ApplicationBase.IsApplicationNameUnique(app.Subnetwork, app, name))
                return ApplicationNameCheckResult.NotUnique;

            if (!Regex.IsMatch(name, ApplicationNameRegexPattern, RegexOptions.IgnoreCase))
                return ApplicationNameCheckResult.InvalidCharacters;

            return ApplicationNameCheckResult.Valid;
        }

        public static AcsiCheckResult CheckAcsiName(string acsiName, SclContainer element, int length, bool checkIdNameUnique)
        {
            // Empty, too long and invalid characters are reported in that order; Valid falls
            // through to the checks below.
            VisibleMMSStringCheckResult visibleResult = CheckVisibleMMSString(acsiName, length);
            switch (visibleResult)
            {
                case VisibleMMSStringCheckResult.TooLong: return AcsiCheckResult.TooLong;
                case VisibleMMSStringCheckResult.InvalidCharacters: return AcsiCheckResult.InvalidCharacters;
                case VisibleMMSStringCheckResult.Empty: return AcsiCheckResult.Empty;
            }

            // The uniqueness check is skipped when checkIdNameUnique is false or element is null.
            // For example, "1abc", if unique, passes every check up to here and then returns
            // DoesNotStartWithLetter.
            if (checkIdNameUnique && element != null && !SclNaming.IsChildNameUniqueTyped(element.Parent, element.ClassId, acsiName))
                return AcsiCheckResult.NotUnique;

            if (!Regex.IsMatch(acsiName, StartLetterUppercaseRegexPattern, RegexOptions.IgnoreCase))
                return AcsiCheckResult.DoesNotStartWithLetter;
            
            return AcsiCheckResult.Valid;
        }

        public static AcsiCheckResult CheckDataSetName(string dataSetName, SclDataSet dataSet)
        {
            return CheckAcsiName(dataSetName, dataSet, DataSetNameMaxLength, true);
        }

        public static AcsiCheckResult CheckGSEControlName(string gseControlName, SclGSEControl gseControl)
        {
            return CheckAcsiName(gseControlName, gseControl, DataSetNameMaxLength, true);
        }

        public static AcsiCheckResult CheckReportControlName(string reportControlName, SclReportControl reportControl)
        {
            return CheckAcsiName(reportControlName, reportControl, DataSetNameMaxLength, true);
        }

        public static VisibleMMSStringCheckResult CheckVisibleMMSString(string visibleMMSString, int allowedLength)
        {
            // A null string and an empty string both give Empty.
            if (visibleMMSString == null || visibleMMSString.Length == 0)
                return VisibleMMSStringCheckResult.Empty;

            // Length is checked before characters, so a 33-character name with a '$' and a limit
            // of 32 returns TooLong.
            if (visibleMMSString.Length > allowedLength)
                return VisibleMMSStringCheckResult.TooLong;

            if (!Regex.IsMatch(visibleMMSString, VisibleStringRegexPattern, RegexOptions.IgnoreCase))
                return VisibleMMSStringCheckResult.InvalidCharacters;
            
            return VisibleMMSStringCheckResult.Valid;
        }

        /// <summary>
        /// Checks a string.
        /// </summary>
        /// <returns>The checked string.</returns>
        public static string CheckString(string original)
        {
            // One warning is shown for the combination found. Pipes are removed before truncation,
            // so a 1030-character text with 10 pipes triggers the combined warning but ends at
            // 1020 characters and is not cut.
            const int maxLength = 1024;
            bool hasTooManyCharacters = original.Length > maxLength;
            bool hasInvalidCharacters = (original.IndexOf("|") != -1);
            if (hasTooManyCharacters && hasInvalidCharacters)
            {
                MessageBox.Show("ChangeProperty.MaxCharReachedAndInvalidChar", MessageBoxButtons.OK, MessageBoxIcon.Warning, maxLength.ToString(), "|");
            }
            if (hasTooManyCharacters && !hasInvalidCharacters)
            {
                MessageBox.Show("ChangeProperty.MaxCharReached", MessageBoxButtons.OK, MessageBoxIcon.Warning, maxLength.ToString());
            }
            if (!hasTooManyCharacters && hasInvalidCharacters)
            {
                MessageBox.Show("ChangeProperty.InvalidCharInText", MessageBoxButtons.OK, MessageBoxIcon.Warning, "|");
            }
            if (hasInvalidCharacters)
                original = original.Replace("|", "");
            if (original.Length > maxLength)
                original = original.Substring(0, maxLength);

            return original;
        }

        public static MacAddressCheckResult CheckMacAddress(string macAddress)
        {
            if (macAddress == null || macAddress.Length == 0)
                return MacAddressCheckResult.InvalidFormat;
            Match match = Regex.Match(macAddress, MACAddressFormatRegexPattern, RegexOptions.IgnoreCase);
            if (match == null || !match.Success)
                return MacAddressCheckResult.InvalidFormat;
            if (!macAddress.StartsWith(MacAddressStartOctets))
                return MacAddressCheckResult.InvalidStartOctets;
            Hashtable hashTable = new Hashtable();
            // Only the returned collection is used here. The hashtable filled by the call is not
            // read.
            StringCollection addresses = MulticastAddrTools.FindExistingMacAddresses(ref hashTable);
            if (addresses.Contains(macAddress))
                return MacAddressCheckResult.NotUnique;
            return MacAddressCheckResult.Valid;
        }

        public static AcsiCheckResult CheckGoId(string goId)
        {
            // goIds are limited to 64 characters, and no element is passed, so sibling-name
            // uniqueness is not tested.
            AcsiCheckResult visibleResult = CheckAcsiName(goId, null, VisibleString64Length, false);
            switch (visibleResult)
            {
                case AcsiCheckResult.Valid:
                // A goId that does not start with a letter is still accepted. For both Valid and
                // DoesNotStartWithLetter, the result depends only on whether another GSE control
                // already uses this goId; every other failure is returned unchanged.
                case AcsiCheckResult.DoesNotStartWithLetter:
                    Hashtable existingIds = SclObjectFinder.GetAllGSEControls2GoIds();
                    if (existingIds.ContainsValue(goId))
                        return AcsiCheckResult.NotUnique;
                    else
                        return AcsiCheckResult.Valid;
            }
            return visibleResult;
        }

        public static StringCollection GetSiemensDataSetApplicationNamesFromMac(string macAddr)
        {
            Hashtable ht = new Hashtable();
            // The table is keyed by MAC address, and each value is a list of SclGSE entries using
            // that address. An unknown address yields an empty collection.
            StringCollection gseMacAddrList = MulticastAddrTools.FindExistingMacAddresses(ref ht);
            if (!ht.ContainsKey(macAddr))
                return new StringCollection();
            ArrayList gseList = ht[macAddr] as ArrayList;
            StringCollection dataSetAppNames = new StringCollection();
            foreach (SclGSE gse in gseList)
            {
                // GSE entries with no control block, or whose control block has no data set, add
                // nothing.
                if (gse.RefGSEControl != null && gse.RefGSEControl.RefDataSet != null)
                {
                    string p = TextHelper.GetSclObjectPath(gse.RefGSEControl.RefDataSet);
                    dataSetAppNames.Add(p);
                }
            }
            return dataSetAppNames;
        }

        public static StringCollection GetSiemensDataSetApplicationNamesFromGoId(string goId)
        {
            // Retrieve all GoIds.
            System.Collections.Hashtable goCollection = new Hashtable();
            // The map has SclGSEControl keys and goId string values. The empty table created on
            // the line above is replaced by this result.
            goCollection = SclObjectFinder.GetAllGSEControls2GoIds();

            // Find corresponding datasets.
            ArrayList correspondingDataSets = new ArrayList();
            foreach (DictionaryEntry dataSetGowoGoId in goCollection)
            {
                // Exact, case-sensitive string match, so several controls sharing one goId are all
                // collected.
                if ((string)dataSetGowoGoId.Value == goId)
                    correspondingDataSets.Add(dataSetGowoGoId.Key);
            }

            StringCollection dataSetAppNames = new StringCollection();
            foreach (SclGSEControl gse in correspondingDataSets)
            {
                if (gse.RefDataSet != null)
                {
                    string p = TextHelper.GetSclObjectPath(gse.RefDataSet);
                    dataSetAppNames.Add(p);
                }
            }
            return dataSetAppNames;
        }
    }
}
