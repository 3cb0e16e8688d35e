/*
 * Draws a month calendar with week numbers, weekday initials and day cells, plus an hours and
 * minutes entry strip, all for the single DateTime held in m_DateTime. Month buttons, keyboard
 * navigation, clicks on day cells, typing in the time boxes and the small up/down buttons all
 * funnel into UpdateDateTime, which stores the value, resets the selected day and calls
 * UpdateDisplay to rewrite the time boxes and repaint. Painting is fully custom and uses static
 * rectangles whose pixel positions the fixed-size child controls must line up with. m_BoxActive
 * tracks which time box the up/down buttons step, and the DateTime setter also rebuilds Text.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Siemens.Energy.UI.Controls
{
    /// <summary>
    /// Summary description for DateTimeControl.
    /// </summary>
    public class EADateTimeControl : Control
    {
        /// <summary>
        /// Width in pixels of one day cell; DrawDays and OnMouseClick both place column n at 2 +
        /// s_RectCalendar.X + n * 23, so Wednesday in a Monday-first week (column 2) starts at 2 +
        /// 37 + 46 = 85.
        /// </summary>
        private const int c_FieldWidth  = 23;
        /// <summary>
        /// Height of one week row; DrawWeeks, DrawDays and OnMouseClick all step rows down by this
        /// amount, so the three must keep using the same value for clicks to hit the drawn days.
        /// </summary>
        private const int c_FieldHeight = 21;

        private EAButton        m_ButtonLeft;
        private EAButton        m_ButtonRight;
        private EAButton        m_ButtonUp;
        private EAButton        m_ButtonDown;
        private TextBox         m_Box1;
        private Label           m_Label;
        private Label           m_LabelAMPM;
        private TextBox         m_Box2;

        /// <summary>
        /// Time box that the TimeUp/TimeDown buttons step and whose leading zero UpdateDisplay
        /// trims; null while focus sits on the control itself or on the month buttons.
        /// </summary>
        private TextBox         m_BoxActive;
        /// <summary>
        /// Starts true, matching the constructor's Height of 230, which already includes the 26
        /// pixels the ShowTime setter removes when time is hidden.
        /// </summary>
        private bool            m_ShowTime = true;

        private DateTime    m_DateTime;
        /// <summary>
        /// Day of month drawn highlighted by DrawDays; UpdateDateTime copies it from m_DateTime.Day
        /// and CheckSelectedDay caps it at the month's length.
        /// </summary>
        private int         m_SelectedDay;

        /// <summary>
        /// Drawing resources and layout rectangles are static, so all instances share one set,
        /// built once in the static constructor.
        /// </summary>
        private static StringFormat s_Format;
        private static Rectangle    s_RectChooser;
        private static Rectangle    s_RectWeeks;
        private static Rectangle    s_RectDays;
        private static Rectangle    s_RectCalendar;
        private static Brush        s_Back;
        private static Brush        s_White;
        private static Brush        s_Font;
        private static Brush        s_FontDef;
        private static Brush        s_Highlight;

        private static Pen          s_Pen;
        private static Pen          s_PenWhite;
        private static Pen          s_PenSel;
        private static Pen          s_PenFocus;

        #region static construction

        static EADateTimeControl()
        {
            // Centered, unwrapped, unclipped text is used for every string drawn into a cell, so
            // numbers sit in the middle of their rectangles.
            s_Format    = new StringFormat(
                StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            s_Format.Alignment      = StringAlignment.Center;
            s_Format.LineAlignment  = StringAlignment.Center;

            // The chooser spans x 37 to 177, exactly between the 25-pixel month buttons at x 12
            // and x 177; its bottom is 37, so the calendar starts at y 70, the weekday header at y
            // 48 (22 above), and the week-number column at x 12 level with the calendar.
            s_RectChooser   = new Rectangle(37,12, 140,25);
            s_RectCalendar  = new Rectangle(
                s_RectChooser.X, s_RectChooser.Bottom + 33, 165,125);
            s_RectWeeks     = new Rectangle(12,
                s_RectCalendar.Y, 20,145);
            s_RectDays      = new Rectangle(
                s_RectCalendar.Left, s_RectCalendar.Top - 22, 165,20);

            // Brushes and pens are looked up by color key through Wrapper, so the palette comes
            // from there and not from the control's own colors.
            s_Back          = Wrapper.GetBrush(
                "COL_DIALOG",       Wrapper.BrushType.SolidBrush,
                HatchStyle.Horizontal);
            s_White         = Wrapper.GetBrush(
                "COL_WHITE",        Wrapper.BrushType.SolidBrush,
                HatchStyle.Horizontal);
            s_Font          = Wrapper.GetBrush(
                "COL_FONT_DEFAULT_INPUT",
                Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);
            s_FontDef       = Wrapper.GetBrush(
                "COL_FONT",
                Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);
            s_Highlight     = Wrapper.GetBrush(
                "COL_HIGHLIGHT",
                Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);

            s_Pen           = Wrapper.GetPen(
                "COL_DIALOG",       DashStyle.Solid, 1);
            s_PenWhite      = Wrapper.GetPen(
                "COL_WHITE",        DashStyle.Solid, 1);
            s_PenSel        = Wrapper.GetPen(
                "COL_DATESELECT",   DashStyle.Solid, 1);
            // Dotted pen that frames the selected day only while the control itself has focus.
            s_PenFocus      = Wrapper.GetPen(
                "COL_HIGHLIGHT",    DashStyle.Dot, 1);
        }

        #endregion static construction

        #region construction

        public EADateTimeControl()
        {
            // Fonts and colors come from Wrapper keys; the text boxes and labels created below
            // copy Font and ForeColor, so these assignments must stay ahead of them.
            Font            = Wrapper.GetFont(Wrapper.GetFontId("FNT_DEFAULT"));
            BackColor       = Wrapper.GetColor("COL_DIALOG");
            ForeColor       = Wrapper.GetColor("COL_DEFAULT");

            // Fixed size; all child positions below are absolute pixel coordinates chosen to match
            // the painted regions, so resizing does not move them.
            Height          = 230;
            Width           = 214;
            TabStop         = true;
            TabIndex        = 2;
            Name            = "DateTimeControl";

            m_ButtonLeft    = new EAButton();
            m_ButtonLeft.Location
                            = new Point(12, 12);
            m_ButtonLeft.Size
                            = new Size( 25, 25);
            m_ButtonLeft.Name
                            = "MonthDown";
            m_ButtonLeft.Text
                            = "<";
            m_ButtonLeft.TabIndex
                            = 0;
            // Both Enter and GotFocus route to OnEnter, which clears the active time box so the
            // step buttons turn off whenever a month button gains focus.
            m_ButtonLeft.Click
                            +=new EventHandler(OnButtonLeftClick);
            m_ButtonLeft.Enter
                            +=new EventHandler(OnEnter);
            m_ButtonLeft.GotFocus
                            +=new EventHandler(OnEnter);
            this.Controls.Add(m_ButtonLeft);

            m_ButtonRight   = new EAButton();
            m_ButtonRight.Location
                            = new Point(177, 12);
            m_ButtonRight.Size
                            = new Size( 25, 25);
            m_ButtonRight.Name
                            = "MonthUp";
            m_ButtonRight.Text
                            = ">";
            m_ButtonRight.TabIndex
                            = 1;
            m_ButtonRight.Click
                            +=new EventHandler(OnButtonRightClick);
            m_ButtonRight.Enter
                            +=new EventHandler(OnEnter);
            m_ButtonRight.GotFocus
                            +=new EventHandler(OnEnter);
            this.Controls.Add(m_ButtonRight);

            m_ButtonUp      = new EAButton();
            m_ButtonUp.Location
                            = new Point(186, 205);
            m_ButtonUp.Size
                            = new Size( 16, 9);
            m_ButtonUp.Name
                            = "TimeUp";
            m_ButtonUp.Text
                            = "";
            // MouseDown rather than Click, so a step happens on press; both step buttons share
            // OnButtonMouseDown, which picks the direction from the sender.
            m_ButtonUp.MouseDown
                            +=new MouseEventHandler(OnButtonMouseDown);
            // The step buttons take no tab stop and start disabled; OnBoxEnter enables them once a
            // time box has focus, and OnEnter/OnGotFocus disable them again.
            m_ButtonUp.TabStop
                            =false;
            m_ButtonUp.Enabled
                            =false;
            this.Controls.Add(m_ButtonUp);

            m_ButtonDown    = new EAButton();
            m_ButtonDown.Location
                            = new Point(186, 214);
            m_ButtonDown.Size
                            = new Size( 16, 9);
            m_ButtonDown.Name
                            = "TimeDown";
            m_ButtonDown.Text
                            = "";
            m_ButtonDown.MouseDown
                            +=new MouseEventHandler(OnButtonMouseDown);
            m_ButtonDown.TabStop
                            =false;
            m_ButtonDown.Enabled
                            =false;
            this.Controls.Add(m_ButtonDown);

            // Hours at x 148 and minutes at x 170 leave 6 pixels at x 164 for the separator label;
            // tab order continues after the month buttons (0, 1).
            m_Box1          = InitTextBox("Hours",
                new Point(148, 208), 4);
            m_Box2          = InitTextBox("Minutes",
                new Point(170, 208), 5);
            // Only the minutes box gets the lost-focus handler.
            m_Box2.LostFocus+=new EventHandler(OnBoxLostFocus);

            m_Label         = new Label();
            // Shows the current culture's time separator between the two boxes, matching how
            // UpdateDisplay splits the formatted time.
            m_Label.Text    = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
            m_Label.Location
                            = new Point(164, 207);
            m_Label.Size    = new Size(  6, 13);
            m_Label.BackColor
                            = Wrapper.GetColor("COL_WHITE");
            m_Label.ForeColor
                            = Wrapper.GetColor("COL_DEFAULT");
            m_Label.TextAlign
                            = ContentAlignment.TopCenter;
            m_Label.TabStop = false;
            m_Label.Font    = Font;
            this.Controls.Add(m_Label);

            m_LabelAMPM     = new Label();
            m_LabelAMPM.Text= "";
            // Created at the separator's position but not added to Controls here; AddAMPM adds it
            // and shifts the boxes left by its 22-pixel width, e.g. hours to 126, separator to
            // 142, minutes to 148, leaving the label at 164 right of the minutes.
            m_LabelAMPM.Location
                            = new Point(164, 207);
            m_LabelAMPM.Size= new Size( 22, 16);
            m_LabelAMPM.BackColor
                            = Wrapper.GetColor("COL_WHITE");
            m_LabelAMPM.ForeColor
                            = Wrapper.GetColor("COL_DEFAULT");
            m_LabelAMPM.TextAlign
                            = ContentAlignment.MiddleLeft;
            m_LabelAMPM.TabStop
                            = false;
            m_LabelAMPM.Font= Font;

            // All painting happens in OnPaint with double buffering and an empty
            // OnPaintBackground; Selectable lets the control itself take focus so OnKeyUp receives
            // the arrow keys.
            SetStyle(ControlStyles.AllPaintingInWmPaint     ,true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer    ,true);
            SetStyle(ControlStyles.ResizeRedraw             ,true);
            SetStyle(ControlStyles.UserPaint                ,true);
            SetStyle(ControlStyles.Selectable               ,true);
            SetStyle(ControlStyles.StandardClick            ,true);

            // Goes through UpdateDateTime rather than the DateTime property, so base.Text stays
            // empty until DateTime is assigned.
            UpdateDateTime(System.DateTime.Now);
        }

        /// <summary>
        /// Builds one borderless two-digit time box and wires all of its editing: focus tracking,
        /// arrow stepping, digit filtering and parsing of typed text.
        /// </summary>
        private TextBox InitTextBox(
            string name, Point location, int tabIndex)
        {
            TextBox box     = new TextBox();
            box.Location    = location;
            box.Size        = new Size( 16, 18);
            box.BorderStyle = BorderStyle.None;
            box.MaxLength   = 2;
            box.TextAlign   = HorizontalAlignment.Center;
            box.TabIndex    = tabIndex;
            box.BackColor   = Wrapper.GetColor("COL_WHITE");
            box.ForeColor   = ForeColor;
            box.Name        = name;
            box.Font        = Font;

            box.Enter       += new EventHandler(OnBoxEnter);
            box.GotFocus    += new EventHandler(OnBoxEnter);
            box.KeyDown     += new KeyEventHandler(OnBoxKeyDown);
            box.KeyPress    += new KeyPressEventHandler(OnBoxKeyPress);
            box.TextChanged += new EventHandler(OnBoxTextChanged);

            this.Controls.Add(box);

            return box;
        }

        #endregion

        #region util

        /// <summary>
        /// Toggling enables or disables the time boxes and labels and grows or shrinks Height by
        /// 26; the early return keeps Height from being adjusted twice for the same value.
        /// </summary>
        public bool ShowTime
        {
            get
            {
                return m_ShowTime;
            }
            set
            {
                if (m_ShowTime == value)
                    return;

                m_ShowTime  = value;

                if (m_ShowTime)
                {
                    m_Box1.Enabled      = true;
                    m_Box2.Enabled      = true;
                    m_Label.Enabled     = true;
                    m_LabelAMPM.Enabled = true;
                    Height += 26;
                }
                else
                {
                    m_Box1.Enabled      = false;
                    m_Box2.Enabled      = false;
                    m_Label.Enabled     = false;
                    m_LabelAMPM.Enabled = false;
                    Height -= 26;
                }
                // Reassigning the current value reruns the DateTime setter so Text is rebuilt with
                // or without the time part.
                DateTime    = m_DateTime;
            }
        }

        /// <summary>
        /// Idempotent: returns when the label's presence in Controls already matches the request,
        /// so the boxes are shifted by the label width only once in each direction.
        /// </summary>
        private void AddAMPM(bool add)
        {
            if (this.Controls.Contains(m_LabelAMPM) == add)
                return;

            int delta   = m_LabelAMPM.Width;

            if (add)
            {
                m_Box1.Location = new Point(
                    m_Box1.Location.X  - delta, m_Box1.Location.Y);
                m_Box2.Location = new Point(
                    m_Box2.Location.X  - delta, m_Box2.Location.Y);
                m_Label.Location= new Point(
                    m_Label.Location.X - delta, m_Label.Location.Y);
                this.Controls.Add(m_LabelAMPM);
            }
            else
            {
                m_Box1.Location = new Point(
                    m_Box1.Location.X  + delta, m_Box1.Location.Y);
                m_Box2.Location = new Point(
                    m_Box2.Location.X  + delta, m_Box2.Location.Y);
                m_Label.Location= new Point(
                    m_Label.Location.X + delta, m_Label.Location.Y);
                this.Controls.Remove(m_LabelAMPM);
            }
        }

        /// <summary>
        /// Parses the typed text and applies it as a delta, so the date and the other field keep
        /// their values; text that does not parse as a number, such as an empty box after deleting
        /// both digits, throws inside Convert and is swallowed, leaving m_DateTime unchanged.
        /// </summary>
        private void OnBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox     box     = sender as TextBox;
                int         value   = Convert.ToInt32(box.Text);

                if (box == m_Box1)
                {
                    // Values above the range are clamped, e.g. typing 99 gives hour 23.
                    int hour = (value>23?23:value);
                    // With no "H" in the long time pattern the hour is read as 12-hour and kept in
                    // the current half of the day: at 15:00 typing 3 gives 3 % 12 + 12 = 15, and
                    // typing 12 in the morning gives 0.
                    if (!DateTimeFormatInfo.CurrentInfo.LongTimePattern.Contains("H"))
                        hour = hour % 12 + (m_DateTime.Hour >= 12 ? 12 : 0);
                    UpdateDateTime(
                        m_DateTime.AddHours(
                            hour - m_DateTime.Hour));
                }
                else if (box == m_Box2)
                {
                    // Minutes are clamped to 59 and applied as the difference from the current
                    // minute.
                    UpdateDateTime(
                        m_DateTime.AddMinutes(
                            (value>59?59:value) - m_DateTime.Minute));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Up and Down step the focused box by one hour or one minute; stepping goes through
        /// DateTime arithmetic, so 23:00 plus one hour moves to 00:00 on the next day and the
        /// calendar selection moves with it.
        /// </summary>
        private void OnBoxKeyDown(object sender, KeyEventArgs e)
        {
            int step = 0;

            switch (e.KeyCode)
            {
                case Keys.Up:
                    step = 1;
                    break;
                case Keys.Down:
                    step = -1;
                    break;
            }
            if (step != 0)
            {
                if (sender == m_Box1)
                {
                    UpdateDateTime(m_DateTime.AddHours(step));
                }
                else if (sender == m_Box2)
                {
                    UpdateDateTime(m_DateTime.AddMinutes(step));
                }
                UpdateDisplay();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets through only digits and control characters such as Backspace; everything else is
        /// swallowed, so OnBoxTextChanged mostly sees numeric text.
        /// </summary>
        private void OnBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = (!char.IsDigit(e.KeyChar) &&
                         !char.IsControl(e.KeyChar));
        }

        /// <summary>
        /// Records the focused box and enables the step buttons; UpdateDisplay then trims its
        /// leading zero, and the whole text is selected so the next digits typed replace it.
        /// </summary>
        private void OnBoxEnter(object sender, EventArgs e)
        {
            m_BoxActive         = sender as TextBox;

            bool enableButtons  = (m_BoxActive != null);

            m_ButtonUp.Enabled  = enableButtons;
            m_ButtonDown.Enabled= enableButtons;

            UpdateDisplay();

            if (m_BoxActive != null)
            {
                m_BoxActive.Select(0, m_BoxActive.TextLength);
            }
        }

        /// <summary>
        /// Clears the active box only for the redraw, so UpdateDisplay writes the two-digit form
        /// back without trimming, then restores it so a following OnButtonMouseDown still knows
        /// which field to step.
        /// </summary>
        private void OnBoxLostFocus(object sender, EventArgs e)
        {
            TextBox tmp = m_BoxActive;
            m_BoxActive = null;
            UpdateDisplay();
            m_BoxActive = tmp;
        }

        /// <summary>
        /// Focus moved to a month button: no time box is active, so the step buttons are disabled
        /// and the boxes are redrawn untrimmed.
        /// </summary>
        private void OnEnter(object sender, EventArgs e)
        {
            m_BoxActive         = null;
            m_ButtonUp.Enabled  = false;
            m_ButtonDown.Enabled= false;

            UpdateDisplay();
        }

        #endregion util

        /// <summary>
        /// The setter stores the value, then sets base.Text from the short date pattern plus, when
        /// ShowTime is on, the long time pattern without its seconds.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return m_DateTime;
            }
            set
            {
                UpdateDateTime(value);

                DateTimeFormatInfo  format 
                                    = DateTimeFormatInfo.CurrentInfo;
                string              timePattern
                                    = format.LongTimePattern;
                // Cuts from the last separator before "ss" through "ss": for "HH:mm:ss" ixSec is
                // 6, ixSep is 5 and ":ss" is removed, giving "HH:mm"; "h:mm:ss tt" becomes "h:mm
                // tt". This expects the pattern to contain "ss" preceded by the separator.
                int                 ixSec
                                    = timePattern.IndexOf("ss");
                int                 ixSep
                                    = timePattern.LastIndexOf(
                                        format.TimeSeparator, ixSec);

                timePattern         = timePattern.Replace(
                                        timePattern.Substring(ixSep, ixSec - ixSep + 2),
                                        "");

                string              pattern
                                    = m_ShowTime 
                                      ? format.ShortDatePattern + " " + timePattern 
                                      : format.ShortDatePattern;

                base.Text           = m_DateTime.ToString(
                                        pattern, CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Assignments to Text are ignored; the only way the shown code changes it is the DateTime
        /// setter.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
            }
        }

        private void OnButtonLeftClick(object sender, EventArgs e)
        {
            // AddMonths keeps the day where possible and clamps it otherwise, so 31 March minus
            // one month becomes the last day of February.
            UpdateDateTime(m_DateTime.AddMonths(-1));
        }

        private void OnButtonRightClick(object sender, EventArgs e)
        {
            UpdateDateTime(m_DateTime.AddMonths(1));
        }

        /// <summary>
        /// Steps whichever time box is active by one unit, up for TimeUp and down for TimeDown;
        /// with no active box only the display is refreshed.
        /// </summary>
        private void OnButtonMouseDown(object sender, MouseEventArgs e)
        {
            int     step    = (sender == m_ButtonUp) ? 1 : -1;

            if (m_BoxActive == m_Box1)
            {
                UpdateDateTime(m_DateTime.AddHours(step));
                // Sends focus back to the box, which reruns OnBoxEnter so the buttons stay enabled
                // for the next press.
                m_BoxActive.Focus();
            }
            else if (m_BoxActive == m_Box2)
            {
                UpdateDateTime(m_DateTime.AddMinutes(step));
                m_BoxActive.Focus();
            }
            UpdateDisplay();
        }

        /// <summary>
        /// Clicking anywhere takes focus so later arrow and page keys reach OnKeyUp and the
        /// selected day is drawn with the focus frame.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (!Focused)
                Focus();
        }

        /// <summary>
        /// Calendar navigation acts on key release and only when the control itself has focus; keys
        /// pressed in the time boxes are handled by OnBoxKeyDown.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            switch (e.KeyCode)
            {
                case Keys.Up:   //week back 
                    UpdateDateTime(m_DateTime.AddDays(-7));
                    break;
                case Keys.Down: //week forward
                    UpdateDateTime(m_DateTime.AddDays(7));
                    break;
                case Keys.Left: //day back
                    UpdateDateTime(m_DateTime.AddDays(-1));
                    break;
                case Keys.Right://day forward
                    UpdateDateTime(m_DateTime.AddDays(1));
                    break;
                case Keys.PageUp: //month back
                    UpdateDateTime(m_DateTime.AddMonths(-1));
                    break;
                case Keys.PageDown: //month forward
                    UpdateDateTime(m_DateTime.AddMonths(1));
                    break;
            }
        }

        /// <summary>
        /// Turns a click inside the calendar rectangle into a day: it finds the clicked row by
        /// stepping 21-pixel bands from y 70, then walks the month's days that share that row's
        /// week number and tests each day's cell, using the same column formula as DrawDays.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (!s_RectCalendar.Contains(e.Location))
                return;

            // Starts from the 1st of the displayed month but keeps the current time of day, so
            // picking a day leaves hours, minutes and seconds unchanged.
            DateTime    dtNext  = new DateTime(
                m_DateTime.Year, m_DateTime.Month, 1, 
                m_DateTime.Hour, m_DateTime.Minute, m_DateTime.Second);

            // Each row has the week number of the 1st plus 7 days per row, as DrawWeeks shows it,
            // so the turn of the year is followed. A row's days are matched by week number.
            int         week    = GetWeek(dtNext);

            // Full-width band for the first row; once the band containing the click is found it is
            // narrowed to one cell.
            Rectangle   rect    = new Rectangle(s_RectCalendar.X,
                                                s_RectCalendar.Y,
                                                s_RectCalendar.Width,
                                                c_FieldHeight);

            for (int i=0; i<6; i++)
            {
                if (rect.Contains(e.Location))
                {
                    DateTimeFormatInfo  format 
                                        = DateTimeFormatInfo.CurrentInfo;
                    int firstDayIx      = (int)format.FirstDayOfWeek;

                    int selectedMonth   = dtNext.Month;
                    int daysInMonth     = format.Calendar.GetDaysInMonth(
                                            dtNext.Year, dtNext.Month);
                    rect.Width          = c_FieldWidth;

                    // The walk stops at the month's last day; clicking an empty cell before the
                    // 1st or after the last day finds no match and returns with no change.
                    for (; dtNext.Day <= daysInMonth && 
                           selectedMonth == dtNext.Month; 
                           dtNext = dtNext.AddDays(1))
                    {
                        if (week == GetWeek(dtNext))
                        {
                            DayOfWeek   day = format.Calendar.GetDayOfWeek(dtNext);
                            // Maps the weekday to a column counted from FirstDayOfWeek: with
                            // Monday first, Sunday (0) gets 0 + 6 = column 6, Wednesday (3) gets
                            // column 2, and Monday itself column 0.
                            if ((int)day < firstDayIx)
                            {
                                int     delta
                                        = 7 - firstDayIx;
                                rect.X  = 2 + s_RectCalendar.X 
                                          + ((int)day + delta) 
                                          * c_FieldWidth;
                            }
                            else if ((int)day > firstDayIx)
                            {
                                int delta
                                        = (int)day - firstDayIx;
                                rect.X  = 2 + s_RectCalendar.X 
                                          + delta
                                          * c_FieldWidth;
                            }
                            else
                            {
                                rect.X  = 2 + s_RectCalendar.X;
                            }

                            if (rect.Contains(e.Location))
                            {
                                UpdateDateTime(dtNext);
                                return;
                            }
                        }
                    }
                    return;
                }
                rect.Y   += c_FieldHeight;
                // The next band's week number comes from the 1st plus seven days per row passed,
                // matching how DrawWeeks labels the rows.
                week      = GetWeek(dtNext.AddDays(7 * (i + 1)));
            }
        }

        /// <summary>
        /// Only lowers m_SelectedDay to the month's length; it never raises it.
        /// </summary>
        private void CheckSelectedDay()
        {
            DateTimeFormatInfo  format = DateTimeFormatInfo.CurrentInfo;
            int daysInMonth            = format.Calendar.GetDaysInMonth(
                m_DateTime.Year, m_DateTime.Month);
            if (daysInMonth < m_SelectedDay)
            {
                m_SelectedDay          = daysInMonth;
            }
        }

        /// <summary>
        /// Single point through which every change to the value passes; it always ends in a full
        /// redraw through UpdateDisplay.
        /// </summary>
        private void UpdateDateTime(DateTime dt)
        {
            m_DateTime  = dt;
            m_SelectedDay = m_DateTime.Day;
            CheckSelectedDay();
            UpdateDisplay();
        }

        /// <summary>
        /// Formats the time with the long time pattern and splits it at the first separator:
        /// "09:05:30" gives hours "09" and minutes "05", and "9:05:30 PM" gives "9" and "05". This
        /// relies on the pattern containing the separator and two minute digits after it.
        /// </summary>
        private void UpdateDisplay()
        {
            DateTimeFormatInfo  format  = DateTimeFormatInfo.CurrentInfo;
            string              time
                                        = m_DateTime.ToString(
                                            format.LongTimePattern);

            int                 ix      = time.IndexOf(format.TimeSeparator);
            m_Box1.Text = time.Substring(0, ix);
            m_Box2.Text = time.Substring(ix+1, 2);

            if (m_BoxActive != null)
            {
                // The active box shows no leading zero, e.g. "05" becomes "5"; the TextChanged
                // handler is detached meanwhile so the trimmed text is not parsed back into the
                // value.
                if (m_BoxActive.TextLength > 0 && m_BoxActive.Text[0] == '0')
                {
                    m_BoxActive.TextChanged -= new EventHandler(OnBoxTextChanged);
                    m_BoxActive.Text         = m_BoxActive.Text.Remove(0, 1);
                    m_BoxActive.TextChanged += new EventHandler(OnBoxTextChanged);
                }
                // Puts the caret at the end of the active box.
                m_BoxActive.Select(m_BoxActive.TextLength, 0);
            }
            // The AM/PM text is filled only when the long time pattern uses "tt"; the label is
            // visible only after AddAMPM adds it.
            m_LabelAMPM.Text    = 
                (format.LongTimePattern.Contains("tt")) 
                    ? m_DateTime.ToString("tt")
                    : "";

            Refresh();
        }

        #region OnPaint

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Paint order matters: the background fill first, then the calendar, then the white strip
        /// behind the time boxes.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(s_Back, ClientRectangle);

            DrawCalendar(e.Graphics);
            DrawTime(e.Graphics);
        }

        /// <summary>
        /// When the control itself takes focus no time box is active, so the step buttons are
        /// disabled and the selected day is redrawn with the focus frame.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            m_BoxActive         = null;
            m_ButtonUp.Enabled  = false;
            m_ButtonDown.Enabled= false;
            UpdateDisplay();
            Refresh();
        }

        /// <summary>
        /// Repaints so DrawDays, which checks Focused, drops the focus frame.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Refresh();
        }

        #endregion OnPaint

        #region helper drawers

        /// <summary>
        /// Paints a white strip behind the boxes starting at the hours box, 18 high from y 205;
        /// without the AM/PM label the width is 16 + 6 + 16 + 1 = 39 pixels, covering x 148 to 186.
        /// </summary>
        private void DrawTime(Graphics g)
        {
            // calc width
            int     width  = m_Box1.Width
                             + m_Label.Width
                             + m_Box2.Width;
            if (this.Controls.Contains(m_LabelAMPM))
            {
                width     += m_LabelAMPM.Width;
            }
            g.FillRectangle(s_White, m_Box1.Location.X, 
            205, width + 1, 18);
        }

        private void DrawCalendar(Graphics g)
        {
            DrawMonthChooser(g);
            g.FillRectangle(s_White, s_RectCalendar);

            // Drawing always starts from the 1st of the displayed month at midnight; the selected
            // day is shown only through m_SelectedDay.
            DateTime  time = new DateTime(m_DateTime.Year, 
                                          m_DateTime.Month, 1);
            DrawWeeks(g, time);
            DrawWeekDays(g, time);
            DrawDays(g, time);
        }

        private void DrawMonthChooser(Graphics g)
        {
            // Month names come from the current culture and are indexed by Month - 1 because the
            // array is zero-based.
            string[]    months  = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
            string      text    = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", months[m_DateTime.Month - 1], m_DateTime.Year);

            g.FillRectangle(s_White, s_RectChooser);
            g.DrawString(text, Font, s_FontDef, s_RectChooser, s_Format);
        }

        /// <summary>
        /// Labels six rows with week numbers, taking the week of the 1st and then of each day seven
        /// days later, and draws separator lines below the first five rows only: a white line
        /// across the week column and a dialog-colored line across the calendar.
        /// </summary>
        private void DrawWeeks(Graphics g, DateTime firstDayOfMonth)
        {
            DateTime day    = firstDayOfMonth;

            Rectangle rect  = Rectangle.Inflate(s_RectWeeks,0,0);
            rect.Width      = 20;
            rect.Height     = c_FieldHeight;

            for (int i=0; i<6; i++)
            {
                int     week    = GetWeek(day);

                g.DrawString(
                    week.ToString(CultureInfo.CurrentUICulture), 
                    Font, s_Font, rect, s_Format);

                if (i < 5)
                {
                    g.DrawLine(
                        s_PenWhite, 
                        rect.X, rect.Bottom - 1, 
                        rect.X + 24, rect.Bottom - 1);
                    g.DrawLine(
                        s_Pen, 
                        s_RectCalendar.Left, rect.Bottom - 1, 
                        s_RectCalendar.Right, rect.Bottom - 1);
                }

                rect.Y  += rect.Height;
                day      = day.AddDays(7);
            }
        }

        /// <summary>
        /// Writes the first letter of each shortest day name, starting at FirstDayOfWeek and
        /// wrapping to Sunday: with Monday first the indices run 1 to 6, then dayIx reaches 7,
        /// switches to 0 and draws Sunday last, seven cells in all. With Sunday first hasSunday is
        /// false and the names are drawn once from 0 to 6.
        /// </summary>
        private void DrawWeekDays(Graphics g, DateTime firstDayOfMonth)
        {
            DateTimeFormatInfo  format 
                                = DateTimeFormatInfo.CurrentInfo;
            int     firstDayIx  = (int)format.FirstDayOfWeek;
            bool    hasSunday   = (firstDayIx != 0);

            bool    doShowRest  = true;
            int     dayIx       = firstDayIx;

            Rectangle rect      = Rectangle.Inflate(s_RectDays, 0,0);
            rect.Width          = c_FieldWidth;

            int     length      = format.ShortestDayNames.Length;

            while ((doShowRest && dayIx<length) ||
                   (hasSunday && dayIx<firstDayIx))
            {
                string  day
                        = format.ShortestDayNames[dayIx++].ToString(
                            CultureInfo.CurrentUICulture);

                g.DrawString(day.Substring(0,1), Font, s_Font, rect, s_Format);
                rect.X += rect.Width;

                if (hasSunday && dayIx == length)
                {
                    doShowRest  = false;
                    dayIx       = 0;
                }
            }
        }

        /// <summary>
        /// Places each day of the month in its weekday column and in a row counter that starts at 0
        /// and advances after the day before FirstDayOfWeek, then highlights the selected day and
        /// frames today.
        /// </summary>
        private void DrawDays(Graphics g, DateTime firstDayOfMonth)
        {
            int         week        = 0;
            DateTime    dtNext      = firstDayOfMonth.AddDays(0);

            DateTimeFormatInfo  format 
                                    = DateTimeFormatInfo.CurrentInfo;
            int     daysInMonth     = format.Calendar.GetDaysInMonth(
                                            dtNext.Year,
                                            dtNext.Month);
            int     firstDayIx      = (int)format.FirstDayOfWeek;

            for (int day=1;day <= daysInMonth; day++)
            {
                DayOfWeek   dayOfWeek
                                    = format.Calendar.GetDayOfWeek(dtNext);

                Rectangle rect
                                    = new Rectangle(
                                        0,
                                        0,
                                        c_FieldWidth,
                                        20);
                int delta;

                if ((int)dayOfWeek < firstDayIx)
                {
                    delta           = 7 - firstDayIx;
                    rect.X          = 2 + s_RectCalendar.X 
                                      + ((int)dayOfWeek + delta) 
                                      * c_FieldWidth;
                }
                else if ((int)dayOfWeek > firstDayIx)
                {
                    delta           = (int)dayOfWeek - firstDayIx;
                    rect.X          = 2 + s_RectCalendar.X 
                                      + delta 
                                      * c_FieldWidth;
                }
                else
                {
                    rect.X          = 2 + s_RectCalendar.X;
                }

                // Rows start at y 70 + 1 and step down 21 pixels per week.
                rect.Y              = s_RectCalendar.Y + week * c_FieldHeight + 1;

                string      strDay  
                                    = dtNext.Day.ToString("00",
                                        CultureInfo.CurrentUICulture);

                g.DrawString(strDay, Font, s_FontDef, rect, s_Format);

                // The selected day is filled with the highlight color and its number redrawn in
                // white; while focused a dotted frame is drawn first and the fill is inset by one
                // pixel so the frame stays visible.
                if (m_SelectedDay == dtNext.Day)
                {
                    rect.Y         -= 1;
                    if (Focused)
                    {
                        g.DrawRectangle(
                            s_PenFocus, 
                            rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                        rect.Inflate(-1, -1);
                        g.FillRectangle(s_Highlight, rect);
                        rect.Inflate(1, 1);
                    }
                    else
                    {
                        g.FillRectangle(s_Highlight, rect);
                    }
                    rect.Y     += 1;

                    g.DrawString(strDay, Font, s_White, rect, s_Format);
                }
                else if (dtNext.Year == DateTime.Now.Year)
                {
                    if (dtNext.Month == DateTime.Now.Month)
                    {
                        if (dtNext.Day == DateTime.Now.Day)
                        {
                            rect.Y     -= 1;
                            rect.Height-= 1;
                            rect.Width -= 2;
                            g.DrawRectangle(s_PenSel, rect);
                        }
                    }
                }

                dtNext   = dtNext.AddDays(1);

                // Advances the row after the week's last day: Saturday when Sunday is first,
                // otherwise the day before FirstDayOfWeek, e.g. Sunday when Monday is first. With
                // Sunday first, firstDayIx - 1 is -1 and never matches, so the Saturday clause
                // covers that case.
                if ((firstDayIx == 0 && 
                     dayOfWeek == DayOfWeek.Saturday) || 
                    (int)dayOfWeek == firstDayIx - 1)
                {
                    week++;
                }
            }
        }

        /// <summary>
        /// Week of the year under the current culture's calendar, week rule and first weekday; the
        /// number falls back to 1 at the start of a year.
        /// </summary>
        private static int GetWeek(DateTime dt)
        {
            DateTimeFormatInfo  format = DateTimeFormatInfo.CurrentInfo;
            return format.Calendar.GetWeekOfYear(dt,
                                        format.CalendarWeekRule, 
                                        format.FirstDayOfWeek);
        }
        #endregion helper drawers
    }
}
