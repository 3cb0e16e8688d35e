/*
 * Read-only ICollection view over a Hashtable of SclFile objects keyed by string. The indexer
 * returns the SCL root of a file, and all other members forward to the Hashtable.
 */
using System;
using System.Collections;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Control;

public class SclSCLCollection : ICollection
{
    #region attributes

    private readonly Hashtable m_sclFiles;

    #endregion

    #region constructors

    internal SclSCLCollection(Hashtable sclFiles)
    {
        m_sclFiles = sclFiles;
    }

    #endregion

    #region properties

    public int Count => m_sclFiles.Count;

    public object SyncRoot => m_sclFiles.SyncRoot;

    public bool IsSynchronized => m_sclFiles.IsSynchronized;

    /// <summary>
    /// Returns null for an unknown key instead of throwing; otherwise returns the file's SCL child
    /// with instance index 0.
    /// </summary>
    public SclSCL this[string key]
    {
        get
        {
            if (!m_sclFiles.ContainsKey(key))
            {
                return null;
            }

            var sclFile = (SclFile)m_sclFiles[key];
            return (SclSCL)sclFile.get_ChildByInstanceIndex(SclClassIdNet.SCL, 0);
        }
    }

    #endregion

    #region methods

    public void CopyTo(Array target, int size)
    {
        m_sclFiles.CopyTo(target, size);
    }

    /// <summary>
    /// Yields the Hashtable's DictionaryEntry items, whose values are SclFile objects, not SclSCL.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return m_sclFiles.GetEnumerator();
    }

    #endregion
}
