using System;
using System.Collections;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary>
    /// Summary description for CIDExtractor.
    /// </summary>
    public class CIDExtractor
    {
        #region Constructor section

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CIDExtractor() {}

        #endregion

        #region Public static API

        /// <summary>
        /// Creates a CID file from the given SCD-IEDs, using SclObjectFinder.ScdScl
        /// as CID-Source-File.
        /// </summary>
        /// <param name="scdIED"></param>
        /// <param name="swapDescAndAlternativeLang">if true  substitutes &lt;Text&gt; tags by &lt;AlternativeText&gt; elements and vice versa</param>
        /// <returns></returns>
        public static SclFile CreateCID(SclIED scdIED, bool swapDescAndAlternativeLang)
        {
            // Create the cid file for the given SclIED.
            SclFile cidFile = null;

            // Any exception from the extraction is only traced, so callers get null instead of a
            // partial file and must check for it.
            try
            {
                // Internal Create function copies all supportet SCL containers to the new file.
                cidFile = InternalCreateCID(scdIED, swapDescAndAlternativeLang);
            }
            catch (Exception se)
            {
                Trace.WriteLine(se.ToString());
            }

            return cidFile;
        }

        #endregion

        #region Internal creator functions section

        private static SclFile InternalCreateCID(SclIED scdIED, bool swapDescAndAlternativeLang)
        {
            // Create output CID file instance
            SclFile cidFile = new SclFile();

            // Add processing instruction required by the cid definition
            BasicTools.AddProcessingInstruction(cidFile);

            // Create the SCL element
            SclSCL cidSCL = cidFile.CreateSclContainer(SclClassIdNet.SCL, -1) as SclSCL;

            // Add all Namespace definitions required by the cidSCL
            NamespaceHelper.AddSCLNamespaceDefinition(cidSCL);
            // Namespaces are taken from the SCD root so that prefixed elements and privates copied
            // later stay resolvable in the CID.
            NamespaceHelper.ImportNamespaceDefinitions(SclObjectFinder.ScdScl, cidSCL);

            // Create a new header in the CID.
            SclHeader cidHeader = cidSCL.CreateHeader(-1 /*Use default creationMode*/);

            // Copy all values and text elements from the scd header to the cid header.
            CopyAttributesValueTextAndPrivates(SclObjectFinder.ScdScl.Header, cidHeader);
            // The header id and text are overwritten after the copy, so the SCD header values
            // never reach the CID.
            cidHeader.id = scdIED.name;
            cidHeader.Text.Content = "CID-File for device: " + scdIED.name;

            // Add Historyitem
            HeaderTools.AddHistoryEntry(cidHeader, "CID File creation for Export", false);

            // Copy the main IED
            SclIED cidIEDMain = CopySclContainer(scdIED, cidSCL) as SclIED;

            // Create Private element of type siemens-main-ied indicationing the main ied
            SclPrivate cidMainPrivate = cidIEDMain.CreatePrivate(
                -1/*Use default creationMode*/);
            // This private marks which IED in the CID is the exported device, since referenced
            // IEDs are copied alongside it as full IEDs.
            cidMainPrivate.type = "Siemens-CID-MainIED";

            // Copy the communication section.
            SclCommunication cidCommunication = CopySclContainer(
                SclObjectFinder.ScdScl.Communication, cidSCL) as SclCommunication;

            // Copy the substation sections of the scd file.
            foreach (SclSubstation substation in SclObjectFinder.ScdScl.Substations)
            {
                // Substations are copied whole here and trimmed only after Complete, because the
                // trimming relies on resolved LNode references.
                CopySclContainer(substation, cidSCL);
            }

            // Copy the referenced IEDs and store the scd ExtRef elements.
            SclExtRef[] scdExtRefs;
            SclIED[] cidReferencedIEDs;
            // The ExtRefs stay SCD objects; later steps match them to CID elements through their
            // id path or iedName.
            CopyReferencedScdIEDs(scdIED, cidSCL, out cidReferencedIEDs, out scdExtRefs);

            // Copy additional clock masters for correct GOOSE/SMV timing
            // Do this after IED strippung to avoid remnant clock masters
            // that do not have originally been included
            CopyAdditionalClockmasters(cidSCL);

            // Copy the data type templates (CIDExtraction section)
            CopySclContainer(SclObjectFinder.ScdScl.DataTypeTemplates, cidSCL);
            // Repack the newly introduced LNodeTypes
            cidFile.PackDataTypeTemplates();

            // Complete the file. This operation fixes all kind of references.
            cidFile.Complete();

            // Strip all IED-Sections (MainIED and the referenced IEDs, this means
            // all LN Elements which will not be referenced by one LN Element in
            // another CID file.
            StripIEDSections(cidReferencedIEDs, cidIEDMain, scdExtRefs);

            // Strip the communication Section
            StripCommunicationSection(cidCommunication);

            // Strip all substation sections (routes the command to the bays...)
            //   Pass Parameters: - substation to work on
            //                    - All bays which will be referenced directly or indirectly in a bay (created in this function)
            StripSubstationSections(cidSCL.Substations, cidIEDMain);

            // Strip all LNodes not being referenced by ANY LNBase or having
            // no IEDName. This can happen for external IEDRefs (not subject to
            // local CID export...)
            StripInvalidLNodesSCL(cidSCL);

            // HYPO-1066: Strip Whats'WhysHitems and AlternativeText elements if requested
            if (swapDescAndAlternativeLang)
            {
                AlternativeDescHelpers.StripHItemWhosWhatsWhys(cidSCL);
                // HYPO-2098: Swap Text elements and AlternativeText elements for language option "Use primary SCL-Languages (id)"
                if (AlternativeDescHelpers.IsSipTextExportSwapRequired(cidSCL))
                    AlternativeDescHelpers.SwapSipTextExport(cidSCL);
            }

            // The order matters: copy everything, pack templates, Complete to resolve references,
            // then strip. Stripping before Complete would see null references everywhere and
            // delete too much.
            return cidFile;
        }

        /// <summary>
        /// Each IED that an ExtRef of the main IED points to is copied once. If the main IED has no
        /// ExtRefs, the result is an empty array.
        /// </summary>
        private static void CopyReferencedScdIEDs(SclIED sclMainIED, SclSCL cidSCL, out SclIED[] cidReferencedIEDs, out SclExtRef[] scdExtRefs)
        {
            // Create a list of ExtRef-Elements that are contained within the IED node of the scl main IED Node.
            scdExtRefs = GetAllExtRefs(sclMainIED);

            // Create a list of IEDs for all ExtRef-Elements. Some elements may occur multiple times.
            ArrayList scdReferencedIEDs = GetReferencedScdIEDs(scdExtRefs);

            // Create a list of CID-IEDs, containing all new SSD-Copies
            ArrayList referencedIEDs = new ArrayList();
            foreach (SclIED scdReferencedIED in scdReferencedIEDs)
            {
                SclIED cidReferencedIED = CopySclContainer(scdReferencedIED, cidSCL) as SclIED;
                referencedIEDs.Add(cidReferencedIED);
            }

            // Set the cidReferencedIEDs value
            cidReferencedIEDs = (SclIED[])referencedIEDs.ToArray(typeof(SclIED));
        }

        /// <summary>
        /// Uses the whole-file id path lookup to find out whether a clock access point already
        /// exists in the CID. Only the IEDs that are missing get copied.
        /// </summary>
        private static void CopyAdditionalClockmasters(SclSCL cidSCL)
        {
            SclFile cidFile = ((Scl)cidSCL).Parent as SclFile;

            ArrayList connectedAPs = ClockmasterTools.GetAllClockConnectedAccessPoints();
            foreach (SclConnectedAP cap in connectedAPs)
            {
                // Clock access points that do not resolve cannot be located, so they are skipped.
                if (cap.RefAccessPoint == null) continue;

                SclAccessPoint cidAccessPoint = ((SclContainer)cidFile).GetChildByIdStructArray(((Scl)cap.RefAccessPoint).IdStructArray) as SclAccessPoint;

                // Consider if IED could not be filtered out for GOOSE export, so it does not know this ConnectedAP, but it is referenced.
                // In such a case copy the IED containing the original clockmaster.
                if (cidAccessPoint == null)
                {
                    // The owning IED is copied and then stripped with no ExtRefs, so it keeps no
                    // LNs; only its clock access points survive
                    // DeleteUnusedAccessPointsServersLDevices.
                    SclIED refIED = CopySclContainer(((Scl)cap.RefAccessPoint).Parent, cidSCL) as SclIED;
                    StripIEDSection(refIED, new SclExtRef[] { }, null);
                }
            }
        }

        #endregion

        #region Copy methods section

        /// <summary>
        /// Copies a Scl value attribute to a container. The attribute type and value will be kept.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private static SclValue CopySclAttribute(SclValue original, SclContainer parent)
        {
            // Create Attribute
            SclValue copy = parent.CreateSclValue(original.NameId, -1 /*UseDefaulCreationMode*/);

            // Copy Value
            SclErrorNet error = copy.Copy(original);
            // A failed copy only traces and still returns the new, possibly incomplete, child, so
            // export carries on.
            if (error != SclErrorNet.Success)
                Trace.WriteLine("Error in CID Export. Can not copy Attribute");

            return copy;
        }

        /// <summary>
        /// Copies an SCL container to a parent container. The class types sclvalue an subsequently all elements will be kept.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private static SclContainer CopySclContainer(SclContainer original, SclContainer parent)
        {
            // Create Element
            SclContainer copy = parent.CreateSclContainer(original.ClassId, -1 /*UseDefaulCreationMode*/);

            // Copy Element to new child-element
            SclErrorNet error = copy.Copy(original);
            // Same rule as for attributes: on a copy error the created child stays in the parent.
            if (error != SclErrorNet.Success)
                Trace.WriteLine("Error in CID Export. Can not copy Element");

            return copy;
        }

        /// <summary>
        /// Only attributes and Private, Text and Value child elements are copied. Other header
        /// children, such as History, are left out, so the new header gets a fresh history entry.
        /// </summary>
        private static void CopyAttributesValueTextAndPrivates(SclContainer original, SclContainer copy)
        {
            // Go thrue all attributes of
            foreach (Scl e in original.Children)
            {
                // Copy Attributes
                SclValue eSclValue = e as SclValue;
                if (eSclValue != null)
                {
                    CopySclAttribute(eSclValue, copy);
                    continue;
                }

                // Copy Text-, Private- and Value-Elements
                SclContainer eContainer = e as SclContainer;
                if (eContainer == null)
                {
                    continue;
                }

                // The SclValue test can never match here, because attributes are already handled
                // above and continue.
                if ((e is SclPrivate) || (e is SclText) || (e is SclValue))
                {
                    CopySclContainer(eContainer, copy);
                }
            }
        }

        #endregion

        #region IED - strip section

        /// <summary>
        /// Only the referenced IEDs are stripped; the main IED is passed as context and keeps all
        /// its content.
        /// </summary>
        private static void StripIEDSections(SclIED[] cidReferencedIEDs, SclIED cidMainIED, SclExtRef[] scdExtRefs)
        {
            foreach (SclIED cidIED in cidReferencedIEDs)
            {
                StripIEDSection(cidIED, scdExtRefs, cidMainIED);
            }
        }

        private static void StripIEDSection(SclIED cidIEDToStrip, SclExtRef[] scdExternalReferences, SclIED cidMainIED)
        {
            // Assumes the IED sits directly under SCL, which in turn sits directly under the file.
            SclFile cidFile = (SclFile)((Scl)((Scl)cidIEDToStrip).Parent).Parent;
            ArrayList cidReferencedLNBases = GetReferencedCIDLnBases(scdExternalReferences, cidIEDToStrip, cidFile);
            ArrayList cidAllLNBases = GetAllLNBases(cidIEDToStrip);
            // The data set step extends cidReferencedLNBases in place, so it must run before any
            // deletion that reads that list.
            ArrayList cidUsedDataSets = ExtendReferencedLNBaseWithDataSetContainers(cidAllLNBases, ref cidReferencedLNBases, cidFile);

            // Deletion runs after all references have been collected, because deleting LNs earlier
            // would break the FCDA lookups above.
            DeleteUnusedSclContainers(cidAllLNBases, cidReferencedLNBases);
            DeleteUnusedDataSets(cidReferencedLNBases, cidUsedDataSets);
            DeleteUnusedControlBlocks(cidReferencedLNBases);
            // Runs last so that access points and LDevices emptied by the steps above are removed
            // too.
            DeleteUnusedAccessPointsServersLDevices(cidIEDToStrip);
        }

        #endregion

        #region Communication - strip section

        /// <summary>
        /// Relies on references resolved by Complete; a null reference means the target was not
        /// copied or was stripped.
        /// </summary>
        private static void StripCommunicationSection(SclCommunication cidCommunication)
        {
            foreach (SclSubNetwork subnetwork in cidCommunication.SubNetworks)
            {
                foreach (SclConnectedAP connectedAp in subnetwork.ConnectedAPs)
                {
                    // Check if validrefence to APC Simple reference fails
                    if (connectedAp.RefAccessPoint == null)
                    {
                        ((Scl)connectedAp).Parent.DeleteChild(connectedAp);
                        // Deleting children while the loop runs assumes the collection is a
                        // snapshot array.
                        continue;
                    }

                    // Remove unsubscribed SMVs
                    foreach (SclSMV smv in connectedAp.SMVs)
                    {
                        // An SMV whose control block did not survive the IED strip is dropped.
                        if (smv.RefSampledValueControl == null)
                            ((Scl)smv).Parent.DeleteChild(smv);
                    }

                    // Remove unsubscribed GSE elements (GOOSEs)
                    foreach (SclGSE gse in connectedAp.GSEs)
                    {
                        if (gse.RefGSEControl == null)
                            ((Scl)gse).Parent.DeleteChild(gse);
                    }
               }

                // if all connectedAPs were deleted, the subnetwork can be dropped
                if (subnetwork.ConnectedAPCount == 0)
                    ((Scl)subnetwork).Parent.DeleteChild(subnetwork);
            }
        }

        #endregion

        #region Substation - strip section

        /// <summary>
        /// Power transformers are handled first, because the bays they need have to be known before
        /// voltage levels are trimmed.
        /// </summary>
        private static void StripSubstationSections(SclSubstation[] cidSubstations, SclIED cidIEDMain)
        {
            foreach (SclSubstation cidSubStation in cidSubstations)
            {
                // Bays returned here are kept even when they hold no valid LNode of their own.
                ArrayList cidNecessaryBays = StripPowerTransformers(cidSubStation, cidIEDMain);
                StripFunctions(cidSubStation, cidIEDMain);
                StripVoltageLevels(cidSubStation, cidIEDMain, cidNecessaryBays);
            }
        }

        private static ArrayList StripPowerTransformers(SclSubstation cidSubstation, SclIED cidIEDMain)
        {
            ArrayList cidNecessaryBays = new ArrayList();

            foreach (SclPowerTransformer cidPowerTransformer in cidSubstation.PowerTransformers)
            {
                // check if any lnBase is valid
                ArrayList cidLNodes = GetAllDescendantContainersOfType(cidPowerTransformer, SclClassIdNet.LNODE);
                if (AnyLNodeValid(cidLNodes, cidIEDMain) == false)
                {
                    ((Scl)cidPowerTransformer).Parent.DeleteChild(cidPowerTransformer);
                    continue;
                }

                // add directly referenced bays
                AddDirectlyReferencedBays(cidPowerTransformer, cidIEDMain, ref cidNecessaryBays);
                // A kept transformer also keeps every bay that holds a connectivity node one of
                // its terminals connects to.
                AddIndirectlyReferencedBays(cidPowerTransformer, cidIEDMain, ref cidNecessaryBays);
            }

            return cidNecessaryBays;
        }

        private static void StripFunctions(SclSubstation cidSubstation, SclIED cidIEDMain)
        {
            foreach (SclFunction cidFunction in cidSubstation.Functions)
            {
                // check if any lnBase is valid
                ArrayList cidLNodes = GetAllDescendantContainersOfType(cidFunction, SclClassIdNet.LNODE);
                if (AnyLNodeValid(cidLNodes, cidIEDMain) == false)
                {
                    ((Scl)cidFunction).Parent.DeleteChild(cidFunction);
                    continue;
                }
            }
        }

        /// <summary>
        /// A bay is deleted only when it has no valid LNode and no kept transformer needs it.
        /// </summary>
        private static void StripVoltageLevels(SclSubstation cidSubStation, SclIED cidIEDMain, ArrayList cidNecessaryBays)
        {
            foreach (SclVoltageLevel cidVoltageLevel in cidSubStation.VoltageLevels)
            {
                foreach (SclBay cidBay in cidVoltageLevel.Bays)
                {
                    // check if the bay needs to be kept
                    ArrayList cidLNodes = GetAllDescendantContainersOfType(cidBay, SclClassIdNet.LNODE);
                    if (AnyLNodeValid(cidLNodes, cidIEDMain) == false &&
                        cidNecessaryBays.Contains(cidBay) == false)
                    {
                        ((Scl)cidBay).Parent.DeleteChild(cidBay);
                    }
                }

                // Add Part of HYPO-1422: CID Export: If voltagelevel contains no bays, a default one is to be created instead
                if (cidVoltageLevel.BayCount == 0 && cidSubStation.VoltageLevelCount == 1)
                {
                    // When the only voltage level ends up empty, a uniquely named default bay is
                    // added instead, so the substation keeps one bay. If there are several voltage
                    // levels, empty ones are deleted instead.
                    SclBay defBay = cidVoltageLevel.CreateBay(-1);
                    defBay.name = SclNaming.CreateUniqueChildName(cidVoltageLevel, SclClassIdNet.BAY);
                }
                // If not be removed
                else if (cidVoltageLevel.BayCount == 0)
                    ((Scl)cidVoltageLevel).Parent.DeleteChild(cidVoltageLevel);
            }
        }

        // '<Enhancements [CID124-SCL-V2/SrcFuncLogic]>' For SCL V2 Loss of Type attribute of LNode
        private static void StripInvalidLNodes(SclContainer root)
        {
            // Matches are collected first and removed afterwards, so the child collection is not
            // changed while it is being walked.
            ArrayList lNodesToDelete = new ArrayList();

            foreach (Scl child in root.Children)
            {
                SclContainer childContainer = child as SclContainer;
                if (childContainer == null)
                {
                    continue;
                }

                SclLNode childLNode = childContainer as SclLNode;
                // Recurses into every non-LNode container; an LNode without a resolved LN
                // reference is removed.
                if (childLNode == null)
                    StripInvalidLNodes(childContainer);
                else if (childLNode.RefLNBase == null)
                    lNodesToDelete.Add(childLNode);
            }

            SclDump.EliminateSclElements(lNodesToDelete);
        }

        private static void StripInvalidLNodesSCL(SclSCL root)
        {
            foreach (SclSubstation substation in root.Substations)
                StripInvalidLNodes(substation);
        }

        #endregion

        #region Helper functions

        private static void AddIndirectlyReferencedBays(SclPowerTransformer cidPowerTransformer, SclIED cidIEDMain, ref ArrayList neededBays)
        {
            ArrayList tTerminals = GetAllDescendantContainersOfType(cidPowerTransformer, SclClassIdNet.TERMINAL);
            foreach (SclTerminal cidTerminal in tTerminals)
            {
                if (cidTerminal.RefConnectivityNode == null)
                {
                    continue;
                }

                // Only connectivity nodes directly under a bay count; any other parent is ignored.
                SclBay refBay = ((Scl)cidTerminal.RefConnectivityNode).Parent as SclBay;
                if (refBay == null)
                {
                    continue;
                }

                // This result is not used; the bay is added whatever its LNodes are.
                ArrayList lnodes = GetAllDescendantContainersOfType(refBay, SclClassIdNet.LNODE);

                if (!neededBays.Contains(refBay))
                {
                    neededBays.Add(refBay);
                }

            }
        }

        /// <summary>
        /// Only the first referencing bay not already in the list is added, and the loop stops at
        /// it.
        /// </summary>
        private static void AddDirectlyReferencedBays(SclPowerTransformer cidPowerTransformer, SclIED cidIEDMain, ref ArrayList neededBays)
        {
            // Get all referencing bays
            ArrayList refBays = SclObjectFinder.GetReferencingContainersByType(cidPowerTransformer, SclClassIdNet.BAY);
            if (refBays != null && refBays.Count > 0)
            {
                // Add the first bay not already in the list
                foreach (SclBay refBay in refBays)
                {
                    if (!neededBays.Contains(refBay))
                    {
                        neededBays.Add(refBay);
                        break;
                    }
                }
            }
        }

        private static ArrayList GetReferencedScdIEDs(SclExtRef[] scdExtRefs)
        {
            ArrayList scdReferencedIEDs = new ArrayList();

            foreach (SclExtRef scdExtRef in scdExtRefs)
            {
                SclLNBase sourceLNBase = scdExtRef.RefLNBase;
                // Duplicates are dropped, so each IED appears once no matter how many ExtRefs
                // point into it.
                SclIED refIED = IEDTools.GetParentIed(sourceLNBase);
                if (refIED != null && scdReferencedIEDs.Contains(refIED) == false)
                    scdReferencedIEDs.Add(refIED);
            }

            return scdReferencedIEDs;
        }

        private static SclExtRef[] GetAllExtRefs(SclIED ied)
        {
            ArrayList scdExtRefs = GetAllDescendantContainersOfType(ied, SclClassIdNet.EXTREF);

            return (SclExtRef[])scdExtRefs.ToArray(typeof(SclExtRef));
        }

        /// <summary>
        /// Depth-first search over all containers below root, root excluded. A matching container
        /// is still searched, so nested matches are included as well.
        /// </summary>
        private static ArrayList GetAllDescendantContainersOfType(SclContainer root, SclClassIdNet classId)
        {
            ArrayList list = new ArrayList();

            foreach (Scl child in root.Children)
            {
                SclContainer childContainer = child as SclContainer;
                if (childContainer == null)
                {
                    continue;
                }

                if (child.ClassId == classId)
                    list.Add(childContainer);

                ArrayList descendants = GetAllDescendantContainersOfType(childContainer, classId);

                if (descendants != null && descendants.Count > 0)
                    list.AddRange(descendants);

            }

            return list;
        }

        private static ArrayList GetReferencedCIDLnBases(SclExtRef[] scdExternalReferences, SclIED cidIEDToStrip, SclFile cidFile)
        {
            ArrayList cidReferencedLNBases = new ArrayList();

            foreach (SclExtRef extRef in scdExternalReferences)
            {
                // Only ExtRefs whose iedName equals this IED's name are used.
                if (extRef.iedName.Equals(cidIEDToStrip.name) == false)
                {
                    continue;
                }

                if (extRef.RefLNBase == null)
                {
                    string msg =
                        "CID Export: Invalid ExtRef found, Programming error. Check logic!" +
                        extRef.IdNamePath;
                    Trace.WriteLine(msg);
                    continue;
                }

                // The SCD LN is mapped to its CID copy by id path, because the copies are
                // different objects.
                SclLNBase referencedLNBase =
                    cidFile.GetChildByIdStructArray(extRef.RefLNBase.IdStructArray) as SclLNBase;

                if (referencedLNBase == null)
                {
                    string msg =
                        "CID Export: The source LN for an ExtRef was not found, Programming error. Check logic!" +
                        extRef.RefLNBase.IdNamePath;
                    Trace.WriteLine(msg);
                    continue;
                }

                if (cidReferencedLNBases.Contains(referencedLNBase) == false)
                    cidReferencedLNBases.Add(referencedLNBase);
            }

            return cidReferencedLNBases;
        }

        /// <summary>
        /// Each FCDA goes CID to SCD and back to CID, because the reference of the CID FCDA is not
        /// used. A data set is kept when any of its FCDAs points into a referenced LN.
        /// </summary>
        private static SclDataSet[] GetUsedDataSets(SclLNBase cidLnBase, ArrayList cidReferencedLNs, SclFile cidFile)
        {
            // Create result list
            ArrayList cidUsedDataSets = new ArrayList();

            // Iterate over all data sets to look weather the lnBase needs to be
            // kept.
            foreach (SclDataSet cidDataSet in cidLnBase.DataSets)
            {
                foreach (SclFCDA cidFcda in cidDataSet.FCDAs)
                {
                    // Get the same SCL-FCDA element in the SCD file
                    SclFCDA scdFcda =
                        ((SclContainer)SclObjectFinder.ScdScl.Parent).GetChildByIdStructArray(
                            cidFcda.IdStructArray) as SclFCDA;
                    if (scdFcda == null)
                    {
                        string msg =
                            "CID Export: Internal consistency error. Could not find FCDA in SCD. Programming Error!";
                        Trace.WriteLine(msg);
                        continue;
                    }

                    // Then find the referenced SclLNBase in the original SSD
                    if (scdFcda.RefLNBase == null)
                    {
                        string msg =
                            "CID Export: Internal consistency error. FCDA in SCD has no valid LNRef. Programming Error!";
                        Trace.WriteLine(msg);
                        continue;
                    }

                    // Then find the containing SclLNBase element in the output file
                    SclLNBase cidSource =
                        cidFile.GetChildByIdStructArray(scdFcda.RefLNBase.IdStructArray) as SclLNBase;
                    if (cidSource == null)
                    {
                        string msg =
                            "CID Export: Internal consistency error. Could not find LNBase., Programming Logic error!";
                        Trace.WriteLine(msg);
                        continue;
                    }

                    // look if the LNBase was referenced.
                    if (cidReferencedLNs.Contains(cidSource))
                        cidUsedDataSets.Add(cidDataSet);
                }
            }

            return (SclDataSet[])cidUsedDataSets.ToArray(typeof(SclDataSet));
        }

        private static ArrayList GetAllLNBases(SclIED ied)
        {
            ArrayList cidAllLNBases = new ArrayList();

            // Iterate over all Access points to find all LNBase elements
            foreach (SclAccessPoint ap in ied.AccessPoints)
            {
                ArrayList lns = SclObjectFinder.GetAllLNs(ap);
                cidAllLNBases.AddRange(lns);
            }

            return cidAllLNBases;
        }

        /// <summary>
        /// An empty or null list counts as not valid, so a container without LNodes gets removed.
        /// </summary>
        private static bool AnyLNodeValid(ArrayList lNodes, SclIED cidIEDMain)
        {
            if ((lNodes == null) || (lNodes.Count == 0))
                return false;

            foreach (SclLNode lnode in lNodes)
            {
                // Any resolved reference is enough; the IED check below only runs when this is
                // null, where it always gives false.
                if (lnode.RefLNBase != null)
                    return true;

                if (IsLNodePointingToIED(lnode, cidIEDMain))
                    return true;

            }

            return false;
        }

        /// <summary>
        /// Every LN that a kept data set points to becomes referenced, and so is kept as well.
        /// </summary>
        private static void ExtendReferencedLNBaseWithDataSetsContent(ref ArrayList cidReferencedLNs, SclDataSet[] cidUsedDataSets)
        {
            foreach (SclDataSet cidDataSetC in cidUsedDataSets)
            {
                foreach (SclFCDA fcda in cidDataSetC.FCDAs)
                {
                    if ((fcda == null) || (fcda.RefLNBase == null))
                    {
                        continue;
                    }

                    if (cidReferencedLNs.Contains(fcda.RefLNBase) == false)
                        cidReferencedLNs.Add(fcda.RefLNBase);
                }
            }
        }

        /// <summary>
        /// A single pass in list order: LNs added here are only seen by data sets of LNs that come
        /// later in cidAllLNs.
        /// </summary>
        private static ArrayList ExtendReferencedLNBaseWithDataSetContainers(ArrayList cidAllLNs, ref ArrayList cidReferencedLNs, SclFile cidFile)
        {
            ArrayList cidUsedDataSets = new ArrayList();

            foreach (SclLNBase lnBase in cidAllLNs)
            {
                SclDataSet[] usedDataSets = GetUsedDataSets(lnBase, cidReferencedLNs, cidFile);
                if (usedDataSets.Length == 0)
                    continue;

                cidUsedDataSets.AddRange(usedDataSets);
                ExtendReferencedLNBaseWithDataSetsContent(ref cidReferencedLNs, usedDataSets);

                // Don't forget to add the LNBase containing the data set.
                if (cidReferencedLNs.Contains(lnBase) == false)
                    cidReferencedLNs.Add(lnBase);
            }

            return cidUsedDataSets;
        }

        /// <summary>
        /// Checks if the given LNode has a valid LNRef pointing into the given IED.
        /// This is the case for some IEDs that include reference IEDs in separate substations.
        /// </summary>
        /// <param name="cidLNode">LNode element</param>
        /// <param name="cidIED">Main ied element</param>
        /// <returns>true, if the LNode references an LN of cidIED, false otherwise</returns>
        private static bool IsLNodePointingToIED(SclLNode cidLNode, SclIED cidIED)
        {
            if (cidLNode.RefLNBase == null)
            {
                return false; // If no reference is
                // given, this node should be deleted
            }

            SclIED refIED = IEDTools.GetParentIed(cidLNode.RefLNBase);
            return refIED == cidIED;
        }

        #endregion

        #region DeleteUnusedElements

        private static void DeleteUnusedSclContainers(ArrayList allContainers, ArrayList usedContainers)
        {
            foreach (SclContainer container in allContainers)
            {
                // Membership is tested by reference, so both lists must hold the CID objects.
                if (usedContainers.Contains(container) == false)
                {
                    ((Scl)container).Parent.DeleteChild(container);
                }
            }
        }

        private static void DeleteUnusedDataSets(ArrayList cidNecessaryLNBases, ArrayList cidUsedDataSets)
        {
            foreach (SclLNBase lnBase in cidNecessaryLNBases)
            {
                foreach (SclDataSet dataSet in lnBase.DataSets)
                {
                    // Only data sets of kept LNs are looked at, because data sets of deleted LNs
                    // go along with their LN.
                    if (cidUsedDataSets.Contains(dataSet) == false)
                    {
                        ((Scl)dataSet).Parent.DeleteChild(dataSet);
                    }
                }
            }
        }

        private static void DeleteUnusedReportControls(SclLNBase lnBase)
        {
            foreach (SclReportControl rcb in lnBase.ReportControls)
            {
                // A control block whose data set was deleted loses its reference and is removed.
                if (rcb.RefDataSet == null)
                {
                    ((Scl)rcb).Parent.DeleteChild(rcb);
                }
            }
        }

        private static void DeleteUnusedLogControls(SclLNBase lnBase)
        {
            foreach (SclLogControl lcb in lnBase.LogControls)
            {
                if (lcb.RefDataSet == null)
                {
                    ((Scl)lcb).Parent.DeleteChild(lcb);
                }
            }
        }

        private static void DeleteUnusedGSEControls(SclLN0 ln0)
        {
            foreach (SclGSEControl gcb in ln0.GSEControls)
            {
                if (gcb.RefDataSet == null)
                {
                    ((Scl)gcb).Parent.DeleteChild(gcb);
                }
            }
        }

        private static void DeleteUnusedSampledValueControls(SclLN0 ln0)
        {
            foreach (SclSampledValueControl smvcb in ln0.SampledValueControls)
            {
                if (smvcb.RefDataSet == null)
                {
                    ((Scl)smvcb).Parent.DeleteChild(smvcb);
                }
            }
        }

        private static void DeleteUnusedControlBlocks(ArrayList cidNecessaryLNBases)
        {
            foreach (SclLNBase lnBase in cidNecessaryLNBases)
            {
                DeleteUnusedReportControls(lnBase);
                DeleteUnusedLogControls(lnBase);

                // GSE and sampled value control blocks only exist in LN0, so the other LNs skip
                // these checks.
                SclLN0 ln0 = lnBase as SclLN0;
                if (ln0 == null)
                {
                    continue;
                }

                DeleteUnusedGSEControls(ln0);
                DeleteUnusedSampledValueControls(ln0);
            }
        }

        private static void DeleteUnusedAccessPointsServersLDevices(SclIED cidIEDToStrip)
        {
            foreach (SclAccessPoint accessPoint in cidIEDToStrip.AccessPoints)
            {
                // Also Keep Access Point when IED is clock master
                // and thus might claim clock access timely with no subnetwork

                if ((accessPoint.Server == null) && (accessPoint.LNCount == 0)
                    && (AccessPointTools.IsClock(accessPoint) == false))
                {
                    ((Scl)accessPoint).Parent.DeleteChild(accessPoint);
                    continue;
                }

                if (accessPoint.Server == null)
                {
                    continue;
                }

                foreach (SclLDevice device in accessPoint.Server.LDevices)
                {
                    if (device.LNBaseCount == 0)
                        ((Scl)device).Parent.DeleteChild(device);
                }

                // The same clock rule applies after empty LDevices have been removed.
                if ((accessPoint.Server.LDeviceCount == 0) &&
                    (AccessPointTools.IsClock(accessPoint) == false))
                    ((Scl)accessPoint).Parent.DeleteChild(accessPoint);
            }
        }
        #endregion
    }
}
