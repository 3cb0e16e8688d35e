/*
 * Parks a logical node's report control blocks as serialized private elements and brings them back
 * on demand. Arrest writes a block that carries the predefined marker into a storage private
 * holding its name and its XML. Retour stores a block this way, and Recycle stores it and then
 * deletes the live block. HandOut first tries to release a stored block of the requested buffered
 * kind, recreating it under the node and rebinding it to the data set, and builds a fresh block
 * only when none is stored. Name checks in both directions keep a stored copy and a live block
 * with the same name from being paired. All members are static.
 */
using System;
using System.Globalization;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
    public class ControlBlockWard
    {
        /// <summary>
        /// Prefix for generated names; CreateUniqueControlBlockName appends the lowest free number
        /// to it.
        /// </summary>
        private const string rcString = "newRepCtrl";

        protected ControlBlockWard()
        { }

        /// <summary>
        /// Returns null on null input. If a stored block of the requested kind exists, the result
        /// comes only from Release, even when that yields null, and no new block is created. A new
        /// block is refused for Sip4 devices and for Siemens devices that disallow creation.
        /// </summary>
        public static SclReportControl HandOut(SclLNBase lnBase, SclDataSet connectedDataSet, bool buffered)
        {
            if (lnBase == null || connectedDataSet == null) return null;
            // A stored block takes precedence over the device checks below; those apply only when
            // a new block would be created.
            if (StillPrisonersLeft(lnBase, buffered)) return Release(lnBase, connectedDataSet, buffered);
            SclIED parentIED = lnBase.get_Parent(SclClassIdNet.SCLIEDClassId) as SclIED;

            if (IEDTools.IsSip4Device(parentIED)) return null;
            if (IEDTools.IsSiemensDevice(parentIED) && !IEDTools.IsReportControlBlockCreationAllowed(parentIED)) return null;
            return CreateNew(lnBase, connectedDataSet, buffered);
        }

        /// <summary>
        /// Returns the storage private, or null when the block was not eligible. The live block is
        /// deleted in either case.
        /// </summary>
        public static SclPrivate Recycle(SclReportControl repControl)
        {
            SclPrivate cell = Retour(repControl);
            Vaporize(repControl);
            return cell;
        }

        /// <summary>
        /// Returns whether deletion succeeded; prison is null when the block was not stored.
        /// </summary>
        public static bool Recycle(SclReportControl repControl, out SclPrivate prison)
        {
            prison = Retour(repControl);
            return Vaporize(repControl);
        }

        /// <summary>
        /// Stores only marked blocks whose name is not already held by a storage private of the
        /// same node. The live block is left in place.
        /// </summary>
        public static SclPrivate Retour(SclReportControl repControl)
        {
            if (repControl == null) return null;
            SclPrivate prison = null;
            if (IsGoodOldFellow(repControl) && HasUniqueIdentityWithinLnPrisoners(repControl)) prison = Arrest(repControl);
            return prison;
        }

        /// <summary>
        /// Works only on unmarked blocks: it adds the marker, stores the block, then deletes it.
        /// Null is returned unless all three steps succeed. There is no name-uniqueness check here,
        /// unlike in Retour.
        /// </summary>
        public static SclPrivate BrandAndArrest(SclReportControl repControl)
        {
            if (repControl == null || IsGoodOldFellow(repControl)) return null;

            if (Brand(repControl))
            {
                SclPrivate cell = Arrest(repControl);
                if (cell == null) return null;
                return Vaporize(repControl) ? cell : null;
            }
            return null;
        }

        /// <summary>
        /// Only stored blocks of the requested kind count: buffered ones for true, unbuffered ones
        /// for false.
        /// </summary>
        public static bool StillPrisonersLeft(SclLNBase lnBase, bool buffered)
        {
            if (lnBase == null) return false;
            foreach (SclPrivate cell in lnBase.Privates)
            {
                // A storage private counts only with non-empty content.
                if (cell.type == "Siemens-ControlBlockStorage" && cell.Content != null && cell.Content.Length != 0)
                {
                    // A cell whose content cannot be parsed counts as unbuffered, because
                    // IsPrisonerBuffered returns false for it.
                    if (buffered != IsPrisonerBuffered(cell)) continue;
                    return true;
                }
            }
            return false;
        }

        private static bool IsPrisonerBuffered(SclPrivate cell)
        {
            SclReportControl repC = PeekCell(cell);
            if (repC == null) return false;
            if (repC.buffered == null) return false;
            // Compares case-insensitively with "True", so "true" and "TRUE" match, while "1" or
            // any other text does not.
            if (repC.buffered.ToString().ToUpper(CultureInfo.InvariantCulture) == bool.TrueString.ToUpper(CultureInfo.InvariantCulture)) return true;
            return false;
        }

        public static bool IsGoodOldFellow(SclReportControl repControl)
        {
            if (repControl == null || repControl.PrivateCount == 0) return false;
            foreach (SclPrivate p in repControl.Privates) if (p.type == "Siemens-PredefinedControlBlock") return true;
            return false;
        }

        private static SclReportControl Release(SclLNBase lnBase, SclDataSet connectedDataSet, bool buffered)
        {
            if (lnBase == null || connectedDataSet == null) return null;
            SclPrivate cell = ChooseLuckyPrison(lnBase, buffered);
            if (cell == null) return null;
            SclReportControl repControl = Unlock(cell);
            if (repControl == null) return null;

            // The restored block gets a confRev of 0 and a rebuilt rptID. Its buffered flag is
            // read here by a case-sensitive "true" compare, unlike IsPrisonerBuffered.
            repControl.Complete();
            repControl.RefDataSet = null;
            repControl.RefDataSet = connectedDataSet;
            repControl.confRev = "0";
            repControl.rptID = TextHelper.CreateReportControlReference(repControl, (repControl.buffered == "true"));

            // The storage private is removed only after the copy exists. If removal fails, null is
            // returned although the new block stays under the node.
            return lnBase.DeleteChild(cell) != SclErrorNet.SCL_NO_ERROR ? null : repControl;
        }
        /// <summary>
        /// Content is split into name and XML parts. The XML is parsed into a temporary SCL
        /// container, and its first report control is returned detached from the node. Returns null
        /// unless the cell sits directly under a logical node.
        /// </summary>
        internal static SclReportControl PeekCell(SclPrivate cell)
        {
            if (cell == null || !(cell.Parent is SclLNBase)) return null;
            String[] all = PrivateTools.Parse(cell, 2);
            String s = all[1];
            SclFile fileTemp = new SclFile();
            SclSCL sclTemp = fileTemp.CreateSclContainer(SclClassIdNet.SCLSCLClassId, -1) as SclSCL;
            if (sclTemp.ReadFromString(s, Siprotec.XmlParserNET.FileFormatNet.CURRENT_FILE_FORMAT) != SclErrorNet.SCL_NO_ERROR) return null;
            sclTemp.Complete();
            SclReportControl repC = sclTemp.get_ChildByInstanceIndex(Siemens.Siprotec.SclNET.SclClassIdNet.SCLReportControlClassId, 0) as SclReportControl;
            repC.Complete();
            return repC;
        }

        private static SclReportControl Unlock(SclPrivate cell)
        {
            SclReportControl repC = PeekCell(cell);
            if (repC == null) return null;
            SclLNBase lnB = (SclLNBase)cell.Parent;
            if (lnB == null) return null;
            // Appended at the end (-1) of the node's report controls and filled by copying the
            // temporarily parsed block.
            SclReportControl newRepC = lnB.CreateReportControl(-1);
            if (newRepC == null) return null;
            if (newRepC.Copy(repC) != SclErrorNet.SCL_NO_ERROR) return null;
            newRepC.Complete();
            return newRepC;
        }

        /// <summary>
        /// Buffered requests consider only storage cells named BRCBA or BRCBB, ignoring case.
        /// indexOfFirstBrcb records the last BRCBA seen. Example: the order [BRCBB, BRCBA] gives
        /// index 1 and is reversed, so BRCBA is tried first; [BRCBA, BRCBB] gives index 0 and stays
        /// as it is. Unbuffered requests start from all privates.
        /// </summary>
        private static SclPrivate ChooseLuckyPrison(SclLNBase lnBase, bool buffered)
        {
            System.Collections.ArrayList cellList = new System.Collections.ArrayList();
            int indexOfFirstBrcb = -1;
            if (buffered)
            {
                foreach (SclPrivate privateCell in lnBase.Privates)
                {
                    if (privateCell.type == "Siemens-ControlBlockStorage" && privateCell.Content != null && privateCell.Content.Length != 0)
                    {
                        string[] strDat = SclToolkit.PrivateTools.ParseContent(privateCell.Content, 2);
                        string strNumberBRCB = strDat[0].ToUpper(CultureInfo.InvariantCulture);
                        if (strNumberBRCB == "BRCBA" || strNumberBRCB == "BRCBB")
                        {
                            cellList.Add(privateCell);
                            if (strNumberBRCB == "BRCBA") indexOfFirstBrcb = cellList.Count - 1;
                        }
                    }
                }
                //Look first for BRCBA and later or not at all for BRCBB
                if (indexOfFirstBrcb > 0) cellList.Reverse();
            }
            else
                foreach (SclPrivate prison in lnBase.Privates) cellList.Add(prison);

            // A cell is chosen only if no live report control of the node already uses its stored
            // name and its buffered kind matches.
            foreach (SclPrivate prison in cellList) if (prison.type == "Siemens-ControlBlockStorage" && prison.Content != null && prison.Content.Length != 0 && HasUniqueIdentityWithinLnReptControls(prison))
                {
                    if (buffered != IsPrisonerBuffered(prison)) continue;
                    return prison;
                }
            return null;
        }

        /// <summary>
        /// Returns the first marked block in the node that has no data set bound, or null.
        /// </summary>
        private static SclReportControl FindTheGuyOutsideTheGates(SclLNBase lnBase)
        {
            foreach (SclReportControl repCtrl in lnBase.ReportControls) if (repCtrl.RefDataSet == null && IsGoodOldFellow(repCtrl)) return repCtrl;
            return null;
        }

        private static bool Vaporize(SclReportControl repControl)
        {
            if (repControl == null) return false;
            // True only when the parent reports SCL_NO_ERROR.
            return repControl.Parent.DeleteChild(repControl) == SclErrorNet.SCL_NO_ERROR;
        }

        private static bool Brand(SclReportControl repControl)
        {
            if (repControl == null || IsGoodOldFellow(repControl)) return false;
            // The marker is an empty private appended to the block; its type alone makes
            // IsGoodOldFellow true.
            SclPrivate mark = repControl.CreatePrivate(-1);
            if (mark == null) return false;
            mark.type = "Siemens-PredefinedControlBlock";
            return true;
        }

        public static SclPrivate Arrest(SclReportControl repControl)
        {
            if (repControl == null || !IsGoodOldFellow(repControl)) return null;
            SclLNBase lnBase = repControl.Parent as SclLNBase;
            if (lnBase == null) return null;
            if (repControl.RptEnabled != null && repControl.RptEnabled.ClientLNCount > 0)
            {
                // Client LN entries are removed from the live block before it is serialized, so
                // the stored copy carries none.
                foreach (SclClientLN cln in repControl.RptEnabled.ClientLNs) repControl.RptEnabled.DeleteChild(cln);
            }
            int index = -1;
            // The new private goes in front of the existing privates, or is appended (-1) when
            // there are none.
            if (lnBase.Privates.Length > 0) index = lnBase.Privates[0].Index;
            SclPrivate cell = lnBase.CreateSclContainer(Siemens.Siprotec.SclNET.SclClassIdNet.SCLPrivateClassId, index) as SclPrivate;
            if (cell == null) return null;
            cell.type = "Siemens-ControlBlockStorage";

            int length = SclToolkit.BasicTools.EstimateXmlStringLength(repControl);
            string s = repControl.WriteToString(length, Siprotec.XmlParserNET.FileFormatNet.CURRENT_FILE_FORMAT, false);
            // ComposeContent pairs name and XML in the form that Parse splits back into two parts.
            cell.Content = SclToolkit.PrivateTools.ComposeContent(repControl.name, s);
            return cell;
        }

        private static SclReportControl CreateNew(SclLNBase lnBase, SclDataSet connectedDataSet, bool buffered)
        {
            if (lnBase == null || connectedDataSet == null) return null;
            SclReportControl repControl = lnBase.CreateReportControl(-1);
            if (repControl == null) return null;

            // Example: data set DS1 gives the name Control_DS1. The rptID is built before the
            // buffered attribute is set, so buffered is passed explicitly.
            repControl.name = "Control_" + connectedDataSet.name;
            repControl.rptID = TextHelper.CreateReportControlReference(repControl, buffered);
            repControl.confRev = "0";
            repControl.bufTime = "0";
            repControl.buffered = buffered ? "true" : "false";
            repControl.RefDataSet = connectedDataSet;
            SclTrgOps trgOps = repControl.CreateTrgOps(-1);
            if (trgOps == null) return null;
            trgOps.dchg = "true";
            trgOps.qchg = "true";
            SclOptFields optFields = repControl.CreateOptFields(-1);
            if (optFields == null) return null;
            optFields.seqNum = "true";
            optFields.reasonCode = "true";
            optFields.bufOvfl = "true";
            optFields.dataRef = "true";

            SclRptEnabled rptEnabled = repControl.CreateRptEnabled(-1);
            if (rptEnabled == null) return null;
            rptEnabled.max = "1";

            return repControl;
        }

        /// <summary>
        /// Collects the suffixes of names with the prefix across all logical nodes of the access
        /// point and returns the first positive number not taken. Example: newRepCtrl1 and
        /// newRepCtrl3 exist, so the result is newRepCtrl2. Returns an empty string when there is
        /// no access point.
        /// </summary>
        private static string CreateUniqueControlBlockName(SclLNBase lnBase)
        {
            System.Collections.Specialized.StringCollection reportControlNames = new System.Collections.Specialized.StringCollection();
            SclAccessPoint accessPoint = lnBase.get_Parent(SclClassIdNet.SCLAccessPointClassId) as SclAccessPoint;
            if (accessPoint == null) return string.Empty;
            foreach (SclLNBase lNBase in SclObjectFinder.GetAllLNs(accessPoint))
            {
                foreach (SclReportControl repControl in lNBase.ReportControls)
                {
                    if (repControl.name.StartsWith(rcString)) reportControlNames.Add(repControl.name.Substring(rcString.Length));
                }
            }

            int i = 1;
            for (; reportControlNames.Contains(i.ToString(CultureInfo.InvariantCulture)); i++) { }
            return rcString + i.ToString(CultureInfo.InvariantCulture);
        }

        private static bool HasUniqueIdentityWithinLnPrisoners(SclReportControl repControl)
        {
            SclLNBase lnBase = repControl.Parent as SclLNBase;
            if (lnBase == null) return false;
            foreach (SclPrivate privateCell in lnBase.Privates)
            {
                // Skipped are other types and cells whose content is non-null but empty. A null
                // content is not skipped here.
                if (privateCell.type != "Siemens-ControlBlockStorage" || privateCell.Content != null && privateCell.Content.Length == 0) continue;
                string strName = PrivateTools.Parse(privateCell,2)[0];
                if (strName == repControl.name) return false;
            }
            return true;
        }

        /// <summary>
        /// The reverse check: false when a live report control of the same node already has the
        /// stored name.
        /// </summary>
        private static bool HasUniqueIdentityWithinLnReptControls(SclPrivate prison)
        {
            if (prison == null) return false;
            SclLNBase lnBase = prison.Parent as SclLNBase;
            if (lnBase == null) return false;
            if (prison.type != "Siemens-ControlBlockStorage" || prison.Content != null && prison.Content.Length == 0) return false;
            string strName = PrivateTools.Parse(prison, 2)[0];
            foreach (SclReportControl reportControl in lnBase.ReportControls)
            {
                if (strName == reportControl.name) return false;
            }
            return true;
        }
    }
}
