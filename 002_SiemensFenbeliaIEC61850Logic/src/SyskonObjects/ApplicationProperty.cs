namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Properties eines IEC61850Applications.
	/// </summary>
	public enum ApplicationProperty
	{
		/// <summary>
		/// Values follow declaration order; any stored numeric value depends on that order staying
		/// the same.
		/// </summary>
		Name,
		Description,
		Text,
		Profile,
		Buffered,
	} // ApplicationProperty
}
