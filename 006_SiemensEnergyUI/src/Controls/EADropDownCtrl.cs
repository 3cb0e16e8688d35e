/*
 * A bordered 21-pixel strip with a text label and an arrow button that opens a pop-up window
 * holding one added control. The button's checked state drives the pop-up: checking it shows the
 * window, the window's close unchecks it, and a flag swallows the click that caused the close so
 * the pop-up does not reopen. Text in the hosted control is mirrored into the label, and the
 * label's colours follow focus and the pop-up state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Energy.UI.Controls
{
public class EADropDownCtrl: EAPanel
{

	public EADropDownCtrl()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);

		Name = "EADropDownCtrl";
		Height = 21;
		BackColor = Color.Transparent;
		TabStop = true;
		Padding = new Padding(1);

		m_Label = new Label();
		m_Label.Location = new Point(1, 1);
		// The label leaves 21 pixels on the right for the 18-pixel button and the border lines;
		// the anchors keep both in place on resize.
		m_Label.Size = new Size(Width - 21, Height - 2);
		m_Label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		m_Label.Font = (Font)Wrapper.GetFont(Wrapper.GetFontId("FNT_DEFAULT"));
		m_Label.ForeColor = (Color)Wrapper.GetColor("COLOR_FONT");
		m_Label.TextAlign = ContentAlignment.MiddleLeft;
		m_Label.TabStop = false;
		m_Label.BackColor = Wrapper.GetColor("COL_WHITE");
		m_Label.Click += new EventHandler(OnClick);

		m_DropDownButton = new EADropDownButton();
		m_DropDownButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
		m_DropDownButton.Location = new Point(Width - 19, 1);
		m_DropDownButton.Size = new Size(18, Height - 2);
		m_DropDownButton.Appearance = Appearance.Button;
		// AutoCheck is off, so only OnDropDownButtonClick changes the checked state.
		m_DropDownButton.AutoCheck = false;
		m_DropDownButton.TabStop = true;
		m_DropDownButton.TabIndex = 1;
		m_DropDownButton.Click += new EventHandler(OnDropDownButtonClick);
		m_DropDownButton.CheckedChanged += new EventHandler(OnDropDownButtonCheckedChanged);
		m_DropDownButton.GotFocus += new EventHandler(OnDropDownButtonGotFocus);
		m_DropDownButton.LostFocus += new EventHandler(OnDropDownButtonLostFocus);

		m_DropDownWindow = new EADropDownWindow(this);
		m_DropDownWindow.Closed += new ToolStripDropDownClosedEventHandler(OnDropDownWindowClosed);

		// base.Controls is used here because the public Controls property throws.
		base.Controls.Add(m_Label);
		base.Controls.Add(m_DropDownButton);
	}


	private void OnClick(Object sender, EventArgs e)
	{
		// Clicking the label moves focus to the arrow button, which carries the keyboard focus and
		// the focus colours.
		m_DropDownButton.Select();
	}


	private void OnControlTextChanged(Object sender, EventArgs e)
	{
		Control control = sender as Control;

		if (control != null)
		{
			// Keeps the label in step with whatever text the hosted control shows.
			Text = control.Text;
		}
	}


	private void OnDropDownButtonGotFocus(Object sender, EventArgs e)
	{
		m_Label.BackColor = Wrapper.GetColor("COL_HIGHLIGHT");
		m_Label.ForeColor = Wrapper.GetColor("COL_WHITE");
	}


	private void OnDropDownButtonLostFocus(Object sender, EventArgs e)
	{
		m_Label.BackColor = Wrapper.GetColor("COL_WHITE");
		m_Label.ForeColor = Wrapper.GetColor("COLOR_FONT");
	}


	private void OnDropDownButtonClick(Object sender, EventArgs e)
	{
		// The click that closed the pop-up would otherwise check the button again and reopen it;
		// OnDropDownWindowClosed sets this flag.
		if (m_WasteNext)
		{
			m_WasteNext = false;
			return;
		}
		if (m_DropDownButton.CheckState == CheckState.Checked)
		{
			m_DropDownButton.CheckState = CheckState.Unchecked;
			m_DropDownWindow.Hide();
		}
		else
		{
			m_DropDownButton.CheckState = CheckState.Checked;
		}
	}


	protected override void OnEnabledChanged(EventArgs e)
	{
		m_Label.BackColor = Enabled ? Wrapper.GetColor("COL_WHITE") : Color.Transparent;
		base.OnEnabledChanged(e);
	}


	protected virtual void OnDropDownWindowClosed(object sender, ToolStripDropDownClosedEventArgs e)
	{
		// Check whether the mouse was over our host when we closed.
		// If so it means the button was clicked to close it, and the close may have used focus
		// lost of the dropdown rather than the button click, so we'll ignore the next button click
		// which should be the one currently being processed.

		Point pos = m_DropDownButton.PointToClient(Control.MousePosition);
		if (m_DropDownButton.ClientRectangle.Contains(pos))
		{
			m_WasteNext = true;
		}

		// set the checked state of the dropdown button, avoid recursion

		m_DropDownButton.CheckedChanged -= new EventHandler(OnDropDownButtonCheckedChanged);
		m_DropDownButton.CheckState = CheckState.Unchecked;
		m_Label.BackColor = Wrapper.GetColor("COL_HIGHLIGHT");
		m_Label.ForeColor = Wrapper.GetColor("COL_WHITE");
		m_DropDownButton.CheckedChanged += new EventHandler(OnDropDownButtonCheckedChanged);
	}


	private void OnDropDownButtonCheckedChanged(Object sender, EventArgs e)
	{
		if (m_DropDownButton.Checked)
		{
			m_Label.BackColor = Wrapper.GetColor("COL_WHITE");
			m_Label.ForeColor = Wrapper.GetColor("COLOR_FONT");
			// The pop-up opens at the control's left edge, one pixel below its bottom.
			m_DropDownWindow.Show(this, new Point(0, Height + 1));
		}
		else
		{
			m_Label.BackColor = Wrapper.GetColor("COL_HIGHLIGHT");
			m_Label.ForeColor = Wrapper.GetColor("COL_WHITE");
		}
	}


	public override String Text
	{
		set
		{
			m_Label.Text = value;
		}
		get
		{
			return m_Label.Text;
		}
	}


	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		e.Graphics.DrawRectangle(s_PenBorder, 0, 0, Width - 1, Height - 1);

		// The separator sits at Width - 20, just left of the button placed at Width - 19. With a
		// Width of 200 that is x 180.
		int x = Width - 18 - 2;
		e.Graphics.DrawLine(s_PenBorder, x, 0, x, Height - 1);
	}


	public new ControlCollection Controls
	{
		get
		{
			throw new NotSupportedException("Property not supported. Use AddDropDownControl() instead.");
		}
	}


	/// <summary>
	/// Only one control can be added, because the window throws on a second call. Its TextChanged
	/// event is hooked so the label follows it.
	/// </summary>
	public void AddDropDownControl(Control control)
	{
		m_DropDownWindow.AddDropDownControl(control);
		control.TextChanged += new EventHandler(OnControlTextChanged);
	}


	/// <summary>
	/// Opening the pop-up resets this to Cancel. It becomes OK on accept, on Return, or on any
	/// close when no accept button is shown.
	/// </summary>
	public DialogResult Result
	{
		get
		{
			return m_DropDownWindow.DialogResult;
		}
	}


	public bool ShowAcceptButton
	{
		get
		{
			return m_ShowAcceptButton;
		}
		set
		{
			m_ShowAcceptButton = value;
		}
	}


	/// <summary>
	/// One value is shared by all instances and is read when a control is added, so setting it
	/// later leaves existing accept buttons unchanged.
	/// </summary>
	public static string AcceptText
	{
		get
		{
			return s_AcceptText;
		}
		set
		{
			s_AcceptText = value;
		}
	}


	// Member Variables
	private bool m_WasteNext;
	private bool m_ShowAcceptButton;

	private Label m_Label;
	private EADropDownButton m_DropDownButton;
	private EADropDownWindow m_DropDownWindow;

	private static Pen s_PenBorder;
	private static string s_AcceptText;


	// static Constructor, called first time of static access
	static EADropDownCtrl()
	{
		s_AcceptText = "Accept";

		s_PenBorder = Wrapper.GetPen("COL_WHITE", DashStyle.Solid, 1);
	}
}

}
