using System;
using System.Collections;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;
using LConnection = Siemens.Fenbelia.IEC61850Logic.SyskonObjects.LConnection;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Summary description for CreateAllocationSource.
	/// </summary>
	[Serializable]
	public class CreateAllocationSource : CompositeCommand
	{
		#region constantes, static

		private static readonly PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_CreateAllocationSource", "Traces vom Kommando CreateAllocationSource");

		//wird benutzt um zu verhindern, dass mehrfach RaisEvent aufgerufen wird wenn im Hintergrund des ReRouting unsichtbare Anlegebefehle laufen
		// default wert "true" das beim Undo des Commands auch der Event aufgerufen wird
		private static bool m_raiseEventAllowed = true;
		public static bool RaiseEventAllowed
		{
			get { return m_raiseEventAllowed; }
			set { m_raiseEventAllowed = value; }
		}

		#endregion
	
		#region local variables
		private string m_ObjectName;
		private string m_DAGroupName;
		private string m_iedName;
		private bool m_NewFCDAsNecessary;
		[NonSerialized]
		private SyskonObjects.Allocation m_newAllocation;
		//bool flag that defines, if it was necessary to update the changed ied from project. if true
		//this flag is set to false during undo
		private bool m_PreviousUpdateFlag;
		private bool m_initErrorDueToCommandCount;
		private CreateClientLNResult m_ClientLNError;
		#endregion
		#region Properties

		public string IEDName
		{
			get { return m_iedName; }
		}

		public bool NewFCDAsNecessary
		{
			get { return m_NewFCDAsNecessary; }
		}

		/// <summary>name of created object, for showing in GUI</summary>
		public string CreatedObjectName
		{
			get { return m_ObjectName; }
		}

		/// <summary>Returns the allocation created by this command when command was executed</summary>
		public SyskonObjects.Allocation NewAllocation
		{
			get { return m_newAllocation; }
		}

		/// <summary>True after Execute when every source FCDA already existed, so no new source
		/// connection was created: the allocation is already there.</summary>
		public bool RedundantAllocationExists
		{
			get { return m_NewFCDAsNecessary && m_newAllocation != null && !m_newAllocation.HasLConnections; }
		}

		public bool InitErrorDueToCommandCount
		{
			get { return m_initErrorDueToCommandCount; }
		}

		/// <summary>Result of CreateClientLNs (could be null if not executed)</summary>
		public CreateClientLNResult ClientLNError
		{
			get { return m_ClientLNError; }
		}

		#endregion
	
		#region Constructors

		public CreateAllocationSource():base()
		{
			m_ObjectName = String.Empty;
			m_DAGroupName = String.Empty;
			m_iedName = String.Empty;
			m_NewFCDAsNecessary = true;
			m_newAllocation = null;
			m_ClientLNError = null;

			base.NameStringId = "Commands.CreateAllocationSource";
			m_IsUndoable = true;
			PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose,"Das Kommando 'CreateAllocationSource' wurde erstellt.",
				"CreateAllocationSource.CreateAllocationSource()");
		}

		#endregion
		#region common methods

		/// <summary>
		/// Initializes the command for new source connections or FCDA from LN based Source (e.g. Reporting)
		/// </summary>
		/// <param name="application">application the source is published in</param>
		/// <param name="sourceLN">the logical node where the FCDA will be added as new connection</param>
		/// <param name="sourceObject">FCDA there, where we copy the desired information from</param>
		/// <param name="DAGroupName">for furrther information see CSF System Diagram</param>
		/// <returns>true if successful</returns>
		public bool Initialize(SyskonObjects.ApplicationBase application, SyskonObjects.Allocation alloc, SclLNBase sourceLN, SclContainer sourceObject, string DAGroupName, bool createGooseDO)
		{//the initialize method for new source connections
			//convert dataobject.
			SclDO sourceDO = SclObjectFinder.ConvertToDO(sourceObject);
			if (application == null || sourceLN == null || sourceDO == null)
				return false;

			m_DAGroupName = DAGroupName;

			ArrayList sourceAllocObjectList = null;
			// Reports and GOOSE data objects use the whole data object; other applications
			// restrict the source list to the DA group.
			if (application is ReportApplicationBase || createGooseDO)
				sourceAllocObjectList = AllocTools.FillSourceAllocObjectList(sourceLN, sourceDO);
			else
				sourceAllocObjectList = AllocTools.FillSourceAllocObjectList(sourceLN, sourceDO, DAGroupName);

			m_iedName = IEDTools.GetParentIedName(sourceLN);
			// showing name of the parent element of the private
			PublishResultCode errorCode;
			SclDataSet dataSet = FindOrCreateDataSet(application, sourceLN, ref sourceAllocObjectList, out errorCode, null);
			if(!CheckErrorsByFindOrCreateDataSet(dataSet, errorCode))
				return false;

			ArrayList privates = this.GetPrivateDestinationEntries(alloc);
			ReportApplicationBase reportApplication = application as ReportApplicationBase;
			bool createClientLns = false;
			if (reportApplication != null)
				createClientLns = reportApplication.DefaultClientBindingSetting;

			ArrayList createDestCommands = CreateDestinationMutationCommands(privates, sourceAllocObjectList,
				DAGroupName, alloc, application.IsReport, createClientLns);
			if(createDestCommands == null)
				return false;
			m_commands.AddRange(createDestCommands);

			// if there are new connections, we can create FCDA
			ArrayList createFcdaCommands;
			// m_NewFCDAsNecessary is set by FindOrCreateDataSet when an existing data set is
			// found; false means the data set already covers the source, so only the GUI name is
			// built here.
			if (m_NewFCDAsNecessary)
			{
				createFcdaCommands = CreateFCDACreationCommands(dataSet, sourceAllocObjectList);
				if(createFcdaCommands == null)
					return false;
				m_commands.AddRange(createFcdaCommands);
			}
			else
			{
				m_ObjectName = TextHelper.CreateGuiSourceName(sourceLN, sourceDO, DAGroupName);
			}

			// Deletions of privates are moved to the end before the remaining deletions are
			// appended, so all creations run before any private is deleted.
			m_commands = MoveDeletePrivateCommandsToEndOfList(m_commands);

			// Privates not consumed by a mutation are still deleted; a private whose delete
			// command fails to initialize is skipped rather than failing the command.
			ArrayList deleteCommands = CreateDeleteRemainingPrivatesCommands(privates);
			if(deleteCommands == null)
				return false;
			m_commands.AddRange(deleteCommands);

			// An empty command list is marked separately so callers can tell "nothing to do" from
			// other failures; both make Initialize return false.
			m_initErrorDueToCommandCount = m_commands.Count <= 0;

			return m_commands.Count > 0;
		}
	
		/// <summary>
		/// Initializes the command for FCDA from Alloc Object list of same DC Group Name Based
		/// Source (e.g. PQP)
		/// </summary>
		/// <param name="application">application the source is published in</param>
		/// <param name="fcda">FCDA where we copy the desired information from</param>
		/// <returns>true if successful</returns>
		public bool Initialize(SyskonObjects.ApplicationBase application, SclFCDA fcda)
		{
			if (application == null || fcda == null)
				return false;

			ArrayList fcdaAllocObjectList = null;
			PublishResultCode errorCode;
			SclDataSet dataSet = this.FindOrCreateDataSet(application, fcda.RefLNBase, ref fcdaAllocObjectList, out errorCode, fcda);
			if(!CheckErrorsByFindOrCreateDataSet(dataSet, errorCode))
			{
				return false;
			}

			if (m_NewFCDAsNecessary)
			{
				ArrayList createFcdaCommands = CreateFCDACreationCommands(dataSet, fcda);
				if(createFcdaCommands == null)
					return false;
				m_commands.AddRange(createFcdaCommands);
			}
			return true;
		}

		private ArrayList GetPrivateDestinationEntries(SyskonObjects.Allocation alloc)
		{
			ArrayList privates = new ArrayList();
			if (alloc != null)
			{
				if(alloc.HasDestinationOnly)
				{
					foreach(LConnection lcon in alloc.LConnections)
						if (lcon.Destination != null && lcon.Destination.ClassId == SclClassIdNet.Private)
							privates.Add(lcon.Destination);
				}
			}
			return privates; 
		}

		private ArrayList CreateDestinationMutationCommands(ArrayList privateDestinationEntryList,
			ArrayList sourceAllocObjectList, string DAGroupName, SyskonObjects.Allocation destinationAllocation,
			bool isReport, bool createClientLns)
		{// the list of destination mutation commands and define the new allocation object which should be created by this command

			//Evaluate the following attributes respecting the mode of create allocation source
			//possible values for following variables:
			// - GroupName matching the double clicked object in diagram (e.g. white boxes and their name
			// inscription near the single, foreign and virtual data objects)or selected in lower window
			// - allocObject (Type of allocObject = Dataobject) or other item according to the range of validity of command
			// - LnClass ("GAPC","GSER","GOOS",...)
			// - sourceAddrCount (count of selected items in lower window)

			ArrayList ret = new ArrayList();

			//if mode is DestinationOnly create allocation do not generate FCDA for mutation
			bool isLnOnlyDest = (destinationAllocation != null && destinationAllocation.IsDestLnOnly);

			ArrayList commands;
			int i = 1;

			foreach(AllocObject sourceObj in sourceAllocObjectList)
			{
				commands = this.MutatePrivatesToExtRefs(ref privateDestinationEntryList, sourceObj,
					DAGroupName, isLnOnlyDest, (sourceAllocObjectList.Count == i++), isReport, createClientLns);

				if(commands == null)
					return null;

				ret.AddRange(commands);
			}
			return ret;
		}

		private ArrayList CreateFCDACreationCommands(SclDataSet dataSet, ArrayList sourceAllocObjectList)
		{// each member of sourceAllocObjectList require one fcda to to reference in dataset
			ArrayList ret = new ArrayList();

			foreach(AllocObject source in sourceAllocObjectList)
			{
				// A null data set or an FCDA already in the data set produces no creation command.
				if (dataSet == null || SclToolkit.DataSetTools.ContainsFcda(dataSet, source))
					// if fcda already available dont create it new!
					continue;

				CreateLConnectionSource createFcdaToDataSet = new CreateLConnectionSource();
				createFcdaToDataSet.IsLeaf = true;
				if(!createFcdaToDataSet.Initialize(dataSet, source))
				{
					// A failed FCDA initialization also rolls back a data set this command just
					// created.
					this.UndoCreateDataSet();
					return null;
				}
				ret.Add(createFcdaToDataSet);
			}
			return ret;
		}

		private ArrayList CreateFCDACreationCommands(SclDataSet dataSet, SclFCDA fcda)
		{
			ArrayList ret = new ArrayList();

			CreateLConnectionSource createFcdaToDataSet = new CreateLConnectionSource();
			createFcdaToDataSet.IsLeaf = true;
			if(!createFcdaToDataSet.Initialize(dataSet, fcda))
			{
				this.UndoCreateDataSet();
				return null;
			}
			ret.Add(createFcdaToDataSet);
			return ret;
		}

		private ArrayList CreateDeleteRemainingPrivatesCommands(ArrayList privateList)
		{
			// Delete all privates
			ArrayList ret = new ArrayList();

			DeleteSpecificPrivateRetarded deleteCommand;
			// Delete all remaining privates
			foreach(SclPrivate priv in privateList)
			{
				deleteCommand = new DeleteSpecificPrivateRetarded();
				deleteCommand.IsLeaf = true;

				if (deleteCommand.Initialize(priv))
					ret.Add(deleteCommand);
			}
			return ret;
		}

		private void UndoCreateDataSet()
		{
			// Only a stack holding exactly the one control block and data set command pushed by
			// FindOrCreateDataSet is rolled back; with any other count nothing is popped or
			// undone.
			if( m_commandStack.Count == 1 )
			{
				Command requestToUndoCreateDataSet = 
					m_commandStack.Pop() as Command;

				requestToUndoCreateDataSet.Undo();
			}
		}

		private bool CheckErrorsByFindOrCreateDataSet(SclDataSet dataSet, PublishResultCode res)
		{
			if(dataSet == null)
			{
				switch(res)
				{	// specific error messages for error resulr code which marks failure while creation
					// of command createcontrol block and one dataset
					case PublishResultCode.GooseMaxNumberReached:
					case PublishResultCode.ReportMaxNumberReached:
					case PublishResultCode.DataSetMaxNumberReached:
						ErrorMessage = "Rangierung.MaxDatasetsReached";
						break;
					case PublishResultCode.CreationDeniedAlienApp:
						ErrorMessage = "Rangierung.NotPublishableInAlienApp";
						break;
					case PublishResultCode.DataSetConfigurationNotAllowed:
					case PublishResultCode.ReportConfigurationNotAllowed:
					case PublishResultCode.GooseConfigurationNotAllowed:
						ErrorMessage = "Rangierung.ConfigurationNotAllowed";
						break;
					case PublishResultCode.NoUniqueMulticastAddr:
						ErrorMessage = "Rangierung.CreateUniqueMuCaAddrFailed";
						break;
					case PublishResultCode.ReportMaxNumberBufferedReached:
						SclIED ied = IEDTools.GetIEDByName(m_iedName);
						if (ied != null)
						{
							// Fewer than three logical devices selects a message suggesting a
							// switch in the device; otherwise, or when the IED is not found, the
							// general message is used.
							int ldCnt = GetCountOfLDsInIED(ied);
							if (ldCnt < 3)
							{
								ErrorMessage = "Rangierung.ReportMaxNumberBufferedReachedSwitchInDevice";
								break;
							}
						}
						ErrorMessage = "Rangierung.ReportMaxNumberBufferedReached";
						break;
					default:
						ErrorMessage = "Rangierung.ErrorOnInsertSource";
						break;
				}
				return false;
			}
			return true;
		}

		private int GetCountOfLDsInIED(SclIED ied)
		{
			if (ied == null)
				return 0;

			int ldCnt = 0;
			foreach(SclAccessPoint currentAp in ied.AccessPoints)
				if (currentAp.Server != null)
					ldCnt = currentAp.Server.LDeviceCount;
			return ldCnt;
		}

		public override bool Execute()
		{
			// Must be read before base.Execute(): afterwards the top of the stack holds the inner
			// commands, and the control block command created during Initialize would no longer be
			// found by Peek.
			CreateDataSetControlBlock createCbDataSetCommandOnCommandStack = 
				FindCreateDataSetCommandOnStack(m_commandStack);
			
			// execute of all commands inluding firing of the command execution of CreateLConnection command
			if(!base.Execute())
			{
				// keep error code of inner create client lns command
				CreateLConnectionDestination lcd;
				foreach(Command cmd in m_commands)
				{
					lcd = cmd as CreateLConnectionDestination;
					if (lcd == null)
						continue;
					else
					{
						if (lcd.ClientLNError != null) 
							m_ClientLNError = lcd.ClientLNError;
					}
				}
				return false;
			}
			
			// we should allow the command execution of CreateDataset or CreateDSGseControl
			// otherwise it is impossible to correct undo the privates
			// why not insert the CreateDataset at that bottom of commandstack by initializing
			InsertCreateDataSetCommandAtBottomOfStackForUndo(m_commandStack,
				createCbDataSetCommandOnCommandStack);
			
			// GSE Control Block should only be requested once but the first undo operation must bring you
			// right back to the diagram
			if (createCbDataSetCommandOnCommandStack != null)
				createCbDataSetCommandOnCommandStack.ExecutionPermission = true;

			// for the merge mechanism (drag and drop feature), we need all allocations which
			// got executed. Searching of the corressponding FCDA in the executed commands to
			// create expected allocation objet
			m_newAllocation = FindCreatedAllocationForMerging(m_commands);
			
			if(m_newAllocation != null)
				m_ObjectName = m_newAllocation.SourceName;
			
			// The previous flag is saved so Undo can restore it instead of clearing it.
			m_PreviousUpdateFlag = SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(m_iedName);
			// allocation changes -> need update device...
			SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(m_iedName,true);

			return true;
		}

		public override bool Undo()
		{
			if(base.Undo() == false)
				return false;

			// The static flag lets background creation commands suppress repeated change events
			// during undo.
			if (RaiseEventAllowed)
				SyskonObjects.Allocation.RaiseAllocationsChanged(null, null);

			//undo of none Leaf commands shall not set the update flag back
			SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(m_iedName,m_PreviousUpdateFlag);

			return true;
		}

		public override bool Redo()
		{
			// Redo runs the full Execute again, including the stack reordering and the update flag
			// save.
			return Execute();
		}

		private CreateDataSetControlBlock FindCreateDataSetCommandOnStack(Stack commandStack)
		{
			CreateDataSetControlBlock cds = null;
			if (commandStack.Count > 0 && commandStack.Peek() != null)
				cds = commandStack.Peek() as CreateDataSetControlBlock;
			return cds;
		}

		private SyskonObjects.Allocation FindCreatedAllocationForMerging(ArrayList executedCommands)
		{
			ArrayList commandsThatAreFcdaCreation = new ArrayList();
			foreach (Command c in executedCommands)
				//get all CreateLConnectionSource commands
				if(c.GetType().Equals(typeof(CreateLConnectionSource)))
				{
					//check if the fcda in the LConnectionSource commands has been created
					SclFCDA newFcda = ((CreateLConnectionSource)c).NewFCDA;
					if (newFcda != null)
					{
						//create the LConnection...
						LConnection newLCon = new LConnection(newFcda, null);
						//...and add it to the list
						commandsThatAreFcdaCreation.Add(newLCon);
					}
				}
					// The list holds LConnections, not commands; with no created FCDA an empty
					// allocation is still returned, never null.
					LConnection[] newLconnections = (LConnection[])commandsThatAreFcdaCreation.ToArray(typeof(LConnection));
					//create new allocation based on LConnection[]
					return new SyskonObjects.Allocation(newLconnections, m_DAGroupName, true);
		}

		private void InsertCreateDataSetCommandAtBottomOfStackForUndo(Stack commandStack,
			CreateDataSetControlBlock cds)
		{// bring the createdataset ctl and the dataset into the right order on command stack

			if (cds != null)
			{
				// temporarily stores the command stack in the right back
				Stack tmpStackBottomCommands = new Stack();

				Command entry;

				// move all object on stack and keep reverted in a temporaly variable
				while (commandStack.Count != 0)
				{
					entry = commandStack.Pop() as Command;
					tmpStackBottomCommands.Push(entry);
				}

				// push create data set as last command on command stack
				commandStack.Push(cds);

				// reverse order is now the same as on beginning
				while (tmpStackBottomCommands.Count != 0)
				{
					entry = tmpStackBottomCommands.Pop() as Command;
					commandStack.Push(entry);
				}
			}
		}

		private ArrayList MutatePrivatesToExtRefs(ref ArrayList privates, 
			AllocObject sourceObj, string DAGroupName, bool isLnOnlyDest,
			bool isLastCall, bool isReport, bool createClientLns)
		{
			ArrayList commandList = new ArrayList();

			if (privates == null || privates.Count <= 0)
				return commandList;

			ArrayList privateList = new ArrayList();
			ArrayList sourceObjectList = new ArrayList();

			// An empty DaName with a non-empty group name stands for the whole data object; it is
			// split into one source object per DA link so each DA gets its own best-matching
			// private.
			if (sourceObj != null && sourceObj.DaName != null && sourceObj.DaName.Length == 0 &&
				DAGroupName != null && DAGroupName.Length != 0)
			{
				// for whole DC it is quite insuccessful to get the private by this method
				// because it is not differentiable in the information of the private
				// therefore we should split it into the srcDAGroupElements and find for each
				// DA the best matching private

				SclValueIdNet valueIdNet = SclLinkInfos.GetValueId(DAGroupName);
				SclDALinkNet[] daLinks = SclLinkInfos.GetDALinks(valueIdNet);

				foreach (SclDALinkNet daLink in daLinks)
				{
					AllocObject newSourceObj = sourceObj.Clone() as AllocObject;


					if (!SclObjectFinder.AllocObjectExists(sourceObj.DO.RefDOType,
						SclLinkInfos.GetValue(daLink.SourceDA), ref newSourceObj))
						return null;
					SclPrivate priv = this.GetCorrespondingPrivate(newSourceObj, DAGroupName, ref privates);
					if (priv == null)
						return null;
					privateList.Add(priv);
					sourceObjectList.Add(newSourceObj);
				}
			}
			else
			{
				SclPrivate priv = this.GetCorrespondingPrivate(sourceObj, DAGroupName, ref privates);
				if (priv == null)
					return null;
				privateList.Add(priv);
				sourceObjectList.Add(sourceObj);
			}

			foreach(SclPrivate currentPrivate in privateList)
			{
				AllocObject destinationObj = 
					SclObjectFinder.GetDestinationAllocObject(currentPrivate);
				// Source objects were added in step with their privates, so the private's index
				// picks its source; IndexOf returns the first occurrence, so a private matched
				// twice gets the first source.
				AllocObject sourceObject = sourceObjectList[
					privateList.IndexOf(currentPrivate)] as AllocObject;

				// The private is parsed into four fields; index 1 is not passed on.
				string[] privateText = PrivateTools.Parse(currentPrivate,4);

				// 0=iedtype,1=ttype,2=defaultdesc,3=setname
				CreateLConnectionDestination createDestination = new CreateLConnectionDestination();
				createDestination.IsLeaf = true;
				if(!createDestination.Initialize(sourceObject, destinationObj, privateText[0], 
					privateText[3], privateText[2], isReport, createClientLns))
					return null;
				commandList.Add(createDestination);

				//delete private only at single port mutation or last call for multiport mutation
				if ((isLnOnlyDest && isLastCall) || !isLnOnlyDest)
				{
					DeleteSpecificPrivateRetarded delCommandPri = new DeleteSpecificPrivateRetarded();
					delCommandPri.IsLeaf = true;
					if (!delCommandPri.Initialize(currentPrivate))
						return null;
					commandList.Add(delCommandPri);
					privates.Remove(currentPrivate);
				}
			}
			// Create the Destination Commands
			return commandList;
		}

		private ArrayList MoveDeletePrivateCommandsToEndOfList(ArrayList commands)
		{
			// we must delete the privates at the last place
			// else there would be an error in allocation processing

			ArrayList tmpList = new ArrayList();
			CreateDataSetGseControl ctrGse = null;

			// Other commands are inserted at index 0, which reverses their relative order, while
			// private deletions are appended in their original order, so every deletion runs after
			// every creation.
			foreach(Command commandObject in commands)
			{
				if (commandObject.GetType().Equals(typeof(CreateDataSetGseControl)))
					ctrGse = commandObject as CreateDataSetGseControl;
				else if (commandObject.GetType().Equals(typeof(DeleteSpecificPrivateRetarded)))
					tmpList.Add(commandObject);
				else
					tmpList.Insert(0, commandObject);
			}

			// move ctrl gse info to sth more important than fcda creation
			if (ctrGse != null)
					tmpList.Insert(0, ctrGse);

			return tmpList;
		}

		private SclDataSet FindOrCreateDataSet(SyskonObjects.ApplicationBase application, SclLNBase sourceLn,
			ref ArrayList sourceAllocObjectList, out PublishResultCode res, SclFCDA fcda)
		{
			res = PublishResultCode.CreationAllowed;
			if (application == null)
				return null;

			bool needNewFcda;
			SclDataSet dataSet;
			// check for matching DataSet
			if (fcda == null)
				dataSet = SclToolkit.DataSetTools.FindMatchingDataSet(application, sourceLn,
					ref sourceAllocObjectList, out needNewFcda);
			else
				dataSet = SclToolkit.DataSetTools.FindMatchingDataSet(application, sourceLn,
					out needNewFcda);

			// A matching data set is reused and no control block is created.
			if( dataSet != null )
			{
				m_NewFCDAsNecessary = needNewFcda;
				return dataSet;
			}

			// only if want to insert new connection
			if (fcda == null)
			{
				//check if data set can be created
				res = SclToolkit.DataSetTools.IsDataSetCreationAllowed(sourceLn);
				if (res != PublishResultCode.CreationAllowed)
					return null;

				res = application.IsControlBlockCreationAllowed(sourceLn);
				if (res != PublishResultCode.CreationAllowed)
					return null;
			}

			CreateDataSetControlBlock createControlBlockAndDataSet =
				application.GetCreateControlBlockAndDataSetCommand();
			createControlBlockAndDataSet.IsLeaf = true;
			bool initialized = createControlBlockAndDataSet.Initialize(application, sourceLn);
			bool validLN0 = true;
			// Report applications also need a valid LN0 before the control block is created.
			if (application.IsReport)
				validLN0 = createControlBlockAndDataSet.CheckForValidLN0(application);

			if (initialized && validLN0 && createControlBlockAndDataSet.Execute())
			{
				m_commandStack.Push(createControlBlockAndDataSet);
				m_commands.Add(createControlBlockAndDataSet);
				// The control block command has already run here, so its permission is cleared to
				// keep the composite's own execution from running it a second time; Execute sets
				// it back to true after a successful run.
				createControlBlockAndDataSet.ExecutionPermission = false;

				// search again for the newly created DataSet
				if (fcda == null)
					dataSet = SclToolkit.DataSetTools.FindMatchingDataSet(application, sourceLn,
						ref sourceAllocObjectList, out needNewFcda);
				else
					dataSet = SclToolkit.DataSetTools.FindMatchingDataSet(application, sourceLn,
						out needNewFcda);
			}
			else
			{
				if (createControlBlockAndDataSet is CreateDataSetGseControl)
				{
					CreateDataSetGseControl gseControl = (CreateDataSetGseControl)createControlBlockAndDataSet;
					if (gseControl.NoUniqueMulticastAddrForAppId)
						res = PublishResultCode.NoUniqueMulticastAddr;
				}
				else if (createControlBlockAndDataSet is CreateDataSetReportControl)
				{
					CreateDataSetReportControl reportControl = (CreateDataSetReportControl)createControlBlockAndDataSet;
					// Only these two report messages are mapped to codes; any other message leaves
					// the result as CreationAllowed, and the null data set then gives the generic
					// insert error.
					switch (reportControl.ErrorMessage)
					{
						case "NoReportControlsAvailable":
							res = PublishResultCode.ReportMaxNumberReached;
							break;
						case "NoBufferedReportControlsAvailable":
							res = PublishResultCode.ReportMaxNumberBufferedReached;
							break;
					}
				}
				PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "DataSet konnte nicht angelegt werden!",
					"CreateAllocationSource.Execute()");
			}
			
			return dataSet;
		}

		private SclPrivate GetCorrespondingPrivate(AllocObject sourceAllocObj, 
			string DAGroupName, ref ArrayList privateList)
		{
			if( sourceAllocObj == null || privateList == null )
				return null;
			else if (sourceAllocObj != null && sourceAllocObj.DA == null &&
				sourceAllocObj.FcName != null && sourceAllocObj.FcName.Length != 0 &&
				privateList.Count == 1)
			{
				SclPrivate priv = privateList[0] as SclPrivate;
				return priv;
			}
			
			SclPrivate bestMatchPrivate = null;
			//get the correct source datobject (dataattribute)
			SclDALinkNet[] daLinks = AllocTools.GetSourceDALinks(sourceAllocObj.DO, DAGroupName);

			foreach (SclDALinkNet daLink in daLinks)
			{
				// Later matching links overwrite the result, so the match from the last fitting DA
				// link is returned; null when nothing matches.
				if (sourceAllocObj.FullDoDaName.EndsWith(SclLinkInfos.GetValue(daLink.SourceDA)))
				{
					foreach (SclPrivate currentSyskonPrivate in privateList)
					{
						IntAdr intAdr = new IntAdr(currentSyskonPrivate);
						// A private with an empty internal address matches any DA of the link, so
						// it is taken at once; the first private meeting either condition wins and
						// the search for that link stops.
						if (intAdr.IsEmpty)
						{
							bestMatchPrivate = currentSyskonPrivate;
							break;
						}
						else if (intAdr.DA == SclLinkInfos.GetValue(daLink.TargetDA))
						{
							bestMatchPrivate = currentSyskonPrivate;
							break;
						}
					} // foreach privates
				} //if sourceAllocObj.fulldoda endswith SclLink...
			} // foreach bdalink
			return bestMatchPrivate;
		}
	
		#endregion
	}
}
