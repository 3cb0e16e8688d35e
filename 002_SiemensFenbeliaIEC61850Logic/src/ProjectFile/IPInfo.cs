using System.Xml;
using System.Xml.Serialization;

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
	/// <summary>
	/// Used to identify IP-Infos in an XMLNode.
	/// </summary>
	public class IPInfo
	{
		/// <summary>
		/// used to save IPAdr of Server.
		/// </summary>
		[XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.None)]
		public string IPAddress = string.Empty;

		/// <summary>
		/// used to save Subnetmask of Server.
		/// </summary>
		[XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.None)]
		public string SubnetMask = string.Empty;

		/// <summary>
		/// used to save StandardGATE of Server.
		/// </summary>
		[XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.None)]
		public string StandardGateway = string.Empty;
	}
}
