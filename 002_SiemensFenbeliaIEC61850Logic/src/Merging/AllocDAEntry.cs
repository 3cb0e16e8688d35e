using System;
using System.Text;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
    /// <summary>
    /// This class stores all the information about a single allocated DO/DA couple, together
    /// with the data of the destination object, so that it can be displayed in the reporter.
    /// </summary>
    internal class AllocDAEntry : DOEntry, IComparable
    {
        #region Member
        private bool m_isSource = false;
        private string m_daName = String.Empty;
        private string m_applicationName = String.Empty;
        private string m_subnet = String.Empty;
        private ApplicationType m_applicationType = ApplicationType.UnknownApplication;
        private bool m_destSingleAP = false;
        private IntAdr m_destObject = null;
        private string m_destIEDName = String.Empty;
        private string m_destAPName = String.Empty;
        private string m_siprotecText = String.Empty;
        #endregion

        #region Properties
        public bool IsSource
        {
            get
            {
                return m_isSource;
            }
            set
            {
                m_isSource = value;
            }
        }

        public string DaName
        {
            get
            {
                return m_daName;
            }
            set
            {
                m_daName = value;
            }
        }

        public string ApplicationName
        {
            get
            {
                return this.m_applicationName;
            }
            set
            {
                m_applicationName = value;
            }
        }

        public string Subnet
        {
            get
            {
                return m_subnet;
            }
            set
            {
                m_subnet = value;
            }
        }

        public ApplicationType ApplicationType
        {
            get
            {
                return m_applicationType;
            }
            set
            {
                m_applicationType = value;
            }
        }

        public bool DestinationAPIsSingle
        {
            get
            {
                return this.m_destSingleAP;
            }
            set
            {
                m_destSingleAP = value;
            }
        }

        public string DestinationDAName
        {
            get
            {
                return m_destObject == null ? String.Empty : m_destObject.DA;
            }
        }

        public string DestinationDOName
        {
            get
            {
                return m_destObject == null ? String.Empty : m_destObject.DO;
            }
        }

        public string DestinationLnName
        {
            get
            {
                return m_destObject == null ? String.Empty : m_destObject.LN;
            }
        }

        public string DestinationLdInst
        {
            get
            {
                return m_destObject == null ? String.Empty : m_destObject.LDevice;
            }
        }

        public string DestinationIEDName
        {
            get
            {
                return m_destIEDName;
            }
            set
            {
                m_destIEDName = value;
            }
        }

        public string DestinationAPName
        {
            get
            {
                return m_destAPName;
            }
            set
            {
                m_destAPName = value;
            }
        }

        public string SIPROTECText
        {
            get
            {
                return m_siprotecText;
            }
            set
            {
                m_siprotecText = value;
            }
        }

        /// <summary>
        /// This reporter message entry is to be used in the reporter.
        /// </summary>
        public string ReporterEntry
        {
            get
            {
                // Source entries start with AddWithSeparator, destination entries with a plain
                // Append; either way the first part carries no leading "/" because the builder is
                // still empty.
                StringBuilder stbld = new StringBuilder();
                #region Source-fields
                if (this.IsSource)
                {
                    // Source path has the form IED/AP/LD/LN/DO, for example
                    // "IED1/P1/PROT/PTOC1/Op". The AP part is left out when the source IED has
                    // only one access point.
                    AddWithSeparator(stbld, IedName);
                    if (!ApIsSingle)
                        AddWithSeparator(stbld, ApName);
                    AddWithSeparator(stbld, LdInst);
                    AddWithSeparator(stbld, LnName);
                    AddWithSeparator(stbld, DoName);
                }
                #endregion

                #region Destination-fields
                // This test is the negation of the one above, so exactly one of the two blocks
                // runs for any entry.
                if (!this.IsSource)
                {
                    // A plain Append here means an empty destination IED name adds nothing, and
                    // the next non-empty part then starts the path without a leading "/".
                    stbld.Append(DestinationIEDName);
                    if (!this.DestinationAPIsSingle)
                        AddWithSeparator(stbld, DestinationAPName);
                    // These four parts come from m_destObject. When it is null they are empty
                    // strings, which AddWithSeparator skips, so only the IED name and the AP name
                    // can remain.
                    AddWithSeparator(stbld, DestinationLdInst);
                    AddWithSeparator(stbld, DestinationLnName);
                    AddWithSeparator(stbld, DestinationDOName);
                }
                #endregion
                // The extra text is joined with two spaces and brackets, for example
                // "IED2/LD0/GGIO1/Ind1  ( Trip )". It is added only when it differs from
                // String.Empty, so a null value also gets appended.
                if (SIPROTECText != String.Empty)
                    stbld.Append("  ( " + SIPROTECText + " )");
                return stbld.ToString();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The ctor which sets all data to all supported members.
        /// </summary>
        /// <param name="p_lnBase">The associated logical node.</param>
        /// <param name="p_doName">Name of the associated DO</param>
        /// <param name="p_daName">Name of the da within the DO.</param>
        /// <param name="p_destIEDName">Name of the destination IED.</param>
        /// <param name="intAdr">Valid internal adress of the destination object.</param>
        /// <param name="p_applicationName">Application-name of the destination IED.</param>
        /// <param name="p_applicationType">Application-type of the destination IED.</param>
        /// <param name="p_subnet">Subnetwork, which is used for the communication between source and destination IED.</param>
        /// <param name="p_siprotecText">SIPROTEC-specific additional text, which will be displayed in the reporter.</param>
        /// <param name="isSource">True, if this entry is a source entry.</param>
        /// <param name="destLnBase">Reference to the LNBase of the destination. Optional,
        /// needed if the intAdr is empty, to resolve the parent LDevice.</param>
        public AllocDAEntry(
            SclLNBase p_lnBase,
            string p_doName,
            string p_daName,
            string p_destIEDName,
            string intAdr,
            string p_applicationName,
            ApplicationType p_applicationType,
            string p_subnet,
            string p_siprotecText,
            bool isSource,
            SclLNBase destLnBase)
            : base(p_lnBase, p_doName)
        {
            m_daName = p_daName;
            m_applicationName = p_applicationName;
            m_applicationType = p_applicationType;
            // A non-empty internal address takes precedence. Without one, the destination is built
            // from destLnBase, and if that is null or has no parent, m_destObject stays null and
            // every Destination* name property returns an empty string.
            if (intAdr != String.Empty)
                m_destObject = new IntAdr(intAdr);
            else if (destLnBase != null && destLnBase.Parent != null)
            {
                // The LN id is passed to IntAdr and then LDevice and LN are set explicitly. DO and
                // DA are set only if the IntAdr constructor derives them from that id.
                m_destObject = new IntAdr(destLnBase.Id);
                m_destObject.LDevice = destLnBase.Parent.Id;
                m_destObject.LN = destLnBase.Id;
            }
            m_destIEDName = p_destIEDName;
            m_siprotecText = p_siprotecText;
            m_subnet = p_subnet;
            m_isSource = isSource;
        }
        #endregion

        /// <summary>
        /// Adds the given string to the string builder and separates by "/" if necessary.
        /// </summary>
        /// <param name="str">String, to which to add another string</param>
        /// <param name="add">String to be added.</param>
        private void AddWithSeparator(StringBuilder str, string add)
        {
            // Empty parts are dropped completely, and "/" is added only between two non-empty
            // parts, so the path never contains "//" and never starts with "/".
            if (str.Length != 0 && add.Length != 0)
                str.Append("/");
            if (add.Length != 0)
                str.Append(add);
        }

        #region IComparable Member

        /// <summary>
        /// Compares the item with the entered object, so they are able to get sorted.
        /// </summary>
        /// <param name="obj">AllocDAEntry which to compare to.</param>
        /// <returns>Result of the comparison.</returns>
        public override int CompareTo(object obj)
        {
            // Sort order is application type, then application name, then source before
            // destination, then the reporter text. Anything that is not an AllocDAEntry sorts
            // after this entry.
            if (obj == this)
                return 0;
            AllocDAEntry entryToCompare = obj as AllocDAEntry;
            if (entryToCompare == null)
                return 1;
            // These comparisons use ApplicationType and ApplicationName directly, so a null
            // ApplicationName on this side throws.
            int result = ApplicationType.CompareTo(entryToCompare.ApplicationType);
            if (result != 0)
                return result;
            result = ApplicationName.CompareTo(entryToCompare.ApplicationName);
            if (result != 0)
                return result;
            // This condition is true when both entries are sources or both are destinations. Only
            // then does the reporter text decide the order.
            if ((IsSource && entryToCompare.IsSource) || (!IsSource && !entryToCompare.IsSource))
                return this.ReporterEntry.CompareTo(entryToCompare.ReporterEntry);
            // The roles differ here, so the source entry always sorts before the destination
            // entry.
            if (IsSource)
                return -1;
            return 1;
        }

        public override bool Equals(object obj)
        {
            AllocDAEntry entry = obj as AllocDAEntry;
            if (entry == null)
                return false;
            // Equality adds the DA name on top of the base comparison. The hash code still comes
            // only from the base, so entries that differ only in DaName share a hash, which keeps
            // the rule that equal entries have equal hashes.
            return base.Equals(obj) && DaName == entry.DaName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
