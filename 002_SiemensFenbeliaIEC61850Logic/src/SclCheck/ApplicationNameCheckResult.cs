namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// The result of a check of the AS networking application names
	/// </summary>
	public enum ApplicationNameCheckResult
	{
		/// <summary>
		/// The name contains invalid characters
		/// </summary>
		InvalidCharacters,
		/// <summary>
		/// The name is used multiple times
		/// </summary>
		NotUnique,
		/// <summary>
		/// The name is ok
		/// </summary>
		Valid
	}	
}
