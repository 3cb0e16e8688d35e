using System;
using System.Collections;
using System.Collections.Specialized;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{

#region "MergeTools"

	/// <summary>
	/// This class provides all methods that are needed for merging with the exception of plain traversal.
	/// </summary>
	internal class MergeTools
		{
			#region private static members
			private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_MergeTools", "All traces concerning the Merging");
			/// <summary>
			/// Static list of DOEntry values marked invalid. Lookups rely on DOEntry equality,
			/// since Contains is always called with a new instance.
			/// </summary>
			private static ArrayList m_DoBlackList = new ArrayList();
			#endregion

			#region private static members

			/// <summary>
			/// Protected because MergeTools is static
			/// </summary>
			protected MergeTools()
				{
				}

            /// <summary>
            /// Static flag shared by all merges. Nothing in this class resets it.
            /// </summary>
            private static bool s_timeserverRemoved = false;
			public static bool TimeserverRemoved
				{
					get { return s_timeserverRemoved; }
					set { s_timeserverRemoved = value; }
				}

			/// <summary>
			/// This delivers last the list of things that were removed
			/// </summary>
			private static ArrayList m_removedDAs = new ArrayList();
			public static ArrayList RemovedDAs
				{
					get { return m_removedDAs; }
				}
			#endregion

			#region public static methods
			/// <summary>
			/// A constant for private states.
			/// </summary>

				public enum PrivateState
				{
					        /// <summary>
					        /// This Private is completely invalid.
					        /// </summary>
					        PrivateInvalid,
							/// <summary>
							/// This Private's DA is invalid.
							/// </summary>
							PrivateInvalidDA,
							/// <summary>
							/// This Private's DO is invalid.
							/// </summary>
							PrivateInvalidDO,
							/// <summary>
							/// This Private's IntAddr is invalid
							/// </summary>
							PrivateWithoutIntAdr,
							
							/// <summary>
							/// This Private's IntAddr is invalid, but there is one.
							/// </summary>
							PrivateInvalidIntAdr,

							/// <summary>
							/// This Private is valid, no problems whatsoever with it.
							/// </summary>
							PrivateComplete
				}

			/// <summary>
			/// A constant for ExtRef states.
			/// </summary>
			public enum ExtRefState
				{
					/// <summary>
					/// This ExtRef is completely invalid.
					/// </summary>
					ExtRefInvalid,
					/// <summary>
					/// This ExtRef has no DO.
					/// </summary>
					ExtRefWithoutDO,
					/// <summary>
					/// This ExtRef's DO is invalid.
					/// </summary>
					ExtRefInvalidDO,
					/// <summary>
					/// This ExtRef has no DA.
					/// </summary>
					ExtRefWithoutDA,
					/// <summary>
					/// This ExtRef's DA is invalid.
					/// </summary>
					ExtRefInvalidDA,
					/// <summary>
					/// This ExtRef's IntAddr is invalid
					/// </summary>
					ExtRefWithoutIntAddr,
					/// <summary>
					/// This ExtRef's IntAddr is invalid, but there is one.
					/// </summary>
					
					ExtRefInvalidIntAddr,
					/// <summary>
					/// This ExtRef is valid, no problems whatsoever with it.
					/// </summary>
					ExtRefComplete
				}

			/// <summary>
			/// A constant for FCDA states.
			/// </summary>
			public enum FCDAState
				{
					/// <summary>
					/// This FCDA is completely invalid.
					/// </summary>
					FCDAInvalid,
					/// <summary>
					/// This FCDA has no DO.
					/// </summary>
					FCDAWithoutDO,
					/// <summary>
					/// This FCDA's DO is invalid.
					/// </summary>
					FCDAInvalidDO,
					/// <summary>
					/// This FCDA has no DA.
					/// </summary>
					FCDAWithoutDA,
					/// <summary>
					/// This FCDA's DA is invalid.
					/// </summary>
					FCDAInvalidDA,
					/// <summary>
					/// This FCDA is valid, no problems whatsoever with it.
					/// </summary>
					FCDAComplete
				}

			/// <summary>
			/// Checks the validity of a Private object.
			/// </summary>
			/// <param name="realPrivate">The Private to be checked.</param>
			/// <returns>The Don't Care/Invalid/Valid State of the Private.</returns>
			public static MergeTools.PrivateState IsPrivateValid(SclPrivate realPrivate)
				{
					// A null Private is reported as invalid, not thrown, so callers can treat it
					// like any other bad entry.
					if (realPrivate == null)
						{
							return PrivateState.PrivateInvalid;
						}
					string[] theBreakDown = PrivateTools.Parse(realPrivate,2);

					// Parse splits the Private into at least two parts. A filled first part with
					// an empty second part means there is no internal address to resolve.
					if (theBreakDown[0] != String.Empty && theBreakDown[1] == String.Empty)
						{
							return PrivateState.PrivateWithoutIntAdr;
						}
					AllocObject container = SclObjectFinder.GetContainerReferencedByIntAdr(realPrivate, false);
					// container == null means that at least the DO is invalid.
					if (container == null || container.LNBase == null || container.DO == null || container.DA == null)
						{
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid Private entry: DO does not exist" + realPrivate.ToString()));
							// Only the case where the DO resolves but the DA does not is reported
							// as an invalid DA and blacklists that DO. A missing container, LN or
							// DO falls through to PrivateInvalidDO and adds nothing to the
							// blacklist.
							if (container != null && container.DO != null && container.DA == null)
								{
									//Atleast the DO is there, but this object "GetContainerReferencedByIntAdr doesnt play very nice.
									//Create a case for readonly- the destination "our" side is not existent and therefore the DO blacklist
									// shows no match, but we must map the blacklist into the allocation dialog.
									m_DoBlackList.Add(new DOEntry(container.LNBase, container.DO.name));
									Trace.WriteLineIf(
									s_TraceSwitch.TraceInfo,
									("Found an invalid Private entry: DA does not exist" + realPrivate.ToString()));
									return PrivateState.PrivateInvalidDA;
								}
							return PrivateState.PrivateInvalidDO;
						}

					return PrivateState.PrivateComplete;
				}

			/// <summary>
			/// Checks the validity of an ExtRef object.
			/// </summary>
			/// <param name="realExtRef">The ExtRef to be checked.</param>
			/// <returns>The Don't Care/Invalid/Valid State of the ExtRef.</returns>
			public static MergeTools.ExtRefState IsExtRefValid(SclExtRef realExtRef)
				{
					if (realExtRef == null)
						{
							return ExtRefState.ExtRefInvalid;
						}
					// Check IntAddr
					if (realExtRef.intAddr != String.Empty &&
						realExtRef.intAddr != null &&
						SclObjectFinder.IsSentViaGOOSE(realExtRef))
						{
							SclIED parentIed = IEDTools.GetParentIed(realExtRef);
							if (IEDTools.IsSip4Device(parentIed))
								{
									AllocObject container = SclObjectFinder.GetContainerReferencedByIntAdr(realExtRef, false);
									// container == null means that at least the DO is invalid.
									if (container == null || container.LNBase == null || container.DO == null || container.DA == null)
									{
										Trace.WriteLineIf(
										s_TraceSwitch.TraceInfo,
										("Found an invalid ExtRef entry: IntAddr was invalid " + realExtRef.ToString()));
										if (container != null && container.DO != null && container.DA == null)
											m_DoBlackList.Add(new DOEntry(container.LNBase, container.DO.name));
										return ExtRefState.ExtRefInvalidIntAddr;
									}
									else
									{
										// Even when the internal address resolves completely, a DO
										// already blacklisted by an earlier check makes this
										// ExtRef invalid. So the result depends on the order in
										// which objects are checked after the last
										// ClearInvalidDoCache.
										if (m_DoBlackList.Contains(new DOEntry(container.LNBase, container.DO.name)))
											return ExtRefState.ExtRefInvalidIntAddr;
									}
								}
						}
					// Check LN Base
					if (realExtRef.RefLNBase == null)
						{
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid ExtRef entry: RefLnBase was invalid" + realExtRef.ToString()));
							return ExtRefState.ExtRefInvalid;
						}

					// Check RefLNodeType
					if (realExtRef.RefLNBase.RefLNodeType == null)
						{
							// With no LNodeType, the entry is added with only the LN base. It can
							// only match other entries built the same way, not entries for a
							// specific DO name.
							m_DoBlackList.Add(new DOEntry(realExtRef.RefLNBase));
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid ExtRef entry: referenced RefLNodeType was invalid" + realExtRef.ToString()));
							return ExtRefState.ExtRefInvalid;
						}

					if (realExtRef.doName == string.Empty || realExtRef.doName == null)
						{
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found ExtRef entry: ExtRef has no DOName" + realExtRef.ToString()));
							return ExtRefState.ExtRefWithoutDO;
						}
						
					// Check DO
					SclDO dO = SclObjectFinder.GetDoByFullName(realExtRef.RefLNBase.RefLNodeType, realExtRef.doName);
					if (dO == null)
						{
                            m_DoBlackList.Add(new DOEntry(realExtRef.RefLNBase, realExtRef.doName));
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid ExtRef entry: referenced DO was invalid" + realExtRef.ToString()));
							return ExtRefState.ExtRefInvalidDO;
						}
					// The DO exists here, yet it can still be on the blacklist because another
					// Private, ExtRef or FCDA referenced it and failed. Such an entry is then
					// reported as an invalid DO instead of complete.
					if (m_DoBlackList.Contains(new DOEntry(realExtRef.RefLNBase, realExtRef.doName)) ) 
						return ExtRefState.ExtRefInvalidDO;


					// Check daName
					if (realExtRef.daName == string.Empty || realExtRef.daName == null)
						return ExtRefState.ExtRefWithoutDA;

					// Check DA
					if (!SclObjectFinder.DaExists(dO, realExtRef.doName, realExtRef.daName))
						{
                        	// A missing DA blacklists the whole DO. Later references to any DA of
                        	// the same DO will therefore be reported as ExtRefInvalidDO by the
                        	// check above.
                        	m_DoBlackList.Add(new DOEntry(realExtRef.RefLNBase, realExtRef.doName));
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid ExtRef entry: referenced DA or DO was invalid" + realExtRef.ToString()));
							return ExtRefState.ExtRefInvalidDA;
						}

					return ExtRefState.ExtRefComplete;
				}


			/// <summary>
			/// Checks the validity of an FCDA object.
			/// </summary>
			/// <param name="realFCDA">The FCDA to be checked.</param>
			/// <returns>The Don't Care/Invalid/Valid State of the FCDA.</returns>
			public static MergeTools.FCDAState IsFCDAValid(SclFCDA realFCDA)
				{
					if (realFCDA == null)
						{
							return FCDAState.FCDAInvalid;
						}
						
					// Check LN Base
					if (realFCDA.RefLNBase == null)
						{
						Trace.WriteLineIf(
						  s_TraceSwitch.TraceInfo,
						  ("Invalid FCDA detected:" + realFCDA.ToString()), "IsFCDAValid");
						return FCDAState.FCDAInvalid;
						}
					// Check RefLNodeType
					if (realFCDA.RefLNBase.RefLNodeType == null)
						{
							m_DoBlackList.Add(new DOEntry(realFCDA.RefLNBase));
							Trace.WriteLineIf(
							  s_TraceSwitch.TraceInfo,
							  ("Found an invalid ExtRef entry: referenced RefLNodeType was invalid" + realFCDA.ToString()));
							return FCDAState.FCDAInvalid;
						}

                    // Check DO
					SclDO dO = SclObjectFinder.GetDoByFullName(realFCDA.RefLNBase.RefLNodeType, realFCDA.doName);
					if (dO == null)
					{
						m_DoBlackList.Add(new DOEntry(realFCDA.RefLNBase, realFCDA.doName));
						Trace.WriteLineIf(s_TraceSwitch.TraceInfo,
							("Invalid FCDA detected DO Name is not valid:" + realFCDA.ToString()), "IsFCDAValid");
						return FCDAState.FCDAInvalidDO;
                    }
					// Same order dependence as for ExtRefs: a DO blacklisted by an earlier object
					// makes this FCDA invalid even though the DO resolves.
					if (m_DoBlackList.Contains(new DOEntry(realFCDA.RefLNBase, realFCDA.doName)) ) 
						return FCDAState.FCDAInvalidDO;
                    

					// Check daName
					if (realFCDA.daName == string.Empty)
						return FCDAState.FCDAWithoutDA;

					// Check DA
					if (!SclObjectFinder.DaExists(dO, realFCDA.doName, realFCDA.daName))
						{
						// The DO's own name is used here rather than realFCDA.doName. It only
						// matches a lookup keyed by doName when both spell the DO identically.
						m_DoBlackList.Add(new DOEntry(realFCDA.RefLNBase, dO.name));
						Trace.WriteLineIf(
						  s_TraceSwitch.TraceInfo,
						  ("Invalid FCDA detected DA Name is not valid:" + realFCDA.ToString()), "IsFCDAValid");
						return FCDAState.FCDAInvalidDA;
						}

					return FCDAState.FCDAComplete;
				}


			#endregion

			#region blacklist manager

			/// <summary>
			/// This method clears the internal list of invalid DA-entries (those that should not be exchanged).
			/// </summary>
			public static void ClearInvalidDoCache()
				{
					// The blacklist is static and only grows while checking. It must be cleared
					// before a new merge, or entries from an earlier run decide the results of
					// this one.
					m_DoBlackList.Clear();
				}

			/// <summary>
			/// This method finds out whether the Do referenced by a given FCDA is on the "blacklist", i.e. if it as been
			/// detected to be invalid in an earlier phase.
			/// </summary>
			/// <param name="realFCDA">The FCDA to be checked.</param>
			/// <returns>True, if the DO is on blacklist.</returns>
			public static bool IsReferencedDoOnBlackList(SclFCDA realFCDA)
				{
					return m_DoBlackList.Contains(new DOEntry(realFCDA.RefLNBase, realFCDA.doName));
				}

			/// <summary>
			/// This method finds out whether the Do referenced by a given extref is on the "blacklist", i.e. if it as been
			/// detected to be invalid in an earlier phase.
			/// </summary>
			/// <param name="realExtRef">The ExtRef to be checked.</param>
			/// <returns>True, if the DO is on blacklist.</returns>
			public static bool IsReferencedDoOnBlackList(SclExtRef realExtRef)
				{
					// Both the direct LN/DO reference and the DO found through the internal
					// address are checked. Either one being blacklisted counts.
					bool hasReferenceToBlacklistedDo = m_DoBlackList.Contains(new DOEntry(realExtRef.RefLNBase, realExtRef.doName));
					
						//Check Intelligent name resolution
					AllocObject intelliNamedDo = SclObjectFinder.GetContainerReferencedByIntAdr(realExtRef, false);
						//container == null means that at least the DO is invalid.
						//container.do not existing is still acceptable .. if it means, that the ExtRef references the LN
						// (would be a DA instead of that DO)
					if ( intelliNamedDo == null || intelliNamedDo.DO == null)
						return hasReferenceToBlacklistedDo;
					
					hasReferenceToBlacklistedDo |= m_DoBlackList.Contains(new DOEntry(intelliNamedDo.LNBase, intelliNamedDo.DO.name));

					return hasReferenceToBlacklistedDo;
				}

			/// <summary>
			/// This method finds out whether the Do referenced by a given Private is on the "blacklist", i.e. if it as been
			/// detected to be invalid in an earlier phase.
			/// </summary>
			/// <param name="realPrivate">The Private to be checked.</param>
			/// <returns>True, if the DO is on blacklist.</returns>
			public static bool IsReferencedDoOnBlackList(SclPrivate realPrivate)
				{
					AllocObject container = SclObjectFinder.GetContainerReferencedByIntAdr(realPrivate, false);
					// A Private whose address does not resolve to a DO is never reported as
					// blacklisted.
					if (container == null || container.DO == null)
						return false;
					return m_DoBlackList.Contains(new DOEntry(container.LNBase, container.DO.name));
				}
			#endregion

			#region remove/disable logic

			/// <summary>
			/// This method converts a SclFCDA that is set to be removed into an AllocDAEntry.
			/// </summary>
			/// <param name="virtFCDA"></param>
			public static void AddRemovedFcdaToDATable(SclFCDA virtFCDA)
				{
					if (virtFCDA == null) return;
					StringCollection siprotectTV = VirtualScd.Instance.GetVirtSiprotecText(virtFCDA);
					string tv = String.Empty;
					// Exactly one text is accepted. With none or several, the entry keeps an empty
					// text and only a warning is traced.
					if (siprotectTV.Count == 1)
						{
							tv = siprotectTV[0];
						}
					else
						{
							Trace.WriteLineIf(s_TraceSwitch.TraceWarning, "Kein oder mehr als ein SiprotecText für ein Objekt gefunden", "AddRemovedFcdaToDATable");
						}

					ArrayList applications = VirtualScd.Instance.GetVirtApplicationInfos(virtFCDA);
					// One entry is made per application info. Entries equal by ContainsEntryForDO
					// are kept only once, so the list holds one entry per DO and application, not
					// per DA.
					foreach (ApplicationInfo appInfo in applications)
						{
							// Source entries (IsSource true) carry no IED name, internal address
							// or range.
							AllocDAEntry entry = new AllocDAEntry(virtFCDA.RefLNBase, 
								virtFCDA.doName, virtFCDA.daName,
								String.Empty, String.Empty,
								appInfo.ApplicationName, appInfo.ApplicationType,
								appInfo.ApplicationSubnet,
								tv, true, null );
							if (!ContainsEntryForDO(entry))
								m_removedDAs.Add( entry );
						}
				}

			/// <summary>
			/// This method converts a SclExtRef that is set to be removed into an AllocDAEntry.
			/// </summary>
			/// <param name="virtExtRef"></param>
			public static void AddRemovedExtRefToDATable(SclExtRef virtExtRef)
				{
					if (virtExtRef == null) return;
					StringCollection siprotectTV = VirtualScd.Instance.GetVirtSiprotecText(virtExtRef);
					string tv = String.Empty;
					if (siprotectTV.Count == 1)
						{
							tv = siprotectTV[0];
						}
					else
						{
							Trace.WriteLineIf(s_TraceSwitch.TraceWarning, "Kein oder mehr als ein SiprotecText für ein Objekt gefunden", "AddRemovedFcdaToDATable");
						}

					ArrayList applications = VirtualScd.Instance.GetVirtApplicationInfos(virtExtRef);
					string iedName = String.Empty;
					SclIED iedparent = virtExtRef.Parent as SclIED;
					if (iedparent != null)
						iedName = iedparent.name;
					// Null unless the ExtRef's parent is an LN. The iedName above is only filled
					// when the parent is an IED directly, so at most one of the two is set.
					SclLNBase container = virtExtRef.Parent as SclLNBase;

					foreach (ApplicationInfo appInfo in applications)
						{
							AllocDAEntry entry = new AllocDAEntry(virtExtRef.RefLNBase,
								virtExtRef.doName, virtExtRef.daName,
								iedName, virtExtRef.intAddr,
								appInfo.ApplicationName, appInfo.ApplicationType,
								appInfo.ApplicationSubnet,
								tv, false, container);	//Range = container since extref is an orphan
							if (!ContainsEntryForDO(entry))
								m_removedDAs.Add( entry );
						}
				}

			/// <summary>
			/// This method converts a SclPrivate that is set to be removed into an AllocDAEntry.
			/// </summary>
			/// <param name="virtPrivate"></param>
			public static void AddRemovedPrivateToDATable(SclPrivate virtPrivate)
				{
					if (virtPrivate == null) return;
					// The second part of the parsed Private is used as the internal address. No DO
					// or DA name is stored, so duplicate detection works on LN level only.
					string[] parsed = PrivateTools.Parse(virtPrivate, 2);
					StringCollection siprotectTV = VirtualScd.Instance.GetVirtSiprotecText(virtPrivate);
					string tv = String.Empty;
					if (siprotectTV.Count == 1)
						{
							tv = siprotectTV[0];
						}
					else
						{
							Trace.WriteLineIf(s_TraceSwitch.TraceWarning, "Kein oder mehr als ein SiprotecText für ein Objekt gefunden", "AddRemovedFcdaToDATable");
						}

					ArrayList applications = VirtualScd.Instance.GetVirtApplicationInfos(virtPrivate);
					string iedName = String.Empty;
					SclIED iedparent = virtPrivate.Parent as SclIED;
					if (iedparent != null)
						iedName = iedparent.name;

					foreach (ApplicationInfo appInfo in applications)
						{
							AllocDAEntry entry = new AllocDAEntry( 
								virtPrivate.Parent as SclLNBase,
								String.Empty, String.Empty,
								iedName, parsed[1],
								appInfo.ApplicationName, appInfo.ApplicationType,
								appInfo.ApplicationSubnet,
								tv, false, virtPrivate.Parent as SclLNBase);
							if (!ContainsEntryForDO(entry))
								m_removedDAs.Add( entry );
						}
				}

			/// <summary>
			/// This method checks whether the list of removed entries already holds an entry for the same DO.
			/// </summary>
			/// <param name="newEntry"></param>
			public static bool ContainsEntryForDO(AllocDAEntry newEntry)
			{
			  // Two entries match when application name, type, subnet and direction agree, plus
			  // the IED, access point, LD, LN and DO names for their side. The DA name is never
			  // compared.
			  foreach (AllocDAEntry eEntry in m_removedDAs)
			  {
				if (newEntry.ApplicationName != eEntry.ApplicationName)
				 continue;
				if (newEntry.ApplicationType != eEntry.ApplicationType)
				 continue;
				if (newEntry.Subnet != eEntry.Subnet)
				 continue;
				if (newEntry.IsSource != eEntry.IsSource)
				 continue;

				// Source entries compare the source-side names, destination entries compare the
				// destination-side names.
				if (newEntry.IsSource)
				  {
					if (newEntry.IedName != eEntry.IedName)
						continue;
					if (newEntry.ApName != eEntry.ApName)
						continue;
					if (newEntry.LdInst != eEntry.LdInst)
						continue;
					if (newEntry.LnName != eEntry.LnName)
						continue;
					if (newEntry.DoName != eEntry.DoName)
						continue;
					//got here? return true, matching entry found.
					return true;

				  }
				  else
				  {
					if (newEntry.DestinationIEDName != eEntry.DestinationIEDName)
						continue;
					if (newEntry.DestinationAPName != eEntry.DestinationAPName)
						continue;
					if (newEntry.DestinationLdInst != eEntry.DestinationLdInst)
						continue;
					if (newEntry.DestinationLnName != eEntry.DestinationLnName)
						continue;
					if (newEntry.DestinationDOName != eEntry.DestinationDOName)
						continue;
					//got here? return true, matching entry found.
					return true;
				  }

			  }
			  return false;
			}
			#endregion





		}

#endregion

}
