/*
 * Holds the configuration preset tree that XmlSerializer reads and writes, with ConfPreset as the
 * XML root and each nested class mapped to one child element. Every field has an initializer, so a
 * freshly constructed tree is a complete set of defaults. Elements absent from a loaded file keep
 * these defaults, because the serializer builds each object with its parameterless constructor
 * before filling in the elements it finds. ClientLNHelper reads ReportPreset through
 * ConfPresetManager.Instance.Preset and substitutes a new ReportPresets when any link in that
 * chain is null. Client LN checks therefore still run with the defaults below.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
    /// <summary>
    /// The root element lives in the ConfPresets namespace, but every child is marked Unqualified.
    /// Child elements are written without that namespace, so a hand-edited file must leave them
    /// unprefixed to load.
    /// </summary>
    [XmlRootAttribute(Namespace = "Siemens.Fenbelia.Syskon.ConfPresets", IsNullable = false)]
    public class ConfPreset 
    {
        /// <summary>
        /// Starts empty, so no extra prefixes are declared unless a caller adds them before
        /// serializing.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();
        /// <summary>
        /// Written as the xsi:schemaLocation attribute. The value is a space-separated pair of
        /// namespace and schema file, as XML Schema instance requires.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string schemaLocation = "Siemens.Fenbelia.Syskon.ConfPresets ConfPresets.xsd";

        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CommunicationPreset CommunicationPresets = new CommunicationPreset();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public HeaderPresets HeaderPreset = new HeaderPresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public ValidationPresets ValidationPreset = new ValidationPresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CachePresets CachePreset = new CachePresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public ExportPresets ExportPreset = new ExportPresets();
    }

    
    public class CommunicationPreset
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubnetworkPresets SubnetworkPreset = new SubnetworkPresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public ReportPresets ReportPreset = new ReportPresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public GOOSEPresets GOOSEPreset = new GOOSEPresets();
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public IEDPresets IEDPresetContainer = new IEDPresets();
    }

    /// <summary>
    /// Address values written into the Address of a new connected access point.
    /// </summary>
    public class IEDPresets
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string AddressIP = string.Empty;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string AddressSubnet = "255.255.255.0";
    }

    public class GOOSEPresets
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MaxFCDA = 23;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int AppIdMin = 0;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int AppIdMax = 63;
        
        /// <summary>
        /// With no wrapper element, each profile appears as a repeated GOOSEProfile sibling
        /// directly inside the GOOSE preset.
        /// </summary>
        [XmlElement("GOOSEProfile", Form=XmlSchemaForm.Unqualified)]
        public GOOSEProfile[] GOOSEProfiles = new GOOSEProfile[]{};

        /// <summary>
        /// Each Min/Max pair gives inclusive bounds for one GOOSE parameter. For example, VLAN
        /// priority runs 0 to 7 and VLAN id 0 to 4095, the ranges of the 3-bit and 12-bit fields in
        /// an IEEE 802.1Q tag.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MinTimeMin = 1;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MinTimeMax = 3600000;
        
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MaxTimeMin = 10;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MaxTimeMax = 3600000;

        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int VlanIdMin = 0;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int VlanIdMax = 4095;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int VlanPrioMin = 0;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int VlanPrioMax = 7;

        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int ConfRevMin = 0;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int ConfRevMax = 1000000;
    }

    public class GOOSEProfile
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string Name = string.Empty;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string RessourceKey = string.Empty;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MaxTime = 1;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MinTime = 10000; // ms
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string VLANId = "001";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string VLANPriority = string.Empty;
        
        // Defines J_LE_GOOSE or J_NL_GOOSE.
        public int PropertyType=8;
    }

    public class ReportPresets
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int MaxFCDA = 100;
        /// <summary>
        /// When false, CreateClientLnIfNecessary returns DisabledInConfigFile once the limit check
        /// passes, so no ClientLN entry is added.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool CreateClientLNs = false;
        /// <summary>
        /// When false, CheckReportEnabledMax returns DisabledInConfigFile at once, and
        /// CreateClientLnIfNecessary skips the limit check.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool CheckReportEnabledMax = true;
        /// <summary>
        /// Selects what is counted against RptEnabled max: distinct destination LNs when true,
        /// distinct destination IEDs when false. Example with max 2 and this false: datasets
        /// already allocated to two IEDs make a destination in a third IED fail as
        /// MaxClientLNsExceeded. A destination in one of those two IEDs still passes.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool CheckReportEnabledMaxScopeLN = false;
        /// <summary>
        /// Used as the ClientLN ldInst when the destination LN has no LDevice parent. ReferencesLN
        /// also accepts this value, an empty ldInst or "LD0" as a match for such a destination.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string ClientLnNoLdString = "NoLD";
    }

    public class SubnetworkPresets
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string SubnetworkMask = "255.255.255.0";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public int Bitrate = 100;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string Type = "8-MMS";	// type of subnetwork

        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string PrivateAddressType = "IP";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string AutoAddressStartAddress = "172.16.0.1";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string StandardGateway = "172.16.0.254";
    }

    public class HeaderPresets
    {
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string NameStructure = "IEDName";
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public string HItemWho_FenbeliaUserRegistryEntry_Prefix = "Licenced FENBELIA user: ";
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public string HItemWhy_FenbeliaAutomatic = "Automatic Fenbelia IEC61850 Configurator Startup";
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public string HItemWhy_FenbeliaUserAction = "Fenbelia IEC61850 Configurator User Action";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string HItem_ToolName = "Siemens Fenbelia IEC61850 Configurator, Fenbelia Version: ";

		[XmlElement(Form=XmlSchemaForm.Unqualified)] public HItemWho_Configs HItemWho_Config = new HItemWho_Configs(); 
    }

	public class HItemWho_Configs
	{
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ShowFENBELIALicenseInfo = true;
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ShowMachineName = false;
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ShowMachineLogin = false;
		[XmlElement(Form=XmlSchemaForm.Unqualified)] public string UserDefText = "";
	}

    public class ValidationPresets
    {
        /// <summary>
        /// These paths are relative and use Windows separators, so they must be resolved against a
        /// base directory before use.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string RelativeSCLSchemaPath = "IEC61850\\SCL.xsd"; 
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string RelativeSCDSchemaPath = "IEC61850\\SCL.xsd";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string RelativeICDSchemaPath = "IEC61850-ICD\\SCL.xsd"; 
        
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ValidationDuringConf = true;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ValidationScdExport = true;
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public bool ValidationScdImport = true;
        
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string ScdXmlnsEntry = "http://www.iec.ch/61850/2003/SCL";
        [XmlElement(Form=XmlSchemaForm.Unqualified)] public string ScdXmlnsXsiEntry = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Each array entry becomes its own ScdXsiSchemaLocationEntry element. Each entry holds a
        /// namespace and a schema location separated by a space.
        /// </summary>
        [XmlElement("ScdXsiSchemaLocationEntry", Form=XmlSchemaForm.Unqualified)] public string[] ScdXsiSchemaLocationEntries = new string[] {
            "http://www.iec.ch/61850/2003/SCL S:\\SiproIEC\\SCLLIB\\product\\XMLSchema\\SCL.xsd"}; 
    }
}
