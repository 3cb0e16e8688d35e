/*
 * Turns controls into tab pages of a sidebar docked to one side of a host control, with a splitter
 * added to the host beside it, and lets that sidebar collapse to its tab strip and open again.
 * Controls are filed per view in m_Tabs, and the owning form's entry holds the tabs shown with
 * every view. ActivateView and each add or remove call ReOrderTabs, which rebuilds the tab control
 * from the global tabs plus the active view's tabs. The new Visible property collapses or opens
 * the panel by toggling the splitter's Enabled flag and resizing. OnResize records the open size,
 * and the painted arrow toggles the state when clicked. The open state and the size are written
 * into the SessionData hashtable and read back when a new table is assigned.
 */
namespace Siemens.Energy.UI.Forms
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Siemens.Energy.UI.Controls;

    /// <summary>
    /// Represents a sidebar on a <see cref="EAFormApp"/> that will hold the namespace tree.
    /// </summary>
    /// <remarks>
    /// For some reason, inheriting from <see cref="Panel"/> and adding a <see cref="SplitterPanel"/>
    /// to it didn't look the same as the usual sidebar panel. Therefore, the object is added to the
    /// base form separately.
    /// </remarks>
    public class EASideBarPanel : Panel, IComparer<EATabPage>
    {
        /// <summary>
        /// Fills the panel below its top padding; ReOrderTabs replaces all of its pages at once.
        /// </summary>
        private EATabControl m_TabCtrl;
        /// <summary>
        /// Lives on the host, not in this panel; its Enabled flag is the open or collapsed state
        /// that Visible reads.
        /// </summary>
        private EASplitter m_Splitter;
        private EAFormApp m_ParentForm;

        private Control m_Host;
        /// <summary>
        /// Open size: the width when docked left or right, the height when docked top or bottom. It
        /// is kept while collapsed, so opening again restores it.
        /// </summary>
        private int m_Size;
        /// <summary>
        /// While true, OnResize leaves m_Size alone; Visible sets it around its own resize and
        /// keeps it set while collapsed, so the narrow collapsed size is never recorded.
        /// </summary>
        private bool m_LockSize = false;
        /// <summary>
        /// Hit and paint area of the toggle arrow; OnResize sets it only for left or right docking,
        /// otherwise it stays empty and OnPaint draws nothing.
        /// </summary>
        private Rectangle m_ArrowRectangle;
        /// <summary>
        /// Only a change of this flag triggers a repaint of the arrow area.
        /// </summary>
        private bool m_MouseOver;
        /// <summary>
        /// Owned by this panel and rebuilt in the active mode color on each mode change.
        /// </summary>
        private Brush m_BrushArrow;
        private Brush m_BrushHover;

        private Control m_ActiveView;
        private Hashtable m_SessionData;

        /// <summary>
        /// One list of tab pages per view; the owning form's key holds the global tabs.
        /// </summary>
        private Dictionary<Control, List<EATabPage>> m_Tabs;

        /// <summary>
        /// Initializes a new instance of the <see cref="EASideBarPanel"/> class.
        /// </summary>
        /// <param name="form">The form that owns the panel.</param>
        /// <param name="host">The host control where the panel will be added.</param>
        /// <param name="style">The dock style of the panel.</param>
        public EASideBarPanel(EAFormApp form, Control host, DockStyle style)
        {
            // Styles needed to reduce flickering
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // The 26-pixel top strip holds the arrow, whose rectangle spans y 5 to 20, above the
            // tab control.
            this.Padding = new Padding(0, 26, 0, 0);
            this.Dock = style;
            // Used as the open size until a resize or session data changes it.
            m_Size = 150;

            // Store the form and react to changes
            m_ParentForm = form;
            // Removed again in Dispose, so the form does not keep calling into a disposed panel.
            m_ParentForm.ActiveModeChanged += new System.EventHandler(this.OnActiveModeChanged);

            // Store the hover brush
            m_BrushHover = Wrapper.GetBrush("COL_FOCUS_HOVER", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);

            // Tab management
            m_Tabs = new Dictionary<Control, List<EATabPage>>();

            // Create the tab control in the panel
            m_TabCtrl = new EATabControl();
            m_TabCtrl.Dock = DockStyle.Fill;
            // For example, DockStyle.Right gives right-aligned tabs and the names "SidebarRight"
            // and "SidebarRightTabControl".
            m_TabCtrl.Alignment = GetTabAlignment(style, out string accName);
            m_TabCtrl.AccessibleName = accName + "TabControl";
            m_TabCtrl.Click += new System.EventHandler(this.OnTabCtrlClick);
            m_TabCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTabCtrlKeyDown);
            this.Controls.Add(m_TabCtrl);
            this.AccessibleName = accName;

            // Use our local SplitterPanel with visible shading
            m_Splitter = new EASplitter();
            m_Splitter.Dock = style;
            // 120 also acts as the lower bound for a size restored from session data.
            m_Splitter.MinSize = 120;

            // Add us to the host!
            m_Host = host;
            // Both controls go onto the host, and the splitter docks to the same side as the
            // panel.
            m_Host.Controls.Add(m_Splitter);
            m_Host.Controls.Add(this);

            // Initial update
            this.OnActiveModeChanged(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Unhooks the tab control and form handlers and disposes the owned arrow brush; the hover
        /// brush comes from Wrapper, so it is only dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose controls that are not directly added to us
                if (m_TabCtrl != null)
                {
                    m_TabCtrl.Click -= new System.EventHandler(this.OnTabCtrlClick);
                    m_TabCtrl.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.OnTabCtrlKeyDown);
                    m_TabCtrl.Dispose();
                    m_TabCtrl = null;
                }

                // Stop listening to changes
                m_ParentForm.ActiveModeChanged -= new System.EventHandler(this.OnActiveModeChanged);

                // Dispose the brushes
                if (m_BrushArrow != null)
                {
                    m_BrushArrow.Dispose();
                    m_BrushArrow = null;
                }

                if (m_BrushHover != null)
                {
                    // Don't dispose m_BrushHover -> restored from resources -> not owned by me 
                    m_BrushHover = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes the previous arrow brush before replacing it, so repeated mode changes do not
        /// pile up GDI brushes.
        /// </summary>
        private void OnActiveModeChanged(object sender, System.EventArgs e)
        {
            m_Splitter.BackColor = m_ParentForm.ColorActiveMode;

            if (m_BrushArrow != null)
            {
                m_BrushArrow.Dispose();
            }
            
            m_BrushArrow = new System.Drawing.SolidBrush(m_ParentForm.ColorActiveMode);
        }

        /// <summary>
        /// Bottom docking puts the tabs on top; Left, Top, Fill and None all take the left branch.
        /// </summary>
        private TabAlignment GetTabAlignment(DockStyle style, out string accName)
        {
            switch (style)
            {
                case DockStyle.Right:
                    accName = "SidebarRight";
                    return System.Windows.Forms.TabAlignment.Right;

                case DockStyle.Bottom:
                    accName = "SidebarBottom";
                    return System.Windows.Forms.TabAlignment.Top;

                case DockStyle.Left:
                default:
                    accName = "SidebarLeft";
                    return System.Windows.Forms.TabAlignment.Left;
            }
        }

        /// <summary>
        /// Toggles the visibility of the sidebar panel and its splitter panel.
        /// </summary>
        public new bool Visible
        {
            get
            {
                // The open state is the splitter's Enabled flag, not Control.Visible, which
                // ReOrderTabs sets separately through base.Visible.
                return m_Splitter.Enabled;
            }

            set
            {
                if (m_Splitter.Enabled != value)
                {
                    m_Splitter.Enabled = value;
                    // Shrinks the splitter to 1 pixel while collapsed and gives it 4 while open.
                    m_Splitter.Size = m_Splitter.Enabled ? new Size(4, 4) : new Size(1, 1);

                    // Propagate state to the tab pages
                    int i;
                    for (i = 0; i < m_TabCtrl.TabCount; i++)
                    {
                        // Relies on each page holding the single control that AddSidebarCtrl put
                        // at index 0.
                        m_TabCtrl.TabPages[i].Controls[0].Enabled = value;
                    }

                    // Resize panel
                    m_LockSize = true;
                    switch (this.Dock)
                    {
                        case DockStyle.Top:
                        case DockStyle.Bottom:
                            // Fit height to ItemSize
                            this.Height = m_Splitter.Enabled ? m_Size : (m_TabCtrl.ItemSize.Height + 2);
                            break;

                        default:
                            // Fit width to ItemSize
                            this.Width = m_Splitter.Enabled ? m_Size : (m_TabCtrl.ItemSize.Width + 2);
                            break;
                    }
                    // Stays locked while collapsed, so later resizes of the narrow strip are not
                    // stored as the open size.
                    m_LockSize = !m_Splitter.Enabled;

                    Hashtable ht = this.SessionData;
                    if (ht != null)
                    {
                        // Stored under a key such as "Sidebar_Left_Open", in whatever table
                        // SessionData currently holds.
                        ht[TagOpen] = this.Visible;
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Repaints only when the pointer enters or leaves the arrow; Update paints the hover
            // fill at once instead of waiting.
            bool over = m_ArrowRectangle.Contains(e.X, e.Y);
            if (over != m_MouseOver)
            {
                m_MouseOver = over;
                this.Invalidate(m_ArrowRectangle);
                this.Update();
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            m_MouseOver = false;
            this.Invalidate(m_ArrowRectangle);
            this.Update();
        }

        /// <inheritdoc/>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (m_ArrowRectangle.Contains(e.X, e.Y))
            {
                this.Visible = !this.Visible;
            }
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw arrow at lower right corner
            if (!this.IsDisposed && !m_ArrowRectangle.IsEmpty)
            {
                if (m_MouseOver)
                {
                    e.Graphics.FillRectangle(m_BrushHover, m_ArrowRectangle);
                }

                // Arrow
                Point[] points = GetArrowPoints(m_ArrowRectangle, this.Dock, this.Visible);
                if (points != null)
                {
                    e.Graphics.FillPolygon(m_BrushArrow, points);
                }
            }
        }

        /// <summary>
        /// Builds a closed triangle inside rect. For rect (5,5,15,15) and visible, the points are
        /// (10,6), (16,12), (10,18), pointing right; otherwise they are mirrored. Right docking
        /// inverts visible, so its direction is the reverse of the left sidebar's. Other styles get
        /// four points at the origin.
        /// </summary>
        private static Point[] GetArrowPoints(Rectangle rect, DockStyle style, bool visible)
        {
            Point[] arrow = new Point[4];
            switch (style)
            {
                case DockStyle.Left:
                    break;

                case DockStyle.Right:
                    visible = !visible;
                    break;

                default:
                    return arrow;
            }

            if (visible)
            {
                arrow[0] = new Point(rect.Left + 5, rect.Top + 1);
                arrow[1] = new Point(rect.Right - 4, rect.Top + 7);
                arrow[2] = new Point(rect.Left + 5, rect.Top + 13);
                arrow[3] = arrow[0];
            }
            else
            {
                arrow[0] = new Point(rect.Right - 5, rect.Top + 1);
                arrow[1] = new Point(rect.Left + 4, rect.Top + 7);
                arrow[2] = new Point(rect.Right - 5, rect.Top + 13);
                arrow[3] = arrow[0];
            }

            return arrow;
        }

        /// <inheritdoc/>
        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);

            // The open size is recorded only while unlocked, which means only while open.
            if (!m_LockSize)
            {
                switch (this.Dock)
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        m_Size = this.Height;
                        break;

                    default:
                        m_Size = this.Width;
                        break;
                }
            }

            // Update rectangle
            switch (this.Dock)
            {
                case DockStyle.Left:
                    m_ArrowRectangle = new Rectangle(5, 5, 15, 15);
                    break;

                case DockStyle.Right:
                    m_ArrowRectangle = new Rectangle(this.Width - 20, 5, 15, 15);
                    break;
            }

            Hashtable ht = this.SessionData;

            // The size is saved only while open, e.g. under "Sidebar_Right_Size".
            if (this.Visible && ht != null)
            {
                ht[TagSize] = m_Size;
            }
        }

        private void OnTabCtrlKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                case System.Windows.Forms.Keys.Space:
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                    /* Open panel if closed, otherwise tab change will be lost */
                    this.Visible = true;
                    break;
            }
        }

        private void OnTabCtrlClick(object sender, System.EventArgs e)
        {
            // Any click on the tab strip opens a collapsed panel.
            this.Visible = true;
        }

        /// <summary>
        /// Adds a control as sidebar tab.
        /// </summary>
        /// <param name="view">The <see cref="EAApp"/> container that shows the ctrl, or null to use base EAFormApp form.</param>
        /// <param name="ctrl">The control to add.</param>
        /// <param name="position">Position hint for ordering.</param>
        public void AddSidebarCtrl(Control view, Control ctrl, string label, int position, ImageList imageList, int imageIndex)
        {
            // A control that already has a parent, including one already added here, is ignored.
            if (ctrl.Parent != null)
            {
                return;
            }

            if (view == null)
            {
                // A null view files the tab under the form, which makes it global.
                view = m_ParentForm;
            }

            List<EATabPage> lst;
            if (!m_Tabs.TryGetValue(view, out lst))
            {
                lst = new List<EATabPage>();
                m_Tabs.Add(view, lst);
            }

            EATabPage tab = new EATabPage(label);
            // Compare reads this position to order the tabs.
            tab.Tag = position;
            lst.Add(tab);

            ctrl.Dock = DockStyle.Fill;
            tab.Controls.Add(ctrl);

            string appName = view == null ? "Global" : view.AccessibleName;
            // The page name reads "view name: control name", using the accessible names.
            tab.Name = tab.AccessibleName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", appName, ctrl.AccessibleName);

            // Before the first ActivateView the tab is only filed, and it appears at the next
            // rebuild.
            if (m_ActiveView != null)
            {
                ReOrderTabs(m_ActiveView);
            }
        }

        /// <summary>
        /// Removes a sidebar control previously added with <see cref="AddSidebarCtrl"/>.
        /// </summary>
        /// <param name="ctrl">The control to remove.</param>
        public void SidebarRemoveCtrl(Control ctrl)
        {
            if (ctrl == null)
            {
                return;
            }

            foreach (KeyValuePair<Control, List<EATabPage>> kv in m_Tabs)
            {
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    if (kv.Value[i].Controls[0] == ctrl)
                    {
                        EATabPage tab = kv.Value[i];
                        // Detaches ctrl from its page before the page leaves its view list; the
                        // rebuild below then drops the page from the tab control.
                        tab.Controls.Clear();

                        kv.Value.RemoveAt(i);
                    }
                }
            }

            if (m_ActiveView != null)
            {
                ReOrderTabs(m_ActiveView);
            }
        }

        /// <summary>
        /// Makes the tab page of the specified ctrl visible.
        /// </summary>
        /// <param name="view">An <see cref="EAApp"/> container, or null (see <see cref="AddSidebarCtrl"/>).</param>
        /// <param name="ctrl">The sidebar control.</param>
        public void SideBarShowCtrl(Control view, Control ctrl)
        {
            // Acts only for the active view or for null; either way it searches every view's list
            // and selects and opens the matching page.
            if (view == m_ActiveView || view == null)
            {
                foreach (KeyValuePair<Control, List<EATabPage>> kv in m_Tabs)
                {
                    for (int i = 0; i < kv.Value.Count; i++)
                    {
                        if (kv.Value[i].Controls[0] == ctrl)
                        {
                            EATabPage tab = kv.Value[i];
                            m_TabCtrl.SelectedTab = tab;
                            this.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reorders the visible tab pages for the specified view.
        /// </summary>
        /// <param name="view">An <see cref="EAApp"/> container, or null (see <see cref="AddSidebarCtrl"/>).</param>
        public void ActivateView(Control view)
        {
            // Layout is suspended so clearing and re-adding all pages causes a single layout pass.
            this.SuspendLayout();
            m_ActiveView = view;
            this.ReOrderTabs(view);
            this.ResumeLayout();
        }

        /// <summary>
        /// Collects the global tabs, then the given view's tabs unless that view is the form
        /// itself, and sorts them. If nothing is left, the panel and splitter are hidden through
        /// base.Visible, apart from the open or collapsed state.
        /// </summary>
        private void ReOrderTabs(Control view)
        {
            List<EATabPage> visibleTabs = new List<EATabPage>();

            // Add global entries
            if (m_Tabs.ContainsKey(m_ParentForm))
            {
                visibleTabs.AddRange(m_Tabs[m_ParentForm]);
            }

            // Add tabs of active container
            if (view != null && view != m_ParentForm && m_Tabs.ContainsKey(view))
            {
                visibleTabs.AddRange(m_Tabs[view]);
            }

            // Orders by position and then by label; positions 2 "B", 1 "Z", 2 "A" give Z, A, B.
            visibleTabs.Sort(this);

            // Remove all
            m_TabCtrl.TabPages.Clear();

            // Add visible ones
            m_TabCtrl.TabPages.AddRange(visibleTabs.ToArray());

            // Toggle visibility depending on contents
            bool visible = m_TabCtrl.TabCount > 0;
            base.Visible = visible;
            m_Splitter.Visible = visible;
        }

        #region IComparer implementation
        /// <inheritdoc/>
        public int Compare(EATabPage x, EATabPage y)
        {
            // Returns 0 when either tag is not an int, so such pages get no defined order against
            // the others.
            if (x.Tag is int && y.Tag is int)
            {
                int xi = (int)x.Tag, yi = (int)y.Tag;
                return xi == yi ? x.Text.CompareTo(y.Text) : xi.CompareTo(yi);
            }

            return 0;
        }
        #endregion

        #region Session Management
        /// <summary>
        /// Keys include the dock style, so sidebars on different sides can share one table.
        /// </summary>
        private string TagSize
        {
            get
            {
                return string.Format("Sidebar_{0}_Size", this.Dock);
            }
        }

        private string TagOpen
        {
            get
            {
                return string.Format("Sidebar_{0}_Open", this.Dock);
            }
        }

        /// <summary>
        /// Gets or sets a dictionary with the session data.
        /// </summary>
        public Hashtable SessionData
        {
            get
            {
                return m_SessionData;
            }

            // Applies a newly assigned table in order: first the stored open state, then the
            // stored size, and only then keeps the table. While Visible and the resize run here,
            // m_SessionData still refers to the previous table.
            set
            {
                if (m_SessionData != value)
                {
                    // A missing key, an unconvertible value or a null table throws inside the try
                    // and is ignored, leaving the current state as it was.
                    try
                    {
                        if (value.ContainsKey(TagOpen))
                        {
                            this.Visible = System.Convert.ToBoolean(value[TagOpen]);
                        }
                    }
                    catch
                    {
                        // Ignore
                    }

                    try
                    {
                        if (value.ContainsKey(TagSize))
                        {
                            m_Size = System.Convert.ToInt32(value[TagSize]);
                            // Clamped to the splitter's MinSize, so a stored 80 becomes 120.
                            m_Size = System.Math.Max(m_Size, m_Splitter.MinSize);
                            if (this.Visible)
                            {
                                switch (this.Dock)
                                {
                                    case DockStyle.Top:
                                    case DockStyle.Bottom:
                                        this.Height = m_Size;
                                        break;

                                    default:
                                        this.Width = m_Size;
                                        break;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Ignore
                    }

                    m_SessionData = value;
                }
            }
        }
        #endregion
    }
}
