/*
 * CheckBox that registers its handle with Wrapper while the handle exists. It answers BM_GETCHECK
 * from the managed CheckState instead of the native control, so callers that send that message get
 * the three-state value WinForms holds.
 */
using System;
using System.Windows.Forms;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EACheckBox.
	/// </summary>
	public class EACheckBox : CheckBox
	{
		public EACheckBox()
		{
		}

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated (e);
            Wrapper.InitializeButton(this.Handle);
        }

        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            Wrapper.UnInitializeButton(this.Handle);
            base.OnHandleDestroyed (e);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32.Message.BM_GETCHECK:
                    {
                        // Indeterminate is tested first, and each of the three CheckState values
                        // maps to one BST_ constant. This message never reaches base.WndProc.
                        if (CheckState == CheckState.Indeterminate)
                            m.Result = new IntPtr ((int)Win32.ButtoState.BST_INDETERMINATE);
                        else if (CheckState == CheckState.Checked)
                            m.Result = new IntPtr ((int)Win32.ButtoState.BST_CHECKED);
                        else
                            m.Result = new IntPtr ((int)Win32.ButtoState.BST_UNCHECKED);
                    }
                    break;
                case (int)Win32.Message.WM_QUERYNEWPALETTE:
                    // Unlike EAButton, palette queries here answer IP_REALIZEPALETTE.
                    m.Result = new IntPtr ((int)Win32.ImagePalette.IP_REALIZEPALETTE);
                    break;
                default:
                    base.WndProc (ref m);
                    break;
            }
        }
	}
}
