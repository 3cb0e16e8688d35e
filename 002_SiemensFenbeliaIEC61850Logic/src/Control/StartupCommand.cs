/*
 * Runs a batch CID export. StartupStrategy is the base for startup actions that report success as
 * a bool from Execute and accumulate failure bits in ErrorFlags; CIDExportStartup is one such
 * action. Its Execute checks the loaded project, loads the station's SCD file, looks up the IED
 * named by CidIedName, builds a CID from it and saves it to CidPath. Each failing step ORs a
 * specific StartupError bit into the flags, writes a message to console and trace, and stops.
 * Callers set CidPath, CidIedName and ExportAlternativeLanguage before calling Execute.
 */
using System;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
    abstract public class StartupStrategy
    {
        /// <summary>
        /// Starts at Success and is never reset. Failure bits are combined with |=, so calling
        /// Execute more than once on the same instance can leave several bits set.
        /// </summary>
        protected StartupError m_errorFlags = StartupError.Success;
        public StartupError ErrorFlags
        {
            get { return m_errorFlags; }
        }

        protected StartupStrategy()
        { }
        
        public abstract bool Execute();
    }

    public class CIDExportStartup : StartupStrategy
    {
        #region Fields

        /// <summary>
        /// Passed straight through to CIDExtractor.CreateCID.
        /// </summary>
        private bool m_ExportAlternativeLanguage;
        private string m_CidPath = null;
        private string m_CidIedName = null;

        #endregion Fields

        public CIDExportStartup()
        {
        }

        public string CidPath
        {
            get { return m_CidPath; }
            set { m_CidPath = value; }
        }

        public string CidIedName
        {
            get { return m_CidIedName; }
            set { m_CidIedName = value; }
        }

        public bool ExportAlternativeLanguage
        {
            get { return m_ExportAlternativeLanguage; }
            set { m_ExportAlternativeLanguage = value; }
        }

        public override bool Execute()
        {
            
            WriteToTraceAndConsole("CID-Export startet.");
            
            // With no project loaded, false is returned without setting any bit, so ErrorFlags
            // still reads Success.
            if (SclFileManager.Instance.ProjectFile == null)
                return false;

            // check for updated ied names
            if (SclFileManager.Instance.ProjectFile.NewIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.DeletedIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.RenamedIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.UpdatedIedNames.Count != 0)
            {
                // Any pending new, deleted, renamed or updated IED name marks the station as not
                // up to date. The export is then refused, with a warning ending the shared report
                // section.
                SharedReporterPage.EndSection(MessageTable.GetText("Batch.ExportIEDsChanged"), FenbeliaMessageType.Warning);
                m_errorFlags |= StartupError.StationNotUpToDate;
                WriteToTraceAndConsole("CID-Export: Nicht möglich, die station ist nicht aktuell.");
                return false;
            }
            if (!SclFileManager.Instance.ProjectFile.ScdExists)
            {
                m_errorFlags |= StartupError.UnknownError;
                WriteToTraceAndConsole("Error during CID-Export, SCD File does not extist");
                return false;
            }

            // load scl Datei
            Console.WriteLine("CID-Export: SCD Datei wird geladen.");
            // The SCD is read from the path in the project's station info, and only after its
            // existence was checked above.
            if (!SclFileManager.Instance.LoadScd(SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path, false))
            {
                m_errorFlags |= StartupError.UnknownError;
                WriteToTraceAndConsole("CID-Export: Fehler beim Laden der SCD Datei. Der Export wird abgebrochen");
                return false;
            }

            // get ied
            SclIED ied = IEDTools.GetIEDByName(m_CidIedName);
            // An IED name that isn't found ends the export with UnknownError before any file is
            // written.
            if (ied == null)
            {
                m_errorFlags |= StartupError.UnknownError;
                WriteToTraceAndConsole("CID-Export: Fehler: Das Gerät: "+m_CidIedName+" ist nicht bekannt. Der Export wird abgebrochen");
                return false;
            }
            
            // cid erstellen
            Console.WriteLine("CID-Export: CID-Datei für Gerät: "+m_CidIedName+" wird generiert.");
            SclFile cid = CIDExtractor.CreateCID(ied, ExportAlternativeLanguage);
            if (cid == null)
            {
                m_errorFlags |= StartupError.CidGenerationError;
                WriteToTraceAndConsole("CID-Export: Generierung der CID Datei für Gerät: "+m_CidIedName+" ist fehlgeschlagen.");
                return false;
            }
            
            // save Datei
            Console.WriteLine("CID-Export: CID-Datei für Gerät: " + m_CidIedName + " wird gespeichert unter: "+m_CidPath);
            // A save failure maps to SaveFileIOError, which keeps it apart from a generation
            // failure (CidGenerationError) in the flags.
            if (!SclFileManager.Instance.SaveAnyScl(m_CidPath, cid, true))
            {
                m_errorFlags |= StartupError.SaveFileIOError;
                WriteToTraceAndConsole("CID-Export: Fehler: CID-Datei für Gerät: " + m_CidIedName + " konnte nicht gespeichert werden unter: "+m_CidPath);
                return false;
            }
            WriteToTraceAndConsole("CID-Export: Erfolgreich beendet.");
            return true;
        }   // public override bool Execute()

        /// <summary>
        /// Every status line goes to both the console and the trace output.
        /// </summary>
        private void WriteToTraceAndConsole(string message)
        {
            Console.WriteLine(message);
            Trace.WriteLine(message);
        }
    }   // public class CIDExportStartup : StartupStrategy 

} // IEC61850Logic.Control
