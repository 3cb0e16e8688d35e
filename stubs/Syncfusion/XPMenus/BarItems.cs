// Stand-in for the outside Syncfusion XPMenus library: bar items shown as real WinForms menu and toolbar entries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
  public enum PaintStyle { Default, ImageAndText, TextOnly }

  public enum ParentBarItemStyle { Default }

  [Flags]
  public enum BarStyle { None = 0, IsMainMenu = 2, RotateWhenVertical = 8, UseWholeRow = 16, MultiLine = 32 }

  // The item list of a bar, a parent item or a manager; every change is reported to the owner.
  public class BarItemCollection : ArrayList
  {
    internal event EventHandler Changed;

    void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

    public new BarItem this[int index]
    {
      get { return (BarItem)base[index]; }
      set { base[index] = value; OnChanged(); }
    }

    public override int Add(object value) { int i = base.Add(value); OnChanged(); return i; }
    public override void AddRange(ICollection c) { base.AddRange(c); OnChanged(); }
    public override void Insert(int index, object value) { base.Insert(index, value); OnChanged(); }
    public override void Remove(object obj) { if (Contains(obj)) { base.Remove(obj); OnChanged(); } }
    public override void RemoveAt(int index) { base.RemoveAt(index); OnChanged(); }
    public override void Clear() { base.Clear(); OnChanged(); }
  }

  internal class IndexList : ArrayList
  {
    internal event EventHandler Changed;

    public override int Add(object value) { int i = base.Add(value); if (Changed != null) Changed(this, EventArgs.Empty); return i; }
    public override void AddRange(ICollection c) { base.AddRange(c); if (Changed != null) Changed(this, EventArgs.Empty); }
  }

  // Places a list of bar items as views into a ToolStrip item collection, with group separators.
  internal static class BarViews
  {
    static readonly List<Action> pending = new List<Action>();

    // Rebuilds run when the UI is idle, so an item's click handler may change the menu it was clicked in.
    internal static void Later(Action refill)
    {
      if (pending.Contains(refill)) return;
      pending.Add(refill);
      if (pending.Count == 1) Application.Idle += RunPending;
    }

    static void RunPending(object sender, EventArgs e)
    {
      Application.Idle -= RunPending;
      Action[] run = pending.ToArray();
      pending.Clear();
      foreach (Action a in run) a();
    }

    internal static void Release(ToolStripItemCollection target)
    {
      ToolStripItem[] old = new ToolStripItem[target.Count];
      target.CopyTo(old, 0);
      target.Clear();
      foreach (ToolStripItem t in old)
      {
        BarItem owner = t.Tag as BarItem;
        if (owner != null) owner.Release(t); else t.Dispose();
      }
    }

    internal static void Fill(ToolStripItemCollection target, BarItemCollection items, ArrayList sepIndices,
      List<BarItem> groups, bool menu, ImageList fallback)
    {
      Release(target);
      for (int i = 0; i < items.Count; i++)
      {
        BarItem item = items[i];
        if (item == null) continue;
        if (i > 0 && (sepIndices.Contains(i) || groups.Contains(item))) target.Add(new ToolStripSeparator());
        target.Add(item.CreateView(menu, fallback));
      }
    }
  }

  public class BarItem : Component
  {
    readonly Dictionary<ToolStripItem, ImageList> views = new Dictionary<ToolStripItem, ImageList>();
    string text = "", tooltip = "", shortcutText = "";
    bool enabled = true, visible = true, isChecked;
    int imageIndex = -1;
    ImageList imageList, largeImageList;
    Shortcut shortcut = Shortcut.None;
    PaintStyle paintStyle;

    /// <summary>
    /// ID, CategoryIndex, Customizable, IsRecentlyUsedItem and MergeOrder are only stored. No code
    /// here uses them for customization categories, recently-used tracking or menu merging, as the
    /// XPMenus bar manager does.
    /// </summary>
    public string ID { get; set; } = "";
    public int CategoryIndex { get; set; } = -1;
    public bool Customizable { get; set; } = true;
    public bool IsRecentlyUsedItem { get; set; } = true;
    public int MergeOrder { get; set; }
    public object Tag { get; set; }

    public event EventHandler Click;
    public event EventHandler Selected;
    public event EventHandler Unselected;

    public string Text { get { return text; } set { text = value ?? ""; Sync(); } }
    public string Tooltip { get { return tooltip; } set { tooltip = value ?? ""; Sync(); } }
    public string ShortcutText { get { return shortcutText; } set { shortcutText = value ?? ""; Sync(); } }
    public bool Enabled { get { return enabled; } set { enabled = value; Sync(); } }
    public bool Visible { get { return visible; } set { visible = value; Sync(); } }
    public bool Checked { get { return isChecked; } set { isChecked = value; Sync(); } }
    public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Sync(); } }
    public ImageList ImageList { get { return imageList; } set { imageList = value; Sync(); } }
    public ImageList LargeImageList { get { return largeImageList; } set { largeImageList = value; Sync(); } }
    public Shortcut Shortcut { get { return shortcut; } set { shortcut = value; Sync(); } }
    public PaintStyle PaintStyle { get { return paintStyle; } set { paintStyle = value; Sync(); } }

    public void PerformClick()
    {
      if (enabled && Click != null) Click(this, EventArgs.Empty);
    }

    protected virtual ToolStripItem NewView(bool menu)
    {
      if (menu) return new ToolStripMenuItem();
      return new ToolStripButton();
    }

    internal ToolStripItem CreateView(bool menu, ImageList fallback)
    {
      ToolStripItem v = NewView(menu);
      v.Tag = this;
      views[v] = fallback;
      Hook(v);
      Apply(v, fallback);
      return v;
    }

    protected virtual void Hook(ToolStripItem v)
    {
      v.Click += delegate { PerformClick(); };
      HookSelection(v);
    }

    protected void HookSelection(ToolStripItem v)
    {
      v.MouseEnter += delegate { if (Selected != null) Selected(this, EventArgs.Empty); };
      v.MouseLeave += delegate { if (Unselected != null) Unselected(this, EventArgs.Empty); };
    }

    internal virtual void Release(ToolStripItem v)
    {
      views.Remove(v);
      ToolStripDropDownItem dd = v as ToolStripDropDownItem;
      if (dd != null) BarViews.Release(dd.DropDownItems);
      v.Dispose();
    }

    internal IEnumerable<ToolStripItem> Views { get { return new List<ToolStripItem>(views.Keys); } }

    internal ImageList FallbackOf(ToolStripItem v) { ImageList il; views.TryGetValue(v, out il); return il; }

    void Sync()
    {
      // Bar items are no controls: callers may change them from a worker thread, so the views follow on their own thread.
      foreach (ToolStripItem v in views.Keys)
      {
        ToolStrip o = v.Owner;
        if (o != null && o.IsHandleCreated && o.InvokeRequired) { o.BeginInvoke(new MethodInvoker(Sync)); return; }
      }
      foreach (KeyValuePair<ToolStripItem, ImageList> p in new List<KeyValuePair<ToolStripItem, ImageList>>(views))
        Apply(p.Key, p.Value);
    }

    protected virtual void Apply(ToolStripItem v, ImageList fallback)
    {
      ImageList il = imageList ?? largeImageList ?? fallback;
      Image img = il != null && imageIndex >= 0 && imageIndex < il.Images.Count ? il.Images[imageIndex] : null;
      bool inMenu = v is ToolStripMenuItem;
      v.Text = text;
      v.Image = img;
      v.ImageScaling = ToolStripItemImageScaling.None;
      v.Enabled = enabled;
      v.Available = visible;
      v.ToolTipText = tooltip.Length > 0 ? tooltip : text.Replace("&", "");
      if (!inMenu)
        v.DisplayStyle = img == null || paintStyle == PaintStyle.TextOnly ? ToolStripItemDisplayStyle.Text
          : paintStyle == PaintStyle.ImageAndText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
      ToolStripMenuItem mi = v as ToolStripMenuItem;
      if (mi != null)
      {
        mi.Checked = isChecked;
        try { mi.ShortcutKeys = (Keys)shortcut; }
        catch (InvalidEnumArgumentException) { mi.ShortcutKeys = Keys.None; }
        mi.ShortcutKeyDisplayString = shortcutText.Length > 0 ? shortcutText : null;
      }
      ToolStripButton b = v as ToolStripButton;
      if (b != null) b.Checked = isChecked;
    }
  }

  public class ParentBarItem : BarItem
  {
    readonly BarItemCollection items = new BarItemCollection();
    readonly IndexList separatorIndices = new IndexList();
    readonly List<BarItem> groups = new List<BarItem>();

    public ParentBarItem()
    {
      items.Changed += delegate { BarViews.Later(Refill); };
      separatorIndices.Changed += delegate { BarViews.Later(Refill); };
    }
    public ParentBarItem(string text) : this() { Text = text; }

    public BarItemCollection Items { get { return items; } }
    public ArrayList SeparatorIndices { get { return separatorIndices; } }
    /// <summary>
    /// CloseOnClick and UsePartialMenus are only stored. Every item in Items is always shown, with
    /// no partial menu of recently used entries as in Syncfusion. Clicking an item closes the
    /// drop-down through the ToolStrip's own auto-close even when CloseOnClick is false.
    /// </summary>
    public bool CloseOnClick { get; set; } = true;
    public ParentBarItemStyle ParentStyle { get; set; }
    public bool UsePartialMenus { get; set; }

    public event CancelEventHandler BeforePopup;

    public void BeginGroupAt(BarItem item)
    {
      if (!groups.Contains(item)) groups.Add(item);
      BarViews.Later(Refill);
    }

    protected override ToolStripItem NewView(bool menu)
    {
      if (menu) return new ToolStripMenuItem();
      return new ToolStripDropDownButton();
    }

    protected override void Hook(ToolStripItem v)
    {
      HookSelection(v);
      ToolStripDropDownItem dd = (ToolStripDropDownItem)v;
      dd.DropDown.Opening += delegate(object s, CancelEventArgs e)
      {
        e.Cancel = !RaiseBeforePopup();
        if (!e.Cancel) FillInto(dd.DropDownItems, true, FallbackOf(v));
      };
      FillInto(dd.DropDownItems, true, FallbackOf(v));
    }

    internal bool RaiseBeforePopup()
    {
      CancelEventArgs e = new CancelEventArgs();
      if (BeforePopup != null) BeforePopup(this, e);
      return !e.Cancel;
    }

    internal void FillInto(ToolStripItemCollection target, bool menu, ImageList fallback)
    {
      groups.RemoveAll(delegate(BarItem g) { return !items.Contains(g); });
      BarViews.Fill(target, items, separatorIndices, groups, menu, fallback);
    }

    void Refill()
    {
      foreach (ToolStripItem v in Views)
        FillInto(((ToolStripDropDownItem)v).DropDownItems, true, FallbackOf(v));
    }
  }

  public class ComboBoxBarItem : BarItem
  {
    readonly StringCollection choiceList = new StringCollection();
    string textBoxValue = "";
    bool syncing;

    public StringCollection ChoiceList { get { return choiceList; } }
    public bool Editable { get; set; } = true;
    public int MinWidth { get; set; } = 100;

    public string TextBoxValue
    {
      get { return textBoxValue; }
      set
      {
        textBoxValue = value ?? "";
        syncing = true;
        foreach (ToolStripItem v in Views) Apply(v, FallbackOf(v));
        syncing = false;
      }
    }

    protected override ToolStripItem NewView(bool menu) { return new ToolStripComboBox(); }

    protected override void Hook(ToolStripItem v)
    {
      ToolStripComboBox cb = (ToolStripComboBox)v;
      cb.SelectedIndexChanged += delegate
      {
        if (syncing || cb.SelectedIndex < 0) return;
        textBoxValue = (string)cb.SelectedItem;
        PerformClick();
      };
      HookSelection(v);
    }

    protected override void Apply(ToolStripItem v, ImageList fallback)
    {
      ToolStripComboBox cb = (ToolStripComboBox)v;
      bool was = syncing;
      syncing = true;
      cb.DropDownStyle = Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
      cb.Width = MinWidth;
      cb.Items.Clear();
      foreach (string s in choiceList) cb.Items.Add(s);
      cb.SelectedIndex = choiceList.IndexOf(textBoxValue);
      // Typed text is written into the box but never read back, since no TextChanged handler is
      // hooked. TextBoxValue changes only when the setter is called or a list entry is chosen,
      // which also raises Click through PerformClick.
      if (Editable) cb.Text = textBoxValue;
      cb.Enabled = Enabled;
      cb.Available = Visible;
      cb.ToolTipText = Tooltip.Length > 0 ? Tooltip : Text.Replace("&", "");
      syncing = was;
    }
  }
}
