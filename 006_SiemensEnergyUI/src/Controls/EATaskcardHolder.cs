using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
  /// <summary>
  /// Summary description for EATaskcardHolder.
  /// </summary>
  public class EATaskcardHolder : Panel
  {
    //
    // Members
    //

    // Tag constants specify an unique user object entry within the tag container catalog [PRSdP4823]
    private const string c_TagOpen = "TCH_{0}_TC_{1}.Open";  // Open?
    private const string c_TagSize = "TCH_{0}_TC_{1}.Size";  // Size

    // Windows message to enable/disable redrawing.
    private const int WM_SETREDRAW = 0x000B;

    /// <summary>
    /// Lower bound in pixels for a card height during redistribution; CollectOpenCards also charges
    /// it for the fill card, whose own height is not counted.
    /// </summary>
    public const int MinimumHeight = 75;

    private EventHandler m_TaskcardClicked;
    /// <summary>
    /// Static and shared by all holders; the handler finds its holder through the card's Parent, so
    /// one delegate instance can be attached and detached anywhere.
    /// </summary>
    private static EventHandler s_TaskcardSizeChanged=new EventHandler(OnTaskcardSizeChanged);

    /// <summary>
    /// Nesting depth of BeginUpdate/EndUpdate; layout and redraw resume only when it drops back to
    /// zero.
    /// </summary>
    private int m_Updating;
    /// <summary>
    /// Set to 1 when the card list changed, so the outermost EndUpdate rebuilds controls, reloads
    /// session data and recalculates heights.
    /// </summary>
    private int m_CardsUpdated;
    /// <summary>
    /// Re-entrance fence for LoadSessionData; while it is 1, height recalculation is skipped so
    /// restored sizes are not overwritten.
    /// </summary>
    private int m_LoadingSessionData;

    private EATaskcardList m_TaskcardList;

    /// <summary>
    /// Guards RecalcTaskcardHeights against the SizeChanged events raised by its own height
    /// assignments.
    /// </summary>
    private bool m_RecalcLooked;

    private Hashtable m_htSessionData;

    #region .Cstor / .Dstor

    /// <summary>
    /// Cards are kept in m_TaskcardList; the Controls collection is rebuilt from it by
    /// ManageTaskcardLayout.
    /// </summary>
    public EATaskcardHolder()
    {
      Name = "TaskcardHolder";
      AccessibleName = "TaskcardHolder";
      CausesValidation = false;
      ResizeRedraw = false;
      BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_FOLDER_BAR"));

      m_TaskcardList = new EATaskcardList();

      m_TaskcardClicked = new EventHandler(OnTaskcardClicked);
    }

    protected override void Dispose(bool disposing)
    {
      //
      // Release references to the session data.
      //
      SessionData = null;

      // Call base method.
      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Set a new position of the specified taskcard.
    /// </summary>
    /// <param name="tk">Taskcard to move</param>
    /// <param name="index">A zero-based index, specifies the new position of the specified taskcard.</param>
    /// <returns>Return false, if error, successful otherwhise.</returns>
    public bool SetTaskcardPosition(EATaskcard tk, int index)
    {
      // For a card not held yet, an index past the end is not checked here; AddTaskcard(tk, index)
      // sends such an index to the append path instead.
      if (tk == null || index < 0)
      {
        return false;
      }
      BeginUpdate();
      // Forces EndUpdate to rebuild the control order and reload session data for the moved card.
      Interlocked.Exchange(ref m_CardsUpdated, 1);
      // Remove taskcard first.
      if (m_TaskcardList.Contains(tk))
      {
        m_TaskcardList.Remove(tk);
        // The list is one shorter now, so the former append position maps to the new end.
        if (index > m_TaskcardList.Count)
        {
          index = m_TaskcardList.Count;
        }
        // Handlers are detached before the reinsert so that attaching them again does not
        // subscribe them twice.
        tk.SizeChanged -= s_TaskcardSizeChanged;
        tk.Click -= m_TaskcardClicked;
        tk.CardToggled -= On_Taskcard_Toggled;
        tk.SplitterNext.SplitterMoving -= On_SplitterMoving;
        // A new delegate over the same instance method compares equal, so this removal matches the
        // one added earlier.
        tk.TaskcardHeaderSelected -= new EventHandler(OnTaskcardHeaderSelected);
      }
      // Insert taskcard at new position.
      m_TaskcardList.Insert(index, tk);
      tk.SizeChanged += s_TaskcardSizeChanged;
      tk.Click += m_TaskcardClicked;
      tk.CardToggled += On_Taskcard_Toggled;
      tk.SplitterNext.SplitterMoving += On_SplitterMoving;
      tk.TaskcardHeaderSelected += new EventHandler(OnTaskcardHeaderSelected);
      // Recalculeate neighbours.
      int i;
      EATaskcard prev;
      EATaskcard cur;
      // Rebuilds every prev/next link, because an insert in the middle invalidates the links of
      // both neighbours.
      for (i = 0; i < m_TaskcardList.Count; i++)
      {
        cur = m_TaskcardList[i];
        if (i == 0)
        {
          cur.CardPrev = null;
          cur.SplitterPrev = null;
        }
        else
        {
          prev = m_TaskcardList[i - 1];
          cur.CardPrev = prev;
          cur.SplitterPrev = prev.SplitterNext;
          prev.CardNext = cur;
        }
      }
      // The list is never empty here, because tk was just inserted.
      EATaskcard last = m_TaskcardList[m_TaskcardList.Count - 1];
      if (last != null)
      {
        last.CardNext = null;
      }

      // A splitter above a collapsed card would let the user drag a closed card open, so it is
      // hidden.
      if (tk.CardNext != null && !tk.CardNext.IsOpen)
      {
        tk.SplitterNext.Enabled = false;
        tk.SplitterNext.Visible = false;
      }
      // Passing tk makes the splitter and dock handling refer to the moved card, not the last one.
      EndUpdate(tk);
      return true;
    }

    public bool AddTaskcard(EATaskcard tk, int index)
    {
      // Check parameter.
      if (tk == null || m_TaskcardList.Contains(tk))
      {
        return false;
      }
      // Check correct postion.
      if (m_TaskcardList.Count >= index)
      {
        return SetTaskcardPosition(tk, index);
      }
      // Position not available, add taskcard at the end.
      return AddTaskcard(tk);
    }

    public bool AddTaskcard(EATaskcard tk)
    {
      // Check parameter.
      if (tk == null || m_TaskcardList.Contains(tk))
      {
        return false;
      }

      // Unlike SetTaskcardPosition, this runs without BeginUpdate, so layout is applied
      // immediately below unless an update is already open.
      Interlocked.Exchange(ref m_CardsUpdated, 1);
      // Add to collection.
      m_TaskcardList.Add(tk);
      // Set neighbours.
      int index = m_TaskcardList.IndexOf(tk);
      // The new card takes over the previous card's SplitterNext as its SplitterPrev; the first
      // card has no splitter above it.
      if (index > 0)
      {
        EATaskcard prev = m_TaskcardList[index - 1];
        tk.CardPrev = prev;
        tk.SplitterPrev = prev.SplitterNext;
        prev.CardNext = tk;
      }
      else
      {
        tk.CardPrev = null;
        tk.SplitterPrev = null;
      }
      tk.CardNext = null;

      // Add handlers
      tk.SizeChanged += s_TaskcardSizeChanged;
      tk.Click += m_TaskcardClicked;
      tk.CardToggled += On_Taskcard_Toggled;
      tk.SplitterNext.SplitterMoving += On_SplitterMoving;
      tk.TaskcardHeaderSelected += new EventHandler(OnTaskcardHeaderSelected);

      // Manage layout
      ManageTaskcardLayout(this, ref m_TaskcardList);
      // and activities
      ReorderControls(this);

      // boom
      return true;
    }

    public bool RemoveTaskcard(EATaskcard tk)
    {
      if (tk == null || !m_TaskcardList.Contains(tk))
      {
        return false;
      }

      // Remove from collection.
      m_TaskcardList.Remove(tk);
      // Relinks the neighbours around the gap; tk keeps its own stale CardPrev/CardNext
      // references.
      Interlocked.Exchange(ref m_CardsUpdated, 1);

      // Recalcueate neighbours.
      if (tk.CardPrev != null)
      {
        tk.CardPrev.CardNext = tk.CardNext;
      }
      if (tk.CardNext != null)
      {
        tk.CardNext.CardPrev = tk.CardPrev;
        tk.CardNext.SplitterPrev = tk.SplitterPrev;
      }

      // Remove Handlers
      tk.SizeChanged -= s_TaskcardSizeChanged;
      tk.Click -= m_TaskcardClicked;
      tk.CardToggled -= On_Taskcard_Toggled;
      tk.SplitterNext.SplitterMoving -= On_SplitterMoving;
      tk.TaskcardHeaderSelected -= new EventHandler(OnTaskcardHeaderSelected);

      // Manage layout
      //
      // Call ManageTaskcardLayout() which removes all controls from the parent control to avoid the next exception 
      // in ReorderControls(). It seems that we can't use the Controls.Remove(ctrl) method because the controls are not cleared internally 
      // in the control's object (it's still linked to the previous parent control).
      ManageTaskcardLayout(this, ref m_TaskcardList);
      // and activities
      ReorderControls(this);

      // boom
      return true;
    }

    //
    // Updat stuff
    //
    public void BeginUpdate()
    {
      // Only the outermost call suspends layout and sends WM_SETREDRAW(0); nested calls just
      // increase the count.
      if (Interlocked.Increment(ref m_Updating) == 1)
      {
        SuspendLayout();
        Win32.SendMessage(Handle, WM_SETREDRAW, new IntPtr(0), IntPtr.Zero);
      }
    }

    public void EndUpdate()
    {
      EndUpdate((EATaskcard)null, true);
    }

    public void EndUpdate(bool performLayout)
    {
      EndUpdate((EATaskcard)null, performLayout);
    }

    private void EndUpdate(EATaskcard tk)
    {
      EndUpdate(tk, true);
    }

    private void EndUpdate(EATaskcard tk, bool performLayout)
    {
      //
      // Check if all pending changes are applied and now can be performed.
      //
      if (Interlocked.Decrement(ref m_Updating) == 0)
      {
        //
        // Save the current number of open taskcards for further analysis.
        //
        int cardsOpen = TaskcardsOpen;
        //
        // Manage layout, first of all.
        //
        if (Interlocked.Exchange(ref m_CardsUpdated, 1) == 1)
        {
          //
          // While first managing layout changes, the call of ManageTaskcardLayout() causes a font redraw on 
          // taskcards which in turns leads to a recalucation of the heights via the TaskcardSizeChanged event. 
          //
          ManageTaskcardLayout(this, ref m_TaskcardList);
          // Session data is applied after the controls exist, because LoadSessionData walks
          // Controls, not the card list.
          LoadSessionData();
          RecalcTaskcardHeights();
          // A rebuilt control list always needs a full layout pass, even if the caller asked for
          // none.
          performLayout = true;
        }
        Interlocked.Exchange(ref m_CardsUpdated, 0);
        //
        // Get current taskcard, reference for ManageSplitterActivity() and ManageDockActivity().
        //
        EATaskcard current;
        // With no card given, the splitter and dock rules are applied relative to the last card.
        if (tk == null)
        {
          //
          // Use last taskcard as default.
          //
          current = CardLast;
        }
        else
        {
          //
          // Use taskcard index of changed entry.
          //
          current = tk;
        }
        //
        // Manage activities.
        //
        if (current != null)
        {
          ManageSplitterActivity(this, current, cardsOpen);
          ManageDockActivity(this, current, cardsOpen);
        }
        //
        // Resume layout.
        //
        ResumeLayout(performLayout);
        Win32.SendMessage(Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
        Refresh();
      }
    }

    //
    // Event handling stuff
    //
    private void On_Taskcard_Toggled(object sender, EventArgs e)
    {
      EATaskcard current = sender as EATaskcard;
      if (current != null)
      {
        // Get last number of open taskcards for further analysis.
        int open = TaskcardsOpen;

        // Redraw is disabled directly, not through BeginUpdate, because IsUpdating would make
        // ManageDockActivity return early.
        Win32.SendMessage(Handle, WM_SETREDRAW, new IntPtr(0), IntPtr.Zero);
        // Manage layout.
        ManageSplitterActivity(this, current, open);
        ManageDockActivity(this, current, open);
        //
        Win32.SendMessage(Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
        Refresh();
        // Store new card state, if card has an ID refere to it, othrwhise text is referenc.
        string id = (current.ID != string.Empty) ? current.ID : current.Text;
        // Session tag entry is unique within the data container catalog.
        string tag = string.Format(c_TagOpen, Name, id);
        // The value is stored as a boxed bool; LoadSessionData only accepts bool values for this
        // tag.
        SessionData[tag] = current.IsOpen;
      }
    }

    //
    // Properties
    //
    private int TaskardsCount
    {
      get { return m_TaskcardList.Count; }
    }

    private int TaskcardsOpen
    {
      get
      {
        int retVal = 0;
        int i = 0;
        while (i < m_TaskcardList.Count)
        {
          EATaskcard card = m_TaskcardList[i++];
          if (card != null && card.IsOpen)
          {
            retVal++;
          }
        }
        return retVal;
      }
    }

    public bool IsUpdating
    {
      // Counts as updating while any BeginUpdate is still unmatched.
      get { return m_Updating > 0; }
    }

    public EATaskcard CardFirst
    {
      get
      {
        return (m_TaskcardList.Count > 0) ? m_TaskcardList[0] : null;
      }
    }

    public EATaskcard CardLast
    {
      get
      {
        return (m_TaskcardList.Count > 0) ? m_TaskcardList[m_TaskcardList.Count - 1] : null;
      }
    }

    /// <summary>
    /// Returns last taskcard with Dock=DockStyle.Fill.
    /// </summary>
    private EATaskcard CardFiller
    {
      // Walks back from the last card to the nearest card docked Fill; if none is found, the last
      // card is returned.
      get
      {
        EATaskcard retVal = CardLast;
        EATaskcard prev = retVal;
        while (prev != null && prev.Dock != DockStyle.Fill)
        {
          prev = prev.CardPrev;
        }
        return (prev == null) ? retVal : prev;
      }
    }

    //
    // Private methods 
    //
    private static void ManageTaskcardLayout(EATaskcardHolder holder, ref EATaskcardList taskcards)
    {
      // Skipped while updating; EndUpdate repeats it once the count returns to zero.
      if (holder == null || holder.IsUpdating || taskcards == null)
      {
        return;
      }
      // Clear control list.
      holder.Controls.Clear();
      // Get last taskcard.
      EATaskcard last = holder.CardLast;
      // Insert or query controls.
      int i = taskcards.Count;
      EATaskcard tk;
      // Cards are added in reverse, because WinForms docks the highest child index first, so the
      // first card ends up at the top.
      while (i > 0)
      {
        tk = taskcards[--i];
        if (tk != null)
        {
          // Insert taskcard.
          holder.Controls.Add(tk);
          if (last == tk)
          {
            // Only the last card fills; the others dock Top in list order.
            tk.Dock = DockStyle.Fill;
          }
          else
          {
            tk.Dock = DockStyle.Top;
          }
          tk.TabStop = true;
          tk.TabIndex = i;
          // Just store index.
          tk.Index = i;
          // Insert splitter control, if exists.
          if (tk.SplitterPrev != null)
          {
            // The splitter is added after its card, so it docks just above it.
            holder.Controls.Add(tk.SplitterPrev);
          }
        }
      }
    }

    /// <summary>
    /// Maintain enable/visible state of the related splitter of the current taskcard.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="open"></param>
    private static void ManageSplitterActivity(EATaskcardHolder holder, EATaskcard current, int open)
    {
      Control splitter = null;
      // Compared with current.Index, which is only valid after ManageTaskcardLayout has stored it.
      int count = holder.TaskardsCount - 1;
      int index = current.Index;

      // For the last card, the controlling splitter belongs to the nearest open card above it.
      if (index == count)
      {
        //
        // Card is last, search first open card before current and get splitter.
        //
        EATaskcard prev = current.CardPrev;
        while (prev != null)
        {
          if (prev.IsOpen)
          {
            // Stop searching.
            break;
          }
          else
          {
            // Search further.
            prev = prev.CardPrev;
          }
        }
        // Prev card was found?
        if (prev != null)
        {
          // Get splitter of this prev card.
          splitter = prev.SplitterNext;
        }
      }
      else if (index == 0)
      {
        //
        // Card is first, get its own splitter.
        //
        splitter = current.SplitterNext;
      }
      else
      {
        //
        // Card somewhere within the collection.
        //
        EATaskcard next = current.CardNext;
        // Search for open next card
        while (next != null)
        {
          if (next.IsOpen)
          {
            // Stop searching.
            break;
          }
          else
          {
            // Search further.
            next = next.CardNext;
          }
        }
        //
        // Activity depends on found card.
        //
        if (next != null)
        {
          //
          // Next open card found, get its previous splitter.
          //
          splitter = current.SplitterNext;
        }
        else
        {
          //
          // No open next card found, search for open previous card and get its next splitter.
          //
          EATaskcard prev = current.CardPrev;
          // Search for open next card
          while (prev != null)
          {
            if (prev.IsOpen)
            {
              // Stop searching.
              break;
            }
            else
            {
              // Search further.
              prev = prev.CardPrev;
            }
          }
          //
          // Get found splitter.
          //
          if (prev != null)
          {
            //
            // Open previous card found, get its next splitter.
            //
            splitter = prev.SplitterNext;
          }
        }
      }

      //
      // Manage activity, splitter controls dont participate in autoscaling, 
      //   for proper calculation of the autoscale base size (in Scale() methods), 
      //   the controls are set to visible=true (most of the SDI2 controls have that setting).
      //
      if (splitter != null)
      {
        // A splitter is only useful between two open cards: the current one is open and at least
        // one other is open.
        if (current.IsOpen && open > 1)
        {
          splitter.Enabled = true;
          splitter.Visible = true;
        }
        else
        {
          splitter.Enabled = false;
          splitter.Visible = false;
        }
      }
    }

    /// <summary>
    /// Maintain dock state of the current taskcard and its neighbours.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="open"></param>
    private static void ManageDockActivity(EATaskcardHolder holder, EATaskcard current, int open)
    {
      if (holder == null || holder.IsUpdating)
      {
        return;
      }

      //
      // Get last card.
      //
      EATaskcard last = holder.CardLast;
      if (last != null)
      {
        //
        // Decide last case.
        //
        if (current == last && last.IsOpen)
        {
          //
          // Current is last, fill the rest, set prev card docking to top ...
          //
          current.Dock = DockStyle.Fill;
          SetPrevCardDockStyle(holder, last.CardPrev, DockStyle.Top);
        }
        //
        // Decide all closed case.
        //
        else if (open == 0)
        {
          //
          // No card is open; set current card and all cards up to the last one to top.
          //
          current.Dock = DockStyle.Top;
          SetPrevCardDockStyle(holder, last, DockStyle.Top);
        }
        else
        {
          //
          // Search open prev/next cards.
          //
          EATaskcard prevOpen = SearchPrevOpenCard(current);
          EATaskcard nextOpen = SearchNextOpenCard(current);
          // If a later card is still open, the current card and all cards above it stay Top, and a
          // later card keeps the fill.
          if (nextOpen != null)
          {
            //
            // Decide top case.
            //
            SetPrevCardDockStyle(holder, current, DockStyle.Top);
          }
          else
          {
            //
            // Decide fill case.
            //
            if (current.IsOpen)
            {
              //
              // Fill: Set current card to fill, prev to top and next to bottom.
              //
              current.Dock = DockStyle.Fill;
              SetPrevCardDockStyle(holder, current.CardPrev, DockStyle.Top);
              // Cards below the filling card dock Bottom so they stay under it.
              SetNextCardDockStyle(holder, current.CardNext, DockStyle.Bottom);
            }
            else if (prevOpen != null)
            {
              //
              // This has to be the open card last, set fill to last open card and set next to bottom.
              //
              prevOpen.Dock = DockStyle.Fill;
              SetNextCardDockStyle(holder, prevOpen.CardNext, DockStyle.Bottom);
            }
          }
        }
      }
      //
      // Arrange child control heccfully.
      //
      ReorderControls(holder);
    }

    /// <summary>
    /// Orders the children so the filler has index 0, the cards after it follow, then the cards
    /// before it, matching the reverse docking order.
    /// </summary>
    private static void ReorderControls(EATaskcardHolder holder)
    {
      if (holder == null || holder.IsUpdating)
      {
        return;
      }

      // Get Fill-DockStyle taskcard.
      EATaskcard tkFiller = holder.CardFiller;
      if (tkFiller == null)
      {
        return;
      }

      int index = -1;
      // And set as last stuff
      EATaskcard current = tkFiller;
      while (current != null)
      {
        // The Contains check is needed because the last card's SplitterNext is never added to
        // Controls.
        holder.Controls.SetChildIndex(current, ++index); //->Bars
        if (holder.Controls.Contains(current.SplitterNext))
        {
          holder.Controls.SetChildIndex(current.SplitterNext, ++index); //->Bars
        }
        current = current.CardNext;
      }
      //
      current = tkFiller;
      while (current != null)
      {
        holder.Controls.SetChildIndex(current, ++index);
        if (current.SplitterPrev != null)
        {
          holder.Controls.SetChildIndex(current.SplitterPrev, ++index);
        }
        current = current.CardPrev;
      }
      // Makes sure the Fill control is docked last, after all Top and Bottom controls, so it gets
      // the remaining space.
      holder.Controls.SetChildIndex(tkFiller, 0);
    }

    private static void SetPrevCardDockStyle(EATaskcardHolder holder, EATaskcard tc, DockStyle style)
    {
      if (holder == null || holder.IsUpdating)
      {
        return;
      }
      while (tc != null)
      {
        tc.Dock = style;
        // Set related splitter if exists.
        if (holder.Controls.Contains(tc.SplitterNext))
        {
          // A card's SplitterNext sits below it, so it takes the same dock style to stay next to
          // the card.
          tc.SplitterNext.Dock = style;
        }
        tc = tc.CardPrev;
      }
    }

    private static void SetNextCardDockStyle(EATaskcardHolder holder, EATaskcard tc, DockStyle style)
    {
      if (holder == null || holder.IsUpdating)
      {
        return;
      }
      while (tc != null)
      {
        tc.Dock = style;
        // Set your splitter activity.
        if (tc.SplitterPrev != null)
        {
          tc.SplitterPrev.Dock = style;
        }
        tc = tc.CardNext;
      }
    }

    private static EATaskcard SearchPrevOpenCard(EATaskcard tc)
    {
      if (tc != null)
      {
        tc = tc.CardPrev;
        while (tc != null)
        {
          if (tc.IsOpen)
          {
            // Stop searching
            break;
          }
          else
          {
            // Search further
            tc = tc.CardPrev;
          }
        }
      }
      return tc;
    }

    private static EATaskcard SearchNextOpenCard(EATaskcard tc)
    {
      if (tc != null)
      {
        tc = tc.CardNext;
        while (tc != null)
        {
          if (tc.IsOpen)
          {
            // Stop searching
            break;
          }
          else
          {
            // Search further
            tc = tc.CardNext;
          }
        }
      }
      return tc;
    }

    private static void OnTaskcardSizeChanged(object sender, EventArgs e)
    {
      EATaskcard card = sender as EATaskcard;
      if (card != null)
      {
        // Cards not yet parented to a holder are ignored.
        EATaskcardHolder holder = card.Parent as EATaskcardHolder;
        if (holder != null)
        {
          holder.RecalcTaskcardHeights();
        }
      }
    }

    protected internal void RecalcTaskcardHeights()
    {
      //
      // Do not perform recalculation, if:
      // 
      //   - Size adjustment was initialized by RecalcTaskcardHeights itself ==> m_RecalcLooked fence.
      //   - Session data is still loading ==> Session data overrides the modification otherwise.
      //
      if (m_RecalcLooked || m_LoadingSessionData != 0)
      {
        // No recalculation
        return;
      }
      else
      {
        // Set fence to exclude double size recalculation call.
        m_RecalcLooked = true;
      }

      // Get control height
      int ctrlHeight = Height - (DockPadding.Top + DockPadding.Bottom);

      // Get current card height.
      EATaskcard current = CardFirst;
      int curHeight = 0;
      EATaskcardList openCards;
      EATaskcard fillCard;

      // Collect card data.
      CollectOpenCards(current, ref ctrlHeight, ref curHeight, out openCards, out fillCard);

      // Cards are open and resizeable ...
      int lowCtrls;
      int addHeight;
      EATaskcardHeights htCardHeights;
      CollectCardHeights(ref openCards, ref fillCard, ctrlHeight, curHeight, out htCardHeights, out lowCtrls, out addHeight);
      // Calculate height distribution.
      CalculateCardHeights(ref htCardHeights, lowCtrls, addHeight);

      // Set card heights.
      SetCardHeights(ref htCardHeights);
      //
      // Save size of all open taskcards.
      //
      if (Interlocked.Exchange(ref m_CardsUpdated, 1) == 0)
      {
        for (int i = 0; i < Controls.Count; i++)
        {
          EATaskcard card = Controls[i] as EATaskcard;
          if (card != null && card.IsOpen && card.Dock != DockStyle.Fill)
          {
            string id = (card.ID != string.Empty) ? card.ID : card.Text;
            // Session tag entry is unique within the data container catalog.
            string tag = string.Format(c_TagSize, Name, id);
            // Saved as a ratio to the holder height, so restored sizes scale with the holder; for
            // example, 150 of 600 is stored as 0.25.
            SessionData[tag] = ((double)card.Height / (double)Height);
          }
        }
        Interlocked.Exchange(ref m_CardsUpdated, 0);
      }

      // Release fence.
      m_RecalcLooked = false;
    }

    private void CollectOpenCards(EATaskcard current, ref int ctrlheight, ref int curheight, out EATaskcardList alCardsOpen, out EATaskcard fillCard)
    {
      // Collects open non-fill cards and their total height; the fill card is tracked apart and
      // counted only at MinimumHeight.
      alCardsOpen = new EATaskcardList();
      fillCard = null;
      while (current != null)
      {
        // Calc height of all open cards, but the ones with dock fill.
        if (current.IsOpen)
        {
          if (current.Dock != DockStyle.Fill)
          {
            curheight += current.Height;
            alCardsOpen.Add(current);
          }
          else
          {
            //
            // nX: Take the minimum heights for correct size adjust calulcation in the decision parts of the next code sections 
            //     (pseudo workaround, because the minheight of the Taskcards is 75).
            //
            fillCard = current;
            ctrlheight -= MinimumHeight;
          }
        }
        else
        {
          // Store closed card height
          if (current.Dock != DockStyle.Fill)
          {
            ctrlheight -= current.Height;
          }
          else
          {
            //
            // nX: Take the minimum heights for correct size adjust calulcation in the decision parts of the next code sections 
            //     (pseudo workaround, because the minheight of the Taskcards is 75).
            //
            ctrlheight -= MinimumHeight;
          }
        }
        // Calculate splitter heights.
        if (current.SplitterPrev != null)
        {
          ctrlheight -= current.SplitterPrev.Height;
        }

        // Next card.
        current = current.CardNext;
      }
    }

    private void CollectCardHeights(ref EATaskcardList alCards, ref EATaskcard fillCard, int ctrlHeight, int curHeight, out EATaskcardHeights htHeights, out int lowCtrls, out int addHeight)
    {
      htHeights = new EATaskcardHeights();

      // Distributes all height to open cards ...
      lowCtrls = 0;
      addHeight = 0;

      // Sizes are redistributed only when open cards overflow the space; otherwise the table stays
      // empty and no height changes.
      if (curHeight > ctrlHeight)
      {
        int index = 0;
        while (index < alCards.Count)
        {
          EATaskcard card = alCards[index++];
          // Each card keeps its share: for example, 200 of 400 in 300 px of space gives 150.
          float fraction = ((float)card.Height / (float)curHeight);
          int height = (int)(ctrlHeight * fraction);
          // A card holding the whole share keeps its scaled height even when that is below the
          // minimum.
          if (fraction == 1.0)
          {
            htHeights[card] = height;
          }
          else if (height >= MinimumHeight)
          {
            htHeights[card] = height;
          }
          else
          {
            htHeights[card] = MinimumHeight;
            // Records how many pixels raising the card to the minimum took, so they can be taken
            // back from larger cards.
            addHeight += MinimumHeight - height;
            lowCtrls++;
          }
        }
      }
    }

    private void CalculateCardHeights(ref EATaskcardHeights htCardHeights, int lowCtrls, int addHeight)
    {
      // Calculate
      int iterations = 0;
      // The overflow is split evenly per raised card; for example, 30 px over 2 cards takes 15
      // from each larger card per pass.
      int height = (lowCtrls > 0) ? addHeight / lowCtrls : 0;
      EATaskcardList keys = new EATaskcardList(htCardHeights.Keys);

      // Capped at 20 passes so leftover overflow that cannot be placed does not loop forever.
      while (height > 0 && addHeight > 0 && iterations < 20)
      {
        for (int i = 0; addHeight > 0 && i < keys.Count; i++)
        {
          EATaskcard card = keys[i];
          int cur = (int)htCardHeights[card];
          if (cur > MinimumHeight)
          {
            if ((cur - height) >= MinimumHeight)
            {
              addHeight -= height;
              htCardHeights[card] = cur - height;
            }
            else
            {
              // A card that cannot give up the full share gives only what it has above the
              // minimum.
              cur -= MinimumHeight;
              addHeight -= cur;
              htCardHeights[card] = MinimumHeight;
            }
          }
        }
        height = (lowCtrls > 0) ? addHeight / lowCtrls : 0;
        iterations++;
      }
    }

    private void SetCardHeights(ref EATaskcardHeights htCardHeights)
    {
      if (htCardHeights != null)
      {
        IDictionaryEnumerator de = htCardHeights.GetEnumerator();
        while (de.MoveNext())
        {
          ((EATaskcard)de.Key).Height = (int)de.Value;
        }
      }

    }

    //
    // Events stuff
    //
    public event EventHandler TaskcardHeaderSelected;
    protected virtual void OnTaskcardHeaderSelected(object sender, EventArgs e)
    {
      if (TaskcardHeaderSelected != null)
      {
        TaskcardHeaderSelected(sender, new EventArgs());
      }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // Base behaviour first.
      base.OnSizeChanged(e);

      // ReCalc Taskcards
      RecalcTaskcardHeights();
    }

    private void OnTaskcardClicked(object sender, EventArgs e)
    {
      // A card click is raised as a click on the holder itself.
      base.OnClick(e);
    }

    private void On_SplitterMoving(object sender, SplitterEventArgs e)
    {
    }

    public Hashtable SessionData
    {
      get
      {
        //
        // Create a new instance, if required.
        //
        if (m_htSessionData == null)
        {
          m_htSessionData = new Hashtable();
        }
        return m_htSessionData;
      }
      set
      {
        //
        // Validate new reference.
        //
        if (!ReferenceEquals(m_htSessionData, value) && !IsDisposed)
        {
          //
          // Assign/release session data.
          //
          m_htSessionData = value;
          //
          if (m_htSessionData != null)
          {
            // Assigning a table applies it at once inside an update bracket.
            BeginUpdate();
            LoadSessionData();
            EndUpdate(true);
          }
        }
      }

    }

    protected virtual void LoadSessionData()
    {
      //
      // Check for re-entrance caused by changing of the control's Dock property ==> AddControl() ==> ChangeUICues() 
      // ..=> OnControlAdded() ==> ChangeUICues() ==> BeginResizeSuppressed() ==> OnResize() => RecalcTaskcardHeights() ...
      //
      if (Interlocked.Exchange(ref m_LoadingSessionData, 1) == 0)
      {
        // Stop UI notification.
        BeginUpdate();

        //
        // Restore size and open state of the taskcards.
        //
        for (int i = 0; i < Controls.Count; i++)
        {
          EATaskcard card = Controls[i] as EATaskcard;
          // Restore card size.
          if (card != null)
          {
            string id = (card.ID != string.Empty) ? card.ID : card.Text;

            // Session tag entries are unique within the data container catalog.
            string sizeTag = string.Format(c_TagSize, Name, id);
            string openTag = string.Format(c_TagOpen, Name, id);

            // Size is restored only for cards that are open now and only from a double ratio.
            if (card.IsOpen && SessionData.ContainsKey(sizeTag) && SessionData[sizeTag] is double)
            {
              double value = (double)SessionData[sizeTag];
              // The saved ratio times the current height: 0.25 in a 400 px holder gives 100.
              card.Height = (int)(Height * value);
            }

            //
            // End of pending modifications calls ToggleOpenClose() and thus OnCardToggled() ==> On_Taskcard_Toggled() ==> Save session data.
            //
            if (SessionData.ContainsKey(openTag) && (SessionData[openTag] is bool) && ((bool)SessionData[openTag] != card.IsOpen))
            {
              //
              // ToggleOpenClose() collapses/expands depending on the passed taskcard's state.
              //
              card.ToggleOpenClose();
            }

          }
        }

        // This EndUpdate runs while the fence is still set, so its height recalculation is
        // skipped.
        EndUpdate();

        // Release re-entrance fence.
        Interlocked.Exchange(ref m_LoadingSessionData, 0);
      }
    }
  }
}
