using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Progress;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.Fenbelia.IEC61850Msg;
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
    /// <summary>
    /// Startup für den Import einer SCD-Datei, mit oder ohne Prüfung.
    /// </summary>
    public class ImportStartup : StartupStrategy
    {
        /// <summary>
        /// Liste von IED-Namen aus der Projektdatei.
        /// </summary>
        private ArrayList m_projektIED = new ArrayList();

        /// <summary>
        /// Liste von IED-Namen aus der SCD-Datei.
        /// </summary>
        private ArrayList m_scdIED = new ArrayList();

        /// <summary>
        /// Liste von Siemens-IED-Namen aus der SCD-Datei.
        /// </summary>
        private ArrayList m_siemensScdIed = new ArrayList();

        /// <summary>
        /// Der Pfad zur Import-Datei.
        /// </summary>
        private string m_importSCD = null;

        /// <summary>
        /// Prüfung ausnehmen / durchführen.
        /// </summary>
        private bool m_noCheck = false;
        #region constructor

        /// <summary>
        /// Initialisiert eine ImportStartup Instanz.
        /// </summary>
        public ImportStartup()
        {
            return;
        }
		#endregion

        #region properties

        /// <summary>
        /// Gets or sets the path/file name of the import file which contains all needed data.
        /// </summary>
        public String ImportSCD
        {
            get
            {
                return m_importSCD;
            }
            set
            {
                m_importSCD = value;
            }
        }

        /// <summary>
        /// Gets or sets the NoCheck flag. This flag indicates if a strategy shall not check
        /// if the <see cref="ImportSCD" /> file has valid data in it.
        /// </summary>
        public bool NoCheck
        {
            get
            {
                return m_noCheck;
            }
            set
            {
                m_noCheck = value;
            }
        }
		#endregion

        /// <summary>
        /// Führt den Import der SCD-Datei mit oder ohne Prüfung durch.
        /// </summary>
        /// <returns>True, wenn erfolgreich, sonst false.</returns>
        public override bool Execute()
        {
            // NoCheck skips the device comparison entirely, so the SCD file is loaded and imported
            // even when devices on either side do not match.
            if (NoCheck)
            {

                return ExecForNoCheck();
            }
            else
            {

                return ExecForCheck();
            }
        }
                
        /// <summary>
        /// Executes this strategy without checks.
        /// Loads the specified SCD file and stores all data into DB.
        /// </summary>
        /// <returns>True if the execution was successful, otherwise false.</returns>
        private bool ExecForNoCheck()
        {
            // The project file must exist before anything is loaded, because PerformScdImport
            // writes IP data and flags into it.
            if (SclFileManager.Instance.ProjectFile == null)
            {
                // Projekt-Datei-Objekt wurde nicht angelegt.
                return EndWithError();
            }

            // The second argument asks for a quiet load; here a failed load only ends the section
            // with the generic import error and shows no validation details.
            if (!SclFileManager.Instance.LoadScd(ImportSCD, true /*quite*/))
            {
                return EndWithError();
            }

            if ( !PerformScdImport())
            {
                  return EndWithError();
            }

            // OK, Vorgang abgeschlossen.
            SharedReporterPage.EndSection(MessageTable.GetText("ImportErfolgreich"), FenbeliaMessageType.Info);
            return true;
        }



        /// <summary>
        /// Führt den Import durch.
        /// Lädt die SCD-Datei und importiert der Datensatz.
        /// </summary>
        /// <returns>True, wenn erfolgreich abgeschlossen, ansonsten false.</returns>
        private bool ExecForCheck()
        {
            // Prüfe welche Geräte in SCD-Datei definiert sind.
            if (!CompareScdWithProjectFile())
            {
                // A failed comparison covers a missing project file, a station that is not up to
                // date, a failed load and a missing SCD root, and all of these get the same
                // generic flag.
                m_errorFlags |= StartupError.UnknownError;
                return EndWithError();
            }

            // Reporte welche Geräte in SCD-Datei fehlen.
            ReportMissingIEDs();

            // Prüfe, ob alle Geräte aus dem Konfigurator-Projekt in SCD-Datei
            // definiert sind.
            if ( m_projektIED.Count != 0 )
            {
                // Es gibt Geräte aus dem Konfigurator-Projekt die nicht
                // in SCD-Datei enthalten sind.
                // Import nicht möglich

                SharedReporterPage.EndSection(MessageTable.GetText("ImportNotAllDevicesInFile"), FenbeliaMessageType.Error);
                // Project devices that are missing from the SCD file block the import outright,
                // with no option to go on.
                m_errorFlags |= StartupError.UnknownError;

                return false;
            }
            else
            {
                // Alle Geräte in der Konfigurator-Projektdatei vorhanden.
                // Prüfung ob nicht angelegte SIPROTEC-Geräte in SCD-Datei
                // definiert sind und/oder nicht angelegte Fremdgeräte.
                if (m_siemensScdIed.Count > 0)
                {
                    // Any SCD device left in these lists after CompareIeds is unknown to the
                    // project; the flags below pick which message ends the section.
                    m_errorFlags |= StartupError.UnknownSIPROTECDevices;
                }

                if (m_scdIED.Count > m_siemensScdIed.Count)
                {
                    m_errorFlags |= StartupError.Unknown3rdPartyDevices;
                }

                // When both kinds are unknown, this combined message takes priority, so the two
                // single-kind branches below are only reached when exactly one flag is set.
                if ((m_errorFlags & StartupError.UnknownSIPROTECDevices) == StartupError.UnknownSIPROTECDevices
                    && (m_errorFlags & StartupError.Unknown3rdPartyDevices) == StartupError.Unknown3rdPartyDevices)
                {
                    // Beim Import wurden Siemensgeräte und/oder Fremdsgeräte gefunden,
                    // die nicht im aktuellen Projekt vorhanden sind.
                    // Nutzer fragen, ob importan Geräte trotzddem angelegt werden sollen.
                    SharedReporterPage.EndSection(MessageTable.GetText("ImportAskUserSiprotecsNotFound"), FenbeliaMessageType.Info);
                    // These branches return false without importing; the caller has to react to
                    // the flags in m_errorFlags, for example by running again with NoCheck.
                    return false;
                }
                else if ((m_errorFlags & StartupError.UnknownSIPROTECDevices) == StartupError.UnknownSIPROTECDevices)
                {
                    // Beim Import wurden Siemensgeräte(Siprotecs) gefunden,
                    // die nicht im aktuellen Projekt vorhanden sind.
                    // Nutzer mitteilen, dass Siprotecs nicht unterstützt werden.
                    SharedReporterPage.EndSection(MessageTable.GetText("ImportSiprotecsNotFound"), FenbeliaMessageType.Info);
                    return false;
                }
                else if ((m_errorFlags & StartupError.Unknown3rdPartyDevices) == StartupError.Unknown3rdPartyDevices)
                {
                    // Beim Import wurden Geräte gefunden,
                    // die nicht im aktuellen Projekt vorhanden sind.
                    // Nutzer fragen, ob importiere Geräte trotzddem angelegt werden sollen.
                    SharedReporterPage.EndSection(MessageTable.GetText("ImportAskUser"), FenbeliaMessageType.Info);
                    return false;
                }
                else
                {
                    // The SCD file is imported only when both files hold exactly the same set of
                    // device names.
                    if ( !PerformScdImport())
                    {
                        return EndWithError();
                    }
                    SharedReporterPage.EndSection(MessageTable.GetText("ImportErfolgreich"), FenbeliaMessageType.Info);
                    return true;
                }
            }
        }


        /// <summary>
        /// Prüft welche Geräte in SCD-Datei vorhanden sind.
        /// </summary>
        /// <returns>True, wenn die SCD-Datei geladen und verglichen wurde, sonst false.</returns>
        private bool CompareScdWithProjectFile()
        {
            if (SclFileManager.Instance.ProjectFile == null)
            {
                return false;
            }
            // Pending new, renamed or deleted devices mean the project differs from its own
            // station file, so comparing it with a foreign SCD file would give false results.
            if (SclFileManager.Instance.ProjectFile.NewIedNames.Count != 0
                || SclFileManager.Instance.ProjectFile.RenamedIedNames.Count != 0
                || SclFileManager.Instance.ProjectFile.DeletedIedNames.Count != 0)
            {
                m_errorFlags |= StartupError.StationNotUpToDate;
                String updateNot = MessageTable.GetText("ImportUpdateNecessary");
                SharedReporterPage.AddMessage(updateNot, 0, FenbeliaMessageType.Error);
                return false;
            }
            // The project file is backed up before the load, so it is secured even when loading
            // fails.
            SclFileManager.Instance.ProjectFile.BackupProjectfile();

            // Lade Datensatz.
            if (!SclFileManager.Instance.LoadScd(ImportSCD, true /*quite*/))
            {
                if (SclFileManager.Instance.ValidationErrorOccured == true)
                {
                    string message = MessageTable.GetText("XerxesScdValidation");
                    SharedReporterPage.AddMessage(message, 0, FenbeliaMessageType.Error);
                    bool first = true;
                    foreach (string m in SclFileManager.Instance.ValidationErrors)
                    {
                        // A blank line starts a new validation group. The first line of each group
                        // is reported as an error, and the lines after it as warnings.
                        if (m.Trim() == string.Empty) first = true;
                        else
                        {
                            if (first)
                            {
                                SharedReporterPage.AddMessage(m, 0, FenbeliaMessageType.Error);
                                first = false;
                            }
                            else
                            {
                                SharedReporterPage.AddMessage(m, 0, FenbeliaMessageType.Warning);
                            }
                        }
                        
                    }
                }
                return false;
            }

            // Backup anlegen.
            if (!SclFileManager.Instance.BackupScd())
            {
                // A failed SCD backup is only written to the console and does not stop the import.
                System.Console.WriteLine("Fehler bein Anlegen der Bakupdatei.");
            }

            // Projektierte Geräte in Liste aufnehmen.
            foreach (IedInfo info in SclFileManager.Instance.ProjectFile.AllIedInfos)
            {
                System.Console.WriteLine( info.Name + " gefunden in Projektdatei.");
                m_projektIED.Add(info.Name);
            }

            // IEDs vergleichen.
            SclSCL fremdSCD = SclFileManager.Instance.ScdRoot;

            if (fremdSCD == null)
            {
                return false;
            }

            CompareIeds(fremdSCD);

            return true;
        }


        /// <summary>
        /// Collects all IEDs of the SCD file and removes those that are also
        /// contained in the project file from the lists.
        /// </summary>
        /// <param name="fremdSCD">SCL from loaded provider file.</param>
        private void CompareIeds(SclSCL fremdSCD)
        {

            // Every IED goes into m_scdIED. SIPROTEC devices also go into m_siemensScdIed, so a
            // SIPROTEC name appears in both lists.
            for (int i = 0; i < fremdSCD.IEDCount; i++)
            {
                System.Console.WriteLine(fremdSCD.IEDs[i].name
                    + " " + fremdSCD.IEDs[i].manufacturer
                    + " " + fremdSCD.IEDs[i].type
                    + " gefunden in SCD-Datei.");

                m_scdIED.Add(fremdSCD.IEDs[i].name);

                if (IEDTools.IsSip4Device(fremdSCD.IEDs[i]))
                {
                    m_siemensScdIed.Add(fremdSCD.IEDs[i].name);
                }
            }

            for (int j = 0; j < m_projektIED.Count; j++)
            {
                int scdCount = m_siemensScdIed.Count;
                int searchCount = m_siemensScdIed.Count;
                // The loops run backwards so that RemoveAt does not shift entries that have not
                // been checked yet. The break removes only one occurrence for each project name.
                for (int i = scdCount; i != 0; i--)
                {
                    if (m_projektIED[j].ToString() == m_siemensScdIed[i - 1].ToString())
                    {
                        m_siemensScdIed.RemoveAt(i - 1);
                        break;
                    }
                }

                searchCount = m_scdIED.Count;

                for (int i = searchCount; i != 0; i--)
                {
                    if (m_projektIED[j].ToString() == m_scdIED[i - 1].ToString())
                    {
                        m_scdIED.RemoveAt(i - 1);
                        // Matched entries are only marked here and removed after the loop, so that
                        // index j stays valid while m_projektIED is being walked. Only a match in
                        // m_scdIED marks a project device as found.
                        m_projektIED[j] = "gelöscht";
                        break;
                    }
                }
            }

            int count = m_projektIED.Count;

            // What remains after this loop: project devices not in the SCD file, and SCD devices
            // not in the project.
            for (int i = count; i != 0; i--)
            {
                if (m_projektIED[i - 1].ToString() == "gelöscht")
                {
                    m_projektIED.RemoveAt(i - 1);
                }
            }
            return;
        }



        

        /// <summary>
        /// Meldet die Geräte, die nur in der Projektdatei oder nur in der SCD-Datei vorhanden sind.
        /// </summary>
        private void ReportMissingIEDs()
        {
            // The console headings are tied to the opposite list's count, so the heading printed
            // does not always match the names listed under it.
            if ( m_scdIED.Count != 0)
            {
                System.Console.WriteLine(".");
                System.Console.WriteLine("+++++++++++++++++++++++++++++++");
                System.Console.WriteLine("Diese Geräte sind nicht in der SCD-Datei vorhanden.");
            }

            foreach (string ied in m_projektIED)
            {
                System.Console.WriteLine("-->" + ied);

                string message = MessageTable.GetText("NichtInSCDDatei");
                message = string.Format(message, ied);
                SharedReporterPage.AddMessage(message, 1, FenbeliaMessageType.Important);
            }


            if ( m_projektIED.Count != 0)
            {
                System.Console.WriteLine("-------------------------------");
                System.Console.WriteLine("Diese Geräte sind nicht im Konfigurator Projekt vorhanden.");
            }

            foreach (string ied in m_scdIED)
            {
                System.Console.WriteLine("-->" + ied);


                string message = MessageTable.GetText("NichtInProjektDatei");
                string device = ied;

                // A name also found in m_siemensScdIed is marked as SIPROTEC in the message.
                if (m_siemensScdIed.Contains(ied))
                {
                    device += " (SIPROTEC)";
                }

                message = string.Format(message, device);
                SharedReporterPage.AddMessage(message, 1, FenbeliaMessageType.Important);
            }

            if (m_scdIED.Count != 0 || m_projektIED.Count != 0)
            {
                System.Console.WriteLine("+++++++++++++++++++++++++++++++");
                System.Console.WriteLine(".");
            }
        }

        /// <summary>
        /// Kopiert die SCD-Datei.
        /// Schreibt IP-Daten in *.kf_
        /// </summary>
        /// <returns>True, wenn erfolgreich, sonst false.</returns>
        private bool PerformScdImport()
        {
            System.Console.WriteLine("SCD-Datei wird Importiert.");

            // SCD-Datei in Projekt kopieren.
            try
            {
                // The copy overwrites the station file in the project. This is the step that
                // actually makes the import happen.
                File.Copy(ImportSCD, SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path, true);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Fehler bein Kopieren der SCD-Datei.");
                System.Console.WriteLine(e.Message);
                SharedReporterPage.AddMessage(MessageTable.GetText("ImportKopierFehler"), 1, FenbeliaMessageType.Error);
                SharedReporterPage.AddMessage(e.Message, 1, FenbeliaMessageType.Error);
                m_errorFlags |= StartupError.UnknownError;
                return false;
            }

            // IP-Daten in Projekt zurückschreiben.
            AccessPointTools.PushAllIPDataToProjectFile();

            // Projekt speichern.
            if (!SclFileManager.Instance.ProjectFile.SaveProjectfile())
            {
                System.Console.WriteLine("Fehler bei Schreiben der *.kpf-Datei.");
                return false;
            }

            // *.kf_ auf Projektaktualität anpassen.
            System.Console.WriteLine("-------------------------------");
            foreach (IedInfo info in SclFileManager.Instance.ProjectFile.AllIedInfos)
            {
                // Each device is flagged as needing an update and has its import date cleared,
                // because its data now comes from the imported station file.
                SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(info.Name, true);
                SclFileManager.Instance.ProjectFile.ClearIedImportDate(info.Name);
                System.Console.WriteLine(info.Name + " vorhanden.");
            }
            System.Console.WriteLine("-------------------------------");

            // The result of this second save is ignored, so a failure here still reports success.
            SclFileManager.Instance.ProjectFile.SaveProjectfile();

            return true;
        }
        
        

        


        /// <summary>
        /// Beendet den Report-Abschnitt mit einer Fehlermeldung und gibt False zurück.
        /// </summary>
        /// <returns>False.</returns>
        private bool EndWithError()
        {
            SharedReporterPage.EndSection(MessageTable.GetText("ImportFehler"), FenbeliaMessageType.Error);

            return false;
        }

    }
}
