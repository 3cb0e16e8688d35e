/*
 * Paints the form's menu strip, tool strip, view strip and status strip with colors, pens and
 * fonts looked up through Wrapper. The static constructor loads these shared resources once. Each
 * instance becomes the renderer of the four strips it is given and sets their fonts. It also keeps
 * a background brush in the form's active mode color, rebuilt with a refresh of all four strips
 * whenever the form raises ActiveModeChanged. Each override tells the strips apart by reference,
 * or by being a ToolStripDropDownMenu, and either draws its own look or falls back to the base
 * renderer.
 */
namespace Siemens.Energy.UI.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Implements special rendering for the <see cref="EAFormApp"/> strips.
    /// </summary>
    internal class StripRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Right-aligned, vertically centered text with no wrapping or clipping, used to place the
        /// logo and application name at the right end of a strip.
        /// </summary>
        private static StringFormat s_StringFormat;
        private static Font s_FontMenu;
        private static Font s_FontSiemensLogo;
        private static Font s_FontAppText;
        private static Font s_FontViewStrip;

        /// <summary>
        /// Static resources are shared by every instance and are not disposed here.
        /// </summary>
        private static Brush s_BrushLogo;
        private static Brush s_BrushText;
        private static Pen s_PenToolBar;
        private static Color s_MenuText;
        private static Color s_MenuTextDis;
        private static Brush s_MenuBack;
        private static Pen s_MenuBorder;
        private static Pen s_MenuSeparator;
        private static Color s_MenuSelText;
        private static Brush s_MenuSelBack;
        private static Color s_MenuBarText;
        private static Brush s_MenuSelBarBack;
        private static Brush s_ViewNormal;
        private static Color s_ViewNormalText;
        private static Brush s_ViewActive;
        private static Color s_ViewActiveText;

        /// <summary>
        /// Owned by the instance and replaced on each mode change.
        /// </summary>
        private Brush m_BackBrush;
        private EAFormApp m_BaseForm;
        private MenuStrip m_MenuStrip;
        private ToolStrip m_ToolStrip;
        private ToolStrip m_ViewStrip;
        private StatusStrip m_StatusStrip;

        static StripRenderer()
        {
            // Default render objects
            s_BrushLogo = Wrapper.GetBrush("COL_LOGO", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_BrushText = Wrapper.GetBrush("COL_PRODUCT_NAME", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_PenToolBar = Wrapper.GetPen("COL_MENU_DOT_LIGHT", System.Drawing.Drawing2D.DashStyle.Dot, 1);

            s_FontMenu = Wrapper.GetFont(Wrapper.GetFontId("FNT_MENU"));
            s_FontSiemensLogo = Wrapper.GetFont(Wrapper.GetFontId("FNT_LOGO"));
            s_FontAppText = Wrapper.GetFont(Wrapper.GetFontId("FNT_PRODUCT_NAME"));
            s_FontViewStrip = Wrapper.GetFont(Wrapper.GetFontId("FNT_FOCUS_FONTBAR"));

            s_MenuText = Wrapper.GetColor("COL_FONT_MENU_ENTRIES");
            s_MenuTextDis = Wrapper.GetColor("COL_FONT_MENU_ENTRIES_DISABLED");
            s_MenuBack = Wrapper.GetBrush("COL_MENU_BACKGROUND", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_MenuBorder = Wrapper.GetPen("COL_MENU_BORDER", System.Drawing.Drawing2D.DashStyle.Solid, 1);
            s_MenuSeparator = Wrapper.GetPen("COL_MENU_SEPARATOR", System.Drawing.Drawing2D.DashStyle.Solid, 1);
            s_MenuSelText = Wrapper.GetColor("COL_WHITE");
            s_MenuSelBack = Wrapper.GetBrush("COL_HIGHLIGHT", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_MenuBarText = Wrapper.GetColor("COL_MENU");
            s_MenuSelBarBack = Wrapper.GetBrush("COL_MENU_BAR_DOWN", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_ViewNormal = Wrapper.GetBrush("COL_TAB_INACTIVE", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
            s_ViewActive = Wrapper.GetBrush("COL_TAB_ACTIVE", Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);
                
            // Other init
            s_StringFormat = new StringFormat(StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            s_StringFormat.Alignment = StringAlignment.Far;
            s_StringFormat.LineAlignment = StringAlignment.Center;
            s_StringFormat.Trimming = StringTrimming.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StripRenderer"/> class.
        /// </summary>
        public StripRenderer(EAFormApp bf, MenuStrip ms, ToolStrip ts, ToolStrip vs, StatusStrip ss)
        {
            m_BaseForm = bf;
            m_BaseForm.ActiveModeChanged += new System.EventHandler(this.OnActiveModeChanged);

            // A static setting, so it turns off visual styles for tool strips across the whole
            // application.
            ToolStripManager.VisualStylesEnabled = false;

            m_MenuStrip = ms;
            m_ToolStrip = ts;
            m_ViewStrip = vs;
            m_StatusStrip = ss;

            // Runs after all four strips are stored, because it refreshes them, and creates
            // m_BackBrush before any paint.
            this.OnActiveModeChanged(null, System.EventArgs.Empty);

            m_MenuStrip.Renderer = this;
            m_ToolStrip.Renderer = this;
            m_ViewStrip.Renderer = this;
            m_StatusStrip.Renderer = this;

            // The menu, tool and status strips share the menu font; the view strip gets its own.
            m_MenuStrip.Font = s_FontMenu;
            m_ToolStrip.Font = s_FontMenu;
            m_ViewStrip.Font = s_FontViewStrip;
            m_StatusStrip.Font = s_FontMenu;
        }

        private void OnActiveModeChanged(object sender, System.EventArgs e)
        {
            if (m_BackBrush != null)
            {
                m_BackBrush.Dispose();
            }

            m_BackBrush = new System.Drawing.SolidBrush(m_BaseForm.ColorActiveMode);

            m_MenuStrip.Refresh();
            m_ToolStrip.Refresh();
            m_ViewStrip.Refresh();
            m_StatusStrip.Refresh();
        }

        #region Overriden Renderers
        /// <summary>
        /// Renders the menu item background.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Only selected or pressed items on the menu bar or drop-downs get a custom fill;
            // unselected items go to the base renderer. A 60-pixel menu bar item is filled from x
            // 1 with width 58.
            if (e.Item.Selected || e.Item.Pressed)
            {
                if (e.ToolStrip == m_MenuStrip)
                {
                    // Selection box started at x=1 and width is -2 (otherwise boxes would
                    // be drawn close together
                    e.Graphics.FillRectangle(s_MenuSelBarBack, 1, 0, e.Item.Bounds.Width - 2, e.Item.Bounds.Height);
                }
                else if (e.ToolStrip is ToolStripDropDownMenu)
                {
                    // Drop-down items start at x 2 and lose 3 pixels of width, leaving the border
                    // column unpainted.
                    e.Graphics.FillRectangle(s_MenuSelBack, 2, 0, e.Item.Bounds.Width - 3, e.Item.Bounds.Height);
                }
            }
            else
            {
                base.OnRenderMenuItemBackground(e);
            }
        }

        /// <summary>
        /// Renders the toolbar buttons background.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Checked view buttons fill from the top, and unchecked ones start at y 5, so they sit
            // lower. Every button but the last is 2 pixels narrower, so an 80-pixel button fills
            // 78 and leaves a gap. The base renderer still runs afterwards for every strip.
            if (e.ToolStrip == m_ViewStrip)
            {
                // Do special rendering for main view strips
                ToolStripButton item = e.Item as ToolStripButton;

                if (item != null)
                {
                    Brush b = item.Checked ? s_ViewActive : s_ViewNormal;

                    // Move last item 1px to the left so that separator is also removed ;)
                    int rem = m_ViewStrip.Items.Count - 1;
                    int remWidth = (m_ViewStrip.Items[rem] == item) ? e.Item.Bounds.Width : e.Item.Bounds.Width - 2;
                    e.Graphics.FillRectangle(b, 0, item.Checked ? 0 : 5, remWidth, e.Item.Bounds.Height);
                }
            }
            else if (e.Item.Selected || e.Item.Pressed)
            {
                if (e.ToolStrip == m_ToolStrip)
                {
                    // On the tool strip a selected or pressed button gets the same fill as the
                    // pressed menu bar.
                    e.Graphics.FillRectangle(s_MenuSelBarBack, 0, 0, e.Item.Bounds.Width, e.Item.Bounds.Height);
                }
            }

            base.OnRenderButtonBackground(e);
        }

        /// <summary>
        /// Renders texts.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.ToolStrip == m_MenuStrip || e.ToolStrip == m_ToolStrip)
            {
                // The menu bar and tool strip always use the bar text color; view strip text keeps
                // the color it was given.
                e.TextColor = s_MenuBarText;
            }
            else if (e.ToolStrip != m_ViewStrip)
            {
                if (e.ToolStrip is ToolStripDropDownMenu)
                {
                    // Drop-down items switch to the selected text color while highlighted,
                    // otherwise they use the normal menu text color.
                    e.TextColor = ((e.Item.Selected || e.Item.Pressed) ? s_MenuSelText : s_MenuText);
                }
                else if (e.Item is ToolStripLabel)
                {
                    e.TextColor = s_MenuBarText;
                }
            }

            base.OnRenderItemText(e);
        }

        /// <summary>
        /// Renders the surface background.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Every strip is first filled with the active mode color; drop-down menus then paint
            // over it with their own background.
            e.Graphics.FillRectangle(m_BackBrush, e.AffectedBounds);
            if (e.ToolStrip == m_MenuStrip)
            {
                SizeF sz = e.Graphics.MeasureString(m_BaseForm.ApplicationName, s_FontAppText);
                Rectangle rectNew = new Rectangle(e.AffectedBounds.Location, e.AffectedBounds.Size);
                // If the application name measures 135 pixels, the width drops by 100, so the logo
                // ends 100 pixels left of the right edge. A name narrower than 35 pixels widens
                // the rectangle instead.
                rectNew.Width -= ((int)(sz.ToSize().Width) - 35);   // After app name, empiric calculation

                e.Graphics.DrawString(m_BaseForm.ApplicationLogo, s_FontSiemensLogo, s_BrushLogo, rectNew, s_StringFormat);
            }
            else if (e.ToolStrip == m_ToolStrip)
            {
                Rectangle rectNew = new Rectangle(e.AffectedBounds.Location, e.AffectedBounds.Size);
                // The application name is drawn right-aligned, 10 pixels in from the tool strip's
                // right edge.
                rectNew.Width -= 10;

                e.Graphics.DrawString(m_BaseForm.ApplicationName, s_FontAppText, s_BrushText, rectNew, s_StringFormat);
            }
            else if (e.ToolStrip is ToolStripDropDownMenu)
            {
                Rectangle rectSurface = new Rectangle(e.AffectedBounds.Location, e.AffectedBounds.Size);
                e.Graphics.FillRectangle(s_MenuBack, e.AffectedBounds);
                // With the surface at the origin, Right - 1 and Bottom - 1 equal width - 1 and
                // height - 1, so the border fits inside the surface.
                e.Graphics.DrawRectangle(s_MenuBorder, rectSurface.Left, rectSurface.Top, rectSurface.Right - 1, rectSurface.Bottom - 1);
            }
        }

        /// <summary>
        /// Renders separators.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            // Horizontal separators in drop-downs become a solid line across the middle, and
            // vertical ones on the tool strip become a dotted line. The return skips the base
            // drawing for both.
            if ((e.ToolStrip == m_ToolStrip) || (e.ToolStrip is ToolStripDropDownMenu))
            {
                if (e.Item is ToolStripSeparator)
                {
                    if (e.Vertical == false)
                    {
                        int y = e.Item.Size.Height / 2;
                        e.Graphics.DrawLine(s_MenuSeparator, 1, y, (e.Item.Size.Width - 2), y);
                    }
                    else
                    {
                        int x = e.Item.Size.Width / 2;
                        e.Graphics.DrawLine(s_PenToolBar, x, 1, x, e.Item.Size.Height);
                    }

                    return;
                }
            }

            base.OnRenderSeparator(e);
        }

        /// <summary>
        /// Renders gripping handles.
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            if (e.ToolStrip == m_ToolStrip)
            {
                // Three adjacent dotted lines just left of the grip; other strips draw no grip
                // because the base renderer is never called.
                e.Graphics.DrawLine(s_PenToolBar, e.GripBounds.Left - 2, 1, e.GripBounds.Left - 2, e.GripBounds.Height);
                e.Graphics.DrawLine(s_PenToolBar, e.GripBounds.Left - 1, 1, e.GripBounds.Left - 1, e.GripBounds.Height);
                e.Graphics.DrawLine(s_PenToolBar, e.GripBounds.Left, 1, e.GripBounds.Left, e.GripBounds.Height);
            }
        }

        /// <summary>
        /// Renders the sizing grip background
        /// </summary>
        /// <param name="e">The event arguments generated by the painting process.</param>
        protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
        {
        }

        #endregion
    }
}
