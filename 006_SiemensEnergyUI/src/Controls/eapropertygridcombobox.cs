/*
 * Shows a property value as a painted label that turns into a drop-down list while it has focus,
 * and writes the chosen item back to the property row. When the control gets focus, the hidden
 * combo is shown and focused. When the combo loses focus, the selection is committed and the combo
 * is hidden again. The row's semicolon-separated value list fills the items, and m_Text from the
 * label base decides which item is selected. Selection changes made in code do not commit, so only
 * choices made by the user mark the row modified.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
  // <summary>
  // This class can be used to display a ComboBox in the PropertyGrid.
  // </summary>
  public class EAPropertyGridComboBox : EAPropertyGridLabel {

    private const int SM_CXVSCROLL = 2;

    private EAComboBox m_ComboBox;

    [DllImport("User32.dll")]
    private static extern int GetSystemMetrics(int index);

    public EAPropertyGridComboBox() {
      Initialize();
    }

    public EAPropertyGridComboBox(string text)
        : base(text) {
      Initialize();
    }

    [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    private static extern int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

    private void Initialize() {
      this.TabStop = true;

      // The combo stays hidden until focus arrives, so the label base paints the value the rest of
      // the time. The drop-down-list style allows only listed items.
      m_ComboBox = new EAComboBox();
      m_ComboBox.Dock = DockStyle.Fill;
      m_ComboBox.Visible = false;
      m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

      this.Controls.Add(m_ComboBox);

      FocusControl(m_ComboBox);

      m_ComboBox.SelectedIndexChanged += new EventHandler(OnComboBoxSelectedIndexChanged);
      this.GotFocus += new EventHandler(OnGotFocus);
      m_ComboBox.LostFocus += new EventHandler(OnLostFocus);
      m_ComboBox.KeyDown += new KeyEventHandler(On_ComboBox_KeyDown);

      this.DockPadding.All = 0;
    }

    /// <summary>
    /// Does nothing for a read-only row, because ReadOnly disables the combo.
    /// </summary>
    private void OnGotFocus(object sender, EventArgs e) {
      if (m_ComboBox.Enabled) {
        m_ComboBox.Visible = true;
        m_ComboBox.Focus();
        if(PropertyGridRow != null)
          PropertyGridRow.OnSelectionChanged();
      }
    }

    /// <summary>
    /// e.Handled is never set, so the combo's own key handling still runs. Return needs
    /// PropertyGridRow to be set.
    /// </summary>
    private void On_ComboBox_KeyDown(object sender, KeyEventArgs e) {
      switch (e.KeyCode) {
        case Keys.Space:
        case Keys.Up:
        case Keys.Down:
          if (!IsPulldownOpen()) {
            Win32.SendMessage(m_ComboBox.Handle, 0x14f, new IntPtr(1), IntPtr.Zero);
          }
          break;
        case Keys.Return: {
            PropertyGridRow.OnNextRow();
            break;
          }
      }
    }

    /// <summary>
    /// The value is committed before the combo is hidden, so the label then paints the chosen
    /// value.
    /// </summary>
    private void OnLostFocus(object sender, EventArgs e) {
      OnControlForcesValidation();
      m_ComboBox.Visible = false;
    }

    public override string Text {
      get { return m_Text; }
      set {
        if (m_Text != value) {
          m_Text = value;
          ChangeSelectedIndex(m_ComboBox, value);
          this.Refresh();
        }
      }
    }

    public override EAPropertyGridRow PropertyGridRow {
      get { return base.PropertyGridRow; }
      set {
        base.PropertyGridRow = value;
        if (base.PropertyGridRow != null && base.PropertyGridRow.m_RowAvailValues != null) {
          UpdateAvailableValues();
        }
      }
    }

    /// <summary>
    /// With row values "Low;Medium;High" the combo gets three items and the current m_Text is
    /// selected again. An empty value string still gives one empty item.
    /// </summary>
    override internal void UpdateAvailableValues() {
      base.UpdateAvailableValues();
      m_ComboBox.Items.Clear();

      if (PropertyGridRow.m_RowAvailValues != null) {
        m_ComboBox.Items.AddRange(PropertyGridRow.m_RowAvailValues.Split(';'));
      }
      ChangeSelectedIndex(m_ComboBox, m_Text);
      m_ComboBox.Invalidate(true);
    }

    /// <summary>
    /// The handler is detached while the index is set, so a change made in code does not commit or
    /// mark the row modified. IndexOf returns -1 for text that is not in the list, which clears the
    /// selection.
    /// </summary>
    protected void ChangeSelectedIndex(ComboBox combobox, String text) {
      if (combobox == null || text == null) return;
      combobox.SelectedIndexChanged -= new EventHandler(OnComboBoxSelectedIndexChanged);
      combobox.SelectedIndex = combobox.Items.IndexOf(text);
      combobox.SelectedIndexChanged += new EventHandler(OnComboBoxSelectedIndexChanged);
    }

    public override void Activate() {
      if (m_ComboBox.Enabled) {
        m_ComboBox.Visible = true;
        m_ComboBox.Focus();
      }
    }

    public override bool ReadOnly {
      get { return !m_ComboBox.Enabled; }
      set {
        // ReadOnly is the negation of Enabled, so this test passes only when the state really
        // changes. Setting false on an enabled combo does nothing.
        if (value == m_ComboBox.Enabled) {
          m_ComboBox.TabStop = !value;
          m_ComboBox.Enabled = !value;
          base.ReadOnly = value;
          this.TabStop = !value;
        }
      }
    }

    private void OnComboBoxSelectedIndexChanged(object sender, EventArgs e) {
      // While the list is open, moving through items commits nothing. The value is committed once
      // a change happens with the list closed, or when the combo loses focus.
      if (!IsPulldownOpen()) {
        OnControlForcesValidation();
      }
    }

    private bool IsPulldownOpen() {
      // The list counts as open only when the combo replies with 1.
      return (Win32.SendMessage(m_ComboBox.Handle, 0x157, new IntPtr(0), new IntPtr(0)) == new IntPtr(1));
    }

    protected override void OnControlForcesValidation() {
      // Commits only when a selected item differs from m_Text. Repeated focus loss therefore does
      // not mark the row modified again or raise the base validation again.
      if (m_ComboBox.SelectedItem != null && m_Text != m_ComboBox.SelectedItem.ToString()) {
        m_Text = m_ComboBox.SelectedItem.ToString();
        PropertyGridRow.m_IsModified = true;
        base.OnControlForcesValidation();
      }
    }
  }
}
