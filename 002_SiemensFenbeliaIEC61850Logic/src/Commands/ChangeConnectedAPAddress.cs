using System;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to change the value of a P Element which is a child of a ConnectedAP
    /// It assumes that the value can be stored in an existing P of this ConnectedAP 
    /// or a new P element has to be created, if there is no P of the according type.
    /// </summary>
    [Serializable]
    public class ChangeConnectedAPAddress : Command
    {
        /// <summary>
        /// Not static, unlike the other commands, so each instance creates its own switch.
        /// </summary>
        private TraceSwitch s_traceSwitch =
            new TraceSwitch("FENBELIA_IEC61850Logic_ChangeConnectedAPAddress", "Alle Traces im Zusammenhang mit dem Befehl ChangeConnectedAPAddress");

        /// <summary>
        /// The parent is kept as an id path and resolved again on each Execute and Undo.
        /// </summary>
        SclIdStructNet[] m_parentPath = null;
        string m_newValue = string.Empty;
        string m_oldValue = string.Empty;
        string m_addrType = string.Empty;
        SclIdStructNet[] m_newAddrElementPath = null;
        /// <summary>
        /// Update flags from before Execute, handed back to restore them on Undo.
        /// </summary>
        Hashtable m_previousUpdateFlags = null;

        /// <summary>Constructor</summary>
        public ChangeConnectedAPAddress()
        {
            m_IsUndoable = true;
        }

        /// <summary>
        /// Initializes this object with the ConnectedAP and the Value which shal dbe set.
        /// </summary>
        /// <param name="parent">this is a connected AP object</param>
        /// <param name="newValue">New Value (string)</param>
        /// <param name="addrType">type of the new Value to be inserted / updated</param>
        /// <returns>success</returns>
        public bool Initialize(SclContainer parent, string newValue, string addrType)
        {
            if (parent == null)
                return false;

            m_parentPath = parent.IdStructArray;
            // This second null test repeats the first one, so the early return above already
            // covers it.
            if (parent == null)
                return false;

            m_newValue = newValue;
            m_addrType = addrType;
            NameStringId = (@"Commands.ChangeConnectedAPAddress");
            return true;
        }

        /// <summary>
        /// Command has to be executed the first time.
        /// Goes through all childs of the ConnectedAP
        /// if a p element is found which has the right type a new value is set
        /// if no p element if found a new one is created and ordered on the right place
        /// </summary>
        /// <returns>successful execution</returns>
        public override bool Execute()
        {
            SclContainer parent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
            if (parent == null)
                return false;

            bool valueHasBeenSet = false;
            bool pFound = false;
            SclP pElement = null; 
               
            // go through all childen to find the item of the requested type
            foreach(Scl item in parent.Children)
            {
                if (item == null)
                    return false;

                if (item.IsClass(SclClassIdNet.P))
                {
                    pElement = (SclP)item;
                    if (pElement == null)
                        return false;

                    // Every P of the matching type is overwritten. With duplicates, m_oldValue
                    // keeps only the last old content.
                    if (pElement.type == m_addrType)
                    {
                        m_oldValue = pElement.Content;
                        pElement.Content = m_newValue;
                        pFound = true;
                        valueHasBeenSet = true;
                    }
                }
            }
            // if no p item of the requested type was found yet a new one has to be created.
            if (!pFound)
            {
                // The new P goes at position -1. Its path is stored so Undo can delete exactly
                // this element.
                pElement = (SclP)parent.CreateSclContainer(SclClassIdNet.P, -1);
                if (pElement == null)
                    return false;
                pElement.type = m_addrType;
                pElement.Content = m_newValue;
                
                valueHasBeenSet = true;
                m_newAddrElementPath = pElement.IdStructArray;
                if (m_newAddrElementPath == null)
                    return false;

            }

            BasicTools.RaiseItemChangedEvent(parent);
            // The flags are taken from the parent's own parent as a connected access point. If
            // that cast gives null, it is passed on as null.
            m_previousUpdateFlags = ClockmasterTools.SetUpdateFlagsInclClockmasterParaChanged(parent.Parent as SclConnectedAP);

            m_IsExecuted = true;
            // Always true at this point, because both paths set the value before returning.
            return valueHasBeenSet;
        }


        /// <summary>
        /// Undo the execution of this command.
        /// if the p element was updated then update it
        /// if a new p element was created then its deletion is essential
        /// </summary>
        /// <returns>successful undo</returns>
        public override bool Undo()
        {
            SclContainer parent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
            if (parent == null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, @"Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "ChangeConnectedAPAddress");
                return false;
            }

            SclP pElement = null;

            // m_oldValue is written back first, even into an element that Undo deletes next. When
            // Execute created the P, m_oldValue is still empty.
            foreach (Scl item in parent.Children)
            {
                if (item.IsClass(SclClassIdNet.P))
                {
                    pElement = (SclP)item;
                    if (pElement == null)
                        return false;

                    if (pElement.type == m_addrType)
                        pElement.Content = m_oldValue;
                }
            }

            // Set only when Execute created the P. The element is then deleted so the parent goes
            // back to having no address of this type.
            if (m_newAddrElementPath != null)
            {
                SclContainer addedElement = SclObjectFinder.ResolveIdStructArray(m_newAddrElementPath);
                if (addedElement == null)
                    return false;

                SclErrorNet error = parent.DeleteChild(addedElement);
                if (error != SclErrorNet.no_Error)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, @"Rückgängig fehlgeschlagen. Das Kind konnte nicht gelöscht werden", "ChangeConnectedAPAddress");
                    return false;
                }
            }

            BasicTools.RaiseItemChangedEvent(parent);

            // Restores the update flags taken in Execute, after the model has been restored.
            AccessPointTools.RestorePreviousUpdateState(m_previousUpdateFlags);

    
            m_IsExecuted = false;
            return true;
        }
    }
}
