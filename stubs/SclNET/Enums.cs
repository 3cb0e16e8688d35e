// Stands in for the outside SCL object-model library (Siemens.Siprotec.SclNET): its enums and delegate.
namespace Siemens.Siprotec.SclNET
{
  /// <summary>Receives parser texts in pieces; an empty string ends one message.</summary>
  public delegate void TextEventHandler(string text);

  /// <summary>Class ids: element kinds (IED = 61 and SubNetwork = 101, as the code casts them), pseudo nodes and groups; the other names are aliases.</summary>
  public enum SclClassIdNet
  {
    None, SCL, Header, History, Hitem, Text, Private, Substation, VoltageLevel, Voltage, Bay, PowerTransformer,
    TransformerWinding, TapChanger, ConductingEquipment, SubEquipment, GeneralEquipment, ConnectivityNode, Terminal,
    Function, SubFunction, LNode, Communication, BitRate, ConnectedAP, Address, P, GSE, SMV, MinTime, MaxTime,
    // not elements
    File, ProcessingInstruction, Value, Ref, RefConnectedAP, RefExtRefLN, RefControlBlock,
    // groups, tested with IsClass only
    LNBase, ControlBlock, Equipment, Unique, AnyContent,
    // kinds no node of this model has
    LNSET, DigSIlatch, LogControlType, ReportControlType, ProcessLink, SubscriberGSE, ConnectedAPPrivate, PReference, ItemMinTime,
    IED = 61, Services, AccessPoint, Server, LDevice, LN0, LN, DataSet, FCDA, GSEControl, IEDName, ReportControl, TrgOps,
    OptFields, RptEnabled, ClientLN, LogControl, SampledValueControl, Inputs, ExtRef, DOI, SDI, DAI, Val, SAddr, ConfLNs,
    DataTypeTemplates, LNodeType, DO, DOType, SDO, DA, DAType, BDA, EnumType, EnumVal, LNRef,
    SubNetwork = 101,

    NONE = None, SCL_None = None,
    SclSCL = SCL, SCLSCL = SCL, SCLSCLClassId = SCL, SclRoot = SCL, SCL_CLASS_ROOT = SCL,
    SclText = Text, TEXT = Text,
    PRIVATE = Private, PrivateBase = Private, SclPrivate = Private, SCL_CLASS_PRIVATE = Private, SCLPrivateClassId = Private,
    SclSubstation = Substation, SCL_SUBSTATION = Substation, CLASS_SCLSUBSTATION = Substation,
    SclVoltageLevel = VoltageLevel, SCL_VOLTAGE_LEVEL = VoltageLevel, SCLVOLTAGELEVEL = VoltageLevel,
    SclVoltage = Voltage, BAY = Bay, SclBay = Bay, SCL_BAY = Bay,
    SclPowerTransformer = PowerTransformer, SCL_POWERTRANSFORMER = PowerTransformer,
    SclTransformerWinding = TransformerWinding, SCL_TRAFOWINDING = TransformerWinding,
    SclTapChanger = TapChanger, SCL_TAPCHANGER = TapChanger,
    SclConductingEquipment = ConductingEquipment, SCL_CONDUCTINGEQUIPMENT = ConductingEquipment,
    SclSubEquipment = SubEquipment, SCL_SUBEQUIPMENT = SubEquipment,
    SclGeneralEquipment = GeneralEquipment, SCL_GENERALEQUIPMENT = GeneralEquipment,
    SclConnectivityNode = ConnectivityNode, SCL_CONNODE = ConnectivityNode,
    SclTerminal = Terminal, SCL_TERMINAL = Terminal, TERMINAL = Terminal, SCL_CLASS_SCL_SMV_PTDP = Terminal,
    SclFunction = Function, SCL_FUNCTION = Function, SclSubFunction = SubFunction, SCL_SUBFUNCTION = SubFunction,
    SclLNode = LNode, LNODE = LNode, Lnode = LNode, CLASS_SCLLNODE = LNode,
    SclCommunication = Communication,
    SUBNETWORK = SubNetwork, sclSubNetwork = SubNetwork, SclSubNetwork = SubNetwork, SCL_SUBNETWORK = SubNetwork, eType_SubNetwork = SubNetwork,
    SclConnectedAP = ConnectedAP, scl_SclConnectedAP = RefConnectedAP, CID_SCL_CONNECTEDAP = ConnectedAP, eType_ConnectedAP = ConnectedAP, Connected = ConnectedAP,
    SclAddress = Address, eType_P = P, scl_SclP = P,
    Gse = GSE, SclGSE = GSE, CID_SCL_GSE = GSE, eType_GSE = GSE, eType_ItemMinTime = ItemMinTime,
    SclIED = IED, sclIED = IED, SCL_IED = IED, CID_SCL_IED = IED, SCLIEDClassId = IED,
    sclAccessPoint = AccessPoint, SclAccessPoint = AccessPoint, CID_SCL_ACCESSPOINT = AccessPoint, SCL_CLASS_ACCESS_POINT = AccessPoint,
    CLASSID_AccessPoint = AccessPoint, SCLAccessPointClassId = AccessPoint,
    SclServer = Server, SCL_CLASS_SERVER = Server, CLASSID_Server = Server,
    SclLDevice = LDevice, CID_SCL_LDEVICE = LDevice, SCL_CLASS_LDEVICE = LDevice, LogicalDevice = LDevice, LogDevice = LDevice, BASE_LD = LDevice,
    sclLN0 = LN0, SclLN0 = LN0, CLASSID_LN0 = LN0, BASE_LN = LN0, SclLN = LN, CLASSID_LN = LN,
    SCL_DATASET = DataSet, eType_DataSet = DataSet, SclFCDA = FCDA,
    SclGSEControl = GSEControl, CID_SCL_GSECONTROL = GSEControl, SCL_CLASS_GSE_CTRL = GSEControl, eType_GSEControl = GSEControl, GOOSE = GSEControl,
    SclReportControl = ReportControl, SCLREPORTCONTROL = ReportControl, CID_SCL_REPORTCONTROL = ReportControl, eType_ReportControl = ReportControl,
    ReportControlBlock = ReportControl, RPT = ReportControl, SCLReportControlClassId = ReportControl,
    SclLogControl = LogControl, SclSampledValueControl = SampledValueControl,
    extRef = ExtRef, EXTREF = ExtRef, SclExtRef = ExtRef, SCL_CLASS_EXT_REF = ExtRef,
    SclDOI = DOI, CLASSID_DOI = DOI, SCL_CLASS_DOI = DOI,
    lnodeType = LNodeType, LNType = LNodeType, SclDO = DO, CLASSID_DO = DO, SCL_CLASS_DO = DO,
    doType = DOType, daType = DAType, enumType = EnumType,
    SCLFILE = File, FileBase = File, SCL_Val = Value,
    SCL_Ref = Ref, SCL_CLASS_SCL_PPROTOCOL = Ref, SCL_CLASS_REF_CONNECTED_AP = RefConnectedAP, SCL_CLASS_REF_EXT_REF_LN = RefExtRefLN,
    CID_SCL_CONTROL_BLOCK_REF = RefControlBlock, CONTROL = RefControlBlock,
    sclLNBase = LNBase, SclLNBase = LNBase, LogicalNode = LNBase, SCL_CLASS_LN = LNBase,
    SclEquipment = Equipment, SCL_UNIQUE = Unique, SclAnyContent = AnyContent,
    CID_SCL_LOGCONTROLTYPE = LogControlType, CID_SCL_REPORTCONTROLTYPE = ReportControlType, SclProcessLink = ProcessLink,
    SCL_PReference = PReference
  }

  /// <summary>Name ids: attribute and element names (in the order of SclClasses.NameIds), then aliases.</summary>
  public enum SclNameIdNet
  {
    NONE, name, desc, type, appID, buffered, confRev, rptID, iedName, ldInst, prefix, lnClass, lnInst, doName, daName, intAddr,
    phase, substationName, version, encoding, Xsitype, XMLNameSpaceDefScd, XMLINameSpaceInstanceScd, XMLINameSpaceInstanceLocationScd,
    SCL, Text, Server, SclLN0, SclLNRef, BitRate, MinTime, MaxTime, Voltage,
    // the text content of the element itself, and its reference; a name no node of this model has
    sclNIDPrivateContent, REQ_TYPE, ItemMinTime,

    Name = name, NAME = name, ID_NAME = name, ValueName = name, Id = name,
    Desc = desc, DESC = desc, Description = desc, ID_DESC = desc, Type = type, AttributeType = type,
    BUFFERED = buffered, RPTID = rptID, IEDName = iedName, IEDNAME = iedName, SclIEDName = iedName,
    LDINST = ldInst, SclLDInst = ldInst, PREFIX = prefix, SclLNPrefix = prefix, LNCLASS = lnClass, SclLNClass = lnClass,
    LNINST = lnInst, SclLNInst = lnInst, extrefDoName = doName, extrefDaName = daName, extrefIntAddr = intAddr,
    Phase = phase, SubstationName = substationName, Version = version, Encoding = encoding,
    eNameId_Xsitype = Xsitype, scl_LNID_P_tP_APPID = Xsitype, scl_LNID_P_tP_MAC_Address = Xsitype,
    scl_LNID_P_tP_VLAN_ID = Xsitype, scl_LNID_P_tP_VLAN_PRIORITY = Xsitype,
    TEXT = Text, SclSclText = Text, TEXT_ITEM = Text, ValueText = Text, ACCESSPOINT = Text,
    ElementBitRate = BitRate, eNameId_BitRate = BitRate, eNameId_MinTime = MinTime, eNameId_ItemMinTime = ItemMinTime,
    eNameId_MaxTime = MaxTime, eNameId_Voltage = Voltage, RefLNBase = REQ_TYPE, Reference = REQ_TYPE
  }

  /// <summary>Attribute ids of GetStringVal / SetStringVal.</summary>
  public enum SclAttributeIdNet { ID }

  /// <summary>Attributes common to all elements.</summary>
  public enum SCLCommonAttribsNet { reftext }

  /// <summary>Results; every success spelling is one value.</summary>
  public enum SclErrorNet
  {
    Success, Error,
    SUCCESS = Success, SuccessNet = Success, None = Success, NoError = Success, NO_ERROR = Success, no_Error = Success,
    err_noError = Success, ErrorNone = Success, OK = Success, SCL_NO_ERROR = Success, SCL_OK = Success, SCL_OKAY = Success,
    sclErrOK = Success, SclErrOk = Success, SclNoError = Success, sclOk = Success, SclOk = Success
  }
}

namespace Siemens.Siprotec.XmlParserNET
{
  /// <summary>File formats; all are plain SCL XML here.</summary>
  public enum FileFormatNet { XML, XML10 = XML, CURRENT_FILE_FORMAT = XML, Scd = XML, FileFormatSclProject = XML }
}

namespace SiproScl
{
  /// <summary>Kinds of private content the code stores.</summary>
  public enum PrivateContent { REPORTAPP_UNBUFFERED = 4, REPORTAPP_CLIENTBINDING = 5 }
}
