/*
 * Bundles a data set path with its old and new MAC address into one serializable record. The
 * constructor fills all three, and each property reads or replaces its field with no checks, so
 * null or empty strings pass through unchanged.
 */
#region using directives
using System;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

#endregion

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Holds the result of an automatic MAC address assignment for one data set.
    /// </summary>
    [Serializable]
    public class AutoAddressMacResultInfo
    {
        #region field members

        /// <summary>
        /// These three fields are the serialized state of the record, so renaming them changes its
        /// stored form.
        /// </summary>
        private string m_DataSetPath;
        private string m_OldMacAddress;
        private string m_NewMacAddress;

        #endregion

        #region public properties

        public string DataSetPath
        {
            get { return m_DataSetPath; }
            set { m_DataSetPath = value; }
        }

        public string OldMacAddress
        {
            get { return m_OldMacAddress; }
            set { m_OldMacAddress = value; }
        }

        public string NewMacAddress
        {
            get { return m_NewMacAddress; }
            set { m_NewMacAddress = value; }
        }

        #endregion

        /// <summary>
        /// Stores the arguments as given, with no check of the address format.
        /// </summary>
        public AutoAddressMacResultInfo(string dataSetPath, string oldMacAddress, string newMacAddress)
        {
            m_DataSetPath = dataSetPath;
            m_OldMacAddress = oldMacAddress;
            m_NewMacAddress = newMacAddress;
        }
    }
}
