// Stands in for the outside SCL object-model library (Siemens.Siprotec.SclNET): one class per SCL element.
using System.Xml;

namespace Siemens.Siprotec.SclNET
{
  public partial class SclContainer
  {
    protected SclSCL Root { get { return Wrap(Doc.DocumentElement) as SclSCL; } }

    protected SclIED FindIED(string name)
    {
      SclSCL r = Root;
      if (r != null) foreach (SclIED i in r.IEDs) if (i.name == name) return i;
      return null;
    }

    protected static SclLNBase FindLN(SclIED ied, string ldInst, string prefix, string lnClass, string inst)
    {
      if (ied == null) return null;
      string id = prefix + lnClass + inst;
      foreach (SclAccessPoint ap in ied.AccessPoints)
      {
        SclLNBase ln = null;
        if (ap.Server == null) { if (string.IsNullOrEmpty(ldInst)) ln = ap.get_LN(id); }
        else
        {
          SclLDevice ld = ap.Server.get_LDevice(ldInst);
          if (ld != null) ln = lnClass == "LLN0" ? ld.LN0 : ld.get_LN(id);
        }
        if (ln != null) return ln;
      }
      return null;
    }

    protected T FindType<T>(string id) where T : SclContainer
    {
      SclSCL r = Root;
      SclDataTypeTemplates dtt = r == null ? null : r.DataTypeTemplates;
      return dtt == null ? null : dtt.ById<T>(id);
    }

    /// <summary>Writes the address of a logical node into ldInst, prefix, lnClass, lnInst (and iedName).</summary>
    protected void WriteLN(SclContainer target, bool withIed)
    {
      SclLNBase ln = target as SclLNBase;
      if (ln == null) return;
      SclIED ied = ln.get_Parent(SclClassIdNet.IED) as SclIED;
      SclLDevice ld = ln.Parent as SclLDevice;
      if (withIed) A("iedName", ied == null ? null : ied.name);
      A("ldInst", ld == null ? null : ld.inst);
      A("prefix", string.IsNullOrEmpty(ln.prefix) ? null : ln.prefix);
      A("lnClass", ln.lnClass);
      A("lnInst", ln is SclLN0 ? null : ln.inst);
    }

    protected SclLNBase ReadLN(SclIED ied) { return FindLN(ied, A("ldInst"), A("prefix"), A("lnClass"), A("lnInst")); }

    public override string ToString() { return IdNamePath; }
  }

  public class SclSCL : SclContainer
  {
    public SclHeader Header { get { return One<SclHeader>(); } }
    public SclSubstation[] Substations { get { return L<SclSubstation>(); } }
    public int SubstationCount { get { return Cnt<SclSubstation>(); } }
    public SclCommunication Communication { get { return One<SclCommunication>(); } }
    public SclIED[] IEDs { get { return L<SclIED>(); } }
    public int IEDCount { get { return Cnt<SclIED>(); } }
    public SclDataTypeTemplates DataTypeTemplates { get { return One<SclDataTypeTemplates>(); } }
    public SclPrivate[] Privates { get { return L<SclPrivate>(); } }
    public SclHeader CreateHeader(int index) { return C<SclHeader>(index); }
    public SclCommunication CreateCommunication(int index) { return C<SclCommunication>(index); }
    public SclIED CreateIED() { return C<SclIED>(-1); }
    public SclDataTypeTemplates CreateDataTypeTemplates(int index) { return C<SclDataTypeTemplates>(index); }
  }

  public class SclHeader : SclContainer
  {
    public override string Id { get { return Has("id"); } }
    public string id { get { return A("id"); } set { A("id", value); } }
    public string version { get { return A("version"); } set { A("version", value); } }
    public string revision { get { return A("revision"); } set { A("revision", value); } }
    public string toolID { get { return A("toolID"); } set { A("toolID", value); } }
    public string nameStructure { get { return A("nameStructure"); } set { A("nameStructure", value); } }
    public SclText Text { get { return One<SclText>(); } }
    public SclHistory History { get { return One<SclHistory>(); } }
    public SclText CreateText(int index) { return C<SclText>(index); }
    public SclHistory CreateHistory(int index) { return C<SclHistory>(index); }
  }

  public class SclHistory : SclContainer
  {
    public SclHitem[] Hitems { get { return L<SclHitem>(); } }
    public SclHitem CreateHitem(int index) { return C<SclHitem>(index); }
  }

  public class SclHitem : SclContainer
  {
    public string version { get { return A("version"); } set { A("version", value); } }
    public string revision { get { return A("revision"); } set { A("revision", value); } }
    public string when { get { return A("when"); } set { A("when", value); } }
    public string who { get { return A("who"); } set { A("who", value); } }
    public string what { get { return A("what"); } set { A("what", value); } }
    public string why { get { return A("why"); } set { A("why", value); } }
  }

  /// <summary>Elements whose value is their text.</summary>
  public class SclTextElement : SclContainer
  {
    public string Content { get { return Txt; } set { Txt = value; } }
  }

  public class SclText : SclTextElement { }

  public class SclPrivate : SclTextElement
  {
    public string type { get { return A("type"); } set { A("type", value); } }

    /// <summary>The attributes and elements, then the text as a value (name id sclNIDPrivateContent).</summary>
    public override Scl[] Children
    {
      get
      {
        Scl[] l = base.Children;
        foreach (XmlNode c in N.ChildNodes)
          if (c is XmlText) { System.Array.Resize(ref l, l.Length + 1); l[l.Length - 1] = WrapText(N); break; }
        return l;
      }
    }
  }

  /// <summary>Values with unit and multiplier.</summary>
  public class SclUnitElement : SclTextElement
  {
    public string unit { get { return A("unit"); } set { A("unit", value); } }
    public string multiplier { get { return A("multiplier"); } set { A("multiplier", value); } }
  }

  public class SclVoltage : SclUnitElement { }
  public class SclBitRate : SclUnitElement { }
  public class SclMinTime : SclUnitElement { }
  public class SclMaxTime : SclUnitElement { }

  public class SclP : SclTextElement
  {
    public string type { get { return A("type"); } set { A("type", value); } }
  }

  /// <summary>Named elements with desc, Text and Privates.</summary>
  public class SclNamedElement : SclContainer
  {
    public string name { get { return A("name"); } set { A("name", value); } }
    public string desc { get { return A("desc"); } set { A("desc", value); } }
    public SclText Text { get { return One<SclText>(); } }
    public SclPrivate[] Privates { get { return L<SclPrivate>(); } }
    public int PrivateCount { get { return Cnt<SclPrivate>(); } }
    public SclPrivate CreatePrivate() { return C<SclPrivate>(-1); }
    public SclPrivate CreatePrivate(int index) { return C<SclPrivate>(index); }
  }

  public class SclSubstation : SclNamedElement
  {
    public SclVoltageLevel[] VoltageLevels { get { return L<SclVoltageLevel>(); } }
    public int VoltageLevelCount { get { return Cnt<SclVoltageLevel>(); } }
    public SclPowerTransformer[] PowerTransformers { get { return L<SclPowerTransformer>(); } }
    public SclFunction[] Functions { get { return L<SclFunction>(); } }
    public SclVoltageLevel CreateVoltageLevel(int index) { return C<SclVoltageLevel>(index); }
  }

  public class SclVoltageLevel : SclNamedElement
  {
    public SclVoltage Voltage { get { return One<SclVoltage>(); } }
    public SclBay[] Bays { get { return L<SclBay>(); } }
    public int BayCount { get { return Cnt<SclBay>(); } }
    public int LNodeCount { get { return Cnt<SclLNode>(); } }
    public SclBay CreateBay(int index) { return C<SclBay>(index); }
  }

  public class SclBay : SclNamedElement
  {
    public int LNodeCount { get { return Cnt<SclLNode>(); } }
  }

  public class SclPowerTransformer : SclNamedElement { }
  public class SclTransformerWinding : SclNamedElement { }
  public class SclTapChanger : SclNamedElement { }
  public class SclConnectivityNode : SclNamedElement { }
  public class SclFunction : SclNamedElement { }
  public class SclSubFunction : SclNamedElement { }

  public class SclConductingEquipment : SclNamedElement
  {
    public string type { get { return A("type"); } set { A("type", value); } }
  }

  public class SclGeneralEquipment : SclNamedElement
  {
    public string type { get { return A("type"); } set { A("type", value); } }
  }

  public class SclSubEquipment : SclNamedElement
  {
    public string phase { get { return A("phase"); } set { A("phase", value); } }
  }

  public class SclTerminal : SclNamedElement
  {
    public string voltageLevelName { get { return A("voltageLevelName"); } }
    public string bayName { get { return A("bayName"); } }
    public string cNodeName { get { return A("cNodeName"); } }
    public SclConnectivityNode RefConnectivityNode { get { return GetRef<SclConnectivityNode>(); } set { SetRef(value); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }

    internal override SclContainer Resolve()
    {
      string path = Has("connectivityNode");
      string[] p = path != null ? path.Split('/') : new string[] { A("substationName"), A("voltageLevelName"), A("bayName"), A("cNodeName") };
      if (p.Length != 4 || Root == null) return null;
      SclSubstation s = Root.get_ChildById(SclClassIdNet.Substation, p[0]) as SclSubstation;
      SclContainer vl = s == null ? null : s.get_ChildById(SclClassIdNet.VoltageLevel, p[1]) as SclContainer;
      SclContainer bay = vl == null ? null : vl.get_ChildById(SclClassIdNet.Bay, p[2]) as SclContainer;
      return bay == null ? null : bay.get_ChildById(SclClassIdNet.ConnectivityNode, p[3]) as SclConnectivityNode;
    }

    internal override void WriteRef(SclContainer target)
    {
      if (!(target is SclConnectivityNode)) return;
      SclContainer bay = target.Parent, vl = bay == null ? null : bay.Parent, s = vl == null ? null : vl.Parent;
      if (s == null) return;
      A("connectivityNode", s.Id + "/" + vl.Id + "/" + bay.Id + "/" + target.Id);
      A("substationName", s.Id);
      A("voltageLevelName", vl.Id);
      A("bayName", bay.Id);
      A("cNodeName", target.Id);
    }
  }

  public class SclLNode : SclContainer
  {
    public override string Id { get { return null; } }
    public string iedName { get { return A("iedName"); } }
    public string ldInst { get { return A("ldInst"); } }
    public SclText Text { get { return One<SclText>(); } }
    public SclLNBase RefLNBase { get { return GetRef<SclLNBase>(); } set { SetRef(value); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return ReadLN(FindIED(A("iedName"))); }
    internal override void WriteRef(SclContainer target) { WriteLN(target, true); }
  }

  public class SclCommunication : SclNamedElement
  {
    public SclSubNetwork[] SubNetworks { get { return L<SclSubNetwork>(); } }
    public int SubNetworkCount { get { return Cnt<SclSubNetwork>(); } }
    public SclSubNetwork CreateSubNetwork(int index) { return C<SclSubNetwork>(index); }
  }

  public class SclSubNetwork : SclNamedElement
  {
    public string type { get { return A("type"); } set { A("type", value); } }
    public SclBitRate BitRate { get { return One<SclBitRate>(); } }
    public SclConnectedAP[] ConnectedAPs { get { return L<SclConnectedAP>(); } }
    public int ConnectedAPCount { get { return Cnt<SclConnectedAP>(); } }
    public SclBitRate CreateBitRate() { return C<SclBitRate>(-1); }
    public SclText CreateText() { return C<SclText>(-1); }
    public SclConnectedAP CreateConnectedAP(int index) { return C<SclConnectedAP>(index); }
  }

  public class SclConnectedAP : SclNamedElement
  {
    public override string Id { get { return A("iedName") + A("apName"); } }
    public string iedName { get { return A("iedName"); } }
    public string apName { get { return A("apName"); } }
    public SclAddress Address { get { return One<SclAddress>(); } }
    public SclGSE[] GSEs { get { return L<SclGSE>(); } }
    public int GSECount { get { return Cnt<SclGSE>(); } }
    public SclSMV[] SMVs { get { return L<SclSMV>(); } }
    public SclAddress CreateAddress() { return C<SclAddress>(-1); }
    public SclAddress CreateAddress(int index) { return C<SclAddress>(index); }
    public SclGSE CreateGSE(int index) { return C<SclGSE>(index); }
    public SclSMV CreateSMV(int index) { return C<SclSMV>(index); }
    public SclAccessPoint RefAccessPoint { get { return GetRef<SclAccessPoint>(); } set { SetRef(value); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.RefConnectedAP; } }

    internal override SclContainer Resolve()
    {
      SclIED ied = FindIED(A("iedName"));
      return ied == null ? null : ied.get_ChildById(SclClassIdNet.AccessPoint, A("apName")) as SclAccessPoint;
    }

    internal override void WriteRef(SclContainer target)
    {
      SclAccessPoint ap = target as SclAccessPoint;
      SclIED ied = ap == null ? null : ap.Parent as SclIED;
      if (ied == null) return;
      A("iedName", ied.name);
      A("apName", ap.name);
    }
  }

  public class SclAddress : SclContainer
  {
    public SclP[] Ps { get { return L<SclP>(); } }
    public int PCount { get { return Cnt<SclP>(); } }
    public SclP CreateP() { return C<SclP>(-1); }
    public SclP CreateP(int index) { return C<SclP>(index); }
  }

  /// <summary>GSE and SMV: the address of a control block.</summary>
  public class SclControlAddressElement : SclNamedElement
  {
    public override string Id { get { return A("ldInst") + A("cbName"); } }
    public string ldInst { get { return A("ldInst"); } }
    public string cbName { get { return A("cbName"); } }
    public SclAddress Address { get { return One<SclAddress>(); } }
    public SclAddress CreateAddress(int index) { return C<SclAddress>(index); }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }

    internal override SclContainer Resolve()
    {
      SclConnectedAP cap = Parent as SclConnectedAP;
      SclAccessPoint ap = cap == null ? null : cap.RefAccessPoint;
      SclLDevice ld = ap == null || ap.Server == null ? null : ap.Server.get_LDevice(A("ldInst"));
      SclLN0 ln0 = ld == null ? null : ld.LN0;
      return ln0 == null ? null : ln0.get_ChildById(SclClassIdNet.ControlBlock, A("cbName")) as SclContainer;
    }

    internal override void WriteRef(SclContainer target)
    {
      SclLDevice ld = target.get_Parent(SclClassIdNet.LDevice) as SclLDevice;
      if (ld == null) return;
      A("ldInst", ld.inst);
      A("cbName", target.Id);
    }
  }

  public class SclGSE : SclControlAddressElement
  {
    public SclMinTime MinTime { get { return One<SclMinTime>(); } }
    public SclMaxTime MaxTime { get { return One<SclMaxTime>(); } }
    public SclMinTime CreateMinTime(int index) { return C<SclMinTime>(index); }
    public SclMaxTime CreateMaxTime(int index) { return C<SclMaxTime>(index); }
    public SclGSEControl RefGSEControl { get { return GetRef<SclGSEControl>(); } set { SetRef(value); } }
  }

  public class SclSMV : SclControlAddressElement
  {
    public SclSampledValueControl RefSampledValueControl { get { return GetRef<SclSampledValueControl>(); } set { SetRef(value); } }
  }

  public class SclIED : SclNamedElement
  {
    public string type { get { return A("type"); } }
    public string manufacturer { get { return A("manufacturer"); } }
    public string configVersion { get { return A("configVersion"); } }
    public SclServices Services { get { return One<SclServices>(); } }
    public SclAccessPoint[] AccessPoints { get { return L<SclAccessPoint>(); } }
    public int AccessPointCount { get { return Cnt<SclAccessPoint>(); } }
  }

  public class SclServices : SclContainer
  {
    public SclServiceItem GOOSE { get { return Item("GOOSE"); } }
    public SclServiceItem ConfDataSet { get { return Item("ConfDataSet"); } }
    public SclServiceItem ConfReportControl { get { return Item("ConfReportControl"); } }
    SclServiceItem Item(string name) { return get_ChildByNameId((SclNameIdNet)SclClasses.NameIdOf(name)) as SclServiceItem; }
  }

  /// <summary>A capability of the services of an IED.</summary>
  public class SclServiceItem : SclContainer
  {
    public string max { get { return A("max"); } }
    public string maxAttributes { get { return A("maxAttributes"); } }
    public string modify { get { return Has("modify") ?? "true"; } }
    public string client { get { return A("client"); } }
  }

  public class SclAccessPoint : SclNamedElement
  {
    public string clock { get { return A("clock"); } }
    public string router { get { return A("router"); } }
    public SclServer Server { get { return One<SclServer>(); } }
    public SclLN[] LNs { get { return L<SclLN>(); } }
    public int LNCount { get { return Cnt<SclLN>(); } }
    public SclLNBase get_LN(string id) { return ById<SclLNBase>(id); }
    public string GetParentIedName() { SclIED ied = Parent as SclIED; return ied == null ? null : ied.name; }
  }

  public class SclServer : SclNamedElement
  {
    public SclLDevice[] LDevices { get { return L<SclLDevice>(); } }
    public int LDeviceCount { get { return Cnt<SclLDevice>(); } }
    public SclLDevice get_LDevice(string inst) { return ById<SclLDevice>(inst); }
  }

  public class SclLDevice : SclNamedElement
  {
    public override string Id { get { return Has("inst"); } }
    public string inst { get { return A("inst"); } }
    public SclLN0 LN0 { get { return One<SclLN0>(); } }
    public SclLNBase[] LNBases { get { return L<SclLNBase>(); } }
    public int LNBaseCount { get { return Cnt<SclLNBase>(); } }
    public SclLN[] LNs { get { return L<SclLN>(); } }
    public int LNCount { get { return Cnt<SclLN>(); } }
    public SclLNBase get_LN(string id) { return ById<SclLNBase>(id); }
  }

  /// <summary>LN0 and LN.</summary>
  public abstract class SclLNBase : SclNamedElement
  {
    public override string Id { get { return A("prefix") + A("lnClass") + A("inst"); } }
    public string prefix { get { return A("prefix"); } }
    public string lnClass { get { return A("lnClass"); } }
    public string inst { get { return A("inst"); } }
    public SclDataSet[] DataSets { get { return L<SclDataSet>(); } }
    public int DataSetCount { get { return Cnt<SclDataSet>(); } }
    public SclReportControl[] ReportControls { get { return L<SclReportControl>(); } }
    public int ReportControlCount { get { return Cnt<SclReportControl>(); } }
    public SclLogControl[] LogControls { get { return L<SclLogControl>(); } }
    public SclGSEControl[] GSEControls { get { return L<SclGSEControl>(); } }
    public int GSEControlCount { get { return Cnt<SclGSEControl>(); } }
    public SclDOI[] DOIs { get { return L<SclDOI>(); } }
    public SclInputs Inputs { get { return One<SclInputs>(); } }
    public SclDataSet CreateDataSet(int index) { return C<SclDataSet>(index); }
    public SclReportControl CreateReportControl(int index) { return C<SclReportControl>(index); }
    public SclInputs CreateInputs(int index) { return C<SclInputs>(index); }
    public SclDOI get_DOI(string name) { return ById<SclDOI>(name); }
    public SclReportControl get_ReportControl(string name) { return ById<SclReportControl>(name); }
    public SclLNodeType RefLNodeType { get { return GetRef<SclLNodeType>(); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return FindType<SclLNodeType>(A("lnType")); }
    internal override void WriteRef(SclContainer target) { if (target is SclLNodeType) A("lnType", target.Id); }
  }

  public class SclLN0 : SclLNBase
  {
    public SclSampledValueControl[] SampledValueControls { get { return L<SclSampledValueControl>(); } }
    public SclGSEControl CreateGSEControl(int index) { return C<SclGSEControl>(index); }
  }

  public class SclLN : SclLNBase { }

  public class SclDataSet : SclNamedElement
  {
    public SclFCDA[] FCDAs { get { return L<SclFCDA>(); } }
    public int FCDACount { get { return Cnt<SclFCDA>(); } }
    public SclFCDA CreateFCDA(int index) { return C<SclFCDA>(index); }
  }

  public class SclFCDA : SclContainer
  {
    public override string Id { get { return null; } }
    public string ldInst { get { return A("ldInst"); } }
    public string prefix { get { return A("prefix"); } }
    public string lnClass { get { return A("lnClass"); } }
    public string lnInst { get { return A("lnInst"); } }
    public string doName { get { return A("doName"); } set { A("doName", value); } }
    public string daName { get { return A("daName"); } set { A("daName", value); } }
    public string fc { get { return A("fc"); } set { A("fc", value); } }
    public SclLNBase RefLNBase { get { return GetRef<SclLNBase>(); } set { SetRef(value); } }
    public SclLNBase RefLN { get { return RefLNBase as SclLN; } set { SetRef(value); } }
    public SclLNBase RefLN0 { get { return RefLNBase as SclLN0; } set { SetRef(value); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return ReadLN(get_Parent(SclClassIdNet.IED) as SclIED); }
    internal override void WriteRef(SclContainer target) { WriteLN(target, false); }
  }

  /// <summary>Control blocks: their data set reference.</summary>
  public class SclControlElement : SclNamedElement
  {
    public string datSet { get { return A("datSet"); } set { A("datSet", value); } }
    public string confRev { get { return A("confRev"); } set { A("confRev", value); } }
    public SclDataSet RefDataSet { get { return GetRef<SclDataSet>(); } set { SetRef(value); if (value == null) A("datSet", null); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.RefControlBlock; } }
    internal override SclContainer Resolve() { SclContainer p = Parent; return p == null || datSet.Length == 0 ? null : p.get_ChildById(SclClassIdNet.DataSet, datSet) as SclDataSet; }
    internal override void WriteRef(SclContainer target) { if (target is SclDataSet) A("datSet", target.Id); }
  }

  public class SclGSEControl : SclControlElement
  {
    public string appID { get { return A("appID"); } set { A("appID", value); } }
  }

  public class SclSampledValueControl : SclControlElement { }
  public class SclLogControl : SclControlElement { }

  public class SclReportControl : SclControlElement
  {
    public string buffered { get { return A("buffered"); } set { A("buffered", value); } }
    public string bufTime { get { return A("bufTime"); } set { A("bufTime", value); } }
    public string intgPd { get { return A("intgPd"); } set { A("intgPd", value); } }
    public string rptID { get { return A("rptID"); } set { A("rptID", value); } }
    public SclTrgOps TrgOps { get { return One<SclTrgOps>(); } }
    public SclOptFields OptFields { get { return One<SclOptFields>(); } }
    public SclRptEnabled RptEnabled { get { return One<SclRptEnabled>(); } }
    public SclTrgOps CreateTrgOps(int index) { return C<SclTrgOps>(index); }
    public SclOptFields CreateOptFields(int index) { return C<SclOptFields>(index); }
    public SclRptEnabled CreateRptEnabled(int index) { return C<SclRptEnabled>(index); }
  }

  public class SclTrgOps : SclContainer
  {
    public string dchg { get { return A("dchg"); } set { A("dchg", value); } }
    public string qchg { get { return A("qchg"); } set { A("qchg", value); } }
    public string dupd { get { return A("dupd"); } set { A("dupd", value); } }
    public string period { get { return A("period"); } set { A("period", value); } }
  }

  public class SclOptFields : SclContainer
  {
    public string seqNum { get { return A("seqNum"); } set { A("seqNum", value); } }
    public string timeStamp { get { return A("timeStamp"); } set { A("timeStamp", value); } }
    public string dataSet { get { return A("dataSet"); } set { A("dataSet", value); } }
    public string reasonCode { get { return A("reasonCode"); } set { A("reasonCode", value); } }
    public string dataRef { get { return A("dataRef"); } set { A("dataRef", value); } }
    public string bufOvfl { get { return A("bufOvfl"); } set { A("bufOvfl", value); } }
    public string configRef { get { return A("configRef"); } set { A("configRef", value); } }
  }

  public class SclRptEnabled : SclContainer
  {
    public string max { get { return A("max"); } set { A("max", value); } }
    public SclClientLN[] ClientLNs { get { return L<SclClientLN>(); } }
    public int ClientLNCount { get { return Cnt<SclClientLN>(); } }
    public SclClientLN CreateClientLN(int index) { return C<SclClientLN>(index); }
  }

  /// <summary>Elements that address a logical node of an IED by name.</summary>
  public class SclLNAddressElement : SclContainer
  {
    public override string Id { get { return null; } }
    public string iedName { get { return A("iedName"); } set { A("iedName", value); } }
    public string ldInst { get { return A("ldInst"); } set { A("ldInst", value); } }
    public string prefix { get { return A("prefix"); } set { A("prefix", value); } }
    public string lnClass { get { return A("lnClass"); } set { A("lnClass", value); } }
    public string lnInst { get { return A("lnInst"); } set { A("lnInst", value); } }
    public SclLNBase RefLNBase { get { return GetRef<SclLNBase>(); } set { SetRef(value); } }
    public string GetParentIedName() { SclIED ied = get_Parent(SclClassIdNet.IED) as SclIED; return ied == null ? null : ied.name; }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return ReadLN(FindIED(A("iedName"))); }
    internal override void WriteRef(SclContainer target) { WriteLN(target, true); }
  }

  public class SclClientLN : SclLNAddressElement { }
  public class SclLNRef : SclLNAddressElement { }

  public class SclExtRef : SclLNAddressElement
  {
    public string doName { get { return A("doName"); } set { A("doName", value); } }
    public string daName { get { return A("daName"); } set { A("daName", value); } }
    public string intAddr { get { return A("intAddr"); } set { A("intAddr", value); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.RefExtRefLN; } }
    internal override SclContainer Resolve() { return ReadLN(iedName.Length == 0 ? get_Parent(SclClassIdNet.IED) as SclIED : FindIED(iedName)); }
  }

  public class SclInputs : SclNamedElement
  {
    public SclExtRef[] ExtRefs { get { return L<SclExtRef>(); } }
    public int ExtRefCount { get { return Cnt<SclExtRef>(); } }
    public SclExtRef CreateExtRef(int index) { return C<SclExtRef>(index); }
  }

  public class SclIEDName : SclTextElement
  {
    public SclIED RefIED { get { return GetRef<SclIED>(); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return FindIED(Txt); }
    internal override void WriteRef(SclContainer target) { if (target is SclIED) Txt = target.Id; }
  }

  public class SclDOI : SclNamedElement
  {
    /// <summary>The definition of this DO in the LN type.</summary>
    public SclDO DO
    {
      get
      {
        SclLNBase ln = Parent as SclLNBase;
        return ln == null || ln.RefLNodeType == null ? null : ln.RefLNodeType.get_DO(name);
      }
    }
  }

  public class SclDataTypeTemplates : SclContainer
  {
    public SclLNodeType[] LNodeTypes { get { return L<SclLNodeType>(); } }
    public int LNodeTypeCount { get { return Cnt<SclLNodeType>(); } }
    public SclDOType[] DOTypes { get { return L<SclDOType>(); } }
    public int DOTypeCount { get { return Cnt<SclDOType>(); } }
    public SclDAType[] DATypes { get { return L<SclDAType>(); } }
    public int DATypeCount { get { return Cnt<SclDAType>(); } }
    public SclEnumType[] EnumTypes { get { return L<SclEnumType>(); } }
    public int EnumTypeCount { get { return Cnt<SclEnumType>(); } }
  }

  /// <summary>Data type definitions, identified by their id.</summary>
  public class SclTypeElement : SclNamedElement
  {
    public override string Id { get { return Has("id"); } }
  }

  public class SclLNodeType : SclTypeElement
  {
    public SclDO[] DOs { get { return L<SclDO>(); } }
    public SclDO get_DO(string name) { return ById<SclDO>(name); }
  }

  public class SclDOType : SclTypeElement
  {
    public string cdc { get { return A("cdc"); } }
    public SclDA[] DAs { get { return L<SclDA>(); } }
    public int DACount { get { return Cnt<SclDA>(); } }
    public SclSDO[] SDOs { get { return L<SclSDO>(); } }
    public int SDOCount { get { return Cnt<SclSDO>(); } }
    public SclDA get_DA(string name) { return ById<SclDA>(name); }
    public SclSDO get_SDO(string name) { return ById<SclSDO>(name); }
  }

  public class SclDAType : SclTypeElement
  {
    public SclBDA get_BDA(string name) { return ById<SclBDA>(name); }
  }

  public class SclEnumType : SclTypeElement { }

  /// <summary>DO and SDO: a data object typed by a DOType.</summary>
  public class SclDataObjectElement : SclNamedElement
  {
    public SclDOType RefDOType { get { return GetRef<SclDOType>(); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return FindType<SclDOType>(A("type")); }
    internal override void WriteRef(SclContainer target) { if (target is SclDOType) A("type", target.Id); }
  }

  public class SclDO : SclDataObjectElement { }
  public class SclSDO : SclDataObjectElement { }

  /// <summary>DA and BDA: an attribute typed by a DAType or an EnumType.</summary>
  public class SclDataAttributeElement : SclNamedElement
  {
    public string fc { get { return A("fc"); } }
    public SclDAType RefDAType { get { return GetRef<SclDAType>(); } }
    internal override SclClassIdNet RefKind { get { return SclClassIdNet.Ref; } }
    internal override SclContainer Resolve() { return A("bType") == "Enum" ? (SclContainer)FindType<SclEnumType>(A("type")) : FindType<SclDAType>(A("type")); }
    internal override void WriteRef(SclContainer target) { if (target is SclDAType || target is SclEnumType) A("type", target.Id); }
  }

  public class SclDA : SclDataAttributeElement { }
  public class SclBDA : SclDataAttributeElement { }
}
