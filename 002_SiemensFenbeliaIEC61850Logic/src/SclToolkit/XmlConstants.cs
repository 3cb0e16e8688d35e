/*
 * Holds culture codes, SCL address parameter type names and their xsi type names, and maps each
 * parameter type name to its xsi type name through a shared lookup table built once, when the
 * class is first used.
 */
using System.Collections;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Zusammenstellung wichtiger Konstanten...
	/// </summary>
	public class XmlConstants
	{
		public const string ISOCodeRu   = "ru-RU";
		public const string ISOCodeCh   = "zh-CN";
		public const string ISOCodeEnUS = "en-US";

		/// <summary>
		/// These are the parameter type names, and each one is a key in XsiTypes.
		/// </summary>
		public const string PType_IPAddress  = "IP";
		public const string PType_Subnetmask = "IP-SUBNET";
		public const string PType_Gateway    = "IP-GATEWAY";
		public const string PType_MacAddr    = "MAC-Address";
		public const string PType_AppId      = "APPID";
		public const string PType_VLANPriority = "VLAN-PRIORITY";
		public const string PType_VLANId       = "VLAN-ID";
		//
		public const string XSITYPE_PType_IPAddress  = "tP_IP";
		public const string XSITYPE_PType_Subnetmask = "tP_IP-SUBNET";
		public const string XSITYPE_PType_Gateway    = "tP_IP-GATEWAY";
		public const string XSITYPE_PType_MacAddr    = "tP_MAC-Address";
		public const string XSITYPE_PType_AppId      = "tP_APPID";
		public const string XSITYPE_PType_VLANPriority = "tP_VLAN-PRIORITY";
		public const string XSITYPE_PType_VLANId       = "tP_VLAN-ID";
		/// <summary>
		/// Has no matching parameter type, so it is not added to XsiTypes.
		/// </summary>
		public const string XSITYPE_DurationInMilliseconds = "tDurationInMilliseconds";

		
		/// <summary>
		/// Keys are parameter type names and values their xsi type names, so for example APPID maps
		/// to tP_APPID.
		/// </summary>
		public static Hashtable XsiTypes = new Hashtable();

		static XmlConstants()
		{
			XsiTypes.Add(PType_AppId, XSITYPE_PType_AppId);
			XsiTypes.Add(PType_Gateway, XSITYPE_PType_Gateway);
			XsiTypes.Add(PType_IPAddress, XSITYPE_PType_IPAddress);
			XsiTypes.Add(PType_MacAddr, XSITYPE_PType_MacAddr);
			XsiTypes.Add(PType_Subnetmask, XSITYPE_PType_Subnetmask);
			XsiTypes.Add(PType_VLANId, XSITYPE_PType_VLANId);
			XsiTypes.Add(PType_VLANPriority, XSITYPE_PType_VLANPriority);
		}

		/// <summary>
		/// Private, so the class is never instantiated and only its static members are used.
		/// </summary>
		private XmlConstants()
		{
		}
	}
}
