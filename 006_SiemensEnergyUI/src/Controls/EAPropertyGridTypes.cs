namespace Siemens.Energy.UI.Controls
{
  using System;
  using System.Data;
  using System.Windows.Forms;

  /// <summary>
  /// Where the description and error cards sit: with the properties, or in a second holder left
  /// or right of them. Numbered from 1, so a new grid's first layout always differs from its
  /// unset value (0) and is applied.
  /// </summary>
  public enum EAPropertyGridLayout
  {
    HelpErrorNormal = 1,
    HelpErrorLeft = 2,
    HelpErrorRight = 3,
  }

  /// <summary>
  /// Rights on a grid row: Write or All make it editable, Button keeps only its browse button.
  /// </summary>
  [Flags]
  public enum AccessRights
  {
    None = 0,
    Read = 1,
    Write = 2,
    Button = 4,
    All = Read | Write | Button,
  }

  /// <summary>
  /// Editor dialog a row's browse button opens; the grid fills it from the row before showing it.
  /// </summary>
  public interface IEAPropertyGridDialog : IDisposable
  {
    DataTable CopiedAttributeTable { set; }
    AccessRights AccessRights { set; }
    object AdditionalData { get; set; }
    string AttributeValue { set; }
    object AvailableValues { set; }
    DialogResult ShowDialog(IWin32Window window);
  }

  public delegate void EventHandlerProvideDialog(EAPropertyGrid sender, EAProvideDialogEventArgs e);
  public delegate void EventHandlerPropertyChanged(EAPropertyGrid sender, DataTable datasource);
  public delegate void EventHandlerRowNeedsData(EAPropertyGrid sender, DataRow row);
  public delegate void EventHandlerSelectionChanged(EAPropertyGridRow row);
  public delegate void EventHandlerSplitterPosChanged(EAPropertyGridCategory pgc, int pos);
  public delegate void EventHandlerCategoryChanged(EAPropertyGridCategory pgc);
  public delegate void EventHandlerNextRow(EAPropertyGridRow row);
}
