using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Msg
{
  /// <summary>
  /// Combines constants which are simply applicable to Siemens.FWT.FWTMessageBox
  /// </summary>
  public enum DefaultButton
  {
    /// <summary>
    /// OK       
    /// </summary>
    OK = 0,
    /// <summary>
    /// Cancel   
    /// </summary>
    Cancel,
    /// <summary>
    /// Abort    
    /// </summary>
    Abort,
    /// <summary>
    /// Retry    
    /// </summary>
    Retry,
    /// <summary>
    /// Ignore   
    /// </summary>
    Ignore,
    /// <summary>
    /// Yes      
    /// </summary>
    Yes,
    /// <summary>
    /// No       
    /// </summary>
    No,
    // The first, the second or no default button of the shown set, as in MessageBoxDefaultButton.
    Button1,
    Button2,
    None
  }
}
