/*
 * Button that registers its window handle with Wrapper for the handle's lifetime and answers
 * BM_GETIMAGE icon requests itself from the Image property. The icon is built from a Bitmap copy
 * of Image on the first request after Image changes. It is kept in m_ImageHandle and destroyed
 * when Image changes again or the control is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EAButton.
	/// </summary>
	public class EAButton : Button
	{
		public EAButton ()
		{
		}

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated (e);
            // Registration runs after base creation so Handle is the new window. The matching
            // UnInitializeButton runs before base destruction, while the handle is still valid.
            Wrapper.InitializeButton(this.Handle);
        }

        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            Wrapper.UnInitializeButton(this.Handle);
            base.OnHandleDestroyed (e);
        }

        protected override void Dispose(bool disposing)
        {
            CleanIconHandle ();
            base.Dispose (disposing);
        }

        private void CleanIconHandle()
        {
            if (m_ImageHandle != IntPtr.Zero)
            {
                Win32.DestroyIcon(m_ImageHandle);
                m_ImageHandle = IntPtr.Zero;
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32.Message.BM_GETIMAGE:
                    {
                        // Only icon requests get an answer; other image types return here without
                        // reaching base.WndProc.
                        if (m.WParam.ToInt32() != (int)Win32.ButtonImageType.IMAGE_ICON)
                            return;
                        // The comparison is by reference, so assigning the same Image object again
                        // reuses the cached icon instead of building a new one.
                        if (m_ImageOld != this.Image)
                        {
                            CleanIconHandle ();
                            m_ImageOld = this.Image;
                            if (m_ImageOld != null)
                            {
                                m_Bitmap = new Bitmap (m_ImageOld);
                                m_ImageHandle = m_Bitmap.GetHicon ();
                            }
                            else
                                m_Bitmap = null;
                        }
                        m.Result = m_ImageHandle;
                        break;
                    }
                case (int)Win32.Message.WM_QUERYNEWPALETTE:
                    m.Result = new IntPtr ((int)Win32.ImagePalette.IP_DEFAULT);
                    break;
                default:
                    base.WndProc (ref m);
                    break;
            }
        }

        private Image m_ImageOld = null;
        private Bitmap m_Bitmap = null;
        private IntPtr m_ImageHandle = IntPtr.Zero;
	}
}
