/*
 * Deletes one SCL control block and can restore it on undo. Initialize records only the block's id
 * path, and Execute resolves that path and branches on its class. A report control is recycled
 * through ControlBlockWard after its connected-AP private is removed, and its LN, data set,
 * buffered flag and application name are stored so Undo can build a new one. A GSE control is
 * removed together with the GSE entries and privates that point to it, using leaf sub-commands on
 * m_commandStack that base.Undo reverses. Redo simply runs Execute again.
 */
using System;
using System.Collections;

using PTD = Siemens.PTD;
using Siprotec = Siemens.Siprotec;
using Syskon = Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using SclTools = Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Helpers = Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to delete a Control Block
    /// </summary>
    [Serializable]
    public class DeleteControlBlock : PTD.CommandHandling.CompositeCommand
    {
		#region (--- constructors - intitalization operations ---)

		/// <summary>
		/// default constructor
		/// </summary>
		public DeleteControlBlock() : base()
        {
            // Every target is held as an id struct array and resolved again in Execute and Undo,
            // so the command keeps no live SCL object between calls.
            m_ControlBlockPath = null;
            m_LnBasePathForReportControl = null;
            m_ConnectedDataSetPath = null;
            m_AppName = string.Empty;
            m_isBufferedApp = false;

            this.m_IsUndoable = true;

            this.NameStringId = @"Commands.DeleteControlBlock";
		}

		#endregion (--- constructors - intitalization operations ---)

		#region (--- private fields ---)

        /// <summary>
        /// id struct describing the Control Block to delete
        /// </summary>
        private Siprotec.SclNET.SclIdStructNet[] m_ControlBlockPath;

        /// <summary>
        /// id struct describing the LN Node containing the control block
        /// </summary>
        private Siprotec.SclNET.SclIdStructNet[] m_LnBasePathForReportControl;

        /// <summary>
        /// id struct describing the dataset referenced by the control block
        /// </summary>
        private Siprotec.SclNET.SclIdStructNet[] m_ConnectedDataSetPath;
        /// <summary>
        /// Holds the first field of the connected-AP private; while it is empty, Undo creates no
        /// private.
        /// </summary>
        private string m_AppName;
        private bool m_isBufferedApp;
		#endregion (--- private fields ---)

        #region (--- command functions ---)

        /// <summary>
        /// initializes the Command
        /// </summary>
        /// <param name="controlBlock">the control block to delete</param>
        /// <returns>true if successful, otherwise false</returns>
        public bool Initialize(Siprotec.SclNET.SclContainer controlBlock)
        {
            if(controlBlock == null)
            {
                return false;
            }

            // Only the path is stored here; the other fields are filled while Execute runs.
            this.m_ControlBlockPath = controlBlock.IdStructArray;

            return true;
        }

        /// <summary>
        /// executes the command
        /// </summary>
        /// <returns>true if successful, otherwise false</returns>
        public override bool Execute()
        {
            Siprotec.SclNET.SclContainer controlBlock =
                SclTools.SclObjectFinder.ResolveIdStructArray(this.m_ControlBlockPath);

            if(controlBlock == null)
            {
                return false;
            }

            // A class id other than these two matches neither case, yet Execute still marks the
            // command executed and returns true.
            switch (controlBlock.ClassId)
            {
                case Siprotec.SclNET.SclClassIdNet.ReportControl:
                    if (!this.DeleteReportControl(controlBlock as Siprotec.SclNET.SclReportControl))
                    {
                        return false;
                    }
                    break;

                case Siprotec.SclNET.SclClassIdNet.GSEControl:
                    if (!this.DeleteGseControl(controlBlock as Siprotec.SclNET.SclGSEControl))
                    {
                        return false;
                    }
                    break;
            }

            m_IsExecuted = true;
            return true;
        }

        /// <summary>
        /// Collects everything Undo needs before removing anything. This step is not pushed on
        /// m_commandStack, so base.Undo cannot reverse it.
        /// </summary>
        private bool DeleteReportControl(Siprotec.SclNET.SclReportControl repControl)
        {
            if(repControl == null)
            {
                return false;
            }

            // Without a logical node parent the method fails before any change is made.
            Siprotec.SclNET.SclLNBase lnBase = repControl.get_Parent(Siprotec.SclNET.SclClassIdNet.LogicalNode) as Siprotec.SclNET.SclLNBase;

            if(lnBase == null)
            {
                return false;
            }

            // A non-null value here sends Undo down the manual report-control branch instead of
            // base.Undo.
            this.m_LnBasePathForReportControl = lnBase.IdStructArray;

            // With no referenced data set the path stays null, and Undo passes a null data set to
            // HandOut.
            if(repControl.RefDataSet != null)
            {
                this.m_ConnectedDataSetPath = repControl.RefDataSet.IdStructArray;
            }

            if(repControl.buffered != null)
            {
                // Compares in upper case against "TRUE", so "true" or "True" gives true and any
                // other text gives false.
                m_isBufferedApp = repControl.buffered.ToUpper() == true.ToString().ToUpper();
            }
            
            Siprotec.SclNET.SclPrivate dataSetPrivate =
                                    GetConnApPrivate(repControl);
            
            if(dataSetPrivate != null)
            {
                // The private is parsed into four fields, matching GetConnApPrivate, which reads
                // fields 1 to 3 as ldInst, LN name and block name.
                this.m_AppName = PrivateTools.Parse(dataSetPrivate, 4)[0];
                // An empty name aborts before the private or the control block is removed.
                if(this.m_AppName == string.Empty)
                {
                    return false;
                }
                // A non-zero result counts as failure, and the control block is left in place.
                if(dataSetPrivate.Parent.DeleteChild(dataSetPrivate) != 0)
                {
                    return false;
                }
            }

            // Runs last, so on every earlier failure the report control stays in the model.
            Helpers.ControlBlockWard.Recycle(repControl);

            return true;
        }

        /// <summary>
        /// Removes the referencing elements first and the GSE control last. Each step is a leaf
        /// RecursiveRemoveSclItem pushed on m_commandStack and added to m_commands. A failing step
        /// returns false, and the removals before it stay done and stacked.
        /// </summary>
        private bool DeleteGseControl(Siprotec.SclNET.SclGSEControl gseControl)
        {
            ArrayList referencingElements = this.GetReferencingElements(gseControl);

            foreach (Siprotec.SclNET.SclContainer container in referencingElements)
            {
                RecursiveRemoveSclItem removeReferencingElement = new RecursiveRemoveSclItem();
                removeReferencingElement.IsLeaf = true;

                if (! removeReferencingElement.Initialize(container))
                {
                    return false;
                }

                if (! removeReferencingElement.Execute())
                {
                    return false;
                }

                this.m_commandStack.Push(removeReferencingElement);
                this.m_commands.Add(removeReferencingElement);
            }

            RecursiveRemoveSclItem removeGooseControl = new RecursiveRemoveSclItem();
            removeGooseControl.IsLeaf = true;

            if (! removeGooseControl.Initialize(gseControl))
            {
                return false;
            }

            if (!removeGooseControl.Execute())
            {
                return false;
            }

            this.m_commandStack.Push(removeGooseControl);
            this.m_commands.Add(removeGooseControl);

            return true;
        }
        /// <summary>
        /// Undo the last execute operation. 
        /// This method intends to take back the last execute operation without losing any information. 
        /// After this method is called, the execute state must be the same as before the execute method call.
        /// </summary>
        /// <returns>true if undo operation is successful</returns>
        public override bool Undo()
        {
            // A null path means no report control was deleted, so reversing the stacked
            // sub-commands is enough.
            if(m_LnBasePathForReportControl == null)
            {
                return base.Undo();
            }

            Siprotec.SclNET.SclLNBase lnBase =
                SclTools.SclObjectFinder.ResolveIdStructArray(
                m_LnBasePathForReportControl) as Siprotec.SclNET.SclLNBase;

            if(lnBase == null)
            {
                return false;
            }

            Siprotec.SclNET.SclDataSet connectedDataSet = null;

            // A data set path that no longer resolves fails the undo. Without any path, null is
            // passed on.
            if(m_ConnectedDataSetPath != null)
            {
                connectedDataSet =
                SclTools.SclObjectFinder.ResolveIdStructArray(m_ConnectedDataSetPath) 
                as Siprotec.SclNET.SclDataSet;

                if(connectedDataSet == null)
                {
                    return false;
                }
            }

            // HandOut returns a new report control under the recorded LN, built from the data set
            // and the buffered flag; it is a different instance from the deleted one.
            Siprotec.SclNET.SclReportControl newRepControl =
                Siemens.Fenbelia.IEC61850Logic.Helpers.ControlBlockWard.HandOut(lnBase, connectedDataSet, m_isBufferedApp);

            if(newRepControl == null)
            {
                return false;
            }

            // A private is recreated only if a name was recorded, and a null result from
            // CreateConnApPrivate is failure.
            if(this.m_AppName != string.Empty &&
                DataSetTools.CreateConnApPrivate(lnBase, m_AppName, newRepControl)
                == null)
            {
                return false;
            }

            m_IsExecuted = false;
            return true;
        }

		/// <summary>
		/// forces the command to redo its operation after it was undone with undo operation
		/// </summary>
		/// <returns>returns true if redo operation completed successfully</returns>
		public override bool Redo()
		{
			// Resolves m_ControlBlockPath again and repeats the whole deletion, so the recorded
			// fields are filled anew.
			return Execute();
		}

        /// <summary>
        /// Returns each GSE that references the control, followed by the GSEControl privates on
        /// that GSE's connected access point that match it. A null control yields an empty list.
        /// </summary>
        private System.Collections.ArrayList GetReferencingElements(Siprotec.SclNET.SclGSEControl gseControl)
        {
            System.Collections.ArrayList retList = new ArrayList();

            if (gseControl == null)
            {
                return retList;
            }

            foreach (Siprotec.SclNET.SclGSE gse in SclObjectFinder.GetReferencingContainersByType(gseControl, Siprotec.SclNET.SclClassIdNet.Gse))
            {
                retList.Add(gse);

                Siprotec.SclNET.SclConnectedAP connectedAP
                    = gse.Parent as Siprotec.SclNET.SclConnectedAP;

                if (connectedAP == null)
                {
                    continue;
                }

                foreach (Siprotec.SclNET.SclPrivate gsePrivate in connectedAP.Privates)
                {
                    if (gsePrivate.type != "Siemens-Application-GSEControl")
                    {
                        continue;
                    }

                    string[] gsePrivatePayload = PrivateTools.Parse(gsePrivate, 4);
                    // For example, a private parsed as [app, "LD1", "cb1", x] matches a GSE with
                    // ldInst "LD1" and cbName "cb1".
                    if (gsePrivatePayload[1] == gse.ldInst 
                        && gsePrivatePayload[2] == gse.cbName)
                    {
                        retList.Add(gsePrivate);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Walks up from the report control to its access point, logical device and logical node,
        /// returning null if any is missing. It then searches the ConnectedAP elements that
        /// reference that access point for a ReportControl private naming the same ldInst, LN id
        /// and block name.
        /// </summary>
        public static Siprotec.SclNET.SclPrivate GetConnApPrivate(Siprotec.SclNET.SclReportControl repControl)
        {
            if(repControl == null)
            {
                return null;
            }

            Siprotec.SclNET.SclAccessPoint ap = repControl.get_Parent(Siprotec.SclNET.SclClassIdNet.AccessPoint) as Siprotec.SclNET.SclAccessPoint;

            if(ap == null)
            {
                return null;
            }

            Siprotec.SclNET.SclLDevice ldev = repControl.get_Parent(Siprotec.SclNET.SclClassIdNet.LogDevice) as Siprotec.SclNET.SclLDevice;

            if(ldev == null)
            {
                return null;
            }

            Siprotec.SclNET.SclLNBase lnBase = repControl.get_Parent(Siprotec.SclNET.SclClassIdNet.LogicalNode) as Siprotec.SclNET.SclLNBase;

            if(lnBase == null)
            {
                return null;
            }

            System.Collections.ArrayList refContainers =
                SclTools.SclObjectFinder.GetReferencingContainersByType(ap, Siprotec.SclNET.SclClassIdNet.Connected);

            foreach(Siprotec.SclNET.SclConnectedAP connAp in refContainers)
            {
                foreach(Siprotec.SclNET.SclPrivate connApPrivate in connAp.Privates)
                {
                    if(connApPrivate.type != "Siemens-Application-ReportControl")
                    {
                        continue;
                    }

                    string[] parsedPrivate = SclTools.PrivateTools.Parse(connApPrivate, 4);

                    string ldInst   = parsedPrivate[1];
                    string lnName   = parsedPrivate[2];
                    string cbName   = parsedPrivate[3];

                    // The first match is returned; any later duplicate is never seen.
                    if(ldInst == ldev.inst && lnName == lnBase.Id && cbName == repControl.name)
                    {
                        return connApPrivate;
                    }
                }
            }

            return null;
        }

        #endregion (--- command functions ---)
    }
}
