using System;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
	/// <summary>
	/// The bitwise connectable error codes of the ApplicationLogic's ExitApplication method. If no
	/// error occurs it returns the "Success" code. If an error occurs any combination of the following codes
	/// is returned.
	/// </summary>
	[Flags]
	public enum StartupError
	{
		/// <summary>
		/// The default return value upon no error.
		/// </summary>
		Success = 0,
		/// <summary>
		/// An unknown error occured. 
		/// </summary>
		UnknownError = 1,
		/// <summary>
		/// The station contains obsolete data.
		/// </summary>
		StationNotUpToDate = 1<<1,
		/// <summary>
		/// Exit error concerning 3rd party devices.
		/// </summary>
		Unknown3rdPartyDevices = 1<<2,
		/// <summary>
		/// Exit error concerning Siemens devices.
		/// </summary>
		UnknownSIPROTECDevices = 1<<3,
		/// <summary>
		/// An error in the CID Export process occured.
		/// </summary>
		CidGenerationError = 1<<4,
		/// <summary>
		/// A (save) file based IO Exception occured in one of the process.
		/// </summary>
		SaveFileIOError = 1<<5,

	}
}
