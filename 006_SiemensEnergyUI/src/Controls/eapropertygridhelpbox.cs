/*
 * Shows a read-only title and a word-wrapped description for a property as a panel entry, with a
 * 3-pixel spacer between them. Both boxes use the entry's background and the title color. The
 * entry hides itself whenever the title or the text is empty. Arrow keys move the caret across
 * both boxes as if they were one text: Right at the end of the title enters the description, and
 * Left at its very start returns to the title. Whenever the description resizes, its scroll bar is
 * switched on or off by measuring the text at the current width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
  public class EAPropertyGridHelpBox : EATaskcardEntry {
    private TextBox m_TitleBox;
    private TextBox m_TextBox;
    private Label m_Spacer;
    private static StringFormatFlags s_Flags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
    private static StringFormat s_Format = new StringFormat(s_Flags);

    public EAPropertyGridHelpBox(string title, string text) {
      this.CausesValidation = false;
      this.BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_EX_LIST_ITEM_BACKGROUND"));
      this.Dock = DockStyle.Fill;
      this.DockPadding.All = 5;
      this.AutoScroll = true;
      this.TabStop = false;

      m_TitleBox = new TextBox();
      m_TitleBox.BorderStyle = BorderStyle.None;
      m_TitleBox.Dock = DockStyle.Top;
      m_TitleBox.Font = new Font(m_TitleBox.Font.FontFamily, m_TitleBox.Font.Size, FontStyle.Bold);
      m_TitleBox.Text = title;
      m_TitleBox.BackColor = this.BackColor;
      m_TitleBox.ForeColor = Wrapper.GetColor("COL_PALETTE_FONT_TITLE");
      m_TitleBox.ReadOnly = true;
      m_TitleBox.KeyDown += new KeyEventHandler(OnTitleBoxKeyDown);
      m_TitleBox.TabIndex = 0;
      m_TitleBox.TabStop = false;
      m_TitleBox.ContextMenu = new ContextMenu();

      m_TextBox = new TextBox();
      m_TextBox.BorderStyle = BorderStyle.None;
      m_TextBox.Multiline = true;
      m_TextBox.WordWrap = true;
      m_TextBox.Dock = DockStyle.Fill;
      m_TextBox.Text = text;
      m_TextBox.BackColor = this.BackColor;
      m_TextBox.ForeColor = m_TitleBox.ForeColor;
      m_TextBox.ReadOnly = true;
      m_TextBox.TabIndex = 1;
      m_TextBox.TabStop = true;
      m_TextBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
      m_TextBox.GotFocus += new EventHandler(On_TextBox_GotFocus);
      m_TextBox.SizeChanged += new EventHandler(On_TextBox_SizeChanged);

      m_Spacer = new Label();
      m_Spacer.Text = string.Empty;
      m_Spacer.Dock = DockStyle.Top;
      m_Spacer.Height = 3;

      // Top-docked controls added later are laid out first, so the title sits above the spacer and
      // the description fills the space that remains.
      this.Controls.Add(m_TextBox);
      this.Controls.Add(m_Spacer);
      this.Controls.Add(m_TitleBox);

      // The constructor does not normalize line breaks; only SetHelpText does.
      this.Visible = !(string.IsNullOrEmpty(title) || string.IsNullOrEmpty(text));

      // Only decides whether the description needs a vertical scroll bar.
      RecalcHeight();
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      if (disposing) {
        m_TitleBox.Dispose();
        m_TextBox.Dispose();
        m_Spacer.Dispose();
      }
    }

    internal void SetHelpText(string title, string text) {
      m_TitleBox.Text = title;
      // Real line breaks and a typed backslash-n both end up as CRLF, which the multiline TextBox
      // needs. For example, "Line1\nLine2" with a literal backslash becomes Line1, a line break,
      // then Line2.
      m_TextBox.Text = text.Replace("\r\n", "\n").Replace(@"\n", "\n").Replace(@"\r\n", "\n").Replace("\n\r", "\r\n").Replace("\n", "\r\n");
      this.Visible = !(string.IsNullOrEmpty(title) || string.IsNullOrEmpty(text));
    }

    /// <summary>
    /// Scrolling and caret moves happen only when the entry sits directly in an EATaskcardPanel.
    /// </summary>
    private void OnTextBoxKeyDown(object sender, KeyEventArgs e) {
      TextBox box = sender as TextBox;
      if (box == null) return;
      if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) {
        EATaskcardPanel panel = this.Parent as EATaskcardPanel;
        if (panel != null) {
          Siemens.Energy.Common.Win32.POINT point = new Common.Win32.POINT();
          Siemens.Energy.Common.Win32.GetCaretPos(point);
          Point p = panel.AutoScrollPosition;
          // When the panel's scroll offset differs from the caret's y position, the key only
          // scrolls the panel to the caret row and returns early.
          if (p.Y != point.y) {
            panel.AutoScrollPosition = new Point(panel.AutoScrollPosition.X, point.y);
            return;
          }

          // A caret at (0,0) is the start of the text, so Left moves focus to the end of the title
          // instead.
          if (e.KeyCode == Keys.Left && point.x == 0 && point.y == 0) {
            m_TitleBox.Focus();
            m_TitleBox.Select(m_TitleBox.Text.Length, 0);
            m_TitleBox.ScrollToCaret();
          }
        }
      }
    }

    private void OnTitleBoxKeyDown(object sender, KeyEventArgs e) {
      TextBox box = sender as TextBox;
      if (box == null) return;
      // Moving right past the last title character enters the description at its start and scrolls
      // the panel back to its top.
      if (e.KeyCode == Keys.Right && box.SelectionStart == box.Text.Length) {
        m_TextBox.Focus();
        m_TextBox.Select(0, 0);
        m_TextBox.ScrollToCaret();
        EATaskcardPanel panel = this.Parent as EATaskcardPanel;
        if (panel != null) {
          panel.AutoScrollPosition = new Point(0, 0);
        }
      }
    }

    private void On_TextBox_GotFocus(object sender, EventArgs e) {
      TextBox box = sender as TextBox;
      if (box != null) {
        // Selects the whole description when it gets focus, for example by Tab, since only the
        // description has TabStop on.
        box.SelectAll();
      }
    }

    private void On_TextBox_SizeChanged(object sender, EventArgs e) {
      RecalcHeight();
    }

    /// <summary>
    /// Measures on a screen Graphics with the box width as the wrap limit. With a measured height
    /// of 40 and a box height of 42, 43 exceeds 42, so the vertical scroll bar is shown.
    /// </summary>
    private void RecalcHeight() {
      Graphics g = Graphics.FromHwnd(IntPtr.Zero);
      if (g != null) {
        SizeF size = g.MeasureString(m_TextBox.Text, m_TextBox.Font, m_TextBox.Width, s_Format);
        m_TextBox.ScrollBars = size.Height + 3 > m_TextBox.Height ? ScrollBars.Vertical : ScrollBars.None;
      }
    }
  }
}
