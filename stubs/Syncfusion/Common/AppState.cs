// Stand-in for the outside Syncfusion library: the state serializer of the bar manager and a menu colour setting.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Syncfusion.Runtime.Serialization
{
  public enum SerializeMode { XMLFmtStream = 2 }

  // Keeps named values; reads them from the stream it is given and writes them back with PersistNow.
  public class AppStateSerializer
  {
    readonly Stream stream;
    readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public AppStateSerializer(SerializeMode mode, Stream stream)
    {
      this.stream = stream;
      if (stream == null || !stream.CanRead || !stream.CanSeek || stream.Position >= stream.Length) return;
      XmlDocument doc = new XmlDocument();
      doc.Load(stream);
      foreach (XmlElement e in doc.DocumentElement.SelectNodes("Value"))
        values[e.GetAttribute("Key")] = e.InnerText;
    }

    internal void SerializeObject(string key, object value) { values[key] = value == null ? null : value.ToString(); }

    internal object DeserializeObject(string key)
    {
      string v;
      return values.TryGetValue(key, out v) ? v : null;
    }

    public void PersistNow()
    {
      XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false });
      w.WriteStartElement("AppState");
      foreach (KeyValuePair<string, string> p in values)
      {
        w.WriteStartElement("Value");
        w.WriteAttributeString("Key", p.Key);
        w.WriteString(p.Value ?? "");
        w.WriteEndElement();
      }
      w.WriteEndElement();
      w.Flush();
    }
  }
}

namespace Syncfusion.Windows.Forms
{
  public static class MenuColors
  {
    public static int InactiveItemAlphaBlendFactor { get; set; }
  }
}
