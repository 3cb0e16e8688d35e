/*
 * Represents a GOOSE control block from a non-Siemens device as an application object wrapped
 * around one SclGSE. Its getters read live from that GSE: timing from MinTime and MaxTime, VLAN
 * and APPID from the address P entries, and the profile by matching those values through
 * GOOSEProfileTools. Its setters either do nothing or store into private fields that the getters
 * never read, so edits do not reach the SCL model. Once the GSE is null or marked deleted, the
 * data getters fall back to an empty string, -1, null or an empty array.
 */
using System;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
    #region Goose3rdPartyApplication

    public class Goose3rdPartyApplication : GooseApplicationBase
    {
        private SclGSE m_Gse = null;
        private string m_Name = string.Empty;
        private int m_MinTime;
        private int m_MaxTime;
        private string m_VlanPrio;
        private string m_VlanId;

        private static Siemens.PTD.TraceSwitch TraceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850TraceSwitch", "Test");

        public Goose3rdPartyApplication()
        {
            m_Gse = null;
        }

        /// <summary>
        /// The name is derived once, from the referenced GSEControl at construction, so assigning
        /// another GSE through the Gse setter later leaves the name unchanged.
        /// </summary>
        public Goose3rdPartyApplication(SclGSE gse)
        {
            if (gse == null)
                throw new ArgumentNullException("gse", "Nullreferenz weist auf schweren Schmu hin!");

            m_Gse = gse;
            m_Name = ApplicationBase.Create3rdPartyApplicationName(m_Gse.RefGSEControl);
        }

        #region Overrides required Goose behaviour

        public override string Name
        {
            get
            {
                return (Deleted) ? string.Empty : m_Name;
            }
            set
            {
            }
        }

        /// <summary>
        /// Third-party applications carry no description or text of their own; both read as empty
        /// and ignore assignments.
        /// </summary>
        public override string Description
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public override string Text
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public override string ProfileUIText
        {
            get
            {
                if (Deleted)
                    return string.Empty;

                // A profile is found only when MinTime, MaxTime, VLAN-ID and VLAN-PRIORITY of the
                // GSE all equal one preset's values; any other combination reads as empty.
                GOOSEProfile profile = GOOSEProfileTools.GetCurrentGOOSEProfile(m_Gse);
                if (profile == null)
                    return string.Empty;
                else
                    return GOOSEProfileTools.GetUITextByProfileName(profile.Name);
            }
        }

        public override string ProfileName
        {
            get
            {
                if (Deleted)
                    return string.Empty;

                GOOSEProfile profile = GOOSEProfileTools.GetCurrentGOOSEProfile(m_Gse);
                if (profile == null)
                    return string.Empty;
                else
                    return profile.Name;
            }
            set
            {
                // do nothing because Applications from 3rd party cannot have a profile
            }
        }

        public override SclSubNetwork Subnetwork
        {
            get
            {
                if (Deleted || m_Gse == null || m_Gse.Parent == null)
                    return null;
                else
                    return m_Gse.Parent.Parent as SclSubNetwork;
            }
        }

        #endregion

        #region Goose3rdPartyApplication

        public override GSEAppId GSEAppId
        {
            get
            {
                if (Deleted || m_Gse == null || m_Gse.Address == null)
                    return new GSEAppId();
                else
                {
                    // The APPID P entry is parsed into a fresh GSEAppId on every read; values
                    // passed to the setter are discarded.
                    string sAPPID = SubnetworkTools.GetP(m_Gse.Address, "APPID");
                    // Ein bischen faul da OrdNums zusätzlichen Overhead verursachnen
                    GSEAppId gseId = new GSEAppId(sAPPID);
                    return gseId;
                }
            }
            set
            {
            }
        }

        public override int MaxTime
        {
            get
            {
                // This application has at most one data set, so Length != 1 means the control
                // block references none. In that case -1 marks the time as indefinite, as it also
                // does for a missing MaxTime element.
                if (Deleted || DataSets == null || DataSets.Length != 1)
                    return -1;
                else if (m_Gse == null || m_Gse.MaxTime == null)
                    return -1;

                int iMaxTime = -1; ;
                // Every parsing problem ends in -1: ArgumentNullException and OverflowException
                // are logged and leave the initial -1, and any other exception returns -1
                // directly.
                try
                {
                    iMaxTime = TextHelper.GetSafeIntFromString(m_Gse.MaxTime.Content);
                }
                catch (ArgumentNullException)
                {
                    Console.WriteLine("MaxTime - ArgumentNullException\n");
                }
                catch (OverflowException)
                {
                    Console.WriteLine("MaxTime - OverflowException\n");
                }
                // in all other cases set to indefinite
                catch
                {
                    return -1;
                }

                return iMaxTime;
            }
            set
            {
                // The value is only stored; the getter keeps reading the GSE, so the value written
                // here is not returned.
                m_MaxTime = value;
            }
        }

        public override int MinTime
        {
            get
            {
                if (Deleted || DataSets == null || DataSets.Length != 1)
                    return -1;
                else if (m_Gse == null || m_Gse.MinTime == null)
                    return -1;

                // MinTime follows the same rules as MaxTime: -1 for a deleted GSE, no data set, a
                // missing MinTime element or any parse failure.
                int iMinTime = -1;
                try
                {
                    iMinTime = TextHelper.GetSafeIntFromString(m_Gse.MinTime.Content);
                }
                catch (ArgumentNullException)
                {
                    Console.WriteLine("MinTime - ArgumentNullException\n");
                }
                catch (OverflowException)
                {
                    Console.WriteLine("MinTime - OverflowException\n");
                }
                // in all other cases set to indefinite
                catch
                {
                    return -1;
                }

                return iMinTime;
            }
            set
            {
                m_MinTime = value;
            }

        }

        public override string VLANId
        {
            get
            {
                if (Deleted || DataSets == null || DataSets.Length != 1)
                    return string.Empty;
                else if (m_Gse == null || m_Gse.Address == null)
                    return string.Empty;

                // Unlike GOOSEProfileTools, this type comparison ignores case, and the first
                // matching entry wins; no matching entry gives an empty string.
                foreach (SclP p in m_Gse.Address.Ps)
                    if (p.type.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ("VLAN-ID".ToUpper(System.Globalization.CultureInfo.InvariantCulture)))
                        return p.Content;

                return string.Empty;
            }
            set
            {
                m_VlanId = value;
            }
        }

        public override string VLANPriority
        {
            get
            {
                if (Deleted || DataSets == null || DataSets.Length != 1)
                    return string.Empty;
                else if (m_Gse == null || m_Gse.Address == null)
                    return string.Empty;

                // The VLAN-PRIORITY entry is found by the same case-insensitive, first-match
                // lookup as VLANId.
                foreach (SclP p in m_Gse.Address.Ps)
                    if (p.type.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ("VLAN-PRIORITY".ToUpper(System.Globalization.CultureInfo.InvariantCulture)))
                        return p.Content;

                return string.Empty;
            }
            set
            {
                m_VlanPrio = value;
            }
        }

        public override bool AppIdMACAddrCoupling
        {
            get
            {
                // The coupling is never on: the getter is fixed to false and the setter is
                // ignored.
                return false;
            }
            set
            {
            }
        }

        #endregion

        public override bool IsSiemensApplication
        {
            get
            {
                return false;
            }
        }

        public override ApplicationType AppType
        {
            get
            {
                return ApplicationType.Goose3rdPartyApplication;
            }
        }

        public override SclDataSet[] DataSets
        {
            get
            {
                // Builds an array of zero or one element: the data set of the referenced
                // GSEControl, added only if the GSE is live and both references exist.
                System.Collections.ArrayList ads = new System.Collections.ArrayList();

                if (!Deleted && m_Gse != null && m_Gse.RefGSEControl != null && (m_Gse.RefGSEControl.RefDataSet != null))
                    ads.Add(m_Gse.RefGSEControl.RefDataSet);

                return (SclDataSet[])ads.ToArray(typeof(SclDataSet));
            }
        }

        private bool Deleted
        {
            get
            {
                // A null GSE counts as deleted, so the parameterless constructor yields an
                // application that reports only empty values.
                return m_Gse == null || m_Gse.IsDeleted;
            }
        }

        public SclGSE Gse
        {
            set
            {
                m_Gse = value;
            }
        }

        public override PublishResultCode IsControlBlockCreationAllowed(SclLNBase sourceLn)
        {
            // Control blocks can never be created for a foreign application; the source logical
            // node is not examined.
            return PublishResultCode.CreationDeniedAlienApp;
        }
    }

    #endregion

}
