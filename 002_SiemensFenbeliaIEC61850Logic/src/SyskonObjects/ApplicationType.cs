/*
 * Kinds of application, with Siemens and third-party variants for both GOOSE and reports.
 */
namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	public enum ApplicationType
	{
		Goose3rdPartyApplication,
		GooseSiemensApplication,
		Report3rdPartyApplication,
		ReportSiemensApplication,
		SampledValue3rdPartyApplication,
		Log3rdPartyApplication,
        SiemensDataSetApplication,
		UnknownApplication
	}
}
