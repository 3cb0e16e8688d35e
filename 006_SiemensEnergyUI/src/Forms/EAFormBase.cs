using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Forms
{
  /// <summary>
  /// Enhanced form base.
  /// </summary>
  /// <remarks>
  /// Inherits from Form, provides secialized functionality.
  /// </remarks>
  public class EAFormBase : Form
  {
    #region Public Types

    public event EventHandler ActiveModeChanged;
    public event EventHandler OnlineModeChanged;

    #endregion

    #region Members

    // User messages sent on on line mode changes.
    private const int WMU_Online = 3527;
    /// <summary>
    /// Custom message numbers sent to the form's own window on online and offline changes.
    /// </summary>
    private const int WMU_Offline = 3528;

    /// <summary>
    /// Component container for Form derivatives.
    /// </summary>
    protected internal IContainer m_Components;

    // Data.
    protected bool m_IsOnlineMode;
    protected bool m_IsActiveMode;

    #endregion


    #region Public properties

    /// <summary>
    /// Is form active.
    /// </summary>
    /// <remarks>
    /// Defines if this form os currently active.
    /// </remarks>
    public virtual bool IsActive
    {
      // Access stuff.
      get { return m_IsActiveMode; }
      set
      {
        // Check for new vlaue.
        if (m_IsActiveMode != value)
        {
          // Store value.
          m_IsActiveMode = value;
          // Fire event.
          OnActiveModeChanged(null);
        }
      }
    }

    /// <summary>
    /// Active-ness changed notification.
    /// </summary>
    /// <param name="sender">Object which calls the handler, default null.</param>
    protected virtual void OnActiveModeChanged(object sender)
    {
      if (ActiveModeChanged != null)
      {
        // Always raised with a null sender.
        ActiveModeChanged(null, System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// Is form in on line mode.
    /// </summary>
    public virtual bool IsOnlineMode
    {
      get { return m_IsOnlineMode; }
      set
      {
        // check for new value.
        if (m_IsOnlineMode != value)
        {
          // Store data.
          m_IsOnlineMode = value;

          // Send to windows.
          Common.Win32.SendMessage(
            Handle,
            (m_IsOnlineMode ? WMU_Online : WMU_Offline),
            IntPtr.Zero,
            IntPtr.Zero);

          // Fire event.
          OnOnlineModeChanged(null);
        }
      }
    }

    /// <summary>
    /// On-Line-ness changed notification.
    /// </summary>
    /// <param name="sender">Object which calls the handler, default null.</param>
    protected virtual void OnOnlineModeChanged(object sender)
    {
      if (OnlineModeChanged != null)
      {
        // Always raised with a null sender.
        OnlineModeChanged(null, System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// Back ground colour, active mode.
    /// </summary>
    public virtual Color ColorActiveMode
    {
      get { return Wrapper.GetColor(m_IsActiveMode ? "COL_DIALOG_HEADER" : "COL_DIALOG_HEADER_INACTIVE"); }
    }

    /// <summary>
    /// Back ground colour, on line mode.
    /// </summary>
    public virtual Color ColorOnlineMode
    {
      get { return Wrapper.GetColor(m_IsOnlineMode ? "COL_ONLINE" : "COL_OFFLINE"); }
    }
    #endregion

    #region .Cstor / .Dstor

    /// <summary>
    /// Constructor used by default.
    /// </summary>
    public EAFormBase()
    {
      // Invisible app icon.
      Icon = MakeTransparentIcon();

      // call own basic cstor implementation tasks.
      this.CreateForm();
      // Set background color for form.
      this.BackColor = Wrapper.GetColor("COL_DIALOG");
    }

    /// <summary>
    /// Basic cstor implementation.
    /// </summary>
    private void CreateForm()
    {
      //
      // Initialize members.
      //
      m_Components = new Container();
    }

    /// <summary>
    /// Dstor part.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(Boolean disposing)
    {
      // Default stuff.
      if (disposing)
      {
        // Environment.
        if (m_Components != null)
        {
          m_Components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Press windows messages.
    /// </summary>
    /// <param name="m">Message passed by the operating system.</param>
    protected override void WndProc(ref Message m)
    {
      // Exceptional preprocessing.
      switch (m.Msg)
      {
        // WParam is nonzero when the non-client area is drawn active, so this follows window
        // activation.
        case 0x86:  // WM_NCACTIVATE

          // Process message from dialog itself.
          IsActive = Convert.ToBoolean(m.WParam.ToInt32());
          //
          // call base method after exceptional handling.
          //
          base.WndProc(ref m);
          // Exit method.
          return;
      }
      // Call base-class version.
      base.WndProc(ref m);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams Params = base.CreateParams;
        // Double buffering for the whole window, which cuts flicker when many child controls
        // repaint.
        Params.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
        return Params;
      }
    }

    /// <summary>
    /// Make a transparent dialog icon.
    /// </summary>
    /// <returns></returns>
    private Icon MakeTransparentIcon()
    {
      // A fully transparent 16x16 icon hides the caption icon while keeping the icon slot.
      Icon retVal = null;

      // Set icon dimension.
      const int cSize = 16;
      // Create bitmap.
      Bitmap bmp = new Bitmap(cSize, cSize);
      // Get graphics environment.
      Graphics gr = Graphics.FromImage(bmp);
      // Sgormther stuff.
      gr.SmoothingMode = SmoothingMode.AntiAlias;
      // Fill with transparent brush.
      gr.FillRectangle(Brushes.Transparent, new Rectangle(0, 0, bmp.Width, bmp.Height));
      // Get icon instance.
      IntPtr hIcon = bmp.GetHicon();
      using (Icon tmpIcon = Icon.FromHandle(hIcon))
      {
        // Owned copy, so the native handle can be released at once.
        retVal = (Icon)tmpIcon.Clone();
      }
      Win32.DestroyIcon(hIcon);
      // Release graphics and bitmap ressources. 
      gr.Dispose();
      bmp.Dispose();

      return retVal;
    }
  }
}
