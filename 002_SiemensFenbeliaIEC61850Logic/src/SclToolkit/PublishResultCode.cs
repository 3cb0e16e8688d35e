namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Das Ergebnis der Berechtigungsprüfungen zum Anlegen eines
	/// publizierten Datenobjektes (GOOSE oder Report)
	/// </summary>
	public enum PublishResultCode
	{
		/// <summary>
		/// Anlegen erlaubt.
		/// </summary>
		CreationAllowed,

		/// <summary>
		/// Aufruf mit fehlerhaften Argumenten.
		/// </summary>
		InvalidArguments,

		/// <summary>
		/// Anlegen nicht möglich, weil in fremder App.
		/// </summary>
		CreationDeniedAlienApp,

		/// <summary>
		/// Konfiguration des Datenbereiches nicht vorgesehen ( GOOSE oder Report )
		/// </summary>
		DataSetConfigurationNotAllowed,

		/// <summary>
		/// Konfiguration des ReportControlBlocks nicht vorgesehen ( Report )
		/// </summary>
		ReportConfigurationNotAllowed,

		/// <summary>
		/// Konfiguration des GSEControlBlocks nicht vorgesehen ( GOOSE )
		/// </summary>
		GooseConfigurationNotAllowed,

		/// <summary>
		/// für die Anlage von GOOSE-Applikationen keine freie Multicastadresse mehr vorhanden
		/// </summary>
		NoUniqueMulticastAddr,

		/// <summary>
		/// Maximal mögliche Anzahl an GOOSE-Applikationen erreicht
		/// </summary>
		GooseMaxNumberReached,

		/// <summary>
		/// Maximal mögliche Anzahl an Report-Applikationen erreicht
		/// </summary>
		ReportMaxNumberReached,

		/// <summary>
		/// Maximal mögliche Anzahl an gepufferten Report-Applikationen erreicht
		/// </summary>
		ReportMaxNumberBufferedReached,

		/// <summary>
		/// Maximal mögliche Anzahl an DataSets erreicht.
		/// </summary>
		DataSetMaxNumberReached,
	}
}
