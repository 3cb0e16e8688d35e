/*
 * Writes the text content of a Private element of a given type under an SCL parent as an undoable
 * command, creating the Private if the parent has none of that type. The parent is stored as an id
 * path and resolved again on every Execute and Undo. Execute keeps the old content and, if it had
 * to create the element, that element's path. Undo uses both to put the old content back and
 * delete the created element. Each successful run raises an item-changed event for the parent.
 */
using System;

using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Operation zum Setzen des Inhalts eines Private-Elements.
    /// </summary>
    [Serializable]
    public class ChangeNetworkPrivates : Command
    {
        /// <summary>
        /// Gates the error traces written when the parent cannot be resolved again or the created
        /// child cannot be deleted.
        /// </summary>
        private TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_ChangeNetworkPrivates",
            "Alle Traces im Zusammenhang mit dem Befehl ChangeNetworkPrivates");

        /// <summary>
        /// Id path of the parent, set by Initialize; Execute and Undo fail when it no longer
        /// resolves.
        /// </summary>
        private SclIdStructNet[] m_parentPath = null;
        private string m_newValue = string.Empty;
        private string m_oldValue = string.Empty;
        private string m_privateType = string.Empty;
        /// <summary>
        /// Path of a Private created by Execute. It stays null when a matching Private already
        /// existed, which tells Undo there is nothing to delete.
        /// </summary>
        private SclIdStructNet[] m_newPrivElementPath = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ChangeNetworkPrivates()
        {
            m_IsUndoable = true;
        }

        /// <summary>
        /// Befehl initialisieren.
        /// </summary>
        /// <param name="parent">Verweis auf das Vaterelement der Private-Elemente</param>
        /// <param name="newValue">Der neue Inhalt</param>
        /// <param name="privateType">Der Typ des Private-Elements</param>
        /// <returns>true bei Erfolg.</returns>
        public bool Initialize(SclContainer parent, string newValue, string privateType)
        {
            if (parent == null)
                return false;
            m_parentPath = parent.IdStructArray;
            // A parent without an id path is rejected, since Execute could not find it again.
            if (m_parentPath == null)
                return false;
            m_newValue = newValue;
            m_privateType = privateType;
            NameStringId = "Commands.ChangeNetworkPrivates";
            return true;
        }

        /// <summary>Setzt den neuen Inhalt des Private-Elements.</summary>
        /// <returns>true bei Erfolg</returns>
        public override bool Execute()
        {
            SclContainer parent = (SclObjectFinder.ResolveIdStructArray(m_parentPath));
            if (parent == null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Ausführen fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "ChangeNetworkPrivates");
                return false;
            }

            SclPrivate priv = null;
            bool result = false;
            bool wasAlreadyDefined = false;
            // Searching for Private of the given type
            foreach (Scl child in parent.Children)
            {
                if (child.IsClass(SclClassIdNet.SclPrivate))
                {
                    priv = (SclPrivate)child;
                    if (priv == null) return false;
                    // The type match is case-sensitive. Every Private of that type gets the new
                    // value, and m_oldValue keeps the content of the last one matched.
                    if (priv.type == m_privateType)
                    {
                        m_oldValue = priv.Content;
                        priv.Content = m_newValue;
                        wasAlreadyDefined = true;
                        result = true;
                    }
                }

            }
            // No Private of this type existed, so one is created under the parent and its path is
            // saved for Undo.
            if (wasAlreadyDefined == false)
            {
                priv = (SclPrivate)parent.CreateSclContainer(SclClassIdNet.SclPrivate, -1);
                if (priv == null) return false;
                priv.type = m_privateType;
                priv.Content = m_newValue;
                result = true;
                // Save inserted element. Perhaps needed for undo if private did not exist previously
                m_newPrivElementPath = priv.IdStructArray;
                if (m_newPrivElementPath == null) return false;
            }

            BasicTools.RaiseItemChangedEvent(parent);
            m_IsExecuted = true;
            return result;
        }

        /// <summary>Ermöglicht Rückgängigmachen dieser Operation.</summary>
        /// <returns>true bei Erfolg</returns>
        public override bool Undo()
        {
            SclContainer parent = (SclObjectFinder.ResolveIdStructArray(m_parentPath));
            if (parent == null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "ChangeNetworkPrivates");
                return false;
            }

            SclPrivate priv;
            // Alten Wert instandsetzen
            foreach (Scl child in parent.Children)
            {
                if (child.IsClass(SclClassIdNet.SclPrivate))
                {
                    priv = (SclPrivate)child;
                    if (priv == null) return false;
                    // Every Private of the type, including one that Execute created, gets the
                    // saved old value back.
                    if (priv.type == m_privateType)
                        priv.Content = m_oldValue;
                }

            }
            // Falls neuer Wert vorher nicht existierte löschen
            SclContainer privElem;
            SclErrorNet err;
            // A Private created by Execute is removed again, leaving the parent's children as
            // before; a failed delete ends Undo with false.
            if (m_newPrivElementPath != null)
            {
                privElem = SclObjectFinder.ResolveIdStructArray(m_newPrivElementPath);
                if (privElem == null) return false;             // SCL ungültig
                err = parent.DeleteChild(privElem);
                if (err != SclErrorNet.SCL_OK)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen. Das Kind konnte nicht gelöscht werden", "ChangeNetworkPrivates");
                    return false;
                }
            }

            BasicTools.RaiseItemChangedEvent(parent);
            m_IsExecuted = false;
            return true;
        }
    }
}
