/*
 * Builds a collapsible card from a clickable header above a scrolling content panel that stacks
 * entries from the top down. Closing the card hides the panel and shrinks the card to the header,
 * keeping the open height in m_Height so that reopening restores it. Entries that are
 * EATaskcardEntryCounteable are counted through the panel's ControlAdded and ControlRemoved
 * events, and the header text shows the count. Each change to the entry list renumbers the tab
 * order and raises EntriesCountChanged. The batch methods hold this back with
 * m_BlockEntriesCountChanged and raise it once at the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
  public class EATaskcard : Panel {

    protected EATaskcardHeader m_CardTitle;
    protected EATaskcardPanel m_CardPanel;

    private int m_Index = -1;
    /// <summary>
    /// True while a batch add or remove runs, so only one EntriesCountChanged follows the batch.
    /// </summary>
    private bool m_BlockEntriesCountChanged;
    /// <summary>
    /// Height to restore when the card reopens. It is set while the card is closed and on each
    /// close.
    /// </summary>
    private int m_Height;
    private int m_CountableEntries = 0;
    private string m_ID;
    private string m_Text;
    private EATaskcard m_CardPrev;
    private EATaskcard m_CardNext;
    private Splitter m_SplitPrev;
    private Splitter m_SplitNext;

    internal EATaskcard CardPrev {
      get { return m_CardPrev; }
      set {
        if (m_CardPrev != value) {
          m_CardPrev = value;
        }
      }
    }

    internal EATaskcard CardNext {
      get { return m_CardNext; }
      set {
        if (m_CardNext != value) {
          m_CardNext = value;
        }
      }
    }

    internal Splitter SplitterPrev {
      get { return m_SplitPrev; }
      set {
        if (m_SplitPrev != value) {
          m_SplitPrev = value;
        }
      }
    }

    internal Splitter SplitterNext {
      get { return m_SplitNext; }
    }

    internal int Index {
      get { return m_Index; }
      set { m_Index = value; }
    }

    /// <summary>
    /// With three countable entries the header reads "Name (3)"; with none it shows the plain text.
    /// The header is rewritten on every set, so the count stays current, and nothing
    /// happens before the header exists.
    /// </summary>
    public override string Text {
      get { return m_Text; }
      set {
        if (m_CardTitle != null) {
          if (m_CountableEntries > 0) {
            m_CardTitle.Text = string.Format("{0} ({1})", value, m_CountableEntries);
          }
          else {
            m_CardTitle.Text = value;
          }
          m_Text = value;
        }
      }
    }

    public new int Height {
      get { return base.Height; }
      set {
        // Values under 50 are ignored. On a closed card, Height = 200 is only stored, and it is
        // applied when the card reopens.
        if (value >= 50) {
          if (IsOpen) {
            base.Height = value;
          }
          else {
            m_Height = value;
          }
        }
      }
    }

    public string ID {
      get { return m_ID; }
      set { m_ID = value; }
    }

    public int Entries {
      // Counts every control in the content panel, countable or not.
      get { return m_CardPanel.Controls.Count; }
    }

    public int EntriesCountable {
      get { return m_CountableEntries; }
    }

    public bool ContentAreaVisible {
      get { return m_CardPanel.Visible; }
      set {
        if (value != m_CardPanel.Visible) {
          m_CardPanel.Visible = value;
        }
      }
    }

    public event EventHandler CardToggled;

    private void RaiseCardToggled(EventArgs e) {
      if (CardToggled != null) {
        CardToggled(this, e);
      }
    }

    public event EventHandler EntriesCountChanged;

    private void RaiseEntriesCountChanged(EventArgs e) {
      int counter = 0;
      // Numbers backwards, so the last control in the collection gets TabIndex 0. With Top docking
      // that control is laid out first and sits at the top, so the tab order follows the screen.
      // For three entries, the indices 0, 1, 2 get tab order 2, 1, 0.
      for (int idx = m_CardPanel.Controls.Count; idx > 0; --idx) {
        m_CardPanel.Controls[idx - 1].TabIndex = counter++;
      }
      if (EntriesCountChanged != null) {
        EntriesCountChanged(this, e);
      }
    }

    public EATaskcard() : this(string.Empty) {

    }

    public EATaskcard(string text) {
      // Runs first so the header exists when Text is set below; otherwise the Text setter would
      // skip the title.
      Initialize();
      m_ID = text;
      Text = text;
      this.Name = text;
      this.AccessibleName = text;
    }

    private void Initialize() {
      this.ResizeRedraw = false;
      this.CausesValidation = false;
      m_CountableEntries = 0;
      this.BackColor = Color.Transparent;

      m_CardTitle = new EATaskcardHeader();
      m_CardTitle.CardStatusChanged += new EventHandler(OnCardStatusChanged);
      m_CardTitle.Click += new EventHandler(OnTaskcardClick);
      m_CardTitle.CardHeaderSelected += new EventHandler(OnCardHeaderSelected);
      m_CardTitle.TabIndex = 0;

      m_CardPanel = new EATaskcardPanel();
      m_CardPanel.Dock = DockStyle.Fill;
      m_CardPanel.AutoScroll = true;
      m_CardPanel.TabIndex = 1;
      m_CardPanel.Click += new EventHandler(OnTaskcardClick);
      // These handlers keep m_CountableEntries in step with the panel on every add and remove,
      // including those inside batches.
      m_CardPanel.ControlAdded += new ControlEventHandler(OnControlAdded);
      m_CardPanel.ControlRemoved += new ControlEventHandler(OnControlRemoved);

      m_SplitNext = new EATaskcardSplitter(this);

      this.SuspendLayout();

      this.Controls.Add(m_CardPanel);
      this.Controls.Add(m_CardTitle);

      this.ResumeLayout(true);

      // Goes through the Height property, so the 50-pixel minimum applies and the open state
      // decides whether the value is applied or only stored.
      Height = m_CardTitle.Height + 50;
    }

    protected override void Dispose(bool disposing) {
      // Removing handlers with new delegate instances works, because delegates compare equal by
      // target and method.
      m_CardTitle.CardStatusChanged -= new EventHandler(OnCardStatusChanged);
      m_CardTitle.Click -= new EventHandler(OnTaskcardClick);
      m_CardTitle.CardHeaderSelected -= new EventHandler(OnCardHeaderSelected);

      m_CardPanel.Click -= new EventHandler(OnTaskcardClick);
      m_CardPanel.ControlAdded -= new ControlEventHandler(OnControlAdded);
      m_CardPanel.ControlRemoved -= new ControlEventHandler(OnControlRemoved);

      // A splitter outside any holder is released here; one in a holder goes with the holder.
      if (disposing && m_SplitNext.Parent == null)
        m_SplitNext.Dispose();

      base.Dispose(disposing);
    }

    protected override void OnDockChanged(EventArgs e) {
      base.OnDockChanged(e);
    }

    public void AddEntry(Control tce) {
      if (tce != null) {
        // Null entries and entries already on the card are ignored and raise no event.
        if (!m_CardPanel.Controls.Contains(tce)) {
          m_CardPanel.Controls.Add(tce);
          tce.Dock = DockStyle.Top;
          // Bringing the new entry to the front puts it last in the docking order, so it appears
          // below the existing entries.
          tce.BringToFront();
          if (!m_BlockEntriesCountChanged) {
            RaiseEntriesCountChanged(new EventArgs());
          }
        }
      }
    }

    public void AddEntries(Control[] tces) {
      if (tces != null && tces.Length > 0) {
        m_BlockEntriesCountChanged = true;
        // Walking from the end adds tces[0] last. As the last Top-docked control in the
        // collection, it is laid out first, so the batch keeps array order from the top down and
        // lands above entries already on the card.
        for (int i = tces.Length; i > 0;) {
          Control tce = tces[--i];
          if (tce != null && !m_CardPanel.Controls.Contains(tce)) {
            tce.Dock = DockStyle.Top;
            m_CardPanel.Controls.Add(tce);
          }
        }
        m_BlockEntriesCountChanged = false;
        RaiseEntriesCountChanged(new EventArgs());
      }
    }

    public void RemoveEntry(Control tce) {
      if (tce != null) {
        if (m_CardPanel.Controls.Contains(tce)) {
          m_CardPanel.Controls.Remove(tce);
          if (!m_BlockEntriesCountChanged) {
            RaiseEntriesCountChanged(new EventArgs());
          }
        }
      }
    }

    public void RemoveEntry(Control[] tces) {
      if (tces != null && tces.Length > 0) {
        m_BlockEntriesCountChanged = true;
        for (int i = tces.Length; i > 0;) {
          Control tce = tces[--i];
          if (tce != null && m_CardPanel.Controls.Contains(tce)) {
            m_CardPanel.Controls.Remove(tce);
          }
        }
        m_BlockEntriesCountChanged = false;
        RaiseEntriesCountChanged(new EventArgs());
      }
    }

    public void RemoveAllEntries() {
      m_BlockEntriesCountChanged = true;
      while (m_CardPanel.Controls.Count > 0) {
        m_CardPanel.Controls.RemoveAt(0);
      }
      m_BlockEntriesCountChanged = false;
      // Raised even when the card was already empty.
      RaiseEntriesCountChanged(new EventArgs());
    }

    public Control[] EntriesList {
      get {
        System.Collections.ArrayList cl = new System.Collections.ArrayList();
        // Copies the current controls into a new array, so callers can add or remove entries while
        // walking it.
        cl.AddRange(m_CardPanel.Controls);
        return (Control[])cl.ToArray(typeof(Control));
      }
    }

    public void ScrollToTop() {
      CheckAutoScroll();
      // Turns AutoScroll back on first, in case it was switched off, and then moves the panel's
      // scroll position.
      m_CardPanel.AutoScrollPosition = new Point(1, 1);
    }

    public void ToggleOpenClose() {
      m_CardTitle.ToggleOpenClose();
    }

    private void CheckAutoScroll() {
      if (!m_CardPanel.AutoScroll) {
        m_CardPanel.AutoScroll = true;
      }
    }

    public bool IsOpen {
      get { return m_CardTitle.IsOpen; }
    }

    private void OnCardStatusChanged(object sender, EventArgs e) {
      if (sender == m_CardTitle) {
        // The card flips the header's state itself. CardToggled fires before the resize, so its
        // handlers see the new IsOpen but the old height.
        m_CardTitle.IsOpen = !m_CardTitle.IsOpen;
        RaiseCardToggled(new EventArgs());
        if (m_CardTitle.IsOpen) {
          m_CardPanel.Visible = true;
          base.Height = m_Height;
        }
        else {
          m_CardPanel.Visible = false;
          // The current height is saved before the card shrinks to the header height plus one
          // pixel, so reopening restores it.
          m_Height = base.Height;
          base.Height = m_CardTitle.Height + 1;
        }
      }
    }

    private void OnTaskcardClick(object sender, EventArgs e) {
      // Clicks on the header or on the content panel are raised as the card's own Click.
      OnClick(e);
    }

    internal event EventHandler TaskcardHeaderSelected;

    private void OnCardHeaderSelected(object sender, EventArgs e) {
      if (TaskcardHeaderSelected != null) {
        // Passes on the header as the sender, not the card.
        TaskcardHeaderSelected(sender, e);
      }
    }

    private void OnControlAdded(object sender, ControlEventArgs e) {
      if (e.Control as EATaskcardEntryCounteable != null) {
        m_CountableEntries++;
        // Assigning the stored text again rewrites the header with the new count.
        Text = m_Text;
      }
    }

    private void OnControlRemoved(object sender, ControlEventArgs e) {
      if (e.Control as EATaskcardEntryCounteable != null) {
        // The count never goes below zero.
        if (m_CountableEntries > 0) {
          m_CountableEntries--;
        }
        Text = m_Text;
      }
    }
  }
}
