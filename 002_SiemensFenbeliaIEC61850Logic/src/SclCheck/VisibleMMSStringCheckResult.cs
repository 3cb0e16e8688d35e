using System;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Enumerationsklasse für das Ergebnis der Überprüfung auf den Visible String Typ MMS (64 Zeichen)
	/// </summary>
	public enum VisibleMMSStringCheckResult
	{
		/// <summary>
		/// Gültiger Visible-32-MMS-String
		/// </summary>
		Valid,
		/// <summary>
		/// Länge des Strings ist größer 32 Zeichen
		/// </summary>
		TooLong,
		/// <summary>
		/// Enthält ungültige Zeichen
		/// </summary>
		InvalidCharacters,
		/// <summary>
		/// String ist leer
		/// </summary>
		Empty
	}
}
