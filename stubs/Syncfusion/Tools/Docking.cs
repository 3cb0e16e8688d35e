// Stand-in for the outside Syncfusion Tools library: a docking manager that docks panels at the edges of a host
// control with a caption and a splitter, and auto-hides them behind a tab at that edge.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Syncfusion.Windows.Forms.Tools
{
  public class DockAllowEventArgs : CancelEventArgs
  {
    public DockAllowEventArgs(Control control, DockStyle dockStyle) { Control = control; DockStyle = dockStyle; }
    public Control Control { get; private set; }
    public DockStyle DockStyle { get; private set; }
  }

  public delegate void DockAllowEventHandler(object sender, DockAllowEventArgs arg);

  public class DockStateChangeEventArgs : EventArgs
  {
    public DockStateChangeEventArgs(Control[] controls) { Controls = controls; }
    public Control[] Controls { get; private set; }
  }

  public delegate void DockStateChangeEventHandler(object sender, DockStateChangeEventArgs arg);

  public class DockActivationChangedEventArgs : EventArgs
  {
    public DockActivationChangedEventArgs(Control control) { Control = control; }
    public Control Control { get; private set; }
  }

  public delegate void DockActivationChangedEventHandler(object sender, DockActivationChangedEventArgs arg);

  // The panel that fills what the docked panels leave free.
  public class DockingClientPanel : Panel
  {
    public bool SizeToFit { get; set; }
  }

  public class DockingManager : Component, ISupportInitialize
  {
    class Dock
    {
      public Control Control;
      public string Label = "";
      public int Icon = -1, Size;
      public bool Enabled, AutoHide, Docked;
      public DockStyle Side;
      public Panel Host;
      public Label Caption;
      public PictureBox Picture;
      public Splitter Splitter;
      public AutoHideTab Tab;
    }

    // The tab standing for an auto-hidden panel; a click shows or hides the panel.
    class AutoHideTab : Control
    {
      public bool Vertical;

      public AutoHideTab() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

      protected override void OnPaint(PaintEventArgs e)
      {
        e.Graphics.Clear(SystemColors.ControlLight);
        e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        if (Vertical)
        {
          e.Graphics.TranslateTransform(Width, 0);
          e.Graphics.RotateTransform(90);
        }
        Rectangle r = Vertical ? new Rectangle(0, 0, Height, Width) : ClientRectangle;
        TextRenderer.DrawText(e.Graphics, Text, Font, r, SystemColors.ControlText,
          TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
      }
    }

    readonly List<Dock> docks = new List<Dock>();
    readonly Dictionary<DockStyle, Panel> tabStrips = new Dictionary<DockStyle, Panel>();
    Control host;
    ImageList imageList;
    MemoryStream layout, designerLayout;
    bool initializing;

    public DockingManager(IContainer container) { if (container != null) container.Add(this); }

    public event DockAllowEventHandler DockAllow;
    public event DockStateChangeEventHandler DockStateChanged;
    public event DockActivationChangedEventHandler DockControlActivated;

    /// <summary>
    /// CloseEnabled, DisallowFloating and EnableContextMenu are only stored. The caption built in
    /// DockOne has just a label, an icon and a pin, panels cannot be torn off to float, and no
    /// context menu exists. Syncfusion's DockingManager offers a close button, floating windows and
    /// a caption menu that these switch.
    /// </summary>
    public bool CloseEnabled { get; set; }
    public bool DisallowFloating { get; set; }
    public bool EnableContextMenu { get; set; }

    public Control HostControl
    {
      get { return host; }
      set { host = value; if (!initializing) DockAll(); }
    }

    public ImageList ImageList
    {
      get { return imageList; }
      set { imageList = value; foreach (Dock d in docks) UpdateCaption(d); }
    }

    // The layout (auto-hide state and size of each docked control) as XML.
    public MemoryStream DockLayoutStream
    {
      get { return SaveLayout(); }
      set { layout = value; if (!initializing) ApplyLayout(value); }
    }

    public void BeginInit() { initializing = true; }

    public void EndInit()
    {
      initializing = false;
      DockAll();
    }

    Dock Find(Control c) { return docks.Find(delegate(Dock d) { return d.Control == c; }); }

    // Labels and icons may be set before docking is enabled.
    Dock Get(Control c)
    {
      Dock d = Find(c);
      if (d == null) docks.Add(d = new Dock { Control = c });
      return d;
    }

    public void SetEnableDocking(Control c, bool enable)
    {
      Dock d = Get(c);
      if (enable && !d.Enabled)
      {
        d.Enabled = true;
        if (!initializing) DockAll();
      }
      else if (!enable && d.Enabled)
      {
        if (d.Docked)
        {
          d.Host.Controls.Remove(c);
          host.Controls.Remove(d.Host);
          host.Controls.Remove(d.Splitter);
          if (d.Tab != null) d.Tab.Parent.Controls.Remove(d.Tab);
        }
        docks.Remove(d);
      }
    }

    public void SetDockLabel(Control c, string label)
    {
      Dock d = Get(c);
      d.Label = label ?? "";
      UpdateCaption(d);
    }

    public void SetDockIcon(Control c, int index)
    {
      Dock d = Get(c);
      d.Icon = index;
      UpdateCaption(d);
    }

    void UpdateCaption(Dock d)
    {
      if (!d.Docked) return;
      d.Caption.Text = d.Label;
      d.Tab.Text = d.Label;
      d.Picture.Image = imageList != null && d.Icon >= 0 && d.Icon < imageList.Images.Count ? imageList.Images[d.Icon] : null;
      d.Picture.Visible = d.Picture.Image != null;
    }

    void DockAll()
    {
      if (host == null) return;
      host.SuspendLayout();
      foreach (Dock d in docks) if (d.Enabled && !d.Docked) DockOne(d);
      foreach (Panel strip in tabStrips.Values) strip.SendToBack();
      foreach (Control c in host.Controls) if (c.Dock == DockStyle.Fill) { c.BringToFront(); break; }
      host.ResumeLayout();
      designerLayout = SaveLayout();
      if (layout != null) ApplyLayout(layout);
    }

    void DockOne(Dock d)
    {
      Control c = d.Control;
      d.Side = c.Dock == DockStyle.Right || c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom ? c.Dock : DockStyle.Left;
      DockAllowEventArgs allow = new DockAllowEventArgs(c, d.Side);
      // DockAllow is raised only here, once for each control as it is first docked from EndInit,
      // HostControl or SetEnableDocking. With no dragging in this stub, it is never raised for a
      // user moving a panel, as it is in Syncfusion. A cancelled control stays undocked and is
      // tried again on the next DockAll.
      if (DockAllow != null) DockAllow(this, allow);
      if (allow.Cancel) return;
      bool horizontal = d.Side == DockStyle.Left || d.Side == DockStyle.Right;
      d.Size = Math.Max(40, horizontal ? c.Width : c.Height);
      d.Host = new Panel();
      d.Host.Dock = d.Side;
      if (horizontal) d.Host.Width = d.Size; else d.Host.Height = d.Size + 20;
      Panel caption = new Panel();
      caption.Dock = DockStyle.Top;
      caption.Height = 20;
      caption.BackColor = SystemColors.InactiveCaption;
      d.Caption = new Label();
      d.Caption.Dock = DockStyle.Fill;
      d.Caption.TextAlign = ContentAlignment.MiddleLeft;
      d.Caption.ForeColor = SystemColors.InactiveCaptionText;
      d.Picture = new PictureBox();
      d.Picture.Dock = DockStyle.Left;
      d.Picture.Width = 20;
      d.Picture.SizeMode = PictureBoxSizeMode.CenterImage;
      Label pin = new Label();
      pin.Dock = DockStyle.Right;
      pin.Width = 20;
      pin.Text = "_";
      pin.TextAlign = ContentAlignment.MiddleCenter;
      pin.ForeColor = SystemColors.InactiveCaptionText;
      pin.Cursor = Cursors.Hand;
      pin.Click += delegate { SetAutoHideMode(c, !d.AutoHide); };
      caption.Controls.Add(d.Caption);
      caption.Controls.Add(d.Picture);
      caption.Controls.Add(pin);
      d.Caption.Click += delegate { if (c.CanFocus) c.Focus(); };
      c.Dock = DockStyle.Fill;
      d.Host.Controls.Add(c);
      d.Host.Controls.Add(caption);
      d.Host.Enter += delegate { if (DockControlActivated != null) DockControlActivated(this, new DockActivationChangedEventArgs(c)); };
      d.Host.Leave += delegate { if (d.AutoHide) d.Host.Visible = false; };
      d.Host.SizeChanged += delegate { if (d.Host.Visible && !d.AutoHide) d.Size = horizontal ? d.Host.Width : d.Host.Height - 20; };
      d.Splitter = new Splitter();
      d.Splitter.Dock = d.Side;
      d.Tab = new AutoHideTab();
      d.Tab.Vertical = horizontal;
      d.Tab.Dock = horizontal ? DockStyle.Top : DockStyle.Left;
      d.Tab.Size = new Size(22, 100);
      d.Tab.Visible = false;
      // The hidden panel toggles on a click of its tab and hides again when focus leaves it. In
      // Syncfusion, an auto-hide tab slides its panel out when the mouse hovers over it.
      d.Tab.Click += delegate
      {
        d.Host.Visible = !d.Host.Visible;
        if (d.Host.Visible && c.CanFocus) c.Focus();
      };
      TabStrip(d.Side).Controls.Add(d.Tab);
      host.Controls.Add(d.Splitter);
      host.Controls.Add(d.Host);
      d.Docked = true;
      UpdateCaption(d);
    }

    Panel TabStrip(DockStyle side)
    {
      Panel strip;
      if (tabStrips.TryGetValue(side, out strip)) return strip;
      strip = new Panel();
      strip.Dock = side;
      strip.Size = new Size(22, 22);
      strip.Visible = false;
      tabStrips[side] = strip;
      host.Controls.Add(strip);
      return strip;
    }

    public bool GetAutoHideMode(Control c)
    {
      Dock d = Find(c);
      return d != null && d.AutoHide;
    }

    public void SetAutoHideMode(Control c, bool autoHide)
    {
      Dock d = Find(c);
      if (d == null || !d.Docked || d.AutoHide == autoHide) return;
      d.AutoHide = autoHide;
      d.Host.Visible = !autoHide;
      d.Splitter.Visible = !autoHide;
      d.Tab.Visible = autoHide;
      d.Tab.Parent.Visible = docks.Exists(delegate(Dock x) { return x.Docked && x.AutoHide && x.Side == d.Side; });
      if (DockStateChanged != null) DockStateChanged(this, new DockStateChangeEventArgs(new Control[] { c }));
    }

    public void LoadDesignerDockState()
    {
      if (designerLayout != null) ApplyLayout(designerLayout);
    }

    MemoryStream SaveLayout()
    {
      MemoryStream s = new MemoryStream();
      XmlWriter w = XmlWriter.Create(s, new XmlWriterSettings { CloseOutput = false });
      w.WriteStartElement("DockLayout");
      foreach (Dock d in docks)
      {
        if (!d.Docked) continue;
        // Each entry holds only the control's Name, its auto-hide flag and its size. Unlike
        // Syncfusion's saved dock state, it does not hold the side, floating or tabbed state, so
        // applying a layout never moves a panel to another edge. Controls that share a Name match
        // the first entry found by ApplyLayout.
        w.WriteStartElement("Dock");
        w.WriteAttributeString("Name", d.Control.Name);
        w.WriteAttributeString("AutoHide", d.AutoHide.ToString());
        w.WriteAttributeString("Size", d.Size.ToString());
        w.WriteEndElement();
      }
      w.WriteEndElement();
      w.Flush();
      s.Position = 0;
      return s;
    }

    void ApplyLayout(MemoryStream s)
    {
      if (s == null || s.Length == 0) return;
      s.Position = 0;
      XmlDocument doc = new XmlDocument();
      doc.Load(s);
      s.Position = 0;
      foreach (XmlElement e in doc.DocumentElement.SelectNodes("Dock"))
      {
        Dock d = docks.Find(delegate(Dock x) { return x.Control.Name == e.GetAttribute("Name"); });
        if (d == null || !d.Docked) continue;
        d.Size = int.Parse(e.GetAttribute("Size"));
        if (d.Side == DockStyle.Left || d.Side == DockStyle.Right) d.Host.Width = d.Size; else d.Host.Height = d.Size + 20;
        SetAutoHideMode(d.Control, bool.Parse(e.GetAttribute("AutoHide")));
      }
    }
  }
}
