// Stands in for the outside SCL object-model library (Siemens.Siprotec.SclNET): the generic node model over System.Xml.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace Siemens.Siprotec.SclNET
{
  /// <summary>Holds the method form Parent(classId); the property Parent is declared in Scl.</summary>
  public abstract class SclNode
  {
    public SclContainer Parent(SclClassIdNet classId) { return ((Scl)this).get_Parent(classId); }
    public SclContainer GetParent(SclClassIdNet classId) { return ((Scl)this).get_Parent(classId); }
    public SclContainer GetAncestor(SclClassIdNet classId) { return ((Scl)this).get_Parent(classId); }
  }

  /// <summary>Any node: an element, an attribute value, a reference, the file.</summary>
  public class Scl : SclNode
  {
    internal XmlNode N;
    static readonly ConditionalWeakTable<XmlNode, Scl> s_map = new ConditionalWeakTable<XmlNode, Scl>();

    public static TextEventHandler TextEventHandler;
    public static SclClassIdNet IDFROM_SclConnectedAP { get { return SclClassIdNet.ConnectedAP; } }

    /// <summary>The one wrapper of a node, made on first use.</summary>
    internal static Scl Wrap(XmlNode n)
    {
      if (n == null || !(n is XmlElement || n is XmlAttribute || n is XmlDocument || n is XmlDeclaration)) return null;
      return s_map.GetValue(n, Make);
    }
    static Scl Make(XmlNode n)
    {
      Scl s;
      if (n is XmlAttribute || n is XmlText) s = new SclValue();
      else if (n is XmlDocument) s = new SclFile(true);
      else if (n is XmlElement && n.NamespaceURI == SclClasses.Ns) s = SclClasses.New(n.LocalName);
      else s = new SclContainer();
      s.N = n;
      return s;
    }
    /// <summary>The text of an element as a value (made empty when it has none).</summary>
    internal static Scl WrapText(XmlNode e)
    {
      XmlNode t = null;
      foreach (XmlNode c in e.ChildNodes) if (c is XmlText) { t = c; break; }
      return s_map.GetValue(t ?? e.AppendChild(e.OwnerDocument.CreateTextNode(string.Empty)), Make);
    }
    internal static Scl Peek(XmlNode n) { Scl s; return s_map.TryGetValue(n, out s) ? s : null; }
    internal static void Bind(XmlNode n, Scl s) { s_map.Remove(n); s_map.Add(n, s); s.N = n; }

    internal static void Report(string text)
    {
      TextEventHandler h = TextEventHandler;
      if (h != null) { h(text); h(string.Empty); }
    }

    public virtual SclClassIdNet ClassId
    {
      get
      {
        if (N is XmlAttribute || N is XmlText) return SclClassIdNet.Value;
        if (N is XmlDocument) return SclClassIdNet.File;
        if (N is XmlDeclaration) return SclClassIdNet.ProcessingInstruction;
        return (SclClassIdNet)SclClasses.IdOf(N.LocalName);
      }
    }

    public new SclContainer Parent { get { return ParentContainer(); } }
    internal virtual SclContainer ParentContainer()
    {
      XmlAttribute a = N as XmlAttribute;
      XmlNode p = a != null ? a.OwnerElement : N.ParentNode;
      return Wrap(p != null && p.NamespaceURI == SclClasses.HolderNs ? p.ParentNode : p) as SclContainer;
    }

    public SclContainer get_Parent(SclClassIdNet classId)
    {
      for (SclContainer p = Parent; p != null; p = p.Parent)
        if (p.IsClass(classId)) return p;
      return null;
    }

    public SclFile File { get { return Wrap(N is XmlDocument ? N : N.OwnerDocument) as SclFile; } }

    public virtual string SclName { get { return N.Name; } }

    public SclNameIdNet NameId { get { return N is XmlText ? SclNameIdNet.sclNIDPrivateContent : (SclNameIdNet)SclClasses.NameIdOf(N is XmlElement ? N.LocalName : N.Name); } }

    public virtual string Value
    {
      get { return N is XmlAttribute ? N.Value : N.InnerText; }
      set
      {
        XmlAttribute a = N as XmlAttribute;
        if (a == null) { N.InnerText = value; return; }
        if (a.Name == "name" && a.OwnerElement != null && value != null) { ((SclContainer)Wrap(a.OwnerElement)).A("name", value); return; }
        a.Value = value;
        SclContainer owner = a.OwnerElement == null ? null : Peek(a.OwnerElement) as SclContainer;
        if (owner != null) owner.ClearRefs();
      }
    }

    public virtual bool IsDeleted
    {
      get
      {
        XmlNode n = N;
        while (n != null && !(n is XmlDocument)) n = n is XmlAttribute ? ((XmlAttribute)n).OwnerElement : n.ParentNode;
        return n == null;
      }
    }

    public bool IsClass(SclClassIdNet classId)
    {
      SclClassIdNet c = ClassId;
      if (c == classId) return true;
      switch (classId)
      {
        case SclClassIdNet.LNBase: return c == SclClassIdNet.LN || c == SclClassIdNet.LN0;
        case SclClassIdNet.ControlBlock: return c == SclClassIdNet.GSEControl || c == SclClassIdNet.ReportControl || c == SclClassIdNet.LogControl || c == SclClassIdNet.SampledValueControl;
        case SclClassIdNet.Equipment: return c == SclClassIdNet.ConductingEquipment || c == SclClassIdNet.PowerTransformer || c == SclClassIdNet.GeneralEquipment || c == SclClassIdNet.SubEquipment;
        case SclClassIdNet.Unique: return Array.IndexOf(SclClasses.Unique, c) >= 0;
        case SclClassIdNet.AnyContent: return c == SclClassIdNet.Value || (N is XmlElement && N.NamespaceURI != SclClasses.Ns);
        case SclClassIdNet.Ref: return this is SclRef;
      }
      return false;
    }

    /// <summary>Index among the siblings of the same class.</summary>
    public int InstanceIndex
    {
      get
      {
        SclContainer p = Parent;
        if (p == null) return 0;
        int i = 0;
        foreach (Scl s in p.Children)
        {
          if (s == this) return i;
          if (s.ClassId == ClassId) i++;
        }
        return i;
      }
    }

    internal virtual string IdOrNull { get { return N is XmlAttribute ? N.Name : null; } }

    public string IdName
    {
      get
      {
        string id = IdOrNull;
        return SclName + (id != null ? "(" + id + ")" : "[" + InstanceIndex + "]");
      }
    }

    public string IdNamePath
    {
      get
      {
        SclContainer p = Parent;
        return p == null || p is SclFile ? IdName : p.IdNamePath + "/" + IdName;
      }
    }

    /// <summary>The path from the SCL root down to this node.</summary>
    public SclIdStructNet[] IdStructArray
    {
      get
      {
        List<SclIdStructNet> l = new List<SclIdStructNet>();
        for (Scl s = this; s != null && !(s is SclFile); s = s.Parent)
          l.Insert(0, new SclIdStructNet(s.ClassId, s.IdOrNull, s.InstanceIndex));
        return l.ToArray();
      }
    }

    /// <summary>Copies the name and value of an attribute, or the whole content of an element.</summary>
    public SclErrorNet Copy(Scl source)
    {
      if (source == null) return SclErrorNet.Error;
      XmlAttribute a = N as XmlAttribute, sa = source.N as XmlAttribute;
      if (a != null && sa != null)
      {
        XmlElement owner = a.OwnerElement;
        if (owner == null) return SclErrorNet.Error;
        if (a.Name != sa.Name)
        {
          owner.Attributes.Remove(a);
          XmlAttribute na = (XmlAttribute)owner.OwnerDocument.ImportNode(sa, false);
          owner.Attributes.Append(na);
          Bind(na, this);
        }
        else a.Value = sa.Value;
        return SclErrorNet.Success;
      }
      XmlElement e = N as XmlElement, se = source.N as XmlElement;
      if (e == null || se == null) return SclErrorNet.Error;
      e.RemoveAll();
      foreach (XmlAttribute x in se.Attributes) e.Attributes.Append((XmlAttribute)e.OwnerDocument.ImportNode(x, true));
      foreach (XmlNode x in se.ChildNodes) e.AppendChild(e.OwnerDocument.ImportNode(x, true));
      ((SclContainer)this).ClearRefs();
      return SclErrorNet.Success;
    }
  }

  /// <summary>An attribute of an element.</summary>
  public class SclValue : Scl
  {
  }

  /// <summary>One step of an id path (commands keep them, so the command journal serializes them).</summary>
  [System.Serializable]
  public class SclIdStructNet
  {
    internal readonly string Id;
    internal readonly int Index;
    internal SclIdStructNet(SclClassIdNet classId, string id, int index) { ClassId = classId; Id = id; Index = index; }
    public SclClassIdNet ClassId { get; private set; }
  }

  /// <summary>The reference that an element holds, seen as a child of it.</summary>
  public class SclRef : SclContainer
  {
    internal readonly SclContainer Owner;
    internal SclRef(SclContainer owner) { Owner = owner; N = owner.N; }
    public override SclClassIdNet ClassId { get { return Owner.RefKind; } }
    internal override SclContainer ParentContainer() { return Owner; }
    internal override string IdOrNull { get { return null; } }
    public override string SclName { get { return "Ref"; } }
    public override bool IsDeleted { get { return Owner.IsDeleted; } }
    public SclContainer RefSclContainer { get { return Owner.GetRef<SclContainer>(); } set { Owner.SetRef(value); } }
    public override Scl[] Children { get { return new Scl[0]; } }
  }

  /// <summary>The tables of element names, class ids, name ids and schema order.</summary>
  internal static class SclClasses
  {
    internal const string Ns = "http://www.iec.ch/61850/2003/SCL";
    internal const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";
    /// <summary>The hidden element under which a file without an SCL root keeps its top-level elements.</summary>
    internal const string HolderNs = "urn:sclnet:file";
    static readonly string[] Names = ("- SCL Header History Hitem Text Private Substation VoltageLevel Voltage Bay PowerTransformer TransformerWinding " +
      "TapChanger ConductingEquipment SubEquipment GeneralEquipment ConnectivityNode Terminal Function SubFunction LNode Communication SubNetwork " +
      "BitRate ConnectedAP Address P GSE SMV MinTime MaxTime IED Services AccessPoint Server LDevice LN0 LN DataSet FCDA GSEControl IEDName " +
      "ReportControl TrgOps OptFields RptEnabled ClientLN LogControl SampledValueControl Inputs ExtRef DOI SDI DAI Val SAddr ConfLNs " +
      "DataTypeTemplates LNodeType DO DOType SDO DA DAType BDA EnumType EnumVal LNRef").Split(' ');
    static readonly string[] NameIds = ("- name desc type appID buffered confRev rptID iedName ldInst prefix lnClass lnInst doName daName intAddr " +
      "phase substationName version encoding xsi:type xmlns xmlns:xsi xsi:schemaLocation SCL Text Server LN0 LNRef BitRate MinTime MaxTime Voltage").Split(' ');
    static readonly string[] Order = ("Text Private Header History Hitem Substation Communication IED DataTypeTemplates LNode PowerTransformer " +
      "TransformerWinding SubFunction GeneralEquipment Voltage VoltageLevel Bay ConductingEquipment Terminal SubEquipment TapChanger ConnectivityNode " +
      "Function SubNetwork BitRate ConnectedAP Address P GSE SMV MinTime MaxTime PhysConn Services AccessPoint Server Authentication LDevice LN0 LN " +
      "AccessControl DataSet FCDA ReportControl TrgOps OptFields RptEnabled ClientLN LogControl DOI SDI DAI Val Inputs ExtRef Log GSEControl " +
      "IEDName SampledValueControl SmvOpts SettingControl Association LNodeType DOType DAType EnumType SDO DA BDA EnumVal").Split(' ');
    static readonly Dictionary<string, string[]> ParentOrder = new Dictionary<string, string[]>();
    internal static readonly SclClassIdNet[] Unique = { SclClassIdNet.SubNetwork, SclClassIdNet.VoltageLevel, SclClassIdNet.Bay,
      SclClassIdNet.ConnectivityNode, SclClassIdNet.ConductingEquipment, SclClassIdNet.Terminal, SclClassIdNet.Substation, SclClassIdNet.IED,
      SclClassIdNet.Function, SclClassIdNet.SubFunction, SclClassIdNet.PowerTransformer, SclClassIdNet.TransformerWinding,
      SclClassIdNet.TapChanger, SclClassIdNet.GeneralEquipment, SclClassIdNet.SubEquipment };
    /// <summary>Which elements may refer to an element of a name (for RefList).</summary>
    internal static readonly Dictionary<string, string[]> Referrers = new Dictionary<string, string[]>();
    internal static readonly List<string> ReferrerTags = new List<string>();
    static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
    static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
    static readonly Dictionary<string, int> s_nameIds = new Dictionary<string, int>();
    static readonly Dictionary<int, string> s_nameIdNames = new Dictionary<int, string>();
    static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
    const int Dynamic = 1000;

    static SclClasses()
    {
      for (int i = 1; i < Names.Length; i++) s_names[s_ids[Names[i]] = (int)Enum.Parse(typeof(SclClassIdNet), Names[i])] = Names[i];
      for (int i = 1; i < NameIds.Length; i++) s_nameIdNames[s_nameIds[NameIds[i]] = i] = NameIds[i];
      ParentOrder["AccessPoint"] = "Text Private Server LN ServerAt Services".Split(' ');
      ParentOrder["SubFunction"] = "Text Private LNode GeneralEquipment ConductingEquipment SubFunction".Split(' ');
      string[] lns = { "ExtRef", "ClientLN", "FCDA", "LNode", "LNRef" }, cbs = { "GSEControl", "ReportControl", "LogControl", "SampledValueControl" };
      Referrers["AccessPoint"] = new string[] { "ConnectedAP" };
      Referrers["LN"] = lns; Referrers["LN0"] = lns; Referrers["DataSet"] = cbs;
      Referrers["GSEControl"] = new string[] { "GSE" }; Referrers["SampledValueControl"] = new string[] { "SMV" };
      Referrers["IED"] = new string[] { "IEDName" }; Referrers["LNodeType"] = new string[] { "LN", "LN0" };
      Referrers["DOType"] = new string[] { "DO", "SDO" }; Referrers["DAType"] = new string[] { "DA", "BDA" };
      Referrers["EnumType"] = Referrers["DAType"]; Referrers["ConnectivityNode"] = new string[] { "Terminal" };
      foreach (string[] tags in Referrers.Values) foreach (string tag in tags) if (!ReferrerTags.Contains(tag)) ReferrerTags.Add(tag);
      foreach (string service in new string[] { "ConfDataSet", "ConfReportControl", "GOOSE" }) s_types[service] = typeof(SclServiceItem);
    }

    static int Lookup(Dictionary<string, int> ids, Dictionary<int, string> names, string name)
    {
      lock (ids)
      {
        int id;
        if (!ids.TryGetValue(name, out id)) { id = Dynamic + names.Count; ids[name] = id; names[id] = name; }
        return id;
      }
    }
    static string Reverse(Dictionary<string, int> ids, Dictionary<int, string> names, int id)
    {
      string name;
      lock (ids) return names.TryGetValue(id, out name) ? name : null;
    }

    internal static int IdOf(string element) { return Lookup(s_ids, s_names, element); }
    internal static string ElementOf(SclClassIdNet id) { return Reverse(s_ids, s_names, (int)id); }
    internal static int NameIdOf(string name) { return Lookup(s_nameIds, s_nameIdNames, name); }
    internal static string NameOf(SclNameIdNet id) { return Reverse(s_nameIds, s_nameIdNames, (int)id); }

    internal static Scl New(string element)
    {
      Type t;
      lock (s_types)
        if (!s_types.TryGetValue(element, out t))
          s_types[element] = t = typeof(Scl).Assembly.GetType("Siemens.Siprotec.SclNET.Scl" + element) ?? typeof(SclContainer);
      if (!typeof(SclContainer).IsAssignableFrom(t) || t.IsAbstract || t == typeof(SclFile) || t == typeof(SclRef)) t = typeof(SclContainer);
      return (Scl)Activator.CreateInstance(t, true);
    }

    /// <summary>Schema rank of an element below a parent, or -1 when unknown.</summary>
    internal static int Rank(string parent, string child)
    {
      string[] order;
      if (!ParentOrder.TryGetValue(parent, out order)) order = Order;
      return Array.IndexOf(order, child);
    }

    internal static uint Crc32(string text)
    {
      uint crc = 0xFFFFFFFF;
      foreach (byte b in Encoding.UTF8.GetBytes(text))
      {
        crc ^= b;
        for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
      }
      return ~crc;
    }
  }
}
