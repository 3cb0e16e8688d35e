/*
 * The pop-up used by EADropDownCtrl. It hosts one control on a panel with an optional accept
 * button below it, sizes itself to that panel, and records acceptance in DialogResult. Opening
 * resets the result to Cancel, and the accept button or Return sets it to OK. When the window is
 * placed above its owner's bottom edge it moves to sit above the owner instead, and it handles Tab
 * and arrow keys itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Energy.UI.Controls
{
internal class EADropDownWindow: ToolStripDropDown
{

	public EADropDownWindow(EADropDownCtrl owner)
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);

		m_Owner = owner;
		TabStop = true;
		Padding = new Padding(1, 0, 1, 0);
	}


	internal void AddDropDownControl(Control control)
	{
		// Only one control is allowed per window.
		if (m_Control != null)
		{
			throw new Exception("Control already added.");
		}

		m_Control = control;

		m_Control.Dock = DockStyle.Top;
		m_Control.SizeChanged += new EventHandler(OnControlSizeChanged);

		m_ControlPanel = new Control();
		m_ControlPanel.Width = m_Control.Width;
		m_ControlPanel.BackColor = Wrapper.GetColor("COL_DIALOG_DARK");
		m_ControlPanel.Controls.Add(m_Control);

		m_Button = new EAButton();
		m_Button.Text = EADropDownCtrl.AcceptText;
		m_Button.Click += new EventHandler(OnButtonClick);
		// The button is 12 pixels narrower than the control and sits 5 pixels below it;
		// OnControlSizeChanged keeps that vertical offset when the control resizes.
		m_Button.Size = new Size(m_Control.Width - 12, 20);
		m_Button.Location = new Point(5, m_Control.Height + 5);
		m_ControlPanel.Controls.Add(m_Button);

		m_HostControl = new ToolStripControlHost(m_ControlPanel);
		Items.Add(m_HostControl);
	}


	private void OnControlSizeChanged(object sender, EventArgs e)
	{
		m_Button.Location = new Point(5, m_Control.Height + 5);
	}


	private void OnButtonClick(object sender, EventArgs e)
	{
		m_DialogResult = DialogResult.OK;
		Close();
	}


	protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
	{
		// A disposed control cannot be shown, so opening is cancelled.
		if (m_Control.IsDisposed || m_Control.Disposing)
		{
			e.Cancel = true;
		}
		else
		{
			m_Button.Visible = m_Owner.ShowAcceptButton;
			m_Button.Enabled = m_Owner.ShowAcceptButton;
			m_DialogResult = DialogResult.Cancel;
			// The extra 30 pixels fit the 20-pixel button with 5 pixels above and below it. For
			// example, a control 150 pixels high gives a panel of 180.
			m_ControlPanel.Height = m_Control.Height + (m_Owner.ShowAcceptButton ? 30 : 0);

			base.OnOpening(e);
		}
	}


	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
	}


	protected override void OnLocationChanged(EventArgs e)
	{
		base.OnLocationChanged(e);

		// Setting Location below raises this event again; the flag stops the nested call.
		if (m_ChangingLocation)
		{
			return;
		}
		m_ChangingLocation = true;

		// Show the window above the owner when it was placed above the owner's bottom edge.

		Point ownerLocation = m_Owner.PointToScreen(new Point(0, m_Owner.Height + 1));

		if (Location.Y < ownerLocation.Y)
		{
			// The window's top is set the panel height plus 3 pixels above the owner's top. For a
			// 180-pixel panel, that is 183 pixels above.
			int height = -m_ControlPanel.Height - 3;
			Location = new Point(Location.X, m_Owner.PointToScreen(new Point(0, height)).Y);
		}
		m_ChangingLocation = false;
	}


	public override Size GetPreferredSize(Size proposedSize)
	{
		Size preferredSize = base.GetPreferredSize(proposedSize);

		if (m_Control != null)
		{
			if (m_Owner.ShowAcceptButton)
			{
				preferredSize.Height = m_ControlPanel.Height + 2;
			}
			else
			{
				preferredSize.Height = m_Control.Height + 2;
			}
		}

		return preferredSize;
	}


	protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
	{
		if (m_Owner.ShowAcceptButton == false)
		{
			// With no accept button there is no other way to accept, so every close counts as OK.
			m_DialogResult = DialogResult.OK;
		}
		base.OnClosed(e);
	}


	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (m_HostControl != null)
			{
				m_HostControl.Dispose();
				m_HostControl = null;
			}
		}
		base.Dispose(disposing);
	}


	protected override CreateParams CreateParams
	{ 
		get 
		{
			CreateParams cp = base.CreateParams;
			cp.ExStyle |= 0x80 | 0x8000000; // WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE
			return cp;
		}
	}


	protected override void OnPaint(PaintEventArgs e)
	{
		e.Graphics.FillRectangle(s_Brush, e.ClipRectangle);
	}


	protected override bool ProcessCmdKey(ref Message m, Keys keyData)
	{
		switch (keyData & Keys.KeyCode)
		{
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
			{
				// Returning true marks the key as handled, so arrow keys go no further while a
				// tool strip item is selected or the hosted control itself has focus.
				for (int i = 0; i < DisplayedItems.Count; i++)
				{
					if (DisplayedItems[i].Selected)
					{
						return true;
					}
				}

				Control activeCtrl = FindActiveControl(m_Control);

				if (activeCtrl == m_Control)
				{
					return true;
				}

				return base.ProcessCmdKey(ref m, keyData);
			}

			case Keys.Return:
			{
				m_DialogResult = DialogResult.OK;
				Close();

				return true;
			}

			case Keys.Tab:
			{
				Control ctrl = FindActiveControl(m_Control);

				bool forward = (keyData & Keys.Shift) == 0;

				if (ctrl != null)
				{
					ctrl = FindNextTabStop(ctrl, forward);
				}
				else if (ctrl == null)
				{
					// With nothing focused, Tab goes to the hosted control and Shift+Tab goes to
					// the tab stop before the accept button.
					ctrl = forward ? m_Control : FindNextTabStop(m_Button, forward);
				}
				if (ctrl == m_ControlPanel)
				{
					ctrl = m_Button;
				}
				if (ctrl != null)
				{
					ctrl.Focus();
				}

				// Tab is always consumed here, so focus is moved only by this code.
				return true;
			}

			default:
			{
				return base.ProcessCmdKey(ref m, keyData);
			}
		}
	}


	private Control FindNextTabStop(Control ctrl, bool forward)															
	{																				
		while (ctrl != null)															
		{																			
			// GetNextControl walks in tab order. The loop stops on an enabled tab stop, or returns
			// null when it runs out.
			ctrl = GetNextControl(ctrl, forward);												

			if (ctrl != null && ctrl.Enabled == true && ctrl.TabStop == true)					
			{																		
				break;																
			}																		
		}					

		return ctrl;																
	}										


	/// <summary>
	/// Searches depth-first from startCtrl for the focused control, returning null if nothing under
	/// it has focus.
	/// </summary>
	private Control FindActiveControl(Control startCtrl)
	{
		Control ctrl = null;

		if (startCtrl == null)
		{
			return ctrl;
		}

		if (startCtrl.Focused == true)
		{
			return startCtrl;
		}

		for (int i = 0; i < startCtrl.Controls.Count && ctrl == null; i++)
		{
			ctrl = FindActiveControl(startCtrl.Controls[i]);
		}

		return ctrl;
	}


	// Member Variables

	private ToolStripControlHost m_HostControl;
	private EADropDownCtrl m_Owner;
	private Control m_Control;
	private Control m_ControlPanel;
	private EAButton m_Button;
	private DialogResult m_DialogResult;
	private bool m_ChangingLocation;

	private static Brush s_Brush;


	// Member Functions

	public DialogResult DialogResult
	{
		set
		{
			m_DialogResult = value;
		}
		get
		{
			return m_DialogResult;
		}
	}


	// static Constructor, called first time of static access

	static EADropDownWindow()
	{
		// Brushes

		s_Brush = (Brush)Wrapper.GetBrush("COL_WHITE", Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);
	}
}
}
