using System;
using System.Collections;
using System.Collections.Specialized;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command that creates the LConnections of an allocation to a destination object.
    /// 
    /// If the source allocation passed to the Initialize() method has a source, all LConnections between the
    /// Source- and DestinationObject are created.
    /// Before the the command is executed, the source object must already be found (no search for a source object is done).
    /// 
    /// If there is no source allocation, only the destination objects are created.
    /// </summary>
    [Serializable]
    public class CreateAllocationDestination : CompositeCommand
    {
        #region private definitions
        /// <summary>
        /// Verbose tracing marks command creation; error tracing marks a failed sub-command
        /// initialization.
        /// </summary>
        private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_CreateAllocationDestination", "Traces vom Kommando CreateAllocationDestination");
        private string m_ObjectName;
        private string m_CurrentIedName;
        private bool m_PreviousUpdateFlag;
        /// <summary>
        /// The created allocation is not serialized, so after deserialization NewAllocation is null
        /// until Execute or Redo runs again.
        /// </summary>
        [NonSerialized]
        private Allocation m_newAllocation;
        private CreateClientLNResult m_ClientLNError;
        /// <summary>
        /// Static, so the flag is shared by every instance and thread: CreateAllocationDestinations
        /// clears it around its own loops and undo, and any command undone meanwhile also skips the
        /// event.
        /// </summary>
        private static bool m_raiseEventAllowed = true;
        #endregion // private definitions

        #region accessors
        /// <summary>
        /// Determines whether Event RaiseAllocationsChanged should be raised within the command
        /// </summary>
        public static bool RaiseEventAllowed
        {
            get
            {
                return m_raiseEventAllowed;
            }
            set
            {
                m_raiseEventAllowed = value;
            }
        }

        /// <summary>
        /// If available, pointer to an ember-Allocation dataset(the created object) is returned.
        /// If execution of the command failed, NewAllocation is null.
        /// </summary>
        public Allocation NewAllocation
        {
            get
            {
                return m_newAllocation;
            }
        }

        /// <summary>
        /// Returns the field instance of the class variable m_ClientLNError.
        /// </summary>
        public CreateClientLNResult ClientLNError
        {
            get
            {
                return m_ClientLNError;
            }
        }
        #endregion // accessors
        #region public methods
        /// <summary>
        /// Creates a command for allocating a button or status
        /// </summary>
        public CreateAllocationDestination()
        {
            m_ObjectName = string.Empty;
            m_CurrentIedName = string.Empty;
            m_PreviousUpdateFlag = false;
            m_newAllocation = null;
            m_ClientLNError = null;
            NameStringId = "Commands.CreateAllocationDestination";
            m_IsUndoable = true;
            Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'CreateAllocationDestination' wurde erstellt.", "CreateAllocationDestination.CreateAllocationDestination()");
        }

        /// <summary>
        /// Initializes the current instance of CreateAllocationDestination.
        /// 
        /// Works in two different use cases:
        /// 
        /// 1) Parameter <paramref name="sourceAlloc"/> is not null: All available destination variables (LConnections) under the specified destination object 
        ///     (<paramref name="destObj"/> at <paramref name="destLn"/>) are additionally allocated to the sources that already have been written in  LConnections of <paramref name="sourceAlloc"/>.
        ///     
        /// 2) Parameter <paramref name="sourceAlloc"/> is null: All available destination variables (LConnections) under the specified destination object 
        ///     (<paramref name="destObj"/> at <paramref name="destLn"/>) are created as private objects in the destination for each LConnection
        ///     
        /// Returns false, if Initialize() method was not successful.
        /// </summary>
        /// <param name="application">Muss gesetzt sein falls (sourceAlloc==null) ODER falls destObj!=null && LN == null</param>
        /// <param name="sourceAlloc">Kann null sein, behebt insbesondere (ob destObj bzw. internen Messwert anlegen)
        /// Wenn null, ist destLn bzw. destObj ein Blackbox-Wert, der geöffnet wird (extRef anlegen)</param>
        /// <param name="destLn">LN zu destObj, falls destObj != null (falls destObj==null, wird ALLE DOIs im LN aufgelöst)</param>
        /// <param name="destObj">Treiber der extRef/Sammler der Open-Werte</param>
        public bool Initialize(ApplicationBase application, Allocation sourceAlloc, SclLNBase destLn, SclContainer destObj)
        {
            // Accepts either a DO or a DOI; any other container class yields null and falls back
            // to the whole-LN case below.
            SclDO destDO = ConvertToDO(destObj);
            if (destLn == null)
                return false;

            // Keys are DA name plus FC name, or the single key "destLnOnly" when there is no
            // destination object.
            ListDictionary destObjectDict = CreateDestObjectDictFromDo(destLn, destDO);
            // A null list means a sub-command could not be matched or initialized; an empty list
            // still counts as success and gives a command with no children.
            ArrayList subCommands = CreateLConnectionCreationCommands(destObjectDict, sourceAlloc, application);
            if (subCommands == null)
                return false;

            m_commands.AddRange(subCommands);
            // Remembered so Execute and Undo can set and restore the update flag of the owning
            // IED.
            m_CurrentIedName = IEDTools.GetParentIedName(destLn);
            return true;
        }

        private SclDO ConvertToDO(SclContainer anyContainer)
        {
            if (anyContainer == null)
                return null;

            if (anyContainer.ClassId == SclClassIdNet.CLASSID_DO)
                return anyContainer as SclDO;

            if (anyContainer.ClassId == SclClassIdNet.CLASSID_DOI)
                return ((SclDOI)anyContainer).DO;

            return null;
        }

        /// <summary>
        /// Each entry maps a DA name concatenated with an FC name to the AllocObject that can
        /// receive it, for example "stValST" for DA "stVal" in FC "ST".
        /// </summary>
        private ListDictionary CreateDestObjectDictFromDo(SclLNBase destLn, SclContainer destObject)
        {
            ListDictionary destObjectDict = new ListDictionary();
            // Without a destination object the whole LN is the only target, stored under the fixed
            // key "destLnOnly" that both lookup methods check first.
            if (destObject == null)
            {
                destObjectDict.Add("destLnOnly", new AllocObject(destLn, null, null, null));
                return destObjectDict;
            }

            // Called again with the already converted DO from Initialize, so the conversion just
            // returns it unchanged.
            SclDO destDO = ConvertToDO(destObject);

            SclValueIdNet cdc = SclLinkInfos.GetValueId(SclObjectFinder.GetCDC(destDO));
            SclFCDANet[] fcdas = SclLinkInfos.GetMaxTargetFCDA(cdc);
            foreach (SclFCDANet fcda in fcdas)
            {
                string doDaName = SclLinkInfos.GetValue(fcda.DA);
                AllocObject destTag = new AllocObject(destLn, destDO, null, null);
                // AllocObjectExists fills destTag by ref; only attributes that exist in the DO
                // type become targets.
                if (SclObjectFinder.AllocObjectExists(destDO.RefDOType, doDaName, ref destTag))
                {
                    string key = destTag.DaName + destTag.FcName;
                    // Several FCDAs can resolve to the same DA and FC, and ListDictionary.Add
                    // throws on a duplicate key, so the first match wins.
                    if (!destObjectDict.Contains(key))
                        destObjectDict.Add(key, destTag);
                }
            }

            return destObjectDict;
        }


        /// <summary>
        /// Creates all subcommands for CreateAllocation based on the input paramters
        /// </summary>
        private ArrayList CreateLConnectionCreationCommands(ListDictionary destObjectDict, Allocation sourceAlloc, ApplicationBase application)
        {
            /* 1) If source allocation is valid => get destination objects and matches with source */
            if (sourceAlloc != null && sourceAlloc.HasSource)
                return CreateSubCommandsWithExistingSource(destObjectDict, sourceAlloc, application);

            /* 2) Create only the destination object; relevant for black box _and_ as part of builder wizard */
            if (application != null)
                return CreateSubCommandsDestinationOnly(destObjectDict, application);

            // otherwise: return empty command list
            return new ArrayList();
        }

        /// <summary>
        /// Only applicable for GOOSE. Some GOOSE publisher confbranches(e. g. Dummy, LGOSEControl) have 
        /// no references, but only DOs, which shall beallocated to the GOOSE.
        /// If only FCDAs need to be edited, the normal case fails because a second editing (edit/undo/redo) would create 
        /// the same destination target taking the LGOSE's attributes (vartime/timelimit) because the source object 
        /// itself wasn't changed(only the FCDAs below it).
        /// </summary>
        /// <returns>true, if the application is GOOSE and all LConnections of its allocation refer to the same FCDA and that FCDA has no daName;
        /// false otherwise</returns>
        private bool IsDoOnlyGOOSEAllocation(ApplicationBase app, Allocation sourceAlloc)
        {
            // Every LConnection must point to the very same FCDA object, and that FCDA must have
            // an empty daName; a null FCDA shared by all also passes.
            if (!(app.IsGOOSE && sourceAlloc.LConnections != null && sourceAlloc.LConnections.Length != 0))
                return false;

            SclFCDA firstFCDA = sourceAlloc.LConnections[0].FCDA;
            foreach (LConnection lc in sourceAlloc.LConnections)
            {
                if (lc.FCDA != firstFCDA || (lc.FCDA != null && lc.FCDA.daName != String.Empty))
                    return false;
            }

            return true;
        }

        private ArrayList CreateSubCommandsWithExistingSource(ListDictionary destObjectDict, Allocation sourceAlloc, ApplicationBase app)
        {
            // Passed on to the lookups, which prefer it over the CDC of each FCDA.
            SclValueIdNet DAGroup = SclLinkInfos.GetValueId(sourceAlloc.DAGroupName);
            ArrayList destAllocObjects = new ArrayList();
            ArrayList sourceAllocObjects = new ArrayList();

            // In the DO-only GOOSE case the source list is expanded from the whole DO, so the
            // source and destination counts need not equal the number of LConnections.
            if (IsDoOnlyGOOSEAllocation(app, sourceAlloc))
            {
                destAllocObjects = GetCorrespondingDestAllocObjects(sourceAlloc, destObjectDict, DAGroup, out sourceAllocObjects);
                if (destAllocObjects == null)
                    return null;
            }
            else
            {
                foreach (LConnection lc in sourceAlloc.LConnections)
                {
                    AllocObject destAllocObject = GetCorrespondingDestAllocObject(lc.FCDA, destObjectDict, DAGroup);
                    // One unmatched LConnection cancels the whole initialization.
                    if (destAllocObject == null)
                        return null;
                    destAllocObjects.Add(destAllocObject);

                    sourceAllocObjects.Add(SclObjectFinder.GetSourceAllocObject(lc.FCDA));
                }
            }

            //
            // Erzeuge jetzt die einzelnen Blätter, aus denen sich der gesamte
            // Kommando-Baum zusammensetzt.
            //
            ArrayList subCommands = new ArrayList();
            int nSourceIndex = 0;
            foreach (AllocObject destAllocObject in destAllocObjects)
            {
                //
                // für (auflösbare) Fremdverweise (ExtRef-Objekte) ist als Quell-LN die Application anzugeben
                //
                AllocObject sourceAllocObject = null;
                // The source list may be shorter than the destination list; missing entries become
                // a null source, so index n of both lists must describe the same pair.
                if (sourceAllocObjects != null && sourceAllocObjects.Count > nSourceIndex)
                    sourceAllocObject = sourceAllocObjects[nSourceIndex] as AllocObject;

                // Only report applications supply a client binding setting; for all others it
                // stays false.
                bool clientLN = false;
                {
                    ReportApplicationBase reportApp = app as ReportApplicationBase;
                    if (reportApp != null)
                        clientLN = reportApp.DefaultClientBindingSetting;
                }

                CreateLConnectionDestination subCommand = new CreateLConnectionDestination();
                subCommand.IsLeaf = true;
                if (subCommand.Initialize(sourceAllocObject, destAllocObject, app.Name, app.SubnetworkName, app.AppType.ToString(), app.IsReport, clientLN))
                    subCommands.Add(subCommand);
                else
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Die Ausführung des Kommandos wurde beendet, weil die Initialisierung von CreateLConnectionDestination() nicht erfolgreich war.", "CreateAllocationDestination.Execute()");
                    // One failed leaf discards the whole list so that no partial allocation is
                    // built.
                    return null;
                }

                nSourceIndex++;
            }

            return subCommands;
        }

        private ArrayList CreateSubCommandsDestinationOnly(ListDictionary destObjectDict, ApplicationBase application)
        {
            ArrayList subCommands = new ArrayList();
            foreach (AllocObject destinationTag in destObjectDict.Values)
            {
                CreateLConnectionPrivate subCommand = new CreateLConnectionPrivate();
                subCommand.IsLeaf = true;
                // Any failed private creation aborts the whole list and returns null.
                if (subCommand.Initialize(destinationTag, application))
                    subCommands.Add(subCommand);
                else
                    return null;
            }

            return subCommands;
        }

        /// <summary>
        /// Returns all objects (out parameter destAllocObjects) that leads to target FCDA from other descriptions and returns all
        /// allocobjects (out parameter srcAllocObjects) that corresponds to destination.
        /// </summary>
        private ArrayList GetCorrespondingDestAllocObjects(Allocation sourceAlloc, ListDictionary destObjectDict, SclValueIdNet DAGroup, out ArrayList srcAllocObjects)
        {
            srcAllocObjects = new ArrayList();
            // LConnections is dereferenced here without a null check, unlike in
            // IsDoOnlyGOOSEAllocation.
            if (sourceAlloc == null || sourceAlloc.LConnections.Length < 1)
                return null;

            // Read the correct FCDA (DOI or DO?) from the source allocation
            SclFCDA fcda = sourceAlloc.LConnections[0].FCDA;
            if (fcda == null || destObjectDict == null)
                return null;

            ArrayList destAllocObjects = new ArrayList();
            SclValueIdNet cdc = (DAGroup != SclValueIdNet.Unknown) ? DAGroup : SclObjectFinder.GetCDC(fcda);
            SclDALinkNet[] dalinkArray = SclLinkInfos.GetDALinks(cdc);
            AllocObject srcWholeDo = SclObjectFinder.GetSourceAllocObject(fcda);
            // Expands the single DO into its individual attribute objects for the given DA group.
            ArrayList srcDOs = AllocTools.FillSourceAllocObjectList(sourceAlloc.SourceLNBase, srcWholeDo.DO, sourceAlloc.DAGroupName);

            // For a whole-LN target each source attribute pairs with the same LN object, so both
            // lists end up the same length.
            if (destObjectDict.Contains("destLnOnly"))
            {
                srcAllocObjects.AddRange(srcDOs);
                for (int i = 0; i < srcDOs.Count; i++)
                    destAllocObjects.Add(destObjectDict["destLnOnly"] as AllocObject);

                return destAllocObjects;
            }

            // One source attribute can match several DA links and then appears once per match in
            // srcAllocObjects, keeping both lists the same length.
            foreach (AllocObject srcDO in srcDOs)
            {
                // 'fullDoDaName' includes the valid path within the src type -> matching ()'
                string fullDoDaName = srcDO.FullDoDaName; 

                // foreach combination of src/target DALinks
                foreach (SclDALinkNet daLink in dalinkArray)
                {
                    // 'srcDA' only contains the last element: Check, if ends-with, otherwise no need to continue
                    string srcDA = SclLinkInfos.GetValue(daLink.SourceDA);
                    // A plain suffix test: a link with source DA "q" also matches a name ending in
                    // "...q", so the order of dalinkArray decides the outcome.
                    if (fullDoDaName.EndsWith(srcDA))
                    {
                        string key = SclLinkInfos.GetValue(daLink.TargetDA) + SclLinkInfos.GetValue(daLink.TargetFC);
                        if (destObjectDict.Contains(key))
                        {
                            destAllocObjects.Add(destObjectDict[key] as AllocObject);
                            srcAllocObjects.Add(srcDO);
                        }
                    }
                }
            }

            return destAllocObjects;
        }

        private AllocObject GetCorrespondingDestAllocObject(SclFCDA fcda, ListDictionary destObjectDict, SclValueIdNet DAGroup)
        {
            if (fcda == null || destObjectDict == null)
                return null;

            if (destObjectDict.Contains("destLnOnly"))
                return destObjectDict["destLnOnly"] as AllocObject;

            // Prefer the given DAGroup to iterate over, as in the source allocation some objects may already be allocated with 
            // another DAGroup
            SclValueIdNet cdc = (DAGroup != SclValueIdNet.Unknown) ? DAGroup : SclObjectFinder.GetCDC(fcda);
            SclDALinkNet[] dalinkArray = SclLinkInfos.GetDALinks(cdc);

            // build full doName
            string fullDoDaName = fcda.doName + "." + fcda.daName;

            // foreach combination of src/target DALinks
            foreach (SclDALinkNet daLink in dalinkArray)
            {
                // 'srcDA' only contains the last element: Check, if ends-with, otherwise no need to continue
                string srcDA = SclLinkInfos.GetValue(daLink.SourceDA);
                if (fullDoDaName.EndsWith(srcDA))
                {
                    // build destination string 
                    string key = SclLinkInfos.GetValue(daLink.TargetDA) + SclLinkInfos.GetValue(daLink.TargetFC);
                    // The first matching link wins; later links are not tried.
                    if (destObjectDict.Contains(key))
                        return destObjectDict[key] as AllocObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Overloaded implementation of CompositeCommand.Execute();
        /// </summary>
        public override bool Execute()
        {
            //
            // baue alle Untereinträge auf
            //
            if (!base.Execute())
            {
                //
                // Falls ein ExtRef angelegt wurde, so gebe evtl die Berechnung des Clients zurück. Dieses wird z.b. in SclFileProxy.CreateBlackBox()
                // ausgewertet
                //
                foreach (Command command in m_commands)
                {
                    CreateLConnectionDestination createExtRef = command as CreateLConnectionDestination;
                    if (createExtRef == null)
                        continue;

                    if (createExtRef.ClientLNError != null)
                        m_ClientLNError = createExtRef.ClientLNError;
                }
                return false;
            }

            //
            // ermittle ember-dataset, dass für das gesamte Kommando steht und zur PropertyPage weitergeleitet wird
            //
            m_newAllocation = FindCreatedAllocation(m_commands);
            if (m_newAllocation != null)
                m_ObjectName = m_newAllocation.DestinationName;

            // save current state and perform global options
            m_PreviousUpdateFlag = SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(m_CurrentIedName);
            SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(m_CurrentIedName, true);
            //
            // Hier wird nicht mehr AllocationsChanged() gefeuert, dass wird im Aufrufdialog gemacht,
            // damit die Eventhange auch bei einem Converting-Fehler abgearbeitet werden
            //
            return true;
        }

        /// <summary>
        /// Handles the undo of all sub-commands
        /// </summary>
        public override bool Undo()
        {
            bool bRetVal = base.Undo();
            if (!bRetVal)
                return false;

            // Skipped while CreateAllocationDestinations undoes its children; that caller then
            // raises the event once itself.
            if (RaiseEventAllowed)
                Allocation.RaiseAllocationsChanged(null, null);

            // Zurück zum vorherigen UpdateFlag
            SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(m_CurrentIedName, m_PreviousUpdateFlag);
            return true;
        }

        /// <summary>
        /// Handles the redo of all sub-commands
        /// </summary>
        public override bool Redo()
        {
            return Execute();
        }
        #endregion  // public methods

        #region private methods
        /// <summary>
        /// Creates a new Allocation from the executed CreateLConnections subcommands
        /// </summary>
        /// <param name="executedCommands">List of Executed CreateLConnections commands containing information about the ember-Allocation</param>
        /// <returns>Returns a reset allocation containing all new created Connections</returns>
        private Allocation FindCreatedAllocation(ArrayList executedCommands)
        {
            ArrayList lConnectionsAsList = new ArrayList();

            foreach (Command command in executedCommands)
            {
                // Exact type comparison, so subclasses of the two leaf commands contribute no
                // connection.
                if (command.GetType() == typeof(CreateLConnectionPrivate))
                    lConnectionsAsList.Add(new LConnection(null, (SclContainer)((CreateLConnectionPrivate)command).NewPrivate));

                if (command.GetType() == typeof(CreateLConnectionDestination))
                    lConnectionsAsList.Add(new LConnection(null, ((CreateLConnectionDestination)command).NewExtRef));
            }

            // The second argument, true, is what the summary calls a reset allocation.
            return new Allocation((LConnection[])lConnectionsAsList.ToArray(typeof(LConnection)), true);
        }
        #endregion  // private methods
    }
}
