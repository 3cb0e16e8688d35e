using System;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Enums für den Memory Mode
	/// </summary>
	public enum MemoryMode
	{
		/// <summary>
		/// Unknown is zero and therefore the default value of an uninitialised field.
		/// </summary>
		Unknown,
		StaticDynamic,
		StaticOnly
	}
}
