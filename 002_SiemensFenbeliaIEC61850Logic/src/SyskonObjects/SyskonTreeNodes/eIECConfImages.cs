namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes
{
	/// <summary>
	/// Image indexes of the station tree nodes in the program's icon list (the same positions as
	/// the program's Icons enumeration: SclVoltageLevel 18, SclIED 25, SclLN 27, SclSubstation 31,
	/// SclSubNetwork 32).
	/// </summary>
	public enum eIECConfImages
	{
		VoltagelevelTree = 18,
		IEDDevice = 25,
		LN5Tree = 27,
		Substation = 31,
		Network = 32,
	}
}
