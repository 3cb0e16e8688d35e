using System.Collections.Specialized;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Summary for AllocationsChangedHandler.
	/// </summary>
	public delegate void AllocationsChangedHandler( StringCollection sourceNames, StringCollection destNames );

} // end of namespace
