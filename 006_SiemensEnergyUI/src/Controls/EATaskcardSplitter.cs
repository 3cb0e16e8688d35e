/*
 * Provides a four-pixel, top-docked splitter tied to one owning taskcard, with one colour shared
 * by every instance. Setting SplitterColor raises the static ColorChanged event, and each
 * constructed splitter handles it by copying the colour into its BackColor. Dispose unsubscribes,
 * so the static event stops referencing the instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
  /// <summary>
  /// Summary description for EATaskcardSplitter.
  /// </summary>
  public class EATaskcardSplitter : Splitter
  {
    // Statics
    private static event EventHandler ColorChanged;
    private static Color m_Color;

    // Members
    private EATaskcard m_OwnerTaskcard;

    #region Static properties
    public static Color SplitterColor
    {
      get { return m_Color; }
      set
      {
        if (m_Color != value)
        {
          // Stored before the event fires, so handlers that read SplitterColor see the new value.
          m_Color = value;
          if (ColorChanged != null) ColorChanged(null, new EventArgs());
        }
      }
    }
    #endregion

    #region .Cstor, .Dstor

    static EATaskcardSplitter()
    {
      // Init static color members.
      SplitterColor = Wrapper.GetColor("COL_WHITE");
    }

    public EATaskcardSplitter(EATaskcard owner)
    {
      m_OwnerTaskcard = owner;
      Height = 4;
      Dock = DockStyle.Top;
      // Install handler.
      BackColor = SplitterColor;
      ColorChanged += new EventHandler(OnSplitterColorChanged);
      // The resized neighbour cannot be dragged below 75 pixels, the same value as the holder's
      // MinimumHeight.
      MinSize = 75;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        ColorChanged -= new EventHandler(OnSplitterColorChanged);
      base.Dispose(disposing);
    }
    #endregion

    #region Event handling

    private void OnSplitterColorChanged(object sender, EventArgs e)
    {
      BackColor = SplitterColor;
    }
    #endregion

    /// <summary>
    /// Get related taskcard
    /// </summary>
    public EATaskcard OwnerTaskcard
    {
      get { return m_OwnerTaskcard; }
    }
  }
}
