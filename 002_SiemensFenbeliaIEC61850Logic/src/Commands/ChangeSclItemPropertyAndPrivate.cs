/*
 * Combines a change of one line in a matching Private element with a change of an SCL item
 * property in one undoable composite command, and saves and restores IED update flags around it.
 * Initialize finds the Private of a GSE or report control that matches the data set. It enqueues a
 * ChangePrivateContent for that Private before a ChangeSclItemProperty for the item, and fails if
 * either sub-command fails to initialize. Execute snapshots the update flags through UpdateHelper
 * before running the sub-commands, and Undo restores them after the sub-commands are undone.
 */
using System;
using System.Collections;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to change some properties of an SclItem
    /// </summary>
    [Serializable]
    public class ChangeSclItemPropertyAndPrivate : CompositeCommand
    {
        static private TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_ChangeSclItemPropertyAndPrivate", "Alle Traces das Kommando ChangeSclItemPropertyAndPrivate betreffend.");
        private Hashtable m_previousUpdateFlags;
        private SclIdStructNet[] m_dataSetPath;
        private string m_applicationName;
        private string m_applicationNameParent;
        private SclIdStructNet[] m_subnetPath;
        private SclIdStructNet[] m_sclItemPath;

        public ChangeSclItemPropertyAndPrivate()
        {
            m_IsUndoable = true;
            NameStringId = "Commands.ChangeSclItemPropertyAndPrivate";
        }

        public bool Initialize(SclContainer item, string newValue, SclNameIdNet NameId,
            string newText, int pos, bool forceExpand,
            ApplicationBase app, SclDataSet dataSet, string parentName, SclSubNetwork subnet)
        {
            // item, app and dataSet are required; subnet may be null and is passed on unchanged to
            // the application lookup.
            if (item == null || app == null || dataSet == null)
            {
                return false;
            }

            m_dataSetPath = ((Scl)dataSet).IdStructArray;
            m_sclItemPath = ((Scl)item).IdStructArray;

            if (subnet != null)
                m_subnetPath = ((Scl)subnet).IdStructArray;

            m_applicationName = app.Name;
            m_applicationNameParent = parentName;

            // get parent private and initialize change command for that
            SclPrivate privParent = null;

            ArrayList reports;
            // Whether the parent application is GOOSE decides the search: GSE privates for a GOOSE
            // parent, and report control privates for any other or unresolved parent.
            ApplicationBase appParent = ApplicationBase.GetApplicationByName(subnet, m_applicationNameParent);
            if (appParent != null && appParent.IsGOOSE)
                reports = DataSetTools.FindMatchingPrivateGSEs(dataSet);
            else
                reports = DataSetTools.FindMatchingPrivateReportCtrls(dataSet);

            // Only the first match is used; with no match, no Private change is enqueued.
            if (reports.Count > 0)
                privParent = reports[0] as SclPrivate;

            bool res = false;
            // change private if it exist and the item is not a data set
            if (item.ClassId != SclClassIdNet.eType_DataSet && privParent != null)
            {
                ChangePrivateContent changeContOfParent = new ChangePrivateContent();
                res = changeContOfParent.Initialize(privParent, newText, pos, forceExpand);
                if (!res)
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "ChangePrivateContent(): Kommando-Initialize ist fehlgeschlagen...");
                    return false;
                }

                EnqueueCommand(changeContOfParent);
            }

            ChangeSclItemProperty changeSclItemProperty = new ChangeSclItemProperty();
            res = changeSclItemProperty.Initialize(item, newValue, NameId);
            if (!res)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "ChangeSclItemProperty(): Kommando-Initialize ist fehlgeschlagen...");
                return false;
            }

            EnqueueCommand(changeSclItemProperty);

            return true;
        }

        public override bool Execute()
        {
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_sclItemPath);
            if (item != null)
                m_previousUpdateFlags = UpdateHelper.HandleUpdateFlagsExecuteIED(item);

            bool retval;
            retval = base.Execute();

            if (retval && item != null)
                m_sclItemPath = ((Scl)item).IdStructArray;

            return retval;
        }

        public override bool Undo()
        {
            // The item is resolved before base.Undo, using the path stored by Execute.
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_sclItemPath);
            
            bool retval;
            retval = base.Undo();

            if (retval)
            {
                // Flags are written back only when the sub-commands were undone successfully.
                if (item != null)
                    UpdateHelper.HandleUpdateFlagsUndoIED(item, m_previousUpdateFlags);

                // Only runs when item was resolved.
                if (item != null)
                    m_sclItemPath = ((Scl)item).IdStructArray;
            }
            
            return retval;
        }

        public override bool Redo()
        {
            return Execute();
        }

        private string GetIedName()
        {
            // Returns an empty string when the item path no longer resolves.
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_sclItemPath);
            string iedName = String.Empty;

            if (item !=null)
                iedName = IEDTools.GetParentIedName(item);

            return iedName;
        }
    }
}
