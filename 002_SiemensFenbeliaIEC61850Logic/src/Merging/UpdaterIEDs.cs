/*
 * Merges the IED-related parts of a virtual SCD model back into the real SCD after IEDs were
 * updated or deleted. SaveData builds the virtual model and saves privates. RestoreData then
 * restores privates and merges the source side: datasets, FCDAs, control blocks with their GSE/SMV
 * address elements, and IEDName references. It then merges the destination side (application
 * privates, ExtRefs and ClientLNs) and finally the remaining control-block privates. Each step
 * returns false at its first failure. Elements found invalid are collected and deleted together
 * afterwards, and removed FCDAs, ExtRefs and privates are recorded through MergeTools. The static
 * RemoveUnusedElements pass prunes orphaned control blocks, GSE/SMV entries and privates in the
 * real SCD.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// Holds one piece of instance state, the lazily filled application cache; everything else is
	/// read from the VirtualScd, ProjectFileManager and SclObjectFinder singletons. SaveData must
	/// run before RestoreData, because RestoreData reads the virtual model that SaveData creates.
	/// </summary>
	class UpdaterIEDs : IUpdate
	{
        /// <summary>
        /// Filled on the first ApplicationExists call from ApplicationBase.GetApplications() and
        /// never reassigned afterwards. Every later lookup by this instance sees that same snapshot
        /// of applications.
        /// </summary>
        ArrayList m_applicationsInRealScd = null;

        public UpdaterIEDs()
		{
		}


		#region IUpdate implementation

		/// <summary>
		/// Nothing is snapshotted when both the deleted and the updated IED name lists are empty;
		/// the method then reports success straight away.
		/// </summary>
		public bool SaveData()
		{
            if ((ProjectFileManager.Instance.DeletedIedNames.Count == 0) &&
                (ProjectFileManager.Instance.UpdatedIedNames.Count == 0)) return true;

            // Because of the short-circuit &&, privates are saved only when the virtual SCD was
            // created successfully, and a failed Create makes the whole save return false.
            return MakeVirtScd() && PrivateGuardian.Instance.SavePrivates();
		}

		/// <summary>
		/// Uses the same guard as SaveData. Restore runs only when a virtual SCD was meant to be
		/// built, provided both name lists are unchanged between the two calls.
		/// </summary>
		public bool RestoreData()
		{
            if ((ProjectFileManager.Instance.DeletedIedNames.Count == 0) &&
                (ProjectFileManager.Instance.UpdatedIedNames.Count == 0)) return true;

            return MergeFromVirtScd();
		}

		#endregion

		private bool MakeVirtScd()
		{
			return VirtualScd.Instance.Create();
		}

		/// <summary>
		/// The order is fixed: privates, then sources, then destinations, then the control-block
		/// privates. RestorePrivatesRest runs only after MergeSources has copied missing control
		/// blocks into the real SCD. The first failing step is traced and aborts the rest.
		/// </summary>
		private bool MergeFromVirtScd()
		{

			// Without a virtual model there is nothing to merge from, so the restore fails before
			// anything in the real SCD is touched.
			if(VirtualScd.Instance.ScdSCL == null)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Virtual Scd-File is not present", "MergeFromvirtScd");
				return false;
			}

            if (!PrivateGuardian.Instance.RestorePrivates())
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of Private Entries failed", "MergeFromVirtScd");
                return false;
            }

            if (!MergeSources())
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of Source Elements (DataSets and ControlBlocks) failed", "MergeFromVirtScd");
                return false;
            }

            if (!MergeDestinations())
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of Destination Elements (ExtRefs and Privates) failed", "MergeFromVirtScd");
                return false;
            }

            if (!PrivateGuardian.Instance.RestorePrivatesRest())
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of Private (CtrlBlock) Entries failed", "MergeFromVirtScd");
                return false;
            }

            // The update reporter is purged only when every preceding step succeeded. On any
            // failure it keeps its state.
            UpdateReporterController.Instance.Purge();
		    return true;
		}

		/// <summary>
		/// Merge sources
		/// </summary>
		private bool MergeSources()
		{
			// Walks every IED of the virtual SCD. For each one, its datasets and control blocks
			// are merged before the IEDName references that point at it, and the loop stops at the
			// first IED that fails.
			foreach(SclIED virtIED in VirtualScd.Instance.ScdSCL.IEDs)
			{
                if (!MergeIEDSources(virtIED))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error merging IED: " + virtIED.IdNamePath, "MergeSources");
                    return false;
                }

                if (!MergeIEDRefs(virtIED))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error merging IEDRefs: " + virtIED.IdNamePath, "MergeSources");
                    return false;
                }
			}
			return true;
		}

		/// <summary>
		/// Rebuilds the IEDName references to one IED in the real SCD. Each IEDName that references
		/// virtIED in the virtual model is matched to its real counterpart. When none is found and
		/// the IED is absent from the real SCD, stale names at the original parent are collected.
		/// Otherwise the name is copied under the real equivalent of its parent. Every real name
		/// whose RefIED stays unresolved is also queued, and all queued names are deleted at the
		/// end.
		/// </summary>
		private bool MergeIEDRefs(SclIED virtIED)
		{
            if (virtIED == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtIED", "MergeIedRefs");
                return false;
            }

            // A null result means the IED no longer exists in the real SCD. That case decides
            // whether missing IEDName entries are copied or cleaned up.
            SclIED realIED = VirtualScd.Instance.FindEquivalentInOrigScd(virtIED) as SclIED;

            // Deletion is deferred until after the loop, so the collection being walked is not
            // changed while it is enumerated.
            ArrayList objectsToBeDeleted = new ArrayList();
            
            ArrayList iedNames = SclObjectFinder.GetReferencingContainersByType(virtIED, SclClassIdNet.IEDName);
            foreach (SclIEDName virtIEDName in iedNames)
            {
                SclIEDName realIEDName = VirtualScd.Instance.FindEquivalentIEDNameInOrigScd(virtIEDName);
                if (realIEDName == null)
                {
                    // The IED is gone from the real SCD, so no IEDName is created. Any names at
                    // the original parent that FindInvalidNamesAtOrigParent reports are queued for
                    // removal instead.
                    if (realIED == null)
                    {
                        ArrayList invalidNameList = VirtualScd.Instance.FindInvalidNamesAtOrigParent(virtIEDName);
                        if (invalidNameList != null)
                        {
                            Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "Ungültiges IEDName Elemente gefunden. Anzahl:" + invalidNameList.Count.ToString(), "MergeIEDRefs");
                            objectsToBeDeleted.AddRange(invalidNameList);
                        }
                        continue;
                    }
                    SclContainer realParent = VirtualScd.Instance.FindEquivalentInOrigScd(virtIEDName.Parent);
                    // The parent container of the name has no real equivalent, so there is nowhere
                    // to copy it. The name is skipped silently and does not count as a failure.
                    if (realParent == null)
                    {
                        continue;
                    }
                    realIEDName = (VirtualScd.Instance.CreateAndCopyFromVirtModel(realParent, virtIEDName)) as SclIEDName;
                    if (realIEDName == null)
                    {
                        continue;
                    }                    
                }               
                // RefIED is read right after Complete. A name left with a null RefIED, whether
                // found or newly copied, is queued for deletion.
                realIEDName.Complete();
                if(realIEDName.RefIED == null)
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "Ungültiges IEDName Element gefunden", "MergeIEDRefs");
                    objectsToBeDeleted.Add(realIEDName);
                }
            }
            // The outcome of deleting the collected names becomes the result of the whole IEDName
            // merge for this IED.
            return SclDump.EliminateSclElements(objectsToBeDeleted);
		}

		/// <summary>
		/// Merges the source elements of one virtual IED, but only when that IED appears in the
		/// updated or deleted name list. A renamed IED is first mapped from its old name to its new
		/// one. Example: virtual IED "A" was renamed to "B" and "B" is in UpdatedIedNames, so its
		/// access points are merged. An IED in neither list returns true without any change.
		/// </summary>
		private bool MergeIEDSources(SclIED virtIED)
		{
            if (virtIED == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtIED", "MergeIEDSources");
                return false;
            }

            string virtName = virtIED.name;
            if (SclFileManager.Instance.ProjectFile.IsOldNameOfRenamedIED(virtIED.name))
                virtName = SclFileManager.Instance.ProjectFile.GetNewNameOfRenamedIED(virtIED.name);
            if (!ProjectFileManager.Instance.UpdatedIedNames.Contains(virtName) &&
                !ProjectFileManager.Instance.DeletedIedNames.Contains(virtName))
                return true;

            // Every access point of the IED is processed, and the first failing one aborts with a
            // trace naming it.
            foreach (SclAccessPoint virtAcp in virtIED.AccessPoints)
            {
                if (!MergeAccessPointSources(virtAcp))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error Merging AccessPoint: " + virtAcp.IdNamePath, "MergeIEDSources");
                    return false;
                }
            }
            return true;
		}

		private bool MergeAccessPointSources(SclAccessPoint virtAcp)
		{
            if (virtAcp == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtAcp", "MergeAccessPointSources");
                return false;
            }

            // Gathers all logical nodes below the access point, and each is merged in turn; one
            // failure stops the loop and returns false.
            ArrayList allVirtLnBases = SclObjectFinder.GetAllLNs(virtAcp);
            foreach(SclLNBase virtLnBase in allVirtLnBases)
            {
                if(!MergeLNBaseSourceInfos(virtLnBase))
                    return false;
            }

            return true;
		}

        /// <summary>
        /// Source merging per logical node currently covers only its datasets, which are delegated
        /// to MergeDataSets; a failure there is traced and passed up.
        /// </summary>
        private bool MergeLNBaseSourceInfos(SclLNBase virtLnBase)
        {
            if (virtLnBase == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtLnBase", "MergeLNBaseSourceInfos");
                return false;
            }

            SclLNBase realLnBase = VirtualScd.Instance.FindEquivalentInOrigScd(virtLnBase) as SclLNBase;

            if (!MergeDataSets(virtLnBase) )
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Fehler beim Mergen von DataSets", "MergeLNBaseSourceInfos");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Merges FCDAs into real dataset
        /// </summary>
        /// <param name="virtDataSet">Contains FCDA entries which are to be Merged into the real dataset</param>
        /// <param name="realDataSet">Contains FCDA entries which are to be kept if they are also in the virtDataSet</param>
        private bool MergeDataSet(SclDataSet virtDataSet, SclDataSet realDataSet)
        {
            // Either dataset being null fails the merge without a trace; the caller reports it.
            if (virtDataSet == null || realDataSet == null)
                return false;

            // Real FCDAs to remove are gathered here. The Contains checks keep a real FCDA from
            // being queued twice when two virtual FCDAs resolve to it or when it also hits the
            // blacklist pass.
            ArrayList fcdaToDelete = new ArrayList();
            foreach (SclFCDA virtFCDA in virtDataSet.FCDAs)
            {
                // Each virtual FCDA is matched to a real one, or copied into the real dataset when
                // missing. A failed copy aborts the dataset merge.
                SclFCDA realFCDA = VirtualScd.Instance.FindEquivalentFCDAInOrigScd(virtFCDA);
                if (realFCDA == null)
                {
                    realFCDA = (VirtualScd.Instance.CreateAndCopyFromVirtModel(realDataSet, virtFCDA)) as SclFCDA;
                    if(realFCDA == null)
                        return false;
                }
                // The reference is re-pointed to the real equivalent of the virtual logical node,
                // so it becomes null when that node does not exist in the real SCD. Complete then
                // runs, and validation judges the result.
                realFCDA.RefLNBase = VirtualScd.Instance.FindEquivalentInOrigScd(virtFCDA.RefLNBase) as SclLNBase;
                
                realFCDA.Complete();
                // Complete FCDAs and FCDAs without a data attribute are kept. An invalid FCDA, or
                // any other state, is queued for deletion and its virtual original is recorded as
                // removed; both of those branches behave the same way.
                switch (MergeTools.IsFCDAValid(realFCDA))
                {
                    case MergeTools.FCDAState.FCDAComplete:
                        continue;
                    case MergeTools.FCDAState.FCDAWithoutDA:
                        continue;
                    case MergeTools.FCDAState.FCDAInvalid:
                        if (!fcdaToDelete.Contains(realFCDA))
                            fcdaToDelete.Add(realFCDA);
                        MergeTools.AddRemovedFcdaToDATable(virtFCDA);
                        continue;
                    default:
                        if (!fcdaToDelete.Contains(realFCDA))
                            fcdaToDelete.Add(realFCDA);
                        MergeTools.AddRemovedFcdaToDATable(virtFCDA);
                        continue;
                }
             }

            // This second pass also covers real FCDAs with no virtual counterpart. Any FCDA whose
            // referenced data object is on the blacklist is removed as well.
            foreach (SclFCDA realFCDA in realDataSet.FCDAs)
            {
                if (MergeTools.IsReferencedDoOnBlackList(realFCDA) && !fcdaToDelete.Contains(realFCDA))
                    fcdaToDelete.Add(realFCDA);
            }
            
            if (!SclDump.EliminateSclElements(fcdaToDelete))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error while deleting invalid FCDAs", "MergeDataSet");
                return false;
            }
            
            // A dataset left with no FCDAs is removed entirely, and its control blocks are not
            // merged; the result of that removal becomes the method's result.
            if (realDataSet.FCDACount == 0)
                return SclDump.EliminateSclContainer(realDataSet);
            
            // Control blocks that reference the virtual dataset are merged only for datasets that
            // still have entries.
            bool val = MergeReferencingControls(virtDataSet, realDataSet);

            // The dataset is flagged as modified only when the control merge succeeded and at
            // least one FCDA was deleted. Example: all virtual FCDAs are valid but one real FCDA
            // is blacklisted, so the count is 1 and the flag is set.
            if(val && fcdaToDelete.Count > 0)
                DataSetTools.SetModifiedFlag(realDataSet);
            
            return val;
        }

		/// <summary>
		/// Merges all datasets of one logical node. A node with zero datasets returns true at once.
		/// If the node no longer exists in the real SCD, every FCDA of every virtual dataset is
		/// recorded as removed and nothing is created. Otherwise each dataset is matched or copied
		/// under the real node, then merged FCDA by FCDA, stopping at the first failure.
		/// </summary>
		private bool MergeDataSets(SclLNBase virtLnBase)
		{
            if (virtLnBase == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtLnBase", "MergeDataSets");
                return false;
            }

            if (virtLnBase.DataSetCount == 0)
                return true;

            SclLNBase realLnBase = VirtualScd.Instance.FindEquivalentInOrigScd(virtLnBase) as SclLNBase;
            if (realLnBase == null) // LNBase was deleted
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Gelöschter LNBase", "Infos werden entfernt");
                foreach (SclDataSet virtDataSet in virtLnBase.DataSets)
                {
                    foreach (SclFCDA virtFCDA in virtDataSet.FCDAs)
                        MergeTools.AddRemovedFcdaToDATable(virtFCDA);
                }

                return true;
            }

            foreach (SclDataSet virtDataSet in virtLnBase.DataSets)
            {
                SclDataSet realDataSet = VirtualScd.Instance.FindEquivalentInOrigScd(virtDataSet) as SclDataSet;
                if (realDataSet == null)
                {
                    realDataSet = (VirtualScd.Instance.CreateAndCopyFromVirtModel(realLnBase, virtDataSet)) as SclDataSet;
                    if (realDataSet == null)
                        return false;
                }
                if (!MergeDataSet(virtDataSet, realDataSet))
                    return false;
            }

            return true;
		}

		/// <summary>
		/// Visits every IED of the virtual SCD. Unlike the source pass, destinations are not
		/// filtered by the updated or deleted name lists.
		/// </summary>
		private bool MergeDestinations()
		{
			foreach(SclIED virtScdIED in VirtualScd.Instance.ScdSCL.IEDs)
			{
                if (!MergeIEDDestinations(virtScdIED))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error Merging IED Destinations: " + virtScdIED.IdNamePath, "MergeDestinations");
                    return false;
                }
			}
			return true;
		}

		/// <summary>
		/// Destination merging goes through each access point in turn, and the first failure is
		/// traced with the access point's path.
		/// </summary>
		private bool MergeIEDDestinations(SclIED virtIED)
		{
            if (virtIED == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtIED", "MergeIEDDestinations");
                return false;
            }
                        
            foreach (SclAccessPoint virtAcp in virtIED.AccessPoints)
            {
                if (!MergeAccessPointDestinations(virtAcp))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error Merging AccessPoint destinations: " + virtAcp.IdNamePath, "MergeIEDDestinations");
                    return false;
                }
            }
            return true;
		}

		private bool MergeAccessPointDestinations(SclAccessPoint virtAcp)
		{
            if (virtAcp == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtAcp", "MergeAccessPointDestinations");
                return false;
            }

            // Every logical node found below the access point is handed to
            // MergeLNBaseDestinationInfos, stopping at the first false.
            ArrayList allVirtLnBases = SclObjectFinder.GetAllLNs(virtAcp);
            foreach (SclLNBase virtLnBase in allVirtLnBases)
            {
                if(!MergeLNBaseDestinationInfos(virtLnBase))
                    return false;
            }

            return true;
		}

		/// <summary>
		/// A logical node with neither an Inputs section nor any private has no destination data
		/// and is skipped. Otherwise privates, ExtRefs and ClientLNs are merged in that order.
		/// realLnBase may be null, and each callee handles that case: privates and ExtRefs are
		/// recorded as removed, and ClientLN merging does nothing.
		/// </summary>
		private bool MergeLNBaseDestinationInfos(SclLNBase virtLnBase)
		{
            if (virtLnBase.Inputs == null && virtLnBase.PrivateCount == 0)
                return true;
            
            SclLNBase realLnBase = VirtualScd.Instance.FindEquivalentInOrigScd(virtLnBase) as SclLNBase;
            
            if (!MergePrivateDestinationEntries(virtLnBase, realLnBase))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error occured while Merging Private Destination Entries", "MergeLNBaseDestinationInfos");
                return false;
            }

            if (!MergeExtRefs(virtLnBase, realLnBase))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error occured while merging ExtRef Entries", "MergeLNBaseDestinationInfos");
                return false;
            }
                        
            if (!MergeClientLNs(virtLnBase, realLnBase))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error occured while merging ClientLN Entries", "MergeLNBaseDestinationInfos");
                return false;
            }

            return true;
		}

        /// <summary>
        /// Deletes ClientLN elements that GetReferencingContainersByType returns for the real
        /// logical node and whose RefLNBase is null. A null virtual or real node means there is
        /// nothing to do and counts as success.
        /// </summary>
        private bool MergeClientLNs(SclLNBase virtLnBase, SclLNBase realLnBase)
        {
            if (virtLnBase == null)
                return true;

            SclLNBase realLnBaseFromVirt = VirtualScd.Instance.FindEquivalentInOrigScd(virtLnBase) as SclLNBase;

            if (realLnBase == null)
                return true;

            ArrayList objToDelete = new ArrayList();
            ArrayList clientLNs = SclObjectFinder.GetReferencingContainersByType(realLnBase, SclClassIdNet.ClientLN);
            foreach (SclClientLN clientLN in clientLNs)
            {
                if (clientLN.RefLNBase == null)
                    objToDelete.Add(clientLN);   
            }
            return SclDump.EliminateSclElements(objToDelete);
        }

        /// <summary>
        /// Counts the privates under the same parent that have the same type and content, including
        /// the private itself. Example: a parent holding (T,"x"), (T,"x") and (T,"y") gives 2 for
        /// (T,"x"). A null private or a private without a parent gives 0.
        /// </summary>
        private int GetTimesPrivateExists(SclPrivate priv)
        {
            if (priv == null || priv.Parent == null)
                return 0;

            int ret = 0;
            foreach (Scl obj in priv.Parent.Children)
            {
                SclPrivate privObjFromList = obj as SclPrivate;
                if (privObjFromList == null)
                    continue;

                if (priv.type == privObjFromList.type &&
                    priv.Content == privObjFromList.Content)
                    ret++;
            }
            return ret;
        }
        
        /// <summary>
        /// Counts sibling ExtRefs, the ExtRef itself included, that agree on all six compared
        /// address fields: daName, doName, prefix, lnClass, lnInst and ldInst. Attributes outside
        /// this list do not affect the count. Null input or a missing parent gives 0.
        /// </summary>
        private int GetTimesExtRefExists(SclExtRef extRef)
        {
            if (extRef == null || extRef.Parent == null)
                return 0;

            int ret = 0;
            foreach (Scl obj in extRef.Parent.Children)
            {
                SclExtRef extRefObjFromList = obj as SclExtRef;
                if (extRefObjFromList == null)
                    continue;

                if (extRef.daName == extRefObjFromList.daName &&
                    extRef.doName == extRefObjFromList.doName &&
                    extRef.prefix == extRefObjFromList.prefix &&
                    extRef.lnClass == extRefObjFromList.lnClass &&
                    extRef.lnInst == extRefObjFromList.lnInst &&
                    extRef.ldInst == extRefObjFromList.ldInst)
                    ret++;
            }
            return ret;
        }
        
        /// <summary>
        /// Checks whether exactly n matching privates sit under the given parent. It is paired with
        /// GetTimesPrivateExists so that duplicates in the virtual model are reproduced. Example:
        /// the virtual node has two identical privates and the real one has one. On the first pass
        /// the count 1≠2 forces a new copy; on the second the count is 2, so the match is kept.
        /// Null input gives false.
        /// </summary>
        private bool PrivateExistsNTimes(int n, SclContainer parent, SclPrivate priv)
        {
            if (priv == null || parent == null)
                return false;

            int givenNtimes = 0;
            foreach (Scl obj in parent.Children)
            {
                SclPrivate privObjFromList = obj as SclPrivate;
                if (privObjFromList == null)
                    continue;

                if (priv.type == privObjFromList.type &&
                    priv.Content == privObjFromList.Content)
                    givenNtimes++;
            }
            return givenNtimes == n;
        }
        
        /// <summary>
        /// The ExtRef counterpart of PrivateExistsNTimes. It counts matching ExtRefs among the
        /// children of the given parent with the same six-field comparison, and a null ExtRef or
        /// parent gives false.
        /// </summary>
        private bool ExtRefExistsNTimes(int n, SclContainer parent, SclExtRef extRef)
        {
            if (extRef == null || parent == null)
                return false;

            int givenNtimes = 0;
            foreach (Scl obj in parent.Children)
            {
                SclExtRef extRefObjFromList = obj as SclExtRef;
                if (extRefObjFromList == null)
                    continue;

                if (extRef.daName == extRefObjFromList.daName &&
                    extRef.doName == extRefObjFromList.doName &&
                    extRef.prefix == extRefObjFromList.prefix &&
                    extRef.lnClass == extRefObjFromList.lnClass &&
                    extRef.lnInst == extRefObjFromList.lnInst &&
                    extRef.ldInst == extRefObjFromList.ldInst)
                    givenNtimes++;
            }
            return givenNtimes == n;
        }

        /// <summary>
        /// Handles only privates of the single type compared below; all other privates on the
        /// logical node are ignored here. When the real node is missing, each such private is
        /// recorded as removed. Otherwise each private is matched (with the duplicate-count check)
        /// or copied, checked for equal type and content, and validated. Invalid privates, plus
        /// real ones that reference blacklisted data objects, are deleted together at the end.
        /// </summary>
        private bool MergePrivateDestinationEntries(SclLNBase virtLnBase, SclLNBase realLnBase)
        {
            if (virtLnBase == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtLnBase", "MergePrivateDestinationEntries");
                return false;
            }

            ArrayList invalidPrivates = new ArrayList();

            foreach (SclPrivate virtPrivate in virtLnBase.Privates)
            {
                if (virtPrivate.type != "Siemens-Application-IntAdr")
                    continue;

                if (realLnBase == null)
                {
                    MergeTools.AddRemovedPrivateToDATable(virtPrivate);
                    continue;
                }

                SclPrivate realPrivate = VirtualScd.Instance.FindEquivalentPrivateInOrigScl(virtPrivate);
                // When the count under the real node differs from the count in the virtual parent,
                // the match is discarded so that a fresh copy is made below.
                if(!PrivateExistsNTimes(GetTimesPrivateExists(virtPrivate), realLnBase, realPrivate))
                    realPrivate = null;
                
                if (realPrivate == null)
                {
                    realPrivate = (VirtualScd.Instance.CreateAndCopyFromVirtModel(realLnBase, virtPrivate)) as SclPrivate;
                    if (realPrivate == null)
                    {
                        
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not create and copy Private Destination Entry", "MergePrivateDestinationEntries");
                        return false;
                    }
                }
                
                // The matched or newly copied private must carry exactly the virtual private's
                // type and content. Any mismatch aborts the destination merge with false.
                if (realPrivate.type != virtPrivate.type ||
                     realPrivate.Content != virtPrivate.Content)
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "Created a mess while processing Privates.. recheck Logic", "MergeFromVirtSclLnExternalReferences");
                    return false;
                }

                // Complete privates and privates without an internal address are kept. Every other
                // state queues the real private for deletion and records the virtual one as
                // removed.
                switch (MergeTools.IsPrivateValid(realPrivate))
                {
                    case MergeTools.PrivateState.PrivateComplete:
                        continue;

                    case MergeTools.PrivateState.PrivateWithoutIntAdr:
                        continue;
                            
                    default:
                        if (!invalidPrivates.Contains(realPrivate))
                            invalidPrivates.Add(realPrivate);
                        MergeTools.AddRemovedPrivateToDATable(virtPrivate);
                        continue;
                }
            }
            // This blacklist pass also sees real privates that have no virtual counterpart.
            if (realLnBase != null)
            {
                foreach (SclPrivate realPrivate in realLnBase.Privates)
                {
                    if (realPrivate.type != "Siemens-Application-IntAdr")
                        continue;

                    if (!MergeTools.IsReferencedDoOnBlackList(realPrivate))
                        continue;

                    if (!invalidPrivates.Contains(realPrivate))
                        invalidPrivates.Add(realPrivate);
                }
            }
            
            if (!SclDump.EliminateSclElements(invalidPrivates))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error deleting invalid Privates", "MergePrivateDestinationEntries");
                return false;
            }

            return true;
        }

		/// <summary>
		/// Rebuilds the Inputs section of a real logical node from the virtual one. An absent
		/// section is created. An existing one first loses all its ExtRefs and its
		/// ExtRef-application privates, and every virtual ExtRef is then copied in. An ExtRef with
		/// no application private gets one when exactly one application info exists and that
		/// application is present in the real SCD. Invalid ExtRefs may be mutated into privates,
		/// and ExtRefs on the same data object follow in a second pass.
		/// </summary>
		private bool MergeExtRefs(SclLNBase virtLnBase, SclLNBase realLnBase)
		{
            if (virtLnBase == null || virtLnBase.Inputs == null)
                return true;
            
            SclInputs realInputs = null;
            if (realLnBase != null)
            {
                // realInputs stays null when the real node is missing. In that case the loop below
                // only records removals, and the final empty-section check is skipped.
                realInputs = VirtualScd.Instance.FindEquivalentInOrigScd(virtLnBase.Inputs) as SclInputs;
                if (realInputs == null)
                {
                    realInputs = realLnBase.CreateInputs(-1);
                    if (realInputs == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not create Inputs Section in LnBase:" + realLnBase.IdNamePath, "MergeExtRefs");
                        return false;
                    }
                }
                else
                {
                    // delete them all for a refresh
                    foreach (Scl obj in realInputs.Children)
                    {
                        // Only ExtRef children are removed, and other children of the section
                        // stay. A failed delete is traced but does not abort the refresh.
                        if (!obj.IsClass(SclClassIdNet.ExtRef)) continue;
                        if (realInputs.DeleteChild(obj) != SclErrorNet.ErrorNone)
                            Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not delete ExtRef in Inputs Section for a refresh: " + realInputs.IdNamePath);
                    }

                    foreach (SclPrivate priv in realInputs.Privates)
                    {
                        // Only privates of the ExtRef-application type compared here are cleared.
                        // They are recreated below from application infos or by mutation.
                        if (priv.type != "Siemens-ExtRef-Application") continue;

                        if (realInputs.DeleteChild(priv) != SclErrorNet.ErrorNone)
                            Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not delete Private in Inputs Section for a refresh: " + realInputs.IdNamePath);
                    }
                }
            }
            
            // These are, in order, the ExtRefs to delete, the privates from mutation that proved
            // invalid, the (logical node, data object) pairs already mutated, and the virtual
            // ExtRefs already mutated. The last two let the second pass extend a mutation to
            // sibling ExtRefs without repeating it.
            ArrayList invalidExtRefObjects = new ArrayList();
            ArrayList invalidPrivates = new ArrayList();
            ArrayList mutatedExtRefDOTable = new ArrayList();
            ArrayList virtExtRefsFromMutatedExtRefs = new ArrayList();
            
            foreach (SclExtRef virtExtRef in virtLnBase.Inputs.ExtRefs)
            {
                if (realLnBase == null)
                {
                    MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                    continue;
                }

                SclExtRef realExtRef = VirtualScd.Instance.FindEquivalentExtRefInOrigScd(virtExtRef);
                // Same duplicate-count rule as for privates. When the count of matching ExtRefs
                // under the real node differs from that of the virtual ExtRef's siblings, a new
                // copy is created in realInputs.
                if (!ExtRefExistsNTimes(GetTimesExtRefExists(virtExtRef), realLnBase, realExtRef))
                    realExtRef = null;
                
                if (realExtRef == null)
                {
                    realExtRef = (VirtualScd.Instance.CreateAndCopyFromVirtModel(realInputs, virtExtRef)) as SclExtRef;
                    if (realExtRef == null)
                        return false;
                }

                // When no application private is bound to the ExtRef, one is created only if the
                // virtual model yields exactly one application info and ApplicationExists confirms
                // that application in the real SCD. With zero or several infos the ExtRef stays
                // without a private, and a failed creation aborts with false.
                SclPrivate realPrivate = SclObjectFinder.GetCorrespondingPrivateForExtRef(realExtRef, null, null);
                if (realPrivate == null)
                {
                    // check if mutation is possible
                    string realAppName = MessageTable.GetText("ApplicationName.Unknown", new object[0]);
                    ApplicationType realAppType = ApplicationType.UnknownApplication;
                    string realSubnetName = string.Empty;
                                            
                    ArrayList appInfos = VirtualScd.Instance.GetVirtApplicationInfos(virtExtRef);
                    if (appInfos.Count == 1)
                    {
                        realAppName = ((ApplicationInfo)appInfos[0]).ApplicationName;
                        realAppType = ((ApplicationInfo)appInfos[0]).ApplicationType;
                        realSubnetName = ((ApplicationInfo)appInfos[0]).ApplicationSubnet;
                        if (ApplicationExists(realAppName, realSubnetName, realAppType))
                        {
                            realPrivate = SclObjectFinder.CreateCorrespondingApplicationPrivate(realExtRef, realAppName, realSubnetName, realAppType.ToString());
                            if (realPrivate == null)
                                return false;
                        }
                    }
                }
                
                // Only an unresolved reference is re-pointed to the real equivalent of the virtual
                // logical node before Complete, so an existing reference is left as it is.
                if (realExtRef.RefLNBase == null)
                {
                    realExtRef.RefLNBase = VirtualScd.Instance.FindEquivalentInOrigScd(virtExtRef.RefLNBase) as SclLNBase;
                    realExtRef.Complete();
                }
                
                // Complete ExtRefs and those lacking only an internal address or a data attribute
                // are kept. An invalid data object, data attribute or internal address always
                // queues the ExtRef for deletion; it may additionally be mutated into a private.
                // Every other state deletes the ExtRef and records it as removed.
                switch (MergeTools.IsExtRefValid(realExtRef))
                {
                    case MergeTools.ExtRefState.ExtRefComplete:
                        continue;

                    case MergeTools.ExtRefState.ExtRefWithoutIntAddr:
                        continue;

                    case MergeTools.ExtRefState.ExtRefWithoutDA:
                        continue;

                    case MergeTools.ExtRefState.ExtRefInvalidDO:
                    case MergeTools.ExtRefState.ExtRefInvalidDA:
                    case MergeTools.ExtRefState.ExtRefInvalidIntAddr:
                        if (!invalidExtRefObjects.Contains(realExtRef))
                            invalidExtRefObjects.Add(realExtRef);
                        
                        string realAppName = MessageTable.GetText("ApplicationName.Unknown", new object[0]);
                        ApplicationType realAppType = ApplicationType.UnknownApplication;
                        string realSubnetName = string.Empty;
                                            
                        ArrayList appInfos = VirtualScd.Instance.GetVirtApplicationInfos(virtExtRef);
                        // Mutation needs exactly one application info whose application exists in
                        // the real SCD. Otherwise the virtual ExtRef is recorded as removed; the
                        // real ExtRef was already queued, so the Contains check keeps it listed
                        // once.
                        if (appInfos.Count == 1)
                        {
                            realAppName = ((ApplicationInfo)appInfos[0]).ApplicationName;
                            realAppType = ((ApplicationInfo)appInfos[0]).ApplicationType;
                            realSubnetName = ((ApplicationInfo)appInfos[0]).ApplicationSubnet;
                            if (ApplicationExists(realAppName, realSubnetName, realAppType))
                            {
                                // do Mutation
                                DoMutation(realExtRef, virtExtRef, realAppName, realAppType.ToString(), realSubnetName, ref virtExtRefsFromMutatedExtRefs, ref invalidPrivates, ref mutatedExtRefDOTable);
                            }
                            else
                            {
                                MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                                if (!invalidExtRefObjects.Contains(realExtRef))
                                    invalidExtRefObjects.Add(realExtRef);
                            }
                        }
                        else
                        {
                            MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                            if (!invalidExtRefObjects.Contains(realExtRef))
                                invalidExtRefObjects.Add(realExtRef);
                        }
                        continue;

                    default:
                        MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                        if (!invalidExtRefObjects.Contains(realExtRef))
                            invalidExtRefObjects.Add(realExtRef);
                        continue;
                }
            }

            // Second pass over all real ExtRefs. One whose (logical node, data object) pair was
            // already mutated, and whose virtual counterpart was not, gets the same
            // mutation-or-removal decision, so every ExtRef on a mutated data object is treated
            // alike. Contains compares a freshly built DOEntry with each stored entry through
            // Equals.
            if (realLnBase != null)
            {
                foreach (SclExtRef realExtRef in realInputs.ExtRefs)
                {
                    if (mutatedExtRefDOTable.Contains(new DOEntry(realExtRef.RefLNBase, realExtRef.doName)))
                    {
                        string realAppName = MessageTable.GetText("ApplicationName.Unknown", new object[0]);
                        ApplicationType realAppType = ApplicationType.UnknownApplication;
                        string realSubnetName = string.Empty;

                        SclExtRef virtExtRef = VirtualScd.Instance.FindEquivalentInVirtScd(realExtRef) as SclExtRef;
                        if (virtExtRef != null && !virtExtRefsFromMutatedExtRefs.Contains(virtExtRef))
                        {
                            ArrayList appInfos = VirtualScd.Instance.GetVirtApplicationInfos(virtExtRef);
                            if (appInfos.Count == 1)
                            {
                                realAppName = ((ApplicationInfo)appInfos[0]).ApplicationName;
                                realAppType = ((ApplicationInfo)appInfos[0]).ApplicationType;
                                realSubnetName = ((ApplicationInfo)appInfos[0]).ApplicationSubnet;
                                if (ApplicationExists(realAppName, realSubnetName, realAppType))
                                {
                                    // do Mutation
                                    DoMutation(realExtRef, virtExtRef, realAppName, realAppType.ToString(), realSubnetName, ref virtExtRefsFromMutatedExtRefs, ref invalidPrivates, ref mutatedExtRefDOTable);
                                }
                                else
                                {
                                    MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                                    if (!invalidExtRefObjects.Contains(realExtRef))
                                        invalidExtRefObjects.Add(realExtRef);
                                }
                            }
                            else
                            {
                                MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                                if (!invalidExtRefObjects.Contains(realExtRef))
                                    invalidExtRefObjects.Add(realExtRef);
                            }
                        }
                    }
                    // Any remaining ExtRef that references a blacklisted data object is queued for
                    // deletion as well.
                    if (MergeTools.IsReferencedDoOnBlackList(realExtRef) &&
                        (!invalidExtRefObjects.Contains(realExtRef)) &&
                        (!invalidExtRefObjects.Contains(realExtRef)) )
                        invalidExtRefObjects.Add(realExtRef);
                }
            }
            
            // ExtRefs are deleted before the privates collected during mutation, and either
            // deletion failing aborts with false.
            if (!SclDump.EliminateSclElements(invalidExtRefObjects))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error while deleting invalid ExtRefs", "MergeExtRefs");
                return false;
            }

            if (!SclDump.EliminateSclElements(invalidPrivates))
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error while deleting invalid Privates", "MergeExtRefs");
                return false;
            }

            // An Inputs section left without ExtRefs is removed. Example: both of a node's two
            // ExtRefs were invalid and deleted, so the count is 0 and the section goes.
            if (realInputs != null && realInputs.ExtRefCount == 0)
            {
                if (!SclDump.EliminateSclContainer(realInputs))
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// An application counts as existing only if its type, name and subnetwork name all match
        /// exactly; the string comparisons are ordinal and case-sensitive. The application list is
        /// loaded on the first call and then reused.
        /// </summary>
        private bool ApplicationExists(string name, string subnetName, ApplicationType appType)
        {
            if (m_applicationsInRealScd == null)
            {
                m_applicationsInRealScd = new ArrayList(ApplicationBase.GetApplications());
            }

            foreach (ApplicationBase app in m_applicationsInRealScd)
            {
                if (app.AppType != appType)
                    continue;
                if (app.Name != name)
                    continue;
                if (app.SubnetworkName != subnetName)
                    continue;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Turns a real ExtRef into an application private through MutateExtRefToPrivate and
        /// validates the result. A private that is neither complete nor merely missing its internal
        /// address is queued for deletion, and the virtual ExtRef is recorded as removed. The
        /// data-object entry and the virtual ExtRef are registered even when no private was
        /// produced, which makes the second pass in MergeExtRefs treat sibling ExtRefs too. The
        /// lists would be visible to the caller without ref, because ArrayList is a reference type
        /// and none of them is reassigned.
        /// </summary>
        private void DoMutation(SclExtRef realExtRef, SclExtRef virtExtRef, string appName, string appType, string appSubnet, ref ArrayList virtExtRefsFromMutatedExtRefs, ref ArrayList invalidPrivates, ref ArrayList mutatedExtRefDOTable)
        {
            SclPrivate newPriv = MutateExtRefToPrivate.DoMutation(realExtRef, appName, appType.ToString(), appSubnet);
            if (newPriv != null)
            {
                switch (MergeTools.IsPrivateValid(newPriv))
                {
                    case MergeTools.PrivateState.PrivateComplete:
                        break;

                    case MergeTools.PrivateState.PrivateWithoutIntAdr:
                        break;

                    default:
                        if (!invalidPrivates.Contains(newPriv))
                            invalidPrivates.Add(newPriv);
                        MergeTools.AddRemovedExtRefToDATable(virtExtRef);
                        break;
                }
            }
            mutatedExtRefDOTable.Add(new DOEntry(realExtRef.RefLNBase, realExtRef.doName));
            virtExtRefsFromMutatedExtRefs.Add(virtExtRef);
        }

        /// <summary>
        /// Collects every Report, Log, GSE and SampledValue control block that references the
        /// virtual dataset. Each one is matched in the real SCD, or copied under the logical node
        /// that DataSetTools.FindMatchingControlParent picks for its class. Its GSE/SMV address
        /// elements are then merged, and the control block and dataset are completed. A failed copy
        /// is only traced here, but MergeControlDependantElements then receives null and fails the
        /// merge.
        /// </summary>
        private bool MergeReferencingControls(SclDataSet virtDataSet, SclDataSet realDataSet)
        {
            if (virtDataSet == null || realDataSet == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtDataSet or realDataSet"  , "MergeReferencingControls");
                return false;
            }

            ArrayList allRefs = new ArrayList();
            allRefs.AddRange(SclObjectFinder.GetReferencingContainersByType(virtDataSet, SclClassIdNet.ReportControl));
            allRefs.AddRange(SclObjectFinder.GetReferencingContainersByType(virtDataSet, SclClassIdNet.LogControl));
            allRefs.AddRange(SclObjectFinder.GetReferencingContainersByType(virtDataSet, SclClassIdNet.GSEControl));
            allRefs.AddRange(SclObjectFinder.GetReferencingContainersByType(virtDataSet, SclClassIdNet.SampledValueControl));

            foreach (SclContainer virtControlBlock in allRefs)
            {
                SclContainer realControl = VirtualScd.Instance.FindEquivalentInOrigScd(virtControlBlock);
                if (realControl == null)
                {
                    SclLNBase realLNBase = DataSetTools.FindMatchingControlParent(realDataSet, virtControlBlock.ClassId);
                    if (realLNBase == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not find an LN when it absolutely should exist", "MergeReferencingLogControls");
                        return false;
                    }

                    realControl = VirtualScd.Instance.CreateAndCopyFromVirtModel(realLNBase, virtControlBlock);
                    if (realControl == null)
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error creating and Copying ControlBlock", "MergeReferencingControls");
                }

                if (!MergeControlDependantElements(virtControlBlock, realControl))
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of ControlBlock dependant Elements failed, ControlBlock: " + virtControlBlock.IdNamePath, "MergeReferencingControls");
                    return false;
                }

                realControl.Complete();
                realDataSet.Complete();
                Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "ControlBlock :" + realControl.IdNamePath + " was merged sucessfully", "MergeReferencingControls");
            }

            return true;
        }        
        
        /// <summary>
        /// GSE and SampledValue control blocks need their address elements merged. Log and Report
        /// control blocks, and any other class, need nothing further and return true.
        /// </summary>
        private bool MergeControlDependantElements(SclContainer virtControlBlock, SclContainer realControlBlock)
        {
            if (virtControlBlock == null || realControlBlock == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtControlBlock or realControlBlock", "MergeControlDependantElements");
                return false;
            }

            switch (virtControlBlock.ClassId)
            {
                case SclClassIdNet.GSEControl:
                    if (!MergeReferencingGSEs(virtControlBlock as SclGSEControl, realControlBlock as SclGSEControl))
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of GSE-Element failed, ControlBlock : " + virtControlBlock.IdNamePath, "MergeControlDependantElements");
                        return false;
                    }
                    break;
                case SclClassIdNet.SampledValueControl:
                    if (!MergeReferencingSMVs(virtControlBlock as SclSampledValueControl, realControlBlock as SclSampledValueControl))
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Merging of SMV-Element failed, ControlBlock : " + virtControlBlock.IdNamePath, "MergeControlDependantElements");
                        return false;
                    }
                    break;
                case SclClassIdNet.LogControl:
                    break;
                case SclClassIdNet.ReportControl:
                    break;
            }
            return true;
        }

        /// <summary>
        /// For each SMV element that references the virtual control block, an existing real SMV is
        /// left untouched. A missing one is copied under the single ConnectedAP that references the
        /// real access point and is linked to the real control block. Zero or several ConnectedAPs,
        /// or a missing access point, fail the merge.
        /// </summary>
        private bool MergeReferencingSMVs(SclSampledValueControl virtSampledValueControl, SclSampledValueControl realSampledValueControl)
        {
            if (virtSampledValueControl == null || realSampledValueControl == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtSampledValueControl or realSampledValueControl", "MergeReferencingSMVs");
                return false;
            }

            ArrayList refToSMVs = SclObjectFinder.GetReferencingContainersByType(virtSampledValueControl, SclClassIdNet.SMV);
            foreach (SclSMV virtSMV in refToSMVs)
            {
                SclSMV realSMV = VirtualScd.Instance.FindEquivalentSMVInOrigScd(virtSMV);
                if (realSMV == null)
                {
                    SclAccessPoint virtAccessPoint = virtSampledValueControl.get_Parent(SclClassIdNet.AccessPoint) as SclAccessPoint; // in virtScd, there is only one AP per IED => OK :-)
                    SclAccessPoint realAccessPoint = VirtualScd.Instance.FindEquivalentInOrigScd(virtAccessPoint) as SclAccessPoint;

                    if (realAccessPoint == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "AccessPoint not found in orig SCD", "MergeReferencingSMVs");
                        return false;
                    }

                    ArrayList connAPs = SclObjectFinder.GetReferencingContainersByType(realAccessPoint, SclClassIdNet.ConnectedAP);
                    // Exactly one ConnectedAP must reference the real access point; with none or
                    // more than one, the target for the copy is ambiguous and the merge fails.
                    if (connAPs.Count != 1 || connAPs[0] == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not resolve AccessPoint-ConnencedAP reference", "MergeReferencingGSE");
                        return false;
                    }

                    realSMV = VirtualScd.Instance.CreateAndCopyFromVirtModel(connAPs[0] as SclContainer, virtSMV) as SclSMV;
                    if (realSMV == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not create and Copy SclGSE.", "Merge Referencing GSEs");
                        return false;
                    }

                    // The copy is bound to the real control block rather than to whatever it
                    // referenced in the virtual model.
                    realSMV.RefSampledValueControl = realSampledValueControl;
                }
            }
            return true;
        }

        /// <summary>
        /// The GSE counterpart of MergeReferencingSMVs. A missing GSE is copied under the only
        /// ConnectedAP of the real access point and bound to the real GSEControl, while existing
        /// GSEs are not changed.
        /// </summary>
        private bool MergeReferencingGSEs(SclGSEControl virtGSEControl, SclGSEControl realGSEControl)
		{
            if (virtGSEControl == null || realGSEControl == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter virtGSEControl or realGSEControl", "MergeReferencingGSEs");
                return false;
            }


            ArrayList refToGSEs = SclObjectFinder.GetReferencingContainersByType(virtGSEControl, SclClassIdNet.GSE);
            foreach (SclGSE virtGSE in refToGSEs)
            {
                SclGSE realGSE = VirtualScd.Instance.FindEquivalentGSEInOrigScd(virtGSE);
                if (realGSE == null)
                {
                    SclAccessPoint virtAccessPoint = virtGSEControl.get_Parent(SclClassIdNet.AccessPoint) as SclAccessPoint; // in virtScd, there is only one AP per IED => OK :-)
                    SclAccessPoint realAccessPoint = VirtualScd.Instance.FindEquivalentInOrigScd(virtAccessPoint) as SclAccessPoint;

                    if (realAccessPoint == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "AccessPoint not found in orig SCD", "MergeReferencingGSEs");
                        return false;
                    }

                    ArrayList connAPs = SclObjectFinder.GetReferencingContainersByType(realAccessPoint, SclClassIdNet.ConnectedAP);
                    // As for SMVs, the copy needs a single ConnectedAP; any other count aborts
                    // with false.
                    if (connAPs.Count != 1 || connAPs[0] == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not resolve AccessPoint-ConnencedAP reference", "MergeReferencingGSE");
                        return false;
                    }

                    realGSE = VirtualScd.Instance.CreateAndCopyFromVirtModel(connAPs[0] as SclContainer, virtGSE) as SclGSE;
                    if (realGSE == null)
                    {
                        Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not create and Copy SclGSE.", "Merge Referencing GSEs");
                        return false;
                    }

                    realGSE.RefGSEControl = realGSEControl;
                }
            }
            return true;
        }

        /// <summary>
        /// Static cleanup over the real SCD, restricted to IEDs named in the updated or new lists.
        /// Names are compared as they stand, without rename mapping. Control blocks without a
        /// dataset are removed first, so the name lists built in the next step reflect only the
        /// remaining control blocks. Orphaned destination privates are cleared last, and any step
        /// returning false stops the whole pass.
        /// </summary>
        public static bool RemoveUnusedElements()
        {
            foreach (SclIED realIED in SclObjectFinder.ScdScl.IEDs)
            {
                if (!ProjectFileManager.Instance.UpdatedIedNames.Contains(realIED.name) &&
                    !ProjectFileManager.Instance.NewIedNames.Contains(realIED.name))
                    continue;

                if (!RemoveUnusedControlBlocks(realIED))
                    return false;
                if (!RemoveUnusedPrivatesAndSMVsGSEs(realIED))
                    return false;
                if (!RemoveUnusedDestinationPrivates(realIED))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// For each logical node with an Inputs section, every ExtRef-application private is
        /// collected, and those that serve as the corresponding private of an existing ExtRef are
        /// dropped from the list. The rest are deleted. Example: three such privates and two
        /// ExtRefs each bound to one leaves one private to delete. Deletion is done per logical
        /// node.
        /// </summary>
        private static bool RemoveUnusedDestinationPrivates(SclIED ied)
        {
            if (ied == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter realIED", "RemoveUnusedPredefinedControlBlocks");
                return false;
            }
            foreach (SclAccessPoint realAP in ied.AccessPoints)
            {
                //GetAllLNBases
                ArrayList arrOfLNBases = SclObjectFinder.GetAllLNs(realAP);
                foreach (SclLNBase realLN in arrOfLNBases)
                {
                    if (realLN.Inputs == null)
                        continue;

                    ArrayList invalidPrivateObjects = new ArrayList();
                    foreach (SclPrivate extRefPrivate in realLN.Inputs.Privates)
                    {
                        if(extRefPrivate.type == "Siemens-ExtRef-Application")
                            invalidPrivateObjects.Add(extRefPrivate);
                    }
                    foreach(SclExtRef realExtRef in realLN.Inputs.ExtRefs) 
                    {                   
                        SclPrivate realPrivate = SclObjectFinder.GetCorrespondingPrivateForExtRef(realExtRef, null, null);
                        if (invalidPrivateObjects.Contains(realPrivate))
                            invalidPrivateObjects.Remove(realPrivate);                        
                    }

                    if (!SclDump.EliminateSclElements(invalidPrivateObjects))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the sets of live control-block names for the IED and prunes the ConnectedAP of
        /// each access point. GSEs and SMVs without a control-block reference are removed, and
        /// failures there are ignored. Control-block privates whose parsed names no longer match a
        /// live control block are deleted. The name lists accumulate over all access points,
        /// because they are declared outside the loop.
        /// </summary>
        private static bool RemoveUnusedPrivatesAndSMVsGSEs(SclIED ied)
        {
            if (ied == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter realIED", "RemoveUnusedPredefinedControlBlocks");
                return false;
            }

            ArrayList gSEControlNames = new ArrayList();
            ArrayList reportControlNames = new ArrayList();

            foreach (SclAccessPoint realAP in ied.AccessPoints)
            {
                ArrayList arrOfLNBases = SclObjectFinder.GetAllLNs(realAP);
                foreach (SclLNBase realLN in arrOfLNBases)
                {
                    foreach (Scl obj in realLN.Children)
                    {
                        switch (obj.ClassId)
                        {
                            case SclClassIdNet.GSEControl:
                                // The grandparent of the control block is read as its logical
                                // device, whose inst forms the first half of the key. Example: a
                                // GSEControl "gcb1" in a device with inst "CTRL" yields the key
                                // "CTRL/gcb1".
                                SclLDevice realLD = obj.Parent.Parent as SclLDevice;
                                gSEControlNames.Add(realLD.inst + "/" + ((SclGSEControl)obj).name);
                                break;
                            case SclClassIdNet.ReportControl:
                                reportControlNames.Add(((SclReportControl)obj).name);
                                break;
                        }
                    }
                }

                // An access point without a ConnectedAP has no GSE, SMV or private entries to
                // prune, and the method returns true at that point.
                SclConnectedAP realCnAP = SclObjectFinder.GetFirstReferencingContainerByType(realAP, SclClassIdNet.ConnectedAP) as SclConnectedAP;
                if(realCnAP == null)
                    return true;

                foreach (SclGSE realGSE in realCnAP.GSEs)
                {
                    if(realGSE.RefGSEControl == null)
                        SclDump.EliminateSclContainer(realGSE);
                }
                foreach (SclSMV realSMV in realCnAP.SMVs)
                {
                    if (realSMV.RefSampledValueControl == null)
                        SclDump.EliminateSclContainer(realSMV);
                }
                foreach (SclPrivate realPriv in realCnAP.Privates)
                {
                    if (realPriv.type == "Siemens-Application-GSEControl")
                    {
                        // The private is split into four fields. Fields 1 and 2 are joined with
                        // "/" and compared with the logical-device/name keys built above, so a
                        // private survives only while its GSEControl still exists.
                        string[] cstr = PrivateTools.Parse(realPriv, 4);
                        if (!gSEControlNames.Contains(cstr[1] + "/" + cstr[2]))
                        {
                            Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "Unbenutztes Private gefunden", "Mergen");
                            if (!SclDump.EliminateSclContainer(realPriv))
                                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Private konnte nicht gelöscht werden", "Mergen");
                        }
                    }
                    else if (realPriv.type == "Siemens-Application-ReportControl")
                    {
                        // For report controls, only field 3 of the parsed private is compared, and
                        // it is matched against bare report control names without a device prefix.
                        string[] cstr = PrivateTools.Parse(realPriv, 4);
                        if (!reportControlNames.Contains(cstr[3]))
                        {
                            Trace.WriteLineIf(s_TraceSwitch.TraceInfo, "Unbenutztes Private gefunden", "Mergen");
                            if (!SclDump.EliminateSclContainer(realPriv))
                                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Private konnte nicht gelöscht werden", "Mergen");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the per-logical-node overload to every logical node under each access point. The
        /// first failure aborts the run for that IED.
        /// </summary>
        private static bool RemoveUnusedControlBlocks(SclIED realIED)
        {
            if (realIED == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter realIED", "RemoveUnusedPredefinedControlBlocks");
                return false;
            }

            foreach (SclAccessPoint realAP in realIED.AccessPoints)
            {
                ArrayList arrOfLNBases = SclObjectFinder.GetAllLNs(realAP);
                foreach (SclLNBase realLN in arrOfLNBases)
                {
                    if (!RemoveUnusedControlBlocks(realLN))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes control blocks that no longer reference a dataset. SampledValue and GSE control
        /// blocks are looked up only on LN0, and log and report control blocks on any logical node.
        /// A failed removal returns false. Report control blocks are passed to
        /// ControlBlockWard.Recycle instead of being deleted, and its outcome is not checked.
        /// </summary>
        private static bool RemoveUnusedControlBlocks(SclLNBase realLN)
        {
            if (realLN == null)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "null reference as parameter realLN", "RemoveUnusedPredefinedControlBlocks");
                return false;
            }

            SclLN0 realLN0 = realLN as SclLN0;
            if (realLN0 != null)
            {
                foreach (SclSampledValueControl realSmvControl in realLN0.SampledValueControls)
                {
                    if (realSmvControl.RefDataSet != null) continue;
                    if (!SclDump.EliminateSclContainer(realSmvControl))
                        return false;
                }

                foreach (SclGSEControl realGseControl in realLN0.GSEControls)
                {
                    if (realGseControl.RefDataSet != null) continue;
                    if (!SclDump.EliminateSclContainer(realGseControl))
                        return false;
                }
            }


            foreach (SclLogControl realLogControl in realLN.LogControls)
            {
                if (realLogControl.RefDataSet != null) continue;
                if (!SclDump.EliminateSclContainer(realLogControl))
                    return false;
            }
            foreach (SclReportControl realRptControl in realLN.ReportControls)
            {
                if (realRptControl.RefDataSet != null) continue;
                ControlBlockWard.Recycle(realRptControl);       
            }
            return true;
        }


		/// <summary>
		/// One static switch shared by all instances and by the static cleanup methods. Its
		/// TraceError and TraceInfo levels decide which of the messages in this class are written.
		/// </summary>
		private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_UpdaterIEDs", "All traces concerning the Merging");
	}
}
