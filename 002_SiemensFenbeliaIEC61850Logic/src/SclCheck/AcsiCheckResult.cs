namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// The result of a check of ACSI/AP names
	/// </summary>
	public enum AcsiCheckResult
	{
		/// <summary>
		/// Name is valid (according to ACSI)
		/// </summary>
		Valid,
		/// <summary>
		/// Contains only a-Z, 0-9 and _
		/// </summary>
		InvalidCharacters,
		/// <summary>
		/// Name is not unique
		/// </summary>
		NotUnique,
		/// <summary>
		/// zero length
		/// </summary>
		Empty,
		/// <summary>
		/// Length is larger 64 characters
		/// </summary>
		TooLong,
		/// <summary>
		/// The identifier does not start with a "letter"
		/// </summary>
		DoesNotStartWithLetter, 
	}
}
