/*
 * Provides an application frame made of a menu strip, a tool strip, a view strip and a status
 * strip around a client area with a sidebar panel on each side. Each view registered with ViewAdd
 * is docked into the client panel and gets a button in the view strip. A click on that button goes
 * through ViewShow, which raises the cancelable ViewChanging event, swaps the visible control,
 * tells both sidebars about the new view and then raises ViewChanged. A Hashtable of session data
 * records window size, position, state and status-bar visibility as the window changes, and
 * assigning a new table applies its stored values to the frame. Layout is suspended through a
 * nesting counter while the frame or views are rearranged.
 */
namespace Siemens.Energy.UI.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;

	using Siemens.Energy.UI.Controls;

	public class EAFormApp : EAFormBase
	{
		#region Type
		#region EAToolStripButton
		/// <summary>
		/// View-strip button with its text below the image; it always asks for 150x30, whatever its
		/// content, so every view button has the same size.
		/// </summary>
		internal class EAToolStripButton : ToolStripButton
		{
			public EAToolStripButton()
			{
				this.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			}
			public override Size GetPreferredSize(Size constrainingSize)
			{
				Size preferredSize = base.GetPreferredSize (constrainingSize);
				preferredSize.Width = 150;
				preferredSize.Height = 30;
				return preferredSize;
			}
		}
		#endregion
		#endregion

		#region Event
		public event EventHandler<ChangingEventArgs<Control>> ViewChanging;
		public event EventHandler<ChangedEventArgs<Control>> ViewChanged;

		/// <summary>
		/// Returns false when any handler set Cancel. Returns true when nobody subscribes.
		/// </summary>
		private bool RaiseViewChanging(Control oldView, Control newView)
		{
			if (this.ViewChanging != null)
			{
				ChangingEventArgs<Control> e	= new ChangingEventArgs<Control>(oldView,newView);
				this.ViewChanging (this,e);
				return !e.Cancel;
			}
			return true;
		}
		
		private void RaiseViewChanged(Control newView)
		{
			if (this.ViewChanged != null)
			{
				ChangedEventArgs<Control> e	= new ChangedEventArgs<Control>(newView);
				this.ViewChanged (this,e);
				return;
			}
			return;
		}
		#endregion	
		#region Constant
		/// <summary>
		/// Keys under which frame geometry and status-bar visibility are stored in the session
		/// Hashtable.
		/// </summary>
		public const string TagFrameX = "Frame_X";
		public const string TagFrameY = "Frame_Y";
		public const string TagFrameWidth = "Frame_Width";
		public const string TagFrameHeight = "Frame_Height";
		public const string TagFrameState = "Frame_WindowState";
		public const string TageFrameStatus = "Frame_ShowStatsBar";
		#endregion

		#region Member
		private string	m_ApplicationLogo = "s";
		private string	m_ApplicationName = "Application Frame";

		
		/// <summary>
		/// Button of the view currently shown; null while no view is shown.
		/// </summary>
		private ToolStripButton	m_ActiveView	= null;			// return the current active view

	    /// <summary>
	    /// Maps each view button to its view control; lookups by control scan these pairs one by
	    /// one.
	    /// </summary>
	    private Dictionary<ToolStripButton,Control>	m_Views = null;	// all the app views

		private Dictionary<Control,Dictionary<Control, EATabPage>>	m_SidebarCtrls = null;

		private StripRenderer m_StripRenderer;						//renderer for the menu strip

		private MenuStrip		m_MenuStrip = null;
		private ToolStrip		m_ToolStrip = null;
		private ToolStrip		m_ViewStrip = null;
		private StatusStrip		m_StatusStrip = null;
		private ToolStripLabel	m_StatusText = null;

		private EAPanel			m_ClientArea = null;
		private EASideBarPanel	m_PanelLeft	= null;
		private EASideBarPanel	m_PanelRight	= null;
		private EAPanel			m_ClientPanel = null;

		/// <summary>
		/// Nesting depth of ViewBeginUpdate calls; layout stays suspended while it is above zero.
		/// </summary>
		private int				m_ViewUpdating = 0;

		private Hashtable		m_SessionData = null;
		#endregion

		#region Constructor
		public EAFormApp()
		{
			// Initialize must run first, because CreateSessionData hands the new table to the
			// sidebar panels that Initialize creates.
			Initialize();
			CreateSessionData();
		}
        #endregion

		#region Overridden Methods
		protected override void Dispose(bool disposing)
		{
			// The strips and sidebar panels are disposed and set to null only on an explicit
			// dispose; the base class then runs in either case.
			if (disposing)
			{
				// unhhok the event handler
				if (m_ViewStrip != null)
				{
					m_ViewStrip.ItemAdded -= new ToolStripItemEventHandler(OnViewStripItemCountChanged);
					m_ViewStrip.ItemRemoved -= new ToolStripItemEventHandler(OnViewStripItemCountChanged);
					m_ViewStrip.Dispose();
					m_ViewStrip = null;
				}

				// dispose the strips
				if (m_ToolStrip != null)
				{
					m_ToolStrip.Dispose();
					m_ToolStrip = null;
				}
				if (m_MenuStrip != null)
				{
					m_MenuStrip.Dispose();
					m_MenuStrip = null;
				}
				if (m_StatusStrip != null)
				{
					m_StatusStrip.Dispose();
					m_StatusStrip = null;
				}
				if (m_StatusText != null)
				{
					m_StatusText.Dispose();
					m_StatusText = null;
				}

				// remove sidebars
				if (m_PanelLeft != null)
				{
					m_PanelLeft.Dispose();
					m_PanelLeft = null;
				}
				if (m_PanelRight != null)
				{
					m_PanelRight.Dispose();
					m_PanelRight = null;
				}
			}
			base.Dispose (disposing);
		}

		#endregion

		#region Initialization
		private void Initialize()
		{
			m_Views = new Dictionary<ToolStripButton, Control>();
			m_SidebarCtrls = new Dictionary<Control, Dictionary<Control, EATabPage>>();

			m_ClientArea = new EAPanel();
			m_ClientPanel = new EAPanel();
			m_MenuStrip = new MenuStrip();
			m_ToolStrip = new ToolStrip();

			m_ViewStrip = new ToolStrip();
			m_StatusStrip = new StatusStrip();
			m_StatusText = new ToolStripLabel();
			m_StripRenderer = new StripRenderer(this,m_MenuStrip, m_ToolStrip, m_ViewStrip, m_StatusStrip);

			// The single label in the status strip holds StatusBarText.
			m_StatusStrip.Items.Add(m_StatusText);
			// configure the strips
			m_ToolStrip.CanOverflow	= false;
			m_ToolStrip.Stretch	= true;
			m_ToolStrip.GripStyle	= ToolStripGripStyle.Hidden;

			m_ViewStrip.CanOverflow	= true;
			m_ViewStrip.Stretch	= true;
			m_ViewStrip.GripStyle	= ToolStripGripStyle.Hidden;
			// Together with Visible = false, these handlers keep the view strip hidden until it
			// holds more than one button, so a frame with one view shows no switcher.
			m_ViewStrip.ItemAdded	+= new ToolStripItemEventHandler(OnViewStripItemCountChanged);
			m_ViewStrip.ItemRemoved	+= new ToolStripItemEventHandler(OnViewStripItemCountChanged);
			m_ViewStrip.Visible		= false;
			m_ViewStrip.LayoutStyle	= ToolStripLayoutStyle.HorizontalStackWithOverflow;

			// setup the form
			ViewBeginUpdate();
			this.MinimumSize			= new System.Drawing.Size(400, 300);

			// client area for clients and sidebars
			m_ClientArea.Dock			= System.Windows.Forms.DockStyle.Fill;

			m_ClientPanel.Dock			= System.Windows.Forms.DockStyle.Fill;
			m_ClientArea.Controls.Add(m_ClientPanel);

			// Each sidebar is created with the client area and a dock side, next to the
			// fill-docked client panel.
			m_PanelLeft = new EASideBarPanel(this, m_ClientArea, DockStyle.Left);
			m_PanelRight = new EASideBarPanel(this, m_ClientArea, DockStyle.Right);
			
			// debug info
			m_ClientPanel.AccessibleName= "WorkingArea";
			m_ClientArea.AccessibleName	= "ClientArea";
			m_StatusStrip.AccessibleName= "StatusBar";
			m_ViewStrip.AccessibleName	= "ViewBar";
			m_ToolStrip.AccessibleName	= "ToolBar";
			m_MenuStrip.AccessibleName	= "MainManu";

			// Base.Controls is used because the Controls property below points to the client
			// panel. WinForms docks the last-added control first, so the menu strip ends up on
			// top, with the tool strip and view strip below it and the client area filling the
			// rest.
			base.Controls.Add(m_ClientArea);
			base.Controls.Add(m_StatusStrip);
			base.Controls.Add(m_ViewStrip);
			base.Controls.Add(m_ToolStrip);
			base.Controls.Add(m_MenuStrip);

			ViewEndUpdate(false);
			// Set through base because this class's MainMenuStrip setter throws.
			base.MainMenuStrip = this.MainMenu;
		}

		/// <summary>
		/// Hides the base property so the main menu can only be the frame's own menu strip; any
		/// assignment throws NotSupportedException.
		/// </summary>
		new public MenuStrip	MainMenuStrip
		{
			get { return base.MainMenuStrip; }
			set 
			{
				throw new NotSupportedException("Not supported");
			}
		}
		#endregion
		#region Eventhandlers
		private void OnViewStripItemCountChanged(object sender, ToolStripItemEventArgs e)
		{
			if(sender != m_ViewStrip)
				return;

			// Ignores events from other strips; the strip is shown only when it has at least two
			// buttons.
			m_ViewStrip.Visible = m_ViewStrip.Items.Count > 1;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Hides Form.Controls, so controls that callers add go into the working area, not onto the
		/// frame itself.
		/// </summary>
		public new Control.ControlCollection Controls {get{return m_ClientPanel.Controls;}}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			// Wrapper registers the handle before the base handlers run, and unregisters it before
			// the base tear-down below.
			Wrapper.InitializeForm(this.Handle);
			base.OnHandleCreated (e);
		}
		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			Wrapper.UninitializeForm(this.Handle);
			base.OnHandleDestroyed (e);
		}

		public string ApplicationLogo
		{
			get { return m_ApplicationLogo; }
			set 
			{ 
				if(value != m_ApplicationLogo)
				{
					// The menu and tool strips are refreshed only on a real change, so they
					// repaint with the new value.
					m_ApplicationLogo = value;
					m_MenuStrip.Refresh();
				}
			}
		}

		public string ApplicationName
		{
			get { return m_ApplicationName; }
			set 
			{ 
				if(value != m_ApplicationName)
				{
					m_ApplicationName = value;
					m_ToolStrip.Refresh();
					m_MenuStrip.Refresh();
				}
			}
		}

		public MenuStrip MainMenu
		{
			get { return m_MenuStrip;}
		}
		
		public ToolStrip ToolBar
		{
			get{return m_ToolStrip;}
		}
		
		public StatusStrip StatusBar
		{
			get{return m_StatusStrip;}
		}
		
		/// <summary>
		/// Returns null while no views are registered; otherwise it looks up the control for the
		/// active button.
		/// </summary>
		public Control SelectedView
		{
			get
			{
				Control ctrl = null;
				if(m_Views.Count > 0)
				{
					m_Views.TryGetValue(m_ActiveView, out ctrl);
				}
				return ctrl;
			}
		}
		
		/// <summary>
		/// Ignores null controls and controls that are already registered. The control is docked
		/// into the working area and a new button is appended to the view strip, then its label and
		/// strip position are set. The first view registered is shown at once, and every later one
		/// starts hidden until it is selected.
		/// </summary>
		public void ViewAdd(Control control, string label, int index, ImageList il, int ii)
		{
			if(control == null || m_Views.ContainsValue(control))
				return;

			// add view control 
			control.Dock = DockStyle.Fill;
			m_ClientPanel.Controls.Add(control);

			// do the button
			ToolStripButton btn = new EAToolStripButton();

			// set image before label to avoid graphics error
			if(il != null & ii >= 0)
			{
				btn.Image = il.Images[ii];
			}

			// Clicks go to OnViewButtonClick, which resolves the button back to its control
			// through m_Views.
			btn.Click += new EventHandler(OnViewButtonClick);
			btn.AccessibleName	= control.AccessibleName + "View";
			m_ViewStrip.Items.Add(btn);
			m_Views.Add(btn,control);

			ViewSetLabel(control, label);
			ViewSetIndex(control, index);

			// if this is the first button, set it to selected
			if(m_Views.Count == 1)
			{
				ViewShow(btn, control);
			}
			else
			{
				control.Hide();					
			}
		}
		
		/// <summary>
		/// Looks up the view's button, removes the mapping, detaches the control from the working
		/// area and disposes the button. Afterwards the view behind the first button in the view
		/// strip is shown. If the removed view was active, m_ActiveView is null at that point, so
		/// ViewShow skips ViewChanging. If the first button is already active, nothing changes.
		/// </summary>
		public void ViewRemove(Control control)
		{
			if(control == null || !m_Views.ContainsValue(control))
				return;

			//find button for the control
			ToolStripButton tsb = null;
			
			foreach( KeyValuePair<ToolStripButton, Control> p in m_Views)
			{
				if(p.Value == control)
				{
					tsb = p.Key;
					break;
				}
			}

			// remove from view holder
			if(tsb != null)
			{
				m_Views.Remove(tsb);
			}

			// remove king
			if(tsb == m_ActiveView)	
				m_ActiveView = null;
		
			// remove controls
			control.Dock	= DockStyle.None;
			m_ClientPanel.Controls.Remove(control);
			
			// remove button
			tsb.Click -= new EventHandler(OnViewButtonClick);
			tsb.Dispose();

			// select first view if not only one
			if(m_Views.Count > 0 && m_ViewStrip.Items.Count > 0)
			{
				Control newView = m_Views[(ToolStripButton)m_ViewStrip.Items[0]];
				ViewShow((ToolStripButton)m_ViewStrip.Items[0], newView);
			}
			else
			{
				m_ActiveView = null;
			}
				
		}
		
		/// <summary>
		/// Does nothing when the control is not a registered view.
		/// </summary>
		public void ViewSetLabel(Control control, string label)
		{
			foreach(KeyValuePair<ToolStripButton, Control> p in m_Views)
			{
				if(p.Value == control)
				{
					p.Key.Text = label;
					return;
				}
			}
		}
		
		public void ViewSetIndex(Control control, int index)
		{
			foreach(KeyValuePair<ToolStripButton, Control> p in m_Views)
			{
				if(p.Value == control)
				{
					// The button is reinserted only when its current position differs from the
					// requested index.
					if(m_ViewStrip.Items.IndexOf(p.Key) != index)
					{
						m_ViewStrip.Items.Insert(index, p.Key);
					}
					return;
				}
			}
		}

		/// <summary>
		/// Returns -1 for null or for a button that does not belong to a view; otherwise it returns
		/// the button's position in the view strip.
		/// </summary>
		private int ViewGetIndex(ToolStripButton control)
		{
			if(control == null)
				return -1;
			
			if(!m_Views.ContainsKey(control))
				return -1;
			
			return m_ViewStrip.Items.IndexOf(control);
		}

		/// <summary>
		/// Calls may nest: Begin, Begin, End, End suspends layout on the first call and resumes it
		/// only on the last.
		/// </summary>
		private void ViewBeginUpdate()
		{
			m_ViewUpdating++;

			if(m_ViewUpdating == 1)
			{
				this.SuspendLayout();
			}
		}

		private void ViewEndUpdate()
		{
			ViewEndUpdate(false);
		}
		
		private void ViewEndUpdate(bool performLayout)
		{
			m_ViewUpdating--;

			if(m_ViewUpdating == 0)
			{
				this.ResumeLayout(performLayout);
			}
		}

		/// <summary>
		/// Unregistered controls are ignored; a registered one is shown through its button.
		/// </summary>
		public void ViewShow(Control control)
		{
			foreach(KeyValuePair<ToolStripButton, Control> p in m_Views)
			{
				if(p.Value == control)
				{
					ViewShow(p.Key, control);
					return;
				}
			}
		}
		
		/// <summary>
		/// Returns at once if the button is already active. ViewChanging is raised only when a view
		/// is currently shown, so the first view shown cannot be canceled; a cancel leaves
		/// everything unchanged. Otherwise the old view is unchecked and hidden, both sidebars
		/// switch to the new view, and the new view is shown and its button checked while layout is
		/// suspended. ViewChanged is raised only after layout resumes.
		/// </summary>
		private void ViewShow(ToolStripButton button, Control newView)
		{
			Control oldView = (m_ActiveView != null) ? m_Views[m_ActiveView] : null;

			if( m_ActiveView == button)
				return;
			
			// notify changed view wants to show up
			if(oldView != null && !RaiseViewChanging(oldView, newView))
				return;

			ViewBeginUpdate();

			if(m_ActiveView != null)
			{
				m_ActiveView.Checked = false;
				// call control's hide handler - this allows the form to refresh stuff
				m_Views[m_ActiveView].Hide();
			}

			// the form with the sidebar
			m_PanelLeft.ActivateView(newView);
			m_PanelRight.ActivateView(newView);

			newView.Show();
			m_ActiveView = button;
			m_ActiveView.Checked = true;

			ViewEndUpdate(false);

			// notify changed event handlers
			RaiseViewChanged(newView);
		}
		
		private void OnViewButtonClick(object sender, EventArgs e)
		{
			Control ctrl;
			if(m_Views.TryGetValue((ToolStripButton)sender, out ctrl))
			{
				ViewShow((ToolStripButton)sender, ctrl);
			}
		}

		/// <summary>
		/// Sides other than Left and Right are ignored.
		/// </summary>
		public void SidebarAddCtrl(Control view, Control ctrl, string label, Side side, int position, ImageList imageList, int imageIndex)
		{
			EASideBarPanel panel = null;
			switch (side)
			{
				case Side.Left:
					panel = m_PanelLeft;
					break;
				case Side.Right:
					panel = m_PanelRight;
					break;
				default:
					panel = null;
					break;
			}
			if (panel != null)
			{
				panel.AddSidebarCtrl(view,ctrl,label,position,imageList,imageIndex);
			}
		}

		/// <summary>
		/// Both sidebars are asked to remove the control, with layout suspended across both calls.
		/// </summary>
		public void SidebarRemoveCtrl(Control ctrl)
		{
			if (ctrl == null)
				return;

			ViewBeginUpdate();
			m_PanelLeft.SidebarRemoveCtrl(ctrl);
			m_PanelRight.SidebarRemoveCtrl(ctrl);
			ViewEndUpdate();
		}

		public void SideBarShowCtrl(Control view, Control ctrl)
		{
			m_PanelLeft.SideBarShowCtrl(view,ctrl);
			m_PanelRight.SideBarShowCtrl(view,ctrl);
		}
		#endregion

		#region Side Bar Panels	
		/// <summary>
		/// Returns false for any side other than Left or Right.
		/// </summary>
		public bool GetSideBarVisible(Side sideBar)
		{
			switch(sideBar)
			{
				case Side.Left:
					return m_PanelLeft.Visible;
				case Side.Right:
					return m_PanelRight.Visible;
				default:
					return false;
			}
		}

		public void SetSideBarVisible(Side sideBar, bool visible)
		{
			switch(sideBar)
			{
				case Side.Left:
					m_PanelLeft.Visible = visible;
					break;
				case Side.Right:
					m_PanelRight.Visible = visible;
					break;
				default:
					break;
			}
		}
		#endregion
		#region Session Data
		/// <summary>
		/// Besides showing or hiding the status strip, the setting is recorded in the current
		/// session table under TageFrameStatus.
		/// </summary>
		public bool ShowStatusBar	
		{
			get{return m_StatusStrip.Visible;}
			set 
			{
				m_StatusStrip.Visible = value;
				if (m_SessionData != null)
				{
					m_SessionData[TageFrameStatus] = value;
				}
			}
		}

		public string StatusBarText
		{
			get{return m_StatusText.Text;}
			set{m_StatusText.Text = value;}
		}

		/// <summary>
		/// The getter creates an empty table on first use. The setter acts only on a different
		/// reference. Each stored setting is applied inside its own try block, so a missing or
		/// unconvertible value skips only that setting. While they are applied, m_SessionData still
		/// refers to the previous table, so the size, move and status-bar writes they trigger go
		/// there. Only afterwards is value stored and handed to both sidebars.
		/// </summary>
		public Hashtable SessionData
		{
			get 
			{
				if(m_SessionData == null)
					CreateSessionData();

				return m_SessionData;
			}
			set
			{
				if(this.m_SessionData != value)
				{
					SuspendLayout();

					// read/write the session parameters from/to data transfer
					try
					{
						if((value.ContainsKey(TageFrameStatus)))
							ShowStatusBar = Convert.ToBoolean(value[TageFrameStatus]);
					}
					catch{}

					try
					{
						if((value.ContainsKey(TagFrameWidth)))
							Width = Convert.ToInt32(value[TagFrameWidth]);

					}
					catch{}
					try
					{
						if((value.ContainsKey(TagFrameHeight)))
							Height = Convert.ToInt32(value[TagFrameHeight]);
					}
					catch{}

					try
					{
						if((value.ContainsKey(TagFrameX)) && (value.ContainsKey(TagFrameY)))
						{
							int X = Convert.ToInt32(value[TagFrameX]);
							int Y = Convert.ToInt32(value[TagFrameY]);

							Location = new Point(X, Y);
						}
					}
					catch{}
					try
					{
						if((value.ContainsKey(TagFrameState)))
						{
							// The state is stored as a FormWindowState by OnClosing and parsed
							// back from its name; for example, Maximized round-trips through
							// "Maximized".
							FormWindowState state = (FormWindowState)Enum.Parse(typeof(FormWindowState), value[TagFrameState].ToString());

							// suppress setting the frame to minimized, as this would be error prone
							if(state == FormWindowState.Minimized)
								state = FormWindowState.Normal;

							WindowState = state;
						}
					}
					catch{}

					this.m_SessionData	= value;
					m_PanelLeft.SessionData	= value;
					m_PanelRight.SessionData	= value;
					ResumeLayout(true);
				}
			}
		}

		/// <summary>
		/// One table is shared by the frame and both sidebar panels.
		/// </summary>
		private void CreateSessionData()
		{
			m_SessionData	= new Hashtable();
			m_PanelLeft.SessionData	= m_SessionData;
			m_PanelRight.SessionData	= m_SessionData;
		}
		#endregion
		#region Event Handling Session Data
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Only the normal-state size is recorded, so maximizing a window at 800x600 leaves
			// 800x600 stored for the next restore.
			if(m_SessionData != null && WindowState == FormWindowState.Normal)
			{
				m_SessionData[TagFrameWidth] = Width;
				m_SessionData[TagFrameHeight] = Height;
			}
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			if(m_SessionData != null && WindowState == FormWindowState.Normal)
			{
				m_SessionData[TagFrameX]	= Location.X;
				m_SessionData[TagFrameY]	= Location.Y;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if(m_SessionData != null)
			{
				// The window state is recorded on every closing, even if a handler cancels the
				// close.
				m_SessionData[TagFrameState]			= this.WindowState;
			}
		}
		#endregion
	}
}
