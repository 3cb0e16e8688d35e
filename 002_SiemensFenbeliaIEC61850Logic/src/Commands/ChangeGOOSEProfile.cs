/*
 * Assigns a GOOSE profile to a GOOSE application as one undoable composite command. Initialize
 * stores the profile name on the application, and for single-property profiles it also stores that
 * property's value. It then walks every data set of the application and each matching GSE control
 * block. Missing Address, P, MaxTime and MinTime elements are created directly in the model, and
 * child commands are enqueued for VLAN-ID, VLAN priority, MaxTime and MinTime. Execute runs the
 * queued children through the base class and marks each affected IED as needing an update, keeping
 * the earlier flags so Undo can restore them. Redo simply executes again.
 */
using System;
using System.Collections;

using System.Globalization;

using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Erlaubt das Zuweisen eines Goose Profils in FENBELIA
    /// </summary>
    [Serializable]
    public class ChangeGOOSEProfile : CompositeCommand
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ChangeGOOSEProfile()
        {
            // Maps each IED name to the need-update flag it had just before Execute set it to
            // true; Undo writes these values back.
            m_PreviousUpdateFlags = new System.Collections.Hashtable();
            m_IEDs2Update = new ArrayList();

            m_IsUndoable = true;
            NameStringId = "Commands.ChangeGooseProfile";
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        /// <param name="app">Goose Application</param>
        /// <param name="profile">Goose Profil</param>
        public bool Initialize(GooseApplicationBase app, GOOSEProfile profile)
        {
            // Both arguments are required; with either one null nothing is enqueued and false is
            // returned.
            if (app == null || profile == null)
                return false;

            // PropertyType 8 is the only type every Change* helper acts on. With it, a failed
            // helper does not stop the GSE loop, and bSuccessful is then overwritten by the next
            // helper's result.
            bool bPublicNetwork = false;

            if (profile.PropertyType == 8)
                bPublicNetwork = true;

            // Profil an der Application speichern
            ChangeGooseApplicationProperty cmd = new ChangeGooseApplicationProperty();
            // The profile name is always stored as application property index 4, whatever the
            // profile type.
            cmd.Initialize(app.Subnetwork, app.Name, profile.Name, 4);
            EnqueueCommand(cmd);

            int infoPos = -1;
            string addInfo = string.Empty;
            // Single-property profiles also store their value on the application. For example,
            // PropertyType 3 yields infoPos 8 with profile.VLANId, so cmd2 writes the VLAN-ID text
            // at index 8.
            SetInfoForPrivate(profile, out infoPos, out addInfo);

            // Types 7, 8 and any unmapped type leave infoPos at -1, so no second command is
            // queued.
            if (infoPos > 0)
            {
                ChangeGooseApplicationProperty cmd2 = new ChangeGooseApplicationProperty();
                cmd2.Initialize(app.Subnetwork, app.Name, addInfo, infoPos);
                EnqueueCommand(cmd2);
            }

            // Event raising of these child command types is suppressed while the helpers
            // initialize them, and is switched back on before the normal return.
            ChangeNetworkPs.RaiseEventAllowed = false;
            ChangeSclItemProperty.RaiseEventAllowed = false;
            // Alle Datasets zu der Application betrachten
            bool bSuccessful = true;
            foreach (SclDataSet ds in app.DataSets)
            {
                // Each owning IED name is added only once, so m_IEDs2Update holds no duplicates.
                // Execute depends on this because Hashtable.Add throws on a repeated key.
                SclIED ied = ds.get_Parent(SclClassIdNet.SclIED) as SclIED;
                if (ied != null)
                    if (!m_IEDs2Update.Contains(ied.name))
                        m_IEDs2Update.Add(ied.name);

                // Passende Goose-Kontrollblöcke zum Datensatz holen
                ArrayList gseCbs = DataSetTools.FindMatchingGSEs(ds);
                foreach (SclGSE gseCb in gseCbs)
                {
                    // A control block without an Address gets one created directly in the model.
                    // If that fails, the inner loop stops and the check after it also ends the
                    // data set loop, so false is returned.
                    if (gseCb.Address == null)
                    {
                        if (gseCb.CreateAddress(-1) == null)
                        {
                            bSuccessful = false;
                            break;
                        }
                    }

                    // Two passes: i = 0 handles VLAN-ID (profile type 3) and i = 1 handles
                    // VLAN-PRIORITY (profile type 4).
                    for (int i = 0; i < 2; i++)
                    {
                        string type;
                        int proftype;
                        if (i== 0)
                        {
                            type = "VLAN-ID";
                            proftype = 3;
                        }
                        else
                        {
                            type = "VLAN-PRIORITY";
                            proftype = 4;
                        }

                        // P-Element hinzufügen, falls nötig
                        if (gseCb != null && gseCb.Address != null && gseCb.Address.Ps != null)
                        {
                            bool pFound = false;
                            // The P type comparison ignores case, using the invariant culture.
                            foreach (SclP p in gseCb.Address.Ps)
                                if ((p.type.ToUpper(CultureInfo.InvariantCulture)) == (type.ToUpper(CultureInfo.InvariantCulture)))
                                {
                                    pFound = true;
                                    break;
                                }

                            // kein P-Element gefunden: für das passende Profil anlegen
                            if (!pFound)
                            {
                                // A missing P is created only in the pass whose type matches the
                                // profile, and type 8 creates none here. Example: PropertyType 4
                                // with no VLAN-PRIORITY P gives a new P typed VLAN-PRIORITY, while
                                // a missing VLAN-ID stays absent.
                                bool bValid = (proftype == profile.PropertyType);
                                if (bValid)
                                {
                                    SclP newP = gseCb.Address.CreateP(-1);
                                    if (newP == null)
                                    {
                                        Console.WriteLine("ChangeGOOSEProfile::Initialize - Could not create P(VlanId / Vlanprio)");
                                        // If the P cannot be created, Initialize ends at once with
                                        // false.
                                        return false; // Fehler, SCL nicht mehr konsistent
                                    }
                                    newP.type = type;
                                }
                            }
                        }
                    }

                    // VLAN-ID
                    bSuccessful = ChangeVLANID(profile, gseCb);
                    // Each helper queues its command only when the profile type matches and
                    // otherwise returns true. Outside type 8, a child command that fails to
                    // initialize ends the GSE loop.
                    if (!(bSuccessful) && !(bPublicNetwork))
                        break;
                    
                    bSuccessful = ChangeVLANPrio(profile, gseCb);
                    if (!(bSuccessful) && !(bPublicNetwork))
                        break;

                    // Missing MaxTime and MinTime elements are created for every control block
                    // regardless of profile type, with unit s and multiplier m, that is
                    // milliseconds.
                    if (gseCb.MaxTime == null)
                    {
                        SclMaxTime maxTime = gseCb.CreateMaxTime(-1);
                        if (maxTime == null)
                        {
                            bSuccessful = false;
                            break; // Schleife verlassen
                        }
                        maxTime.unit = "s";
                        maxTime.multiplier = "m";
                    }
                    if (gseCb.MinTime == null)
                    {
                        SclMinTime minTime = gseCb.CreateMinTime(-1);
                        if (minTime == null)
                        {
                            bSuccessful = false;
                            break; // Schleife verlassen
                        }
                        minTime.unit = "s";
                        minTime.multiplier = "m";
                    }
                    
                    // Max Time
                    bSuccessful = ChangeMaxTime(profile, gseCb);
                    if (!(bSuccessful) && !(bPublicNetwork))
                        break;

                    // Min Time
                    bSuccessful = ChangeMinTime(profile, gseCb);
                    if (!(bSuccessful) && !(bPublicNetwork))
                        break;
                }

                // A failure inside the GSE loop also ends the data set loop; the last helper
                // result becomes the method's return value.
                if (!(bSuccessful))
                    break;
                
            }
            ChangeNetworkPs.RaiseEventAllowed = true;
            ChangeSclItemProperty.RaiseEventAllowed = true;
            return bSuccessful;
        }

        /// <summary>
        /// Ausführen des Kommandos
        /// </summary>
        public override bool Execute()
        {
            // Cleared first because Redo calls Execute again, and Hashtable.Add would throw on the
            // IED names recorded by the previous run.
            m_PreviousUpdateFlags.Clear();
            ChangeNetworkPs.RaiseEventAllowed = false;
            ChangeSclItemProperty.RaiseEventAllowed = false;
            // ChangeGooseApplicationProperty events are suppressed here as well, since the queue
            // also holds commands of that type.
            ChangeGooseApplicationProperty.RaiseEventAllowed = false;
            // Runs the enqueued child commands; the IED flags are only touched when this reports
            // success.
            bool bSuccessful = base.Execute();
            if (bSuccessful)
            {
                foreach (string iedName in m_IEDs2Update)
                {
                    // The flag read before it is forced to true is kept per IED, so Undo can put
                    // it back.
                    m_PreviousUpdateFlags.Add(iedName, SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(iedName));
                    SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(iedName, true);
                }

                // With the child events suppressed, a single change event with null is raised for
                // the whole batch.
                SclToolkit.BasicTools.RaiseItemChangedEvent(null);
            }
            ChangeNetworkPs.RaiseEventAllowed = true;
            ChangeSclItemProperty.RaiseEventAllowed = true;
            ChangeGooseApplicationProperty.RaiseEventAllowed = true;
            return bSuccessful;
        }

        /// <summary>
        /// Undo-Operation abhandeln
        /// </summary>
        public override bool Undo()
        {
            ChangeNetworkPs.RaiseEventAllowed = false;
            ChangeSclItemProperty.RaiseEventAllowed = false;
            ChangeGooseApplicationProperty.RaiseEventAllowed = false;
            // The base class undoes the child commands first; the saved flags are restored only if
            // that succeeds.
            bool bSuccessful = base.Undo();
            if (bSuccessful)
            {
                foreach (DictionaryEntry curEntry in m_PreviousUpdateFlags)
                    SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(curEntry.Key as string, (bool)curEntry.Value);
                SclToolkit.BasicTools.RaiseItemChangedEvent(null);
            }
            ChangeNetworkPs.RaiseEventAllowed = true;
            ChangeSclItemProperty.RaiseEventAllowed = true;
            ChangeGooseApplicationProperty.RaiseEventAllowed = true;
            return bSuccessful;
        }

        /// <summary>
        /// Redo-Operation abhandeln
        /// </summary>
        public override bool Redo()
        {
            // Executing again re-runs the queued commands and re-reads and re-sets the IED update
            // flags.
            return Execute();
        } // Redo

        #region private ##########################################################################

        /// <summary>
        /// Min Time setzen
        /// </summary>
        /// <param name="profile">Profil</param>
        /// <param name="gse">GSE</param>
        private bool ChangeMinTime(GOOSEProfile profile, SclGSE gse)
        {
            // Queues a MinTime change only for profile types 1 and 8, returning true for other
            // types without queuing anything. The value is formatted with the invariant culture,
            // so the SCL text does not depend on the user's locale.
            bool bSuccessful = true;
            if (profile.PropertyType == 1 || profile.PropertyType == 8)
            {
                ChangeSclItemProperty cmd_minTime = new ChangeSclItemProperty();
                if (!cmd_minTime.Initialize(gse, profile.MinTime.ToString(CultureInfo.InvariantCulture), SclNameIdNet.MinTime))
                    bSuccessful = false;
                else
                    EnqueueCommand(cmd_minTime);
            }

            return bSuccessful;
        }


        /// <summary>
        /// Max Time setzen
        /// </summary>
        /// <param name="profile">Profil</param>
        /// <param name="gse">GSE</param>
        private bool ChangeMaxTime(GOOSEProfile profile, SclGSE gse)
        {
            // Works like ChangeMinTime, but for MaxTime and profile types 2 and 8.
            bool bSuccessful = true;
            if (profile.PropertyType == 2 || profile.PropertyType == 8)
            {
                ChangeSclItemProperty cmd_maxTime = new ChangeSclItemProperty();
                if (!cmd_maxTime.Initialize(gse, profile.MaxTime.ToString(CultureInfo.InvariantCulture), SclNameIdNet.MaxTime))
                    bSuccessful = false;
                else
                    EnqueueCommand(cmd_maxTime);
            }

            return bSuccessful;
        }

        /// <summary>
        /// VLANID setzen
        /// </summary>
        /// <param name="profile">Profil</param>
        /// <param name="gse">GSE</param>
        private bool ChangeVLANID(GOOSEProfile profile, SclGSE gse)
        {
            // Queues a VLAN-ID write on the GSE address for types 3 and 8. It returns false only
            // when the child command refuses to initialize.
            bool bSuccessful = true;
            if (profile.PropertyType == 3 || profile.PropertyType == 8)
            {
                ChangeNetworkPs cmd_vlanId = new ChangeNetworkPs();
                if (!cmd_vlanId.Initialize(gse.Address, profile.VLANId, "VLAN-ID"))
                    bSuccessful = false;
                else
                    EnqueueCommand(cmd_vlanId);
            }

            return bSuccessful;
        }

        /// <summary>
        /// VLANPrio setzen
        /// </summary>
        /// <param name="profile">Profil</param>
        /// <param name="gse">GSE</param>
        private bool ChangeVLANPrio(GOOSEProfile profile, SclGSE gse)
        {
            // Queues a VLAN-PRIORITY write on the GSE address for types 4 and 8, with the same
            // result rules as ChangeVLANID.
            bool bSuccessful = true;
            if (profile.PropertyType == 4 || profile.PropertyType == 8)
            {
                ChangeNetworkPs cmd_vlanPrio = new ChangeNetworkPs();
                if (!cmd_vlanPrio.Initialize(gse.Address, profile.VLANPriority, "VLAN-PRIORITY"))
                    bSuccessful = false;
                else
                    EnqueueCommand(cmd_vlanPrio);
            }

            return bSuccessful;
        }

        /// <summary>
        /// Zu speichernde Information an private-Element ermittelt werden
        /// </summary>
        /// <param name="profile">Profil</param>
        /// <param name="pos">Position der Information</param>
        /// <param name="val">Zu speichernde Information</param>
        private void SetInfoForPrivate(GOOSEProfile profile, out int pos, out string val)
        {
            // The defaults mean nothing extra is stored. The mapping is: type 1 to index 6 with
            // MinTime, 2 to 7 with MaxTime, 3 to 8 with VLAN-ID, and 4 to 9 with VLAN priority.
            // Type 7 and any other type keep the defaults.
            pos = -1;
            val = string.Empty;

            if (profile.PropertyType == 4)
            {
                pos = 9;
                val = profile.VLANPriority;
            }
            else if (profile.PropertyType == 3)
            {
                pos = 8;
                val = profile.VLANId;
            }
            else if (profile.PropertyType == 1)
            {
                pos = 6;
                val = profile.MinTime.ToString(CultureInfo.InvariantCulture);
            }
            else if (profile.PropertyType == 2)
            {
                pos = 7;
                val = profile.MaxTime.ToString(CultureInfo.InvariantCulture);
            }
            else if (profile.PropertyType == 7)
            {
                // hier ist nicht viel zu tun, da FR2 automatisch in den private-Elementen übernommen wird
            }
        }

        // Members ##################################################################################
        private Hashtable m_PreviousUpdateFlags;
        /// <summary>
        /// Distinct names of the IEDs that own the application's data sets; Initialize fills it and
        /// Execute reads it.
        /// </summary>
        private ArrayList m_IEDs2Update;
        #endregion

    } // public class ChangeGooseProfile
}
