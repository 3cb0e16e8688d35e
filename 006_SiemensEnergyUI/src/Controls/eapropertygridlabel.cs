/*
 * Paints a single line of property text, centered vertically and cut off with an ellipsis when it
 * is wider than the control. The text is kept in m_Text, which subclasses read and write directly.
 * The drawing format is built once in the static constructor and shared by every instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
  // <summary>
  // This class can be used to display a property label.
  // </summary>
  public class EAPropertyGridLabel : EAPropertyGridElement {
    // Initialize the string format used to draw the text.
    private static StringFormat s_SF;
    /// <summary>
    /// Protected so that editing subclasses can set the painted value without going through Text.
    /// </summary>
    protected string m_Text = string.Empty;

    public EAPropertyGridLabel() {
      Initialize();
    }

    // Initialize a new instance of the EAPropertyGridLabel with text.
    // <paramname="text">The properties name.</param>
    public EAPropertyGridLabel(string text) {
      Initialize();
      m_Text = text;
    }

    // The initialization procedure.
    private void Initialize() {
      this.Height = 21;
      this.TabStop = false;
      this.ForeColor = Wrapper.GetColor(Wrapper.GetColorId("COL_FONT"));
    }

    protected override void OnSizeChanged(EventArgs e) {
      base.OnSizeChanged(e);
      // Repaints on every resize, because where the ellipsis falls depends on the current width.
      this.Invalidate(false);
    }

    public override string Text {
      get { return m_Text; }
      set {
        if (m_Text != value) {
          m_Text = value;
        }
      }
    }

    public override bool ReadOnly {
      get { return base.ReadOnly; }
      set {
        base.ReadOnly = value;
      }
    }

    static EAPropertyGridLabel() {
      s_SF = new StringFormat(StringFormat.GenericTypographic);
      s_SF.Alignment = StringAlignment.Near;
      s_SF.LineAlignment = StringAlignment.Center;
      // NoWrap keeps the text on one line, so a long value is shortened with an ellipsis rather
      // than broken onto a second line.
      s_SF.FormatFlags = s_SF.FormatFlags | StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
      s_SF.Trimming = StringTrimming.EllipsisCharacter;
    }

    protected override void OnPaint(PaintEventArgs e) {
      Bitmap offScreenBmp = new Bitmap(this.Width, this.Height);
      Graphics offScreenDC = System.Drawing.Graphics.FromImage(offScreenBmp);

      // The text starts 3 pixels in from the left edge and is centered over the height less one
      // pixel.
      Rectangle r = new Rectangle(3, 0, Width - 3, this.Height - 1);
      e.Graphics.DrawString(m_Text, this.Font, new SolidBrush(this.ForeColor), r, s_SF);

      offScreenDC.Dispose();
      e.Graphics.DrawImage(offScreenBmp, e.ClipRectangle, e.ClipRectangle, System.Drawing.GraphicsUnit.Pixel);
      offScreenBmp.Dispose();
    }
  }
}
