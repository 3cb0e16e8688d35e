using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Callback zur Ausgabe einer Meldung mit Symbol.
	/// </summary>
	public delegate void MessageCallback(MessageIconCombo msg);
}
