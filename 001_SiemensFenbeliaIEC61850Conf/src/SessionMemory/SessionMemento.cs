/*
 * Serializable session record that pairs a SessionMemoryId with an arbitrary tag object; version
 * stays 0 because nothing here assigns it.
 */
using System;

namespace Siemens.Fenbelia.IEC61850Conf.SessionMemory
{
	[Serializable()]
    public class SessionMemento
    {
        #region Public
        #region Constants
		public int version
		{
			get{return m_version;}
		}
        #endregion
		public SessionMemoryId Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}

		public object SerializableTag
		{
			get{return m_serializableTag;}
			set{m_serializableTag = value;}
		}
        #endregion
        #region Private
        #region Integers
		private int m_version = 0;
        #endregion
        #region Enumerationen
		private SessionMemoryId m_Id = SessionMemoryId.NotSpecified;
        #endregion
        #region Objects
		/// <summary>
		/// Serializing the memento also serializes this object, so it must itself be serializable.
		/// </summary>
		private object m_serializableTag = null;
        #endregion
        #endregion
    }
}
