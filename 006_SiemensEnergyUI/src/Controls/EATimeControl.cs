/*
 * Edits a time of day through three small boxes for hours, minutes and seconds, with separator
 * labels, an AM/PM label and two step buttons. m_DateTime holds the value. Typing, arrow keys and
 * the buttons all change it through UpdateTime, and UpdateDisplay then rewrites every box from the
 * culture's LongTimePattern. m_BoxActive records the box that last got focus and picks the field
 * the buttons step. It is cleared when focus leaves the control, which also disables the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// EATimeControl - a replacement for the built-in .NET timecontrol.
	/// when all i needed was the HH:mm:ss combo box, it gave HH:mm:ss:Hz
	/// </summary>
	public class EATimeControl:System.Windows.Forms.Control {
		#region Member variables
		private EAButton	m_ButtonUp;
		private EAButton	m_ButtonDown;
		private DateTime	m_DateTime;
		private TextBox	m_Box1;
		private Label	m_Label1;
		private TextBox	m_Box2;
		private Label	m_Label2;
		private TextBox	m_Box3;
		private Label	m_LabelAMPM;
		/// <summary>
		/// Null whenever focus is outside the boxes; UpdateDisplay strips a leading zero only from
		/// this box.
		/// </summary>
		private TextBox	m_BoxActive;
		#endregion

		#region Constructors
		public EATimeControl() {
			Font		= Wrapper.GetFont(Wrapper.GetFontId("FNT_DEFAULT"));
			BackColor	= Wrapper.GetColor("COL_WHITE");
			ForeColor	= Wrapper.GetColor("COL_DEFAULT");
			TabStop		= true;
			TabIndex	= 0;
			Size		= new Size(100,18);
			this.Click			+=new EventHandler(this.OnClick);

			// truning flags without Resize.
			SetStyle(ControlStyles.FixedHeight ,true);
			SetStyle(ControlStyles.FixedWidth,true);
			SetStyle(ControlStyles.Selectable, true);

			// The up button fills rows 0 to 8 and the down button rows 9 to 17 at the right edge;
			// both stay disabled until a box is entered.
			m_ButtonUp					= new EAButton();
			m_ButtonUp.Location			= new Point(84,0);
			m_ButtonUp.Size				= new Size(16,9);
			m_ButtonUp.Name				= "TimeUp";
			m_ButtonUp.Text				= "";
			m_ButtonUp.MouseDown		+=new MouseEventHandler(this.OnButtonMouseDown);
			m_ButtonUp.TabStop			=false;
			m_ButtonUp.Enabled			=false;

			this.Controls.Add(m_ButtonUp);

			m_ButtonDown				= new EAButton();
			m_ButtonDown.Location		= new Point(84,9);
			m_ButtonDown.Size			= new Size(16,9);
			m_ButtonDown.Name			= "TimeDown";
			m_ButtonDown.Text			= "";
			m_ButtonDown.MouseDown		+=new MouseEventHandler(this.OnButtonMouseDown);
			m_ButtonDown.TabStop		=false;
			m_ButtonDown.Enabled		=false;
			this.Controls.Add(m_ButtonDown);

			m_LabelAMPM					= new Label();
			m_LabelAMPM.Text			="";
			m_LabelAMPM.Location		= new Point(62,2);
			m_LabelAMPM.Size			= new Size(22,16);
			m_LabelAMPM.BackColor		= Color.Transparent;
			m_LabelAMPM.ForeColor		= Wrapper.GetColor("COL_DEFAULT");
			m_LabelAMPM.TextAlign		= ContentAlignment.MiddleLeft;
			m_LabelAMPM.TabStop			= false;
			m_LabelAMPM.Font			= this.Font;
			this.Controls.Add(m_LabelAMPM);

			m_Box1						= InitTextBox("Hours",new Point(2,3),0);
			m_Box2						= InitTextBox("Minutes",new Point(24,3),1);
			m_Box3						= InitTextBox("Seconds",new Point(46,3),2);
			m_Label1					= InitLabel(new Point(18,2));
			m_Label2					= InitLabel(new Point(40,2));
			// This call must come after the boxes exist, because UpdateDisplay writes into all
			// three.
			UpdateTime(DateTime.Now);
		}

		private Label InitLabel(Point location){
			Label f					= new Label();
			f.Text					= System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator;
			f.Location				= location;
			f.Size					= new Size(6,13);
			f.BackColor				= this.BackColor;
			f.ForeColor				= this.ForeColor;
			f.TextAlign				= ContentAlignment.TopCenter;
			f.TabStop				= false;
			f.Font					= this.Font;
			f.Click					+= new EventHandler( this.OnClick );
			this.Controls.Add(f);
			return f;
		}

		private TextBox InitTextBox(string name, Point location, int tabIndex) {
			TextBox f				= new TextBox();
			f.Location				= location;
			f.Size					= new Size(16,18);
			f.BorderStyle			= BorderStyle.None;
			f.MaxLength				= 2;
			f.TextAlign				= HorizontalAlignment.Center;
			// Tab skips the boxes, so keyboard focus reaches the control itself and OnEnter
			// forwards it to the hours box.
			f.TabStop				= false;
			f.BackColor				= this.BackColor;
			f.ForeColor				= this.ForeColor;
			f.Name					= name;
			f.Font					= this.Font;
			f.Enter					+= new EventHandler( this.OnBoxEnter );
			f.LostFocus				+= new EventHandler(this.OnBoxLeave );
			f.KeyDown				+= new KeyEventHandler( this.OnBoxKeyDown );
			f.KeyPress				+= new KeyPressEventHandler( this.OnBoxKeyPress );
			f.TextChanged			+= new EventHandler( this.OnBoxTextChanged );
			this.Controls.Add(f);
			return f;
		}

		private void OnBoxTextChanged(object sender,EventArgs e) {
			System.Globalization.DateTimeFormatInfo		formatInfo	= System.Globalization.DateTimeFormatInfo.CurrentInfo;
			try {
				TextBox f							= sender as TextBox;
				// Empty or non-numeric text makes the conversion throw, and the empty catch leaves
				// m_DateTime unchanged. When UpdateDisplay rewrites a box this handler runs again,
				// but the parsed value then matches and adds zero.
				int a								= System.Convert.ToInt32(f.Text);
				if(f==m_Box1){
					// A 12-hour pattern shows the hour within the current half of the day.
					if(formatInfo.LongTimePattern.IndexOf('h')>=0)
						a							= ((a>12)?12:a)%12 + ((m_DateTime.Hour>=12)?12:0);
					// With a 12-hour pattern at 15:xx, typing 3 gives 3%12+12 = 15 and typing 12
					// gives noon; in 24-hour form a typed 30 is capped to 23. Adding the
					// difference to the current hour leaves minutes, seconds and date untouched.
					UpdateTime( m_DateTime.AddHours( ((a>23)?23:a)-m_DateTime.Hour ) );
				} else if (f==m_Box2) {
					UpdateTime( m_DateTime.AddMinutes( ((a>59)?59:a)-m_DateTime.Minute ) );
				} else if (f==m_Box3) {
					UpdateTime( m_DateTime.AddSeconds( ((a>59)?59:a)-m_DateTime.Second ) );
				}
			} catch {}
		}
		private void OnBoxKeyDown(object sender,System.Windows.Forms.KeyEventArgs e) {
			int a			= 0;

			switch(e.KeyCode) {
				// Increment
				case Keys.Up:
					a			= 1;
					break;
				// Decrement
				case Keys.Down:
					a			= -1;
					break;
				case Keys.Left:
				case Keys.Right:
					TextBox		currentBox	= sender as TextBox;
					if(currentBox != null) {
						// It is a right arrow and the selection start is at the end of the text OR
						// it is left arrow and we are at the start of text then we will introduce a 
						// control switch/shift
						bool	controlRightDirection	= e.KeyCode==Keys.Right;
						// The switch happens only with the caret at the end for Right or at the
						// start for Left; otherwise the arrow moves the caret inside the box.
						if(currentBox.SelectionStart == (controlRightDirection ? currentBox.TextLength : 0)) {
							// lets find out the next or previous text box depending on the way the user
							// want to shift his focus
							Control		nextControl				= currentBox;
							do {
								// Steps through this control's children, skipping labels and
								// buttons, until it reaches a TextBox or runs out.
								nextControl				= GetNextControl(nextControl,controlRightDirection);
							} while(!(nextControl is TextBox) && nextControl != null );

							// Anyway if no new control avilable we will merely shift the focus to the
							// first or last textbox
							if(nextControl == null) {
								// Running out wraps around: past the last box it goes to hours,
								// before the first it goes to seconds.
								nextControl				= controlRightDirection ? m_Box1 : m_Box3;
							}
							currentBox				=  nextControl as TextBox;
							currentBox.Select();
							// The caret lands on the side the user came from: at the start when
							// moving right, at the end when moving left.
							currentBox.Select(controlRightDirection ? 0 : currentBox.TextLength, 0);
							e.Handled				= true;
						}
					}
					break;
				default:
					break;
			}
			// Up or Down steps the field with DateTime arithmetic, so 23:59:59 plus one second
			// gives 00:00:00 of the next day; Handled stops the box's own arrow handling.
			if(a!=0) {
				if(sender==m_Box1) {
					UpdateTime(m_DateTime.AddHours(a));
				} else if (sender==m_Box2) {
					UpdateTime(m_DateTime.AddMinutes(a));
				} else if (sender==m_Box3) {
					UpdateTime(m_DateTime.AddSeconds(a));
				}
				UpdateDisplay();
				e.Handled			= true;
			}
		}
		private void OnClick(object sender,EventArgs e){
			m_Box1.Select();
		}
		private void UpdateTime(DateTime dt){
			m_DateTime						= dt;
			UpdateDisplay();
		}

		private void UpdateDisplay() {
			System.Globalization.DateTimeFormatInfo		formatInfo	= System.Globalization.DateTimeFormatInfo.CurrentInfo;
			string	s					= m_DateTime.ToString(formatInfo.LongTimePattern);
			// For "9:05:07 PM" the first separator is at index 1, so hours is "9", minutes is
			// Substring(2,2) "05" and seconds is Substring(5,2) "07". Hours may be one or two
			// characters, while minutes and seconds always take two.
			int a						= s.IndexOf(formatInfo.TimeSeparator);
			m_Box1.Text					= s.Substring(0,a);
			m_Box2.Text					= s.Substring(a+=1,2);
			m_Box3.Text					= s.Substring(a+3,2);
			if(m_BoxActive!=null) {
				// Right usign a trick to strip out leading zeros.
				if(m_BoxActive.TextLength==2 && m_BoxActive.Text[0]=='0') {
					// The handler is detached so that removing the zero is not parsed again; once
					// "05" shows as "5" with the caret at the end, typing 3 makes "53" within
					// MaxLength 2.
					m_BoxActive.TextChanged	-= new System.EventHandler(this.OnBoxTextChanged);
					m_BoxActive.Text		= m_BoxActive.Text.Remove(0, 1);
					m_BoxActive.TextChanged	+= new System.EventHandler(this.OnBoxTextChanged);
				}
				m_BoxActive.Select( m_BoxActive.TextLength, 0 );
			}

			// Update am/pm
			m_LabelAMPM.Text			= formatInfo.LongTimePattern.Contains("tt") ? m_DateTime.ToString("tt") : "";
		}

		private void OnBoxKeyPress(object sender,KeyPressEventArgs e) {
			// I agree! It is sloppy. LOL Lets do it anyway =)
			e.Handled					= !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar);
		}
		private void OnBoxEnter(object sender, EventArgs e){
			m_BoxActive				= sender as TextBox;
			bool	fEnable			= (m_BoxActive!=null);
			m_ButtonUp.Enabled		= fEnable;
			m_ButtonDown.Enabled	= fEnable;
			if(m_BoxActive!=null) {
				m_BoxActive.Select(0, m_BoxActive.TextLength);
			}
			UpdateDisplay();
		}
		private void OnBoxLeave(object sender,EventArgs e){
			UpdateDisplay();
		}
		protected override void OnEnter(EventArgs e) {
			base.OnEnter (e);
			// Focus entering the control always lands on the hours box.
			m_Box1.Select();
		}

		protected override void OnLeave(EventArgs e) {
			// Cleared before UpdateDisplay so that no box loses its leading zero once focus is
			// gone.
			m_BoxActive				= null;
			m_ButtonUp.Enabled		= false;
			m_ButtonDown.Enabled	= false;
			base.OnLeave (e);
			UpdateDisplay();
		}
		protected override void OnLostFocus(EventArgs e) {
			m_BoxActive				= null;
			m_ButtonUp.Enabled		= false;
			m_ButtonDown.Enabled	= false;
			base.OnLostFocus (e);
			UpdateDisplay();
		}
		/// <summary>
		/// Steps the field of the active box on press, then gives focus back to that box.
		/// </summary>
		private void OnButtonMouseDown(Object sender, MouseEventArgs e) {
			int a	= (sender==m_ButtonUp)?1:-1;
			if(m_BoxActive==m_Box1) {
				UpdateTime(m_DateTime.AddHours(a));
			} else if (m_BoxActive==m_Box2) {
				UpdateTime(m_DateTime.AddMinutes(a));
			} else if (m_BoxActive==m_Box3) {
				UpdateTime(m_DateTime.AddSeconds(a));
			}
			m_BoxActive.Select( 0, m_Box1.TextLength );
			m_BoxActive.Focus();
			UpdateDisplay();
		}
		#endregion
		#region Overload properties
		/// <summary>
		/// Assignments are ignored; base.Text changes only through the DateTime setter.
		/// </summary>
		public override string Text {
			get {
				return base.Text;
			}
			set {
				return;
			}
		}


		public DateTime DateTime {
			get {
				return m_DateTime;
			}
			set {
				UpdateTime(value);
				System.Globalization.DateTimeFormatInfo		formatInfo	= System.Globalization.DateTimeFormatInfo.CurrentInfo;
				// Text follows the value only when it is set here; edits made through the boxes
				// leave Text as it was.
				base.Text	= m_DateTime.ToString(formatInfo.LongTimePattern,System.Globalization.CultureInfo.CurrentUICulture);
			}
		}

		#endregion

	}
}
