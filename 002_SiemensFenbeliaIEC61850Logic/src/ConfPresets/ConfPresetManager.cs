/*
 * Loads configuration presets once, from an XML file in the program folder, into a process-wide
 * singleton. Static initialization of Instance runs the private constructor. The constructor calls
 * LoadConfigurationPresets, and if that reports failure it substitutes a freshly constructed
 * ConfPreset. Loading opens the file, deserializes it with XmlSerializer, and then checks the
 * subnetwork auto-address start address, replacing an invalid one with a fixed default. Open and
 * parse failures are traced and turned into a false result rather than passed on.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace Siemens.Fenbelia.IEC61850Logic.ConfPresets
{
    public class ConfPresetManager
    {
        /// <summary>
        /// Gates the info and error traces written here; being static, it is shared by the one
        /// instance.
        /// </summary>
        private static Siemens.PTD.TraceSwitch s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Logic_ConfPresetManager",
                                                                                           "Alle Traces im Zusammenhang mit dem ConfPresetManager");

        /// <summary>
        /// Created during static initialization, so the file is read once per application domain;
        /// the class exposes no way to reload it.
        /// </summary>
        public static readonly ConfPresetManager Instance = new ConfPresetManager();

        private string m_path = String.Empty;
        /// <summary>
        /// Stays null while loading runs; the constructor replaces a failed result with defaults
        /// before Instance is usable.
        /// </summary>
        private ConfPreset m_preset = null;

        private ConfPresetManager()
        {
            // The file is expected in the program folder (the application base directory). A missing
            // or unreadable file is not an error for callers; they get the built-in defaults.
            m_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfPresets.xml");

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                          "Einzige Instanz von ConfigurationPresetManager angelegt.",
                                          "ConfPresetManager.ConfPresetManager");
            #region Load ConfPreset File
            // Both failure paths of LoadConfigurationPresets, a missing file and unparsable XML,
            // end here.
            if (!LoadConfigurationPresets())
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                              "Die Konfigurationsdatei: ConfPreset.xml konnte nicht gelesen werden.Es werden die fest codierten Standardwerte verwendet.",
                                              "ConfPresetManager.ConfPresetManager.");
                // The defaults are whatever ConfPreset's own initializers give, for example false
                // for the cache switches in CachePresets.
                m_preset = new ConfPreset();
            }
            #endregion
        }

        /// <summary>
        /// Returns the same shared object on every call, so a change made by one caller is seen by
        /// all.
        /// </summary>
        public ConfPreset Preset
        {
            get
            {
                return m_preset;
            }
        }

        private bool LoadConfigurationPresets()
        {
            #region Reset
            // Cleared first, so a failed attempt reports false with no partial object left behind.
            m_preset = null;
            #endregion

            #region Lese die XML-Datei (Schritt 1)
            // Opening is kept apart from parsing, so a missing or locked file fails before the
            // serializer is built.
            StreamReader streamreader = null;
            try
            {
                streamreader = new StreamReader(m_path);
            }
            catch (Exception e)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                              "Exception aufgetreten:" + e.ToString() + e.Message + e.StackTrace,
                                              "ConfPresetManager.ReadProjectfile");
                return false;
            }
            #endregion

            #region Lese die XML-Datei (Schritt 2)
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ConfPreset));
            try
            {
                // A malformed file or a root element that does not match ConfPreset throws here
                // and is reported as false.
                m_preset = (ConfPreset)xmlSerializer.Deserialize(streamreader);
            }
            catch (Exception e)
            {
                m_preset = null;
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                                              "Exception aufgetreten:" + e.ToString() + e.Message + e.StackTrace,
                                              "ConfPresetManager.ReadProjectfile");
                return false;
            }
            finally
            {
                // Runs after success and failure alike; the reader cannot be null here because
                // step 1 returned early if opening failed.
                streamreader.Close();
            }
            #endregion

            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                                          "Die Konfigurations-Voreinstellungen aus der Datei \"ConfPresets.xml\" wurden erfolgreich eingelesen",
                                          "ConfPresetManager.ReadProjectfile");

            //use the start address only if it is valid, otherwise fall back to the default.

            string s = m_preset.CommunicationPresets.SubnetworkPreset.AutoAddressStartAddress;
            // The out argument overwrites s, so on success the stored address is the value handed
            // back by ValidateIP, not the raw text from the file.
            Siemens.Fenbelia.IEC61850Logic.Helpers.IPErrorCode errorCode = Siemens.Fenbelia.IEC61850Logic.Helpers.IPControlling.ValidateIP(s,
                                                                                                                                       string.Empty,
                                                                                                                                       out s);
            m_preset.CommunicationPresets.SubnetworkPreset.AutoAddressStartAddress = errorCode == Siemens.Fenbelia.IEC61850Logic.Helpers.IPErrorCode.None ? s : "172.16.0.1";

            return true;
        }
    }
}
