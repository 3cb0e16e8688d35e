/*
 * Lets handlers hand back the dialog that a grid row should open.
 */
namespace Siemens.Energy.UI.Controls
{
    using System.Data;
    using System.Runtime.CompilerServices;

    public class EAProvideDialogEventArgs : EAPropertyGridEventArgs
    {
        private IEAPropertyGridDialog m_Dialog;

        public EAProvideDialogEventArgs(object type, DataTable datasource, EAPropertyGridRow row) : base(type, datasource, row)
        {
        }

        public IEAPropertyGridDialog Dialog
        {
            get
            {
                return this.m_Dialog;
            }
            set
            {
                // Only the first non-null assignment is kept, and it marks the event handled; null
                // and any later value are ignored, so the first handler to answer wins.
                if ((value != null) && !this.m_Handled)
                {
                    this.m_Dialog = value;
                    this.m_Handled = true;
                }
            }
        }
    }
}
