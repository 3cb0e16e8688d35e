/*
 * Holds one XML-serialized export switch, which defaults to true.
 */
using System.Xml.Serialization;

namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
    public class ExportPresets
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.None)]
        public bool AddOriginalDescriptions = true;
    }
}
