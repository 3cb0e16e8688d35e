// Stand-in for the outside Syncfusion XPMenus library: bar managers that put real menus and toolbars on a form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
  public class Bar
  {
    readonly BarItemCollection items = new BarItemCollection();
    readonly IndexList separatorIndices = new IndexList();
    readonly List<BarItem> groups = new List<BarItem>();
    internal ToolStrip Strip;
    internal bool Shown = true;

    public Bar(BarManager manager, string barName)
    {
      Manager = manager;
      BarName = barName;
      items.Changed += delegate { BarViews.Later(Refill); };
      separatorIndices.Changed += delegate { BarViews.Later(Refill); };
    }

    public Bar(BarManager manager, string barName, BarStyle style, object dockState, object owner)
      : this(manager, barName)
    {
      BarStyle = style;
    }

    public BarManager Manager { get; set; }
    public string BarName { get; set; }
    public BarStyle BarStyle { get; set; }
    public bool AllowCustomizing { get; set; }
    public BarItemCollection Items { get { return items; } }
    public ArrayList SeparatorIndices { get { return separatorIndices; } }

    internal bool IsMainMenu { get { return (BarStyle & BarStyle.IsMainMenu) != 0; } }

    public void BeginGroupAt(BarItem item)
    {
      if (!groups.Contains(item)) groups.Add(item);
      BarViews.Later(Refill);
    }

    internal void Attach(ToolStrip strip)
    {
      if (Strip != null) BarViews.Release(Strip.Items);
      Strip = strip;
      Refill();
    }

    void Refill()
    {
      if (Strip == null) return;
      groups.RemoveAll(delegate(BarItem g) { return !items.Contains(g); });
      BarViews.Fill(Strip.Items, items, separatorIndices, groups, IsMainMenu, Manager != null ? Manager.ImageList : null);
    }
  }

  public class BarManager : Component, ISupportInitialize
  {
    readonly BarItemCollection items = new BarItemCollection();
    readonly ArrayList bars = new ArrayList();
    readonly StringCollection categories = new StringCollection();

    public BarManager() { }
    public BarManager(IContainer container) { if (container != null) container.Add(this); }

    public BarItemCollection Items { get { return items; } }
    public ArrayList Bars { get { return bars; } }
    public StringCollection Categories { get { return categories; } }
    public ImageList ImageList { get; set; }
    public ImageList LargeImageList { get; set; }
    public bool LargeIcons { get; set; }
    public bool AllowUserRenaming { get; set; }
    public bool AutoLoadToolBarPositions { get; set; }
    public bool AutoPersistCustomization { get; set; }
    public bool EnableCustomizing { get; set; }
    public bool ExpandPartialMenusAfterDelay { get; set; }
    public bool ResetCustomization { get; set; }
    public bool ShowItemsInCustomizationDialog { get; set; }
    public bool UsePartialMenus { get; set; }
    public int PartialMenusResetDelay { get; set; }
    public string CurrentBaseFormType { get; set; }
    public string FormName { get; set; }
    public MemoryStream BarPositionInfo { get; set; }

    public MainFrameBarManager MainFrameBarManager { get { return this as MainFrameBarManager; } }

    // Drops the item from this manager and from its bars; submenus keep their own entries.
    public void RemoveReferencesToBarItem(BarItem item)
    {
      items.Remove(item);
      foreach (Bar b in bars) b.Items.Remove(item);
    }

    public virtual void BeginInit() { }
    public virtual void EndInit() { }
  }

  public class MainFrameBarManager : BarManager
  {
    Form form;
    bool initializing;
    protected CommandBarManager commandBarManager;

    public MainFrameBarManager() { }

    public MainFrameBarManager(IContainer container, Form form) : base(container)
    {
      Form = form;
    }

    public Form Form
    {
      get { return form; }
      set
      {
        form = value;
        CreateCommandBarManager();
        if (!initializing) Build();
      }
    }

    protected virtual void CreateCommandBarManager()
    {
      if (form != null) commandBarManager = new CommandBarManager(form, this);
    }

    public CommandBarManager GetCommandBarManager() { return commandBarManager; }

    public override void BeginInit() { initializing = true; }

    public override void EndInit()
    {
      initializing = false;
      Build();
    }

    void Build()
    {
      if (commandBarManager == null) return;
      commandBarManager.Build();
      if (BarPositionInfo != null && BarPositionInfo.Length > 0)
      {
        BarPositionInfo.Position = 0;
        LoadBarState(new AppStateSerializer(SerializeMode.XMLFmtStream, BarPositionInfo));
      }
    }

    /// <summary>
    /// This stub saves only each bar's visibility under "Bar.&lt;name&gt;.Visible"; Syncfusion's
    /// bar managers also persist toolbar positions and docking.
    /// </summary>
    public void SaveBarState(AppStateSerializer serializer)
    {
      foreach (Bar b in Bars) serializer.SerializeObject("Bar." + b.BarName + ".Visible", b.Shown);
    }

    /// <summary>
    /// Only those visibility entries are restored here; a missing entry leaves the bar as it is.
    /// </summary>
    public void LoadBarState(AppStateSerializer serializer)
    {
      foreach (Bar b in Bars)
      {
        object v = serializer.DeserializeObject("Bar." + b.BarName + ".Visible");
        if (v == null) continue;
        bool shown = bool.Parse(v.ToString());
        if (commandBarManager != null) commandBarManager.SetBarVisibility(b, shown); else b.Shown = shown;
      }
    }
  }

  // Builds the form's MenuStrip and toolbars from the manager's bars and offers the toolbar list on right-click.
  public class CommandBarManager
  {
    readonly Form form;
    readonly BarManager manager;
    ToolbarListPopupMenu listPopup;
    bool built;

    public CommandBarManager(Form form, BarManager manager)
    {
      this.form = form;
      this.manager = manager;
    }

    public BarManager BarManager { get { return manager; } }

    internal void Build()
    {
      if (built) return;
      built = true;
      MenuStrip menu = null;
      FlowLayoutPanel panel = null;
      foreach (Bar b in manager.Bars)
      {
        if (b.IsMainMenu && menu == null)
        {
          menu = new MenuStrip();
          b.Attach(menu);
          HookList(menu);
          continue;
        }
        if (panel == null)
        {
          panel = new FlowLayoutPanel();
          panel.Dock = DockStyle.Top;
          panel.AutoSize = true;
          panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
          panel.Margin = Padding.Empty;
          HookList(panel);
        }
        ToolStrip ts = new ToolStrip();
        ts.Dock = DockStyle.None;
        ts.AutoSize = true;
        ts.Text = b.BarName;
        b.Attach(ts);
        ts.Visible = b.Shown;
        HookList(ts);
        panel.Controls.Add(ts);
      }
      form.SuspendLayout();
      if (panel != null)
      {
        form.Controls.Add(panel);
        panel.SendToBack();
      }
      if (menu != null)
      {
        form.Controls.Add(menu);
        menu.SendToBack();
        form.MainMenuStrip = menu;
      }
      form.ResumeLayout();
    }

    void HookList(Control c)
    {
      c.MouseUp += delegate(object s, MouseEventArgs e)
      {
        if (e.Button != MouseButtons.Right) return;
        if (listPopup == null) listPopup = CreateToolbarListPopup();
        listPopup.Show(c, e.Location);
      };
    }

    protected virtual ToolbarListPopupMenu CreateToolbarListPopup()
    {
      ToolbarListPopupMenu popup = new ToolbarListPopupMenu();
      foreach (Bar b in manager.Bars)
      {
        if (b.IsMainMenu) continue;
        Bar bar = b;
        BarItem item = new BarItem();
        item.Text = b.BarName;
        item.Tag = b;
        item.Click += delegate { SetBarVisibility(bar, !IsBarVisible(bar)); };
        popup.ParentBarItem.Items.Add(item);
      }
      popup.ParentBarItem.BeforePopup += delegate
      {
        foreach (BarItem item in popup.ParentBarItem.Items)
        {
          Bar bar = item.Tag as Bar;
          if (bar != null) item.Checked = IsBarVisible(bar);
        }
      };
      return popup;
    }

    public bool IsBarVisible(Bar bar) { return bar.Shown; }

    public void SetBarVisibility(Bar bar, bool visible)
    {
      bar.Shown = visible;
      if (bar.Strip != null) bar.Strip.Visible = visible;
    }
  }

  public class PopupMenu : Component
  {
    ContextMenuStrip strip;

    public ParentBarItem ParentBarItem { get; set; }

    public void Show(Control control, Point location)
    {
      if (ParentBarItem == null || !ParentBarItem.RaiseBeforePopup()) return;
      if (strip == null)
      {
        strip = new ContextMenuStrip();
        strip.Closed += delegate
        {
          EventHandler release = null;
          release = delegate { Application.Idle -= release; if (!strip.Visible) BarViews.Release(strip.Items); };
          Application.Idle += release;
        };
      }
      ParentBarItem.FillInto(strip.Items, true, null);
      strip.Show(control, location);
    }
  }

  public class ToolbarListPopupMenu : PopupMenu
  {
    public ToolbarListPopupMenu() { ParentBarItem = new ParentBarItem(); }
  }

  // A toolbar control of its own showing one bar.
  public class XPToolBar : Control
  {
    readonly ToolStrip strip = new ToolStrip();
    Bar bar;

    public XPToolBar()
    {
      strip.Dock = DockStyle.Fill;
      strip.GripStyle = ToolStripGripStyle.Hidden;
      Controls.Add(strip);
      Bar = new Bar(null, "");
    }

    public Bar Bar
    {
      get { return bar; }
      set
      {
        if (bar != null) bar.Attach(null);
        bar = value ?? new Bar(null, "");
        bar.Attach(strip);
      }
    }

    public BarItemCollection Items { get { return bar.Items; } }
    public ArrayList SeparatorIndices { get { return bar.SeparatorIndices; } }
  }
}
