/*
 * Carries a grid event's context to handlers: a caller-supplied type object, the DataTable behind
 * the grid and the affected row, all fixed at construction. Handled can only be read here and
 * changes through the protected field, which derived argument classes can set.
 */
namespace Siemens.Energy.UI.Controls
{
    using System;
    using System.Data;

    public class EAPropertyGridEventArgs : EventArgs
    {
        protected EAPropertyGridRow m_Row;
        /// <summary>
        /// Starts false and stays false unless a subclass changes it.
        /// </summary>
        protected bool m_Handled;
        protected DataTable m_DataSource;
        protected object m_Type;

        public EAPropertyGridEventArgs(object type, DataTable datasource, EAPropertyGridRow row)
        {
            this.m_Type = type;
            this.m_DataSource = datasource;
            this.m_Row = row;
        }

        public DataTable DataSource
        {
            get
            {
                return this.m_DataSource;
            }
        }

        public EAPropertyGridRow CurrentRow
        {
            get
            {
                return this.m_Row;
            }
        }

        public bool Handled
        {
            get
            {
                return this.m_Handled;
            }
        }

        public object Type
        {
            get
            {
                return this.m_Type;
            }
        }
    }
}
