using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Handler für den Verschiebe-Event.
	/// </summary>
	public delegate void SclItemMovedHandler(SclContainer oldParent, SclContainer newParent);
}
