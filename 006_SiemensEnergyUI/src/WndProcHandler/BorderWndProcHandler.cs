/*
 * NativeWindow that subclasses an existing window handle and paints a 3D border over the client
 * area after each normal WM_PAINT. The border style is shared by all instances and set once in the
 * static constructor. On WM_DESTROY the handler detaches from the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.WndProcHandler
{
	/// <summary>
	/// Summary description for BorderWndProcHandler.
	/// </summary>
	public class BorderWndProcHandler : NativeWindow
	{
        protected static Color s_Color;
        protected static Border3DStyle s_Style;

        static BorderWndProcHandler()
        {
            s_Color = Wrapper.GetColor(Wrapper.GetColorId("COL_WHITE"));
            s_Style = Border3DStyle.Adjust;
        }

        protected internal BorderWndProcHandler(IntPtr handle)
        {
            this.AssignHandle(handle);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32.Message.WM_DESTROY:
                    // The base handler runs before ReleaseHandle so the window's own procedure
                    // still receives WM_DESTROY.
                    base.WndProc(ref m);
                    this.ReleaseHandle();
                    break;
                case (int)Win32.Message.WM_PAINT:
                    {
                        // Drawing after the base paint puts the border on top of the control's own
                        // content.
                        base.WndProc (ref m);
                        Control ctrl = Control.FromHandle(this.Handle);
                        Graphics g = Graphics.FromHwnd(this.Handle);
                        ControlPaint.DrawBorder3D(g, ctrl.ClientRectangle, s_Style);
                        // The Graphics is disposed right after drawing, so its device context is
                        // not held between paints.
                        g.Dispose();
                        break;
                    }
                default:
                    {
                        base.WndProc (ref m);
                        break;
                    }
            }
        }
	}
}
