using System;
using System.Collections;
using Siemens.Siprotec.SclNET;

using Siemens.PTD;

using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
    /// <summary>
    /// Die Klasse UpdaterNetwork dient als Schnittstelle des MergeAdapters zur der zu aktualisierenden Datei.
    /// Sie arbeitet basierend auf dem Observer-Pattern als Subject und enthält alle zur Aktualisierung der Network-Sektion
    /// aus der .scd-Datei notwendigen Methoden.
    /// Im Falle der Network-Sektion sind dies:
    /// 1. Merken der IEDNames und APNames für jeden ConnectedAP der alten Network-Sektion.
    /// 2. Für jeden gemerkten Eintrag Wiederherstellung der Referenz des ConnectedAP auf den AccessPoint.
    /// </summary>
    internal class UpdaterNetwork : IUpdate
    {
        private Hashtable m_Values = new Hashtable();

        private SclIdStructNet[] m_primaryClockmasterPath = null;

        private string m_primaryClockmasterAPName = null;

        private SclIdStructNet[] m_secondaryClockmasterPath = null;

        private string m_secondaryClockmasterAPName = null;

        #region Konstruktor

        public UpdaterNetwork()
        {
        }

        #endregion

        #region IObservable
        /// <summary>
        /// Diese Methode rettet die Daten in einer Hashtable.
        /// </summary>
        /// <returns></returns>
        public bool SaveData()
        {
            #region Master-Clock-Funktionalität
            // Clockmaster paths and access point names are captured before any ConnectedAP is
            // deleted below. RestoreClockmasters compares against these values.
            SclConnectedAP connAP = ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP();
            if (connAP != null)
            {
                m_primaryClockmasterPath = connAP.IdStructArray;
                if (connAP.RefAccessPoint != null)
                {
                    // The AP name stays null when no access point is referenced. A null saved name
                    // only matches a null name after the restore.
                    m_primaryClockmasterAPName = AccessPointTools.GetNormText(connAP.RefAccessPoint);
                }
            }
            connAP = ClockmasterTools.GetSecondarySIPROTECClockmasterConnAP();
            if (connAP != null)
            {
                m_secondaryClockmasterPath = connAP.IdStructArray;
                if (connAP.RefAccessPoint != null)
                {
                    m_secondaryClockmasterAPName = AccessPointTools.GetNormText(connAP.RefAccessPoint);
                }
            }
            #endregion

            #region ConnectedAPs merken
            SclSubNetwork[] subnets = SubnetworkTools.GetAllSubnetworks();
            if (subnets == null)
                return false;

            foreach (SclSubNetwork subnet in subnets)
            {
                for (int i = 0; i < subnet.ConnectedAPCount; i++)
                {
                    SclConnectedAP connectedAP = subnet.ConnectedAPs[i];
                    if (connectedAP == null)
                        return false;

                    if (connectedAP.iedName == string.Empty || connectedAP.apName == string.Empty)
                    {
                        Trace.WriteLineIf(s_traceSwitch.TraceError, "ConnectedAP wurde gelöscht, da der IEDName(" + connectedAP.iedName + ") oder der APName(" + connectedAP.apName + ") leer ist!", "UpdaterNetwork.SaveData");
                        // DeleteChild removes the element from ConnectedAPs, so the index steps
                        // back to visit the entry that moved into slot i. If the delete fails, i
                        // is not decremented, which avoids revisiting the same element forever.
                        if (subnet.DeleteChild(connectedAP) == SclErrorNet.NoError)
                            i--;
                        continue;
                    }

                    // This runs before the entry is recorded, so GSE/SMV blocks of updated IEDs
                    // are gone before the new data is merged in.
                    DeleteGSEsNSMVsIfUpdated(connectedAP);

                    // The key is the ConnectedAP's own path plus instance index; RestoreData
                    // rebuilds the same string from the ConnectedAP to check it still matches.
                    string id = connectedAP.IdNamePath + connectedAP.InstanceIndex;
                    // The lookup key is the IED/AP name pair, so two ConnectedAPs for the same
                    // access point collide. The second one is deleted below, and only the first is
                    // remembered.
                    string value = "IEDName=" + connectedAP.iedName + "$APName=" + connectedAP.apName;
                    if (!m_Values.ContainsKey(value))
                    {
                        m_Values.Add(value, id);
                        Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "gemerkt: " + id + "enthält " + value, "UpdaterNetwork.SaveData");
                    }
                    else
                    {
                        Trace.WriteLineIf(s_traceSwitch.TraceError, "Der Eintrag " + value + " existiert bereits in der Hashtable!", "UpdaterNetwork.SaveData");
                        if (subnet.DeleteChild(connectedAP) == SclErrorNet.NoError)
                            i--;
                    }

                }
            }
            #endregion

            return true;
        }
        /// <summary>
        /// Diese Methode holt die gesicherten Referenzen.
        /// </summary>
        /// <returns></returns>
        public bool RestoreData()
        {
            SclSCL scd = SclFileManager.Instance.ScdRoot;
            if (scd == null)
                return false;

            SclSubNetwork[] subnets = SubnetworkTools.GetAllSubnetworks();
            if (subnets == null)
                return false;
            
            foreach (SclSubNetwork subnet in subnets)
            {
                #region ConnectedAPs rekonstruieren

                ArrayList connectedAPsToDelete = new ArrayList();
                // Only ConnectedAPs whose access point reference was lost are handled. Unresolved
                // ones are collected and deleted after the loop, so the collection is not modified
                // while it is being enumerated.
                foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
                {
                    if (connAP.RefAccessPoint == null)
                    {
                        bool blnFound = false;

                        foreach (SclIED ied in scd.IEDs)
                        {
                            foreach (SclAccessPoint accessPoint in ied.AccessPoints)
                            {
                                string iedID = "IEDName=" + ied.name + "$APName=" + accessPoint.name;
                                Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "IED ID string constructed " + iedID, "UpdaterNetwork.RestoreData");

                                if (m_Values.ContainsKey(iedID))
                                {
                                    string connectedAPID = connAP.IdNamePath + connAP.InstanceIndex;
                                    Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "ConnectedAP ID string constructed " + connectedAPID, "UpdaterNetwork.RestoreData");
                                    
                                    // The IED/AP pair must still exist, and it must also belong to
                                    // this exact ConnectedAP (same path and instance). Otherwise a
                                    // different ConnectedAP could take over the access point.
                                    if ((string)m_Values[iedID] == connectedAPID)
                                    {
                                        connAP.RefAccessPoint = accessPoint;
                                        blnFound = true;
                                        Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "wiederhergestellt: " + connectedAPID + "enthält " + iedID, "UpdaterNetwork.RestoreData");

                                        // Try to associate Private with new data
                                        AddConnectedAP.TryUsePrivateCommunicationSection(connAP, accessPoint);
                                        // The first matching access point wins. This break leaves
                                        // the access point loop, and the check on blnFound below
                                        // leaves the IED loop.
                                        break;
                                    }
                                }
                            }
                            if(blnFound)
                            {
                                break;
                            }
                        }
                        // No IED in the SCD still offers the saved pair for this ConnectedAP, so
                        // it is deleted.
                        if (!blnFound)
                            connectedAPsToDelete.Add(connAP);
                        
                    }
                }

                // nicht mehr benötigte ConnectedAPs löschen
                SclDump.EliminateSclElements(connectedAPsToDelete);
                #endregion
            }
            // This runs once, after every subnet's ConnectedAPs are restored, so a clockmaster in
            // a later subnet is found again before it is compared.
            RestoreClockmasters();
            return true;
        }

        /// <summary>
        /// Restores the clockmaster for the substation.
        /// </summary>
        private void RestoreClockmasters()
        {
            SclConnectedAP connectedPrimaryAP = SclObjectFinder.ResolveIdStructArray(m_primaryClockmasterPath) as SclConnectedAP;
            SclConnectedAP connectedSecondaryAP = SclObjectFinder.ResolveIdStructArray(m_secondaryClockmasterPath) as SclConnectedAP;
            string primaryConnectedAPName = null;
            if (connectedPrimaryAP != null && connectedPrimaryAP.RefAccessPoint != null)
            {
                primaryConnectedAPName = AccessPointTools.GetNormText(connectedPrimaryAP.RefAccessPoint);
            }
            string secondaryConnectedAPName = null;
            if (connectedSecondaryAP != null && connectedSecondaryAP.RefAccessPoint != null)
            {
                secondaryConnectedAPName = AccessPointTools.GetNormText(connectedSecondaryAP.RefAccessPoint);
            }
            // The clockmaster is deleted when a saved ConnectedAP no longer resolves, when primary
            // and secondary resolve to the same ConnectedAP, or when a resolved access point name
            // differs from the one saved. If a path was never saved, a null ConnectedAP is
            // acceptable.
            if ((connectedPrimaryAP == null && m_primaryClockmasterPath != null)
                || (connectedSecondaryAP == null && m_secondaryClockmasterPath != null)
                || (connectedPrimaryAP == connectedSecondaryAP && connectedPrimaryAP != null)
                || secondaryConnectedAPName != m_secondaryClockmasterAPName
                || primaryConnectedAPName != m_primaryClockmasterAPName)
            {
                //delete clockmaster
                MergeTools.TimeserverRemoved = true;

                ChangeClockmaster cmdClockmaster = new ChangeClockmaster();
                // Delete runs only if the command initializes. MergeTools.TimeserverRemoved is set
                // either way.
                if (cmdClockmaster.Initialize(null, ChangeClockmaster.ServiceId.Delete))
                {
                    cmdClockmaster.Execute();
                }
            }
        }



        /// <summary>
        /// Delete the GSE or SMV Elements of a ConnectedAP, if its IEDName is in the List of updated IEDs.
        /// </summary>
        /// <param name="connAP"></param>
        private void DeleteGSEsNSMVsIfUpdated(SclConnectedAP connAP)
        {
            // check if the name of the connected IED in sbe or dig file has been changed,
            // take the old name for comparison, because UpdatedIedNames stores the old name
            string ied = connAP.iedName;
            // UpdatedIedNames holds pre-rename names, so a renamed IED is mapped back to its old
            // name before the lookup.
            if (SclFileManager.Instance.ProjectFile.IsOldNameOfRenamedIED(connAP.iedName))
            {
                ied = SclFileManager.Instance.ProjectFile.GetOldNameOfRenamedIed(connAP.iedName);
            }
            // true if the IED has been updated
            if (SclFileManager.Instance.ProjectFile.UpdatedIedNames.Contains(ied))
            {
                // Delete GSE and SMV
                // The IsDuplicated-check in AddGSEs and AddSMVs will detect that 
                // the GSEs and SMV already exist in .SCD and the ones from .DIG files 
                // will not be added again
                foreach (Scl gse in connAP.GSEs)
                {
                    // Deleting while enumerating connAP.GSEs depends on the collection returned
                    // being safe against removal during the loop.
                    connAP.DeleteChild(gse);
                }
                
                foreach (Scl smv in connAP.SMVs)
                {
                    connAP.DeleteChild(smv);
                }

                // In contrast to "normal" IED Deletion in ProjectTreeView, we have to delete the
                // corresponding block Privates here, because the connAP does still exist.
                foreach (SclPrivate scPrivate in connAP.Privates)
                {
                    // Only these two Private types are removed. Other Privates on the ConnectedAP
                    // are kept.
                    if (scPrivate.type == "Siemens-Application-GSEControl" 
                    ||  scPrivate.type == "Siemens-Application-ReportControl")
                    {
                        connAP.DeleteChild(scPrivate);
                    }
                }
            }
        }


        #endregion

        public static TraceSwitch s_traceSwitch = new TraceSwitch(
                            "FENBELIA_IEC61850Logic_UpdaterNetwork",
                            "Alle Traces im Zusammenhang mit der Aktualisierung Communication-Sektion in der Scd-Datei nach Änderungen in der Anlagenverwaltung");
    }

}
