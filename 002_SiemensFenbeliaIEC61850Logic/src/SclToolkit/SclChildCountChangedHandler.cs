namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Für Event-Features. 
	/// </summary>
	public delegate void SclChildCountChangedHandler(ChildCountChangedEventArgs eargs);

}
