namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Enumerationsklasse für Ergebnis der Überprüfung einer MAC Adresse
	/// </summary>
	public enum MacAddressCheckResult
	{
		/// <summary>
		/// MAC-Adresse ist nicht 23.45.67.89.9A.BC lang oder enthält ungültige Zeichen
		/// </summary>
		InvalidFormat,
		/// <summary>
		/// MAC-Adresse beginnt nicht mit Octettpaar 0100HEX bzw. 0101 bei Modell 2007
		/// </summary>
		InvalidStartOctets,
		/// <summary>
		/// MAC-Adresse ist für mehrere Objekte vergeben
		/// </summary>
		NotUnique,
		/// <summary>
		/// MAC-Adresse ist O.K.
		/// </summary>
		Valid
	}
}
