using System;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// beinhaltet lediglich einen String zur Anzeige einer Zeichenkette in der Objektverwaltung, <seealso cref = "GlobalizedObject"/>
    /// </summary>
    public class SclContainerAnyString : Siemens.Siprotec.SclNET.SclFile
    {
        
        public string VisibleString
        { get { return m_str; } set { m_str = value; } }
        private string m_str = String.Empty;
        public SclContainerAnyString() 
        {
            
        }
        /// <summary>
        /// Returns the stored text so that any display going through ToString shows it; null if
        /// VisibleString was set to null.
        /// </summary>
        public override string ToString()
        {
            return m_str;
        }
    }
}
