using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary> Type safe helper functions for SclHeader objects. </summary>
    class HeaderTools
    {
        #region Initialization

        /// <summary> Name of this tool. </summary>
        private static string m_toolName = ConfPresetManager.Instance.Preset.HeaderPreset.HItem_ToolName;
        protected HeaderTools( ) { }
        /// <summary> Returns the name of the Tool and version. </summary>
        public static string ToolVersion
        {
            // Used as the header toolID and written again by UpdateHeader when empty.
            get { return m_toolName + " " + Application.ProductVersion + " " + Application.ProductName; }
        }
        #endregion
        #region Properties

        /// <summary> Returns the header. </summary>
        public static SclHeader Header
        {
            get
            {
                if ( SclObjectFinder.ScdScl == null )
                    return null;
                return SclObjectFinder.ScdScl.Header;
            }
        }
        #endregion
        #region Methods

        /// <summary> Initialize the header. </summary>
        public static bool InitializeHeader( )
        {
            // Assumes the SCD object exists; a null ScdScl throws here rather than returning
            // false.
            if ( SclObjectFinder.ScdScl.Header == null )
                SclObjectFinder.ScdScl.CreateHeader( -1 );
            if ( !ProjectFileManager.Instance.IsValid )
                return false;
            // Default Settings.
            if ( ProjectFileManager.Instance.IEC61850StationInfo.HierName != null )
                Header.id = ProjectFileManager.Instance.IEC61850StationInfo.Name;
            else
                Header.id = "";

			SclText txt = Header.CreateText( -1 );
			if ( txt == null )
				return false;
            txt.Content = ProjectFileManager.Instance.IEC61850StationInfo.Name;

            // version = description
            Header.version = "1";
            // revision = users version : do not increment!
            Header.revision = "";
            // toolID = name and version of this tool
            Header.toolID = ToolVersion;
            // nameStructure: Select 'IEDName' for a IED based ICD, select 'ObjectReference' for a substation based SCD, otherwise select 'ASName' .
            Header.nameStructure = ConfPresetManager.Instance.Preset.HeaderPreset.NameStructure;
            return true;
        }
        /// <summary> Check the header and update the version and revision. </summary>
        public static bool UpdateHeader( )
        {
            if ( Header == null )
                return false;
            if ( !ProjectFileManager.Instance.IsValid )
                return false;
            // UpdateAttribute: id
            if ( Header.id == null || Header.id == string.Empty )
                Header.id = ProjectFileManager.Instance.IEC61850StationInfo.HierName;
            // UpdateAttribute: Text
            if ( Header.Text == null || Header.get_Value( (SclNameIdNet)SclNameIdNet.SclSclText ) == string.Empty )
                Header.set_Value( (SclNameIdNet)SclNameIdNet.SclSclText, ProjectFileManager.Instance.IEC61850StationInfo.Name );
            // UpdateAttribute: version
            if ( Header.version == null || Header.version == string.Empty )
                Header.version = "1";
            // UpdateAttribute: toolID
            if ( Header.toolID == null || Header.toolID == string.Empty )
                Header.toolID = ToolVersion;
            // UpdateAttribute: nameStructure
            if ( Header.nameStructure == null || Header.nameStructure == string.Empty )
                Header.nameStructure = ConfPresetManager.Instance.Preset.HeaderPreset.NameStructure;
            return true;
        }
        /// <summary> Add a hitem to the header optionally incrementing the revision. </summary>
        public static SclHitem AddHistoryEntry( Siemens.Siprotec.SclNET.SclHeader header, string what, bool automatic )
        {
            // Get header history element or create new hitem.
            if ( header.History == null &&
                header.CreateHistory( -1 ) == null )
                return null;
            // Create new history element.
            SclHitem hitem = header.History.CreateHitem( -1 );
            if ( hitem == null )
                return null;
            // Using the version from the previous history element.
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // The date and time text is formatted in en-US and the previous culture is restored
            // afterwards.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture( "en-US" );
            hitem.version = header.version;
            hitem.revision = header.revision;
            hitem.when = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
            Thread.CurrentThread.CurrentCulture = ci;

            string machineName = "Not obtainable";
            string loginName = "Not obtainable";
            // UserName and MachineName can throw, for example without the needed permission; the
            // placeholder text is kept then.
            try
            {
                loginName = System.Environment.UserName;
                machineName = System.Environment.MachineName;
            }
            catch
            {
            }

            // hitem.who
            if ( FenbeliaRegReader.Instance.IsValid )
            {
                string val = string.Empty;
                // Write the personalized FenbeliaRegistryEntry (if available)
                if ( ConfPresetManager.Instance.Preset.HeaderPreset.HItemWho_Config.ShowFENBELIALicenseInfo )
                {
                    val += ConfPresetManager.Instance.Preset.HeaderPreset.HItemWho_FenbeliaUserRegistryEntry_Prefix;
                    val += " " + FenbeliaRegReader.Instance.Company;
                    val += " " + FenbeliaRegReader.Instance.Name;
                }
                // Write conditonally the machine name or/and the login name additionally
                if ( ConfPresetManager.Instance.Preset.HeaderPreset.HItemWho_Config.ShowMachineName )
                    val += "  Machine: " + machineName;
                if ( ConfPresetManager.Instance.Preset.HeaderPreset.HItemWho_Config.ShowMachineLogin )
                    val += "  User: " + loginName;
                // Additionall the user's prefix 
                val += ConfPresetManager.Instance.Preset.HeaderPreset.HItemWho_Config.UserDefText;
                // The who attribute is set only when the registry reader is valid; otherwise it
                // stays unset.
                hitem.who = val;
            }

            // hitem.why
            // --- Do not localize the values of the following attributes ---
            if ( automatic )
                hitem.why = ConfPresetManager.Instance.Preset.HeaderPreset.HItemWhy_FenbeliaAutomatic;
            else
                hitem.why = ConfPresetManager.Instance.Preset.HeaderPreset.HItemWhy_FenbeliaUserAction;
            // hitem.what
            hitem.what = what;
            // Increment revision number.
            int revision = 1;
            try
            {
                // The revision is read from the scene header, not from the header argument, yet
                // the result is written to the argument.
                revision = int.Parse( Header.revision );
            }
            catch
            {
                // With no parsable revision, numbering continues from the highest revision of the
                // highest history version.
                revision = GetMaxRevisionOfLatestVersion( header );
            }
            // Example: revision "4" becomes "5", and hitem gets "5" although it was given the old
            // value above.
            ++revision;
            header.revision = revision.ToString();
            hitem.revision = header.revision;
            return hitem;
        }

        private static int GetMaxRevisionOfLatestVersion( Siemens.Siprotec.SclNET.SclHeader header )
        {
            int maxVersion = GetMaxVersion( header );
            // A history with no parsable version yields 0, so version 1 is used instead.
            if ( maxVersion == 0 ) // dummy version value not correct
                maxVersion = 1;
            int maxRevision = GetMaxRevision( header, maxVersion );
            return maxRevision;
        }

        private static int GetMaxVersion( Siemens.Siprotec.SclNET.SclHeader header )
        {
            if ( header.History == null )
                return 0;

            int version = 0;
            int iResult;
            foreach ( SclHitem hi in header.History.Hitems )
            {
                iResult = 0;
                // Unparsable versions count as 0 and never raise the maximum.
                try
                {
                    iResult = int.Parse( hi.version );
                }
                    // No meaningful value required to indicate the nature of the problem. 
                catch
                {
                }
                if ( iResult > version )
                    version = iResult;
            }
            return version;
        }

        private static int GetMaxRevision( Siemens.Siprotec.SclNET.SclHeader header, int version )
        {
            if ( header.History == null )
                return 0;

            int revision = 0;
            int iResult;
            foreach ( SclHitem hi in header.History.Hitems )
            {
                // Only entries whose version text exactly matches, like "1" and not "01", are
                // taken into account.
                if ( hi.version != version.ToString( CultureInfo.InvariantCulture ) )
                    continue;
                iResult = 0;
                try
                {
                    iResult = int.Parse( hi.revision );
                }
                    // No meaningful value required to indicate the nature of the problem. 
                catch
                {
                }
                if ( iResult > revision )
                    revision = iResult;
            }
            return revision;
        }
        #endregion
    }
}
