/*
 * Lists the kinds of window control the UI code can tell apart, with None first.
 */
namespace Siemens.Energy.Common
{
  public enum ControlType
  {
    None,
    Button,
    CheckBox,
    RadioButton,
    GroupBox,
    ComboBox,
    CommonDialog,
    ScrollBar,
    WndToolBar,
    Message,
    Label,
    TabControl,
    Panel,
    TreeView,
  }
}
