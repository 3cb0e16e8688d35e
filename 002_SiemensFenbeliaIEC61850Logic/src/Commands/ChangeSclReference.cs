/*
 * Swaps the target of a reference held by an SCL element as an undoable command: either an
 * SclLNode's logical-node base or an SclTerminal's connectivity node. Initialize records only
 * id-struct paths for the source element and the new target. Execute and Undo resolve those paths
 * to live containers through SclObjectFinder on each call. Execute captures the path of the
 * current target before replacing it. Undo reapplies that path or, when it doesn't resolve to the
 * matching type, clears the reference on the element's REQ_TYPE child, and both raise the
 * item-changed event.
 */
using System;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    [Serializable()]
    public class ChangeSclReference : Command
    {
        private SclIdStructNet[] m_itemPath = null;
        /// <summary>
        /// Filled by Execute only when the element already pointed at a target, so it stays null
        /// for an element that had none.
        /// </summary>
        private SclIdStructNet[] m_oldReferencePath = null;
        private SclIdStructNet[] m_newReferencePath = null;
        private SclNameIdNet m_ReferenceNameId = SclNameIdNet.NONE;
        /// <summary>
        /// Konstruktor für das Command
        /// </summary>
        public ChangeSclReference()
        {
            m_IsUndoable = true;
        }
        /// <summary>
        /// Initialisierung: Hier wird das Command ohne eine Ausführung gefüllt
        /// </summary>
        /// <param name="item">Das Quell Element für die Referenz (das was auf das referenzierte Elemenzt zeigt).</param>
        /// <param name="referenceTarget">Das Ziel der Referenz (liegt meiszt unter IED el.)</param>
        /// <param name="ReferenceNameId">Die Id welche gelesen intepretiert und gesetzt wird im Parent</param>
        /// <returns>Flag ob operation erfolgreich war</returns>
        public bool Initialize(SclContainer item, SclContainer referenceTarget, SclNameIdNet ReferenceNameId)
        {
            // With either argument null, nothing is recorded, all paths stay null and false is
            // returned.
            if (item == null || referenceTarget == null)
                return false;
            m_itemPath = item.IdStructArray;
            m_newReferencePath = referenceTarget.IdStructArray;
            this.m_ReferenceNameId = ReferenceNameId;
            NameStringId = "Commands.ChangeSclReference";
			return true;
		}
        /// <summary>
        /// Ausfürung des Commands
        /// </summary>
        /// <returns>Flag ob operation erfolgreich war</returns>
        public override bool Execute()
        {
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_itemPath);
            SclContainer newReferenceTarget = SclObjectFinder.ResolveIdStructArray(m_newReferencePath);
            // If either path fails to resolve, the command stops before any change, so
            // m_IsExecuted is untouched and no event is raised.
            if (item == null || newReferenceTarget == null)
                return false;
            // The class id picks the reference kind. Any other class id, or a target of the wrong
            // type, falls through without a change but still sets m_IsExecuted, raises the event
            // and returns true. Example: a terminal pointing at connectivity node A, initialized
            // with node B, stores A's path here and then points at B.
            switch (item.ClassId)
            {
                case SclClassIdNet.SclLNode:
                    SclLNBase refLNBase = newReferenceTarget as SclLNBase;
                    SclLNode sclLNodeWithRef = item as SclLNode; 
                    if (sclLNodeWithRef != null && refLNBase != null)
                    {
                        if (sclLNodeWithRef.RefLNBase != null)
                            m_oldReferencePath = sclLNodeWithRef.RefLNBase.IdStructArray;
                        sclLNodeWithRef.RefLNBase = refLNBase;
                    }
                    break;
                case SclClassIdNet.SclTerminal:
                    SclTerminal sclTerminalWithRef = item as SclTerminal;
                    SclConnectivityNode refConnectivityNode = newReferenceTarget as SclConnectivityNode;
                    if (sclTerminalWithRef != null && refConnectivityNode != null)
                    {
                        if (sclTerminalWithRef.RefConnectivityNode != null)
                            m_oldReferencePath = sclTerminalWithRef.RefConnectivityNode.IdStructArray;
                        sclTerminalWithRef.RefConnectivityNode = refConnectivityNode;
                    }
                    break;
            }
            m_IsExecuted = true;
            // notify event
            BasicTools.RaiseItemChangedEvent(item);
			return true;
		}
        /// <summary>
        /// Macht das Command rückgängig.
        /// </summary>
        /// <returns>Flag ob operation erfolgreich war</returns>
        public override bool Undo()
        {
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_itemPath);
            SclContainer oldRef = SclObjectFinder.ResolveIdStructArray(m_oldReferencePath);
            // Only the element has to resolve here; an old path that resolves to nothing leaves
            // oldRef null and takes the clearing branch below.
            if (item == null)
                return false;
            switch (item.ClassId)
            {
                case SclClassIdNet.SclLNode:
                    SclLNBase refLNBase = oldRef as SclLNBase;
                    SclLNode sclLNodeWithRef = item as SclLNode;
                    if (sclLNodeWithRef != null && refLNBase != null)
                        sclLNodeWithRef.RefLNBase = refLNBase;
                    // When there is no previous target of the right type to restore, the REQ_TYPE
                    // child's container reference is set to null instead.
                    if (sclLNodeWithRef != null && refLNBase == null)
                    {
                        SclRef sclRef = item.get_ChildByNameId(SclNameIdNet.REQ_TYPE) as SclRef;
                        if (sclRef != null)
                            sclRef.RefSclContainer = null;
                    }
                    break;
                case SclClassIdNet.SclTerminal:
                    SclTerminal sclTerminalWithRef = item as SclTerminal;
                    SclConnectivityNode refConnectivityNode = oldRef as SclConnectivityNode;
                    if (sclTerminalWithRef != null && refConnectivityNode != null)
                        sclTerminalWithRef.RefConnectivityNode = refConnectivityNode;
                    if (sclTerminalWithRef != null && refConnectivityNode == null)
                    {
                        SclRef sclRef = item.get_ChildByNameId(SclNameIdNet.REQ_TYPE) as SclRef;
                        if (sclRef != null)
                            sclRef.RefSclContainer = null;
                    }
                   break;
            }
            // The recorded paths are kept, so a later Execute captures whatever target is current
            // at that time.
            m_IsExecuted = false;
            BasicTools.RaiseItemChangedEvent(item);
			return true;
		}
    }
}
