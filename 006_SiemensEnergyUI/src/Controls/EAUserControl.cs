/*
 * Gives user controls a window procedure that passes one range of messages up to the parent window
 * instead of handling them itself.
 */
namespace Siemens.Energy.UI.Controls
{
    using Siemens.Energy.Common;
    using System.Windows.Forms;

    public class EAUserControl : UserControl
    {
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x132:
                case 0x133:
                case 0x134:
                case 0x135:
                case 0x136:
                case 0x137:
                case 0x138:
                    // Codes 0x132 through 0x138 are relayed to the parent's handle, and the
                    // parent's reply becomes this control's result; with no parent they get
                    // default handling.
                    if (base.Parent != null)
                    {
                        m.Result = Win32.SendMessage(base.Parent.Handle, m.Msg, m.WParam, m.LParam);
                        return;
                    }
                    base.WndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }
    }
}
