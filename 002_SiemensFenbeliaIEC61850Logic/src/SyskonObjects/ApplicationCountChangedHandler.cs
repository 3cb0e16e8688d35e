namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Handler für den ApplicationCountChanged Event.
	/// </summary>
	public delegate void ApplicationCountChangedHandler( object sender, ApplicationCountChangedEventArgs e );
}
