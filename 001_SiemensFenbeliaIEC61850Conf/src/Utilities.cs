/*
 * Provides helpers for the configurator's user interface. A string converter offers a fixed
 * drop-down of three equipment types. A property descriptor wraps another descriptor and swaps its
 * display name, description and category for strings looked up in a resource set named after the
 * component type, while forwarding every value operation unchanged. A static table maps help keys
 * to HTML help pages and attaches them to controls through a WinForms HelpProvider, where a key is
 * looked up by reflection as the name of one of its constants. A small holder pairs an SCL access
 * point with the IED that contains it.
 */
namespace Siemens.Fenbelia.IEC61850Conf
{
    #region using

    using System;
    using System.Data;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;

    using Siemens.Siprotec.SclNET;
    using Siemens.PTD;

    #endregion

    /// <summary>
    /// Gives a string property a drop-down of three fixed equipment entries in a property grid.
    /// GetStandardValuesExclusive is not overridden, so the inherited false still lets the user
    /// type text that is not in the list.
    /// </summary>
    public class GeneralEquipmentTypeConverter : System.ComponentModel.StringConverter
    {
        #region Override Vitual Function
        /// <summary>
        /// Returning true for every context is what makes the grid ask GetStandardValues and show a
        /// drop-down instead of a plain text box.
        /// </summary>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The array is rebuilt on each call, and its index order is the order the entries
            // appear in the drop-down.
            string[] strComboItems = new string[3];
            strComboItems[0] = "Auxilliary Network (AXN)";
            strComboItems[1] = "Battery (BAT)";
            strComboItems[2] = "Motor (MOT)";
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(strComboItems);
        }
        #endregion
    }

    #region Globalized Property Grid.
    /// <summary>
    /// Wraps an existing descriptor so that a property grid shows translated labels. Texts are read
    /// from the component type's resources once, on first access, and cached in the fields below.
    /// Value access, reset and serialization go straight to the wrapped descriptor.
    /// </summary>
    public class GlobalizedPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        /// <summary>
        /// Wrapped descriptor. Every value operation and the untranslated names come from here.
        /// </summary>
        private System.ComponentModel.PropertyDescriptor m_BasePropertyDescriptor;
        /// <summary>
        /// Stays null if the constructor caught an exception. A later GetString then throws, that
        /// exception is traced, and the untranslated text is used instead.
        /// </summary>
        private System.Resources.ResourceManager m_RM;
        /// <summary>
        /// Cached translated texts. Null means the property has not been read yet, so each text is
        /// looked up at most once per wrapper.
        /// </summary>
        private string m_Category;
        private string m_DisplayName;
        private string m_Description;
        /// <summary>
        /// Copied from the wrapped descriptor so SetIsReadOnly can change what the grid sees
        /// without touching the wrapped descriptor.
        /// </summary>
        private bool m_isReadOnly;
   
        public GlobalizedPropertyDescriptor(System.ComponentModel.PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor)
        {
            m_BasePropertyDescriptor = basePropertyDescriptor;
            m_isReadOnly = basePropertyDescriptor.IsReadOnly;

            // The base name is Namespace.TypeName of the component type. For example, a type
            // Station in namespace App.Model gives "App.Model.Station", which the resource manager
            // resolves against that type's assembly. A type with no namespace yields ".Station".
            string sResourcePath = string.Empty;
            sResourcePath += m_BasePropertyDescriptor.ComponentType.Namespace;
            sResourcePath += ".";
            sResourcePath += m_BasePropertyDescriptor.ComponentType.Name;
            // Any exception here is only traced. Construction still succeeds, and the texts fall
            // back to their untranslated values.
            try
            {
                m_RM = new ResourceManager(sResourcePath, m_BasePropertyDescriptor.ComponentType.Assembly);
            }
            catch (System.OutOfMemoryException ex)
            {
                Trace.WriteLine("Localized Property Grid, Load Constructor");
                Trace.WriteLine("Localized Property Grid, Load Constructor");
                Trace.WriteLine("Localized Property Grid, Load Constructor");
            }
            catch (Exception ex)
            {
                // Source, message and stack trace are written as three trace lines under one
                // category, so the failing step can be found in the trace output.
                Trace.WriteLine(ex.Source, "Localized Property Grid, Load Constructor");
                Trace.WriteLine(ex.Message, "Localized Property Grid, Load Constructor");
                Trace.WriteLine(ex.StackTrace, "Localized Property Grid, Load Constructor");
            }
        }

        #region Override Virtual Functions

        /// <summary>
        /// Reset support is decided by the wrapped descriptor, not by this wrapper's own read-only
        /// flag.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return m_BasePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get { return m_BasePropertyDescriptor.ComponentType; }
        }

        /// <summary>
        /// The resource key is the wrapped display name itself. For example, a display name "Name"
        /// looks up the entry "Name", and if there is none the grid keeps showing "Name".
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Because the result is cached, a change of UI culture after the first read does
                // not change the text this instance shows.
                if (m_DisplayName == null)
                {
                    string sName = string.Empty;
                    sName += m_BasePropertyDescriptor.DisplayName;

                    string sTranslate = string.Empty;
                    try
                    {
                        // GetString uses the current UI culture and returns null when the key is
                        // absent. A lookup failure is caught below, leaving sTranslate empty.
                        sTranslate = m_RM.GetString(sName);
                    }
                    catch (System.OverflowException ex)
                    {
                        Trace.WriteLine("Localized Property Grid, Load DisplayName");
                        Trace.WriteLine("Localized Property Grid, Load DisplayName");
                        Trace.WriteLine("Localized Property Grid, Load DisplayName");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Source, "Localized Property Grid, Load DisplayName");
                        Trace.WriteLine(ex.Message, "Localized Property Grid, Load DisplayName");
                        Trace.WriteLine(ex.StackTrace, "Localized Property Grid, Load DisplayName");
                    }

                    // Null and empty translations both fall back to the untranslated display name.
                    m_DisplayName = ((sTranslate != null) && (sTranslate.Length > 0)) ? sTranslate : sName;
                }
                return m_DisplayName;
            }
        }

        /// <summary>
        /// The key is the wrapped display name plus ".Description". For example, "Name" looks up
        /// "Name.Description". The wrapped Name is not used to build the key.
        /// </summary>
        public override string Description
        {
            get
            {
                if (m_Description == null)
                {
                    string sName = string.Empty;
                    sName += m_BasePropertyDescriptor.DisplayName;
                    sName += ".Description";

                    string sTranslate = string.Empty;
                    try
                    {
                        sTranslate = m_RM.GetString(sName);
                    }
                    catch (System.OverflowException ex)
                    {
                        Trace.WriteLine("Localized Property Grid, Load Description");
                        Trace.WriteLine("Localized Property Grid, Load Description");
                        Trace.WriteLine("Localized Property Grid, Load Description");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Source, "Localized Property Grid, Load Description");
                        Trace.WriteLine(ex.Message, "Localized Property Grid, Load Description");
                        Trace.WriteLine(ex.StackTrace, "Localized Property Grid, Load Description");
                    }

                    // A translated text has each literal backslash-n pair turned into CRLF, so one
                    // resource entry can span several lines in the description pane. Without a
                    // translation, the wrapped description is used rather than the key.
                    m_Description = ((sTranslate != null) && (sTranslate.Length > 0)) ? sTranslate.Replace("\\n", "\r\n") : m_BasePropertyDescriptor.Description;
                }
                return m_Description;
            }
        }

        /// <summary>
        /// The key is the wrapped category text. For example, "Misc" is translated through the
        /// entry "Misc", so every property in that category shares one resource entry.
        /// </summary>
        public override string Category
        {
            get
            {
                if (m_Category == null)
                {
                    string sName = string.Empty;
                    sName += m_BasePropertyDescriptor.Category;

                    string sTranslate = string.Empty;
                    try
                    {
                        sTranslate = m_RM.GetString(sName);
                    }
                    catch (System.OverflowException ex)
                    {
                        Trace.WriteLine("Localized Property Grid, Load Category");
                        Trace.WriteLine("Localized Property Grid, Load Category");
                        Trace.WriteLine("Localized Property Grid, Load Category");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Source, "Localized Property Grid, Load Category");
                        Trace.WriteLine(ex.Message, "Localized Property Grid, Load Category");
                        Trace.WriteLine(ex.StackTrace, "Localized Property Grid, Load Category");
                    }

                    m_Category = ((sTranslate != null) && (sTranslate.Length > 0)) ? sTranslate : sName;
                }
                return m_Category;
            }
        }

        /// <summary>
        /// Value reads and writes use the wrapped descriptor, so translation affects labels only
        /// and never the stored data.
        /// </summary>
        public override object GetValue(object component)
        {
            return m_BasePropertyDescriptor.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            m_BasePropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return m_BasePropertyDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Forwards the write without consulting IsReadOnly. The grid is what uses that flag to
        /// block editing.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            m_BasePropertyDescriptor.SetValue(component, value);
        }

        /// <summary>
        /// Returns the copied flag, which reflects any later SetIsReadOnly call rather than the
        /// wrapped descriptor's current state.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
        }

        public override string Name
        {
            get { return m_BasePropertyDescriptor.Name; }
        }

        public override Type PropertyType
        {
            get { return m_BasePropertyDescriptor.PropertyType; }
        }

        #endregion

        #region Attributes
        /// <summary>
        /// The untranslated name, which is also the resource key DisplayName uses, for callers that
        /// need to match properties independent of the UI language.
        /// </summary>
        public string OrgDisplayName
        {
            get { return m_BasePropertyDescriptor.DisplayName; }
        }

        /// <summary>
        /// The untranslated category, which is also the resource key used by Category.
        /// </summary>
        public string OrgCategory
        {
            get { return m_BasePropertyDescriptor.Category; }
        }
        /// <summary>
        /// Affects only this wrapper. It does not reset any of the cached label texts.
        /// </summary>
        public void SetIsReadOnly(bool isReadOnly)
        {
            m_isReadOnly = isReadOnly;
        }
        #endregion

    }


    #endregion
    //----------------------------------------------------------------------------------------------
    /// <summary>
    /// Mapping der Helpkeys auf Html Datei und Einsprungpunkt im Hilfetext.
    /// </summary>
    //----------------------------------------------------------------------------------------------
    public class HelpMapping
    {
        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Constants
        /// </summary>
        //------------------------------------------------------------------------------------------
        public const string AnsichtNetzwerk = @"Arbeitsbereiche_Fenster_Dialoge\Arbeitsbereich_Netzwerk.htm";
        /// <summary>
        /// Each constant's name is the key that GetHtml looks up by reflection, so renaming a
        /// constant breaks every caller that passes the old name as a string.
        /// </summary>
        public const string AnsichtRangierung = @"Arbeitsbereiche_Fenster_Dialoge\Arbeitsbereich_Rangierung.htm";
        public const string FensterSubnetze = @"Arbeitsbereiche_Fenster_Dialoge\Subnetze.htm";
        public const string FensterAnwendungen = @"Arbeitsbereiche_Fenster_Dialoge\Anwendungen.htm";
        public const string FensterVerknuepfungsliste = @"Arbeitsbereiche_Fenster_Dialoge\Verknuepfungen.htm";
        public const string FensterQuellkatalog = @"Arbeitsbereiche_Fenster_Dialoge\Quellen.htm";
        public const string FensterZielkatalog = @"Arbeitsbereiche_Fenster_Dialoge\Ziele.htm";
        public const string FensterAnlage = @"Arbeitsbereiche_Fenster_Dialoge\Anlage.htm";

        /// <summary>
        /// Several keys can share a page. For example, EigenschaftenNetzwerkSubnetz and
        /// EigenschaftenRangierungSubnetz both open Eigenschaften_Subnetz.htm.
        /// </summary>
        public const string EigenschaftenAnwendung = @"Eigenschaften\Eigenschaften_Anwendung.htm";
        public const string EigenschaftenStation = @"Eigenschaften\Eigenschaften_Station.htm";
        public const string EigenschaftenNetzwerkSubnetz = @"Eigenschaften\Eigenschaften_Subnetz.htm";
        public const string EigenschaftenRangierungSubnetz = @"Eigenschaften\Eigenschaften_Subnetz.htm";
        public const string EigenschaftenGeraeteOhneSubnetz = @"Eigenschaften\Eigenschaften_Neue_Geraete.htm";
        public const string EigenschaftenZugangspunkt = @"Eigenschaften\Eigenschaften_Zugangspunkt.htm";
        public const string EigenschaftenVerbundenerZugangspunkt = @"Eigenschaften\Eigenschaften_Zugangspunkt.htm";

        public const string MenuStationSpeichern = @"Anweisungen\So_speichern_Sie_Aenderungen.htm";
        public const string MenuStationDrucken = @"Anweisungen\So_drucken_Sie_angezeigte_Informationen.htm";
        public const string MenuStationDruckvorschau = @"Anweisungen\So_verwenden_Sie_die_Druckvorschau.htm";
        public const string MenuStationDruckerEinrichten = @"Anweisungen\So_richten_Sie_einen_Drucker_ein.htm";
        public const string MenuStationBeenden = @"Anweisungen\So_schliessen_Sie_den_Systemkonfigurator.htm";
        public const string MenuStationExportierenDevice = @"Anweisungen\so_exportieren_sie_die_ice61850-geraetekonfiguration.htm";
        /// <summary>
        /// Duplicates the path above so that either key name resolves to the same export page.
        /// </summary>
        public const string MenuStationExportDeviceC = @"Anweisungen\so_exportieren_sie_die_ice61850-geraetekonfiguration.htm";
        public const string MenuStationImportSubstationSection = @"Anweisungen\So_fuegen_Sie_eine_Substation_Sektion_ein.htm";
        public const string MenuStationImportSubstationSection_C = @"Anweisungen\So_fuegen_Sie_eine_Substation_Sektion_ein.htm";


        public const string MenuBearbeitenRueckgaengig = @"Anweisungen\So_machen_Sie_Arbeitschritte_rueckgaengig_oder_stellen_diese_wieder_her.htm";
        public const string MenuBearbeitenWiederherstellen = @"Anweisungen\So_machen_Sie_Arbeitschritte_rueckgaengig_oder_stellen_diese_wieder_her.htm";
        public const string MenuBearbeitenAusschneiden = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenKopieren = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenEinfuegen = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenLoeschen = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenAutomatischAdressieren = @"Anweisungen\So_adressieren_Sie_Zugangspunkte.htm";
        public const string MenuBearbeitenUmbenennen = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenVervollstaendigen = @"Anweisungen\So_verwenden_Sie_Standardbefehle.htm";
        public const string MenuBearbeitenVirtuelleMACAdressenNeuVergeben = @"Anweisungen\So_vergeben_Sie_virtuelle_MAC_Adressen_neu.htm";

        public const string MenuEinfuegenSubnetz = @"Anweisungen\SSo_fuegen_Sie_ein_Subnetz_ein_oder_loeschen_es.htm";
        public const string MenuEinfuegenGSEAnwendung = @"Anweisungen\So_legen_Sie_eine_neue_Anwendung_an.htm";
        public const string MenuEinfuegenIRAnwendung = @"Anweisungen\So_legen_Sie_eine_neue_Anwendung_an.htm";
        /// <summary>
        /// An empty value marks a key with no page. GetHtml turns it into null, so the key-based
        /// setters return false and leave the control unchanged.
        /// </summary>
        public const string MenuEinfuegenQuelle = @"";
        public const string MenuEinfuegenZiel = @"";

        public const string MenuAnsichtNetzwerk = @"Anweisungen\So_wechseln_Sie_zwischen_Netzwerk_und_Rangierung.htm";
        public const string MenuAnsichtRangierung = @"Anweisungen\So_wechseln_Sie_zwischen_Netzwerk_und_Rangierung.htm";
        public const string MenuAnsichtToolbar = @"Anweisungen\So_verwenden_Sie_die_Funktionsleiste_und_die_Statuszeile.htm";
        public const string MenuAnsichtStatusbar = @"Anweisungen\So_verwenden_Sie_die_Funktionsleiste_und_die_Statuszeile.htm";
        public const string MenuAnsichtReporter = @"";
        public const string MenuAnsichtEigenschaften = @"Anweisungen\So_aendern_Sie_die_Fensteranzeige.htm";
        public const string MenuAnsichtStandardWiederherstellen = @"Anweisungen\So_stellen_Sie_die_Standardansicht_wieder_her.htm";
        public const string MenuAnsichtAnwendungen = @"Anweisungen\So_aendern_Sie_die_Fensteranzeige.htm";
        public const string MenuAnsichtQuellkatalog = @"Anweisungen\So_aendern_Sie_die_Fensteranzeige.htm";
        public const string MenuAnsichtZielkatalog = @"Anweisungen\So_aendern_Sie_die_Fensteranzeige.htm";
        public const string MenuAnsichtDetaillierteDarstellung = @"Anweisungen\So_aendern_Sie_die_Fensteranzeige.htm";
        public const string MenuAnsichtFilterKeinFilter = @"Anweisungen\So_legen_Sie_Verknuepfungen_fuer_eine_Anwendung_fest.htm";
        public const string MenuAnsichtFilterVollstaendigeVerknuepfungen = @"Anweisungen\So_legen_Sie_Verknuepfungen_fuer_eine_Anwendung_fest.htm";
        public const string MenuAnsichtFilterVerknuepfungenOhneZiel = @"Anweisungen\So_legen_Sie_Verknuepfungen_fuer_eine_Anwendung_fest.htm";
        public const string MenuAnsichtFilterVerknuepfungenOhneQuelle = @"Anweisungen\So_legen_Sie_Verknuepfungen_fuer_eine_Anwendung_fest.htm";

        public const string MenuHilfeHilfethemen = @"Einfuehrung\Grundlegende_Vorgehensweise.htm";
        public const string MenuHilfezumKontext = @"Befehle_Menue_Hilfe\Hilfe_zum_Kontext.htm";
        public const string MenuHilfeHilfebenutzen = @"Befehle_Menue_Hilfe\Hilfe_benutzen.htm";
        public const string MenuHilfeInfo = @"Befehle_Menue_Hilfe\Info.htm";

        public const string ToolbarNetzwerk = @"Weitere_Elemente\Funktionsleiste_Bedienelemente_Netzwerk.htm";
        public const string ToolbarRangierung = @"Weitere_Elemente\Funktionsleiste_Bedienelemente_Rangierung.htm";
        public const string ToolbarQuellkatalogObjektPublizieren = @"";
        public const string ToolbarQuellkatalogAllesAufklappen = @"";
        public const string ToolbarQuellkatalogAllesZuklappen = @"";
        public const string ToolbarZielkatalogObjektPublizieren = @"";
        public const string ToolbarZielkatalogAllesAufklappen = @"";
        public const string ToolbarZielkatalogAllesZuklappen = @"";
        public const string ComboBoxFilter = @"";
        /// <summary>
        /// The _HelpPage names repeat the targets of MenuHilfeHilfethemen and
        /// MenuHilfeHilfebenutzen, so lookups by either name give the same file.
        /// </summary>
        public const string MenuHilfeHilfethemen_HelpPage = @"Einfuehrung\Grundlegende_Vorgehensweise.htm";
        public const string MenuHilfeHilfebenutzen_HelpPage = @"Befehle_Menue_Hilfe\Hilfe_benutzen.htm";

        /// <summary>
        /// A regular string with an escaped backslash rather than a verbatim string, so the stored
        /// path still has a single backslash like the others.
        /// </summary>
        public const string SetBufReportMemoryUsage_Dialog_HelpBtn = "Arbeitsbereiche_Fenster_Dialoge\\Speicherverteilung.htm";
        public const string ExportDeviceSelection_Dialog_HelpBtn = @"Anweisungen\so_exportieren_sie_die_ice61850-geraetekonfiguration.htm";

        //------------------------------------------------------------------------------------------
        /// <summary>
        /// All in static function, so te constructor is private, to don't create an instance of this class
        /// </summary>
        //------------------------------------------------------------------------------------------
        private HelpMapping()
        {
        }
        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Helpmethod to set the html-file for a control to a HelpProvider
        /// </summary>
        /// <param name="helpProvider">reference to the help provider</param>
        /// <param name="control">reference to the control</param>
        /// <param name="html">html-file automatically called</param>
        //------------------------------------------------------------------------------------------
        public static bool SetHtmlHelp(ref System.Windows.Forms.HelpProvider helpProvider, Control control, string html)
        {
            // Only null is rejected. An empty string is passed on and set as the keyword.
            if (html == null)
            {
                return false;
            }

            // The keyword is the relative HTML path, and the provider combines it with its help
            // namespace when help is requested for the control.
            helpProvider.SetHelpKeyword(control, html);
            return true;
        }

        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Helpmethod to set a helptopic (marking in the homepage) for a control to a HelpProvider
        /// </summary>
        /// <param name="helpProvider">reference to the help provider</param>
        /// <param name="control">reference to the control</param>
        /// <param name="html">topic in html-file automatically called</param>
        //------------------------------------------------------------------------------------------
        public static bool SetHtmlHelpTopic(ref System.Windows.Forms.HelpProvider helpProvider, Control control, string html)
        {
            // The same null rule as SetHtmlHelp applies.
            if (html == null)
            {
                return false;
            }

            helpProvider.SetHelpKeyword(control, html);
            // Marking the control with the Topic navigator also makes SetHelpForKey skip it later,
            // so a topic set here is not overwritten by a plain keyword.
            helpProvider.SetHelpNavigator(control, HelpNavigator.Topic);
            return true;
        }

        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Die Funktion konvertiert den Key in einen Html-String; ist der Key dem Mapping nicht bekannt, so wird
        /// als Return-Value "null" zurückgegeben
        /// </summary>
        /// <param name="key">Key, der konvertiert werden muß.</param>
        //------------------------------------------------------------------------------------------
        public static string GetHtml(string key)
        {
            // Starts as empty, so a key that names no field returns "" rather than null. Only a
            // matching constant whose value is empty returns null.
            string html = "";
            // GetField matches public field names case-sensitively, and the constants are public
            // static fields, so the key must be spelled exactly like a constant. A null key makes
            // GetField throw, which is why the setters check for null before calling here.
            System.Reflection.FieldInfo fieldInfo = typeof(HelpMapping).GetField(key);
            // besitzt der Key auch einen Gegenwert, dann extrahiere ihn und 
            // gib ihn zurück
            if (fieldInfo != null)
            {
                // Constants are static, so no instance is needed and null is passed as the target.
                html = (string)fieldInfo.GetValue(null);
                if (html.Length == 0)
                {
                    html = null;
                }
            }
            return html;
        }


        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Hilfsmethode um einen Hilfetext (Help-Key) im System integrieren und anzeigen zu können
        /// </summary>
        /// <param name="helpProvider">Referenz zum Helpprovider</param>
        /// <param name="control">Referenz auf das Fenster, für dass das Command verarbeitet werden soll</param>
        /// <param name="helpKey">Referenz auf den Key, der zugewiesen werden soll</param>
        //------------------------------------------------------------------------------------------
        public static bool SetHelpForKey(ref System.Windows.Forms.HelpProvider helpProvider, Control control, string helpKey)
        {
            // A null or empty key is rejected before any lookup, and the control keeps whatever
            // help it had.
            if (helpKey == null || helpKey.Length == 0)
            {
                return false;
            }

            // A control already set to the Topic navigator counts as handled and keeps its
            // keyword. This call order matters: topic setters called first win over later key
            // assignments.
            if (helpProvider.GetHelpNavigator(control) == HelpNavigator.Topic)
            {
                // dieses Element wird als einziges direkt markiert angezeigt und besitzt sonst keinen HelpKey
                return true;
            }

            // A key naming no constant returns "" here, which passes the null check. In that case
            // an empty keyword is set and the method reports true.
            string html = GetHtml(helpKey);
            if (html != null)
            {
                helpProvider.SetHelpKeyword(control, html);
            }

            // True exactly when a keyword was set.
            return (html != null);
        }

        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Hilfsmethode um einen Hilfetext (Topic-Key) im System integrieren und anzeigen zu können
        /// </summary>
        /// <param name="helpProvider">Referenz zum Helpprovider</param>
        /// <param name="control">Referenz auf das Fenster, für dass das Command verarbeitet werden soll</param>
        /// <param name="helpKey">Referenz auf den Key, der zugewiesen werden soll</param>
        //------------------------------------------------------------------------------------------
        public static bool SetHelpTopicForKey(ref System.Windows.Forms.HelpProvider helpProvider, Control control, string helpKey)
        {
            // Same input rule as SetHelpForKey, but there is no Topic check below, so an existing
            // keyword is always replaced.
            if (helpKey == null || helpKey.Length == 0)
            {
                return false;
            }


            // The navigator is switched to Topic only together with a keyword, so a key with an
            // empty constant leaves both settings untouched.
            string html = GetHtml(helpKey);
            if (html != null)
            {
                helpProvider.SetHelpKeyword(control, html);
                helpProvider.SetHelpNavigator(control, HelpNavigator.Topic);
            }

            return (html != null);
        }
    }
    //----------------------------------------------------------------------------------------------

    public class IEDObject
    {
        /// <summary>
        /// The access point supplied to the constructor, which may be null.
        /// </summary>
        Siemens.Siprotec.SclNET.SclAccessPoint m_AP = null;
        /// <summary>
        /// The parent of the access point cast to SclIED. It is null when no access point was given
        /// or its parent is not an SclIED.
        /// </summary>
        Siemens.Siprotec.SclNET.SclIED m_SclIED = null;

        /// <summary>
        /// The IED is resolved once here. A later change of the access point's parent is not
        /// reflected in IED.
        /// </summary>
        public IEDObject(Siemens.Siprotec.SclNET.SclAccessPoint ap)
        {
            m_AP = ap;
            if (ap != null)
                m_SclIED = ap.Parent as SclIED;
        }

        /// <summary>
        /// Can be null even when AP is set, so callers must check it before use.
        /// </summary>
        public Siemens.Siprotec.SclNET.SclIED IED
        {
            get
            {
                return m_SclIED;
            }
        }

        public Siemens.Siprotec.SclNET.SclAccessPoint AP
        {
            get
            {
                return m_AP;
            }
        }
    }
}
