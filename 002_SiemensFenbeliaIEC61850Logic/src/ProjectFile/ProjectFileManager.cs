#region NameSpaces

using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Msg;

#endregion NameSpaces

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
    #region Class ProjectFileManager

    /// <summary>
    /// This class manages one project file representing a system configuration and a System Specification Description or a project file only containing a System Configuration Description. The project file is managed by serializing and deserializing a class "Projectfile" representing a project file. The information taken from the project file can be read via the public fields of this class. As requirement there is a schema CFDIV13.XSD for the serialization.
    /// </summary>
    public class ProjectFileManager
    {
        // The project file extension is introduced to support projectfile backups.
        public const String ProjectFileBackupExtension = ".kpb";

        public const String ProjectFileExtension = ".kpf";
        #region Private and Public Fields

        private bool m_isValid = false;
        private String m_userRelevantErrorMessage = String.Empty;

        private static readonly Siemens.PTD.TraceSwitch s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Logic_Projectfile", "Alle Traces im Zusammenhang mit dem Projectfile");
        private static ProjectFileManager m_instance = new ProjectFileManager();
        private SyskonProject m_currentProjectFile = null;
        private String m_currentProjectFilePath = String.Empty;
        private SyskonProject m_previousProjectFile = null;
        private String m_previousProjectFilePath = String.Empty;
        private bool m_currentProjectFileDirty = false;
        private bool m_newScdFile = false;
        private bool m_connectNewIEDs = false;
        private StringCollection m_updatedIedNames = new StringCollection();
        private StringCollection m_newIedNames = new StringCollection();
        private StringCollection m_deletedIedNames = new StringCollection();
        private StringCollection m_renamedIedNames = new StringCollection();
        private Hashtable m_oldIedNames = new Hashtable();
        private ArrayList m_allIeds = new ArrayList();

        #endregion Private and Public Fields

        # region Public Methods

        /// <summary>
        /// Flag indicates whether the manager could acquire project file information.
        /// </summary>
        /// <value></value>
        public bool IsValid
        {
            get
            {
                // The old FenbeLia Nomenclature has to be used because FenbeLia manages lists of included IEDS seperate from some file.
                if (m_isValid == false)
                {
                    return false;
                }
                if (IEC61850StationInfo == null || IEC61850StationInfo.Path == null)
                {
                    return false;
                }
                if (IEC61850StationInfo.Path.Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// can be used to display a message box  with the most appropriate error description
        /// </summary>
        public String UserRelevantErrorMessage
        {
            get { return m_userRelevantErrorMessage; }
        }

        /// <summary>
        /// contains the path of the project file to work on
        /// </summary>
        /// <value></value>
        public String CurrentProjectFilePath
        {
            get { return m_currentProjectFilePath; }
        }

        /// <summary>
        /// Indicates whether something in the currently edited project file has changed.
        /// </summary>
        /// <value></value>
        public bool CurrentProjectFileDirty
        {
            get { return m_currentProjectFileDirty; }
        }

        /// <summary>
        /// Returns the current value of the new SCD file flag
        /// </summary>
        public bool NewScdFile
        {
            get { return m_newScdFile; }
            set { m_newScdFile = value; }
        }

        /// <summary>
        /// Indicates whether IEDs were added to the project file.
        /// </summary>
        /// <value></value>
        public bool ConnectNewIEDs
        {
            get { return m_connectNewIEDs; }
        }

        /// <summary>
        /// This collection contains all names of updated ieds.
        /// </summary>
        public StringCollection UpdatedIedNames
        {
            get { return m_updatedIedNames; }
        }

        /// <summary>
        /// This collection contains all names of new ieds.
        /// </summary>
        public StringCollection NewIedNames
        {
            get { return m_newIedNames; }
        }

        /// <summary>
        /// This collection contains all names of deleted ieds.
        /// </summary>
        public StringCollection DeletedIedNames
        {
            get { return m_deletedIedNames; }
        }

        /// <summary>
        /// This collection contains all names of renamed ieds.
        /// </summary>
        public StringCollection RenamedIedNames
        {
            get { return m_renamedIedNames; }
        }

        private Hashtable OldIedNames
        {
            get { return m_oldIedNames; }
        }

        /// <summary>
        /// All ieds of the current project file
        /// </summary>
        public IedInfoCollection AllIedInfos
        {
            get
            {
                if (m_currentProjectFile == null)
                    return null;
                // A new wrapper is built on each call, so adding to it does not change the file;
                // the IedInfo entries themselves are shared.
                return new IedInfoCollection(m_currentProjectFile.IED);
            }
        }

        public StationInfo IEC61850StationInfo
        {
            get
            {
                if (m_currentProjectFile == null)
                    return null;
                return m_currentProjectFile.IEC61850Station;
            }
        }

        /// <summary>
        /// checks if the scd-file exists.
        /// </summary>
        public bool ScdExists
        {
            get
            {
                if (IsValid == false)
                    return false;
                FileInfo scdfile = null;
                try
                {
                    // FileInfo throws on malformed paths but not on missing files; Exists reports
                    // whether the file is missing.
                    scdfile = new FileInfo(IEC61850StationInfo.Path);
                }
                catch (Exception e)
                {
                    HandleIOException(e, IEC61850StationInfo.Path);
                    return false;
                }

                return scdfile.Exists;
            }
        }

        // singleton implementation
        private ProjectFileManager()
        {
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Instanz von ProjectFileManager wurde erstellt.", "ProjectFileManager.ProjectFileManager");
        }

        /// <summary>
        /// Static property for singleton pattern
        /// </summary>
        public static ProjectFileManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Adds an ied to the currently edited project file.
        /// </summary>
        /// <param name="hierName"></param>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool AddIedToCurrentProject(String hierName, String name, String path)
        {
            if (IsValid == false)
                return false;

            IedInfo ied = new IedInfo();
            ied.Name = name;
            ied.HierName = hierName;
            ied.Path = path;

            IedInfoCollection iedInfoColl = new IedInfoCollection(m_currentProjectFile.IED);
            iedInfoColl.Add(ied);
            // The serializable model holds a plain array, so the list is rebuilt and assigned
            // back; changes to the collection alone would not be kept.
            m_currentProjectFile.IED = (IedInfo[])iedInfoColl.ToArray(typeof(IedInfo));
            // These two calls run once the IED is in the array, where FindIedInfoByName finds it.
            SetIedImportDateToCurrentLastWriteTime(name);
            SetIedExplicitUserImportFlag(name, true);
            return true;
        }

        /// <summary>
        /// Removes an IEC61850 Device from the Currently edited Project file
        /// </summary>
        /// <param name="iedName"></param>
        /// <returns></returns>
        public bool RemoveIedFromCurrentProject(String iedName)
        {
            if (IsValid == false)
                return false;
            // This flag is set on the entry that is about to be removed, so it does not survive in
            // the array that is written back.
            SetIedExplicitUserImportFlag(iedName, true);
            IedInfoCollection iedInfoColl = new IedInfoCollection(m_currentProjectFile.IED);

            // An unknown name leaves the array unchanged and returns false.
            if (iedInfoColl.RemoveIedByName(iedName) == false)
                return false;

            m_currentProjectFile.IED = (IedInfo[])iedInfoColl.ToArray(typeof(IedInfo));

            return true;
        }

        /// <summary>
        /// This method creates a new project file instance from a given path and populates several lists with the element that are added, removed or updated in this file. As requirement a backup of this file has to have the same filename with the extension ".kpb" otherwise this method will return false.  
        /// Updates the IED List to be Used for Installing the IECDevices on the Quick Access Bar
        /// </summary>
        /// <param name="currentProjectFilePath"></param>
        /// <returns></returns>
        public bool AnalyzeProjectFile(String currentProjectFilePath)
        {
            if (currentProjectFilePath == null || currentProjectFilePath.Length == 0)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Nullreferenz als Parameter \"currentProjectFilePath\" übergeben. Fehler in aufrufender Methode wahrscheinlich", "ProjectFileManager.AnalyzeProjectFile");
                return false;
            }

            ClearLists();
            if (CheckIfPreviousFileExists(currentProjectFilePath) == true)
                return AnalyzeDoubleProjectFile(currentProjectFilePath, currentProjectFilePath += ProjectFileBackupExtension);
            else
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Kein Backup der Projektdatei: " + currentProjectFilePath + " vorhanden. Beginne mit der Analyse einer Projektdatei.", "ProjectFileManager.AnalyzeProjectFile");
                return AnalyzeSingleProjectFile(currentProjectFilePath);
            }
        }

        public void Reset()
        {
            // Only the static reference is replaced; callers holding the old object keep its
            // state, and the new instance starts with no file loaded and IsValid false.
            m_instance = new ProjectFileManager();
        }

        /// <summary>
        /// Creates a empty project file to store icd file.
        /// </summary>
        /// <param name="path">path of this project file</param>
        public bool CreateProjectFile(String path)
        {
            if (path == null || path.Length == 0 || path.EndsWith(ProjectFileExtension) == false)
                return false;

            // Replace changes every ".kpf" in the path, not only the suffix; e.g. "p.kpf/s.kpf"
            // gives "p.scd/s.scd".
            String sclPath = path.Replace(ProjectFileExtension, ".scd");
            m_currentProjectFilePath = path;
            m_currentProjectFile = new SyskonProject();
            // Assumes the SyskonProject constructor creates the IEC61850Station instance; the path
            // is set before saving so IsValid holds afterwards.
            m_currentProjectFile.IEC61850Station.Path = sclPath;
            m_currentProjectFile.IEC61850Station.ObjectID = 0;
            m_currentProjectFile.IEC61850Station.HierName = String.Empty;
            m_currentProjectFile.IEC61850Station.ObjectType = ManagerObjectType.Station;
            m_currentProjectFile.IEC61850Station.Name = String.Empty;
            m_isValid = true;

            // Marked dirty and saved at once, so the file exists on disk when this returns true.
            m_currentProjectFileDirty = true;
            return SaveProjectfile();
        }

        #region Public Projektdatei Methods

        /// <summary>
        /// Updates the project file with the <currentProjectFile> instance.
        /// </summary>
        #region SaveProjectfile()

        public bool SaveProjectfile()
        {
            // Returns false quietly if nothing is loaded; the path check also covers the state
            // right after construction, when the path is empty.
            if (m_currentProjectFile == null || m_currentProjectFilePath.Length == 0)
            {
                // Do not trace this event as it is allowed to call this method without editing a project file.
                return false;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(SyskonProject));

            // Write protection is removed first because StreamWriter with append=false overwrites
            // the file and fails on a read-only file.
            SclFileManager.Instance.RemoveWriteProtection(m_currentProjectFilePath);
            StreamWriter writer = null;
            try
            {
                // Overwrites the whole file in UTF-8. A serialization failure after this point
                // leaves a truncated file behind.
                writer = new StreamWriter(m_currentProjectFilePath, false, System.Text.Encoding.UTF8);
            }
            catch (Exception e)
            {
                HandleIOException(e, m_currentProjectFilePath);
                return false;
            }
            try
            {
                try
                {
                    serializer.Serialize(writer, m_currentProjectFile);
                }
                catch (Exception e)
                {
                    HandleIOException(e, m_currentProjectFilePath);
                    return false;
                }
            }
            finally
            {
                // Closed in finally so the file handle is released even when Serialize fails and
                // the method returns false.
                writer.Close();
            }
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Projektdatei: " + m_currentProjectFilePath + " gespeichert", "ProjectFileManager.SaveProjectfile");

            return true;
        }

        #endregion SaveProjectfile()

        /// <summary>
        /// deletes the <previousProjectFile> instance. preconditions upon calling: <previousProjectFilePath> contains a valid filename  
        /// </summary>
        #region DeletepreviousProjectfile()

        public bool DeletePreviousProjectfile()
        {
            // Uses m_previousProjectFilePath, which only a two-file analysis sets. Otherwise it is
            // empty, FileInfo throws ArgumentException and false is returned.
            FileInfo previousProjFile = null;
            try
            {
                previousProjFile = new FileInfo(m_previousProjectFilePath);
            }
            catch (Exception e)
            {
                HandleIOException(e, m_previousProjectFilePath);
                return false;
            }
            try
            {
                previousProjFile.Delete();
            }
            catch (Exception e)
            {
                HandleIOException(e, m_previousProjectFilePath);
                return false;
            }
            return true;
        }

        #endregion DeletepreviousProjectfile()


        /// <summary>
        /// make a copy of the project file. The backup file will have the same filename as the project file but with the extension ".kpb".
        /// </summary>
        #region BackupProjectfile()

        public bool BackupProjectfile()
        {
            FileInfo currentProjFile = null;
            try
            {
                currentProjFile = new FileInfo(m_currentProjectFilePath);
            }
            catch (Exception e)
            {
                HandleIOException(e, m_currentProjectFilePath);
                return false;
            }
            // The copy overwrites an existing backup, so its read-only flag is cleared first.
            SclFileManager.Instance.RemoveWriteProtection(currentProjFile.FullName + ProjectFileBackupExtension);
            try
            {
                // The backup name is the full name with ".kpb" appended, matching the path
                // CheckIfPreviousFileExists looks for.
                currentProjFile.CopyTo(currentProjFile.FullName + ProjectFileBackupExtension, true);
            }
            catch (Exception e)
            {
                HandleIOException(e, currentProjFile.FullName + ProjectFileBackupExtension);
                return false;
            }

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Backup der Projektdatei " + m_currentProjectFilePath + " mit der Endung .kpb angelegt.", "ProjectFileManager.BackupProjectFile");

            return true;
        }

        #endregion BackupProjectfile()

        /// <summary>
        /// Sets the Needupdate-Flag for the given IED-Name 
        /// </summary>
        /// <param name="iedName">the IED name to identify the corresponding IED in the project file</param>
        /// <param name="needUpdate">true, if an automatic update is desired, otherwise false</param>
        /// <returns>true, if the specified IED is in the project file, otherwise false</returns>
        public bool SetIedNeedUpdateFlag(String iedName, bool needUpdate)
        {
            if (iedName == null || iedName.Length == 0 || m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ungültiger Aufrufparameter/Projektdatei nicht geladen.", "ProjectFileManager.SetIedNeedUpdateFlag");
                return false;
            }

            IedInfo iedInfo = FindIedInfoByName(iedName);
            if (iedInfo == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das angegebene Ied: " + iedName + " existert nicht in der Projektdatei, die Methode gibt false zurück", "ProjectFileManager.SetIedNeedUpdateFlag");
                return false;
            }

            iedInfo.NeedUpdate = needUpdate;
            // The Specified companion must be set, or XmlSerializer omits the value when writing.
            iedInfo.NeedUpdateSpecified = true;
            StackTrace trace = new System.Diagnostics.StackTrace();
            
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Für das Ied: " + iedName + " wurde in der Projektdatei das NeedUpdate-Flag auf " + needUpdate.ToString() + " gesetzt." + trace.ToString(), "ProjectFileManager.SetIEdNeedUpdateFlag");
            return true;
        }

        /// <summary>
        /// Returns the Needupdate-Flag for the given IED-Name
        /// </summary>
        /// <param name="iedName">the IED name to identify the corresponding IED in the project file</param>
        /// <returns>true, if an update is desired, otherwise false</returns>
        public bool GetIedNeedUpdateFlag(String iedName)
        {
            if (iedName == null || iedName.Length == 0 || m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ungültiger Aufrufparameter/Projektdatei nicht geladen.", "ProjectFileManager.GetIedNeedUpdateFlag");
                return false;
            }

            foreach (IedInfo iedInfo in AllIedInfos)
            {
                if (iedInfo.Name == iedName)
                {
                    // An unspecified flag is read as false.
                    return iedInfo.NeedUpdateSpecified ? iedInfo.NeedUpdate : false;
                }
            }

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das angegebene Ied: " + iedName + " existert nicht in der Projektdatei, die Methode gibt false zurück", "ProjectFileManager.GetIedNeedUpdateFlag");
            return false;
        }

        /// <summary>
        /// Reads the Needupdate-Flags of all IEDs from the project file.
        /// </summary>
        /// <returns>Hashtable with the RelevantIED names as key and the Needupdate flags as values</returns>
        public Hashtable GetAllIEDNeedUpdateFlags()
        {
            Hashtable returnVal = new Hashtable();

            foreach (IedInfo iedInfo in AllIedInfos)
            {
                // Duplicate names keep only the first entry's flag, because Hashtable.Add would
                // throw on a second key.
                if (!returnVal.ContainsKey(iedInfo.Name))
                {
                    returnVal.Add(iedInfo.Name, iedInfo.NeedUpdateSpecified ? iedInfo.NeedUpdate : false);
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Sets all Needupdate-Flags of all IEDs in the project file at once.
        /// NOTE: If the specified IED name does not exist in the project file, it is ignored!
        /// </summary>
        /// <param name="iedNames2UpdateFlags">the IED name to identify the corresponding IED in the project file</param>
        /// <returns>false, if there are wrong parameters in the list, otherwise true</returns>
        public bool SetAllIEDNeedUpdateFlags(Hashtable iedNames2UpdateFlags)
        {
            if (iedNames2UpdateFlags == null)
            {
                return false;
            }

            foreach (String iedName in iedNames2UpdateFlags.Keys)
            {
                // Each value must be a boxed bool, or the cast throws InvalidCastException.
                // Missing names make the inner call fail, and that result is ignored.
                SetIedNeedUpdateFlag(iedName, (bool)iedNames2UpdateFlags[iedName]);
            }

            return true;
        }

        private IedInfo FindIedInfoByName(String iedName)
        {
            // AllIedInfos returns null when no file is loaded, so callers without their own null
            // check throw here. This holds for GetIedHierNameByName, GetIcdPathByName and
            // PushIPData.
            foreach (IedInfo info in AllIedInfos)
            {
                if (info.Name == iedName)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns hier-name of an IED specified by name.
        /// IMPORTANT: The IED name has to be the one that is really used in the substation and not the one which may be used in FENBELIA internally.
        /// The name which is used in the substation (and therefore in the project file) may be the INST name, the LD Desc or maybe the ap name if the
        /// server section was not configured.
        /// </summary>
        /// <param name="iedName">the ied name to identify the ied, whose hier name sould be returned.</param>
        /// <returns>The hier name, if the ied specified by name was found, otherwise String.Empty</returns>
        public String GetIedHierNameByName(String iedName)
        {
            IedInfo info = FindIedInfoByName(iedName);
            if (info == null)
            {
                return String.Empty;
            }
            else
            {
                return info.HierName;
            }
        }

        /// <summary>
        /// Returns the path of an SCL file specified by name.
        /// IMPORTANT: The IED name has to be the one that is really used in the substation and not the one which may be used in FENBELIA internally.
        /// The name which is used in the substation (and therefore in the project file) may be the INST name, the LD Desc or maybe the ap name if the
        /// server section was not configured.
        /// </summary>
        /// <param name="iedName">the ied name to identify the ied, whose path sould be returned.</param>
        /// <returns>The path, if the ied specified by name was found, otherwise String.Empty</returns>
        public String GetIcdPathByName(String iedName)
        {
            IedInfo info = FindIedInfoByName(iedName);
            if (info == null)
            {
                return String.Empty;
            }
            else
            {
                return info.Path;
            }
        }

        /// <summary>
        /// Sets the flag that indicates whether the IED is imported by the user and not by the automatism.
        /// </summary>
        /// <param name="iedName">name of the IED</param>
        /// <param name="explicitUserImport">the new value of the flag</param>
        /// <returns>true, if the flag has be set successfully.</returns>
        public bool SetIedExplicitUserImportFlag(String iedName, bool explicitUserImport)
        {
            if (iedName == null || iedName.Length == 0 || m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ungültiger Aufrufparameter/Projektdatei nicht geladen.", "ProjectFileManager.SetIedExplicitUserImportFlag");
                return false;
            }

            IedInfo iedInfo = FindIedInfoByName(iedName);
            if (iedInfo == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das angegebene Ied: " + iedName + " existert nicht in der Projektdatei, die Methode gibt false zurück", "ProjectFileManager.SetIedExplicitUserImportFlag");
                return false;
            }
            iedInfo.ExplicitUserImport = explicitUserImport;
            iedInfo.ExplicitUserImportSpecified = true;

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Für das Ied: " + iedName + " wurde in der Projektdatei das ExplicitUserImportFlag auf " + explicitUserImport.ToString() + " gesetzt.", "ProjectFileManager.SetIedExplicitUserImportFlag");
            return true;
        }

        /// <summary>
        /// Sets the flag that indicates whether the connection of IEDs in ONLINE mode is possible or not.
        /// </summary>
        /// <param name="importPossible">bool value whether it is possible to connect in ONLINE mode or not.</param>
        /// <returns>true if successful</returns>
        public bool SetSclImportPossibleFlag(bool importPossible)
        {
            if (m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Die Methode wurde aufgerufen, ohne das eine Projektdatei eingelesen wurde. Sie gibt False zurück", "ProjectFileManager.SetSclImportPossibleFlag");
                return false;
            }
            if (m_currentProjectFile.IEC61850Station == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Die Methode wurde aufgerufen, ohne das eine gültige Projektdatei im Speicher vorliegt", "ProjectFileManager.SetSclImportPossibleFlag");
                return false;
            }
            m_currentProjectFile.IEC61850Station.SCDImportPossible = importPossible;
            m_currentProjectFile.IEC61850Station.SCDImportPossibleSpecified = true;
            return true;
        }

        /// <summary>
        /// Sets the Date of the ied icd file in the current project file to the last write time of the file
        /// </summary>
        /// <param name="iedName">name of the IED to be changed</param>
        /// <returns></returns>
        public bool SetIedImportDateToCurrentLastWriteTime(String iedName)
        {
            if (iedName == null || iedName.Length == 0 || m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ungültiger Aufrufparameter/Projektdatei nicht geladen.", "ProjectFileManager.SetIedImportDateToPresent");
                return false;
            }
            IedInfo ied = FindIedInfoByName(iedName);
            if (ied == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das angegebene Ied existiert nicht in der Projektdatei -> Die Methode gibt False zurück.", "ProjectFileManager.SetIedImportDateToPresent");
                return false;
            }

            FileInfo iedfile = null;
            try
            {
                iedfile = new FileInfo(ied.Path);
            }
            catch (Exception e)
            {
                HandleIOException(e, ied.Path);
                return false;
            }
            // The stored date is the file's write time, not the current time, so a later
            // comparison in IsIcdFileUpdated matches exactly until the ICD file is written again.
            ied.Date = iedfile.LastWriteTime;
            ied.DateSpecified = true;
            return true;
        }

        public bool ClearIedImportDate(String iedName)
        {
            if (iedName == null || iedName.Length == 0 || m_currentProjectFile == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ungültige Parameter/Projektdatei nicht geladen", "ProjectFileManager.SetIedImportDateToPresent");
                return false;
            }
            IedInfo ied = FindIedInfoByName(iedName);
            if (ied == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das angegebene Ied existiert nicht in der Projektdatei -> Die Methode gibt False zurück.", "ProjectFileManager.SetIedImportDateToPresent");
                return false;
            }
            // Only the Specified flag is cleared; the old Date stays in memory but is not
            // serialized.
            ied.DateSpecified = false;
            return true;
        }

        /// <summary>
        /// Flag that indicates whether the project has been established under the conditions
        /// that the quick access toolbar has been cleaned i.e. gracefully shut down.
        /// </summary>
        public bool GracefullyShutdownFlag
        {
            get
            {
                if (m_currentProjectFile == null)
                    return false;
                // An unspecified flag reads as false, the same as having no file loaded.
                if (m_currentProjectFile.GracefullyShutdownSpecified == false)
                    return false;
                return m_currentProjectFile.GracefullyShutdown;
            }
            set
            {
                // Without a loaded file the value is dropped silently.
                if (m_currentProjectFile != null)
                {
                    m_currentProjectFile.GracefullyShutdown = value;
                    m_currentProjectFile.GracefullyShutdownSpecified = true;
                }
            }
        }
        /// <summary>
        /// Find the old name of the given new name of renamed IEDs
        /// </summary>
        /// <param name="renamedIEDName">New name of the IED</param>
        /// <returns>Old name of the IED</returns>
        public string GetOldNameOfRenamedIed(string renamedIEDName)
        {
            // Reads through the singleton Instance rather than this object. After Reset replaces
            // the instance, a retained older reference queries the new instance's table.
            if (Instance.OldIedNames.ContainsKey(renamedIEDName))
                return Instance.OldIedNames[renamedIEDName] as string;
            return string.Empty;
        }
        /// <summary>
        /// Finds whether the given iedname was valid and since changed to a new name
        /// </summary>
        /// <param name="iedName">Name search for ( Old Name )</param>
        /// <returns>true if found, otherwise false</returns>
        public bool IsOldNameOfRenamedIED(string iedName)
        {
            // This is a linear search over the values, because the table is keyed by the new name.
            return Instance.OldIedNames.ContainsValue(iedName);
        }

        /// <summary>
        /// Find the new name of a renamed ied with the given old name
        /// </summary>
        /// <param name="oldName">Name of Renamed IED</param>
        /// <returns>New Name of renamed IED, String.Empty otherwise</returns>
        public string GetNewNameOfRenamedIED(string oldName)
        {
            foreach (DictionaryEntry pair in OldIedNames)
                if (oldName == pair.Value as string)
                    return pair.Key as string;
            // Returns the first matching key; if one old name appears in several pairs, which one
            // wins depends on Hashtable enumeration order.
            return string.Empty;
        }

        /// <summary>
        /// This Method is used to save IP Address to Project File
        /// </summary>
        /// <param name="iedName"></param>
        /// <param name="ipAddr"></param>
        /// <param name="subnetMask"></param>
        /// <param name="standardGateway"></param>
        public void PushIPData(string iedName, string ipAddr, string subnetMask, string standardGateway)
        {
            IedInfo iedinfo = FindIedInfoByName(iedName);
            if (iedinfo == null)
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not push IP Address to Project File iedName:" + iedName);
            else
            {
                // An IPInfo object is created even when ipAddr is empty, so an empty IPInfo
                // element can be written.
                if (iedinfo.IPInfo == null)
                    iedinfo.IPInfo = new IPInfo();
                // Subnet mask and gateway are only written together with a non-empty address, and
                // they may be null.
                if (ipAddr != null && ipAddr != String.Empty)
                {
                    iedinfo.IPInfo.IPAddress = ipAddr;
                    iedinfo.IPInfo.SubnetMask = subnetMask;
                    iedinfo.IPInfo.StandardGateway = standardGateway;
                }
            }
        }

        #endregion Public Projektdatei Methods

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Tries to read the project file, identified by the given path, via deserialization.
        /// </summary>
        /// <param name="pathCurrentProjectfile">The path to the file that should be read.</param>
        /// <returns>the read project, if the read has been successful, otherwise null</returns>
        private SyskonProject ReadProjectfile(String pathCurrentProjectfile)
        {
            // The following variables are initialized to avoid compiler warnings.
            SyskonProject project = null;

            StreamReader reader = null;
            try
            {
                reader = new StreamReader(pathCurrentProjectfile);
            }
            catch (Exception e)
            {
                HandleIOException(e, pathCurrentProjectfile);
                return null;
            }
            try
            {
                try
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(SyskonProject));
                    project = (SyskonProject)deserializer.Deserialize(reader);
                }
                catch (Exception e)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten:" + e.ToString() + e.Message + e.StackTrace, "ProjectFileManager.ReadProjectfile");
                    // Only InvalidOperationException, which XmlSerializer raises for malformed
                    // content, becomes a user message; any other exception is rethrown after
                    // reader.Close runs.
                    switch (e.GetType().ToString())
                    {
                        case "System.InvalidOperationException":
                            m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.ProjectFileInvalid");
                            break;
                        default:
                            // "throw e" restarts the stack trace at this line; the original trace
                            // is only in the log entry above.
                            throw e;
                    }
                    return null;
                }
            }
            finally
            {
                reader.Close();
            }
            return project;
        }

        /// <summary>
        /// Extracts the NEW ied-elements from the two given elements.
        /// </summary>
        /// <param name="currentIEDs">Collection with IED elements from the current project file.</param>
        /// <param name="previousIEDs">Collection with IED elements from the previous project file.</param>
        /// <returns>StringCollection of the NEW ied elements.</returns>
        private StringCollection FindNewIEDs(ArrayList currentIEDs, ArrayList previousIEDs)
        {
            StringCollection newIEDs = new StringCollection();
            bool iedFound;
            foreach (IedInfo current in currentIEDs)
            {
                iedFound = true;
                // IEDs added explicitly by the user are never reported as new, even when they are
                // absent from the backup.
                if (current.ExplicitUserImport)
                {
                    // This IED has already been imported by the user - no need for automatism to interfere
                    continue;
                }
                foreach (IedInfo previous in previousIEDs)
                {
                    if (current.IedId == previous.IedId)
                    {
                        iedFound = false;
                        break;
                    }
                }
                if (iedFound)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das IED " + current.Name + " wird in die Liste der neuen IEDs aufgenommen.", "ProjectFileManager.AnalyzeDoubleProjectFile");

                    // workaround to avoid churning
                    current.NeedReimportSpecified = true;
                    // Setting NeedReimport to false explicitly makes later update checks use the
                    // flag instead of timestamps, so a freshly added IED is not also reported as
                    // updated.
                    current.NeedReimport = false;

                    newIEDs.Add(current.Name);
                }
            }
            return newIEDs;
        }

        /// <summary>
        /// Extracts the DELETED ied-elements from the two given elements.
        /// </summary>
        /// <param name="currentIEDs">Collection with IED elements from the current project file.</param>
        /// <param name="previousIEDs">Collection with IED elements from the previous project file.</param>
        /// <returns>StringCollection of the DELETED ied elements.</returns>
        private StringCollection FindDeletedIEDs(ArrayList currentIEDs, ArrayList previousIEDs)
        {
            StringCollection deletedIEDs = new StringCollection();
            bool iedFound;
            foreach (IedInfo previous in previousIEDs)
            {
                iedFound = true;
                foreach (IedInfo current in currentIEDs)
                {
                    if (current.IedId == previous.IedId)
                    {
                        iedFound = false;
                        break;
                    }
                }
                if (iedFound)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das IED " + previous.Name + " wird in die Liste der aus der SCD zu entfernenden IEDs aufgenommen.", "ProjectFileManager.AnalyzeDoubleProjectFile");
                    deletedIEDs.Add(previous.Name);
                }
            }
            return deletedIEDs;
        }

        /// <summary>
        /// Extracts the UPDATED ied-elements from the two given elements.
        /// </summary>
        /// <param name="currentIEDs">Collection with IED elements from the current project file.</param>
        /// <param name="previousIEDs">Collection with IED elements from the previous project file.</param>
        /// <returns>ied collection containing all updated ieds</returns>
        private StringCollection FindUpdatedIEDs(ArrayList currentIEDs, ArrayList previousIEDs)
        {
            StringCollection updatedIEDs = new StringCollection();
            foreach (IedInfo current in currentIEDs)
            {
                foreach (IedInfo previous in previousIEDs)
                {
                    // IsIcdFileUpdated may clear NeedReimport on the current entry, so each pair
                    // should be evaluated only once per analysis; a second call would report no
                    // update.
                    if (current.IedId == previous.IedId && IsIcdFileUpdated(previous, current))
                    {
                        updatedIEDs.Add(current.Name);
                    }
                }
            }
            return updatedIEDs;
        }

        /// <summary>
        /// Extracts the RENAMED ied-elements from the two given elements.
        /// </summary>
        /// <param name="currentIEDs">Collection with IED elements from the current project file.</param>
        /// <param name="previousIEDs">Collection with IED elements from the previous project file.</param>
        /// <param name="oldIEDNames">Out Hashtable of the new IED names(key) and the corresponding old names(value)</param>
        /// <returns>StringCollection of the RENAMED ied elements.</returns>
        private StringCollection FindRenamedIEDs(ArrayList currentIEDs, ArrayList previousIEDs, out Hashtable oldIEDNames)
        {
            StringCollection renamedIEDs = new StringCollection();
            oldIEDNames = new Hashtable();

            foreach (IedInfo current in currentIEDs)
            {
                foreach (IedInfo previous in previousIEDs)
                {
                    if (current.IedId != previous.IedId)
                        continue;

                    if (previous.Name == current.Name)
                        continue;

                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "IED" + current.Name + " hiess zuvor " + previous.Name + " und wird zur Liste der umbenannten Geräte hinzugefügt.", "ProjectFileManager.AnalyzeDoubleProjectFile");
                    renamedIEDs.Add(current.Name);

                    // A name that is already a key means two previous IEDs map to the same current
                    // name. m_isValid is cleared and null is returned; the caller checks for this
                    // null.
                    if (oldIEDNames.ContainsKey(current.Name))
                    {
                        Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Ein IED-Name wurde in der Anlagenverwaltung doppelt vergeben", "ProjectFileManager");
                        m_isValid = false;
                        return null;
                    }
                    oldIEDNames.Add(current.Name, previous.Name);
                }
            }

            return renamedIEDs;
        }

        /// <summary>
        /// Tries to read two project files, identified by the given param paths, via deserialization.
        /// </summary>
        /// <returns>true, if the read has been successful, otherwise false</returns>
        private bool ReadDoubleProjectFile(String currentProjectFilePath, String previousProjectFilePath)
        {
            if (currentProjectFilePath == null || currentProjectFilePath.Length == 0 || previousProjectFilePath == null || previousProjectFilePath.Length == 0)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Nullreferenz als Parameter \"PreviousProjectFilePath\" übergeben. Fehler in aufrufender Methode wahrscheinlich", "ProjectFileManager.AnalyzeDoubleProjectFile");
                return false;
            }

            // The current file is read before the backup. If either read fails, the fields keep
            // their previous contents, so no half-loaded pair is stored.
            SyskonProject newProject = ReadProjectfile(currentProjectFilePath);
            if (newProject == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Nullreferenz als Ergebnis der Methode \"ProjectFileManager.ReadProjectFile\" erhalten. Wahrscheinliche Ursache Fehlerhafte Projektdatei oder fehlendes Projektdateibackup.", "ProjectFileManager.AnalyzeDoubleProjectFile");
                return false;
            }

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Projektdatei erfolgreich eingelesen. Beginne mit der Analyse...", "ProjectFileManager.AnalyzeDoubleProjectFile");
            SyskonProject oldProject = ReadProjectfile(previousProjectFilePath);
            if (oldProject == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Nullreferenz als Ergebnis der Methode \"ProjectFileManager.ReadProjectFile\" erhalten. Wahrscheinliche Ursache Fehlerhafte oder fehlendes Projektdateibackup.", "ProjectFileManager.AnalyzeDoubleProjectFile");
                return false;
            }

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Projektdatei Backup erfolgreich eingelesen. Beginne mit der Analyse...", "ProjectFileManager.AnalyzeDoubleProjectFile");
            m_currentProjectFile = newProject;

            m_currentProjectFilePath = currentProjectFilePath;
            m_previousProjectFile = oldProject;
            m_previousProjectFilePath = previousProjectFilePath;
            return true;
        }

        /// <summary>
        /// Executes the described actions in the XML-Datasheet
        /// </summary>
        /// <param name="currentProjectFilePath"></param>
        /// <param name="previousProjectFilePath"></param>
        /// <returns></returns>
        private bool AnalyzeDoubleProjectFile(String currentProjectFilePath, String previousProjectFilePath)
        {
            if (ReadDoubleProjectFile(currentProjectFilePath, previousProjectFilePath) == false)
                return false;

            // convert to ArrayList for easy access
            ArrayList previousIEDs = new ArrayList();
            if (m_previousProjectFile.IED != null)
            {
                previousIEDs.AddRange(m_previousProjectFile.IED);
            }
            ArrayList currentIEDs = new ArrayList();
            if (m_currentProjectFile.IED != null)
            {
                currentIEDs.AddRange(m_currentProjectFile.IED);
            }

            // IEDs are matched by IedId, not by name, so a renamed device is counted as renamed
            // rather than as one deleted and one new device.
            m_newIedNames = FindNewIEDs(currentIEDs, previousIEDs);
            m_deletedIedNames = FindDeletedIEDs(currentIEDs, previousIEDs);
            m_updatedIedNames = FindUpdatedIEDs(currentIEDs, previousIEDs);

            // This must run after the new, deleted and updated lists are built. A null result
            // means one current name was reached twice by a rename, and the whole analysis is then
            // rejected.
            m_renamedIedNames = FindRenamedIEDs(currentIEDs, previousIEDs, out m_oldIedNames);
            if(m_renamedIedNames == null)
            {
                m_isValid = false;
                return false;
            }

            // set the flag in case of first import or no more ieds in the station
            if (((currentIEDs.Count > 0) && (previousIEDs.Count == 0)) ||  
                ((currentIEDs.Count > 0) && (previousIEDs.Count == m_deletedIedNames.Count)))
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "The flag m_m_connectNewIEDs is set to true. CurrentIEDs.Count=" + currentIEDs.Count.ToString() + "previousIEDs.Count=" + previousIEDs.Count.ToString(), "ProjectFileManager.AnalyzeDoubleProjectFile");
                m_connectNewIEDs = true;
            }

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Die Auswertung der Projektdatei bezüglich der IEDs ist abgeschlossen.", "ProjectFileManager.PopulateLists");
            m_isValid = true;
            return true;
        }

        /// <summary>
        /// Indicates whether there is a new IED-icdFile. 
        /// Try to use the NeedReimport flags
        /// If they don't exist (e.g. FenbeLia Development Project), use timestamps from ICD File
        /// </summary>
        /// <param name="iedPreviousProject"></param>
        /// <param name="iedCurrentProject"></param>
        /// <returns></returns>
        private bool IsIcdFileUpdated(IedInfo iedPreviousProject, IedInfo iedCurrentProject)
        {
            // If the NeedReimport flag exists, use that instead of the ICD file's timestamp
            if (iedCurrentProject.NeedReimportSpecified == true)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Need reimport flag found for IED: " + iedCurrentProject.Name + ", using reimport flag for update decision.", "ProjectFileManager.IsIcdFileUpdated");
                if (iedCurrentProject.NeedReimport == true)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "IED" + iedCurrentProject.Name + " wird zur Liste der zu aktualisierenden Geräte hizugefügt.", "ProjectFileManager.IsIcdFileUpdated");

                    // We don't need this flag anymore
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Resetting IED Need Reimport Flag for:" + iedCurrentProject.Name, "ProjectFileManager.IsIcdFileUpdated");
                    // The flag is cleared only in memory; it reaches the file only when
                    // SaveProjectfile runs afterwards.
                    iedCurrentProject.NeedReimport = false;

                    return true;
                }
                else
                    return false;
            }
            else
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "No Need reimport flag found for IED: " + iedCurrentProject.Name + ", using icd timestamps for update.", "ProjectFileManager.IsIcdFileUpdated");

                // Use Icd files timestamps for the update decision
                if (iedPreviousProject.DateSpecified == false)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das IED " + iedCurrentProject.Name + "wurde bereits zu einem früheren Zeitpunkt importiert,jedoch nicht mit einem Zeitstempel gespeichert. Mögliche Ursache: Manipulierte Projektdatei.Das IED wird in die Liste der zu aktualisierenden IEDs aufgenommen", "ProjectFileManager.IsIcdFileUpdated");
                }

                FileInfo iedCurrentProjectFile = null;
                try
                {
                    iedCurrentProjectFile = new FileInfo(iedCurrentProject.Path);
                }
                catch (Exception e)
                {
                    HandleIOException(e, iedCurrentProject.Path);
                    // An unreadable ICD path counts as "not updated" instead of failing the whole
                    // analysis; the user message is still set by HandleIOException.
                    return false;
                }
                // Any difference counts as an update, including an older file. When no date was
                // stored, Date keeps its unset value and almost surely differs, so the IED is
                // reported as updated.
                if (iedCurrentProject.Date != iedCurrentProjectFile.LastWriteTime)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "IED" + iedCurrentProject.Name + " wird zur Liste der zu aktualisierenden Geräte hizugefügt.", "ProjectFileManager.IsIcdFileUpdated");
                    return true;
                }
                else
                    return false;
            }
        }

        private bool AnalyzeSingleProjectFile(String currentProjectFilePath)
        {
            // This is set before validation, so it stays true even when reading fails.
            m_newScdFile = true;

            if (currentProjectFilePath == null || currentProjectFilePath.Length == 0)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Nullreferenz als Parameter \"PreviousProjectFilePath\" übergeben. Fehler in aufrufender Methode wahrscheinlich", "ProjectFileManager.PopulateLists");
                return false;
            }
            SyskonProject newProject = ReadProjectfile(currentProjectFilePath);
            if (newProject == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "ProjectFileManager.ReadProjectfile hat eine Nullreferenz zurückgegben. Die Datei " + currentProjectFilePath + " konnte nicht ausgewertet werden", "ProjectFileManager.PopulateLists");
                return false;
            }
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Projektdatei: " + currentProjectFilePath + " eingelesen.", "ProjectFileManager.PopulateLists");
            // Without a backup, every IED not imported explicitly by the user counts as new.
            if (newProject.IED != null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Die Projektdatei " + currentProjectFilePath + " enhielt keine IED Einträge.", "ProjectFileManager.PopulateLists");
                // Alle Ieds auflisten.
                foreach (IedInfo info in newProject.IED)
                {
                    // If the IED is not explicity imported by the user - mark as a new IED
                    if (info.ExplicitUserImport == false)
                    {
                        Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "IED " + info.Name + " wurde in die Liste der neuen IEDs aufgenommen.", "ProjectFileManager.PopulateLists");
                        // workaround to avoid churning
                        info.NeedReimportSpecified = true;
                        info.NeedReimport = false;
                        m_newIedNames.Add(info.Name);
                    }
                }
            }

            // Indicated that the scl simple protocoll must be installed on the quick access toolbar
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "The flag m_connectNewIEDs is set to true", "ProjectFileManager.AnalyzeSingleProjectFile");
            // The flag is set even when the file holds no IEDs.
            m_connectNewIEDs = true;
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Die Auswertung der Projektdatei bezüglich der IEDs ist abgeschlossen.", "ProjectFileManager.PopulateLists");
            m_currentProjectFile = newProject;
            m_currentProjectFilePath = currentProjectFilePath;
            m_isValid = true;
            return true;
        }

        
        private bool CheckIfPreviousFileExists(String currentProjectFilePath)
        {
            // The += only changes this local parameter, so the caller's path is untouched; the
            // checked file is the project path with ".kpb" appended, e.g. "x.kpf.kpb".
            String previousFilePath = currentProjectFilePath += ProjectFileBackupExtension;
            FileInfo previousFile = null;
            try
            {
                previousFile = new FileInfo(previousFilePath);
            }
            catch (Exception e)
            {
                HandleIOException(e, previousFilePath);
                return false;
            }
            return previousFile.Exists;
        }

        private void HandleIOException(Exception exc, String path)
        {
            String ExLocation = String.Empty;
            // Matching uses the exact type name, so subclasses fall through to default and are
            // rethrown. The SecurityException to NotSupportedException cases also fill a trace
            // prefix; the other cases log with no prefix.
            switch (exc.GetType().ToString())
            {
                case "System.Security.SecurityException":

                    ExLocation = "Sicherheitsfehler! Mögliche Ursache: Feherhafte einstellungen der Security Attribute der Application Domain\n";
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.SecurityException", path);
                    break;
                case "System.ArgumentException":
                    ExLocation = "Programmfehler! Pfad zur Projektdatei enthielt ungültige Zeichen, bestand nur aus Whitespaces oder war ein leerer string\n";
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.PathArgument", path);
                    break;
                case "System.UnauthorizedAccessException":
                    ExLocation = "Zugriff auf die Projektdatei wurde verweigert";
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.AccessDenied", path);
                    break;
                case "System.IO.PathTooLongException":
                    ExLocation = "Programmfehler! Pfad nach Expandierung oder Dateiname was länger als 256 Zeichen";
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.PathTooLong", path);
                    break;
                case "System.NotSupportedException":
                    ExLocation = "Pfadname enhielt ':' (z.B.) Netzwerkpfad";
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.NotSupported", path);
                    break;
                case "System.IO.FileNotFoundException":
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.FileNotFound", path);
                    break;
                case "System.IO.DirectoryNotFoundException":
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.FileNotFound", path);
                    break;
                case "System.IO.IOException":
                    m_userRelevantErrorMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.NotSpecified", path);
                    break;
                default:
                    // Unexpected exceptions escape to the caller, so code that calls this inside a
                    // catch can still throw.
                    throw exc;
            }
            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, ExLocation + "Exception aufgetreten: " + exc.ToString() + exc.Message + exc.StackTrace, "ProjectFileManager.HandleException");
        }
        /// <summary>
        /// OldIedNames is not cleared here, so a single-file analysis keeps the rename map from an
        /// earlier two-file run.
        /// </summary>
        private void ClearLists()
        {
            m_deletedIedNames = new StringCollection();
            m_newIedNames = new StringCollection();
            m_updatedIedNames = new StringCollection();
            m_renamedIedNames = new StringCollection();
        }

        #endregion Private Methods
    }

    #endregion Class ProjectFileManager
}
