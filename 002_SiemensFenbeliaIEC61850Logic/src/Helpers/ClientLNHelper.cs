using System;
using System.Collections;
using System.Collections.Specialized;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;


namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	/// <summary>
	/// Helper class for operations related to client LogicalNodes
	/// </summary>
	internal class ClientLNHelper
	{
		private ClientLNHelper(){;}

		/// <summary>
		/// True only when the preset, its communication presets and its report preset are all
		/// present; any missing link in that chain fails it.
		/// </summary>
		private static bool IsReportPresetOk
		{
			get
			{
				return
						( ConfPresetManager.Instance.Preset != null ) &&
						( ConfPresetManager.Instance.Preset.CommunicationPresets != null ) &&
						( ConfPresetManager.Instance.Preset.CommunicationPresets.ReportPreset != null );
			}
		}

		/// <summary>
		/// Never returns null. Without a loaded report preset it gives a fresh ReportPresets, so
		/// callers work on the class defaults (check the max on, LN scope off, create client LNs
		/// off).
		/// </summary>
		private static ReportPresets ReportPreset
		{
			get
			{
				if (IsReportPresetOk == false)
					return new ReportPresets();
				return ConfPresetManager.Instance.Preset.CommunicationPresets.ReportPreset;
			}
		}

		
		/// <summary>
		/// Checks, if the maximum number of client LN for a specific report is already reached
		/// </summary>
		/// <param name="applicationName">name of the application, in which the source FCDA exists</param>
		/// <param name="sourceFCDA">FCDA of the source DA</param>
        /// <param name="destinationLN">LN of a destination (maybe null)</param>
		/// <returns>result of the check</returns>
		public static CreateClientLNResult CheckReportEnabledMax(string applicationName, SclFCDA sourceFCDA, SclLNBase destinationLN)
		{
            // no check necessary, the preset says FALSE
            if (ReportPreset.CheckReportEnabledMax == false)
                return new CreateClientLNResult(CreateClientLNResultCode.DisabledInConfigFile, null,-1, null, null, null, null);

			// A missing FCDA or parent is not treated as an error. The result only says that no
			// client LN is needed.
			if (sourceFCDA == null || sourceFCDA.Parent == null)
				return new CreateClientLNResult(CreateClientLNResultCode.NoClientLNNecessary, null,0, null, null, null, null);
			SclDataSet dataSet = sourceFCDA.Parent as SclDataSet;
			if (dataSet == null)
				return new CreateClientLNResult(CreateClientLNResultCode.NoClientLNNecessary, null,0, null, null, null, null);
			// Only the first report control that references the data set is examined. Any further
			// reports on the same data set are ignored here.
			SclReportControl reportControl = SclObjectFinder.GetFirstReferencingContainerByType(dataSet, SclClassIdNet.ReportControl) as SclReportControl;
			if (reportControl == null)
				return new CreateClientLNResult(CreateClientLNResultCode.NoClientLNNecessary, null,0, null, null, null, null);
			// The report exists but has no RptEnabled, so there is no max and no client list.
			if (reportControl.RptEnabled == null)
				return new CreateClientLNResult(CreateClientLNResultCode.ReportNotEnabled, null,0, null, null, null, null);

			// Each allocation counts once per destination LN and once per parent IED. Repeated
			// allocations to the same LN therefore do not inflate the counts.
			ApplicationBase appBase = ApplicationBase.GetApplicationByName(null, applicationName);
			ArrayList listOfAllocatedLNs = new ArrayList();
            ArrayList listOfAllocatedIeds = new ArrayList();
			StringCollection existingClientLnNames = new StringCollection();
			// check how many different LNs the dataset is published on
			foreach (Allocation alloc in AllocTools.GetAllocations(appBase, new SclDataSet[] { dataSet }))
			{
				if (alloc.DestinationLNBase != null)
				{
					SclLNBase allocatedLnBase = alloc.DestinationLNBase;
					if (listOfAllocatedLNs.Contains(allocatedLnBase) == false)
					{
						listOfAllocatedLNs.Add(allocatedLnBase);
						// The object paths are kept in the same order as the counted LNs, so the
						// caller can show which receivers already use the slots.
						existingClientLnNames.Add(TextHelper.CreateObjectPath(allocatedLnBase,null));
					}
                    SclIED allocatedIED = IEDTools.GetParentIed(alloc.DestinationLNBase);
                    if(!listOfAllocatedIeds.Contains(allocatedIED))
                        listOfAllocatedIeds.Add(allocatedIED);
				}
			}
					
			// now, check the number of allocated destinations
			int maxClientLNs = TextHelper.GetSafeIntFromString(reportControl.RptEnabled.max);
            // The preset picks what is counted against max: distinct destination LNs, or by
            // default distinct receiving IEDs.
            if (ReportPreset.CheckReportEnabledMaxScopeLN)
            {
                // Example: max 2 with LNs A and B already allocated. Destination A passes, C is
                // refused, and a third allocated LN fails at once.
                bool tooMuch = listOfAllocatedLNs.Count > maxClientLNs;
                // if it is already reached, but dest is not equal to destLN -> not possible
                bool exceeded = (listOfAllocatedLNs.Count == maxClientLNs ) && ( listOfAllocatedLNs.Contains(destinationLN) == false);
                if (tooMuch || exceeded)
                    return new CreateClientLNResult(CreateClientLNResultCode.MaxClientLNsExceeded, destinationLN, maxClientLNs, existingClientLnNames, null, null, null);
            }
            else
            {
                // Two LNs on the same IED use a single slot in this scope.
                SclIED destinationIED = IEDTools.GetParentIed(destinationLN);
                bool tooMuch = listOfAllocatedIeds.Count > maxClientLNs;
                // if it is already reached, but dest is not equal to destLN -> not possible
                bool exceeded = (listOfAllocatedIeds.Count == maxClientLNs ) && ( listOfAllocatedIeds.Contains(destinationIED) == false);
                if (tooMuch || exceeded)
                    return new CreateClientLNResult(CreateClientLNResultCode.MaxClientLNsExceeded, destinationLN, maxClientLNs, existingClientLnNames, null, null, null);
            }
			// The max is returned even on success, so the caller can report the limit.
			return new CreateClientLNResult(CreateClientLNResultCode.Success, destinationLN, maxClientLNs, existingClientLnNames, null, null, null);
		}

		/// <summary>
		/// Create client LN if the the report has RptEnabled settings and does not already contains the referenced destination LN
		/// </summary>
		/// <param name="appName">name of the application, in which the source FCDA belongs to</param>
		/// <param name="sourceFCDA">source to publish</param>
		/// <param name="destinationLN">destination to be published on</param>
		/// <returns>status, new ClientLN if created</returns>
		public static CreateClientLNResult CreateClientLnIfNecessary(string appName, SclFCDA sourceFCDA, SclLNBase destinationLN)
		{
			if ((sourceFCDA == null) || (destinationLN == null))
				return new CreateClientLNResult(CreateClientLNResultCode.UnknownError, null, -1, null, null, null, null);

			// These casts assume the FCDA sits in a data set. Any other parent throws
			// InvalidCastException.
			SclDataSet dataSet = (SclDataSet) sourceFCDA.Parent;
			SclReportControl reportControl = (SclReportControl) SclObjectFinder.GetFirstReferencingContainerByType(dataSet, SclClassIdNet.ReportControl);
			if (reportControl == null)
                return new CreateClientLNResult(CreateClientLNResultCode.NoClientLNNecessary, null, -1, null, null, null, null);

			SclRptEnabled rptEnabled = reportControl.RptEnabled;
			if (rptEnabled == null)
				return new CreateClientLNResult(CreateClientLNResultCode.ReportNotEnabled, destinationLN, -1, null, null, null, null);

            // The max check runs before creation is looked at. A full report is therefore reported
            // as exceeded even when creating client LNs is switched off.
            if (ReportPreset.CheckReportEnabledMax)
            {
                CreateClientLNResult checkresult = CheckReportEnabledMax(appName, sourceFCDA, destinationLN);
                if (checkresult.Success == false)
                    return new CreateClientLNResult(checkresult.Result, destinationLN, checkresult.MaxClientLNs, 
                                checkresult.ExistingClientLnNames, null, null, null);
            }
      
            // Creating client LNs is off by default. Callers then get DisabledInConfigFile and
            // nothing is added to the report.
            if (ReportPreset.CreateClientLNs == false)
                return new CreateClientLNResult(CreateClientLNResultCode.DisabledInConfigFile, null, -1, null, null, null, null);
            
			// new client LN needs to be created
			string iedName = IEDTools.GetParentIedName(destinationLN);
			// check reference of destination
			foreach (SclClientLN curCLN in rptEnabled.ClientLNs)
			{
				// This avoids a duplicate entry when the destination is already listed. Success
				// then carries no new ClientLN.
				if (ReferencesLN(curCLN, destinationLN, iedName) == true)
                    // ClientLN already exists
                    return new CreateClientLNResult(CreateClientLNResultCode.Success, destinationLN, -1, null, null, null, null);
			}

			// The ClientLN is added to the report before its fields are set.
			SclClientLN clientLN = rptEnabled.CreateClientLN(-1);
            // When the new entry has no ldInst, the reference is written out field by field and
            // the destination's LD instance, or outside an LD the preset's no-LD string, is used
            // as ldInst. Otherwise RefLNBase sets it from the destination.
            if (clientLN.ldInst == null || clientLN.ldInst.Length == 0)
            {
                clientLN.iedName = iedName;
                SclLDevice destinationLd = destinationLN.Parent as SclLDevice;
                clientLN.ldInst = destinationLd != null ? destinationLd.inst : ReportPreset.ClientLnNoLdString;
                SclLN destinationAslLn = destinationLN as SclLN;
                if (destinationAslLn != null)
                    clientLN.prefix = destinationAslLn.prefix;
                clientLN.lnClass = destinationLN.lnClass;
                clientLN.lnInst = destinationLN.inst;
            }
            else
			    clientLN.RefLNBase = destinationLN;

            return new CreateClientLNResult(CreateClientLNResultCode.Success, destinationLN, -1, null, clientLN, null, null);
		}

		/// <summary>
		/// Get the client LNs, which are not necessary and not used anymore
		/// </summary>
		/// <param name="destinationLn">destination LN, which the client LNs reference</param>
		/// <param name="dataSet">dataset, whose reports hold the client LNs</param>
		/// <returns>list of unused client LNs</returns>
		public static ArrayList GetUnusedClientLNs(SclLNBase destinationLn, SclDataSet dataSet)
		{
			// Client LNs are only given back for removal once the destination no longer has any
			// ExtRef fed by this data set.
			bool isStillReferencing = IsStillReferencingElementFromDataSet(destinationLn, dataSet);
            // nothing to do
            ArrayList ret = new ArrayList();
            if (isStillReferencing)
            {
                return new ArrayList();
            }

			// needs to be removed, if unused:
			string localIEDName = IEDTools.GetParentIedName(destinationLn);

			// Unlike the max check, every report on the data set is searched here.
			ArrayList reportControls = SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.ReportControl);
			foreach (SclReportControl curRC in reportControls)
			{
				// Reports without RptEnabled have no client LNs and are skipped.
				if (curRC.RptEnabled == null)
				{
					// error
				}
				else
				{
					foreach (SclClientLN clientLN in curRC.RptEnabled.ClientLNs)
					{
						if (ReferencesLN(clientLN, destinationLn, localIEDName))
							ret.Add(clientLN);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// helper function. Check, if sclLNBase is still referenced by a source FCDA from the dataset.
		/// </summary>
		/// <param name="destinationLn"></param>
		/// <param name="dataSet"></param>
		/// <returns></returns>
		private static bool IsStillReferencingElementFromDataSet(SclLNBase destinationLn, SclDataSet dataSet)
		{
			// The keys are compared as dotted strings. Example: "IED1.LD1..PTOC.1.Op.general" with
			// an empty prefix. Source and ExtRef must format every field the same way for a match
			// to be found.
			string iedName = IEDTools.GetParentIedName(dataSet);
			ArrayList sourceFCDAs = new ArrayList();
			foreach (SclFCDA FCDA in dataSet.FCDAs)
			{
				string sourceStr = iedName + "." + FCDA.ldInst + "." + FCDA.prefix + "." + FCDA.lnClass + "." + FCDA.lnInst + "." + FCDA.doName + "." + FCDA.daName;
				sourceFCDAs.Add(sourceStr);
			}

			// Without inputs, the LN cannot still be fed by the data set.
			if (destinationLn.Inputs == null || destinationLn.Inputs.ExtRefs == null)
				return false;

			foreach (SclExtRef extRef in destinationLn.Inputs.ExtRefs)
			{
				string destStr = extRef.iedName + "." + extRef.ldInst + "." + extRef.prefix + "." + extRef.lnClass + "." + extRef.lnInst + "." + extRef.doName + "." + extRef.daName;
				if (sourceFCDAs.Contains(destStr))
					return true;
			}
			return false;
		}

		/// <summary>
		/// check if the client LN still references the destinationLN
		/// </summary>
		/// <param name="clientLn">client LN to check on </param>
		/// <param name="lnBase">LN to check for</param>
		/// <param name="iedName">IED name, the LN belongs to</param>
		/// <returns>if it does</returns>
		private static bool ReferencesLN(SclClientLN clientLn, SclLNBase lnBase, string iedName)
		{
            // An empty IED name is worked out from the LN itself.
            if (iedName == null || iedName.Length == 0)
                iedName = IEDTools.GetParentIedName(lnBase);
			if (clientLn.iedName != iedName)
				return false;
		
			if (clientLn.lnClass != lnBase.lnClass)
				return false;
		
			if (clientLn.lnInst != lnBase.inst)
				return false;
			
			// An empty client prefix matches any LN prefix, but a set prefix needs an SclLN with
			// exactly that prefix.
			if (clientLn.prefix != null && clientLn.prefix.Length > 0)
			{
				SclLN destLN = lnBase as SclLN;
				if (destLN == null || destLN.prefix != clientLn.prefix)
					return false;
			}

			// An LN inside a logical device must match its ldInst. Otherwise, an empty ldInst, the
			// no-LD placeholder or "LD0" is accepted.
			SclLDevice destinationLd = lnBase.Parent as SclLDevice;
			if (destinationLd != null)
			{
                // client Ln is not valid
				if (clientLn.ldInst != destinationLd.inst)
					return false;
			}
            // client LN does not have substitution
			else if (!(clientLn.ldInst == null || clientLn.ldInst.Length == 0 || clientLn.ldInst == ReportPreset.ClientLnNoLdString || clientLn.ldInst == "LD0"))
				return false;

			return true;
		}
    }
}
