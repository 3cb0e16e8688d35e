using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Handler für das Event, wenn sich die interne ID des SclContainers ändert.
	/// </summary>
	public delegate void SclItemChangedHandler(SclContainer changedItem);

} // end of namespace
