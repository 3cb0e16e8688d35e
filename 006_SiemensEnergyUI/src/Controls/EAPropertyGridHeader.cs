using System;
using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Energy.UI.Controls
{
    /// <summary>
    /// Clickable header of a category. It draws an open/closed arrow and the category title through
    /// a LinkLabel, and reports toggle requests to its owner instead of changing state itself.
    /// </summary>
    public class EAPropertyGridHeader : Panel
    {
        #region Members

        /// <summary>
        /// String formating for drawing text.
        /// </summary>
        static private StringFormat s_StringFormat = null;

        /// <summary>
        /// Background color of panel.
        /// </summary>
        static private Color s_BackColor = Color.Transparent;

        /// <summary>
        /// Normal color to draw (overwritten by Header forecolor).
        /// </summary>
        static private Color s_ForeColorNormal = Color.Transparent;

        /// <summary>
        /// Hoover color to draw.
        /// </summary>
        static private Color s_ForeColorHoover = Color.Transparent;

        /// <summary>
        /// Linklabel for error display.
        /// </summary>
        private LinkLabel m_LinkLabel;

        /// <summary>
        /// Boolean value indicating if this element is currently open or close.
        /// True - open, false - closed.
        /// </summary>
        private bool m_Open = true;

        #endregion

        #region Events

        /// <summary>
        /// Event when one category in the propertygridview changed (color, font...).
        /// </summary>
        internal event EventHandlerCategoryChanged CategoryChanged;

        /// <summary>
        /// Get or set the IsOpen value, for opened or closed categories.
        /// Categories with open state have a down arrow, categories with closed state have a right pointing arrow.
        /// </summary>
        internal bool IsOpen
        {
            get
            {
                return this.m_Open;
            }
            set
            {
                if (this.m_Open != value)
                {
                    this.m_Open = value;
                }
            }
        }

        /// <summary>
        /// This event is fired, if the user switches between the states of the categories (that means, 
        /// close an opened category or open a closed category).
        /// </summary>
        internal event EventHandler CategoryStatusChanged;

        #endregion

        #region publicMethods

        /// <summary>
        /// Create object with defaults.
        /// </summary>
        public EAPropertyGridHeader()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            m_LinkLabel = new LinkLabel();
            m_LinkLabel.TextAlign = ContentAlignment.MiddleLeft;
            m_LinkLabel.Dock = DockStyle.Fill;
            m_LinkLabel.Paint += On_LinkLabel_Paint;
            m_LinkLabel.MouseEnter += On_LinkLabel_MouseEnter;
            m_LinkLabel.MouseLeave += On_LinkLabel_MouseLeave;
            m_LinkLabel.LinkClicked += On_LinkLabel_LinkClicked;
            m_LinkLabel.Enter += On_LinkLabel_Enter;
            m_LinkLabel.LostFocus += On_LinkLabel_LostFocus;
            m_LinkLabel.KeyDown += On_LinkLabel_KeyDown;
            m_LinkLabel.TabIndex = 0;
            this.TabStop = true;
            // A 20-pixel left margin keeps the label clear of the arrow, which is drawn between x
            // = 2 and 14.
            this.DockPadding.Left = 20;
            this.Text = "Taskcard Header (no text set)";
            this.CausesValidation = false;
            this.ResizeRedraw = false;
            this.BackColor = EAPropertyGridHeader.s_BackColor;
            this.ForeColor = EAPropertyGridHeader.s_ForeColorNormal;
            this.ResizeRedraw = false;
            // The height of 17 matches the category's base height and stripe width.
            this.Height = 17;
            this.Dock = DockStyle.Top;

            this.Controls.Add(m_LinkLabel);
        }

        #region Paint

        /// <summary>
        /// Fired if linklabel has to be redrawn.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_LinkLabel_Paint(object sender, PaintEventArgs e)
        {
            LinkLabel linklabel = sender as LinkLabel;
            if (linklabel != null)
            {
                Brush brush = new SolidBrush(this.ForeColor);

                Rectangle rect = new Rectangle(new Point(0, 0), linklabel.Size);
                // The text box is shortened by 3 pixels so the focus underline drawn at its bottom
                // stays visible.
                rect.Height -= 3;

                e.Graphics.Clear(this.BackColor);
                e.Graphics.DrawString(this.Text,
                                      this.Font,
                                      brush,
                                      rect,
                                      s_StringFormat
                                     );

                // draw underline as focus indicator

                if (linklabel.Focused)
                {
                    // The underline spans only the measured text width, not the full label.
                    SizeF textSize = e.Graphics.MeasureString(this.Text, this.Font, rect.Width, s_StringFormat);
                    float h = rect.Bottom - 1;
                    float w = textSize.Width;
                    e.Graphics.DrawLine(new Pen(this.ForeColor, 1), 0f, h, w, h);
                }
            }
        }

        /// <summary>
        /// Redraw this control, in this case a triangle to display close or open state.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush brush = new SolidBrush(this.ForeColor);
            Point[] drawpoints = new Point[4];

            if (this.IsOpen)          // open -> draw arrow down
            {
                // The arrow points are offset by this control's Left and Top, which are 0 while it
                // is docked at the top of its category.
                drawpoints[0] = new Point(this.Left + 2, this.Top + 8);
                drawpoints[1] = new Point(this.Left + 14, this.Top + 8);
                drawpoints[2] = new Point(this.Left + 8, this.Top + 14);
                drawpoints[3] = drawpoints[0];
            }
            else        // closed -> draw arrow to the right
            {
                drawpoints[0] = new Point(this.Left + 8, this.Top + 2);
                drawpoints[1] = new Point(this.Left + 14, this.Top + 8);
                drawpoints[2] = new Point(this.Left + 8, this.Top + 14);
                drawpoints[3] = drawpoints[0];
            }

            e.Graphics.FillPolygon(brush, drawpoints);
        }
        #endregion

        #region Colorchange

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover colour applies only over the arrow hit box.
            this.ForeColor = this.HitTestToogleButton(e) ? EAPropertyGridHeader.s_ForeColorHoover : EAPropertyGridHeader.s_ForeColorNormal;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ForeColor = EAPropertyGridHeader.s_ForeColorNormal;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A click toggles only when released inside the arrow box. Clicks on the text go
            // through LinkClicked.
            if (this.HitTestToogleButton(e))
            {
                this.ToggleCardStatus();
            }
        }

        /// <summary>
        /// Need to redraw in the new size.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Refresh();
        }
        #endregion

        #region Text

        /// <summary>
        /// Sets or gets the text that is displayed in the linklabel.
        /// </summary>
        public override string Text
        {
            get
            {
                if (this.m_LinkLabel == null)
                {
                    return String.Empty;
                }
                return this.m_LinkLabel.Text;

            }
            set
            {
                if (this.m_LinkLabel != null)
                {
                    this.m_LinkLabel.Text = value;
                }
            }
        }
        #endregion

        #endregion
               
        #region private_Members

        /// <summary>
        /// Static constructor.
        /// </summary>
        static EAPropertyGridHeader()
        {
            // get static colors
            EAPropertyGridHeader.s_BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_EX_LIST_HEADER"));
            EAPropertyGridHeader.s_ForeColorNormal = Wrapper.GetColor(Wrapper.GetColorId("COL_PALETTE_FONT_TITLE"));
            EAPropertyGridHeader.s_ForeColorHoover = Wrapper.GetColor(Wrapper.GetColorId("COL_PALETTE_FONT_TITLE_OVER"));


            EAPropertyGridHeader.s_StringFormat = new StringFormat(StringFormat.GenericTypographic);
            EAPropertyGridHeader.s_StringFormat.Alignment = StringAlignment.Near; ;
            EAPropertyGridHeader.s_StringFormat.LineAlignment = StringAlignment.Center;
            EAPropertyGridHeader.s_StringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            EAPropertyGridHeader.s_StringFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        #region KeyHandling
        /// <summary>
        /// OneKeyDown on linklabel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_LinkLabel_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.ToggleCardStatus();
                    break;
                // Minus only closes and plus only opens, so repeated presses are harmless.
                case Keys.OemMinus:                 // only closes open panels
                    if (this.IsOpen)
                    {
                        this.ToggleCardStatus();
                    }
                    break;
                case Keys.Oemplus:                  // only opens closed panels
                    if (!this.IsOpen)
                    {
                        this.ToggleCardStatus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggle the status of the linklabel.
        /// </summary>
        private void ToggleCardStatus()
        {
            // Moves focus to the header so the focus underline and the Enter notification follow
            // the toggle.
            if (!this.m_LinkLabel.Focused)
            {
                this.m_LinkLabel.Select();
            }

            // raise event
            if (this.CategoryStatusChanged != null)
            {
                // m_Open is not changed here. The listener flips IsOpen before this Refresh
                // redraws the arrow.
                this.CategoryStatusChanged(this, new EventArgs());
            }
            this.Refresh();
        }
        #endregion

        #region MouseHandling

        private void On_LinkLabel_MouseEnter(object sender, EventArgs e)
        {
            this.ForeColor = EAPropertyGridHeader.s_ForeColorHoover;
        }

        private void On_LinkLabel_MouseLeave(object sender, EventArgs e)
        {
            this.ForeColor = EAPropertyGridHeader.s_ForeColorNormal;
        }
        #endregion

        #region Linking

        /// <summary>
        /// Check on got focus for linklabel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_LinkLabel_Enter(object sender, EventArgs e)
        {
            this.Invalidate(true);
            this.Update();
            // fire get selected for category
            if (this.CategoryChanged != null)
            {
                // Sent with null. The category replaces it with itself when forwarding.
                this.CategoryChanged(null);
            }
        }

        /// <summary>
        /// OnLost focus for linklabel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_LinkLabel_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate(true);
            this.Update();
        }

        /// <summary>
        /// Click on linklabel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ToggleCardStatus();
        }
        #endregion
        #endregion

        #region privateMethods

        /// <summary>
        /// Det if a mouseclick was performed inside toggle button.
        /// It toggles the open or closed state of the taskcard.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool HitTestToogleButton(MouseEventArgs e)
        {
            // A 13 by 13 box around the drawn arrow.
            Rectangle btn = new Rectangle(this.Left + 2, this.Top + 4, 13, 13);
            return btn.Contains(new Point(e.X, e.Y));
        }

        /// <summary>
        /// If the taskcard toggle button was clicked, this function will toggle the status from open to closed
        /// or from closed to open.
        /// </summary>
        internal void ToggleOpenClose()
        {
            // Unlike ToggleCardStatus, this neither moves focus nor refreshes. It relies on the
            // listener to update the view.
            if (this.CategoryStatusChanged != null)
            {
                this.CategoryStatusChanged(this, new EventArgs());
            }
        }
        #endregion

    }
}
