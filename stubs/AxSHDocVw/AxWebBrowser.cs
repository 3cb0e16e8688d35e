// Stands in for the outside library AxSHDocVw (Internet Explorer's ActiveX web browser control).
// It renders nothing: it takes the address it is sent to and shows that address as its text.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        /// <summary>
        /// The saved state of the ActiveX control; kept, not used.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// An ActiveX host takes right-to-left as a flag.
        /// </summary>
        public new bool RightToLeft { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            Text = Convert.ToString(URL);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
