using System;
using System.Collections;
using System.Diagnostics;
using Siemens.PTD.CommandHandling;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Undoable composite command. It finds LConnections that are not valid for their network and
    /// splits each invalid allocation, recording sub-commands so that Undo can reverse them.
    /// </summary>
    [Serializable]
    public class SplitInvalidLConnections : CompositeCommand
    {
        /// <summary>
        /// Only the lookup results are excluded from serialization; after deserialization this
        /// field is null, and GetInvalidLConnections would throw.
        /// </summary>
        [NonSerialized]
        private Hashtable   m_LConnHash;
        private int         m_InvalidCounter;
        private int         m_DeletedCounter;
        /// <summary>
        /// Holds a snapshot of every IED's need-update flag, taken at the start of each Execute, so
        /// that Undo can restore the flags exactly.
        /// </summary>
        private Hashtable   m_PreviousUpdateFlags;
        private ArrayList   m_ModifiedDestinationIEDNames;


        /// <summary>
        /// Flattens the per-application lists into one list. The order follows Hashtable
        /// enumeration, which is unspecified.
        /// </summary>
        public ArrayList GetInvalidLConnections()
        {
            ArrayList allInvalidLConnections = new ArrayList();

            foreach (DictionaryEntry de in m_LConnHash)
                allInvalidLConnections.AddRange( (ArrayList)de.Value );

            return allInvalidLConnections;
        }
        public int GetInvalidLConnCounter() { return m_InvalidCounter; }
        public int GetSplittedLConnCounter() { return m_DeletedCounter; }

        public SplitInvalidLConnections()
        {
            m_LConnHash         = new Hashtable();
            m_InvalidCounter    = 0;
            m_DeletedCounter    = 0;

            m_PreviousUpdateFlags = new Hashtable();
            m_ModifiedDestinationIEDNames = new ArrayList();

            NameStringId        = "Commands.SplitInvalidLConnections";

            m_IsUndoable        = true;

            
                PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'SplitInvalidLConnections' wurde erstellt.",
                    "SplitInvalidLConnections.SplitInvalidLConnections");
        }

        private static readonly PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_SplitInvalidLConnections", "Traces vom Kommando DeleteInvalidLConnections");

        /// <summary>
        /// Only collects data and counts; it changes nothing. Returns true when at least one
        /// invalid LConnection exists, so the caller can skip Execute when there is nothing to do.
        /// </summary>
        public override bool Initialize()
        {
            bool retval = false;

            // Search through all subnetworks:
            foreach (SclSubNetwork curSubnetwork in SubnetworkTools.GetAllSubnetworks())
            {
                // Search through all Goose-Applications of each SubNetwork
                foreach (ApplicationBase curApp in GooseApplicationBase.GetApplications(curSubnetwork))
                {
                    // Keyed by application name, so applications with the same name on different
                    // subnetworks share one list.
                    if (! m_LConnHash.ContainsKey(curApp.Name))
                        m_LConnHash.Add(curApp.Name, new ArrayList());
                
                    // Search through all LConnections of each Application
                    foreach (LConnection curLConn in curApp.LConnectionsSubnetworkIndependent)
                    {
                        // Is the LConnection valid?
                        if (curLConn.IsNetworkValid())
                        {
                            continue;
                        }

                        // No, it's an LConnection, that can be splitted.
                        ((ArrayList)m_LConnHash[curApp.Name]).Add(curLConn);
                        // Counts every invalid LConnection across all applications, including
                        // duplicates listed under a shared application name.
                        ++m_InvalidCounter;                       
                        retval = true;
                    }           
                }
            }
            return retval;
        }

        public override bool Execute()
        {
            // Clearing the stack lets Redo, which simply calls Execute again, rebuild the
            // sub-commands instead of piling onto the old ones.
            this.m_commandStack.Clear();

            // Backup current UpdateFlags:
            m_PreviousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

            // go through all subnetworks
            foreach(SclSubNetwork curSubnetwork in SubnetworkTools.GetAllSubnetworks())
            {
                // go through all applications
                foreach (ApplicationBase curApp in GooseApplicationBase.GetApplications(curSubnetwork))
                {
                    // Stops at the first failure. Splits already done stay on the stack and the
                    // flags are not set, so a partial run is left for Undo.
                    if (! SplitAllocations(curApp))
                        return false;
                }
            }

            // Flags are set only after every split has succeeded, and each IED at most once,
            // because the names are stored without duplicates.
            foreach(string iedName in m_ModifiedDestinationIEDNames)
            {
                SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(iedName, true);
            }

            return true;
        }

        public override bool Undo()
        {
            // Flags are restored only if the sub-commands undid successfully; otherwise the
            // current flags are kept.
            bool retVal = base.Undo();

            if (retVal)
            {
                // We need to backup the publish-state and
                // set it explicitly back here, because 
                // otherwise we will miss on every IED that
                // was affected by this command...
                if (m_PreviousUpdateFlags != null)
                    ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_PreviousUpdateFlags);
            }

            return retVal;
        }

        #region private methods

        private bool SplitAllocations(ApplicationBase app)
        {
            if (app == null)
                return false;

            // go through all allocations
            foreach (Allocation curAlloc in AllocTools.GetNormAllocationsSubnetIndependent(app))
            {
                // Is the Allocation valid?
                if (AllLConnectionsValid(curAlloc))
                {
                    // An allocation is left whole when every one of its LConnections is valid; one
                    // invalid connection marks the whole allocation for splitting.
                    continue;    
                }

                // Allocation invalid -> split it...
                if (!ProcessSplitting(app, curAlloc))
                {
                    return false;    
                }
            }
            
            return true;
        }

        private bool ProcessSplitting(ApplicationBase app, Allocation alloc)
        {
            if (app == null || alloc == null)
                return false;

            // Example: with 3 connections and a destination that is not SIPROTEC 4, the first is
            // mutated to private and the other two are removed, so m_DeletedCounter rises by 3.
            LConnection[] lcons = alloc.LConnections;

            int counter = 0;

            bool mustBeReplacedByExtRef = false;         
            if(lcons.Length > 1)
            {
                // There are more than 1 DstAP: 
                // -> then the application is a Server-Application
                // -> src of the application should be an ExtRef
                mustBeReplacedByExtRef = true;
            }

            // A SIPROTEC 4 destination overrides the rule above, so every connection is mutated
            // and none is removed.
            if (alloc.IsDestinationSiprotec4)
            {
                // We have a siprotec 4 IED:
                // Do not touch it; DaRef does not have to be removed
                // (therefore: Siprotec4 stuff is completly no reason for saying it should be splitted
                //  since we have something that CAN BE splitted; but this time we don't want it!)
                mustBeReplacedByExtRef = false;
            }

            foreach(LConnection lconn in lcons)
            { 
                if (!mustBeReplacedByExtRef || counter == 0)
                {
                    // We want to give every LNode an ExtRef,
                    // but do not want to remove ExtRefs!

                    MutateExtRefToPrivate mutExtRefToPrivCmd = new MutateExtRefToPrivate();
                    // Marked as a leaf so that its undo runs through this command's stack.
                    mutExtRefToPrivCmd.IsLeaf = true;
            
                    // The name is read before Execute, because the mutation may replace the
                    // destination object.
                    string dstIedName = lconn.DestinationIEDName;
                    if ( !mutExtRefToPrivCmd.Initialize((SclExtRef)lconn.Destination, app.Name, app.AppType.ToString(), lconn.GetSubnetworkOfDestination()) )
                        return false;
                
                    if (!mutExtRefToPrivCmd.Execute()) 
                        return false;

                    // Removal branches do not add names, so only mutated destinations are flagged
                    // for update.
                    if (!m_ModifiedDestinationIEDNames.Contains(dstIedName))
                        m_ModifiedDestinationIEDNames.Add(dstIedName);

                    // Each command is pushed only after it has executed successfully, so a failed
                    // step is never undone.
                    m_commandStack.Push(mutExtRefToPrivCmd);
                    m_commands.Add(mutExtRefToPrivCmd);
                }
                else
                {     
                    // We have more than one LConnection,
                    // therefore we need to remove 
                    // all othes except the first one
                    // (The LN that must not be removed has counter = 0 !)
                    RecursiveRemoveSclItem remSclItem = new RecursiveRemoveSclItem();
                    remSclItem.IsLeaf = true;
                    
                    if (!remSclItem.Initialize(lconn.Destination))
                        return false;
                
                    if (!remSclItem.Execute())
                        return false;

                    m_commandStack.Push(remSclItem);
                    m_commands.Add(remSclItem);
                }

                counter++;
                // Counts every connection handled, whether it was mutated or removed.
                m_DeletedCounter++;
            }
            
            m_IsExecuted = true;
            return true;
        }

        private bool AllLConnectionsValid(Allocation alloc)
        {
            // A null allocation counts as invalid, and ProcessSplitting then rejects it with
            // false.
            if (alloc == null)
                return false;

            foreach (LConnection lc in alloc.LConnections)
            {
                if (!lc.IsNetworkValid())
                    return false;
            }

            return true;
        }  
        #endregion

        public override bool Redo()
        {
            return Execute();
        }


    }
}
