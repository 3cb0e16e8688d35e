/*
 * Imports one device description (ICD) into the currently loaded SCD project as a reversible
 * composite command. Execute checks that the target name is free, loads the ICD, merges its data
 * types through a shared static importer and copies the single IED section into the SCD under the
 * user-chosen name. It then stores language and communication data as privates, merges namespace
 * definitions and unloads the ICD. After that it registers the device in the project file, tags it
 * with its project id, adds a history item and optionally connects its access points to the only
 * subnetwork. Sub-commands that change the SCD are pushed onto the inherited command stack, so the
 * order of steps in Execute matters for what the stack holds.
 */
using System;
using System.Collections;

using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Importiert den IED-Descriptionabschnitt und den Hitemabschnitt.
    /// </summary>
    [Serializable]
    public class ImportIcd : CompositeCommand
    {
        /// <summary>
        /// General trace switch for this command; verbose level logs step timings, error level logs
        /// why a step returned false.
        /// </summary>
        private static PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_ImportIcd",
            "Alle Traces das Kommando ImportIcd betreffend.");
        /// <summary>
        /// Separate switch used only by TraceIEDAndConnAPState, so its output can be enabled
        /// without the general import traces.
        /// </summary>
        private static PTD.TraceSwitch s_traceSwitch_ConnAP = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_ImportIcd_TraceAPState",
            "Enables a very bubbly trace for tracing ConnectedAP states. Usefull for debugging the merging.");

        /// <summary>
        /// Shared by every ImportIcd instance, so type state gathered by one import carries into
        /// the next until ResetDataTypeImporter replaces it; a batch of non-user imports therefore
        /// merges types against one accumulated importer.
        /// </summary>
        static Control.DataTypeImporter s_dataTypeImporter = new Control.DataTypeImporter();
        string m_icdPath = string.Empty;
        string m_iedName = string.Empty;
        /// <summary>
        /// Collects the IdStructArray of each IED created by ImportIEDSection; one Execute adds at
        /// most one entry.
        /// </summary>
        ArrayList m_iedPaths = new ArrayList();
        ArrayList m_typePaths = new ArrayList();
        bool m_connectAPsIfSingleSubnet = false;
        bool m_iedUpdate = false;
        bool m_userAction = false;
        /// <summary>
        /// Excluded from serialization, so NewIEDSection reads null on a deserialized copy even if
        /// the original command had executed.
        /// </summary>
        [NonSerialized]
        SclIED m_newIEDSection = null;
        bool m_newFileRequired = false;
        bool m_IEDNameNotUnique = false;

        /// <summary>
        /// Resets all commands used for the datatype import. Needs to be always called if a new Import is started.
        /// </summary>
        public static void ResetDataTypeImporter()
        {
            // Replacing the instance discards all type state collected by earlier imports;
            // Initialize calls this for user-triggered imports.
            s_dataTypeImporter = new DataTypeImporter();
        }

        /// <summary>
		/// ImportIcd Konstruktor
		/// </summary>
        public ImportIcd()
        {
        }

        /// <summary>
        /// Initialisiert das Kommando
        /// </summary>
        /// <param name="icdPath">Pfad der ICD-Datei des Geräts, das importiert werden soll</param>
        /// <param name="iedName">Name mit dem das Gerät importiert wird</param>
        /// <param name="connectAPsIfSingleSubnet">Zugangspunkte zum Subnetzwerk verbinden, wenn es nur ein Subnetz gibt</param>
        /// <param name="userAction">Wenn der Import vom Benutzer direkt ausgelöst wurde, muss bei irgendwelchen Exceptions eine Meldung angezeigt werden, wenn ein weiterer Import folgt. Direkt vom Nutzer wird noetig das ResetDataTypeImporter() vorher aufzurufen</param>
        /// <param name="iedUpdate">Wenn der Import zum IED-Update durchgefuehrt wird (z.B. Firmware-Update), stellt sicher, dass die Connected AP nicht geaendert werden.</param>
        /// <returns>true wenn das InItialisieren erfolgreich war, sonst false</returns>
        public bool Initialize(string icdPath, string iedName, bool connectAPsIfSingleSubnet, bool userAction, bool iedUpdate)
        {
            // Initialize only stores its arguments and always returns true; all validation happens
            // in Execute.
            m_icdPath = icdPath;
            m_iedName = iedName;
            m_connectAPsIfSingleSubnet = connectAPsIfSingleSubnet;
            m_userAction = userAction;
            m_iedUpdate = iedUpdate;

            NameStringId = "Commands.ImportIcd";
            // Marked not undoable, which matches Undo doing nothing.
            m_IsUndoable = false;

            if (userAction)
                ResetDataTypeImporter();

            return true;
        }

        /// <summary>
        ///	Führt das Kommando aus.
        /// </summary>
        /// <returns>true bei Erfolg, sonst false</returns>
        public override bool Execute()
        {
            // Clearing first means the stack holds only sub-commands of this run, even when the
            // same instance is executed again.
            m_commandStack.Clear();

            // A name clash stops here, before the ICD is loaded, and leaves IEDNameNotUnique set.
            if (!CheckConditions()) return false;

            SclSCL icdRoot = LoadIcd();
            if (icdRoot == null) return false;
            // Types are merged before the IED section is copied, so the DataTypeTemplates section
            // exists before the copied IED is completed.
            if (!ImportTypes(icdRoot)) return false;

            DateTime beforeImport = DateTime.Now;
            SclIED newIEDInScd = ImportIEDSection(icdRoot);
            if (newIEDInScd == null) return false;
            CopyLanguageTag(icdRoot, newIEDInScd);
            // Complete runs only after the language private is copied, so it sees the finished
            // IED.
            newIEDInScd.Complete();

            // Packing happens after the IED is in the SCD and before the communication private is
            // added.
            Control.DataTypeImporter.PackTypes();

            if (!ImportCommunicationSection(icdRoot, newIEDInScd))  return false;

            // Namespace definitions of the ICD root are merged into the SCD root; two of the
            // result codes abort with a message naming the IED.
            NamespaceHelper.ImportNamespaceDefinitionsResult res = NamespaceHelper.ImportNamespaceDefinitions(icdRoot, SclObjectFinder.ScdScl);
            if (res == NamespaceHelper.ImportNamespaceDefinitionsResult.NamespacePrefixNotUnique)
            {
                ErrorMessage = MessageTable.GetText("ImportIcd.NamespacePrefixNotUnique", m_iedName);
                return false;
            }
            if (res == NamespaceHelper.ImportNamespaceDefinitionsResult.UnknownError)
            {
                ErrorMessage = MessageTable.GetText("ImportIcd.NamespaceImportUnknownError", m_iedName);
                return false;
            }

            // ImportIEDSection already renamed this ICD IED to m_iedName, so UnloadIcd receives
            // the same key LoadIcd used for IcdRoots.
            SclIED iedSection = GetFirstIED(icdRoot);
            if (iedSection == null) return false;
            SclFileManager.Instance.UnloadIcd(iedSection.name);

            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Der IED-Abschnitt für aus der Datei: "+m_icdPath+" wurde aus der Projektdatei "+
                "mit dem Namen "+m_iedName+" versehen", "Commands.ImportIcd.Execute"); 

            // Only user-triggered imports add the device to the project file here; the new name is
            // also passed as the old name.
            if( m_userAction )
                SclFileManager.Instance.ProjectFile.AddIedToCurrentProject(m_iedName, m_iedName /*as old name*/, m_icdPath);

            // Requires an IedInfo entry for m_iedName; without it the import fails after the IED
            // was already copied into the SCD.
            if (!SetIedIdPrivate(newIEDInScd))
				return false;

            if (!CreateHItem()) return false;
            if (!ConnectAccessPoints(newIEDInScd)) return false;

            // The result is published only once every step succeeded, so NewIEDSection stays null
            // after any failure.
            m_newIEDSection = newIEDInScd;

            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Rest der Methode ausgeführt in: "+(DateTime.Now - beforeImport)); 
            SclFileManager.Instance.ProjectFile.SetIedImportDateToCurrentLastWriteTime(m_iedName);
            m_IsExecuted = true;

            return true;
        }

        /// <summary>
        /// Das Kommando ist nicht undoable. Sollte hier nicht aufgerufen werden, gibt immer true zurück
        /// </summary>
        /// <returns>true</returns>
        public override bool Undo()
        {
            // Nothing is reverted, since Initialize marks the command as not undoable.
            return true;
        }

        /// <summary>
        /// Ensures the SCD has a DataTypeTemplates section and then merges the ICD's types into it
        /// through the shared importer.
        /// </summary>
        private bool ImportTypes(SclSCL icdRoot)
        {
            if (SclObjectFinder.ScdScl == null) return false;
            if (SclObjectFinder.ScdScl.DataTypeTemplates == null)
            {
                AddSclItem addCommand = new AddSclItem();
                // The section is created by a sub-command that is not pushed onto the stack; the
                // null check afterwards confirms it really exists.
                if (!addCommand.Initialize(SclObjectFinder.ScdScl, SclClassIdNet.DataTypeTemplates)) return false;
                if (!addCommand.Execute()) return false;
                if (SclObjectFinder.ScdScl.DataTypeTemplates == null) return false;
            }

            DateTime beforeImport = DateTime.Now;
            // A failed type merge is only traced; the method still returns true, so the import
            // continues.
            if (!s_dataTypeImporter.ImportIcdDataTypes(icdRoot))
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Fehler beim Importieren der Datentypen", "Import DataTypes");

            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "LNode und Enumtype Abschnitte importiert in: "+(DateTime.Now - beforeImport)); 

            return true;
        }

        /// <summary>
        /// Rejects the import when the SCD is not loaded or when an IED there already answers to
        /// m_iedName.
        /// </summary>
        private bool CheckConditions()
        {
            if (SclFileManager.Instance.ScdRoot == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "ScdDatei nicht verfügbar", "Commands.ImportIcd.Execute");
                return false;
            }
            // Example: an IED currently named A and renamed to B in the project file blocks an
            // import as B, while an import as A passes this check.
            foreach (SclIED ied in SclFileManager.Instance.ScdRoot.IEDs)
            {
                bool nameContained = false;
                // For a renamed IED, m_iedName is compared against that IED's new name as stored
                // in the project file, not against its current name.
                if (ProjectFileManager.Instance.RenamedIedNames.Contains(ied.name))
                {
                    string newNameOfRenamedIed = ProjectFileManager.Instance.GetNewNameOfRenamedIED(ied.name);
                    nameContained = m_iedName == newNameOfRenamedIed;
                }
                else
                {
                    nameContained = ied.name == m_iedName;
                }
                if (nameContained)
                {
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                        "Der Name mit dem das Gerät importiert werden soll ist bereits in der Station enthalten", "Commands.ImportIcd.Execute");
                    ErrorMessage = MessageTable.GetText("ImportIcd.IedNameExists", m_iedName);
                    m_IEDNameNotUnique = true;
                    return false;
                }
            }

            // A second check of the SCD root, this time through SclObjectFinder, which the later
            // steps use.
            SclSCL root = SclObjectFinder.ScdScl;
            if (root == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "ScdDatei nicht verfügbar", "Commands.ImportIcd.Execute");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the ICD through the file manager under m_iedName as key and returns its root, or
        /// null with a trace on either failure.
        /// </summary>
        private SclSCL LoadIcd()
        {
            DateTime beforeImport = DateTime.Now;
            if (!SclFileManager.Instance.LoadIcd(m_icdPath, m_iedName))
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                    "Das Laden der Icd-Datei:,"+m_icdPath + " für das Gerät "+m_iedName + " ist fehlgeschlagen", "Commands.ImportIcd.Execute"); 
                return null;
            }
            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Icd importiert in: "+(DateTime.Now - beforeImport)); 
            // The root is fetched by the IED name, not by path, so the same name must be used for
            // the later UnloadIcd.
            SclSCL icdRoot = SclFileManager.Instance.IcdRoots[m_iedName];
            if (icdRoot == null)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                    "Das Laden der Icd-Datei:,"+m_icdPath + " für das Gerät "+m_iedName + " ist fehlgeschlagen", "Commands.ImportIcd.Execute"); 
                return null;
            }
            return icdRoot;
        }

        /// <summary>
        /// Copies the ICD's single IED into a freshly created IED of the SCD and renames it;
        /// returns null if the ICD has no single IED, has unnamed access points or the copy fails.
        /// </summary>
        private SclIED ImportIEDSection(SclSCL icdRoot)
        {
            SclSCL scdRoot = SclObjectFinder.ScdScl;
            DateTime beforeImport = DateTime.Now;

            // Quelle annehmen
            SclIED iedSection = GetFirstIED(icdRoot);
            if (iedSection == null) return null;
            if (!IsImportPossible(iedSection))
            {
                // Invalid access point names are reported to the caller through NewFileRequired
                // instead of just a failure.
                m_newFileRequired = true;
                return null;
            }

            // Ziele vorbereiten
            SclIED newIEDInScd = scdRoot.CreateIED();
            if (newIEDInScd == null) return null;

            // The target IED is created before copying, so a failed copy leaves an empty IED that
            // is deleted again below.
            SclErrorNet error = newIEDInScd.Copy(iedSection);
            if (error != SclErrorNet.None)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                    "Das Kopieren eines IED-Abschittes ist fehlgeschlagen:,"+error, "Commands.ImportIcd.Execute"); 
                SclErrorNet deleteError = scdRoot.DeleteChild(newIEDInScd);
                if (deleteError != SclErrorNet.None)
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
                        "Nach dem das Kopieren eines IED-Abschittes fehlgeschlagen ist, "+
                        "konnte ein Element nicht mehr entfernt werden: "+deleteError, "Commands.ImportIcd.Execute"); 

                return null;
            }

            PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Icdabschnitt kopiert in: "+(DateTime.Now - beforeImport));
            beforeImport = DateTime.Now;

            // Set User defined name
            newIEDInScd.name = m_iedName;
            // The source IED in the ICD is renamed too, so GetFirstIED in Execute later yields
            // m_iedName.
            iedSection.name = m_iedName;
            IedInfo iedInfo = ProjectFileManager.Instance.AllIedInfos[m_iedName];
            // Without project information the IED keeps its copied description and gets no
            // object-name private; the two helper results are not checked here.
            if (iedInfo != null)
            {
                 AddS7ManagerNameToDescription(newIEDInScd, iedInfo);

                 AddS7ManagerNameToPrivate(newIEDInScd, iedInfo);
            }

            // Add al ID-Lists
            m_iedPaths.Add(newIEDInScd.IdStructArray);

            return newIEDInScd;
        }

        /// <summary>
        /// Adds a private of type Siemens-IED-Id whose content is the IedId from the project file
        /// entry for m_iedName, and pushes that sub-command onto the stack.
        /// </summary>
        private bool SetIedIdPrivate(SclIED ied)
        {
            if (ied == null)
				return false;

			IedInfo iedInfo = ProjectFileManager.Instance.AllIedInfos[m_iedName];
			if (iedInfo == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Das Passende IedInfo Objekt zu "
                    + ied.name + " konnte nicht in der Projektdatei gefunden werden.", "ImportIcd.SetIedIdPrivate");
				return false;
			}

            string iedId = iedInfo.IedId;
            AddFilledPrivate addPrivateIedId = new AddFilledPrivate();
            if (!addPrivateIedId.Initialize(ied, "Siemens-IED-Id", iedId, true))
                return false;
            if (!addPrivateIedId.Execute())
                return false;
            m_commandStack.Push(addPrivateIedId);

            return true;
        }

        /// <summary>
        /// Adds a history item describing the import, for example "Icd-Import:C:\a.icd as Bay1" or,
        /// for an update, "Icd-Update:C:\a.icd as Bay1".
        /// </summary>
        private bool CreateHItem()
        {
            string hItemDescription = string.Empty;
            if (m_iedUpdate)
                hItemDescription = "Icd-Update:" + m_icdPath + " as " + m_iedName;
            else
                hItemDescription = "Icd-Import:" + m_icdPath + " as " + m_iedName;


            AddHitem addHItemCommand = new AddHitem();
            if (!addHItemCommand.Initialize(hItemDescription, true)) return false;
            if (!addHItemCommand.Execute()) return false;
            m_commandStack.Push(addHItemCommand);

            return true;
        }

        /// <summary>
        /// Connects the new IED's access points only when the option is set and exactly one
        /// subnetwork results: with two or more subnetworks nothing is connected and true is
        /// returned, with none a subnetwork is created first.
        /// </summary>
        private bool ConnectAccessPoints(SclIED newIedInScd)
        {
            if (!m_connectAPsIfSingleSubnet) return true;

            SclSubNetwork[] subNetworks = SubnetworkTools.GetAllSubnetworks();

            if (subNetworks.Length != 1)
            {
                if (subNetworks.Length != 0)
                    return true;

				// If even the Communication section is missing it is created, and an AppId range
				// private is attached to it.
				if (SclObjectFinder.ScdScl.Communication == null)
				{
					AddSclItem addCommunication = new AddSclItem();
					if (!addCommunication.Initialize(SclObjectFinder.ScdScl, SclClassIdNet.Communication))
						return false;
					if (!CommandManager.Instance.Execute(addCommunication))
						return false;

					if (SclObjectFinder.ScdScl.Communication == null)
						return false;

					// The range is stored as "min,max" from the GOOSE preset, for example minimum
					// 100 and maximum 200 give "100,200".
					string str = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMin.ToString() + 
						"," + ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMax.ToString();

					AddFilledPrivate addAppIdRange = new AddFilledPrivate();
					addAppIdRange.Initialize(SclObjectFinder.ScdScl.Communication, "Siemens-AppId-Range", str, true);
					if (!addAppIdRange.Execute())
						return false;
				}

                // SCD enthaelt kein Subnetz
                AddSclItem addSubnet = new AddSclItem();
                if (!addSubnet.Initialize(SclObjectFinder.ScdScl.Communication, SclClassIdNet.SubNetwork))
                    return false;
                if (!CommandManager.Instance.Execute(addSubnet))
                    return false;

                // Re-reading confirms that the newly added subnetwork is now the only one before
                // it is indexed below.
                subNetworks = SubnetworkTools.GetAllSubnetworks();
                if (subNetworks.Length != 1)
                    return false;

                CreateGooseApplication addGooseApplication = new CreateGooseApplication();
                // GOOSE application creation only runs if its initialization succeeds, and its
                // result does not affect the import.
                if( addGooseApplication.Initialize(subNetworks[0]) )
                    addGooseApplication.Execute();
			}

            // Every access point is connected to the same subnetwork; each connection is pushed so
            // the stack reflects them in order.
            foreach (SclAccessPoint ap in newIedInScd.AccessPoints)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo,
                    "AccessPoint " + ap.IdNamePath + " wird in kürze verbunden", "Commands.ImportIcd.Execute");
                // During an IED update existing connections must not change, so the access points
                // are only traced and left unconnected.
                if (m_iedUpdate)
                    PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "AccessPoint " + ap.IdNamePath + " wird nur zum Update importiert, verbinden wird abgebrochen.", "Commands.ImportIcd.Execute");
                else
                {
                    AddConnectedAP connectAP = new AddConnectedAP();
                    if (!connectAP.Initialize(subNetworks[0], ap))
                        return false;
                    if (!connectAP.Execute())
                        return false;
                    m_commandStack.Push(connectAP);
                }
            }

            return true;
        }

        /// <summary>
        /// Accepts only an ICD with exactly one IED; zero or several IEDs give null and a warning
        /// trace.
        /// </summary>
        private SclIED GetFirstIED(SclSCL icdRoot)
        {
            if (icdRoot.IEDCount != 1)
            {
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceWarning,
                    "Die Datei: "+m_icdPath + " enthält keinen ider mehr als einen IED-Abschnitt", "Commands.ImportIcd.Execute"); 
                return null;
            }
            return icdRoot.IEDs[0];
        }

        /// <summary>
        /// Fails when any access point of the IED lacks a valid name, appending the message to any
        /// existing ErrorMessage.
        /// </summary>
        private bool IsImportPossible(SclIED ied)
        {
            if (ied == null)
                return false;

            if (!IEDTools.AllAccessPointNamesValid(ied))
            {
                ErrorMessage += MessageTable.GetText("ImportIcd.NotAllAccessPointsHaveNames");
                return false;
            }
            return true;
        }

        //Anfang von SIPROTEC 4
        private bool AddS7ManagerNameToPrivate(SclIED scdIED, IedInfo iedInfo)
        {
            if (scdIED == null || iedInfo == null)
                return false;
            AddFilledPrivate addCommand = new AddFilledPrivate();
            if (!addCommand.Initialize(scdIED,"Siemens-s7ManagerName",iedInfo.ObjectName, true))
                return false;
            bool ret = addCommand.Execute();
            if (ret)
                m_commandStack.Push(addCommand);
            return ret;
        }

        /// <summary>
        /// Writes the project object name into the IED's desc attribute, except when the IEDTools
        /// device check returns true for this IED.
        /// </summary>
        private bool AddS7ManagerNameToDescription(SclIED scdIED,IedInfo iedInfo)
        {
            if (scdIED == null || iedInfo == null || IEDTools.IsSiemensDevice(scdIED))
                return false;
            ChangeSclItemProperty changeCommand = new ChangeSclItemProperty();
            if (!changeCommand.Initialize(scdIED, iedInfo.ObjectName, SclNameIdNet.desc))
                return false;
            bool ret =changeCommand.Execute();
            if (ret)
                m_commandStack.Push(changeCommand);
            return ret;
        }
        //Ende von SIPROTEC 4

        private void CopyLanguageTag(SclSCL iedRoot, SclIED newIEDInScd)
        {
            if (iedRoot == null || newIEDInScd == null) return;

            SclPrivate lang = PrivateTools.GetPrivateByType(iedRoot.Privates, "Siemens-ICD-Language");
            if (lang == null) return;

            SclPrivate destination = PrivateTools.GetPrivateByType(newIEDInScd.Privates, "Siemens-ICD-Language");
            {//Ergaenzung, falls das Private nicht vorhanden ist, dies hinzufuegen (fehlt vorher noch auf der STS)
                if (destination == null)
                {
                    destination = newIEDInScd.CreatePrivate();
                    if (destination == null)
                        return;
                }
            }
            // The type is copied as well, so a freshly created private receives the same type
            // string as the source.
            destination.type = lang.type;
            destination.Content = lang.Content;
      }

        /// <summary>
        /// Serializes the ICD's whole Communication section to an XML string and keeps it as a
        /// private on the new IED; an ICD without that section succeeds unchanged.
        /// </summary>
        private bool ImportCommunicationSection(SclSCL icdRoot, SclIED inScd)
        {
            if (icdRoot == null)
                return false;

            // Check if it's present
            if (icdRoot.Communication == null)
                return true;

            // Create a Private containing the whole Communication Section
            string ctxCommunication = string.Empty;
            try
            {
                // The estimated length sizes the buffer for WriteToString; any exception during
                // serialization makes the import fail.
                int sizeBuffer = BasicTools.EstimateXmlStringLength(icdRoot.Communication);
                ctxCommunication = icdRoot.Communication.WriteToString(sizeBuffer, Siprotec.XmlParserNET.FileFormatNet.XML, true);
            }
            catch
            {
                return false;
            }

            // The private is created directly on the IED, not through a sub-command, so it does
            // not appear on the command stack.
            SclPrivate privateCommunication = inScd.CreatePrivate();
            privateCommunication.type = "Siemens-IED-Communication";
            privateCommunication.Content = ctxCommunication;

            return true;
        }

        private bool ImportSubstationSection(SclSCL icdRoot, SclIED inScd)
        {
            if (icdRoot == null || inScd == null)
                return false;

            if (icdRoot.Substations == null)
                return true;

            foreach (SclSubstation subStation in icdRoot.Substations)
            if       (subStation.name.ToUpper() == "TEMPLATE")
            {
                string ctx = string.Empty;

                try
                {
                    int sizeBuffer = BasicTools.EstimateXmlStringLength(subStation);
                    ctx = subStation.WriteToString(sizeBuffer, Siprotec.XmlParserNET.FileFormatNet.XML, true);
                }
                catch
                {
                    return false;
                }

                SclPrivate privateCommunication = inScd.CreatePrivate();
                privateCommunication.type = "Siemens-IED-Substation";
                privateCommunication.Content = ctx;

                break;
            }

            return true;
        }

        /// <summary>
        /// Navigates the ied section of the current SCD file and prints all found IED
        /// elements and their corresponding connected AP.
        /// </summary>
        public static void TraceIEDAndConnAPState()
        {
            if (SclObjectFinder.ScdScl == null)
            {
                return;
            }

            Trace.WriteLineIf(s_traceSwitch_ConnAP.TraceVerbose, "------------------ BEGIN - Current state of IED Section and ConnectedAPs", "ImportIcd.TraceIEDAndConnAPState");

            foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
            {
                string ret = "!Not connected";

                if (ied.AccessPointCount > 0)
                {
                    // Only the first access point is inspected, so IEDs with several access points
                    // show just one connection.
                    SclConnectedAP directCAP = (SclObjectFinder.GetFirstReferencingContainerByType(ied.AccessPoints[0], SclClassIdNet.ConnectedAP) as SclConnectedAP);
                    ret = CreateConnectedAPDebugString(directCAP);
                }

                Trace.WriteLineIf(s_traceSwitch_ConnAP.TraceVerbose, "IED found " + ied.name + " connected to: " + ret, "ImportIcd.TraceIEDAndConnAPState");

            }

            if (SclObjectFinder.ScdScl.Communication != null)
            {
                foreach (SclSubNetwork sub in SclObjectFinder.ScdScl.Communication.SubNetworks)
                {
                    foreach (SclConnectedAP connAP in sub.ConnectedAPs)
                    {
                        string refdIedName = "!NotConnected!";

                        // A ConnectedAP without a referenced access point keeps the
                        // "!NotConnected!" marker.
                        if( connAP.RefAccessPoint != null )
                            refdIedName = connAP.RefAccessPoint.GetParentIedName();

                        string connAPDebugString = CreateConnectedAPDebugString(connAP);
                        Trace.WriteLineIf(s_traceSwitch_ConnAP.TraceVerbose, "AccessPoint Found: " + connAPDebugString + " is connected to " + refdIedName, "ImportIcd.TraceIEDAndConnAPState");
                    }
                }
            }

            Trace.WriteLineIf(s_traceSwitch_ConnAP.TraceVerbose, "------------------ END - Current state of IED Section and ConnectedAPs", "ImportIcd.TraceIEDAndConnAPState");
        }

        /// <summary>
        /// Formats a ConnectedAP as its path plus instance index, for example
        /// "SCL/Communication/SubNetwork/ConnectedAP instIdx: 0", or "!not connected!" for null.
        /// </summary>
        private static string CreateConnectedAPDebugString(SclConnectedAP connAP)
        {
            string ret = "!not connected!";
            if (connAP == null)
                return ret;

            ret = connAP.IdNamePath + " instIdx: " + connAP.InstanceIndex;

            return ret;
        }

        /// <summary>
        /// The IED created in the SCD; null until Execute has completed successfully.
        /// </summary>
        public SclIED NewIEDSection
        {
            get { return m_newIEDSection; }
        }

        /// <summary>
        /// True when the ICD's access point names were invalid, so the device could not be imported
        /// from this file.
        /// </summary>
        public bool NewFileRequired
        {
            get { return m_newFileRequired; }
        }

        /// <summary>
        /// True when CheckConditions found an IED in the station that already answers to the
        /// requested name.
        /// </summary>
        public bool IEDNameNotUnique
        {
            get { return m_IEDNameNotUnique; }
        }
	}
}
