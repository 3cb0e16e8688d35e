using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// <para>
    /// This command changes the content of the SclElement private which holds all lines in consequtive 
    /// Linefeed separated values.
    /// </para>
    /// <para>
    /// If the parameter forceExpand for Initialize is set to true, the command will extend the private with as
    /// many lines as needed to insert the given text in the different line (Separated by LF like before). If 
    /// set to false the command won't get initialized when attempting to place the text in the a new line.
    /// </para>
    /// </summary>
    [Serializable]
    public class ChangePrivateContent : CompositeCommand
    {
        /// <summary>
        /// Zero-based line index into the LF-separated content of the private.
        /// </summary>
        private int m_Pos;

        #region constructors

        public ChangePrivateContent()
        {
            m_PrivatePath = null;
            m_NewText = String.Empty;
            m_OldContent = String.Empty;
            NameStringId = "Commands.ChangePrivateContent";
            m_IsUndoable = true;
        }

        #endregion

        private SclIdStructNet[] m_PrivatePath;
        private string m_NewText;
        private string m_OldContent;

        /// <summary>
        /// Initializes the command instance
        /// </summary>
        /// <param name="priv">
        /// The private where the content should be changed
        /// </param>
        /// <param name="newText">
        /// The text that should replace the given text.
        /// </param>
        /// <param name="pos">
        /// The position (line) where to place the new text within the content.
        /// </param>
        /// <param name="forceExpand">
        /// If set to true the content is extended until there are as many lines (Separated by LF) as needed to 
        /// place the new text in the given line.
        /// </param>
        public bool Initialize(SclPrivate priv, string newText, int pos, bool forceExpand)
        {
            // Negative positions are rejected. A position past the last line is allowed only with
            // forceExpand.
            if (priv == null || pos < 0)
                return false;

            string[] lines = PrivateTools.Split(priv.Content);
            if (!forceExpand && pos >= lines.Length)
                return false;

            m_PrivatePath = ((Scl)priv).IdStructArray;
            m_NewText = newText;
            // The whole content is kept, so Undo restores it exactly, including any lines that
            // Execute appended.
            m_OldContent = priv.Content;
            m_Pos = pos;

            return true;
        }

        public bool Initialize (SclPrivate priv, string newText, int pos)
        {
            // Without forceExpand, the position must fall on an existing line.
            return Initialize(priv, newText, pos, false);
        }

        public override bool Execute()
        {
            SclPrivate priv = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
            if (priv == null)
                return false;

            PrivateTools.ChangeContent(priv, m_Pos, m_NewText);

            return true;
        }

        public override bool Undo()
        {
            SclPrivate priv = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
            if (priv == null)
                return false;

            // Undo writes the content captured at Initialize, not at Execute, so edits made in
            // between are lost.
            priv.Content = m_OldContent;

            return true;
        }
    }
}
