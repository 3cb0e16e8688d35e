using System;
using System.Collections;
using System.Globalization;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary>
    /// Static helpers only. The private constructor below keeps the class from being instantiated.
    /// </summary>
    public class DataSetTools
    {
        private DataSetTools()
        {
        }

        #region Query for DataSet.

        /// <summary>
        /// Returns a collection of LConnections from the given data set. The collection contains an LConnection
        /// for each subscribed GSEControle with ExtRef, including the dataset's FCDA which subscribes the ExtRef,
        /// and the GSE itself.
        /// </summary>
        /// <param name="dataSet">The data set whose FCDAs are checked for subscribed ExtRefs.</param>
        /// <param name="appName">The name of the subscribing application.</param>
        /// <param name="subnetName">The name of the subnetwork.</param>
        /// <returns>ArrayList: An arraylist of LConnection objects.</returns>
        public static ArrayList GetLConnections(SclDataSet dataSet, string appName, string subnetName)
        {
            // To be returned.
            ArrayList lConnList = new ArrayList();

            // A missing data set or FCDA collection yields an empty list, not null, so callers can
            // always iterate the result.
            if (dataSet == null || dataSet.FCDAs == null)
                return lConnList;

            // Get all ExtRefs (and containers) subscribed by the given application. We use the fcda (not the Ln0)
            // for finding ExtRefs because we want to have FCDAs.
			foreach (SclFCDA fcda in dataSet.FCDAs)
			{
				// Lookup goes per FCDA rather than via LN0, so each connection records which FCDA
				// feeds the subscribed ExtRef. One FCDA with several subscribing ExtRefs yields
				// one LConnection per ExtRef.
				foreach (SclExtRef extRef in SclObjectFinder.GetSubscribedExtRefs(fcda, appName, subnetName, true, string.Empty))
				{
					LConnection lConn = new LConnection(fcda, extRef);
					lConnList.Add(lConn);
				}
			}

            return lConnList;
        }


        /// <summary>
        /// Erstellt eine ArrayList mit SclLConnection-Objekten, um rückwärts alle Beziehungen zu einem übergebenen SclDataSet abzubilden (Controllink -> FCDA).
        /// In Controllink können einzelne verbundene FCDAs übersprungen werden, die dann als Gesamtheit im Controllink verbunden sind.
        /// </summary>
        /// <param name="dataSet">DataSet, dessen Beziehungen zu ControlBlöcken angelegt werden sollen.</param>
        /// <param name="expandVirtDAGroups">DAGroups sollen verwendet werden, falls ein FCDA ein ganzes DO referenziert.</param>
        /// <returns>Die Beziehungen.</returns>
        public static ArrayList GetSourceLConnections(SclDataSet dataSet, bool expandVirtDAGroups)
        {
            // Returns an empty list, never null, so callers can iterate the result directly.
            ArrayList lConnList = new ArrayList();
            if (dataSet == null)
                return lConnList;
            foreach (SclFCDA fcda in dataSet.FCDAs)
            {
                // Expansion applies only when the FCDA names a DO and its daName is the empty
                // string. A null daName falls to the plain branch below.
                if (expandVirtDAGroups &&
                    fcda.doName != null && fcda.doName.Length != 0 &&
                    fcda.daName != null && fcda.daName.Length == 0) // Nur doName angegeben, keinen DA angegeben, es fehlt auch sAddr.
                {
                    AllocObject doallocObj = SclObjectFinder.GetSourceAllocObject(fcda);
                    if (doallocObj == null) continue;

                    // Without a DO type there is no CDC to look up groups, so the FCDA is skipped
                    // entirely and gets no connection at all.
                    if (doallocObj.DO == null || doallocObj.DO.RefDOType == null)
                        continue;

                    SclValueIdNet scdValueId = SclLinkInfos.GetValueId(doallocObj.DO.RefDOType.cdc);
                    ArrayList groups = new ArrayList(SclLinkInfos.GetDAGroups(scdValueId));
                    if (groups.Count > 0)
                    {
                        // Fuer jede Gruppe (auf Grund des vdDataObject/fcdaName per Konvention wohl immer nur 1)
                        foreach (SclValueIdNet group in groups)
                        {
                            // Die Links ermitteln...
                            SclDALinkNet[] daLinks = SclLinkInfos.GetDALinks(group);
                            // A group with no links cannot name a source DA, so it adds no
                            // connection.
                            if (daLinks.Length < 1)
                                continue;

                            // Vollstaendigen DA( DO.DA) aufbauen...
                            String vdDataObject;
                            // Only the first link's source DA is used to build the DO.DA name
                            // checked below.
                            vdDataObject = doallocObj.DO.name + "." + SclLinkInfos.GetValue(daLinks[0].SourceDA);

                            // Liefert u.a. true, falls der Schnittstellenbestandteil (hier: DO) auch wirklich existiert.
                            AllocObject allocObject = null;
                            bool exists = SclObjectFinder.AllocObjectExists(doallocObj.DO.Parent as SclLNodeType, vdDataObject, ref allocObject);
                            // The built name must start with the FCDA's DO name. Only then is the
                            // connection added, tagged with the group's name as its third
                            // argument.
                            if (exists && vdDataObject.StartsWith(fcda.doName))
                            {
                                String conn = SclLinkInfos.GetValue(group);
                                lConnList.Add(new LConnection(fcda, null, conn));
                            }
                        }
                    }
                    else
                    {
                        // The CDC has no DA groups, so the whole DO is connected as a single
                        // entry.
                        lConnList.Add(new LConnection(fcda, null)); // Hier is also nur das ganze DO verbunden. z.B. ControlDo
                    }
                }
                else
                {
                    lConnList.Add(new LConnection(fcda, null));
                }
            }
            return lConnList;
        }

        /// <summary>
        /// Looks for the first data set which contains a given FCDA.
        /// </summary>
        /// <param name="dataSets">The collection of DataSets to be searched in.</param>
        /// <param name="sourceDa">The source FCDA to be searched.</param>
        /// <returns>The DataSet containing the given FCDA, else null.</returns>
        public static SclDataSet GetDataSetWithFcda(
            ArrayList dataSets,
            AllocObject sourceDa)
        {
            // Returns the first match in list order. A later data set holding the same FCDA is
            // never returned.
            foreach (SclDataSet ds in dataSets)
            {
                if (ContainsFcda(ds, sourceDa))
                    return ds;
            }
            return null;
        }

        /// <summary>
        /// True as soon as any FCDA of the data set matches the source. A null data set or source
        /// gives false.
        /// </summary>
        public static bool ContainsFcda(SclDataSet dataSet, AllocObject sourceAllocObject)
        {
            if (dataSet == null || sourceAllocObject == null)
                return false;

            foreach (SclFCDA fcda in dataSet.FCDAs)
            {
                if (sourceAllocObject.Matches(fcda))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

		#region Neues ControlBlock anlegen.

		/// <summary>
        /// Tries to find a data set within the given application which matches for the given source LN,
        /// the given source DA list (AllocObject) regarding the position index and the maximum number
        /// of FCDAs. It also checks if one of the source DAs is referenced by any of the FCDAs of 
        /// the available data sets. The number of available entries within the found data set is
        /// equal to or greater than the number of given DAs.
        /// </summary>
        /// <param name="application">The application in whose data sets the method looks for the 
        /// best match.</param>
        /// <param name="sourceLnBase">The LN/LNode from which the given DA is taken.</param>
        /// <param name="sourceDaList">(in/out param) The source DAs/FCDAs for which a data set has to be found. The
        /// list contains the DAs of which both the FCDA is not included in a found data set and
        /// the fcda of which is not included by any other data set of the application. After
        /// the exit of this method the given list might be reduced or even become empty 
        /// (if a matching data was found).</param>
        /// <param name="newFCDAsNecessary">(out param) It's set to false, if all the given source DAs
        /// are already referenced by one of the data sets which fits in the position. Otherwise it
        /// is set to true.</param>
        /// <returns>SclDataSet: The found data set or null in case of error or a not available
        /// valid data set.</returns>
        public static SclDataSet FindMatchingDataSet(
            ApplicationBase application,
            SclLNBase sourceLnBase,
            ref ArrayList sourceDaList,
            out bool newFCDAsNecessary)
        {
			// Set before the argument checks, so an early null return still reports that new FCDAs
			// are needed.
			newFCDAsNecessary = true;

            if (application == null || sourceLnBase == null || sourceDaList == null || sourceDaList.Count == 0)
                return null;

			// Get the IED of the given LNBase in order to determine max-FCDA-Count.
			SclIED ied = IEDTools.GetParentIed(sourceLnBase);
			// The limit comes from the IED that owns the source LN and applies to every data set
			// searched below.
			int maxFcdaCount = IEDTools.GetMaxFCDACount(ied, true);

			// Works on a copy of the application's data set collection.
			ArrayList dataSetArray = new ArrayList(application.DataSets);
            int requiredFreeEntries = 0;

			// step 1: Look for data sets in the App which contain one of the not encapsulated FCDAs.
			// This set can be valid if it has at least one FCDA that equals at least one source DA.
			foreach (SclDataSet dSet in dataSetArray)
			{
				// Skip data sets on wrong LN position.
				if (!application.IsDataSetPositionValid(dSet, sourceLnBase))
					continue;

				// Example: 3 source DAs, 1 already in the set, gives 2 required entries.
				requiredFreeEntries = CalculateRequiredFreeEntries(dSet, sourceDaList);

				// Threre is at least one required DA inside this dataSet. Now check the free
				// entries
				if (requiredFreeEntries == 0)
				{
					// no empty FCDAs required => all DAs are already encapsulated.
					newFCDAsNecessary = false;
					// The first position-valid set already holding every source DA wins,
					// regardless of its fill level.
					return dSet;
				}
				// Only some sourceDa referenced by the dataSetFCDAs => check if the free
				// entries is enough.
				if ((requiredFreeEntries < sourceDaList.Count) &&
					((dSet.FCDACount + requiredFreeEntries) <= maxFcdaCount) )
					return dSet;
			}

			// step 2: No dataset which matches causes no new FCDAs (using empty entries):
			// will serarch for a dataset with the right position and free entries
			// equal to or greater than sourceDaAllocObjects.count.
			requiredFreeEntries = sourceDaList.Count;
			// Second pass ignores existing content. The set only needs room for the whole source
			// list.
			foreach (SclDataSet dSet in dataSetArray)
			{
				// Skip data sets on wrong LN position.
				if (!application.IsDataSetPositionValid(dSet, sourceLnBase))
					continue;

				// Example: 9 FCDAs, 3 sources, max 12 gives 12 <= 12, so the set is accepted.
				if ((dSet.FCDACount + requiredFreeEntries) <= maxFcdaCount)
					return dSet;
			}
			// ok no data set was found which fits at all => application limit is reached.
			return null;
        }

        /// <summary>
        /// Tries to find a data set within the given application which matches for the given source LN regarding the 
        /// position index and the maximum number of FCDAs. 
        /// The number of available entries within the found data set is greater than the number of given DAs.
        /// </summary>
        /// <param name="application">The application in whose data sets the method looks for the 
        /// best match.</param>
        /// <param name="sourceLnBase">The LN/LNode from which the given DA is taken.</param>
        /// <param name="newFCDAsNecessary">(out param) It's set to false, if all the given source DAs
        /// are already referenced by one of the data sets which fits in the position. Otherwise it
        /// is set to true.</param>
        /// <returns>SclDataSet: The found data set or null in case of error or a not available
        /// valid data set.</returns>
        public static SclDataSet FindMatchingDataSet(
            ApplicationBase application,
            SclLNBase sourceLnBase,
            out bool newFCDAsNecessary)
        {
            // Always left true in this overload. No source list is compared.
            newFCDAsNecessary = true;

            if (application == null || sourceLnBase == null)
                return null;

            // Get the IED of the given LNBase in order to determine max-FCDA-Count.
            SclIED ied = IEDTools.GetParentIed(sourceLnBase);
            int maxFcdaCount = IEDTools.GetMaxFCDACount(ied, true);

            ArrayList dataSetArray = new ArrayList(application.DataSets);
            int requiredFreeEntries = 0;

            // step 1: Look for data sets in the App 
            // This set can be valid 
            foreach (SclDataSet dSet in dataSetArray)
            {
                // Skip data sets on wrong LN position.
                if (!application.IsDataSetPositionValid(dSet, sourceLnBase))
                    continue;
                                          
                // One free slot is needed. With maxFcdaCount of 1 or less, this pass never
                // returns.
                requiredFreeEntries = 1;
                if ((requiredFreeEntries < maxFcdaCount) &&
                    ((dSet.FCDACount + requiredFreeEntries) <= maxFcdaCount) )
                    return dSet;
            }

            // step 2: No dataset which matches causes no new FCDAs (using empty entries):
            // will serarch for a dataset with the right position and free entries
            // equal to or greater than sourceDaAllocObjects.count.
            requiredFreeEntries = maxFcdaCount;
            // Requiring maxFcdaCount free entries lets only data sets with zero FCDAs pass.
            foreach (SclDataSet dSet in dataSetArray)
            {
                // Skip data sets on wrong LN position.
                if (!application.IsDataSetPositionValid(dSet, sourceLnBase))
                    continue;

                if ((dSet.FCDACount + requiredFreeEntries) <= maxFcdaCount)
                    return dSet;
            }
            // ok no data set was found which fits at all => application limit is reached.
            return null;
        }

        /// <summary>
        /// Gets the number of required free entries within a given data set for a given 
        /// list of source DAs.
        /// </summary>
        /// <param name="dataSet">The data to be checked for required free entries.</param>
        /// <param name="sourceDaList">The list of source DAs to check against the data set.</param>
        /// <returns>int: The number of required free entries. In case of an error 0 is returned.</returns>
        public static int CalculateRequiredFreeEntries(SclDataSet dataSet,
            ArrayList sourceDaList)
        {
            // Null input gives 0, the same value as "everything already present", so callers
            // cannot tell the two apart.
            if (dataSet == null || sourceDaList == null)
                return 0;
            // One could publish a DA to a data set without any FCDA.
            if (sourceDaList.Count == 0)
                return 1;
            // Starts at the list size and drops by one for each FCDA that matches a source.
            int requiredFreeEntries = sourceDaList.Count;

			foreach (SclFCDA fcda in dataSet.FCDAs)
			{
				foreach (AllocObject source in sourceDaList)
				{
					if (source.Matches(fcda))
					{
						// Requested source DA is already defined within the
						// currently visited data set. Decrease the expected result,
						// because this entry is not necessary.
						requiredFreeEntries--;
						// One FCDA reduces the count at most once, even if several sources match
						// it.
						break;
					}
				}
			}

            return requiredFreeEntries;
        }

        /// <summary>
        /// Gets the number of data sets which are already configured within the given IED.
        /// </summary>
        public static int GetDataSetCount(SclIED ied)
        {
            // Counts data sets on access-point LNs as well as on every LNBase of the server's
            // LDevices, so the total covers the whole IED.
            int count = 0;

            foreach (SclAccessPoint ap in ied.AccessPoints)
            {
                // The LNCount and LNBaseCount checks skip enumerating empty collections.
                if (ap.LNCount > 0)
                {
                    foreach (SclLN ln in ap.LNs)
                        count += ln.DataSetCount;
                }

                if (ap.Server != null)
                {
                    foreach (SclLDevice ld in ap.Server.LDevices)
                    {
                        if (ld.LNBaseCount > 0)
                        {
                            foreach (SclLNBase lnb in ld.LNBases)
                                count += lnb.DataSetCount;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Captures all checks which are relevant to decide whether a new data set should be
        /// allowed to be created or not.
        /// </summary>
        /// <param name="sourceLn">The anchor LNBase for the new data set.</param>
        /// <returns>PublishResultCode: The result of the check. 
        /// - PublishResultCode.Success if no problem detected, 
        /// - PublishResultCode.DataSetMaxNumberReached if the number of data sets equals the max. value,
        /// - PublishResultCode.GooseConfigurationNotAllowed if the connected IED does not support
        /// GOOSE configuration.
        /// - PublishResultCode.InvalidArguments if no LN was given.</returns>
        public static PublishResultCode IsDataSetCreationAllowed(SclLNBase sourceLn)
        {
            // Without an LN the IED cannot be found.
            if(sourceLn == null)
                return PublishResultCode.InvalidArguments;

            // The limits checked below are those of the IED that owns the LN.
            SclIED connectedIed = sourceLn.get_Parent(SclClassIdNet.CID_SCL_IED) as SclIED;

            // First create check will be the capability of the IED which shall receive the data.
            if (!IEDTools.IsGooseCapable(connectedIed, true))
                return PublishResultCode.GooseConfigurationNotAllowed;
			// There is the need for SclService.ConfigDataSet element.
			if (connectedIed.Services.ConfDataSet == null)
				return PublishResultCode.GooseConfigurationNotAllowed;

            // Get the max value of configured data sets for the receiving device.
            // Note: There exist also IEDs which do not support GOOSE configuration at all.
            // These IEDs are not interesting at this point.
            int maxDataSets = TextHelper.GetSafeIntFromString(connectedIed.Services.ConfDataSet.max);
            // A missing or unparsable max yields 0, which is treated as "limit reached", so
            // creation is refused.
            if (maxDataSets == 0)
                return PublishResultCode.DataSetMaxNumberReached;

            // Get the number of data sets which are already configured within the destination app.
            int dataSetCount = GetDataSetCount(connectedIed);

            // Creation is allowed only while the IED-wide count stays strictly below the max.
            // Example: max 20 with 20 existing refuses creation.
            return (dataSetCount < maxDataSets) ? PublishResultCode.CreationAllowed : PublishResultCode.DataSetMaxNumberReached;
        }
		#endregion

		#region ControlBlock an einem vorhandenen DataSet anlegen.

		/// <summary>
		/// Searches for all GSEs which are related to the given data set and
		/// which are referenced by at least one GSEControl.
		/// </summary>
		/// <param name="dataSet">The data set for which the referencing GSEs should be found.</param>
		/// <returns>An ArrayList of SclGSEs which reference the given data set. If no GSEs are found
		/// as including the GSEContros of the given data set then an empty ArrayList is returned.
		/// In case of an error a null value is returned.</returns>
		public static ArrayList FindMatchingGSEs(SclDataSet dataSet)
		{
			if (dataSet == null)
			{
				// Null means error here. An empty list means no GSE was found.
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Fehler: Übergebener Parameter ist null", "FindMatchingPrivateGSEs");
				return null;
			}

			ArrayList refGSEs = new ArrayList();
			// GSEs are reached through the GSEControls that reference the data set. One GSE
			// referenced by two controls appears twice.
			ArrayList gseControls = FindMatchingGSEControls(dataSet);
			foreach (SclGSEControl gseCtrl in gseControls)
			{
				refGSEs.AddRange(
					SclObjectFinder.GetReferencingContainersByType(gseCtrl,
					SclClassIdNet.CID_SCL_GSE));
			}
			return refGSEs;
		}
		
		/// <summary>
		/// Searches for all GSEControls which include the given data set.
		/// </summary>
		/// <param name="dataSet">The data set for which the referencing GSEControls should be found.</param>
		/// <returns>An ArrayList of SclGSEControls. If there are no GSEControls including the given
		/// data set then an empty ArrayList is returned, in case of an error a null value.</returns>
		public static ArrayList FindMatchingGSEControls(SclDataSet dataSet)
		{
			if (dataSet == null)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Fehler: Übergebener Parameter ist null", "FindMatchingGSEControls");
				return null;
			}

			// Non-null data set: returns the finder's list as is.
			return SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.CID_SCL_GSECONTROL);
		}

        /// <summary>
        /// Searches for all ReportControls which include the given data set.
        /// </summary>
        /// <returns>An ArrayList of SclReportControls. In case of an error a null value is returned.</returns>
        public static ArrayList FindMatchingReportControls(SclDataSet dataSet)
        {
            if (dataSet == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Fehler: Übergebener Parameter ist null", "FindMatchingGReportControls");
                return null;
            }

            // Same lookup as for GSEControls, but for report control blocks.
            return SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.CID_SCL_REPORTCONTROL);
        }

		/// <summary>
		/// Searches for all private GSEControl elements of the ConnectedAPs which host
		/// the GSEs activating the GSEControls of the given data set.
		/// </summary>
		/// <param name="dataSet">The data set for which the private GSE should be found.</param>
		/// <returns>An ArrayList of SclPrivates. If there are no privates activating the
		/// GSEControl an empty ArrayList is returned. In case of an error a null value is returned.</returns>
		public static ArrayList FindMatchingPrivateGSEs(SclDataSet dataSet)
		{
			if (dataSet == null)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Fehler: Übergebener Parameter ist null", "FindMatchingPrivateGSE");
				return null;
			}

			ArrayList mmsGseCtrls = new ArrayList();
			// Non-null input here, so the GSE list is not null.
			ArrayList sclGSEs = FindMatchingGSEs(dataSet);
			foreach (SclGSE gse in sclGSEs)
			{
				// Only GSEs that sit directly in a ConnectedAP carry privates to search.
				SclConnectedAP connAP = gse.Parent as SclConnectedAP;
				if (connAP == null)
					continue;
				foreach (SclPrivate privCtrl in connAP.Privates)
				{
					if (privCtrl.type != "Siemens-Application-GSEControl")
						continue;
					// The content is split into 4 fields. Fields 1 and 2 must equal the GSE's
					// ldInst and cbName. Field 0 is not compared.
					string[] ctrlData = PrivateTools.Parse(privCtrl, 4);
					if ((ctrlData[1] == gse.ldInst) && (ctrlData[2] == gse.cbName))
						mmsGseCtrls.Add(privCtrl);
				}
			}
			return mmsGseCtrls;
		}

		/// <summary>
		/// Evaluates the potential LN parent (LNodeType or LNode) for the given control block type
		/// (ReportControl, GSEControl, ...). 
		/// </summary>
		/// <param name="dataSet">The data set which is used for the trace references.</param>
		/// <param name="controlType">The type of the control block on which the data set applies. The
		/// type is identified by a value of SclClassIdNet, for example SclClassIdNet.CID_SCL_GSECONTROL for
		/// GSE control.</param>
		/// <returns>SclLNBase: The LNode for GSEControl or otherwise the LNodeType.</returns>
		public static SclLNBase FindMatchingControlParent(SclDataSet dataSet, SclClassIdNet controlType)
		{
			if(dataSet == null)
				return null;

			switch(controlType)
			{
				// GSE and log control blocks attach to the LN0 of the data set's LDevice, whatever
				// LN holds the data set.
				case SclClassIdNet.CID_SCL_GSECONTROL:
				case SclClassIdNet.CID_SCL_LOGCONTROLTYPE:
				{
					SclLDevice ld = dataSet.get_Parent(SclClassIdNet.CID_SCL_LDEVICE) as SclLDevice;
					if(ld == null)
						return null;
					return ld.LN0;
				}
				// Report control blocks attach to the LN that directly holds the data set.
				case SclClassIdNet.CID_SCL_REPORTCONTROL:
				case SclClassIdNet.CID_SCL_REPORTCONTROLTYPE:
                    return dataSet.Parent as SclLNBase;
			}
			// Any other control type gives null.
			return null;
		}
	

		/// <summary>
		/// Searches for all private elements included by an instance of mSCLRCB assigned
		/// to a report control block which include the given data set.
		/// </summary>
		/// <param name="datSet">The report control's data set for which all private elements shall be found.</param>
		/// <returns>An ArrayList contaning all found private elements.</returns>
		public static ArrayList FindMatchingPrivateReportCtrls(SclDataSet datSet)
		{
			if(datSet == null)
				return null;

			ArrayList mmsRCBs = new ArrayList();
			ArrayList sclReportCtrls = SclObjectFinder.GetReferencingContainersByType(datSet, SclClassIdNet.CID_SCL_REPORTCONTROL);
			foreach(SclReportControl sclReportCtrl in sclReportCtrls)
			{
				SclAccessPoint sclAP = sclReportCtrl.get_Parent(SclClassIdNet.CID_SCL_ACCESSPOINT) as SclAccessPoint;
				// Returns what was collected so far. Later report controls are not examined.
				if(sclAP == null)
					return mmsRCBs;
				// In contrast to the GSEControl an AccessPoint can host more possible ConnectedAPs...
				// So the following code queries for the conn.ap including sclReportCtrl.
				ArrayList refContainers = SclObjectFinder.GetReferencingContainersByType(sclAP, SclClassIdNet.CID_SCL_CONNECTEDAP);
				// Only an unambiguous single ConnectedAP is used. Zero or several ends the search
				// with the partial result.
				if(refContainers.Count != 1)
					return mmsRCBs;
				SclConnectedAP connAp = refContainers[0] as SclConnectedAP;
				// Only report-control privates of that ConnectedAP naming this block's LDevice, LN
				// and name are added, each at most once.
				SclLDevice rcbLd = sclReportCtrl.get_Parent(SclClassIdNet.CID_SCL_LDEVICE) as SclLDevice;
				string rcbLdInst = (rcbLd != null) ? rcbLd.inst : string.Empty;
				SclLNBase rcbLn = sclReportCtrl.Parent as SclLNBase;
				foreach(SclPrivate priv in connAp.Privates)
				{
					if(priv.type != "Siemens-Application-ReportControl")
						continue;
					string[] ctrlData = PrivateTools.Parse(priv, 4);
					if((ctrlData[1] == rcbLdInst) && (rcbLn == null || ctrlData[2] == rcbLn.Id) && (ctrlData[3] == sclReportCtrl.name) && !mmsRCBs.Contains(priv))
						mmsRCBs.Add(priv);
				}
			}
			return mmsRCBs;
		}

		/// <summary>
		/// Returns the name of the DA group whose linked source DA ends the DO/DA name referenced by the given FCDA.
		/// If no suiting group name is found the empty string is returned.
		/// </summary>
		/// <param name="fcda">The FCDA for which the group name should be found, if the FCDA
		/// is within a virtually grouped data set.</param>
		/// <returns>String: The group name in case of success otherwise an empty string.</returns>
		public static string GetDAGroupForFCDA(SclFCDA fcda)
		{
			AllocObject allocFcda = SclObjectFinder.GetSourceAllocObject(fcda);
			if (allocFcda == null || allocFcda.DO == null)
				return string.Empty;
			SclValueIdNet scdValueId = SclLinkInfos.GetValueId(SclObjectFinder.GetCDC(allocFcda.DO));
			if (!SclLinkInfos.HasDAGroups(scdValueId))
				return string.Empty;
			ArrayList groups = new ArrayList(SclLinkInfos.GetDAGroups(scdValueId));
			
			foreach(SclValueIdNet group in groups)
			{
				// The undefined group id is skipped so it never yields a name.
				if (group == SclValueIdNet.VID_UNDEF)
					continue;

				SclDALinkNet[] daLinks = SclLinkInfos.GetDALinks(group);
				if(daLinks.Length == 0)
					continue;
				foreach(SclDALinkNet daLink in daLinks)
				{
					string source = SclLinkInfos.GetValue(daLink.SourceDA);
					// Suffix match on the full DO.DA name. The first group in enumeration order
					// with a matching link wins.
					if (allocFcda.FullDoDaName.EndsWith(source))
						return SclLinkInfos.GetValue(group);
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the fist connected ReportControl of a given data set.
		/// </summary>
		/// <param name="dataSet">The data set for which to find all connected ReportControl objects</param>
        /// <returns>SclReportControl: The connected ReportControl. Null in case of error or the first
        /// conncted ReportControl.</returns>
        public static SclReportControl GetFirstConnectedReportControl(SclDataSet dataSet)
        {
            if (dataSet == null)
                return null;

            ArrayList connectionArray = SclObjectFinder.GetReferencingContainersByType(
                dataSet,
                SclClassIdNet.CID_SCL_REPORTCONTROL);

            // "First" follows the finder's order. No sort is applied.
            if (connectionArray.Count < 1)
                return null;

            return connectionArray[0] as SclReportControl;
        }

        /// <summary>
        /// Creates a Connected AP's private and assignes the given LN and RCB to it.
        /// </summary>
        /// <param name="lnBase">The LN who provides the data being published.</param>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="controlBlock">The RCB which's connected AP shall be found.</param>
        /// <returns>SclPrivate: The enriched private structure.</returns>
        public static SclPrivate CreateConnApPrivate(
            SclLNBase lnBase,
            string applicationName,
            SclReportControl controlBlock
            )
        {
            // applicationName must be non-null. An empty name gives null.
            if (lnBase == null || applicationName.Length == 0 || controlBlock == null)
                return null;
            SclConnectedAP connAp = SclObjectFinder.GetConnectedApForLn(lnBase);
            if (connAp == null)
                return null;
            // Create a private element...
            SclPrivate priv = connAp.CreatePrivate(-1);
            if (priv == null)
                return null;
            // ... and fill its content.
            SclLDevice parentLDevice = controlBlock.get_Parent(SclClassIdNet.CID_SCL_LDEVICE) as SclLDevice;
            if (parentLDevice == null)
                return null;
            priv.type = "Siemens-Application-ReportControl";
            // Fields are application, LDevice inst, LN id and control block name. This is the
            // layout read back by index elsewhere.
            priv.Content = PrivateTools.ComposeContent(applicationName, parentLDevice.inst, lnBase.Id, controlBlock.name);
            return priv;
        }


        #endregion

        #region DataSet Modified Private Element

        /// <summary>
        /// Sets the "DataSetModified" flag at the given data set. If the anchor (SclDataSet) already includes
        /// the private element Siemens-DataSetModified, then no new private element is created. Otherwise 
        /// a new private is created.
        /// </summary>
        /// <param name="dataSet">The data set for which to set the "Modified"-flag.</param>
        /// <returns>True if a new private element was created, otherwise false.</returns>
        public static bool SetModifiedFlag(SclDataSet dataSet)
        {
            // Returns true only when a private was newly created. An existing flag gives false, so
            // the call is idempotent.
            if (dataSet == null)
                return false;

            // Only create a new Private if the anchor not already contains one.
            if (!HasModifiedFlag(dataSet))
            {
                SclPrivate priv = dataSet.CreatePrivate(-1 /* unlimited */);
                if (priv == null)
                    return false;
                // Set the necessary type
                priv.type = "Siemens-DataSetModified";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removed the SclPrivate element which is an indicator for modified data sets from the SclDataSet
        /// anchor.
        /// </summary>
        /// <param name="dataSet">The SclDataSet from which to remove the modification indicator.</param>
        /// <returns>True in case of success, otherwise false.</returns>
        public static bool UnsetModifiedFlag(SclDataSet dataSet)
        {
            // Null is the only failure besides a failed delete. A data set without the flag counts
            // as success.
            if (dataSet == null)
                return false;

            if (HasModifiedFlag(dataSet))
            {
                SclPrivate priv = GetModifiedFlag(dataSet);
                if (priv == null)
                    return false;
                // Only the first flag private is removed. GetModifiedFlag returns the first match.
                if (priv.Parent.DeleteChild(priv) != SclErrorNet.SCL_NO_ERROR)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A data set holding a private of this type counts as modified, regardless of the
        /// private's content.
        /// </summary>
        public static bool HasModifiedFlag(SclDataSet dataSet)
        {
            return GetModifiedFlag(dataSet) != null;
        }

        /// <summary>
        /// Gets the private structure SCL-CEX: Siemens-DataSetModified if this structure is included
        /// by the given data set.
        /// </summary>
        /// <param name="dataSet">The data set for which the modification flag (private element)
        /// is needed.</param>
        /// <returns>SclPrivate: The private structure representing the modification flag. In case of an error
        /// or if the mod. flag was not found null is returned</returns>
        public static SclPrivate GetModifiedFlag(SclDataSet dataSet)
        {
            // PrivateCount 0 short-circuits before enumerating.
            if (dataSet == null || dataSet.PrivateCount == 0)
                return null;

            foreach (SclPrivate priv in dataSet.Privates)
            {
                if (priv.type == "Siemens-DataSetModified")
                    return priv;
            }
            return null;
        }


        #endregion

        #region ConfigRevision handling

        /// <summary>
        /// Increases the Configuration Revision of all control blocks which reference the given data set.
        /// </summary>
        /// <param name="dataSet">The data set for which to change the CRl</param>
        public static bool IncreaseConfigRevision(SclDataSet dataSet)
        {
            // Only control-block references count. The block to update is the reference's parent,
            // whose class id selects the branch.
            foreach (SclRef refObject in dataSet.RefList)
            {
                if (refObject.ClassId != SclClassIdNet.CID_SCL_CONTROL_BLOCK_REF)
                    continue;
                switch (refObject.Parent.ClassId)
                {
                    case SclClassIdNet.CID_SCL_GSECONTROL:
                        SclGSEControl gseCtrl = refObject.Parent as SclGSEControl;
						// An empty confRev becomes "1". Otherwise the parsed value is incremented,
						// e.g. "4" gives "5". An unparsable value parses to 0 and becomes "1".
						if ((gseCtrl != null) && (gseCtrl.confRev != null) && (gseCtrl.confRev.Length == 0))
							gseCtrl.confRev = "1";
						else
						{
							int number = TextHelper.GetSafeIntFromString(gseCtrl.confRev);
							number++; // > 0
							// InvariantCulture keeps the number as plain digits on every Windows
							// locale.
							gseCtrl.confRev = number.ToString(CultureInfo.InvariantCulture);
						}
                        break;
                    case SclClassIdNet.CID_SCL_REPORTCONTROL:
                        SclReportControl reportCtrl = refObject.Parent as SclReportControl;
						// Same rule as for GSEControl: empty becomes "1", otherwise parsed value +
						// 1.
						if ((reportCtrl != null) && (reportCtrl.confRev != null) && (reportCtrl.confRev.Length == 0))
							reportCtrl.confRev = "1";
						else
						{
							int number = TextHelper.GetSafeIntFromString(reportCtrl.confRev);
							number++; // > 0
							reportCtrl.confRev = number.ToString(CultureInfo.InvariantCulture);
						}
                        break;
                };
            }
            // Always returns true, so callers cannot detect a missed block.
            return true;
        }


        #endregion

        private static TraceSwitch s_TraceSwitch =
                    new TraceSwitch("FENBELIA_IEC61850Logic_DataSetTools", "All traces concerning the Merging");

        // consts
        //Details:
        //     Logical node attribute "ldName" of the DataAttribute
        static private string[] m_LdOrderList = new string[] { "CTRL", "MEAS", "EXT", "PROT", "DR" };

        // Für LN-Sortierung ReportControl
        public static void GetValidLN0ForNewDS(bool isReportApp, ref SclLNBase lnbase, bool buffered, ref string ErrorMessage)
        {
            // The message is cleared on entry. Non-report applications leave both lnbase and the
            // message unchanged.
            ErrorMessage = string.Empty;
            if (lnbase == null) return;

            if (isReportApp)
            {
                bool bLnWasChanged = false;
                SclAccessPoint accp = lnbase.get_Parent(SclClassIdNet.CID_SCL_ACCESSPOINT) as SclAccessPoint;
                SclIED ied = lnbase.get_Parent(SclClassIdNet.CID_SCL_IED) as SclIED;
                if (ied != null && accp != null)
                {
                    Hashtable tbl = new Hashtable();

                    SortAllLN0sByLDs(ref tbl, accp);

                    foreach (String LdName in m_LdOrderList)
                    {
                        if (tbl.ContainsKey(LdName))
                        {
                            // lnbase is replaced only when an LN with free control blocks is
                            // found. Otherwise the passed-in LN stays.
                            SeekValidLN0(buffered, ref tbl, LdName, ref lnbase, out bLnWasChanged);
                            if (bLnWasChanged)
                                break;
                        }
                    }
                }
                // The error also applies when the IED or access point could not be resolved, since
                // no change happened then.
                if (buffered && !bLnWasChanged)
                    ErrorMessage = "NoBufferedReportControlsAvailable";

                if (!buffered && !bLnWasChanged)
                    ErrorMessage = "NoReportControlsAvailable";
            }
            return;
        }

        /// <summary>
        /// Sorts LNs into hashtable by ld (Key)
        /// </summary>
        /// <param name="ctrlLNs">Answer: Hashtable of ArrayLists with LNs</param>
        /// <param name="accp">The access point whose LNs are sorted.</param>
        private static void SortAllLN0sByLDs(ref Hashtable ctrlLNs, SclAccessPoint accp)
        {
            // Callers must pass an existing table. Null is ignored and nothing is filled.
            if (ctrlLNs == null)
                return;

            // Prepare the mapping LD->Arraylist
            ArrayList ordList = new ArrayList(m_LdOrderList);
            // Every LD from the order list is pre-seeded with an empty list, so lookups by these
            // names always return a list, even with no matching LD.
            foreach (string ldInst in ordList)
            {
                if (!ctrlLNs.ContainsKey(ldInst))
                {
                    ArrayList ldArrayList = new ArrayList();
                    ctrlLNs.Add(ldInst, ldArrayList);
                }
            }

            SclLDevice ld;
            ArrayList tmp;
            foreach (SclLNBase lnb in SclObjectFinder.GetAllLNs(accp))
            {
                ld = lnb.get_Parent(SclClassIdNet.CID_SCL_LDEVICE) as SclLDevice;
                if (ld != null && lnb != null)
                {
                    // LDs outside the order list are also collected, but GetValidLN0ForNewDS never
                    // visits them.
                    if (!ctrlLNs.ContainsKey(ld.inst))
                    {
                        tmp = new ArrayList();
                        tmp.Add(lnb);
                        ctrlLNs.Add(ld.inst, tmp);
                    }
                    else
                    {
                        (ctrlLNs[ld.inst] as ArrayList).Add(lnb);
                    }
                }
            }
        }

        /// <summary>
        /// Seeks the first LN of the given LD which still has control blocks left.
        /// </summary>
        /// <param name="buffered">True if buffered report controls are required.</param>
        /// <param name="ctrlLNs">Hashtable of ArrayLists with LNs</param>
        /// <param name="ldName">ld.Inst</param>
        /// <param name="lnbase">Prefers:current LN0; Modified DS: Changes the Answer - LNBase for the new DS</param>
        /// <param name="bLnWasChanged">Answer: the new LN for DS was found</param>
        private static void SeekValidLN0(bool buffered, ref Hashtable ctrlLNs, String ldName, ref SclLNBase lnbase, out bool bLnWasChanged)
        {
            bLnWasChanged = false;
            // Relies on the seeding above. A name outside the table gives null here.
            ArrayList arl = ctrlLNs[ldName] as ArrayList;

            foreach (SclLNBase LNb in arl)
            {
                // LNs are tried in collection order. The first with control blocks still
                // available, of the requested buffered kind, is taken.
                if (ControlBlockWard.StillPrisonersLeft(LNb, buffered))
                {
                    lnbase = LNb;
                    bLnWasChanged = true;
                    break;
                }
            }
        }
    } // class-end
} // namespace-end
