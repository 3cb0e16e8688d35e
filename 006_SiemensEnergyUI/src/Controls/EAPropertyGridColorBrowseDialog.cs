using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
    /// <summary>
    /// Text box row for a colour value. It paints a swatch of the typed colour to the left of the
    /// text and shows a "..." button that opens the colour dialog.
    /// </summary>
    public class EAPropertyGridColorBrowseDialog : EAPropertyGridTextBox
    {
        #region Members

        /// <summary>
        /// Panel holding the colorSelection stripe.
        /// </summary>
        protected Panel m_Panel;
        /// <summary>
        /// Panel holding the button.
        /// </summary>
        protected Panel m_Panel_Btn;
        /// <summary>
        /// Button to open the colorSelection dialog.
        /// </summary>
        protected EAButton m_BrowseButton;

        #endregion

        #region public_Members
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EAPropertyGridColorBrowseDialog()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor with parameter.
        /// </summary>
        /// <param name="text">Text to show in the control.</param>
        public EAPropertyGridColorBrowseDialog(string text)
            : base(text)
        {
            Initialize();
        }
        #endregion

        #region private_Methods

        /// <summary>
        /// Init the control.
        /// </summary>
        private void Initialize()
        {
            // set events
            this.m_TextBox.GotFocus += this.OnGotFocus;
            this.m_TextBox.LostFocus += this.OnLostFocus;            
            this.m_TextBox.TextChanged += this.On_TextChanged;
            // construct color panel
            this.m_Panel = new Panel();
            this.m_Panel.Dock = DockStyle.Fill;
            this.m_Panel.DockPadding.Top = 4;

            // construct button panel
            this.m_Panel_Btn = new Panel();
            this.m_Panel_Btn.Dock = DockStyle.Right;
            this.m_Panel_Btn.DockPadding.All = 0;
            this.m_Panel_Btn.Width = 25;
            this.m_Panel_Btn.Visible = false;

            // construct button
            this.m_BrowseButton = new EAButton();
            this.m_BrowseButton.Dock = DockStyle.Fill;
            this.m_BrowseButton.Text = "...";
            this.m_BrowseButton.Width = 25;
            this.m_BrowseButton.GotFocus += this.OnGotFocus;
            this.m_BrowseButton.LostFocus += this.OnLostFocus;   
            this.m_BrowseButton.Click += this.OnClick;

            // add all controls to this control
            this.Controls.Remove(this.m_TextBox);
            this.m_Panel.Controls.Add(this.m_TextBox);
            this.m_Panel_Btn.Controls.Add(this.m_BrowseButton);
            this.Controls.Add(this.m_Panel);
            this.Controls.Add(this.m_Panel_Btn);
            // A 30-pixel left margin leaves room for the 25-pixel swatch painted at x = 1.
            this.DockPadding.Left = 30;
            this.DockPadding.Top = 0;
            this.DockPadding.Bottom = 1;
        }

        /// <summary>
        /// Paint this control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints into an off-screen bitmap and copies only the clip region to the screen.
            Bitmap BackBuffer = new Bitmap(this.Width, this.Height);
            Graphics BackBufferGraphics = Graphics.FromImage(BackBuffer);

            try
            {
                Rectangle colorRectangle = new Rectangle(1, 1, 25, 17);
                // FromHtml accepts forms such as "#RRGGBB" or a known colour name. Text it cannot
                // parse throws and falls through to the "?" box below.
                Color newc = ColorTranslator.FromHtml(m_TextBox.Text);                          // get text of textbox

                BackBufferGraphics.FillRectangle(new SolidBrush(newc), colorRectangle);         // fill rectangle with color from textbox
                BackBufferGraphics.DrawRectangle(new Pen(m_TextBox.ForeColor), colorRectangle); // draw border
            }
            catch (Exception)                                                                   // could not convert to color
            {
                Rectangle errorRectangle = new Rectangle(1, 1, 25, 17);
                BackBufferGraphics.DrawRectangle(new Pen(m_TextBox.ForeColor), errorRectangle); // draw border
                BackBufferGraphics.DrawString("?", m_TextBox.Font, new SolidBrush(m_TextBox.ForeColor), errorRectangle, s_SF);    // draw ?
            }

            BackBufferGraphics.Dispose();

            e.Graphics.DrawImage(BackBuffer, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            BackBuffer.Dispose();
        }

        /// <summary>
        /// Focus this control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, EventArgs e)
        {
            //  only show is this control is read-/writeable.
            if ((this.PropertyGridRow.AccessRights & AccessRights.Button) == AccessRights.Button)
            {
                m_Panel_Btn.Visible = true;
            }
        }

        /// <summary>
        /// Lost focus on this control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLostFocus(object sender, EventArgs e)
        {
            m_Panel_Btn.Visible = false;
        }

        /// <summary>
        /// Open the specific dialog to browse all colors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClick(object sender, EventArgs e)
        {
            // Nothing opens while the control is not attached to a row.
            if (this.PropertyGridRow == null)
            {
                return;
            }

            EAColorBrowseDialog dlg = new EAColorBrowseDialog();
            dlg.CopiedAttributeTable = this.PropertyGridRow.DataSource;
            dlg.AccessRights = this.PropertyGridRow.AccessRights;
            dlg.AdditionalData = this.PropertyGridRow.AdditionalData;
            dlg.AttributeValue = this.PropertyGridRow.AttributeValue;
            dlg.AvailableValues = this.PropertyGridRow.AvailableValues;
            
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // The row is marked modified whenever the dialog returns OK, even if the value is
                // not a string.
                this.PropertyGridRow.m_IsModified = true;
                object workSet = dlg.AdditionalData;
                // Only a string result is copied into the text.
                if (workSet is String)
                {
                    this.Text = workSet.ToString();
                }

                // Triggers validation so the new value is taken over by the row.
                this.OnControlForcesValidation();
            }
            this.Activate();
        }

        /// <summary>
        /// Set/get readonly for textbox.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return this.m_TextBox.ReadOnly;
            }
            set
            {
                if (value != this.m_TextBox.ReadOnly)
                {
                    this.m_TextBox.ReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Stringformat for errormessages.
        /// </summary>
        private static StringFormat s_SF;

        /// <summary>
        /// Static constructor with stringformat.
        /// </summary>
        static EAPropertyGridColorBrowseDialog()
        {
            s_SF = new StringFormat(StringFormat.GenericTypographic);
            s_SF.Alignment = StringAlignment.Center;
            s_SF.LineAlignment = StringAlignment.Center;
            s_SF.FormatFlags |= StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            s_SF.Trimming = StringTrimming.EllipsisCharacter;
        }

        private void On_TextChanged(object sender, EventArgs e)
        {
            // Repaints so the swatch follows every keystroke.
            this.Invalidate();
        }

        /// <summary>
        /// Set ForeColor.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                // The null check covers calls made before the text box exists.
                if (m_TextBox != null)
                {
                    m_TextBox.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Set BackColor.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                if (m_TextBox != null)
                {
                    m_TextBox.BackColor = value;
                }
            }
        }
        #endregion
    }
}
