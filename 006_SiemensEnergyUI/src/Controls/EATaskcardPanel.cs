/*
 * Gives a plain panel the name TaskcardPanel for display and accessibility, turns off validation
 * and records its starting height.
 */
using System.Windows.Forms;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
  /// <summary>
  /// Summary description for EATaskcardPanel.
  /// </summary>
  public class EATaskcardPanel : Panel
  {
    private int m_Height;

    public EATaskcardPanel()
    {
      Name = "TaskcardPanel";
      AccessibleName = "TaskcardPanel";
      CausesValidation = false;

      m_Height = Height;
    }
  }
}
