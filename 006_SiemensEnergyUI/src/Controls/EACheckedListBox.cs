/*
 * CheckedListBox with owner-drawn fixed-height items and no integral height, which toggles a check
 * on a single click. Its handle is registered with Wrapper between creation and destruction.
 * BorderStyle, ForeColor, BackColor and Font ignore every assignment, so they always report the
 * base control's values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EACheckedListBox.
	/// </summary>
	public class EACheckedListBox : CheckedListBox
	{
        public EACheckedListBox()
        {
            // With IntegralHeight off, the box can take any height instead of snapping to whole
            // rows.
            this.IntegralHeight = false;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            CheckOnClick = true;
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated (e);
            Wrapper.InitializeListBox (this.Handle);
        }

        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            Wrapper.UnInitializeListBox (this.Handle);
            base.OnHandleDestroyed (e);
        }

        public new BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { }
        }

        public override Font Font
        {
            get { return base.Font; }
            set { }
        }

	}
}
