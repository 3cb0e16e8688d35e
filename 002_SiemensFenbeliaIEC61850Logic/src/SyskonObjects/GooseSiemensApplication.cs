using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
    /// <summary> Provides a simple view of the private with type 'Siemens-Application'. </summary>
    public class GooseSiemensApplication : GooseApplicationBase
    {
        /// <summary>
        /// Creates the application private on the subnet; returns null when the subnet is null, no
        /// unique AppId string could be made, or the private cannot be created.
        /// </summary>
        public static SclPrivate CreateGooseSiemensApplication( SclSubNetwork subnet, string name, string comment, string text, string profile )
        {
            if ( subnet == null )
                return null;
            GSEAppId appId = SubnetworkTools.CreateUniqueGSEAppId( subnet );
            // An empty hex string means the generated AppId fell outside 0..0x3FFF, so no
            // application is created without a usable AppId.
            if ( appId.GSEAppIdAsHexadecimalString != null && appId.GSEAppIdAsHexadecimalString.Length == 0 )
                return null;
            SclPrivate priv = subnet.CreatePrivate( -1 );
            if ( priv == null )
                return null;
            // Only an empty name is replaced by a generated unique one; a null name is stored as
            // given.
            if ( name != null && name.Length == 0 )
                name = CreateUniqueApplicationName( subnet );
            // Prepare default values.
            string prios = string.Empty;
            // Without a matching preset the timing and VLAN entries stay empty and are later read
            // from the data sets instead.
            string minTime = string.Empty;
            string maxTime = string.Empty;
            string vlanId = string.Empty;
            string vlanPrio = string.Empty;
            // Set up content of private GSE.
            priv.type = "Siemens-Application";  // Do not change!
            GOOSEProfile goosePreset = GOOSEProfileTools.GetProfileByName( profile );
            if ( goosePreset != null )
            {
                minTime = goosePreset.MinTime.ToString( CultureInfo.InvariantCulture );
                maxTime = goosePreset.MaxTime.ToString( CultureInfo.InvariantCulture );
                vlanId = goosePreset.VLANId;
                vlanPrio = goosePreset.VLANPriority;
            }

            // The position of each entry is the index used by the getters and setters below, so
            // the order must not change and no element may be dropped.
            string[] values = new string[]
			  { 
			    name,                                   // GSE application name.
			    comment,      // Optional comment as text.
			    appId.GSEAppIdAsHexadecimalString,      // GSE AppId as hexadecimal string.
			    text,         // Optional user text.
			    profile,                                // Last chosen profile.
			    prios,                                  // Obsolete, but if this element is removed old versions can't handle the data.
				minTime,                                // MinTime used when creating the section.
				maxTime,                                // MaxTime used when creating the section.
				vlanId,                                 // The used datagram VLAN-Id.
				vlanPrio                                // The used datagram VLAN-Priority.
			  };
            priv.Content = PrivateTools.ComposeContent( values );
            return priv;
        }

        public GooseSiemensApplication( SclPrivate priv ) : base( priv )
        {
        }
        public override string Name
        {
            get
            {
                // A deleted private still holds content, so an empty name keeps deleted
                // applications from matching anything by name.
                if ( ( (Scl)m_Priv ).IsDeleted )
                    return string.Empty;
                return PrivateTools.Parse( m_Priv, PrivateTools.PrivateSubApplicationPropCount )[ 0 ];
            }
            set
            {
                // The old name must be read before position 0 is overwritten, because the GSE
                // control privates are matched by it.
                string oldValue = Name;
                // We have to change the AppIDName in all DataSets and ExtRefs.
                RenameDestinationPrivatesContent( value, 0 );
                RenameExtRefPrivatesContent( value, 1 );
                // We have to change the AppIDName in all GSE privates.
                SetPrivateStringValueByPosition( value, 0 );
                RenamePrivateGSEContent( oldValue, value );
            }
        }
        public override string Description
        {
            get
            {
                return PrivateTools.Parse( m_Priv, PrivateTools.PrivateSubApplicationPropCount )[ 1 ];
            }
            set
            {
                SetPrivateStringValueByPosition( value, 1 );
            }
        }
        public override GSEAppId GSEAppId
        {
            get
            {
                // The constructor never yields null; an unparsable or out-of-range string gives an
                // AppId of -1 whose hex string is empty.
                GSEAppId gseAppId = new GSEAppId( PrivateTools.Parse( m_Priv, PrivateTools.PrivateSubApplicationPropCount )[ 2 ] );
                if ( gseAppId == null )
                    return null;
                // In the converted file the Private GSE is (sometimes) not up to date compared to the GSEs. 
                // We have do update the Private GSE in this case by the following procedure.
                string[] resultTab = PrivateTools.Parse( m_Priv, 4 );
                // Position 0 of the 4-entry parse differs from Name after a rename, and then the
                // stored AppId is returned unchanged.
                if ( resultTab[ 0 ] != Name ) // that happens when the name was changed
                    return gseAppId;
                string appIdInGSEs;
                // Update AppId entry in private GSE if AppId is different in GSEs
                if ( SubnetworkTools.IsAppIdEqualInAllGSEs( out appIdInGSEs, Name, Subnetwork ) )
                {
                    // The AppId read from the GSEs wins only when all GSEs agree and data sets
                    // exist; the private itself is not rewritten here.
                    if ( gseAppId.GSEAppIdAsHexadecimalString != appIdInGSEs && DataSets != null && DataSets.Length > 0 )
                        gseAppId.GSEAppIdAsHexadecimalString = appIdInGSEs;
                }
                return gseAppId;
            }
            set
            {
                SetPrivateStringValueByPosition( value.GSEAppIdAsHexadecimalString, 2 );
            }
        }

        /// <summary>Data sets must at last one time must all have the same APP-ID. If they have not, the APP-ID differs.</summary>
        public bool IsAppIdEqualInAllGSEs
        {
            get
            {
                string appIdInGSEs;
                return SubnetworkTools.IsAppIdEqualInAllGSEs( out appIdInGSEs, Name, Subnetwork );
            }
        }


        public override string Text
        {
            get
            {
                return PrivateTools.Parse( m_Priv, PrivateTools.PrivateSubApplicationPropCount )[ 3 ];
            }
            set
            {
                SetPrivateStringValueByPosition( value, 3 );
            }
        }
        public override string ProfileUIText
        {
            get
            {
                return GOOSEProfileTools.GetUITextByProfileName( ProfileName );
            }
        }
        public override string ProfileName
        {
            get
            {
                // With no data sets the stored name is returned as is, because timing and VLAN
                // cannot be compared against any GSE.
                string profileName = PrivateTools.Parse( m_Priv, PrivateTools.PrivateSubApplicationPropCount )[ 4 ];
                // We cannot get a profile if there is no DataSet.
                if ( ( DataSets.Length == 0 ) )
                {
                    // Return the current set profile name because it is stored within this entry.
                    return profileName;
                }

                // There are configs with line-korrektur and priorities changed afterwards.
                // We have to give them back to the user by searching in the presets.
                GOOSEProfile profSet;
                foreach ( GOOSEProfile prof in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles )
                {
                    // Standard profiles.
                    if ( ( prof.Name == profileName ) && ( prof.Name != MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) ) )
                    {
                        if ( DataSets.Length == 0 )
                            return prof.Name;
                        // A standard profile counts only while all four GSE values still match it;
                        // any deviation reports an empty profile name.
                        if ( prof.MinTime != MinTime || prof.MaxTime != MaxTime ||
                            prof.VLANId != VLANId || prof.VLANPriority != VLANPriority )
                            return string.Empty;
                        return prof.Name;
                    }
                    // Manually adjustable profiles.
                    if ( ( prof.Name == profileName ) && ( prof.Name == MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) ) )
                    {
                        // For the manually adjustable profile, a standard profile with the same
                        // four values is reported in its place when one exists.
                        profSet = GOOSEProfileTools.GetProfileByProperties( MinTime, MaxTime, VLANId, VLANPriority );
                        if ( profSet != null )
                            return profSet.Name;
                        return prof.Name;
                    }
                }
                return string.Empty;
            }
            set
            {
                SetPrivateStringValueByPosition( value, 4 );
            }
        }

        private void RenamePrivateGSEContent( string oldValue, string newValue )
        {
            foreach ( SclConnectedAP connAp in Subnetwork.ConnectedAPs )
            {
                if ( connAp == null )
                    continue;

                foreach ( SclPrivate priv in connAp.Privates )
                {
                    if ( priv == null || priv.type != "Siemens-Application-GSEControl" )
                        continue;

                    // Check usage of this private for this app.
                    string[] parts = PrivateTools.Parse( priv, 4 );
                    // Only GSE control privates that still name the old application are renamed;
                    // privates of other applications are left alone.
                    if ( oldValue == parts[ 0 ] )
                        PrivateTools.ChangeContent( priv, 0, newValue );
                }
            }
        }

        #region Methods for GOOSE - MinTime-MaxTime-VLAN Settings

        public override int MaxTime
        {
            get
            {
                return GetFirstMaxTime();
            }
            set
            {
                // The setter writes the private only; the getter reads GSEs when data sets exist,
                // so a set value may not be read back.
                SetPrivateStringValueByPosition( value.ToString( CultureInfo.InvariantCulture ), 7 );
            }
        }
        /// <summary>
        /// Tries to get a valid MaxTime for all Data Sets
        /// </summary>
        private int GetFirstMaxTime()
        {
            int maxTime = -1;
            // Passing true stops the data set search at the first match, so at most one data set
            // is checked here.
            SclDataSet[] dataSets = GetDataSets( true );
            // If no dataset get internal settings
            if ( dataSets.Length == 0 )
            {
                // No data set -> get values from preset.
                GOOSEProfile goosePreset = GOOSEProfileTools.GetProfileByName( ProfileName );
                // If preset gets a profile of the standard-settings.
                // Do a search for a match to maxtime and mintime to get the reference.
                if ( goosePreset != null )
                {
                    // Only the manually adjustable profile keeps its own timing in the private;
                    // other presets supply fixed values.
                    if ( goosePreset.Name == MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) )
                    {
                        string val = string.Empty;
                        GetGooseSettingsFromPrivate( 7, true, out maxTime, out val );
                        return maxTime;
                    }
                    else
                        return goosePreset.MaxTime;
                }
                else
                    return maxTime;
            }
            // Check all DataSets if max time for all is valid
            bool firstSet = true;
            foreach ( SclDataSet ds in dataSets )
            {
                ArrayList tmpGses = DataSetTools.FindMatchingGSEs( ds );
                foreach ( SclGSE gse in tmpGses )
                {
                    // -1 means "not determinable": a missing MaxTime or differing values among the
                    // GSEs give -1.
                    if ( gse.MaxTime == null )
                        return -1;
                    if ( !firstSet )
                    {
                        if ( maxTime != TextHelper.GetSafeIntFromString( gse.MaxTime.Content ) )
                            return -1; // different values found
                    }
                    else
                        firstSet = false;
                    maxTime = TextHelper.GetSafeIntFromString( gse.MaxTime.Content );
                }
            }
            return maxTime;
        }

        public override int MinTime
        {
            get
            {
                return GetFirstMinTime();
            }
            set
            {
                SetPrivateStringValueByPosition( value.ToString( CultureInfo.InvariantCulture ), 6 );
            }
        }
        /// <summary>
        /// Tries to get a valid MinTime for all Data Sets
        /// </summary>
        private int GetFirstMinTime()
        {
            // -1 is returned when no preset exists, a MinTime is missing, or the GSEs disagree.
            int resultMinTime = -1; // no success: default value
            SclDataSet[] dataSets = GetDataSets( true );
            // No DataSet present
            if ( dataSets.Length == 0 )
            {
                // No data set -> get values from preset.
                GOOSEProfile goosePreset = GOOSEProfileTools.GetProfileByName( ProfileName );
                // If preset gets a profile of the standard-settings
                // Do a search for a match to maxtime and mintime to get the reference.
                if ( goosePreset != null )
                {
                    if ( goosePreset.Name == MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) )
                    {
                        string val = string.Empty;
                        GetGooseSettingsFromPrivate( 6, true, out resultMinTime, out val );
                        return resultMinTime;
                    }
                    else
                        return goosePreset.MinTime;
                }
                else
                    return resultMinTime;
            }
            // Check all DataSets if min time for all DataSets is valid
            bool isFirstSet = true;
            foreach ( SclDataSet ds in dataSets )
            {
                ArrayList tmpGses = DataSetTools.FindMatchingGSEs( ds );
                foreach ( SclGSE gse in tmpGses )
                {
                    if ( gse.MinTime == null )
                        return -1;
                    if ( !isFirstSet )
                    {
                        if ( resultMinTime != TextHelper.GetSafeIntFromString( gse.MinTime.Content ) )
                            return -1; // different min time found
                    }
                    else
                        isFirstSet = false;
                    resultMinTime = TextHelper.GetSafeIntFromString( gse.MinTime.Content );
                }
            }
            return resultMinTime;
        }

        public override string VLANId
        {
            get
            {
                return GetFirstVLANId();
            }
            set
            {
                SetPrivateStringValueByPosition( value, 8 );
            }
        }
        /// <summary>
        /// Tries to get a valid VLANId for all Data Sets
        /// </summary>
        private string GetFirstVLANId()
        {
            // An empty string means the VLAN-Id is unknown or differs between GSEs.
            string vlanid = string.Empty;
            SclDataSet[] dataSets = GetDataSets( true );
            // If no dataset get internal settings
            if ( dataSets.Length == 0 )
            {
                // No data set -> get values from preset.
                GOOSEProfile goosePreset = GOOSEProfileTools.GetProfileByName( ProfileName );
                // If preset gets a profile of the standard-settings
                // Do a search for a match to maxtime and mintime to get the reference.
                if ( goosePreset != null )
                {
                    if ( goosePreset.Name == MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) )
                    {
                        int maxTime = 0;
                        GetGooseSettingsFromPrivate( 8, false, out maxTime, out vlanid );
                        return vlanid;
                    }
                    else
                        return goosePreset.VLANId;
                }
                else
                    return vlanid;
            }
            // Check all DataSets if VLAN-ID is valid
            bool isFirstSet = true;
            foreach ( SclDataSet ds in dataSets )
            {
                ArrayList gSEs = DataSetTools.FindMatchingGSEs( ds );
                foreach ( SclGSE gse in gSEs )
                {
                    if ( gse == null || gse.Address == null )
                        return string.Empty;
                    string tmp = string.Empty;
                    // If several VLAN-ID entries exist, the last one wins; a GSE without one
                    // counts as an empty string.
                    foreach ( SclP p in gse.Address.Ps )
                        if ( p.type == "VLAN-ID" )
                            tmp = p.Content;
                    if ( !isFirstSet )
                    {
                        if ( vlanid != tmp )
                            return string.Empty;
                    }
                    else
                        isFirstSet = false;
                    vlanid = tmp;
                }
            }
            return vlanid;
        }

        public override string VLANPriority
        {
            get
            {
                return GetFirstVLANPriority();
            }
            set
            {
                SetPrivateStringValueByPosition( value, 9 );
            }
        }

        public override bool AppIdMACAddrCoupling
        {
            get
            {
                int resDummy;
                string resultStr;
                // Position 10 is beyond the ten entries written on creation, so older privates
                // fall back to the coupled default.
                GetGooseSettingsFromPrivate( 10, false, out resDummy, out resultStr );
                if ( resultStr == null || resultStr.Length == 0 )
                    return true; // default is "AppIdMacAddrCoupled"
                if ( resultStr == "LinearMACAddresses" )
                    return false;
                return true;
            }
            set
            {
                // Only "LinearMACAddresses" is stored; coupling is stored as an empty entry, the
                // same as the default.
                if ( !value )
                    SetPrivateStringValueByPosition( "LinearMACAddresses", 10 );
                else
                    SetPrivateStringValueByPosition( string.Empty, 10 );
            }
        }

        /// <summary>
        /// Tries to get a valid VLANPriority for all Data Sets
        /// </summary>
        private string GetFirstVLANPriority()
        {
            string vlanPrio = string.Empty;
            SclDataSet[] dataSets = GetDataSets( true );
            // If no dataset get internal settings
            if ( dataSets.Length == 0 )
            {
                // No data set -> get values from preset.
                GOOSEProfile goosePreset = GOOSEProfileTools.GetProfileByName( ProfileName );
                // If preset gets a profile of the standard-settings
                // Do a search for a match to maxtime and mintime to get the reference.
                if ( goosePreset != null )
                {
                    if ( goosePreset.Name == MessageTable.GetText( "ApplicationProfile.PriorityManuallyAjustableAsString" ) )
                    {
                        int maxTime = 0;
                        GetGooseSettingsFromPrivate( 9, false, out maxTime, out vlanPrio );
                        return vlanPrio;
                    }
                    else
                        return goosePreset.VLANPriority;
                }
                else
                    return vlanPrio;
            }
            // Check all DataSets if VLAN-priority is valid
            bool isFirstSet = true;
            foreach ( SclDataSet ds in dataSets )
            {
                ArrayList gSEs = DataSetTools.FindMatchingGSEs( ds );
                foreach ( SclGSE gse in gSEs )
                {
                    if ( gse == null || gse.Address == null )
                        return string.Empty;
                    string tmp = string.Empty;
                    // A GSE without a VLAN-PRIORITY entry counts as empty and so must match other
                    // empty entries.
                    foreach ( SclP p in gse.Address.Ps )
                        if ( p.type == "VLAN-PRIORITY" )
                            tmp = p.Content;
                    if ( !isFirstSet )
                    {
                        if ( vlanPrio != tmp )
                            return string.Empty;
                    }
                    else
                        isFirstSet = false;
                    vlanPrio = tmp;
                }
            }
            return vlanPrio;
        }

        #endregion

        public override SclSubNetwork Subnetwork
        {
            get
            {
                return ( ( (Scl)m_Priv ).Parent as SclSubNetwork );
            }
        }
        public override bool IsSiemensApplication
        {
            get
            {
                return true;
            }
        }
        public override SclDataSet[] DataSets
        {
            get
            {
                return GetDataSets( false );
            }
        }
        /// <summary>
        /// Returns the data sets referenced by GSEs whose ldInst and cbName match a GSE control
        /// private naming this application.
        /// </summary>
        private SclDataSet[] GetDataSets( bool returnOnlyFirst )
        {
            string appName = Name;
            ArrayList resultArr = new ArrayList();
            foreach ( SclConnectedAP connAp in Subnetwork.ConnectedAPs )
            {
                foreach ( SclPrivate priv in connAp.Privates )
                {
                    // Find all private GSEs
                    if ( priv.type != "Siemens-Application-GSEControl" )
                        continue;

                    // Check usage of this private for this app
                    string[] resultTab = PrivateTools.Parse( priv, 4 );
                    if ( resultTab[ 0 ] != appName )
                        continue;
                    foreach ( SclGSE tmpGse in connAp.GSEs )
                        // All GSEs contained in instance of this private. 
                        if ( tmpGse.ldInst == resultTab[ 1 ] &&
                            tmpGse.cbName == resultTab[ 2 ] &&
                            tmpGse.RefGSEControl != null &&
                            tmpGse.RefGSEControl.RefDataSet != null )
                        {
                            //  tmpGse.RefGSEControl.RefDataSet is a reference
                            resultArr.Add( tmpGse.RefGSEControl.RefDataSet );
                            // Returns after the first hit, so callers with true get an array of
                            // length 0 or 1.
                            if ( returnOnlyFirst )
                                return (SclDataSet[])resultArr.ToArray( typeof( SclDataSet ) );
                        }
                }
            }
            return (SclDataSet[])resultArr.ToArray( typeof( SclDataSet ) );
        }
        public override ApplicationType AppType
        {
            get
            {
                return ApplicationType.GooseSiemensApplication;
            }
        }
        public override PublishResultCode IsControlBlockCreationAllowed( SclLNBase sourceLn )
        {
            if ( sourceLn == null )
                return PublishResultCode.InvalidArguments;

            SclIED ied = sourceLn.get_Parent( (SclClassIdNet)61 ) as SclIED;
            // Is this IED allowed creating controlblocks
            if ( !IEDTools.IsGooseCapable( ied, true ) )
                return PublishResultCode.GooseConfigurationNotAllowed;
            // Is max number of allowed controlblocks reached
            int maxCBCount = IEDTools.GetMaxGooseControlBlockCount( ied );
            // A device reporting a maximum of zero may publish no control block at all.
            if ( maxCBCount == 0 )
                return PublishResultCode.GooseMaxNumberReached;
            // The count covers every LN0 in the device, not only this application, so other
            // applications use up the same limit.
            return GetGSEContolCount( ied ) < maxCBCount ? PublishResultCode.CreationAllowed : PublishResultCode.GooseMaxNumberReached;
        }
        /// <summary>
        /// Get the control block creation count of all goose applications
        /// for all LDs in an IED (with LN0)
        /// </summary>
        private int GetGSEContolCount( SclIED ied )
        {
            if ( ied == null )
                return 0;

            int resultCount = 0;
            foreach ( SclAccessPoint ap in ied.AccessPoints )
            {
                if ( ap.Server == null )
                    continue;

                foreach ( SclLDevice lDevice in ap.Server.LDevices )
                    if ( lDevice.LN0 != null ) // Is in NetDim only as optional!
                        resultCount += lDevice.LN0.GSEControlCount;
            }
            return resultCount;
        }

        private void GetGooseSettingsFromPrivate( int pos, bool isResultInt, out int resultAsInt, out string resultAsStr )
        {
            resultAsInt = -1;
            resultAsStr = string.Empty;
            ArrayList privs = SubnetworkTools.GetAllPrivatesByType( "Siemens-Application" );
            // Get the requested value from the private of this application
            string appName = Name;
            foreach ( SclPrivate priv in privs )
            {
                if ( priv == null )
                    continue;
                string[] entriesText = PrivateTools.Parse( priv, PrivateTools.PrivateSubApplicationPropCount );
                // Entries are indexed by pos, so a length equal to pos would pass this check yet
                // give no entry.
                if ( entriesText.Length >= pos && appName == entriesText[ 0 ] )
                {
                    // Applications with the same name on other subnets are skipped by comparing
                    // the parent subnet.
                    if ( Subnetwork == ( (Scl)priv ).get_Parent( (SclClassIdNet)101 ) )
                    {
                        string entryText = entriesText[ pos ];
                        if ( isResultInt )
                        {
                            // A non-numeric entry throws here, and an empty one gives 0 rather
                            // than -1.
                            int entryInt = Convert.ToInt32( entryText, CultureInfo.InvariantCulture );
                            // Negative stored values are skipped so that a later private with the
                            // same name may supply a valid one.
                            if ( entryInt > -1 ) // Has to be a valid value
                            {
                                resultAsInt = entryInt;
                                break;
                            }
                        }
                        else
                        {
                            resultAsStr = entryText;
                            break;
                        }
                    }
                }

            }
        }
    }
}
