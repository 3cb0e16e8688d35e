using System;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Die von einem LN oder einem IED erwarteten Dienste.
	/// </summary>
	[Flags]
	public enum ServiceCapabilities
	{
		/// <summary>
		/// Gibt an, dass der Server GSE senden kann
		/// </summary>
		GOOSECapable                = 0x00000001,
		/// <summary>
		/// Gibt an, dass der Server Reports (gepuffert oder ungepuffert) senden kann
		/// </summary>
		ReportCapable               = 0x00000002,
		/// <summary>
		/// Gibt an, dass der Server gepufferte Reports senden kann
		/// </summary>
		BufferedReportCapable       = 0x00000004,
		/// <summary>
		/// Gibt an, dass der Server GSE senden darf (Bedingung wird nicht mehr geprüft, wenn der Client es kann)
		/// </summary>
		GOOSEConfigurationAllowed   = 0x00000008,
		/// <summary>
		/// Gibt an, dass der Server Reports (gepuffert oder ungepuffert) senden darf (Bedingung wird nicht mehr geprüft, wenn der Client es kann)
		/// </summary>
		ReportConfigurationAllowed  = 0x00000010,
		/// <summary>
		/// SMV capable
		/// </summary>
		SMVCapable                  = 0x00000020,
		/// <summary>
		/// SMV configuration allowed
		/// </summary>
		SMVConfigurationAllowed     = 0x00000040,
		/// <summary>
		/// Log capable, obsolete! Das kommt nie vor.
		/// </summary>
		LogCapable                  = 0x00000080,
		/// <summary>
		/// Log configuration allowed, obsolete! Das kommt nie vor.
		/// </summary>
		LogConfigurationAllowed     = 0x00000100,

	} // ServiceCapabilities
}
