namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	/// <summary>
	/// Shortly describes the occured IP error ...
	/// </summary>
	public enum IPErrorCode 
	{
		/// <summary>
		/// None is zero, so a default-initialised code means no error.
		/// </summary>
		None = 0,
		IPEmpty,
		IPOutOfRange,
		IPInvalidParts,
		IPInvalidChars,
		IPNoSubnetmaskMatch,
		IPNoMoreIPsInSubnet,
		IPNoIPsRequired,
		SubnetmaskEmpty,
		SubnetmaskOutOfRange, 
		SubnetmaskInvalidChars,
		/// <summary>
		/// Takes the value 11 from its position, so inserting a member above it shifts its number.
		/// </summary>
		InvalidStartAdresse, // 2011-04-04 Wenn die Adresse nicht passt.
	}
}
