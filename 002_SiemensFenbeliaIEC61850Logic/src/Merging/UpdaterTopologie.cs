using System;
using System.Collections;
using System.Globalization;

using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
    /// <summary>
    /// Die Klasse UpdaterTopologie dient als Schnittstelle des MergeAdapters zur der zu aktualisierenden Datei.
    /// Sie arbeitet basierend auf dem Observer-Pattern als Subject und enthält alle zur Aktualisierung der Topologie-Sektion
    /// aus der .scd-Datei notwendigen Methoden. Dies sind in erster Linie die Stationsbezeichnung aus der Anlagenverwaltung 
    /// und die LNBase-Referenzen aller LNodes.
    /// </summary>
    internal class UpdaterTopologie : IUpdate
    {
        string m_StationName;
        string m_StationDesc;
        Hashtable m_Values = new Hashtable();

        #region Konstruktor

        public UpdaterTopologie()
        {
            // Stationsname in Anlagenverwaltung ermitteln
            m_StationName = string.Empty;
            // With no valid project file, the station name stays empty, and a newly created
            // substation is named with an empty string.
            if (SclFileManager.Instance.ProjectFile.IsValid)
            {
                m_StationName = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name;
            }
            m_StationDesc = string.Empty;
        }
        #endregion

        #region IObservable
        /// <summary>
        /// Diese Methode überschreibt den Namen und die Beschreibung des Substations in der SCD mit den aktuellen Werten aus
        /// der Anlagenverwaltung. Falls keine Substation vorhanden ist wird eine angelegt.
        /// Danach wird die Methode zum Sichern der LNBase Referenzen aller LNodes im .scd-File aufgerufen.
        /// </summary>
        /// <returns></returns>
        public bool SaveData()
        {
            SclSubstation substation = SclObjectFinder.GetSubstation();

            if (substation == null)
            {
                if (SclFileManager.Instance.ScdRoot == null)
                    return false;

                // A substation is created at the default position (-1). This path still returns
                // false, and LNodes are not saved.
                SclSubstation newsubstation = (SclSubstation)(SclFileManager.Instance.ScdRoot.CreateSclContainer(SclClassIdNet.CLASS_SCLSUBSTATION, -1));

                if (newsubstation != null)
                {
                    newsubstation.set_Value(SclNameIdNet.ID_NAME, m_StationName);
                    newsubstation.set_Value(SclNameIdNet.ID_DESC, m_StationDesc);
                }
            }
            else
            {

                string shortName = SubstationSectionImportTools.FindMatchingPrivateApplicationText(substation);

                // Stationsname in SCD-Datei im substation-Element überschreiben
                if (substation.name != m_StationName &&
                    (shortName != null &&                    // Es existiert eine entsprechenden Private-Eintrag im Substation Element
                     shortName.Length == 0))                 // Der Stationsname im Private-Element ist leer 
                {
                    // Überschreiben der Topologie-Namen nur wenn shortName leer ist!!!!
                    substation.name = m_StationName;
                }

                // Alle LNodes sichern
                AddLNodes(substation);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Diese Methode setzt die LNBase Referenzen wieder für alle LNodes im .scd-File.
        /// </summary>
        /// <returns></returns>
        public bool RestoreData()
        {
            SclSubstation substation = SclObjectFinder.GetSubstation();
            if (substation != null)
                RestoreReference(substation);
            else // kommt nicht vor
                return false;
            return true;
        }
        #endregion

        #region private Helfer
        private void AddLNodes(SclContainer topologyItem)
        {
            // Alle (LN-)Elemente im .scd-File durchlaufen
            foreach (Scl item in topologyItem.Children)
            {
                SclContainer scdItem = item as SclContainer;

                if (scdItem != null)
                {
                    // LNodes auf der Instanz-Ebene sichern
                    if (scdItem.IsClass(SclClassIdNet.CLASS_SCLLNODE))
                    {
                        SclLNode lnode = scdItem as SclLNode;
                        if (lnode.RefLNBase != null)
                        {
                            // Eindeutiger Schlüssel aus Name und Instanz
                            string id = lnode.IdNamePath + lnode.InstanceIndex.ToString(CultureInfo.InvariantCulture);
                            // For a duplicate key, only the first LNode's reference is kept.
                            if (!m_Values.ContainsKey(id))
                                m_Values.Add(id, new NormIdLNBaseRef(lnode.RefLNBase));
                        }
                    }
                    // This recursion walks every nested container, so LNodes are found at any
                    // depth in the substation tree.
                    AddLNodes(scdItem); //rekursiver Aufruf 
                }
            }
        }
        private void RestoreReference(SclContainer topologyItem)
        {
            // Alle (LN-)Elemente im .scd-File druchlaufen
            foreach (Scl item in topologyItem.Children)
            {
                SclContainer scdItem = item as SclContainer;

                if (scdItem != null)
                {
                    // LNodes auf der Instanz-Ebene wiederherstellen
                    if (scdItem.IsClass(SclClassIdNet.CLASS_SCLLNODE))
                    {
                        SclLNode lnode = scdItem as SclLNode;
                        // LNodes that still hold a reference are left untouched. Only lost
                        // references are restored.
                        if (lnode.RefLNBase == null)
                        {
                            // Eindeutiger Schlüssel aus Name und Instanz
                            string id = lnode.IdNamePath + lnode.InstanceIndex.ToString(CultureInfo.InvariantCulture);
                            if (m_Values.ContainsKey(id))
                            {
                                NormIdLNBaseRef refLNBase = (NormIdLNBaseRef)m_Values[id];
                                if (refLNBase != null)
                                {
                                    SclLNBase scl = refLNBase.LNBase;
                                    // If the saved reference no longer resolves, the LNode keeps a
                                    // null reference and is not removed.
                                    if (scl != null)
                                        lnode.RefLNBase = scl;
                                }
                            }
                        }
                    }
                    RestoreReference(scdItem); //rekursiver Aufruf 
                }
            }
        }
        #endregion
    }
}
