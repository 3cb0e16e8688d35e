using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	public class MemoryUsageTools
	{
		#region Constructor

		/// <summary>
		/// All members are static, so instances are never created.
		/// </summary>
		private MemoryUsageTools()
		{
		}
		#endregion

		// Calculate the usage of buffered report memory of the IED.
		// This is NOT the actual memory usage of an IED, it's the theoretic harddisk load which
		// are stored in the SCD/SCL file.
		// The actual memory usage will be calculated from the IED.
		public static Hashtable GetTheoreticBufReportMemoryUsage( SclIED ied )	
		{
			// The stack is only needed for the call signature. With store false, nothing is pushed
			// onto it.
			Stack szStack = new Stack();
			return RecalcBufReportMemoryUsage(false,ref szStack ,ied,false);
		}

		public static Hashtable RecalcAndStoreBufReportMemoryUsage( ref Stack cmdStack,SclIED ied )	
		{
			return RecalcBufReportMemoryUsage(false,ref cmdStack,ied,true);
		}

		public static void RecalcAndStoreBufReportMemoryUsage(bool isNewScdFile)	
		{
			foreach( SclIED ied in SclObjectFinder.ScdScl.IEDs )		
				RecalcAndStoreBufReportMemoryUsage(isNewScdFile, ied);
		}

		public static void RecalcMemoryUsageForBuffers(StringCollection sourceIEDNames, ref Stack commandStack)
		{
			foreach(string iedName in sourceIEDNames)
			{
				Siemens.Fenbelia.IEC61850Logic.Commands.MemoryUsageForBuffers cmdRecalcMemUsage = new MemoryUsageForBuffers();
				cmdRecalcMemUsage.Initialize(IEDTools.GetIEDByName(iedName));
				// The command is kept for undo only if it executed successfully.
				if(cmdRecalcMemUsage.Execute())
				{
					InsertMemoryUsageForBuffersCommandAtBottomOfStackForUndo(commandStack, cmdRecalcMemUsage);
				}
			}
		}

		// Add the buffer information of the data set's first connected report control to its IED
		private static void SetBufferInfos(ref Hashtable allInfosForRepApplications, SclDataSet ds)
		{
			// A null data set or table is ignored. A data set with no connected report control, or
			// whose control lacks an LDevice or IED parent, adds nothing.
			if ((null == ds) || (null == allInfosForRepApplications)) return;

			SclIED parentIED = ds.Parent as SclIED;
			SclReportControl reportControl = DataSetTools.GetFirstConnectedReportControl(ds);
			if (null != reportControl)
			{
				SclLDevice parentLDevice = reportControl.Parent as SclLDevice;
				if((null != parentLDevice) && (null != parentIED))
				{
					string iedName = parentIED.name;
					// One MemoryUsageForIED is created per IED name. Buffers are keyed as
					// "ldInst|reportName", the two-part form that SetMemUsageValuesForRecalculate
					// later parses.
					if (false == allInfosForRepApplications.ContainsKey(iedName)) allInfosForRepApplications.Add(iedName, new MemoryUsageForIED(iedName));
					string bufferName = parentLDevice.inst + "|" + reportControl.name;
					(allInfosForRepApplications[iedName] as MemoryUsageForIED).AddBufferMemoryInfo(bufferName, ds);
				}
			}
		}

		// check if ied is in automatic mode, which means that there is a new private tag
		private static bool IsInAutomaticMode(SclIED ied)
		{
			SclPrivate priv = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-EnableAutomaticMemoryAllocation");
			return (priv != null);
		}

		// read all DataSets, including all ReportControls
		// returns:
		//		for all IEDs:
		//		foreach combination of IED/BRCB:
		//			IED/Address/Buffered Report Name => Memory Usage
		private static Hashtable RecalcBufReportMemoryUsage(bool isNewScdFile,
																											  ref Stack cmdStack,
																												SclIED ied,
																												bool store)
		{
			Hashtable newBufSizes = new Hashtable();
			if (null == newBufSizes) return null;

			PrepareAllInfosForRepApp(ref  newBufSizes,ied);
			CalcMemoryUsageForAllBuffers( ref newBufSizes );
			if(store)
				RecalculateAndStoreMemoryUsage(isNewScdFile , true, ref newBufSizes, ref cmdStack, ied);
			
			return newBufSizes;
		}
		#region Helper for RecalcBufReportMemoryUsage()
		
		private static void HandleLn(SclLNBase ln, ref Hashtable allInfosForRepApplications)
		{
			foreach(SclReportControl reportControl in ln.ReportControls)
			{
				if( null == reportControl.buffered )
				{
					continue;
				}
				// A buffered attribute that is missing or "false" (in any case) is skipped. Any
				// other value counts as buffered here, unlike the exact "true" test in
				// SaveBufRepInMap.
				if( reportControl.buffered.ToLower() == "false" )
				{
					continue;
				}
				if( null == reportControl.RefDataSet)
				{
					continue;
				}
				SetBufferInfos(ref allInfosForRepApplications, reportControl.RefDataSet);
			}

		}
		// fills up Hashtable allInfosForRepApplications with SclDataSets and parents
		private static void PrepareAllInfosForRepApp(ref Hashtable allInfosForRepApplications, SclIED forIed)
		{
			if (null == allInfosForRepApplications) return;

			foreach(SclAccessPoint accPoint in forIed.AccessPoints)
			{
				// Without a server, the access point's own LNs are scanned. Otherwise every LN of
				// every logical device is scanned.
				if(null == accPoint.Server)
				{
					foreach(SclLN ln in accPoint.LNs)
					{
						HandleLn(ln,ref allInfosForRepApplications);
					} // end foreach
				}
				else
				{
					foreach(SclLDevice device in accPoint.Server.LDevices)
					{
						foreach(SclLNBase ln in device.LNBases)
						{
							HandleLn(ln, ref allInfosForRepApplications);
						} // end foreach ln
					} // end foreach device
				}
			} // end foreach acc. point
		}
		// calculate memory usage for all buffers
		private static void CalcMemoryUsageForAllBuffers(ref Hashtable allInfosForRepApplications)
		{
			foreach (MemoryUsageForIED iedInfo in allInfosForRepApplications.Values)
				iedInfo.CalcMemoryUsage();
		}

		/// <summary>
		/// Reverses the stack into a spare one, pushes the new command, then restores the rest. The
		/// recalculation command ends up at the bottom, so it is the last one popped when undoing.
		/// An empty stack simply gets the command as its only item.
		/// </summary>
		private static void InsertMemoryUsageForBuffersCommandAtBottomOfStackForUndo(
																									Stack commandStack,
																									Siemens.Fenbelia.IEC61850Logic.Commands.MemoryUsageForBuffers cmdRecalcMemUsage)
		{
			if(null != cmdRecalcMemUsage)
			{
				// Stack cmdRecalcMemUsage am Stackboden einfügen
				Stack szReserve = new Stack();
				Command cmd;
				while(commandStack.Count > 0)
				{
					cmd = commandStack.Pop() as Command;
					szReserve.Push(cmd);
				}
				commandStack.Push(cmdRecalcMemUsage);
				while (szReserve.Count > 0)
				{
					Command cmdPopped = szReserve.Pop() as Command;
					commandStack.Push(cmdPopped);	
				}
			}
		}

		private static void RecalcAndStoreBufReportMemoryUsage(bool isNewScdFile,SclIED ied )	
		{
			// some local variables
			Hashtable newBufSizes 	= new Hashtable();
			// create a temporary Stack to get Commands from RecalculateAndStoreMemoryUsage()
			Stack comStack = new Stack();
			// For a new SCD file the usage table is built, recalculated and stored. Otherwise the
			// stored percentages are checked with an empty table
			// and no recalculation. In both cases the returned commands are dropped.
			if(isNewScdFile)
				RecalcBufReportMemoryUsage(isNewScdFile, ref comStack ,ied,true);
			else
				RecalculateAndStoreMemoryUsage(isNewScdFile, isNewScdFile, ref newBufSizes, ref comStack, ied);
		}

		// recalculate the memory usage for all buffered report control blocks
		private static void RecalculateAndStoreMemoryUsage ( bool isNewScdFile, 
																									bool recalculate, 
																									ref Hashtable newBufSizes, 
																									ref Stack cmdStack,
																									SclIED iedToCalc)
		{
			// Only IEDs carrying the automatic-allocation private are handled. This check runs
			// before the null test of iedToCalc below, so a null IED is not supported here.
			if (false == MemoryUsageTools.IsInAutomaticMode(iedToCalc)) return;
			// get the current SCL Object of the SCD
			if (null == SclObjectFinder.ScdScl)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "TEB *** ReadAllBufferedReports() *** SclObjectFinder.ScdScl == null...");
				return;
			}

			// init all needed variables
			ArrayList allBufReports = new ArrayList();
			ArrayList allIEDs = new ArrayList();
			if(null == iedToCalc) // wenn Null dann alle von der SCD
				allIEDs.AddRange(SclObjectFinder.ScdScl.IEDs);
			else // dann nur die zuletzt geänderte
				allIEDs.Add(iedToCalc);

			foreach( SclIED ied in allIEDs )
			{
				allBufReports.Clear();
				if (false == recalculate)
				{
					if (false == IEDTools.IsSip4Device(ied)) continue;
				}
				// first check if we have to calculate the memory usage by checking if one of the
				// resulting privates in the SCD file is available
				bool bIsIedPrivateBlockEmpty = true;
				bIsIedPrivateBlockEmpty = CheckIsIedPrivateBlockEmpty(ied);
				// Without recalculation, an IED that already holds stored percentages keeps them,
				// unless the SCD file is new.
				if ((false == recalculate) && (false == bIsIedPrivateBlockEmpty) && (false == isNewScdFile)) 
				{
					continue;
				}
                
				SeekAllBuffers(ied, ref allBufReports);

				// lets count all the buffers in this IED
				int bufferCount = allBufReports.Count;
				if (bufferCount > 0)
				{
					ArrayList mapBufferMemoryUsage = new ArrayList();
					// now have a look if this IED has already been calculated in the Data Cockpit
					// if there are privates in the SCD and the current IED then we don't have to
					// recalc anything
					if ((false == recalculate) && (true == bIsIedPrivateBlockEmpty))
					{
						// if we don't have calculated buffer sizes we share the 100 memory units
						// over all the buffer reports
						SetMemUsageValuesForMergeIcdScd(bufferCount, ref allBufReports, ref mapBufferMemoryUsage);
					}
					else if (false == bIsIedPrivateBlockEmpty)
					{
						SetMemUsageValuesForRecalculate(ied.name, ref mapBufferMemoryUsage, ref allBufReports, ref newBufSizes);
					}
					else
					{
						continue;
					}
					Siemens.Fenbelia.IEC61850Logic.Commands.ChangeBufferedReportMemoryAllocation cmdChangeBufRepMemory = new ChangeBufferedReportMemoryAllocation();
					if ((null == cmdChangeBufRepMemory) || (null == cmdStack)) 
					{
						continue;
					}
				
					cmdChangeBufRepMemory.NeedUpdatedFlagChange = false;
					bool success = cmdChangeBufRepMemory.Initialize(mapBufferMemoryUsage, ied);
					if (false == success)
						Trace.WriteLineIf(s_traceSwitch.TraceError, "TEB *** ReadAllBufferedReports() *** cmdChangeBufRepMemory.Initialize() ist fehlgeschlagen...");

					// Commands run through CommandManager when not recalculating, or when
					// recalculating for a new SCD file. Otherwise the command runs directly. In
					// every case it is still pushed onto cmdStack below, even if Initialize or
					// Execute failed.
					if ((false == recalculate) || (true == recalculate && (true == isNewScdFile)))
						success = (CommandManager.Instance).Execute(cmdChangeBufRepMemory);
					else
						success = (cmdChangeBufRepMemory as Command).Execute();
				
					if (false == success)
						Trace.WriteLineIf(s_traceSwitch.TraceError, "TEB *** ReadAllBufferedReports() *** CommandManager.Execute() ist fehlgeschlagen...");

					cmdStack.Push(cmdChangeBufRepMemory);
				}
				else
					Trace.WriteLineIf(s_traceSwitch.TraceError, "TEB *** ReadAllBufferedReports() *** Anzahl von Puffern ist NULL...");
			}
			allBufReports.Clear();
		}

		private static bool CheckIsIedPrivateBlockEmpty(SclIED ied)
		{
			foreach(SclPrivate priv in ied.Privates)
			{
				if(priv.type == "Siemens-BRCB-StoragePercentageMemoryForBuffer")
				{
					return false;
				}	
			}
			return true;
		}

		// find all buffers in the current IED
		private static void SeekAllBuffers(SclIED ied, ref ArrayList allBufReports)
		{
			// go through all access points
			foreach (SclAccessPoint accessPoint in ied.AccessPoints)
			{
				// go through all LNs
				ArrayList lns = SclObjectFinder.GetAllLNs(accessPoint);
				foreach (SclLNBase ln in lns)
				{
					// go through all ReportControlBlocks...
					foreach(SclReportControl reportControl in ln.ReportControls)
					{
						string bufferName = TextHelper.GetBufferedReportPath(reportControl);
						SaveBufRepInMap(bufferName, reportControl.buffered ,ref allBufReports );
					}

					// go through all Control Block Storages...
					foreach (SclPrivate priv in ln.Privates)
					{
						if (priv.type == "Siemens-ControlBlockStorage")
						{
							// there's only one of those control blocks...
							SclReportControl controlBlock = ControlBlockWard.PeekCell(priv);
							if (null != controlBlock)
							{
								string bufferName = TextHelper.GetBufferedReportPathForPrivate(ln, controlBlock);
								SaveBufRepInMap(bufferName, controlBlock.buffered ,ref allBufReports );
							}
						}
					}
				} // end foreach LNs
			} // end foreach access point
		} // end SeekAllBuffers()

		// is this a true buffered report?
		// if all is ok add it to the list
		private static bool SaveBufRepInMap(string bufferName,string buffered , ref ArrayList  allBufReports )
		{
			const string s_isTrue = "true";
			// The comparison is ordinal and case-sensitive, so "True" does not count as buffered.
			// Names already collected are skipped, so a block found both directly and via a
			// storage private counts once. The return value is always true.
			if((string.Equals(buffered,s_isTrue)) && (false == allBufReports.Contains(bufferName)) )
				allBufReports.Add(bufferName);
			return true;
		}

		// this value had been calculated in DataCockpit can	
		// its calculation in each IED  
		private static void SetMemUsageValuesForRecalculate(string iedname,  ref ArrayList mapBufferMemoryUsage, ref ArrayList allBufReports, ref Hashtable allInfosForRepApplications)
		{
			// first set the standard value of 0 for all buffers
			foreach(string bufReport in allBufReports)
			{
				// Every buffer starts at "0". Buffers without a computed share keep 0 in the
				// stored allocation.
				DictionaryEntry bufMemUsageAsDict = new DictionaryEntry(bufReport, "0");
				mapBufferMemoryUsage.Add(bufMemUsageAsDict);
			}

			foreach (MemoryUsageForIED iedInfo in allInfosForRepApplications.Values)
			{
				if (iedInfo.IedName == iedname)
				{
					int numberOfAllMessagesInIEDs = iedInfo.GetBufferMemoryInfo();
					Hashtable hashAllBuffers = iedInfo.AllBuffersInIed;
					if ((null == hashAllBuffers) || numberOfAllMessagesInIEDs == 0) continue;
					foreach (String key in hashAllBuffers.Keys)
					{
						MemoryUsageForBuffer  usageForBuffer = hashAllBuffers[key] as MemoryUsageForBuffer;
						int numberOfAllMessagesInBuffers = usageForBuffer.MemUsageForBuffer;
						// Integer division truncates, so shares may sum to less than 100. Example:
						// buffers with 1, 1 and 1 of 3 messages each get 33, totalling 99. The
						// zero-total case is skipped above, so this never divides by zero.
						string memUsageInPercent = Convert.ToString(((100 *numberOfAllMessagesInBuffers) / numberOfAllMessagesInIEDs), NumberFormatInfo.InvariantInfo);
						string usageMessageResult = (string.Format(CultureInfo.InvariantCulture, "MEMORYUSAGE_RESULT >>>>> BufferName = {0}/{1}, Anzahl von allen Messages im IED = {2}, Anzahl von Messages im Puffer = {3}, Result in % = {4}", iedname, key, numberOfAllMessagesInIEDs, numberOfAllMessagesInBuffers, memUsageInPercent));
						Trace.WriteLineIf(s_traceSwitch.TraceInfo, usageMessageResult);
						string[] shortenArray = (string[])PrivateTools.ParseContent(key, 2);
						// Find entry in allBufReports, container for all Buffers in IED with standard value of 0
						foreach(DictionaryEntry  item in mapBufferMemoryUsage)
						{
							string etryKey  =  item.Key as string;
							string[] fullLengthArray = ParseKeyString(etryKey);
							// The parsed key holds logical device and control name. They are
							// matched against fields 0 and 2 of the full path, so the logical node
							// part in field 1 is ignored. Only the first matching entry is
							// updated.
							if (((fullLengthArray[0] == shortenArray[0])
								&&  (fullLengthArray[2] == shortenArray[1])))
							{	// modify in allBufReports the buffer memory percentage value
								// Removing from the list being enumerated is only allowed because
								// the loop breaks straight after. Continuing the loop would throw
								// from the invalidated enumerator. The replaced entry moves to the
								// end of the list.
								mapBufferMemoryUsage.Remove(item);
								DictionaryEntry entryForMemoryUsage  = new DictionaryEntry(etryKey, memUsageInPercent);
								mapBufferMemoryUsage.Add(entryForMemoryUsage);
								break;
							}
						}
					}
					break; 
				} // end  if
			} // end foreach

			// if IED not pressent in allInfosForRepApplications Hashtable then it got a standard value
			// with 100%
			if (!allInfosForRepApplications.ContainsKey(iedname))
			{
				foreach(DictionaryEntry  item in mapBufferMemoryUsage)
				{
					string etryKey  =  item.Key as string;
					string[] fullLengthArray = ParseKeyString(etryKey);
					string ldInfo = fullLengthArray[0].ToUpper(CultureInfo.InvariantCulture);
					string controlId = fullLengthArray[2].ToUpper(CultureInfo.InvariantCulture);

					// An IED with no data-set based message counts still gets its whole memory in
					// one block. That block is the one whose logical device is CTRL and whose
					// control is BRCBA, compared without regard to case. Every other buffer keeps
					// 0.
					if ((ldInfo == "CTRL") && (controlId == "BRCBA"))
					{
						// Breaking right after the Remove keeps the enumeration valid. The same
						// rule applies as in the loop above.
						mapBufferMemoryUsage.Remove(item);
						DictionaryEntry entryForMemoryUsage  = new DictionaryEntry(etryKey, "100");
						mapBufferMemoryUsage.Add(entryForMemoryUsage);
						break;
					}
				}
			}
		} // end SetMemUsageValuesForRecalculate

		// Parse the stored keys ("Address/buffername", e.g. PROT|brcb1) in different parts
		private static string[] ParseKeyString(string bufferedReportPath)
		{
			// Backslashes become "|" so that paths using either delimiter split into the same four
			// fields.
			string bufferedReportPathWithCorrectDelimiter = bufferedReportPath.Replace(@"\", @"|");
			string[] fullLengthArray = (string[])PrivateTools.ParseContent(bufferedReportPathWithCorrectDelimiter, 4);
			return fullLengthArray;
		}

		// Share 100 parts over all buffer reports...
		private static void SetMemUsageValuesForMergeIcdScd(int bufferCount,
																											 ref ArrayList allBufReports, 
																											 ref ArrayList mapBufferMemoryUsage)
		{
			if (null == mapBufferMemoryUsage) return;
			
			// calculate 100 percent / no buffer report found
			int bufRepCntVal = 100 / bufferCount;

			// get string equivalent of calculated value
			string memoryUsageAsPercent = 
				Convert.ToString(bufRepCntVal, NumberFormatInfo.InvariantInfo);
			
			// modify in allBufReports the buffer memory percentage value
			foreach(string bufReport in allBufReports)
			{
				DictionaryEntry bufMemUsageAsDict = new DictionaryEntry(bufReport, memoryUsageAsPercent);
				mapBufferMemoryUsage.Add(bufMemUsageAsDict);
			}
		} // end SetMemUsageValuesForMergeIcdScd

		#endregion

		#region Attributes
		private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_MemoryUsageTools", "Alle Traces im Zusammenhang mit der Aktualisierung der Speicherverwaltung");
		#endregion
	} // end MemoryUsageTools Class
} // end Siemens.Fenbelia.IEC61850Logic.SyskonObjects Namespace
