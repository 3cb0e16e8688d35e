using System;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Eine Kapselung eines TreeListViewNode-Arrays, in dem einmal die alten (zu kopierenden) 
    /// Nodes stehen, und einmal auch ein Array, in dem die neuen Elemente kopiert sind.
    /// </summary>
    public class CutCopyElements
    {
        /// <summary>
        /// Holds only references to the two arrays. Whoever sets OldNodes and NewNodes decides how
        /// they correspond to each other.
        /// </summary>
        private Siemens.PTD.Controls.TreeListViewNode[] m_OldNodes; // alte Nodes, die kopiert werden sollen
        private Siemens.PTD.Controls.TreeListViewNode[] m_NewNodes; // neue Nodes

        /// <summary>
        /// Der default-Konstruktor für die Klasse
        /// </summary>
        public CutCopyElements()
        {
        }

        /// <summary>
        /// Einfache Properties. Die Bedeutung sollte klar werden, wenn man die Methoden CutIEDAndPasteIntoView, 
        /// bzw. CopyIEDAndPasteIntoView in der Projektansicht liest. Bei diesen wird der Wert entsprechend an 
        /// diese Methode versorgt. 
        /// </summary>
        public Siemens.PTD.Controls.TreeListViewNode[] OldNodes
        {
            get { return m_OldNodes; }
            set { m_OldNodes = value; }
        }
        public Siemens.PTD.Controls.TreeListViewNode[] NewNodes
        {
            get { return m_NewNodes; }
            set { m_NewNodes = value; }
        }
        
    }
}
