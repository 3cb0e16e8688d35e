/*
 * Holds three boolean cache switches that the XML serializer fills from the preset file. Each
 * defaults to false when its element is absent.
 */
using System.Xml.Serialization;

namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
    public class CachePresets
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.None)]
        public bool CacheSclObjectFinderInputs2IdentStrings = false;
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.None)]
        public bool CacheReportApplicationBaseApplications = false;
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.None)]
        public bool CacheSclObjectFinderExtRefPrivatesCache = false;
    }
}
