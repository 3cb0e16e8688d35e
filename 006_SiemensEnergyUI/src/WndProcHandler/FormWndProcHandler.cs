/*
 * NativeWindow that subclasses a form's handle and routes every message except WM_DESTROY through
 * Wrapper.FormWndProc. It hands Wrapper the CallWndProc delegate, through which Wrapper can pass a
 * message back to NativeWindow's default processing. Registration with Wrapper happens in the
 * constructor and is undone in ReleaseHandle, which WM_DESTROY also triggers.
 */
using System;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.WndProcHandler
{
	/// <summary>
	/// Summary description for FormWndProcHandler.
	/// </summary>
	public class FormWndProcHandler : NativeWindow
	{
        /// <summary>
        /// The delegate passed to Wrapper is held in this field, so it stays referenced as long as
        /// this handler exists.
        /// </summary>
        private Wrapper.WndProc m_WndProc;

        protected internal FormWndProcHandler(IntPtr handle)
        {
            m_WndProc = new Wrapper.WndProc(CallWndProc);
            this.AssignHandle(handle);
            Wrapper.InitializeForm(this.Handle, m_WndProc, true, true);
        }

        public override void ReleaseHandle()
        {
            // Unregistering comes before base.ReleaseHandle because it needs this.Handle while it
            // is still assigned.
            Wrapper.UnInitializeForm(this.Handle);
            base.ReleaseHandle ();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32.Message.WM_DESTROY:
                    base.WndProc(ref m);
                    this.ReleaseHandle();
                    break;
                default:
                    m.Result = Wrapper.FormWndProc(m.HWnd, m.Msg, m.WParam, m.LParam);
                    break;
            }
        }

        protected IntPtr CallWndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // A new Message is built from the raw arguments, and the Result that base.WndProc sets
            // on it is returned to the caller.
            Message m = Message.Create(hWnd, msg, wParam, lParam);
            base.WndProc(ref m);
            return m.Result;
        }
	}
}
