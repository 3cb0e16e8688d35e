using System;
using System.IO;
using System.Windows.Forms;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Progress;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
    // Encapsulates behavior for the various startup scenarios.
    // - News
    // - Import Scl files
    // - Export Scl files
    public class ExportICDStartup : StartupStrategy
    {
        private string m_ExportPathICD = null;          // ICD-Datei
        private string m_SourcePathICD = null;          // ICD-Datei


        public ExportICDStartup()
        {
        }


        public string ExportPathICD
        {
            set { m_ExportPathICD = value; }
            get { return m_ExportPathICD; }
        }

        public string SourcePathICD
        {
            set { m_SourcePathICD = value; }
            get { return m_SourcePathICD; }
        }

        /// <summary>
        /// Loads the ICD at SourcePathICD under a fixed key, strips H items, swaps in
        /// alternative-language texts when the file asks for it, and saves to ExportPathICD.
        /// Returns false and sets UnknownError on any failure.
        /// </summary>
        public override bool Execute()
        {
            try
            {
                Console.WriteLine("Export ICD without alternative descriptions");
                Console.WriteLine("Loading ICD from: " + SourcePathICD);  

                // Only one ICD is handled per run, so a constant key is enough to find it again in
                // IcdRoots after loading.
                string icdKey = "OneAndOnly";


                // Open the project file
                if (!SclFileManager.Instance.LoadIcd(SourcePathICD, icdKey))
                    throw new Exception("Fehler beim Austauschen der Texte: " + SclFileManager.Instance.ErrorMessage);

                // Ersetze den Text der SCL Objekte durch die Texte der Alternativen Beschreibungssprache
                SclSCL currentSCL = SclFileManager.Instance.IcdRoots[icdKey];

                /// lösche zuerst alle alle H("Who"?/"Why"?) Items
                AlternativeDescHelpers.StripHItemWhosWhatsWhys(currentSCL);

                // The swap runs after stripping the H items, so the saved file never carries them
                // whether or not a swap happens.
                if (AlternativeDescHelpers.IsSipTextExportSwapRequired(currentSCL))
                {
                    Console.WriteLine("Sip Text Export Swap running");
                    // if current SCL contains siemens specific SclPrivate with the type="LanguageConfig"
                    AlternativeDescHelpers.SwapSipTextExport(currentSCL);
                }
                else
                {
                    Console.WriteLine("No Sip Text Export Swap Required");
                }

                Console.WriteLine("Saving ICD to:" + ExportPathICD);

                // The file object is the parent of the SCL root, so the cast relies on LoadIcd
                // having attached the root to an SclFile.
                if (!SclFileManager.Instance.SaveAnyScl(ExportPathICD, (SclFile)currentSCL.Parent, true))
                    throw new Exception("Fehler beim Speichern der Temporaren Datei" + SclFileManager.Instance.ErrorMessage);
                
                SharedReporterPage.EndSection(MessageTable.GetText("ExportErfolgreich"), FenbeliaMessageType.OK);

                return true;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Fehler bein Kopieren der SCD-Datei.");
                Console.WriteLine(exp.Message);
                SharedReporterPage.AddMessage(MessageTable.GetText("ExportKopierFehler"), 1, FenbeliaMessageType.ERROR);
                SharedReporterPage.EndSection(exp.Message, FenbeliaMessageType.ERROR);
                // Flags accumulate with OR, so an earlier error set on this strategy is kept
                // alongside UnknownError.
                m_errorFlags |= StartupError.UnknownError;
                return false;
            }
        }
    }

    // Encapsulates bahavior for the various startup scenarios.
    // - News
    // - Import Scl files
    // - Export Scl files
    public class ExportStartup : StartupStrategy
    {
        private bool m_ExportAlternativeLanguage = false; // Exportieren der alternativen Beschreibungssprache
        private string m_exportSCD = null;               // SCD-Datei

        public ExportStartup()
        {
        }

        public bool ExportAlternativeLanguage
        {
            set { m_ExportAlternativeLanguage = value; }
            get { return m_ExportAlternativeLanguage; }
        }

        public string ExportSCD
        {
            set { m_exportSCD = value; }
            get { return m_exportSCD; }
        }

        /// <summary>
        /// Copies the station SCD to ExportSCD and, when asked, rewrites the copy with
        /// alternative-language texts. The project file itself is never changed.
        /// </summary>
        public override bool Execute()
        {
            // Without a loaded project nothing is reported and no error flag is set; the caller
            // only sees false.
            if (SclFileManager.Instance.ProjectFile == null)
                return false;

            // Any pending new, deleted, renamed or updated IED refuses the export, because the
            // station file on disk would not match the project.
            if (SclFileManager.Instance.ProjectFile.NewIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.DeletedIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.RenamedIedNames.Count != 0 ||
                SclFileManager.Instance.ProjectFile.UpdatedIedNames.Count != 0)
            {
                SharedReporterPage.EndSection(MessageTable.GetText("Batch.ExportIEDsChanged"), FenbeliaMessageType.ERROR);
                m_errorFlags |= StartupError.StationNotUpToDate;
                return false;
            }

            Console.WriteLine("SCD-Datei wird Exportiert.");

            try
            {
                // Overwrites an existing target file. If the later text swap fails, the plain copy
                // stays at ExportSCD.
                File.Copy(SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path, ExportSCD, true);

                // The swap works on the copy loaded from ExportSCD, so the station file that was
                // copied is left untouched.
                if (ExportAlternativeLanguage)
                    if (SclFileManager.Instance.LoadScd(ExportSCD, true))
                    {
                        AlternativeDescHelpers.StripHItemWhosWhatsWhys(SclFileManager.Instance.ScdRoot);

                        //If the language swaps, must be always done by loading the normal project and use the 
                        //template, because when the user change the alternative description, inside the scd both
                        //language are in the file but the language swap is  only done when exporting the scd
                        //in the Fenbelia Editor.
                        //Einmalig austauschen der Texte, aus Kompatibilitätsgründen leider nötig. fenbelia überlebt das nicht!!!
                        if (AlternativeDescHelpers.IsSipTextExportSwapRequired(SclFileManager.Instance.ScdRoot))
                        {
                            // Ersetze den Text der SCL Objekte durch die Texte der Alternativen Beschreibungssprache
                            AlternativeDescHelpers.SwapSipTextExport(SclFileManager.Instance.ScdRoot);
                            //Nach dem Austausch der Texte muss die SCD-Datei neu gepeichert werden                            
                            if (!SclFileManager.Instance.SaveScdAs(ExportSCD))
                                throw new Exception("Fehler beim Austauschen der Texte: " + SclFileManager.Instance.ErrorMessage);
                        }
                    }
                    else
                        throw new Exception("Fehler beim Austauschen der Texte: " + SclFileManager.Instance.ErrorMessage);

                SharedReporterPage.EndSection(MessageTable.GetText("ExportErfolgreich"), FenbeliaMessageType.OK);

                return true;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Fehler bein Kopieren der SCD-Datei.");
                Console.WriteLine(exp.Message);
                SharedReporterPage.AddMessage(MessageTable.GetText("ExportKopierFehler"), 1, FenbeliaMessageType.ERROR);
                SharedReporterPage.EndSection(exp.Message, FenbeliaMessageType.ERROR);
                m_errorFlags |= StartupError.UnknownError;
                return false;
            }
        }
    }

}
