/*
 * A label that registers its handle with Wrapper's static-control setup when the handle is created
 * and unregisters it while the handle is still valid. It answers message 0x0DCA with 10 without
 * base processing.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Siemens.Energy.UI.Controls
{
public class EALabel : Label
{

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		Wrapper.InitializeStatic(Handle);
	}


	protected override void OnHandleDestroyed(EventArgs e)
	{
		Wrapper.UnInitializeStatic(Handle);

		base.OnHandleDestroyed(e);
	}


	protected override void WndProc(ref Message m)
	{
		const int WM_WRAPPER_MESSAGE = 0x0DCA;

		switch (m.Msg)
		{
			case WM_WRAPPER_MESSAGE:
			{
				m.Result = new IntPtr(10);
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
