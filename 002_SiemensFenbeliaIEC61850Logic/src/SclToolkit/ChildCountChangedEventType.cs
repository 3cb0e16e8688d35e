namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Die verschiedenen Schlüssel für den Event ChildCountChanged namens UpdateCounter für Buttons etc.
	/// </summary>
	public enum ChildCountChangedEventType
	{
		/// <summary>
		/// Members have no explicit values, so adding one in the middle renumbers everything after
		/// it.
		/// </summary>
		InfoReportAppSiemens,
		InfoReportApp3rdParty,
		GOOSEAppSiemens,
		GOOSEApp3rdParty,
		SclSubNetwork,
		SclConnectedAP,
		TopologyElement,
		UnknownElement,
		UnknownAction,
        SiemensDataSetApp,
	} // ChildCountChangedEventType
}
