/*
 * Gathers user32 message numbers, constants, structures and imports for the controls. Each value
 * and each layout must match the Win32 definitions exactly, because they are passed straight to
 * native code.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Common
{
  /// <summary>
  /// The user32 calls, messages and structures the controls use.
  /// </summary>
  public class Win32
  {
    /// <summary>
    /// Sent with wParam 0, this message makes the window stop redrawing; sent with 1, it makes the
    /// window redraw again.
    /// </summary>
    public const int WM_SETREDRAW = 0x000B;

    public enum Message
    {
      WM_DESTROY = 0x0002,
      WM_PAINT = 0x000F,
      BM_GETCHECK = 0x00F0,
      BM_GETIMAGE = 0x00F6,
      WM_QUERYNEWPALETTE = 0x030F,
    }

    public enum ButtoState
    {
      BST_UNCHECKED = 0,
      BST_CHECKED = 1,
      BST_INDETERMINATE = 2,
    }

    public enum ButtonImageType
    {
      IMAGE_ICON = 1,
    }

    // Answers to WM_QUERYNEWPALETTE: the default palette, or realise the control's own.
    public enum ImagePalette
    {
      IP_DEFAULT = 0,
      IP_REALIZEPALETTE = 1,
    }

    /// <summary>
    /// POINT is a class rather than a struct, so GetCaretPos gets a reference and fills the
    /// caller's own object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class POINT
    {
      public int x;
      public int y;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LOGFONT
    {
      public int lfHeight;
      public int lfWidth;
      public int lfEscapement;
      public int lfOrientation;
      public int lfWeight;
      public byte lfItalic;
      public byte lfUnderline;
      public byte lfStrikeOut;
      public byte lfCharSet;
      public byte lfOutPrecision;
      public byte lfClipPrecision;
      public byte lfQuality;
      public byte lfPitchAndFamily;
      /// <summary>
      /// The face name is marshalled into a fixed buffer of 32 characters, terminator included, so
      /// a longer name is cut short.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string lfFaceName;

      public LOGFONT(string faceName)
      {
        // Every numeric field is zeroed, which Windows reads as its defaults for height, weight
        // and the rest; only the face name is set.
        lfHeight = lfWidth = lfEscapement = lfOrientation = lfWeight = 0;
        lfItalic = lfUnderline = lfStrikeOut = lfCharSet = 0;
        lfOutPrecision = lfClipPrecision = lfQuality = lfPitchAndFamily = 0;
        lfFaceName = faceName;
      }
    }

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Releases an icon handle that is no longer needed.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool DestroyIcon(IntPtr hIcon);

    [DllImport("user32.dll")]
    public static extern bool GetCaretPos([Out] POINT point);
  }
}
