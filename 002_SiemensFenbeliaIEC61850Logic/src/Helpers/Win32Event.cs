using System;
using System.Threading;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	/// <summary>
	/// Signals a named event created by the program that started this one (/EventEnter, /EventLeave).
	/// </summary>
	public sealed class Win32Event
	{
		private Win32Event()
		{
		}

		/// <summary>
		/// Sets the named event. Returns false when no such event exists or the platform has no named events.
		/// </summary>
		public static bool TrySignalNamedWin32Event(string name)
		{
			EventWaitHandle handle;
			try
			{
				if (!EventWaitHandle.TryOpenExisting(name, out handle))
					return false;
			}
			catch (Exception)
			{
				return false;
			}
			using (handle)
			{
				return handle.Set();
			}
		}
	}
}
