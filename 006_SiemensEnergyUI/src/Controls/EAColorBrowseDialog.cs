/*
 * Puts the Windows Forms color picker behind the IEAPropertyGridDialog contract and keeps one
 * color as an HTML-style string. A caller sets AttributeValue, calls ShowDialog, then reads
 * IsModified and AdditionalData to get the chosen color. The other setters accept their input and
 * discard it.
 */
namespace Siemens.Energy.UI.Controls
{
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class EAColorBrowseDialog : IEAPropertyGridDialog
    {
        /// <summary>
        /// Holds the color as "#RRGGBB"; this default is used until AttributeValue is set.
        /// </summary>
        private string m_ColorValue = "#000000";
        private bool m_IsModified;

        public object AdditionalData
        {
            get
            {
                return this.m_ColorValue;
            }
            set
            {
            }
        }

        public string AttributeValue
        {
            set
            {
                this.m_ColorValue = value;
            }
        }

        public object AvailableValues
        {
            set
            {
            }
        }

        public DataTable CopiedAttributeTable
        {
            set
            {
            }
        }

        public bool IsModified
        {
            get
            {
                return this.m_IsModified;
            }
        }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public Siemens.Energy.UI.Controls.AccessRights AccessRights
        {
            set
            {
            }
        }

        public void Dispose()
        {
        }

        public DialogResult ShowDialog()
        {
            return this.ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window window)
        {
            ColorDialog dialog = new ColorDialog();
            try
            {
                // If the text can't be parsed, FromHtml throws, and the catch falls back to black
                // so the picker still opens.
                dialog.Color = ColorTranslator.FromHtml(this.m_ColorValue);
            }
            catch
            {
                dialog.Color = Color.Black;
            }
            DialogResult result = window != null ? dialog.ShowDialog(window) : dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.m_IsModified = true;
                // Only the red, green and blue bytes are kept, each as two upper-case hex digits,
                // so alpha is dropped; for example R=255, G=128, B=0 gives "#FF8000".
                this.m_ColorValue = string.Format("#{0:X2}{1:X2}{2:X2}", dialog.Color.R, dialog.Color.G, dialog.Color.B);
            }
            dialog.Dispose();
            return result;
        }
    }
}
