namespace Siemens.Energy.UI.Forms
{
  /// <summary>
  /// Side of the frame a side bar sits on.
  /// </summary>
  public enum Side
  {
    Left,
    Right,
  }
}
