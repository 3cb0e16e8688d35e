using System;
using System.Collections;
using System.Collections.Specialized;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// This class provides methods to recalculate the allocation objects of a given application.
	/// </summary>
	public class AllocTools
	{
		#region constructor
		private AllocTools()
		{
		}
		#endregion

		#region methods
		/// <summary>
		/// Caches are switched on only for the rebuild and off afterwards; an exception in between
		/// would leave them on.
		/// </summary>
		public static Allocation[] GetAllocations(ApplicationBase application, SclDataSet[] dataSets)
		{
			// switch cache explicitly on:
			SclObjectFinder.EnableAllCaches = true;
			// Allocations from data sets come first, followed by those from the application's
			// private lConnections.
			ArrayList allocationList = new ArrayList();
			if (application != null)
			{
				allocationList.AddRange(RebuildAllocationsByDataSets(application, dataSets));
				allocationList.AddRange(RebuildAllocationsByLConnections(application.PrivateLConnections, application.IsReport));
			}
			// switch cache explicitly off:
			SclObjectFinder.EnableAllCaches = false;
			return (Allocation[])allocationList.ToArray(typeof(Allocation));
		}

		public static Allocation[] GetAllocations(ApplicationBase application)
		{
			// Uses the application's own data sets; a null application throws here, unlike the
			// two-argument overload.
			return GetAllocations(application, application.DataSets);
		}

		public static ArrayList GetNormAllocationsSubnetIndependent(ApplicationBase app)
		{
			ArrayList allocList = new ArrayList();
			if (app == null)
			{
				return allocList;
			}
			ArrayList lConnList;
			ArrayList dataSetAllocList;
			foreach (SclDataSet dataSet in app.DataSets)
			{
				lConnList = DataSetTools.GetSourceLConnections(dataSet, app.IsGOOSE);
				dataSetAllocList = RebuildAllocationsByLConnections(lConnList, app.IsReport);
				allocList.AddRange(dataSetAllocList);
			}
			return Extend(app, allocList, true);
		}


		/// <summary>
		/// This function builds allocation objects based on the data sets that are given over from the application.
		/// </summary>
		/// <param name="app">the application</param>
		/// <param name="dataSets">an array of data sets, e.g. an application's dataset array</param>
		/// <returns>a list of allocation objects built by input parameter <i>dataSets</i></returns>
		public static ArrayList RebuildAllocationsByDataSets(ApplicationBase app, SclDataSet[] dataSets)
		{
			ArrayList allocList = new ArrayList();
			if (app == null || dataSets == null)
			{
				return allocList;
			}
			ArrayList lConnList;
			ArrayList dataSetAllocList;
			foreach (SclDataSet dataSet in dataSets)
			{
				lConnList = DataSetTools.GetSourceLConnections(dataSet, app.IsGOOSE);
				dataSetAllocList = RebuildAllocationsByLConnections(lConnList, app.IsReport);
				allocList.AddRange(dataSetAllocList);
			}
			return Extend(app, allocList, false);
		}

		/// <summary>
		/// This function builds allocation objects based on the given FCDAs. Therefore it tries to resolve the
		/// FCDAs to allocation objects, to allocations or the FCGA (value id).
		/// This function tries to resolve DA groups and tries to normalize allocations.
		/// </summary>
		/// <param name="lConns">a list of FCDAs, e.g. a data set</param>
		/// <returns>a list of allocation objects built by input parameter <i>lConns</i></returns>
		public static ArrayList RebuildAllocationsByLConnections(ArrayList lConns, bool rebuildForReport)
		{
			ArrayList allocList = new ArrayList();
			if (lConns == null || lConns.Count == 0)
			{
				return allocList;
			}
			Hashtable lConnsGroupedByName = GroupLConnsByDo(lConns);
			foreach(ArrayList lConnsOfSameDo in lConnsGroupedByName.Values)
			{
				if (lConnsOfSameDo == null || lConnsOfSameDo.Count == 0)
				{
					continue;
				}
				// Fetch the CDC of the DO to check if this DO belongs to a DA group
				SclValueIdNet cdcVal = (SclValueIdNet) 0;
				SclFCDA fcda = ((LConnection)lConnsOfSameDo[0]).FCDA;
				if (fcda != null)
				{
					// For reports, FCDAs without a DA name keep CDC 0 and therefore go through
					// ParseDOs instead of DA group parsing.
					if (!rebuildForReport || fcda.daName != string.Empty )
						cdcVal = SclObjectFinder.GetCDC(fcda);
				}
				if (SclLinkInfos.HasDAGroups(cdcVal))
				{
					ParseDaGroups(lConnsOfSameDo, cdcVal, ref allocList, true);
				}
				else
				{
					ParseDOs(lConnsOfSameDo, ref allocList);
				}
			}

			return allocList;
		}

		/// <summary>
		/// FCDAs can also be placed multiple times into a dataset, e.g.
		/// (N3$TransferSet)=(/Q0CSWI.q0state.stVal){Q0/CSWI.q0state.stVal.q},
		/// (N3$TransferSet)=(/Q0CSWI.q0state.stVal){Q0/CSWI.q0state.stVal.t},
		/// (N3$TransferSet)=(/Q0CSWI.q0state.stVal){Q0/CSWI.q0state.stVal.stVal}
		/// i.e. a same FCDA can be placed only with different DA groups. To resolve this case we first group some things.
		/// 
		/// This function groups FCDAs by their DO.
		/// </summary>
		/// <param name="lConns">list of FCDAs to be grouped by their owning DO</param>
		/// <returns>FCDAs grouped by their DO</returns>
		private static Hashtable GroupLConnsByDo(ArrayList lConns)
		{
			Hashtable fcdasGroupedByDo = new Hashtable();
			if (lConns == null || lConns.Count == 0)
			{
				return fcdasGroupedByDo;
			}
			string doKey;
			foreach (LConnection lConn in lConns)
			{
				if (lConn == null)
				{
					continue;
				}
				doKey = lConn.GetDoKey();
				if (!fcdasGroupedByDo.Contains(doKey))
				{
					fcdasGroupedByDo.Add(doKey, new ArrayList());
				}
				((ArrayList)fcdasGroupedByDo[doKey]).Add(lConn);
			}
			return fcdasGroupedByDo;
		}

		/// <summary>
		/// A DA group may be composed by
		///    DaGroup                             LIs LCB/Other
		///    =======                             =================
		///    (N3$q0dot$cf)=(q0csxcbr1.orCat)     +   +
		///    (N3$q0dot$cf)=(q0csxcbr1.ctlModel)          +  
		///    (N3$q0dot$cf)=(q0swogi4.pos)        +
		/// which can result either into an allocation like above or into a LIs-, an LCB-
		/// and an Other-Allocation.
		/// In general: DA groups can be built by pure DA groups but also by DO names like
		///    (N3$ProtChg$cf4)=(Q0NumberProtFltRec)
		/// As CDC Q0NumberProtFltRec is a DA group instance, e.g.
		///    "int":val="int"."(N3$ProtChg$cf4)=",
		/// </summary>
		/// <param name="lConnList">list of LConnections with one and the same DO</param>
		/// <param name="allocs">the alloc list to be filled</param>
		/// <param name="onlyAllowCompleteDAGroups">if true only allocations will be built that were complete (i.e. all FCDAs are given in the lConnList; false allows incomplete ones)</param>
		private static void ParseDaGroups(ArrayList lConnList, SclValueIdNet cdcVal, ref ArrayList allocs, bool onlyAllowCompleteDAGroups)
		{
			if (lConnList == null || allocs == null)
			{
				return;
			}
			ArrayList daGroups = new ArrayList(SclLinkInfos.GetDAGroups(cdcVal));
			ListDictionary lConnsOfSameDaGroup;
			Allocation alloc;
			foreach (SclValueIdNet daGroupVal in daGroups)
			{
				lConnsOfSameDaGroup = SortLConnsForDaGroup(daGroupVal, lConnList);
				alloc = ComposeAllocationIfDaGroupComplete(daGroupVal, ref lConnsOfSameDaGroup, ref lConnList, onlyAllowCompleteDAGroups);
                if (alloc != null)
                {
                    allocs.Add(alloc);
                }
			}
		} // end ParseDaGroups()

		/// <summary>
		/// First of all sort the lConnList by their DA group. This is quite easy if they have been
		/// allocated by DA groups, but in EN 50464 also lConnLists with no DA Group allocation
		/// do exist. These one should be served by SclLinkInfo.GetDALinks. If the later fails
		/// a '*' group in GetDAGroups is needed, a bug in the described Scl-Toolkit.
		/// </summary>
		/// <param name="daGroupVal">a DA group</param>
		/// <param name="lConnList">a list of lConnections</param>
		/// <returns>lConns of same DA group. If given parameters are null null will be returned</returns>
		private static ListDictionary SortLConnsForDaGroup(SclValueIdNet daGroupVal, ArrayList lConnList)
		{
			ListDictionary lConnsOfSameDaGroup = new ListDictionary();
			if (lConnList == null || lConnList.Count == 0)
			{
				return lConnsOfSameDaGroup;
			}
			// The first lConnection decides the path: if it has a virtual DA group, all are
			// matched by group name, otherwise by DA link suffix.
			if (((LConnection)lConnList[0]).VirtDAGroup != string.Empty)
			{
				foreach (LConnection lConn in lConnList)
				{
					if (lConn.VirtDAGroup == SclLinkInfos.GetValue(daGroupVal))
					{
						if (!lConnsOfSameDaGroup.Contains(daGroupVal))
						{
							lConnsOfSameDaGroup.Add(daGroupVal, new ArrayList());
						}
						((ArrayList)lConnsOfSameDaGroup[daGroupVal]).Add(lConn);
					}
				}
			}
			else
			{
				// as it seems not yet to be allocated to any virtual DA-Group, fetch the da groups course of the cdc:
				ArrayList daLinksOfGroup = new ArrayList(SclLinkInfos.GetDALinks(daGroupVal));
				foreach (SclDALinkNet daLink in daLinksOfGroup)
				{
					// find the lConn that fits the DA Link

					string daName = "." + SclLinkInfos.GetValue(daLink.SourceDA);
					foreach (LConnection lConn in lConnList)
					{
						string sourceDaName = AllocObject.GetFullDoDaName(lConn.FCDA);
						if (sourceDaName.EndsWith(daName))
						{
							SclValueIdNet daValue = daGroupVal;
							if (!lConnsOfSameDaGroup.Contains(daValue))
							{
								lConnsOfSameDaGroup.Add(daValue, new ArrayList());
							}
							((ArrayList)lConnsOfSameDaGroup[daValue]).Add(lConn);
							// Only the first lConnection ending with the DA name is taken for each
							// DA link.
							break;
						}
					}
				}
			}
			return lConnsOfSameDaGroup;
		} // end SortLConnsForDaGroup()

		/// <summary>
		/// This function performs three steps:
		/// 1. checks whether one of the lConnLists in the list is complete and
		///    composes an allocation of it
		/// 2. if specified completeness isn't required, use the first found list to compose an allocation.
		///    jump out of further processing then.
		/// 3. else remove the found lConnLists and add them to the output list
		/// </summary>
		private static Allocation ComposeAllocationIfDaGroupComplete(SclValueIdNet daGroupVal, ref ListDictionary lConnDic, ref ArrayList lConnList, bool onlyAllowCompleteDAGroups)
		{
			ArrayList lConnsOfDaGroup;
			bool isComplete;
			// The loop returns or breaks on its first usable key, so at most one allocation is
			// built per call; the dictionary is never enumerated after an entry is removed.
			foreach (SclValueIdNet val in lConnDic.Keys)
			{
				lConnsOfDaGroup = lConnDic[val] as ArrayList;
				if (lConnsOfDaGroup == null)
				{
					continue;
				}

				// Complete means one lConnection per DA link of the group; a group with three DA
				// links needs exactly three lConnections here.
				isComplete = (lConnsOfDaGroup.Count == SclLinkInfos.GetDALinks(daGroupVal).Length);
				if (lConnsOfDaGroup.Count > 0)
				{
					isComplete |= ((LConnection)lConnsOfDaGroup[0]).VirtDAGroup != string.Empty;
				}
				if (isComplete)
				{
					Allocation alloc = new Allocation((ArrayList)lConnDic[val], SclLinkInfos.GetValue(daGroupVal), true);
					// Groups linked to a virtual DA group are taken as complete whatever their
					// size, since membership was already fixed by the group name rather than
					// matched by DA links.
					lConnDic.Remove(val);
					return alloc;
				}
				if (onlyAllowCompleteDAGroups)
				{
					// With completeness required, an incomplete group's lConnections are returned
					// to the caller's list instead of being turned into an allocation.
					lConnList.AddRange((ArrayList)lConnDic[val]);
					lConnDic.Remove(val);
					break;
				}
				// compose an alloc object for this lConnection list:
				Allocation compAlloc = new Allocation((ArrayList)lConnDic[val], SclLinkInfos.GetValue(daGroupVal), false);
				lConnDic.Remove(val);
				return compAlloc;
			}
			return null;
		} // end ComposeAllocationIfDaGroupComplete()

		/// <summary>
		/// Parse complete DAs or DOs. All DAs and Das of DAs, that are no DA groups are parsed into
		/// single allocation objects.
		/// </summary>
		/// <param name="lConnList">a list of log connections having no DA groups and with same DO</param>
		/// <param name="allocList">the alloc list to be filled</param>
		private static void ParseDOs(ArrayList lConnList, ref ArrayList allocList)
		{
			if (lConnList == null || lConnList.Count == 0 || allocList == null)
			{
				return;
			}
			LConnection lConn = lConnList[0] as LConnection;
			if (lConn == null)
			{
				return;
			}
			// If the lConnection does have a DO type then it must be fine to
			// compose an allocation of the rest.
			SclValueIdNet cdcVal = SclObjectFinder.GetCDC(lConn.FCDA);
			// With a known CDC or destination DO name the whole DO becomes one allocation;
			// otherwise each lConnection becomes its own allocation.
			if (cdcVal != 0)
			{
				allocList.Add(new Allocation(lConnList, true));
			}
			else if (lConn.DestinationDONameIFAvail != null)
			{
				allocList.Add(new Allocation(lConnList, true));
			}
			else
			{
				ArrayList singleLConnUponList = new ArrayList();
				foreach (LConnection aLConn in lConnList)
				{
					// Clear is safe only if Allocation copies the list it is given, because the
					// same list instance is reused for every lConnection.
					singleLConnUponList.Clear();
					singleLConnUponList.Add(aLConn);
					allocList.Add(new Allocation(singleLConnUponList, true));
				}
			}
		} // end ParseDOs()

		private static ArrayList Extend(ApplicationBase app, ArrayList sourceAllocList, bool global)
		{
			if (sourceAllocList == null)
			{
				return null;
			}
			if (app == null)
			{
				return sourceAllocList;
			}
			ArrayList extendedAllocList = new ArrayList();
			string appName = app.Name;
			// A null subnetwork name makes the ExtRef lookup span all subnetworks; the global flag
			// is only set by GetNormAllocationsSubnetIndependent.
			string subnetworkName = global ? null : app.SubnetworkName;
			foreach (Allocation alloc in sourceAllocList)
			{
				// allocDestHash is always empty at the very first, so either fill it or get Extended source alloc object and continue
				ListDictionary allocDestListDic = new ListDictionary();
				foreach (LConnection lConn in alloc.LConnections)
				{
					if (lConn.FCDA == null)
					{
						continue;
					}
					if (lConn.VirtDAGroup == string.Empty)
					{
						// No virtual DA group has been specified, so directly fetch the destinations:
						ArrayList allExtRefs = new ArrayList();
						allExtRefs.AddRange(SclObjectFinder.GetSubscribedExtRefs(lConn.FCDA, appName, subnetworkName, false, string.Empty));
						// A ListDictionary keyed by FCDAKey reference is used because FCDAKey does
						// not override equality, so entries with equal content never collide on
						// Add.
						allocDestListDic.Add(new FCDAKey(lConn.FCDA, string.Empty), allExtRefs);
						continue;
					}
					SclValueIdNet daGroup = SclLinkInfos.GetValueId(lConn.VirtDAGroup);
					ArrayList daLinks = new ArrayList(SclLinkInfos.GetDALinks(daGroup));
					foreach (SclDALinkNet daLink in daLinks)
					{
						string fromDAName = SclLinkInfos.GetValue(daLink.SourceDA);
						ArrayList subscribedExtRefs = new ArrayList();
						subscribedExtRefs.AddRange(SclObjectFinder.GetSubscribedExtRefs(lConn.FCDA, appName, subnetworkName, false, fromDAName));
						allocDestListDic.Add(new FCDAKey(lConn.FCDA, fromDAName), subscribedExtRefs);
					}
				}
				// The FCDA with the fewest subscribers is taken as primary, so the other FCDAs'
				// ExtRefs are matched against the smallest set of destinations.
				DictionaryEntry primaryDicEntry = ExtractPrimaryDicEntry(allocDestListDic);
				ArrayList primaryExtRefs = primaryDicEntry.Value as ArrayList;
				if (primaryExtRefs == null)
				{
					continue;
				}
				// The primary entry is removed so it is not matched against itself in
				// ExtendWithDestinations.
				allocDestListDic.Remove(primaryDicEntry.Key);
				// FCDA may not be subscribed at all, just continue in this case (because this is legal):
				if (primaryExtRefs.Count == 0)
				{
					// Unsubscribed sources are kept unchanged rather than dropped, so they still
					// appear in the result.
					extendedAllocList.Add(alloc);
					continue;
				}
				// if there is more than one alloc at a certain level, we have to create multiple extended alloc objects:
				Hashtable primaryExtRefsGroupedByDestDO = GroupExtRefsByDestDO(primaryExtRefs);
				foreach (ArrayList primaryExtRefList in primaryExtRefsGroupedByDestDO.Values)
				{
					Allocation extendedSource = ExtendWithDestinations(alloc, primaryExtRefList, primaryDicEntry, allocDestListDic);
					extendedAllocList.Add(extendedSource);
				}
			}
			return extendedAllocList;
		} // end Extend()

		/// <summary>
		/// This function groups extRefList by their destination DO. Since no real DO-based algorithm can be used,
		/// because of inexistent intAddr for example, this function tries to fetch destintion hierarchy objects
		/// regardless whether they do contain an intAddr value.
		/// Therefore it will return a hash table where the DO name is the key and the extRefList will be the value.
		/// The first entry of the returned hash table will be used for further matching process, whereas the others
		/// will be used later on use.
		/// </summary>
		/// <param name="extRefList">an extRefList to be grouped by their destination DOs</param>
		/// <returns>a hash table</returns>
		private static Hashtable GroupExtRefsByDestDO(ArrayList extRefList)
		{
			Hashtable extRefDestDos = new Hashtable();
			string doName;
			foreach (SclExtRef extRef in extRefList)
			{
				doName = LConnection.GetDestinationTextRef(extRef).DoPath();
				// ExtRefs without intAddr cannot be grouped reliably, so each gets its own fresh
				// key and becomes a separate allocation.
				if (extRef.intAddr == string.Empty)
				{
					// resolving was not succesful, because intAddr is empty, set a unique hashtable key
					doName = Guid.NewGuid().ToString();
					extRefDestDos.Add(doName, new ArrayList());
				}
				else if (!extRefDestDos.ContainsKey(doName))
				{
					extRefDestDos.Add(doName, new ArrayList());
				}
				((ArrayList)extRefDestDos[doName]).Add(extRef);
			}
			return extRefDestDos;
		} // end GroupExtRefsByDestDO()

		private static Allocation ExtendWithDestinations(Allocation sourceAlloc, ArrayList primaryExtRefs, DictionaryEntry primaryDicEntry, ListDictionary fcdaExtRefListDic)
		{
			if (sourceAlloc == null || primaryExtRefs == null || fcdaExtRefListDic == null || primaryExtRefs.Count == 0)
			{
				return null;
			}
			ArrayList extendedLConns = new ArrayList();
			// the primary FCDA is known:
			SclExtRef primaryExtRef = primaryExtRefs[0] as SclExtRef;
			SclFCDA primaryFCDA = ExtractFcdaFromKey(primaryDicEntry);
            string dAGroup = string.Empty;
            if (sourceAlloc.LConnections.Length > 0)
                dAGroup = sourceAlloc.LConnections[0].VirtDAGroup;
			extendedLConns.Add(new LConnection(primaryFCDA, primaryExtRef, dAGroup));
			// if FCDA is a virtual DA group the primary List cannot contain more than one element,
			// this SHALL be assured by syskon!
			if (primaryExtRefs.Count > 1 && primaryFCDA.daName == string.Empty)
			{
				// qualified FCDAs are matched:
				foreach (SclExtRef extRef in primaryExtRefs)
				{
					if (extRef != primaryExtRef)
						extendedLConns.Add(new LConnection(primaryFCDA, extRef, dAGroup));
				}
			}
			else
			{
				// non qualified FCDAs are matched:
				// Fetch the DO name of the current extRef, cf. comment at function GroupExtRefsByDestDO
				AllocObject primaryExtRefAllocObj = SclObjectFinder.GetDestinationAllocObject(primaryExtRef);
				foreach (DictionaryEntry dicEntry in fcdaExtRefListDic)
				{
					ArrayList extRefList = dicEntry.Value as ArrayList;
					if (extRefList == null)
					{
						continue;
					}
					SclExtRef matchingExtRef = null;
					foreach (SclExtRef extRef in extRefList)
					{
						AllocObject allocObj = SclObjectFinder.GetDestinationAllocObject(extRef);
						// Pairing needs both destination objects to resolve; if either is null,
						// that FCDA contributes no lConnection.
						if (primaryExtRefAllocObj != null && allocObj != null && primaryExtRefAllocObj.EqualsDO(allocObj))
						{
							//DA may not be named, so LConnectionGroup isn't the best choice:
							SclFCDA currentFCDA = ExtractFcdaFromKey(dicEntry);
							extendedLConns.Add(new LConnection(currentFCDA, extRef));
							matchingExtRef = extRef;
							break;
						}
					}
					// The matched ExtRef is removed so a later destination DO from the same source
					// cannot claim it again.
					if (matchingExtRef != null)
						// may not be the DO matches at the primary FCDA, thus remove this matching extRef:
						extRefList.Remove(matchingExtRef);
				}
			}
			return new Allocation(extendedLConns, sourceAlloc.DAGroupName, sourceAlloc.Complete);
		} // end ExtendWithDestinations()

		/// <summary>
		/// Carries the FCDA as id structs so it can be resolved again later; the DA group name is
		/// stored but not read.
		/// </summary>
		private class FCDAKey
		{
			string m_daGroupName = string.Empty;
			SclIdStructNet[] m_idStructArray = new SclIdStructNet[0];

			public SclIdStructNet[] IdStructArray
			{
				get
				{
					return m_idStructArray;
				}		
			}

			public FCDAKey(SclFCDA fcda, string daGroupName)
			{
				m_daGroupName = daGroupName;
				if (fcda == null)
					return;
				m_idStructArray = fcda.IdStructArray;
			}
		}

		/// <summary>
		/// This function extracts the FCDA from a hashtable entry
		/// </summary>
		/// <param name="fcdaDicEntry">a hastable entry containing the FCDA</param>
		/// <returns>the fcda</returns>
		private static SclFCDA ExtractFcdaFromKey(DictionaryEntry fcdaDicEntry)
		{
			FCDAKey key = fcdaDicEntry.Key as FCDAKey;
			if (key == null || key.IdStructArray == null)
			{
				return null;
			}
			return SclObjectFinder.ResolveIdStructArray(key.IdStructArray) as SclFCDA;
		} // end ExtractFcdaFromKey()

		/// <summary>
		/// This function searches the extRefList (e.g. belonging to a specific FCDA) in the
		/// allocDestListHash that has the fewest entries subscribed.
		/// </summary>
		/// <param name="allocDestHash">alloc dest list hash</param>
		/// <returns>alloc dest hash entry</returns>
		private static DictionaryEntry ExtractPrimaryDicEntry(ListDictionary allocDestHash)
		{
			// The default entry has key 0 and a null value; callers detect "nothing found" by the
			// null value, not by the key.
			DictionaryEntry extRefsToReturn = new DictionaryEntry(0, null);
			if (allocDestHash == null || allocDestHash.Count == 0)
			{
				return extRefsToReturn;
			}
			// Starting at Int32.MaxValue ensures the first list wins, and a list with zero entries
			// still beats every other list. On equal counts the earlier entry is kept.
			int smallestCount = System.Int32.MaxValue;
			ArrayList extRefList = null;
			// find the minimum count (the minimum count may be zero)
			foreach (DictionaryEntry entry in allocDestHash)
			{
				extRefList = entry.Value as ArrayList;
				if (extRefList != null && extRefList.Count < smallestCount)
				{
					smallestCount = extRefList.Count;
					extRefsToReturn = entry;
				}
			}
			// return the ArrayList containing the minimal count
			return extRefsToReturn;
		} // end ExtractPrimaryDicEntry()
		#endregion

		#region external functions
		/// <summary>
		/// This function does simply generate a list of unique cdc values for the given parameter.
		/// If an allocation does not have a cdc value no value will be added.
		/// </summary>
		/// <param name="allocations">the allocations whose cdc values should be collected</param>
		/// <param name="source">specifies whether to use source or destination allocation values</param>
		/// <returns>a list containing all CDC values of the given allocation's source</returns>
		public static ArrayList CreateSelectionCdcList(ArrayList allocations, bool source)
		{
			ArrayList selectionCdcList = new ArrayList();
			if (allocations == null)
			{
				return selectionCdcList;
			}
			SclValueIdNet cdcValue;
			foreach(Allocation alloc in allocations)
			{
				cdcValue = source ? alloc.SourceCdcVal : alloc.DestinationCdcVal;
				if (cdcValue != (SclValueIdNet) 0 && !selectionCdcList.Contains(cdcValue))
				{
					selectionCdcList.Add(cdcValue);
				}
			}	
			return selectionCdcList;
		} // end CreateSelectionCdcList()

		/// <summary>
		/// Function detects all ExtRefAppPrivates that do not belong to any LN ExtRef element and deletes them.
		/// Caution: As it is currently not able to find a matching however valid ExtRefAppPrivate the cache functionality of SclObjectFinder has to be disabled.
		/// Caution: The DOI SclScl object will also be deleted if the last Private of it will be deleted.
		/// Caution: This function is subnetwork independent!
		/// </summary>
		/// <returns>true if successful, false otherwise</returns>
		public static bool RemoveInvalidExtRefPrivates()
		{
			if (SclObjectFinder.ScdScl == null)
			{
				return false;
			}
			// operate IED-wise, due to SCLToolkit cannot remove objects by global indexes.
			Hashtable identString2ExtRef;
			foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
			{
				foreach (SclAccessPoint ap in ied.AccessPoints)
				{
					foreach (SclLNBase lnBase in SclObjectFinder.GetAllLNs(ap))
					{
						if (lnBase.Inputs == null)
						{
							continue;
						}
						identString2ExtRef = CreateIdentString2ExtRefHashtable(lnBase);
						// After referenced Privates are removed, whatever remains in the table is
						// deleted.
						RemoveReferencedPrivatesFromHashtable(lnBase, ref identString2ExtRef);
						// The result of deleting is ignored here, so RemoveInvalidExtRefPrivates
						// returns true even when a deletion fails.
						RemoveUnusedExtRefPrivates(identString2ExtRef);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// This function pickes out all Privates concerning an ExtRef-Application and places them into an hash
		/// table along with a builded ExtRef identification string that has been composed by the Private's
		/// content. If the Private's content does not contain identification data, the Private's instance
		/// index is used as its key.
		/// </summary>
		/// <param name="lnBase">an LN containing ExtRef Privates to be parsed</param>
		/// <returns>a hash table containing all ExtRef-Application Privates</returns>
		private static Hashtable CreateIdentString2ExtRefHashtable(SclLNBase lnBase)
		{
			Hashtable identString2ExtRef = new Hashtable();
			if (lnBase == null || lnBase.Inputs == null)
			{
				return identString2ExtRef;
			}
			string extRefIdentString;
			foreach (SclPrivate pi in lnBase.Inputs.Privates)
			{
				if (pi.type != "Siemens-ExtRef-Application")
				{
					continue;
				}
				// parse application size from the private string by getting the beginning of the "ExtRefApplication" tag
				// source of further information see syskon software requirements sheet V4.2 page 23
				extRefIdentString = PrivateTools.Parse(pi, 1)[0];
				// Privates without identification data are keyed by instance index, which an
				// ExtRef ident string is not expected to equal.
				if (extRefIdentString == string.Empty)
				{
					extRefIdentString = pi.InstanceIndex.ToString();
				}
				// Duplicate ident strings get a GUID suffix so that every Private stays in the
				// table; a suffixed key can never match an ExtRef, so such Privates are treated as
				// unreferenced.
				if (identString2ExtRef.ContainsKey(extRefIdentString))
				{
					// equivalent ident strings are made unique, so that none of them gets deleted:
					extRefIdentString += Guid.NewGuid().ToString();
				}
				if (!identString2ExtRef.ContainsKey(extRefIdentString))
				{
					identString2ExtRef.Add(extRefIdentString, pi);
				}
			}
			return identString2ExtRef;
		} // end CreateIdentString2ExtRefHashtable

		/// <summary>
		/// This function looks for a lnBase's ExtRefs and picks out a corresponding Privates from the given
		/// Private hash table and removes this Private from this table.
		/// This function SHALL lead to the result, that all remaining hash table entries can be considered as
		/// unused and thus can be deleted within this hash table context.
		/// </summary>
		/// <param name="lnBase">an LN containing ExtRef Privates to be parsed</param>
		/// <param name="identString2ExtRef">a hash table containing all Privates except the ones that cannot be identified</param>
		private static void RemoveReferencedPrivatesFromHashtable(SclLNBase lnBase, ref Hashtable identString2ExtRef)
		{
			if (lnBase == null || lnBase.Inputs == null || identString2ExtRef == null)
			{
				return;
			}
			string extRefIdentString;
			foreach (SclExtRef extRef in lnBase.Inputs.ExtRefs)
			{
				extRefIdentString = SclObjectFinder.GetExtRefIdentString(extRef);
				if (identString2ExtRef.ContainsKey(extRefIdentString))
				{
					identString2ExtRef.Remove(extRefIdentString);
				}
			}
		}

		/// <summary>
		/// This function removes privates named by identString2ExtRef from scd by calling
		/// SclScl::DeleteChild() method.
		/// </summary>
		/// <param name="identString2ExtRef">a hash table containing the Privates to be deleted</param>
		/// <returns>true if all Privates have been deleted, false otherwise</returns>
		private static bool RemoveUnusedExtRefPrivates(Hashtable identString2ExtRef)
		{
			if (identString2ExtRef == null)
			{
				return false;
			}
			bool success = true;
			foreach (SclPrivate pi in identString2ExtRef.Values)
			{
				if (pi.Parent.DeleteChild(pi) != SclErrorNet.SUCCESS)
				{
					success = false;
				}
			}
			return success;
		} // end RemoveUnusedExtRefPrivates			
		
		public static ArrayList FillSourceAllocObjectList(SclLNBase sourceLnBase, SclDO sourceDO, string DAGroupName)
		{
			if (sourceLnBase == null || sourceDO == null)
			{
				return null;
			}
			SclDALinkNet[] daLinks = GetSourceDALinks(sourceDO, DAGroupName);
			ArrayList allocObjList = new ArrayList();
			string sourceDAName;
			AllocObject allocObj;
			foreach (SclDALinkNet daLink in daLinks)
			{
				sourceDAName = SclLinkInfos.GetValue(daLink.SourceDA);
				allocObj = new AllocObject(sourceLnBase, sourceDO);
				if (SclObjectFinder.AllocObjectExists(sourceDO.RefDOType, sourceDAName, ref allocObj))
				{
					allocObjList.Add(allocObj);
				}
			}
			// Returns null unless every DA link of the group resolves to an existing allocation
			// object.
			return daLinks.Length == allocObjList.Count ? allocObjList : null;
		} // end FillSourceAllocObjectList()

		public static ArrayList FillSourceAllocObjectList(SclLNBase sourceLnBase, SclDO sourceDO)
		{
			if (sourceLnBase == null || sourceDO == null)
			{
				return null;
			}
			SclDALinkNet[] daLinks = GetSourceDALinks(sourceDO, string.Empty);
			ArrayList allocObjList = new ArrayList();
			// the allocation object cannot resolve DAs so use sourceDO as the TextRef
			// this must be Ok, because only SGInt or SIntSt do not have daLinks :)
			AllocObject allocObj = new AllocObject(sourceLnBase, sourceDO);
			allocObj.FcName = SclObjectFinder.GetSourceFcName(sourceDO);
			allocObjList.Add(allocObj);
			return allocObjList;
		} // end FillSourceAllocObjectList()

		public static SclDALinkNet[] GetSourceDALinks(SclDO sourceDO, string DAGroupName)
		{
			SclValueIdNet daValueId = (SclValueIdNet) 0;
			// An explicit DA group name takes precedence over the CDC of the DO.
			if (DAGroupName != string.Empty && DAGroupName != null)
			{
				daValueId = SclLinkInfos.GetValueId(DAGroupName);
			}
			else
			{
				daValueId = SclLinkInfos.GetValueId(SclObjectFinder.GetCDC(sourceDO));
			}
			return SclLinkInfos.GetDALinks(daValueId);
		} // end GetSourceDALinks()

		/// <summary>
		/// This function fills both lists by parsing the Allocations regarding to whether they could be deleted
		/// or not.
		/// If some allocations are found that cannot be deleted the function will return false.
		/// </summary>
		/// <param name="allocations">the allocations to be parsed</param>
		/// <param name="sourceNonDeletable">a list that will later hold all not deletable allocations</param>
		/// <param name="sourceDeletable">a list that will later hold all deletable/movable allocations</param>
		/// <returns>false if there are any not deletable allocation object sources, true otherwise.</returns>
		public static bool FillDeletableMovableLists(Allocation[] allocations, out ArrayList sourceNonDeletable, out ArrayList sourceDeletable)
		{
			sourceNonDeletable = new ArrayList();
			sourceDeletable = new ArrayList();
			if (allocations == null)
			{
				return true;
			}
			bool foundNotDeletable = false;
			foreach (Allocation alloc in allocations)
			{
				// Any non-deletable allocation makes the result false, but both lists are still
				// filled completely.
				if (alloc.SourceDeletable == false)
				{
					sourceNonDeletable.Add(alloc);
					foundNotDeletable = true;
					continue;
				}
				sourceDeletable.Add(alloc);
			}
			return !foundNotDeletable;
		} // end FillDeletableMovableLists()

		/// <summary>
		/// Lookup all virtual DA-groups, that will be deleted and exclude all FCDA-members/allocations of that virtual DA-group, 
		/// that will not be deleted. The function Loopup the connections of the given sources and the connections of the remaining lConnections, 
		/// which will not be deleted (QKDL elements will not be deleted from an application, except the last FCDA in the destination application)
		/// </summary>
		/// <param name="allocs2Delete">Allocations to be deleted</param>
		/// <param name="application">The application </param>
		/// <param name="allocationsInApp">All allocations of the application</param>
		/// <param name="deleteSource">Whether to delete the source of the FCDAs, e.g. QKDL elements</param>
		/// <param name="allocsWithDependencies">Out parameter, which contains the source names of the virtual DA-group allocations to be deleted</param>
		/// <param name="dependantAllocs">Other allocations, that will be deleted together with the source allocations</param>
		public static void FindVirtualDAGroupAllocations(Allocation[] allocs2Delete, ApplicationBase application, Allocation[] allocationsInApp, bool deleteSource, out ArrayList allocsWithDependencies, out ArrayList dependantAllocs)
		{
			allocsWithDependencies = new ArrayList();
			dependantAllocs = new ArrayList();

			// Nothing is collected unless sources are being deleted.
			if (allocs2Delete == null ||application == null || !deleteSource)
			{
				return;
			}
			ArrayList alloc2DeleteList = new ArrayList(allocs2Delete);
			ArrayList lConnectionsForInvestigation = new ArrayList();
			foreach (Allocation alloc in alloc2DeleteList)
			{
				if (alloc.VirtualDAGroup == string.Empty)
				{
					continue;
				}				
				if (!lConnectionsForInvestigation.Contains(alloc.SourceNameWithoutDAGroup))
				{
					lConnectionsForInvestigation.Add(alloc.SourceNameWithoutDAGroup);
				}
				if (!allocsWithDependencies.Contains(alloc.SourceName))
				{
					allocsWithDependencies.Add(alloc.SourceName);
				}
			}

			// Allocations from the same source DO and another virtual DA group that are not
			// themselves deleted are reported as dependants.
			foreach (Allocation alloc in allocationsInApp)
			{
				if (alloc.VirtualDAGroup == string.Empty)
				{
					continue;
				}
				if (allocsWithDependencies.Contains(alloc.SourceName))
				{
					continue;
				}
				if (!lConnectionsForInvestigation.Contains(alloc.SourceNameWithoutDAGroup))
				{
					continue;
				}
				if (!dependantAllocs.Contains(alloc))
					dependantAllocs.Add(alloc);
			}		
						 
		} //end FindVirtualDAGroup

		public static void DetectLastFCDAs(Allocation[] allocs, ApplicationBase application,Allocation[] allocsInApp, ArrayList dependantAllocs, bool deleteSources, bool deleteDestinations,  out bool lastAllocs, out ArrayList destAllocs)
		{
			lastAllocs = false;
			destAllocs = new ArrayList();
			// Siemens applications never report last allocations.
			if (application.IsSiemensApplication || !deleteSources)
			{
				return;
			}
			ArrayList destOnly = new ArrayList();
			foreach (Allocation alloc in allocsInApp)
			{
				if (alloc.HasDestinationOnly)
				{
					destOnly.Add(alloc);
				}
			}

			// Deletion removes the last FCDAs only when the deleted allocations are all the
			// application's allocations apart from destination-only ones; for example, 5
			// allocations in the app with 1 destination-only means 4 must be deleted.
			if (allocs.Length != allocsInApp.Length - destOnly.Count)
			{
				return;
			}

			lastAllocs = true;
			foreach (Allocation alloc in allocsInApp)
			{
				// When destinations are kept, allocations that still have a destination are
				// returned so the caller can deal with them.
				if (alloc.HasDestination && !deleteDestinations)
				{					
					destAllocs.Add(alloc);					
				}
			}			
		}
		#endregion
	}
}
