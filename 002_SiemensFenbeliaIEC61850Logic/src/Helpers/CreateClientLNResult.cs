using System;
using System.Collections.Specialized;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
    /// <summary>
    /// Describes the result of a clientLN createion function.
    /// </summary>
    [Serializable]
    public class CreateClientLNResult
    {
        /// <summary>
        /// Defaults apply only until the constructor, which sets every field.
        /// </summary>
        private CreateClientLNResultCode m_Result = CreateClientLNResultCode.UnknownError;
        private string m_AddedLnName = null;
        private int m_MaxClientLNs = -1;
        private StringCollection m_ExistingClientLnNames = null;
        private SclClientLN m_CreatedClientLN = null;
        private string m_ExistingApp = null;
        private string m_SourceName = null;

        /// <summary>
        /// Creates a CreateClientLNResult object.
        /// </summary>
        /// <param name="result">Result code of the createClientLN function (Enum Member)</param>
        /// <param name="addedLn">LN that was tried to create a new ClientLN for</param>
        /// <param name="maxClientLNs">Maximum number of ClientLNs allowed (-1 for unknown)</param>
        /// <param name="existingClientLNNames">list of names of existing ClientLNs</param>
        /// <param name="createdClientLn">Create clientLN if successfully completed</param>
        /// <param name="existingAppName">Name of the Application, if an error is caused  by multiple apps</param>
        /// <param name="sourceName">Name of the source string that causes an error</param>
        public CreateClientLNResult(
            CreateClientLNResultCode result, SclLNBase addedLn, int maxClientLNs,
            StringCollection existingClientLNNames, SclClientLN createdClientLn, string existingAppName, string sourceName)
        {
            // A null base makes CreateObjectPath produce the absolute path of the LN.
            const SclContainer relativeTo = null; // Absolute path

            this.m_AddedLnName = TextHelper.CreateObjectPath(
                addedLn, relativeTo);
            this.m_Result = result;
            this.m_MaxClientLNs = maxClientLNs;
            // The collection is kept as given, not copied, so later changes by the caller show
            // through.
            this.m_ExistingClientLnNames = existingClientLNNames;
            this.m_ExistingApp = existingAppName;
            this.m_SourceName = sourceName;
            this.m_CreatedClientLN = createdClientLn;
        }

        /// <summary>
        /// Returns true iff the result implies that a clientLN was created and successfully
        /// configured
        /// </summary>
        public bool Success
        {
            get
            {
                switch (m_Result)
                {
                    // Several codes count as success even when no client LN was created, so
                    // CreatedClientLN may be null when Success is true.
                    case CreateClientLNResultCode.Success:
                    case CreateClientLNResultCode.NoClientLNNecessary:
                    case CreateClientLNResultCode.OnlyReportEnabledMaxCheckExecuted:
                    case CreateClientLNResultCode.DisabledInConfigFile:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The result code of the clientLN creation request
        /// </summary>
        public CreateClientLNResultCode Result
        {
            get { return m_Result; }
        }

        /// <summary>
        ///  LN that was tried to create a new ClientLN for
        /// </summary>
        public string AddedLnName
        {
            get { return m_AddedLnName; }
        }

        /// <summary>
        /// Maximum number of ClientLNs allowed (-1 for unknown)
        /// </summary>
        public int MaxClientLNs
        {
            get { return m_MaxClientLNs; }
        }

        /// <summary>
        /// list of names of existing ClientLNs
        /// </summary>
        public StringCollection ExistingClientLnNames
        {
            get { return m_ExistingClientLnNames; }
        }

        /// <summary>
        /// Newly created clientLN
        /// </summary>
        public SclClientLN CreatedClientLN
        {
            get { return m_CreatedClientLN; }
        }

        /// <summary>
        /// Name of the Application, if an error is caused  by multiple apps
        /// </summary>
        public string ExistingApp
        {
            get { return m_ExistingApp; }
        }

        /// <summary>
        /// Name of the source string that causes an error
        /// </summary>
        public string SourceName
        {
            get { return m_SourceName; }
        }
    }
}
