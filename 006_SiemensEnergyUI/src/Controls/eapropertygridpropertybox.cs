/*
 * A taskcard whose UpdateCategories asks each EAPropertyGridCategory in its content panel to
 * refresh its rows, skipping any other controls.
 */
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls {
  public class EAPropertyGridPropertyBox : EATaskcard {
    public EAPropertyGridPropertyBox(string text)
      : base(text) {
    }

    internal void UpdateCategories() {
      for (int i = 0; i < m_CardPanel.Controls.Count; i++) {
        EAPropertyGridCategory category = m_CardPanel.Controls[i] as EAPropertyGridCategory;
        if (category != null) {
          category.UpdateRows();
        }
      }
    }
  }
}
