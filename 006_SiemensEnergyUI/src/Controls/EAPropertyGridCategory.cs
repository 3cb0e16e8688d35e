using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
    /// <summary>
    /// Collapsible section of the property grid. The header docks on top, a stripe runs down the
    /// left, and row name and value controls sit in two columns split by a draggable divider. Rows
    /// are kept in the same order in both columns, so a name and its value share one child index.
    /// </summary>
    public class EAPropertyGridCategory : EATaskcardEntry
    {
        #region Layoutpanels

        /// <summary>
        /// The header element of a property grid category.
        /// </summary>
        private EAPropertyGridHeader m_CategoryHeader;
        /// <summary>
        /// The black column to the left of the inner values inside the taskcard.
        /// </summary>
        private Panel m_CatSide;
        /// <summary>
        /// The column that holds all text elements in the middle of the view.
        /// </summary>
        private Panel m_CatMainArea_Text;
        /// <summary>
        /// The column that holds all values of the rows in the taskcard at the right.
        /// </summary>
        private Panel m_CatMainArea_Value;
        /// <summary>
        /// Splitter control that allows users to adapt the width of the name/values columns.
        /// </summary>
        private Splitter m_CatMainArea_Splitter;

        #endregion

        #region Variables

        /// <summary>Member variable for the help text for this category.</summary>
        private string m_HelpText;
        /// <summary>Member variable for the heigt of this category.</summary>
        private int m_CategoryHeight;
        /// <summary>Member variable for the position of this category.</summary>
        private int m_CategoryPos;
        /// <summary>Member variable for storing the height of the category when closed.
        /// This allows the category to be reopen with its last height values.</summary>
        private int m_Height;
        /// <summary>Member variable for storing the position of the splitter bar, if the
        /// category will be reopened.</summary>
        private int m_SplitterPos = -1;

        #endregion

        #region Events

        /// <summary>
        /// This Event will be fired if the user changes the splitter position.
        /// </summary>
        internal event EventHandlerSplitterPosChanged SplitterPosChanged;

        /// <summary>
        /// This event will be fired if the category entry is toggled (open/close).
        /// </summary>
        internal event EventHandler CategoryToggled;

        /// <summary>
        /// This event will be fired if the category state changes.
        /// </summary>
        internal event EventHandlerCategoryChanged CategoryChanged;

        #endregion

        #region public_Methods

        /// <summary>
        /// Constructor for EAPropertyGridCategory.
        /// </summary>
        /// <param name="catpos">Category position.</param>
        public EAPropertyGridCategory(int catpos)
            : this(catpos, String.Empty)
        {
        }

        /// <summary>
        /// Constructor for EAPropertyGridCategory.
        /// </summary>
        /// <param name="catpos">Category position.</param>
        /// <param name="text">The text to be displayed.</param>
        public EAPropertyGridCategory(int catpos, string text)
            : this(catpos, text, String.Empty)
        {
        }

        /// <summary>
        /// Constructor for EAPropertyGridCategory.
        /// </summary>
        /// <param name="catpos">Category position.</param>
        /// <param name="text">The text to be displayed.</param>
        /// <param name="help">The help text.</param>
        public EAPropertyGridCategory(int catpos, string text, string help)
        {
            // Initialize must run first because the Text setter forwards to the header control it
            // creates. Setting Text any earlier would dereference a null header.
            Initialize();
            this.m_CategoryPos = catpos;
            this.Text = text;               // sets name for shown tooltip
            this.m_HelpText = help;         // sets text for tooltip
            this.AccessibleRole = AccessibleRole.Grouping;
            this.AccessibleName = text;     // sets name for shown tooltip                
        }

        /// <summary>
        /// Get/Set the help text for this category.
        /// </summary>
        public string HelpText
        {
            get
            {
                return m_HelpText;
            }
            set
            {
                if (m_HelpText != value)
                {
                    m_HelpText = value;
                }
            }
        }

        /// <summary>
        /// Get/Set the text for this category.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_CategoryHeader.Text;
            }
            set
            {
                if (m_CategoryHeader.Text != value)
                {
                    m_CategoryHeader.Text = value;
                }
            }
        }

        #endregion
        
        #region private_Methods

        /// <summary>
        /// Initialization for this EAPropertyCategory.
        /// </summary>
        private void Initialize()
        {
            this.CausesValidation = false;
            this.TabStop = false;
            this.ResizeRedraw = false;
            // Equals the header height, 17. It is used as the stripe width and as the base height
            // that row heights are added to.
            this.m_CategoryHeight = 17;

            #region Header

            this.m_CategoryHeader = new EAPropertyGridHeader();
            m_CategoryHeader.Dock = DockStyle.Top;
            m_CategoryHeader.AccessibleRole = AccessibleRole.StaticText;

            this.m_CategoryHeader.TabIndex = 0;
            this.m_CategoryHeader.CategoryChanged += this.OnCategoryChanged;
            this.m_CategoryHeader.CategoryStatusChanged += this.On_CategoryStatusChanged;

            #endregion

            #region Left Text Part

            this.m_CatMainArea_Text = new Panel();
            m_CatMainArea_Text.Dock = DockStyle.Left;
            // Width here is still the control's default size, since no parent has sized it yet.
            // The starting split is only provisional.
            m_CatMainArea_Text.Width = Width / 2;
            m_CatMainArea_Text.AccessibleName = "Names";
            m_CatMainArea_Text.AccessibleRole = AccessibleRole.Column;
            m_CatMainArea_Text.CausesValidation = false;

            #endregion

            #region Splitter

            this.m_CatMainArea_Splitter = new Splitter();
            m_CatMainArea_Splitter.Dock = DockStyle.Left;
            m_CatMainArea_Splitter.Enabled = false;
            m_CatMainArea_Splitter.Width = 3;
            m_CatMainArea_Splitter.MinSize = 100;
            // The splitter starts MinSize pixels short of the right edge. With a width of 300 that
            // places it at 200.
            m_CatMainArea_Splitter.SplitPosition = Width - m_CatMainArea_Splitter.MinSize; // no images, no scrollbars by default.
            m_CatMainArea_Splitter.AccessibleRole = AccessibleRole.Separator;
            m_CatMainArea_Splitter.CausesValidation = false;
            m_CatMainArea_Splitter.BackColor = Wrapper.GetColor("COL_EX_LIST_HEADER");

            m_CatMainArea_Splitter.SplitterMoving += this.On_SplitterMoving;
            m_CatMainArea_Splitter.SplitterMoved += this.On_SplitterMoved;

            #endregion

            #region Right Value Part

            this.m_CatMainArea_Value = new Panel();
            m_CatMainArea_Value.TabStop = true;
            m_CatMainArea_Value.TabIndex = 1;
            m_CatMainArea_Value.Dock = DockStyle.Fill;
            m_CatMainArea_Value.AccessibleName = "Values";
            m_CatMainArea_Value.AccessibleRole = AccessibleRole.Column;
            // WinForms lays out docked controls from the last added to the first. So the header
            // (added last) takes the full top width, then the stripe, the name column and the
            // splitter take the left edge in that order, and the value column fills what remains.
            this.Controls.Add(m_CatMainArea_Value);

            this.Controls.Add(m_CatMainArea_Splitter);
            this.Controls.Add(m_CatMainArea_Text);

            #endregion

            #region Category Stripe

            this.m_CatSide = new Panel();
            m_CatSide.Dock = DockStyle.Left;
            m_CatSide.Width = this.m_CategoryHeight;
            m_CatSide.BackColor = Wrapper.GetColor("COL_EX_LIST_HEADER");
            m_CatSide.CausesValidation = false;
            this.Controls.Add(m_CatSide);

            #endregion

            // The header is added after every other part so it is docked first and spans the
            // stripe as well.
            this.Controls.Add(m_CategoryHeader);

            m_CatMainArea_Value.ControlAdded += this.On_CategoryEntry_Added;
            m_CatMainArea_Value.ControlRemoved += this.On_CategoryEntry_Removed;
            // One pixel taller than the header alone, which matches the collapsed height set when
            // the category closes.
            this.Height = this.m_CategoryHeight + 1;
        }

        private void On_CategoryStatusChanged(object sender, EventArgs e)
        {
            if (sender == m_CategoryHeader)
            {
                // The header only raises CategoryStatusChanged and never flips its own state. This
                // handler owns the open/closed switch.
                m_CategoryHeader.IsOpen = !m_CategoryHeader.IsOpen;         // changing category from open to closed and vice versa
                this.RaiseCategoryToggled(new EventArgs());                 // raising toggle event

                if (m_CategoryHeader.IsOpen)
                {
                    this.ShowCategoryContents(true);
                    // Restores the height saved at the last close. A category starts open, so it
                    // is always closed once before this runs.
                    Height = m_Height;                          // go back to old height value
                    // Reapplies the splitter position saved at the last close, or any value set by
                    // SplitPosition while the category was closed.
                    this.SplitPosition = m_SplitterPos;                     // reset splitter position to last value
                }
                else
                {
                    m_SplitterPos = m_CatMainArea_Splitter.SplitPosition;  // save current splitter position
                    this.ShowCategoryContents(false);
                    // The current height must be saved before the next line shrinks the category,
                    // or the open size is lost.
                    m_Height = this.Height;                     // save old  height value
                    Height = m_CategoryHeader.Height + 1;       // show only header height
                }
            }
        }

        private void RaiseCategoryToggled(EventArgs e)
        {
            if (CategoryToggled != null)
            {
                CategoryToggled(this, e);
            }
        }

        internal void ShowCategoryContents(bool show)
        {
            m_CatMainArea_Value.Visible = show;
            m_CatMainArea_Text.Visible = show;
            m_CatMainArea_Splitter.Visible = show;
            m_CatSide.Visible = show;
        }

        /// <summary>
        /// If this category is selected by pressing space/enter, this method is called to toggle its 
        /// state.
        /// </summary>
        internal void ToggleOpenClose()
        {
            m_CategoryHeader.ToggleOpenClose();
        }

        internal bool IsOpen
        {
            get { return m_CategoryHeader.IsOpen; }
        }

        /// <summary>
        /// Event to be fired, if new category entries are added.
        /// </summary>
        private void On_CategoryEntry_Added(object sender, ControlEventArgs e)
        {
            // The divider can only be dragged while the category holds at least one value control.
            m_CatMainArea_Splitter.Enabled = m_CatMainArea_Value.Controls.Count > 0;
            int sumheight = 0;
            int ControlsCount = m_CatMainArea_Value.Controls.Count;

            for (int a = 0; a < ControlsCount; a++)
            {
                Control control_visible = m_CatMainArea_Value.Controls[a];  // value control
                
                // sum up all heights of visible controls, some controls might be empty and have a height of 0
                if (control_visible.Visible && control_visible.Height > 0)
                {
                    sumheight += control_visible.Height;        // adding all visible heights
                }
            }

            // Height is 17 plus the heights of the visible, non-zero rows. Rows of 20, 0 and a
            // hidden 20 give 17 + 20 = 37. This runs once for every control added.
            this.Height = m_CategoryHeight + sumheight;         // setting new height
        }

        /// <summary>Fired if a row in the category is removed and hides.
        /// Category will recalculate its height.</summary>
        private void On_CategoryEntry_Removed(object sender, ControlEventArgs e)
        {
            // switching of splitter component if no entries are in the category
            m_CatMainArea_Splitter.Enabled = m_CatMainArea_Value.Controls.Count > 0;

            int sumheight = 0;
            int valuecontrols = m_CatMainArea_Value.Controls.Count;

            for (int a = 0; a < valuecontrols; a++)
            {
                Control control_visible = m_CatMainArea_Value.Controls[a];  // value control

                // sum up all heights of visible controls, some controls might be empty and have a height of 0
                if (control_visible.Visible && control_visible.Height > 0)
                {
                    sumheight += control_visible.Height;        // adding all visible heights
                }
            }

            // Recomputed the same way as on add, so the category shrinks by the removed row's
            // height.
            Height = m_CategoryHeight + sumheight;          // setting new height
        }

        /// <summary>
        /// Function to add an item to the propertygrid.
        /// </summary>
        public void AddEntry(EAPropertyGridRow newrow)
        {
            // Finds the slot after the last row whose RowNumber is not greater than the new one.
            // For existing numbers 1, 3, 5 and a new 4, insertPos becomes 2. Equal numbers go
            // after the existing ones. Every name-column child is assumed to be an
            // EAPropertyGridElement.
            int insertPos = 0;                                                  // insert Position
            if (m_CatMainArea_Text.Controls.Count > 0)                          // insert at the corrct position
            {
                int textControls = m_CatMainArea_Text.Controls.Count;           // get control count
                
                for( int a = 0; a < textControls; a++)
                {
                    EAPropertyGridElement elem = m_CatMainArea_Text.Controls[a] as EAPropertyGridElement;
                    if (elem.PropertyGridRow.RowNumber > newrow.RowNumber)
                    {
                        break;
                    }

                    insertPos = (m_CatMainArea_Text.Controls.IndexOf(elem)) + 1;
                }
            }

            // add new row at the correct position
            m_CatMainArea_Text.Controls.Add(newrow.RowNameCtrl);
            m_CatMainArea_Value.Controls.Add(newrow.RowValueCtrl);
            // The same index is used in both columns so the name stays level with its value.
            m_CatMainArea_Text.Controls.SetChildIndex(newrow.RowNameCtrl, insertPos);
            m_CatMainArea_Value.Controls.SetChildIndex(newrow.RowValueCtrl, insertPos);
            
            newrow.Category = this;                                          // setting category of this row

            // making sure every tabable control within a category has a valid tabindex
            for (int i = 0; i < m_CatMainArea_Value.Controls.Count; i++)
            {
                if (m_CatMainArea_Value.Controls[i].TabStop)
                {
                    m_CatMainArea_Value.Controls[i].TabIndex = i;
                }
            }
        }

        /// <summary>
        /// Function to remove an item from the propertygrid.
        /// </summary>
        /// <param name="row"></param>
        public void RemoveEntry(EAPropertyGridRow row)
        {
            m_CatMainArea_Text.Controls.Remove(row.RowNameCtrl);
            m_CatMainArea_Value.Controls.Remove(row.RowValueCtrl);
            // Detaches the row so it no longer points at this category.
            row.Category = null;
        }

        /// <summary>Count of rows inside the category.</summary>
        private int RowCount
        {
            get
            {
                return m_CatMainArea_Text.Controls.Count;
            }
        }

        /// <summary>
        /// The first element of this category.
        /// </summary>
        public EAPropertyGridRow FirstRow
        {
            get
            {
                EAPropertyGridElement FirstRowElement = this.FirstRowElement;
                if (FirstRowElement != null)
                {
                    return FirstRowElement.PropertyGridRow;
                }
                return null;
            }
        }

        /// <summary>
        /// The first element of this category is returned as a ui element instead of an
        /// EAPropertyGridRow.
        /// </summary>
        private EAPropertyGridElement FirstRowElement
        {
            get
            {
                if (this.RowCount > 0)
                {
                    return m_CatMainArea_Text.Controls[0] as EAPropertyGridElement;
                }
                return null;
            }
        }

        /// <summary>
        /// Last row element of this category.
        /// </summary>
        public EAPropertyGridRow LastRow
        {
            get
            {
                EAPropertyGridElement LastRowElement = this.LastRowElement;
                if (LastRowElement != null)
                {
                    return LastRowElement.PropertyGridRow;
                }
                return null;
            }
        }

        /// <summary>
        /// Last row ui element of this category.
        /// </summary>
        private EAPropertyGridElement LastRowElement
        {
            get
            {
                if (this.RowCount > 0)
                {
                    return m_CatMainArea_Text.Controls[this.RowCount - 1] as EAPropertyGridElement;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the next row in this category at the position of the function parameter.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public EAPropertyGridRow Next(EAPropertyGridRow row)
        {
            EAPropertyGridElement rowElement = null;
            if (row == null)
            {
                rowElement = FirstRowElement;
            }
            else
            {
                // If the row is not in this category, IndexOf returns -1, so the index becomes 0
                // and the first row is returned.
                int IndexOfNextElement = m_CatMainArea_Text.Controls.IndexOf(row.RowNameCtrl) + 1;
                rowElement = (IndexOfNextElement < this.RowCount) ? m_CatMainArea_Text.Controls[IndexOfNextElement] as EAPropertyGridElement : null;
            }
            if (rowElement != null)
            {
                return rowElement.PropertyGridRow;
            }
            return null;
        }

        /// <summary>
        /// Returns the previous row in this category that is not positioned at the same position.
        /// </summary>
        public EAPropertyGridRow Prev(EAPropertyGridRow row)
        {
            EAPropertyGridElement rowElement;
            if (row == null)
            {
                rowElement = LastRowElement;
            }
            else
            {
                // If the row is not in this category, the index becomes -2 and null is returned.
                int IndexOfPrevElement = m_CatMainArea_Text.Controls.IndexOf(row.RowNameCtrl) - 1;
                rowElement = (IndexOfPrevElement >= 0) ? m_CatMainArea_Text.Controls[IndexOfPrevElement] as EAPropertyGridElement : null;
            }
            if (rowElement != null)
            {
                return rowElement.PropertyGridRow;
            }
            return null;
        }

        /// <summary>Get category position.</summary>
        public int CategoryPosition
        {
            get
            {
                return this.m_CategoryPos;
            }
        }

        /// <summary>Forwards color change for this category (and its header) entry.</summary>
        /// <param name="sender">Control that holds the color.</param>
        /// <param name="e"></param>
        private void On_CatArrowStripe_ForeColorChanged(object sender, System.EventArgs e)
        {
            Control arrow = sender as Control;
            if (arrow != null)
            {
                m_CategoryHeader.ForeColor = arrow.ForeColor;
            }
        }

        /// <summary>
        /// If the layout inside the propertygrid is changed, this function will be called to
        /// make sure that all helpers are suported, for example right rows in right category
        /// or valueboxes > 0 in width.
        /// </summary>
        internal void UpdateRows()
        {
            for (int a = 0; a < m_CatMainArea_Value.Controls.Count; a++)
            {
                // Value controls that are not EAPropertyGridElement are skipped.
                EAPropertyGridElement element = m_CatMainArea_Value.Controls[a] as EAPropertyGridElement;
                if (element != null)
                {
                    element.PropertyGridRow.UpdateRow();
                }
            }
        }

        /// <summary>
        /// Gets/sets the splitter position for this category, the value specifies the
        /// position of the main splitter in this category.
        /// </summary>
        internal int SplitPosition
        {
            get
            {
                return m_CatMainArea_Splitter.SplitPosition;
            }
            set
            {
                if (IsOpen && m_CatMainArea_Splitter.SplitPosition == value)
                {
                    return;     // same value, do nothing
                }

                // Stored even while the category is closed, so reopening can apply it.
                m_SplitterPos = value;
                if (IsOpen)
                {
                    // Setting SplitPosition raises SplitterMoved. The handlers are detached so a
                    // programmatic change does not fire SplitterPosChanged back to listeners.
                    m_CatMainArea_Splitter.SplitterMoving -= On_SplitterMoving;
                    m_CatMainArea_Splitter.SplitterMoved -= On_SplitterMoved;

                    m_CatMainArea_Splitter.SplitPosition = value;

                    m_CatMainArea_Splitter.SplitterMoved += On_SplitterMoved;
                    m_CatMainArea_Splitter.SplitterMoving += On_SplitterMoving;
                }
            }
        }

        /// <summary>
        /// Sets the position for the splitter bar in all category rows. Splitter bar is moved upon
        /// user input.
        /// </summary>
        private void On_SplitterMoving(object sender, SplitterEventArgs e)
        {
            // Keeps at least MinSize pixels for the value column. With a width of 300, the divider
            // stops at 200.
            int maxwidth = Width - m_CatMainArea_Splitter.MinSize;
            if (e.SplitX > maxwidth)                                        // value should be smaller than the maximum value
            {
                e.SplitX = maxwidth;
            }
        }

        /// <summary>
        /// Event that is fired if the splitter moves.
        /// </summary>
        private void On_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Splitter splitter = sender as Splitter;
            if (splitter != null && SplitterPosChanged != null)
            {
                // Reports the final position so the owner can align other categories.
                SplitterPosChanged(this, splitter.SplitPosition);
            }
        }

        /// <summary>
        /// One row inside the category changed.
        /// </summary>
        /// <param name="pgc"></param>
        private void OnCategoryChanged(EAPropertyGridCategory pgc)
        {
            if (CategoryChanged != null)
            {
                // Always raised with this category as the argument, whatever pgc is. The header
                // passes null.
                CategoryChanged(this);
            }
        }
        #endregion
    }
}
