// Stands in for the outside SCL object-model library (Siemens.Siprotec.SclNET): elements and the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Siemens.Siprotec.XmlParserNET;

namespace Siemens.Siprotec.SclNET
{
  /// <summary>An element (or the file): attributes, references and child elements as children.</summary>
  public partial class SclContainer : Scl
  {
    SclContainer m_ref;
    bool m_refCleared;
    SclRef m_refNode;

    internal XmlDocument Doc { get { return N as XmlDocument ?? N.OwnerDocument; } }
    XmlElement E { get { return N as XmlElement; } }
    /// <summary>The node that holds the child elements: the hidden holder for a file without an SCL root.</summary>
    XmlNode Box
    {
      get
      {
        XmlElement r = N is XmlDocument ? Doc.DocumentElement : null;
        return r != null && r.NamespaceURI == SclClasses.HolderNs ? r : N;
      }
    }

    #region attributes and typed children, for the element classes

    protected string A(string name)
    {
      XmlAttribute a = E == null ? null : E.GetAttributeNode(name);
      return a == null ? string.Empty : a.Value;
    }

    /// <summary>An attribute value, or null when the attribute is absent.</summary>
    protected string Has(string name)
    {
      XmlAttribute a = E == null ? null : E.GetAttributeNode(name);
      return a == null ? null : a.Value;
    }

    /// <summary>Sets or (null) removes an attribute; on a rename the references into this element follow it.</summary>
    protected internal void A(string name, string value)
    {
      if (E == null) return;
      XmlAttribute a = E.GetAttributeNode(name);
      List<KeyValuePair<SclContainer, SclContainer>> refs = (name == "name" || name == "id") && a != null && a.Value.Length > 0 && a.Value != value ? RefsInto() : null;
      if (value == null) { if (a != null) E.Attributes.Remove(a); }
      else
      {
        if (a == null) a = (XmlAttribute)E.Attributes.Append(NewAttribute(name));
        a.Value = value;
      }
      ClearRefs();
      if (refs != null) foreach (KeyValuePair<SclContainer, SclContainer> r in refs) if (r.Key.Resolve() != r.Value) r.Key.SetRef(r.Value);
    }

    /// <summary>The elements of the file whose references point at this element or below it, with their targets.</summary>
    List<KeyValuePair<SclContainer, SclContainer>> RefsInto()
    {
      List<KeyValuePair<SclContainer, SclContainer>> l = new List<KeyValuePair<SclContainer, SclContainer>>();
      foreach (string tag in SclClasses.ReferrerTags)
        foreach (XmlNode e in Doc.GetElementsByTagName(tag, SclClasses.Ns))
        {
          SclContainer c = (SclContainer)Wrap(e), t = c.GetRef<SclContainer>();
          XmlNode n = t == null ? null : t.N;
          while (n != null && n != N) n = n.ParentNode;
          if (n != null) l.Add(new KeyValuePair<SclContainer, SclContainer>(c, t));
        }
      return l;
    }

    /// <summary>The attribute or element name of a name id here: iedName of an IED is its name.</summary>
    string NameOf(SclNameIdNet nameId) { return nameId == SclNameIdNet.iedName && this is SclIED ? "name" : SclClasses.NameOf(nameId); }

    XmlAttribute NewAttribute(string name)
    {
      if (name == "xmlns" || name.StartsWith("xmlns:")) return Doc.CreateAttribute(name, "http://www.w3.org/2000/xmlns/");
      if (name.StartsWith("xsi:")) return Doc.CreateAttribute(name, SclClasses.XsiNs);
      return Doc.CreateAttribute(name);
    }

    protected T[] L<T>() where T : Scl
    {
      List<T> l = new List<T>();
      foreach (XmlNode c in Box.ChildNodes)
      {
        T t = Wrap(c) as T;
        if (t != null) l.Add(t);
      }
      return l.ToArray();
    }

    protected int Cnt<T>() where T : Scl { return L<T>().Length; }

    protected T One<T>() where T : Scl
    {
      T[] l = L<T>();
      return l.Length > 0 ? l[0] : null;
    }

    protected T ById<T>(string id) where T : SclContainer
    {
      foreach (T t in L<T>()) if (t.Id == id) return t;
      return null;
    }

    protected T C<T>(int index) where T : SclContainer
    {
      return Create(typeof(T).Name.Substring(3), index) as T;
    }

    /// <summary>Text of a text element; the markup when it holds elements.</summary>
    internal string Txt
    {
      get
      {
        foreach (XmlNode c in N.ChildNodes) if (c is XmlElement) return N.InnerXml;
        return N.InnerText;
      }
      set { N.InnerText = value ?? string.Empty; }
    }

    #endregion

    #region references

    internal virtual SclClassIdNet RefKind { get { return SclClassIdNet.None; } }
    internal virtual SclContainer Resolve() { return null; }
    internal virtual void WriteRef(SclContainer target) { }
    internal SclRef RefNode { get { return m_refNode ?? (m_refNode = new SclRef(this)); } }

    internal T GetRef<T>() where T : SclContainer
    {
      if (m_refCleared) return null;
      if (m_ref == null || m_ref.IsDeleted) m_ref = Resolve();
      return m_ref as T;
    }

    internal void SetRef(SclContainer target)
    {
      if (target != null) WriteRef(target);
      m_ref = target;
      m_refCleared = target == null;
    }

    internal void ClearRefs() { m_ref = null; m_refCleared = false; }

    /// <summary>Resolves the references of this element and all below it again.</summary>
    public void Complete()
    {
      ClearRefs();
      foreach (XmlNode e in (N is XmlDocument ? Doc.GetElementsByTagName("*") : E.GetElementsByTagName("*")))
      {
        SclContainer c = Peek(e) as SclContainer;
        if (c != null) c.ClearRefs();
      }
    }

    /// <summary>The references of other elements of the file that point here.</summary>
    public SclRef[] RefList
    {
      get
      {
        List<SclRef> l = new List<SclRef>();
        string[] from;
        if (E != null && SclClasses.Referrers.TryGetValue(N.LocalName, out from))
          foreach (string f in from)
            foreach (XmlNode e in Doc.GetElementsByTagName(f, SclClasses.Ns))
            {
              SclContainer c = (SclContainer)Wrap(e);
              if (c.GetRef<SclContainer>() == this) l.Add(c.RefNode);
            }
        return l.ToArray();
      }
    }

    #endregion

    #region children

    public virtual Scl[] Children
    {
      get
      {
        List<Scl> l = new List<Scl>();
        if (E != null) foreach (XmlAttribute a in E.Attributes) l.Add(Wrap(a));
        if (RefKind != SclClassIdNet.None) l.Add(RefNode);
        foreach (XmlNode c in Box.ChildNodes)
        {
          Scl s = Wrap(c);
          if (s != null) l.Add(s);
        }
        return l.ToArray();
      }
    }

    public int ChildCount { get { return Children.Length; } }

    public int Index
    {
      get
      {
        SclContainer p = Parent;
        return p == null ? -1 : Array.IndexOf(p.Children, this);
      }
    }

    /// <summary>The identifying value of the element (its name by default), or null.</summary>
    public virtual string Id { get { return Has("name"); } }
    public bool HasId { get { return Id != null; } }
    internal override string IdOrNull { get { return Id; } }

    public SclContainer CreateSclContainer(SclClassIdNet classId) { return CreateSclContainer(classId, -1); }

    /// <summary>Creates a child element of a class at a child index (-1: at its place by the schema).</summary>
    public SclContainer CreateSclContainer(SclClassIdNet classId, int index)
    {
      if (RefKind != SclClassIdNet.None && (classId == RefKind || classId == SclClassIdNet.Ref)) return RefNode;
      if (classId == ClassId) // its own class: the default child of the station tree
        classId = classId == SclClassIdNet.SCL ? SclClassIdNet.Substation : classId == SclClassIdNet.Substation ? SclClassIdNet.VoltageLevel
          : classId == SclClassIdNet.VoltageLevel ? SclClassIdNet.Bay : classId;
      if (classId == SclClassIdNet.ProcessingInstruction && N is XmlDocument)
      {
        XmlDeclaration d = Doc.FirstChild as XmlDeclaration;
        if (d == null) d = (XmlDeclaration)Doc.InsertBefore(Doc.CreateXmlDeclaration("1.0", "UTF-8", null), Doc.FirstChild);
        return (SclContainer)Wrap(d);
      }
      string name = SclClasses.ElementOf(classId);
      return name == null ? null : Create(name, index);
    }

    SclContainer Create(string name, int index)
    {
      if (!(N is XmlElement || N is XmlDocument)) return null;
      if (N is XmlDocument && Doc.DocumentElement == null && name != "SCL") Doc.AppendChild(Doc.CreateElement("Top", SclClasses.HolderNs));
      XmlNode box = Box;
      XmlElement e = Doc.CreateElement(name, SclClasses.Ns);
      List<XmlNode> elems = new List<XmlNode>();
      foreach (XmlNode c in box.ChildNodes) if (c is XmlElement) elems.Add(c);
      int at = elems.Count;
      if (index >= 0)
        at = Math.Max(0, Math.Min(at, index - (E == null ? 0 : E.Attributes.Count) - (RefKind != SclClassIdNet.None ? 1 : 0)));
      else
      {
        int r = SclClasses.Rank(N.LocalName, name), eff = -1;
        if (r >= 0)
          for (int k = 0, last = -1; k < elems.Count; k++)
          {
            int rk = SclClasses.Rank(N.LocalName, elems[k].LocalName);
            if (rk >= 0) eff = rk;
            if (eff <= r) last = k;
            at = last + 1;
          }
      }
      if (at < elems.Count) box.InsertBefore(e, elems[at]);
      else box.AppendChild(e);
      return (SclContainer)Wrap(e);
    }

    public SclValue CreateSclValue(SclNameIdNet nameId, int index) { return CreateSclValue(NameOf(nameId), index); }

    public SclValue CreateSclValue(string name, int index)
    {
      if (E == null || name == null) return null;
      if (Has(name) == null) A(name, string.Empty);
      return (SclValue)Wrap(E.GetAttributeNode(name));
    }

    public SclErrorNet DeleteChild(Scl child)
    {
      if (child == null || child is SclRef) return SclErrorNet.Error;
      XmlAttribute a = child.N as XmlAttribute;
      if (a != null && a.OwnerElement == N) { E.Attributes.Remove(a); return SclErrorNet.Success; }
      if (a == null && child.N.ParentNode == Box) { Box.RemoveChild(child.N); return SclErrorNet.Success; }
      return SclErrorNet.Error;
    }

    public Scl get_ChildById(SclClassIdNet classId, string id)
    {
      foreach (Scl s in Children) if (s.IsClass(classId) && s.IdOrNull == id) return s;
      return null;
    }

    public Scl get_ChildByInstanceIndex(SclClassIdNet classId, int index)
    {
      foreach (Scl s in Children) if (s.IsClass(classId) && index-- == 0) return s;
      return null;
    }

    public Scl ChildByInstanceIndex(SclClassIdNet classId, int index) { return get_ChildByInstanceIndex(classId, index); }

    /// <summary>The attribute or child element of a name id; REQ_TYPE gives the reference, Text the text of the Text child.</summary>
    public Scl get_ChildByNameId(SclNameIdNet nameId)
    {
      if (nameId == SclNameIdNet.REQ_TYPE) return RefKind != SclClassIdNet.None ? RefNode : null;
      string name = NameOf(nameId);
      if (name == null) return null;
      if (E != null && E.GetAttributeNode(name) != null) return Wrap(E.GetAttributeNode(name));
      foreach (XmlNode c in N.ChildNodes) if (c is XmlElement && c.LocalName == name) return nameId == SclNameIdNet.Text ? WrapText(c) : Wrap(c);
      return null;
    }

    public Scl ChildByNameId(SclNameIdNet nameId) { return get_ChildByNameId(nameId); }

    public string get_Value(SclNameIdNet nameId)
    {
      XmlDeclaration d = N as XmlDeclaration;
      if (d != null) return nameId == SclNameIdNet.encoding ? d.Encoding : d.Version;
      if (nameId == SclNameIdNet.sclNIDPrivateContent) return Txt;
      Scl s = get_ChildByNameId(nameId);
      return s == null ? string.Empty : s is SclValue ? s.Value : s is SclRef ? null : ((SclContainer)s).Txt;
    }

    public void set_Value(SclNameIdNet nameId, string value)
    {
      XmlDeclaration d = N as XmlDeclaration;
      if (d != null) { if (nameId == SclNameIdNet.encoding) d.Encoding = value; return; }
      if (nameId == SclNameIdNet.sclNIDPrivateContent) { Txt = value; return; }
      string name = NameOf(nameId);
      if (name == null) return;
      SclContainer c = get_ChildByNameId(nameId) as SclContainer;
      if (c == null && (nameId < SclNameIdNet.SCL || nameId > SclNameIdNet.Voltage)) { A(name, value); return; }
      if (c == null) c = Create(name, -1);
      if (c != null) c.Txt = value;
    }

    public void SetValue(SclNameIdNet nameId, string value) { set_Value(nameId, value); }
    public void SetValue(SCLCommonAttribsNet attribute, string value) { A("name", value); }
    public string GetStringVal(SclAttributeIdNet attribute) { return A("id"); }
    public void SetStringVal(SclAttributeIdNet attribute, string value) { A("id", value); }

    /// <summary>Finds a node of this file by its id path.</summary>
    public Scl GetChildByIdStructArray(SclIdStructNet[] path)
    {
      if (path == null) return null;
      Scl cur = File;
      foreach (SclIdStructNet step in path)
      {
        SclContainer c = cur as SclContainer;
        if (c == null) return null;
        cur = null;
        int k = 0;
        foreach (Scl s in c.Children)
        {
          if (s.ClassId != step.ClassId) continue;
          if (step.Id != null ? s.IdOrNull == step.Id : k == step.Index) { cur = s; break; }
          k++;
        }
        if (cur == null) return null;
      }
      return cur;
    }

    #endregion

    #region text form

    public string WriteToString(int size, FileFormatNet format, bool flag) { return N is XmlDocument ? SclFile.Text(Doc) : N.OuterXml; }

    /// <summary>Reads SCL XML text and adds its top elements as children.</summary>
    public SclErrorNet ReadFromString(string text, FileFormatNet format)
    {
      XmlDocument tmp = new XmlDocument();
      try
      {
        tmp.LoadXml("<r xmlns=\"" + SclClasses.Ns + "\">" + Regex.Replace(text ?? string.Empty, @"^\s*<\?xml[^>]*\?>", string.Empty) + "</r>");
        foreach (XmlNode c in tmp.DocumentElement.ChildNodes)
          if (c is XmlElement) N.AppendChild(Doc.ImportNode(c, true));
      }
      catch (Exception ex)
      {
        if (!(ex is XmlException || ex is InvalidOperationException)) throw;
        Report(ex.Message);
        return SclErrorNet.Error;
      }
      return SclErrorNet.Success;
    }

    public int GetCRC32(int mode) { return (int)SclClasses.Crc32(WriteToString(0, FileFormatNet.XML, true)); }

    #endregion
  }

  /// <summary>An SCL file; its child is the SCL root.</summary>
  public class SclFile : SclContainer
  {
    string m_name;

    public SclFile() { Bind(new XmlDocument(), this); }
    internal SclFile(bool wrapOnly) { }

    public FileFormatNet FileFormat { get; set; }
    public new string SclName { get { return m_name; } set { m_name = value; } }

    public void Read(string path)
    {
      try { Doc.Load(path); }
      catch (XmlException ex)
      {
        Doc.RemoveAll();
        Report(path + ": " + ex.Message);
      }
    }

    public void Write(string path, bool flag) { System.IO.File.WriteAllBytes(path, Bytes(Doc)); }

    static byte[] Bytes(XmlDocument doc)
    {
      XmlWriterSettings s = new XmlWriterSettings();
      s.Indent = true;
      s.IndentChars = "\t";
      s.Encoding = new UTF8Encoding(false);
      using (MemoryStream ms = new MemoryStream())
      {
        using (XmlWriter w = XmlWriter.Create(ms, s)) doc.Save(w);
        return ms.ToArray();
      }
    }

    internal static string Text(XmlDocument doc) { return Encoding.UTF8.GetString(Bytes(doc)); }

    public void Dispose() { Doc.RemoveAll(); }

    /// <summary>Puts the child elements of all elements into schema order.</summary>
    public void Sort(bool deep)
    {
      if (Doc.DocumentElement != null) SortElement(Doc.DocumentElement, deep);
    }

    static void SortElement(XmlElement e, bool deep)
    {
      if (e.NamespaceURI != SclClasses.Ns || e.LocalName == "Private") return;
      List<XmlElement> kids = new List<XmlElement>();
      foreach (XmlNode c in e.ChildNodes) if (c is XmlElement) kids.Add((XmlElement)c);
      int[] rank = new int[kids.Count];
      for (int k = 0, eff = -1; k < kids.Count; k++)
      {
        int r = SclClasses.Rank(e.LocalName, kids[k].LocalName);
        rank[k] = eff = r >= 0 ? r : eff;
      }
      List<int> order = new List<int>();
      for (int k = 0; k < kids.Count; k++) order.Add(k);
      order.Sort(delegate(int x, int y) { return rank[x] != rank[y] ? rank[x].CompareTo(rank[y]) : x.CompareTo(y); });
      for (int k = 0; k < order.Count; k++)
        if (order[k] != k)
        {
          foreach (int i in order) e.AppendChild(kids[i]);
          break;
        }
      if (deep) foreach (XmlElement k in kids) SortElement(k, true);
    }

    /// <summary>Removes the data types that no logical node uses, directly or through other types.</summary>
    public void PackDataTypeTemplates()
    {
      XmlElement root = Doc.DocumentElement;
      XmlElement dtt = root == null ? null : root["DataTypeTemplates", SclClasses.Ns];
      if (dtt == null) return;
      Dictionary<string, XmlElement> types = new Dictionary<string, XmlElement>();
      foreach (XmlNode t in dtt.ChildNodes)
        if (t is XmlElement && !types.ContainsKey(((XmlElement)t).GetAttribute("id"))) types.Add(((XmlElement)t).GetAttribute("id"), (XmlElement)t);
      HashSet<XmlElement> used = new HashSet<XmlElement>();
      Queue<XmlElement> todo = new Queue<XmlElement>();
      foreach (string ln in new string[] { "LN0", "LN" })
        foreach (XmlElement e in root.GetElementsByTagName(ln, SclClasses.Ns)) Use(types, used, todo, "LNodeType", e.GetAttribute("lnType"));
      while (todo.Count > 0)
        foreach (XmlNode c in todo.Dequeue().ChildNodes)
        {
          XmlElement ce = c as XmlElement;
          if (ce == null) continue;
          if (ce.LocalName == "DO" || ce.LocalName == "SDO") Use(types, used, todo, "DOType", ce.GetAttribute("type"));
          else if (ce.LocalName == "DA" || ce.LocalName == "BDA") Use(types, used, todo, ce.GetAttribute("bType") == "Enum" ? "EnumType" : "DAType", ce.GetAttribute("type"));
        }
      foreach (XmlElement t in types.Values) if (!used.Contains(t)) dtt.RemoveChild(t);
    }

    static void Use(Dictionary<string, XmlElement> types, HashSet<XmlElement> used, Queue<XmlElement> todo, string kind, string id)
    {
      XmlElement t;
      if (types.TryGetValue(id, out t) && t.LocalName == kind && used.Add(t)) todo.Enqueue(t);
    }
  }
}
