using System.Xml.Serialization;

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
	/// <summary>
	/// Gibt auf einer Obejektbasis der ProjectFile an, in welchem Kontext es sich
	/// befindet.
	/// </summary>
	public enum ManagerObjectType
	{
		/// <summary>
		/// The XmlEnum names fix the text written to the project file, so renaming a member leaves
		/// saved files readable.
		/// </summary>
		[XmlEnumAttribute("Station")]
		Station,
		[XmlEnumAttribute("SIPROTECDevice")]
		SIPROTECDevice,
		[XmlEnumAttribute("NonSIPROTECDevice")]
		NonSIPROTECDevice,
		[XmlEnumAttribute("NotSpecified")]
		NotSpecified
	}
}
