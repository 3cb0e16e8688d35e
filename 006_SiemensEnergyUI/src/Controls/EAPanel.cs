/*
 * A Panel that answers one particular window message with a fixed result of 12 without passing it
 * on, and sends every other message to the base handler.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
	public class EAPanel : Panel
	{
		public EAPanel()
		{
		}
		protected override void OnHandleCreated(System.EventArgs e) 
		{
			base.OnHandleCreated(e);
		}
		protected override void OnHandleDestroyed(System.EventArgs e) 
		{
			base.OnHandleDestroyed(e);
		}
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			int Msg=m.Msg;
			if(Msg == 3530)
			{
				m.Result=new System.IntPtr(12);
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
}
