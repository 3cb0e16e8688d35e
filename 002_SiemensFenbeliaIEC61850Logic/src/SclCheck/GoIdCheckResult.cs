namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Enum, providing description for the goID check.
	/// </summary>
	public enum GoIdCheckResult
	{
		/// <summary>
		/// The goID is valid.
		/// </summary>
		Valid,
		/// <summary>
		/// The goID is not unique.
		/// </summary>
		NotUnique,
		/// <summary>
		/// The goID is too long.
		/// </summary>
		TooLong,
		/// <summary>
		/// The goID contains invalid characters.
		/// </summary>
		InvalidCharacters,
		/// <summary>
		/// The goID is empty.
		/// </summary>
		Empty,
	}
}
