/*
 * Matches the native TVITEM layout field by field for marshalling, so field order and types must
 * not change; mask tells which fields the message reads or fills.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Common
{
  /// <summary>
  /// Tree-view item of TVM_GETITEMW / TVM_SETITEMW (Unicode layout).
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct TVITEM
  {
    public int mask;
    public IntPtr hItem;
    public int state;
    public int stateMask;
    public IntPtr pszText;
    public int cchTextMax;
    public int iImage;
    public int iSelectedImage;
    public int cChildren;
    public IntPtr lParam;
  }
}
