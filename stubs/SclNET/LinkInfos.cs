// Stands in for the outside SCL object-model library (Siemens.Siprotec.SclNET): the catalogue of common data
// classes and their data-attribute groups, and the device texts of those groups.
using System.Collections.Generic;
using System.Xml;

namespace Siemens.Siprotec.SclNET
{
  /// <summary>Ids of catalogue strings (CDCs, DA groups, DA names, FCs); strings outside the named ones get ids from 1000 on.</summary>
  public enum SclValueIdNet
  {
    Unknown, ctSys, MV, SAV, WYE, DEL, SAV_CRV,
    UNDEFINED = Unknown, VID_UNDEF = Unknown, ctUnknown = Unknown
  }

  /// <summary>One link of a DA group: which source DA goes to which target DA and FC.</summary>
  public class SclDALinkNet
  {
    internal SclDALinkNet(string da, string fc) { SourceDA = TargetDA = SclLinkInfos.GetValueId(da); TargetFC = SclLinkInfos.GetValueId(fc); }
    public SclValueIdNet SourceDA { get; private set; }
    public SclValueIdNet TargetDA { get; private set; }
    public SclValueIdNet TargetFC { get; private set; }
  }

  /// <summary>A data attribute that a target needs.</summary>
  public class SclFCDANet
  {
    internal SclFCDANet(SclValueIdNet da) { DA = da; }
    public SclValueIdNet DA { get; private set; }
  }

  /// <summary>The catalogue: a status or measured value is allocated as a group of its value, quality (and time);
  /// a SIPROTEC 4 device's data object that receives a group has that group as its class.</summary>
  public static class SclLinkInfos
  {
    static readonly List<string> s_values = new List<string>(new string[] { string.Empty, "SYS", "MV", "SAV", "WYE", "DEL", "SAV_CRV" });
    static readonly Dictionary<string, string> s_valueFc = new Dictionary<string, string>();
    static readonly Dictionary<string, string[]> s_groups = new Dictionary<string, string[]>();
    static readonly Dictionary<string, string> s_targetCdc = new Dictionary<string, string>();

    static SclLinkInfos()
    {
      Groups("stVal", "ST", "SPS DPS INS ENS SPC DPC INC ENC BSC ISC");
      Groups("general", "ST", "ACT ACD");
      Groups("actVal", "ST", "BCR");
      Groups("mag.f", "MX", "MV");
      Groups("cVal.mag.f", "MX", "CMV");
      Groups("instMag.f", "MX", "SAV");
      string[] ctl = { "SPC", "SPS", "DPC", "DPS", "INC", "INS", "ENC", "ENS" };
      for (int i = 0; i < ctl.Length; i += 2) s_targetCdc[ctl[i]] = ctl[i + 1];
    }

    static void Groups(string value, string fc, string cdcs)
    {
      string[] groups = { value + ",q", value + ",q,t" };
      s_valueFc[value] = fc;
      foreach (string cdc in cdcs.Split(' ')) s_groups[cdc] = groups;
    }

    public static SclValueIdNet GetValueId(string value)
    {
      if (string.IsNullOrEmpty(value)) return SclValueIdNet.Unknown;
      lock (s_values)
      {
        int i = s_values.IndexOf(value);
        if (i < 0) { i = s_values.Count; s_values.Add(value); }
        return (SclValueIdNet)(i < 7 ? i : 1000 + i);
      }
    }

    public static string GetValue(SclValueIdNet id)
    {
      int i = (int)id >= 1000 ? (int)id - 1000 : (int)id;
      lock (s_values) return i >= 0 && i < s_values.Count ? s_values[i] : string.Empty;
    }

    public static bool HasDAGroups(SclValueIdNet cdc) { return s_groups.ContainsKey(GetValue(cdc)); }

    public static SclValueIdNet[] GetDAGroups(SclValueIdNet cdc)
    {
      string[] g;
      if (!s_groups.TryGetValue(GetValue(cdc), out g)) return new SclValueIdNet[0];
      return new SclValueIdNet[] { GetValueId(g[0]), GetValueId(g[1]) };
    }

    /// <summary>The links of a DA group, or of the largest group of a CDC.</summary>
    public static SclDALinkNet[] GetDALinks(SclValueIdNet groupOrCdc)
    {
      string g = GetValue(groupOrCdc);
      string[] groups;
      if (s_groups.TryGetValue(g, out groups)) g = groups[1];
      List<SclDALinkNet> l = new List<SclDALinkNet>();
      string[] das = g.Split(',');
      string fc; // quality and time go with the FC of the group's value
      if (s_valueFc.TryGetValue(das[0], out fc)) foreach (string da in das) l.Add(new SclDALinkNet(da, fc));
      return l.ToArray();
    }

    /// <summary>The target DAs a destination of a class receives: those of its largest group, or, for a class
    /// without groups, of the class itself where it is a DA group (the target class of a group's source, see GetTargetCDC).</summary>
    public static SclFCDANet[] GetMaxTargetFCDA(SclValueIdNet cdc)
    {
      List<SclFCDANet> l = new List<SclFCDANet>();
      foreach (SclDALinkNet link in GetDALinks(cdc)) l.Add(new SclFCDANet(link.TargetDA));
      return l.ToArray();
    }

    public static SclValueIdNet GetTargetCDC(SclValueIdNet cdc)
    {
      string t;
      return s_targetCdc.TryGetValue(GetValue(cdc), out t) ? GetValueId(t) : cdc;
    }
  }

  /// <summary>Device texts of DA groups, read from an XML file of elements with a name attribute and the text.</summary>
  public class SclSipText
  {
    readonly Dictionary<string, string> m_texts = new Dictionary<string, string>();

    public bool LoadXMLFile(string path)
    {
      XmlDocument d = new XmlDocument();
      try { d.Load(path); }
      catch (System.Exception ex)
      {
        if (!(ex is XmlException || ex is System.IO.IOException || ex is System.UnauthorizedAccessException)) throw;
        return false;
      }
      foreach (XmlElement e in d.GetElementsByTagName("*"))
        if (e.HasAttribute("name")) m_texts[e.GetAttribute("name")] = e.InnerText;
      return true;
    }

    public string GetDAGroupSipText(SclValueIdNet group)
    {
      string t;
      return m_texts.TryGetValue(SclLinkInfos.GetValue(group), out t) ? t : string.Empty;
    }
  }
}
