/*
 * Passes a SessionMemento to event handlers; it is set once in the constructor, is read-only, and
 * may be null.
 */
using System;

namespace Siemens.Fenbelia.IEC61850Conf.SessionMemory
{
	public class RestoreSessionDataEventArgs : EventArgs
	{
		public SessionMemento SessionDataMemento
		{
			get{return m_sessionDataMemento;}
		}
		private SessionMemento m_sessionDataMemento = null;
		public RestoreSessionDataEventArgs(SessionMemento mem)
		{
			m_sessionDataMemento = mem;
		}

	}
}
