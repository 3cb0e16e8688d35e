using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;




namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to replace clock master or an old clockmaster in scd file.
    /// This command uses subcommand objects. 
    /// </summary>
    [Serializable]
    public class ChangeClockmaster : CompositeCommand
    {
        /// <summary>
        /// Service id for SNTP from SIEMENS manufacturer
        /// in device with control center versions older than 2.xx (aka V4)
        /// </summary>
        public enum ServiceId
        {
            /// <summary>
            /// Used from Agent if there are no SNTP Serive-ids.
            /// </summary>
            Delete = 0,

            /// <summary>
            /// used to show Primary Clockmaster opacity in sip4 device
            /// </summary>
            SetPrimary = 1,


            /// <summary>
            /// used to show Secondary Clockmaster opacity in sip4 device
            /// </summary>
            SetSecondary = 2,

            /// <summary>
            /// used to show invalid sntp state in sip4 device
            /// </summary>
            Invalid = 4
        } ;

        /// <summary>
        /// Shared by all instances, so tracing for this command is switched on or off in one place.
        /// </summary>
        private static TraceSwitch s_traceSwitch =
            new TraceSwitch("ChangeClockMaster", "All traces for class ChangeClockMaster");


        /// <summary>Value used in SNTP Private, indicates Primary Clockmaster</summary>
        public const string SNTPPrimaryPrivateValue = "0";

        /// <summary>Value used in SNTP Private, indicates Secondary Clockmaster</summary>
        public const string SNTPSecondaryPrivateValue = "1";


        /// <summary>
        /// Stored as an id path rather than the object, so Execute and Undo resolve the access
        /// point again against the current model. Null when Initialize got no access point.
        /// </summary>
        private SclIdStructNet[] m_connAPPath;

        /// <summary>
        /// keeps information about the IED's prior to a change.
        /// It is needed to restore the IED's 
        /// </summary>
        private Hashtable m_needUpdateFlags;


        /// <summary>
        /// Stays empty unless a replacement was picked while Initialize ran.
        /// </summary>
        private string m_replacementClockIED;
        /// <summary>
        /// Gets the name of the new Clockmaster. Empty str if not set.
        /// </summary>
        public string ReplacementClockIED { get { return m_replacementClockIED; } }

        private string m_replacedClockIED;
        /// <summary>
        /// Gets the name of the Clockmaster, thats is replaced by newClock. Empty Str if not set.
        /// </summary>
        public string ReplacedClockIED { get { return m_replacedClockIED; } }

        #region constructor
        /// <summary>Constructor</summary>
        public ChangeClockmaster()
        {
            // Both names start empty so callers can check for "no replacement happened" without a
            // null check.
            m_replacementClockIED = string.Empty;
            m_replacedClockIED = string.Empty;
            this.NameStringId = "Commands.ChangeClockmasterSettings";
            m_IsUndoable = true;
        }

        #endregion

      
        #region public methods
        /// <summary>
        /// Initializes this class. If some commands cannot be initialzed,
        /// submit same error message and return false, otherwise ture
        /// 1. Creates subcommands
        /// 2. Enqueues the subcommands
        /// </summary>
        /// <param name="connAP">The ConnectedAP object whose values should be changed</param>
        /// <param name="service">SNTP Service Id</param>
        /// <returns>If the command has been correctly initialized. otherwise false</returns>
        public bool Initialize(SclConnectedAP connAP, ServiceId service)
        {
            //NOTE: connAP can be null if command is used in private editor
            if (connAP != null)
            {
                // The null half of this test can never hold inside the enclosing check; only the
                // missing access point reference ends the call here.
                if (connAP == null || connAP.RefAccessPoint == null)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "ChangeClockmaster: Null-Reference received as clockmaster");
                    return (false);
                }
                // Only access points whose clock attribute is exactly the string "true" may be
                // made a clockmaster.
                if (connAP.RefAccessPoint.clock != "true")
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError,
                                      "ChangeClockmaster: Given AccessPoint is not a clockmaster (clock flag not set)");
                    return (false);
                }
                m_connAPPath = connAP.IdStructArray;
            }

            // With a target access point given, a primary clockmaster must already exist. Without
            // one, a missing primary is accepted.
            SclConnectedAP currentPrimaryClockMaster = ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP();
            // NOTE: currentPrimaryClockMaster can be null if command is used for private editor)
            if (currentPrimaryClockMaster == null && connAP != null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                                  "ChangeClockmaster: No Clockmaster available");
                    return (false);
            }

            // NOTE: 2ndClockMaster can be null, too
            SclConnectedAP currentSecondaryClockMaster = ClockmasterTools.GetSecondarySIPROTECClockmasterConnAP();
            // Asking for a secondary clockmaster fails when none exists yet, even if the target
            // itself could take that role.
            if (currentSecondaryClockMaster == null && service == ServiceId.SetSecondary)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                                  "ChangeClockmaster: No 2nd Clockmaster available");
                return (false);
            }



            // Snapshot of the current state. BuildCommands later compares it with the nominal
            // table, and only the differences become subcommands.
            Hashtable connectedAPs2currentSntpServiceIds = GetCurrentClockmasterFlags();

            Hashtable connectedAPs2nominalSntpServiceIds;
            ArrayList availableClockmasterConnectedAPs;
            // Every known clockmaster starts as Delete in the nominal table, so an old secondary
            // flag cannot survive by accident. The following steps then add back only the wanted
            // roles.
            InitializeNominalClockmasterSntpServiceIdTable(connectedAPs2currentSntpServiceIds, out connectedAPs2nominalSntpServiceIds, out availableClockmasterConnectedAPs);



            // this maybe null if command is used in private editor..
            if (connAP != null)
            {
                // set nominal state of connAP to parameter value
                connectedAPs2nominalSntpServiceIds[connAP] = service;

                // remove connAP and...
                availableClockmasterConnectedAPs.Remove(connAP);

                // .. if Primary Clockmaster is set to something different
                // than Primary, change the Primary Clockmaster settings
                if (connAP == currentPrimaryClockMaster && service != ServiceId.SetPrimary)
                {
                    // The target gives up the primary role, so another access point is chosen for
                    // it. If none is found the primary role stays empty for now and
                    // SetMissingServiceIds may fill it.
                    FindAndSetSuitableReplacement(connAP, currentPrimaryClockMaster, currentSecondaryClockMaster, ChangeClockmaster.ServiceId.SetPrimary, ref availableClockmasterConnectedAPs, ref connectedAPs2nominalSntpServiceIds);
                }
                else
                 // .. if Secondary Clockmaster is set to something different
                // than Secondary, change the Secondary Clockmaster settings
                if (connAP == currentSecondaryClockMaster && service != ServiceId.SetSecondary)
                {
                    FindAndSetSuitableReplacement(connAP, currentPrimaryClockMaster, currentSecondaryClockMaster, ChangeClockmaster.ServiceId.SetSecondary, ref availableClockmasterConnectedAPs, ref connectedAPs2nominalSntpServiceIds);
                }

            }



            // The return value is ignored: a result without exactly one primary and one secondary
            // still gets built into commands.
            SetMissingServiceIds(ref connectedAPs2nominalSntpServiceIds, currentPrimaryClockMaster, currentSecondaryClockMaster);

            // The return value is ignored as well. If a subcommand cannot be created, the ones
            // already queued stay and Initialize still reports true.
            BuildCommands(connectedAPs2currentSntpServiceIds, connectedAPs2nominalSntpServiceIds);
                
            return true;
        }


        /// <summary>
        /// Executes the commands
        /// </summary>
        /// <returns>true if all commands could be executed successfully.</returns>
        public override bool Execute()
        {
            // When the subcommands fail, the clockmaster flags are checked again. Update flags are
            // saved and set only after success, so Undo can restore the state from before this
            // command.
            bool result = base.Execute();
            if(!result)
                SuperChecker.CheckClockmasterFlags();
            if (result)
            {
                SaveIEDNeedUpdateFlags();
                SetIEDNeedUpdateFlags();
            }

            // The changed event fires on the resolved access point whatever the result. With no
            // stored path it resolves from a null path.
            SclConnectedAP connAP = SclObjectFinder.ResolveIdStructArray(m_connAPPath) as SclConnectedAP;
            BasicTools.RaiseItemChangedEvent(connAP);
            return result;
        }

        /// <summary>
        /// Undo all commands
        /// </summary>
        /// <returns>true if all commands could be reversed successfully</returns>
        public override bool Undo()
        {
            // The base undo runs first, then the event fires. Update flags are restored only if
            // the undo succeeded, and only if a snapshot was taken.
            bool result = base.Undo();
            SclConnectedAP connAP = SclObjectFinder.ResolveIdStructArray(m_connAPPath) as SclConnectedAP;
            BasicTools.RaiseItemChangedEvent(connAP);
            if (result)
                RestoreIEDNeedUpdateFlags();

            return result;
        }

        /// <summary>
        /// Redo all commands
        /// </summary>
        /// <returns>true if all commands could be re-executed successfully</returns>
        public override bool Redo()
        {
            // Redo takes a new snapshot of the update flags, so a later Undo restores the state
            // from just before this Redo.
            return (Execute());   // Redo behavior is same as Execute behavior
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns null when the access point has no SNTP private. BuildCommands treats that as a
        /// failure and stops building.
        /// </summary>
        private RemoveSclItem CreateDeletePrivateCommand(SclConnectedAP connAP)
        {
            // and delete SNTP Private too some clockmaster
            SclPrivate oldPrivate = PrivateTools.GetPrivateByType(connAP.Privates, "Siemens-SNTP");
            if (oldPrivate == null)
                return null;

            RemoveSclItem removeSclItemCommand = new RemoveSclItem();
            if (!removeSclItemCommand.Initialize(oldPrivate))
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                                  "ChangeClockMaster: Could not delete Private Element");
                return null;
            }
            return removeSclItemCommand;
        }

        private void ConstructReplacementIEDName(SclConnectedAP changeOldAP)
        {
            if (changeOldAP != null)
            {
                SclAccessPoint sclAccessPoint = changeOldAP.RefAccessPoint;
                if (sclAccessPoint != null)
                    this.m_replacementClockIED = AccessPointTools.GetNormText(sclAccessPoint);
            }
        }

        private void ConstructReplacedIEDName(SclConnectedAP changeOldAP)
        {
            if (changeOldAP != null)
            {
                SclAccessPoint sclAccessPoint = changeOldAP.RefAccessPoint;
                if (sclAccessPoint != null)
                this.m_replacedClockIED = AccessPointTools.GetNormText(sclAccessPoint);
            }            
        }


        /// <summary>
        /// The private holds the role as text: "0" for primary, "1" for secondary. Passing Delete
        /// would create a private with empty content.
        /// </summary>
        private AddFilledPrivate CreateAddFilledPrivateCommand(ServiceId service, SclConnectedAP connAP)
        {

            string serviceIdVal = ServiceIdToString(service);
            AddFilledPrivate addFilledPrivateCommand = new AddFilledPrivate();
            if (!addFilledPrivateCommand.Initialize(connAP, "Siemens-SNTP", serviceIdVal, true))
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                                  @"ChangeClockmaster: Could not initialize subcommand Add Filled Private at primary clockmaster");
                return null;
            }
            return addFilledPrivateCommand;
        }
   
        private void SaveIEDNeedUpdateFlags()
        {
            // Must run before SetIEDNeedUpdateFlags, otherwise the snapshot already holds the
            // flags set by this command.
            m_needUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
        }

        private void RestoreIEDNeedUpdateFlags()
        {
            if (m_needUpdateFlags != null)
                ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_needUpdateFlags);
        }

        /// <summary>
        /// Sets update flag of sip4 system. 
        /// 1. searches all connected aps
        ///  if aps is in Ied
        ///  if Ied is a siprotec 4 ied, set update falg of the ied.
        /// </summary>
        private void SetIEDNeedUpdateFlags()
        {
            //WORKAROUND: This command can be used in MP, too.
            if (SclObjectFinder.ScdScl == null ||
                SclObjectFinder.ScdScl.Communication == null ||
                SclObjectFinder.ScdScl.Communication.SubNetworks == null)
            {
                // Without a loaded station file there is nothing to flag, and Execute still
                // succeeds.
                return;
            }

            foreach (SclSubNetwork subNet in SclObjectFinder.ScdScl.Communication.SubNetworks)
            {
                foreach (SclConnectedAP conAp in subNet.ConnectedAPs)
                {
                    if (conAp.RefAccessPoint == null)
                    { 
                        continue;
                    }

                    SclIED ied = IEDTools.GetParentIed(conAp.RefAccessPoint);

                    // Only legacy devices are flagged for update, and every one of them on every
                    // subnetwork, not just the ones whose role changed.
                    if (ied != null && IEDTools.IsSip4Device(ied))
                        ProjectFileManager.Instance.SetIedNeedUpdateFlag(conAp.iedName, true);
                }
            }
        }

        /// <summary>
        /// Constructs the according entries in the HashTable, which reflect the state 
        /// of the currently available Clockmasters. If not currently in use as a Clockmaster, 
        /// the according entry in the table is ServiceId.Delete
        /// </summary>
        /// <param name="connectedAPs2currentSntpServiceIds">Hashtable that holds the current state of the Clockmasters. 
        ///                                                   Entries: SclConnAP -> corresponding SclPrivate</param>
        /// <param name="connectedAPs2nominalSntpServiceIds">empty Hashtable that will hold the desired state of the Clockmasters. 
        ///                                                   Entries: SclConnAP -> ServiceId</param>
        /// <param name="availableClockmasterConnectedAPs">ArrayList to initialize for the availabe Clockmaster's ClockmasterConnAP</param>
        void InitializeNominalClockmasterSntpServiceIdTable(Hashtable connectedAPs2currentSntpServiceIds,
                                                            out Hashtable connectedAPs2nominalSntpServiceIds,
                                                            out ArrayList availableClockmasterConnectedAPs)
        {
            connectedAPs2nominalSntpServiceIds = new Hashtable();
            availableClockmasterConnectedAPs = new ArrayList();

            // The keys are unique in the source table, so the else branch is never reached. Every
            // access point ends up as Delete and as a candidate.
            foreach (SclConnectedAP conAP in connectedAPs2currentSntpServiceIds.Keys)
            {
                availableClockmasterConnectedAPs.Add(conAP);

                // initialized all to Delete. Otherwise orig 2nd clock flag remains
                if (!(connectedAPs2nominalSntpServiceIds.ContainsKey(conAP)))
                    connectedAPs2nominalSntpServiceIds.Add(conAP, ServiceId.Delete);
                else
                    connectedAPs2nominalSntpServiceIds[conAP] = ServiceId.Delete;
            }
        }



        /// <summary>
        /// reads the currently available Clockmaster's ClockmasterConnAP and returns them
        /// in a Hashtable with the according SntpServiceId. If a Clockmaster does not have an 
        /// according SntpPrivate, it is returned as SntpServiceId.Delete
        /// </summary>
        /// <returns>Hashtable with all available Clockmaster's ClockmasterConnAP as keys with according 
        /// SntpServiceId, signaling the current state of the system clock. SntpServiceId.Delete, 
        /// if no IED is Clockmaster</returns>
        Hashtable GetCurrentClockmasterFlags()
        {
            Hashtable flags = new Hashtable();
            ArrayList connectedAps = ClockmasterTools.GetAllClockConnectedAccessPoints();
            
            foreach (SclConnectedAP connAp in connectedAps)
            {
                // Raw value 0 means primary and 1 means secondary. Any other value, including "no
                // private", maps to Delete. This differs from the enum's own numbering.
                int rawServiceId = ClockmasterTools.HasSiemensSNTPPrivate(connAp);
                ServiceId entryServiceId = IntegerToServiceId(rawServiceId);
                flags.Add(connAp, entryServiceId);
            }
            return flags;
        }

       
        ServiceId IntegerToServiceId(int intVal)
        {
            switch(intVal)
            {
                case 0:
                    return ServiceId.SetPrimary;
                case 1:
                    return ServiceId.SetSecondary;
                default:
                    return ServiceId.Delete;
            }
        }

        string ServiceIdToString(ServiceId sId)
        {
            switch(sId)
            {
                case ServiceId.Delete:
                    return (string.Empty);

                case ServiceId.SetPrimary:
                    return (SNTPPrimaryPrivateValue);

                case ServiceId.SetSecondary:
                    return (SNTPSecondaryPrivateValue);

                default:
                    // Invalid has no text form, so passing it throws.
                    throw new ArgumentOutOfRangeException("sId", sId, "Enumeration value unknown");
                   
            }
        }



        /// <summary>
        /// Sets the desired clockmaster state to the hashtable, since AP have to be replaced with another one.
        /// </summary>
        /// <param name="replacedConAP"> the Access Point, which is now no Clockmaster anymore - it has to be removed from the avaialble ConnectedAP list</param>
        /// <param name="primaryConAP">the current Primary Clockmaster - also has to be removed from the avaialble conAP list.</param>
        /// <param name="secondaryConAP">the current Secondary Clockmaster - also has to be removed from the avaialble conAP list.</param>
        /// <param name="replacementFor"> What kind of Clockmaster the replacement will become (primary or secondary)</param>
        /// <param name="listOfAvailableReplacements">list of APs, which are left for candidates users to become the new Clockmaster</param>
        /// <param name="connAPs2nominalClockmasterServiceIdsValues">The Hashtable that is keeping track of the desired Clockmaster State. It gets updated by reference.</param>   
        /// <returns>true, if the replacement was alright. false, if there was an error</returns>
        bool FindAndSetSuitableReplacement(SclConnectedAP replacedConAP, 
                                           SclConnectedAP primaryConAP, 
                                           SclConnectedAP secondaryConAP, 
                                           ServiceId replacementFor,
                                           ref ArrayList listOfAvailableReplacements,
                                           ref Hashtable connAPs2nominalClockmasterServiceIdsValues)
        {
            // brute force check to find a replacement-AP
            // most comfortable search?
            SclConnectedAP replacement = null;
            // With exactly one candidate it is taken without the exclusion checks below, even if
            // it is the replaced access point itself.
            if (listOfAvailableReplacements.Count == 1)
            {
                replacement = listOfAvailableReplacements[0] as SclConnectedAP;
                connAPs2nominalClockmasterServiceIdsValues[replacement] = replacementFor;
            }
            else
            {
                // search for replacement. not very intelligent search to be honest.
                foreach (SclConnectedAP availableConAP in listOfAvailableReplacements)
                {
                    // replacement == preselection, must not be the AP which is replaced
                    if (availableConAP == replacedConAP)
                        continue;

                    // Primary Clockmaster begehrt ein Replacement aber ConAP der nächste AP der als Replacement in Frage kommt hat schon auf set_primary stehen
                    if (availableConAP == primaryConAP)
                        continue;
                 
                    // Secondary Clockmaster begehrt ein Replacement aber ConAP der nächste AP der als Replacement in Frage kommt hat schon auf set_secondary stehen
                    if (availableConAP == secondaryConAP)
                        continue;

                    // The first candidate that is neither the replaced access point nor a current
                    // primary or secondary is chosen. The order is the Hashtable key order, which
                    // is not fixed.
                    connAPs2nominalClockmasterServiceIdsValues[availableConAP] = replacementFor;

                    replacement = availableConAP;
                    break;
                }
            }

            if (replacement != null)
            {
                // delete chosen replacement AP from list of available APs
                // since it will no longer be part of the selection
                listOfAvailableReplacements.Remove(replacement);
                // make sure to set the names for this change
                ConstructReplacementIEDName(replacement);
                // Names are recorded only when a replacement was found. Otherwise both stay empty.
                ConstructReplacedIEDName(replacedConAP);
                return true;
            }
            else
            {
                // Callers ignore this false. The role is then left unassigned in the nominal
                // table.
                return false;
            }


        }


        /// <summary>
        /// An empty role is handed back to its current holder, but only if that holder is now set
        /// to Delete. A holder moved to the other role keeps its new role.
        /// </summary>
        bool SetMissingServiceIds(ref Hashtable connectedAPs2nominalSntpServiceIds, SclConnectedAP primaryConnAP, SclConnectedAP secondaryConnAP)
        {

            // count the new Primary and Secondary Clockmasters
            int countNewPrimaryClockmasters = 0;
            int countNewSecondaryClockmasters = 0;

            foreach (ServiceId nominalServiceId in connectedAPs2nominalSntpServiceIds.Values)
            {
                if (nominalServiceId == ServiceId.SetPrimary)
                    countNewPrimaryClockmasters++;
                if (nominalServiceId == ServiceId.SetSecondary)
                    countNewSecondaryClockmasters++;
            }

            // there are none
            if (countNewPrimaryClockmasters == 0
                && primaryConnAP != null
                && connectedAPs2nominalSntpServiceIds.ContainsKey(primaryConnAP)
                && (ServiceId)connectedAPs2nominalSntpServiceIds[primaryConnAP] == ServiceId.Delete)
                connectedAPs2nominalSntpServiceIds[primaryConnAP] = ServiceId.SetPrimary;

            // there are none
            if (countNewSecondaryClockmasters == 0
                && secondaryConnAP != null
                && connectedAPs2nominalSntpServiceIds.ContainsKey(secondaryConnAP)
                && (ServiceId)connectedAPs2nominalSntpServiceIds[secondaryConnAP] == ServiceId.Delete)
                connectedAPs2nominalSntpServiceIds[secondaryConnAP] = ServiceId.SetSecondary;

            // now check if thinks are in order:
            // - partly entered by the old checkmaster IDs from the current SCL file
            // - partly Changed by the if-statements above
            // - the right ConAP is not there, but the one on primary/Secondary is added properly

            countNewPrimaryClockmasters = 0;
            countNewSecondaryClockmasters = 0;
            foreach (ServiceId nominalServiceId in connectedAPs2nominalSntpServiceIds.Values)
            {
                if (nominalServiceId == ServiceId.SetPrimary)
                    countNewPrimaryClockmasters++;
                if (nominalServiceId == ServiceId.SetSecondary)
                    countNewSecondaryClockmasters++;
            }
            // True only when exactly one primary and one secondary result, e.g. A=Primary,
            // B=Secondary. Two primaries or none give false.
            return countNewPrimaryClockmasters == 1 && countNewSecondaryClockmasters == 1;

        }

        bool BuildCommands(Hashtable connectedAPs2currentSntpServiceIds, Hashtable connectedAPs2nominalSntpServiceIds)
        {
            foreach (SclConnectedAP conAP in connectedAPs2nominalSntpServiceIds.Keys)
            {

                // Both tables share the same keys, so the cast always finds an entry here.
                ServiceId currentState = (ServiceId)connectedAPs2currentSntpServiceIds[conAP];
                ServiceId nominalState = (ServiceId)connectedAPs2nominalSntpServiceIds[conAP];

                // no change needed
                if(nominalState == currentState)
                    continue;

                Command executableCommand = null;
                
                // There was no Private so far but now the APs Status goes to Primary or Secondary
                if (currentState == ServiceId.Delete)
                {
                    executableCommand = CreateAddFilledPrivateCommand(nominalState, conAP);
                    if (executableCommand == null)
                        return false;
                }
                else
                // the Ap is no Clockmaster any more
                if (nominalState == ServiceId.Delete)
                {
                    executableCommand = CreateDeletePrivateCommand(conAP);
                    if (executableCommand == null)
                        return false;
                }
                else
                    // the Ap is a Clockmaster AND the value has changed.
                {
                    // A role change rewrites the existing private with new content. Both the add
                    // and the change path use the same add command with the last flag set to true.
                    executableCommand = CreateAddFilledPrivateCommand(nominalState, conAP);
                    if (executableCommand == null)
                        return false;
                }

                if (executableCommand != null)
                    EnqueueCommand(executableCommand);

            }

            return true;
        }
        #endregion

    }
}
