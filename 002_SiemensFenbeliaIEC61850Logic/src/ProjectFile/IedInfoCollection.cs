/*
 * Holds IedInfo entries in insertion order in a private ArrayList and looks them up by position or
 * by Name. Name lookups scan the list and return the first match, so entries with the same name
 * can be stored, but only the first one can be reached by name. Lookups that find nothing return
 * null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
	/// <summary>
	/// Stores the information about relevant configured ieds in the project.
	/// Recreated if a new project is opend.
	/// </summary>
	public class IedInfoCollection : ICollection
	{
        private readonly ArrayList m_IedInfos = new ArrayList();

		/// <summary>
		/// A null array gives an empty collection; otherwise every element of the array is appended
		/// in order.
		/// </summary>
		internal IedInfoCollection( IedInfo[] projectIeds)
		{
            if( projectIeds != null )
                m_IedInfos.AddRange( projectIeds );
		}

		public StringCollection Keys
		{
			get
			{
				// A new StringCollection is built on every call, in list order and with any
				// duplicate names kept.
				StringCollection list = new StringCollection();
                foreach( IedInfo info in m_IedInfos )
					list.Add( info.Name );
				return list;
			}
		}

		public IedInfo this[string key]
		{
			get
			{
                foreach ( IedInfo info in m_IedInfos )
                    if ( info.Name == key )
                        return info;
				return null;
			}
		}

        public IedInfo this[ int index ]
        {
            get
            {
                // Only the upper bound is checked: an index at or past Count returns null, while a
                // negative index reaches ArrayList and throws.
                if ( index < Count )
                    return (IedInfo)m_IedInfos[ index ];
                else 
                    return null;
            }
        }

        #region ICollection Members

        public void CopyTo( Array arr, int i )
        {
            m_IedInfos.CopyTo( arr, i );
        }

        public bool IsSynchronized
        {
            get { return m_IedInfos.IsSynchronized; }
        }

        public int Count
        {
            get { return m_IedInfos.Count; }
        }

        public object SyncRoot
        {
            get { return m_IedInfos.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return m_IedInfos.GetEnumerator();
        }

        #endregion        
        #region Methods

        public object[] ToArray()
        {
            return m_IedInfos.ToArray();
        }

		public Array ToArray( Type typ )
		{
			return m_IedInfos.ToArray( typ );
		}

		public int Add( IedInfo i )
		{
			// Returns the position of the new entry, which can then be passed to the int indexer.
			return m_IedInfos.Add( i );
		}

		/// <summary>
		/// Removes only the first entry with the given name and returns false when no entry
		/// matches.
		/// </summary>
		public bool RemoveIedByName( string iedName )
		{
            IedInfo info = GetInfoByName( iedName );
            if ( info != null )
			{
				m_IedInfos.Remove( info );
				return true;
			}
            else
                return false;
        }

        public IedInfo GetInfoByName( string iedName )
        {
            foreach ( IedInfo info in m_IedInfos )
                if ( info.Name == iedName )
                    return info;
            return null;
        }
        #endregion
	}
}
