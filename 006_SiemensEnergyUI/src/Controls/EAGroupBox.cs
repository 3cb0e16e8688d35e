/*
 * A group box that registers its window handle with Wrapper when the handle is created and
 * unregisters it before the handle is destroyed. It answers message 0x0DCA itself with 4 instead
 * of passing the message on.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
public class EAGroupBox : GroupBox
{
	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		Wrapper.InitializeButton(Handle);
	}


	protected override void OnHandleDestroyed(EventArgs e)
	{
		Wrapper.UnInitializeButton(Handle);

		base.OnHandleDestroyed(e);
	}


	protected override void WndProc(ref Message m) 
	{
		const int WM_WRAPPER_MESSAGE = 0x0DCA;
		
		switch (m.Msg)
		{
			case WM_WRAPPER_MESSAGE:
			{
				m.Result = new IntPtr(4);
				break;
			}

			default:
			{
				base.WndProc(ref m);
				break;
			}
		}
	}
}

}
