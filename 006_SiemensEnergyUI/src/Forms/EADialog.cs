/*
 * Builds a fixed-border dialog frame with a white content panel on the left, an optional button
 * column on the right, and a darker strip docked along the bottom. The content and button panels
 * start hidden and show themselves only while they hold at least one child control. When the
 * button column appears or changes size, the content panel's width and the column's position are
 * recomputed so the content fills the space the buttons leave free. The form's window handle is
 * registered with Wrapper after it is created and unregistered before it is destroyed.
 */
namespace Siemens.Energy.UI.Forms
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;

	using Siemens.Energy.UI.Controls;

	public class EADialog : EAFormBase
	{
		/// <summary>
		/// Callers add their buttons here; the panel is anchored top, bottom and right, so it
		/// follows the dialog's right edge when the dialog is resized.
		/// </summary>
		protected EAPanel m_PanelButtons;
		/// <summary>
		/// Callers put the dialog's main controls here; with all four anchors it stretches with the
		/// dialog after its initial layout.
		/// </summary>
		protected EAPanel m_PanelContent;
		protected EAPanel m_PanelBottom;

		public EADialog()
		{
			CreateForm();
		}

		private void CreateForm()
		{
			// m_Components is a field of the base class; it is replaced here with a fresh
			// container.
			this.m_Components = new System.ComponentModel.Container();
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new System.Drawing.Size(300,200);
			this.MinimumSize = new System.Drawing.Size(200, 100);
			this.Name = "EADialog";
			this.Text = "EADialog";
			this.AccessibleName	= "EADialog";
			this.AccessibleRole	= System.Windows.Forms.AccessibleRole.Dialog;
			this.BackColor  = Wrapper.GetColor("COL_DIALOG");
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

			// create the content panel
			this.m_PanelContent	= new EAPanel();
			this.m_PanelContent.BackColor = Wrapper.GetColor("COL_WHITE");
			this.m_PanelContent.DockPadding.All = 2;
			this.m_PanelContent.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			// Default layout for a 300x200 client area: 10 px margin, 280 = 300 - 2 * 10 wide, and
			// 135 tall, which ends at y = 145, leaving a 10 px gap above the 45 px bottom panel at
			// y = 155.
			this.m_PanelContent.Location = new System.Drawing.Point(10,10);
			this.m_PanelContent.Name = "m_PanelContent";
			this.m_PanelContent.AccessibleName	= "PanelContent";
			this.m_PanelContent.Size = new System.Drawing.Size(280,135);
			this.m_PanelContent.TabIndex = 0;
			this.m_PanelContent.Visible	= false;
			this.m_PanelContent.ControlAdded +=new ControlEventHandler(OnPanelControlCountChanged);
			this.m_PanelContent.ControlRemoved +=new ControlEventHandler(OnPanelControlCountChanged);

			// create the group of buttons
			this.m_PanelButtons = new EAPanel();
			this.m_PanelButtons.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Right;
			// x = 215 puts the 75 px column flush with the 10 px right margin (215 + 75 = 290 =
			// 300 - 10).
			this.m_PanelButtons.Location = new System.Drawing.Point(215,10);
			this.m_PanelButtons.Name = "m_PanelButtons";
			this.m_PanelButtons.AccessibleName	= "PanelButtons";
			this.m_PanelButtons.Size = new System.Drawing.Size(75,135);
			this.m_PanelButtons.TabIndex = 10;
			this.m_PanelButtons.Visible	= false;
			this.m_PanelButtons.VisibleChanged += new EventHandler(OnPanelButtonsVisibleChanged);
			this.m_PanelButtons.SizeChanged +=new EventHandler(OnPanelButtonsSizeChanged);
			this.m_PanelButtons.ControlAdded +=new ControlEventHandler(OnPanelControlCountChanged);
			this.m_PanelButtons.ControlRemoved +=new ControlEventHandler(OnPanelControlCountChanged);

			// create a panel below to colorize this area, dependent on the active mode
			this.m_PanelBottom = new EAPanel();
			this.m_PanelBottom.BackColor = Wrapper.GetColor("COL_DIALOG_DARK");
			this.m_PanelBottom.Dock	= System.Windows.Forms.DockStyle.Bottom;
			this.m_PanelBottom.Name	= "m_PanelBottom";
			this.m_PanelBottom.AccessibleName	= "PanelBottom";
			this.m_PanelBottom.Size	= new System.Drawing.Size(300, 45);
			this.m_PanelBottom.TabIndex	= 20;

			this.Controls.Add(this.m_PanelContent);
			this.Controls.Add(this.m_PanelButtons);
			this.Controls.Add(this.m_PanelBottom);
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches the count handlers from both panels before the base class disposes the
			// controls.
			m_PanelContent.ControlAdded -=new ControlEventHandler(OnPanelControlCountChanged);
			m_PanelContent.ControlRemoved -=new ControlEventHandler(OnPanelControlCountChanged);
			m_PanelButtons.ControlAdded -=new ControlEventHandler(OnPanelControlCountChanged);
			m_PanelButtons.ControlRemoved -=new ControlEventHandler(OnPanelControlCountChanged);

			base.Dispose (disposing);
		}

		private void OnPanelControlCountChanged(object sender, ControlEventArgs e)
		{
			EAPanel panel = sender as EAPanel;
			if (panel == null)
				return;

			// Runs for both additions and removals, so the panel stays hidden while it is empty.
			panel.Visible = panel.Controls.Count > 0;
		}

		/// <summary>
		/// Shares the content panel's width with the button column. Example with a 300 px client
		/// width and a 75 px column: content = 300 - (10 + 20 + 75) = 195, so it spans x 10..205;
		/// the column goes to x = 300 - (10 + 75) = 215, leaving a 10 px gap between them.
		/// </summary>
		private void OnPanelButtonsVisibleChanged(object sender, EventArgs e)
		{
			EAPanel panelButtons = sender as EAPanel;
			if (panelButtons == null)
				return;

			if( panelButtons.Visible )
			{
				m_PanelContent.Width = this.ClientSize.Width - (10 + 20 + panelButtons.Width);
				panelButtons.Location = new System.Drawing.Point(this.ClientSize.Width - (10 + panelButtons.Width),10);
			}
			else
			{
				// With no buttons, the content takes the full width minus the two 10 px margins,
				// e.g. 300 - 20 = 280.
				m_PanelContent.Width = this.ClientSize.Width - 20;
			}
		}

		private void OnPanelButtonsSizeChanged(object sender, EventArgs e)
		{
			EAPanel panelButtons = sender as EAPanel;
			// Does nothing while the column is hidden; the width is recomputed once it becomes
			// visible again.
			if(panelButtons == null || !panelButtons.Visible )
				return;

			m_PanelContent.Width = this.ClientSize.Width - (10 + 20 + panelButtons.Width);
			panelButtons.Location = new System.Drawing.Point(this.ClientSize.Width - (10 + panelButtons.Width),10);
		}

		protected override void CreateHandle()
		{
			base.CreateHandle();
			// The handle exists only after base.CreateHandle returns, so Wrapper is called
			// afterwards.
			Wrapper.InitializeForm(this.Handle);
		}

		protected override void DestroyHandle()
		{
			// Unregisters the handle while it is still valid, before the base class destroys it.
			Wrapper.UninitializeForm(this.Handle);
			base.DestroyHandle();
		}

		public override bool IsActive
		{
			get { return m_IsActiveMode; }
			set 
			{
				// OnActiveModeChanged is raised only when the value really changes, with null
				// event arguments.
				if(m_IsActiveMode != value)
				{
					m_IsActiveMode = value;
					OnActiveModeChanged(null);
				}
			}
		}
	}
}
