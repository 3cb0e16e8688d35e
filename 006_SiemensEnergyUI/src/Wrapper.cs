/*
 * Exposes a native UI styling library to Windows Forms code and keeps process-wide caches on top
 * of it. Colors, fonts, pens and brushes are looked up by numeric ids that the library hands out
 * for names. Each one is turned once into a GDI+ object and kept in a static dictionary, so
 * repeated calls return the same instance. The static constructor first loads the library's
 * embedded fonts for GetFont and prepares the half-transparency attributes used for disabled
 * images.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Siemens.Energy.Common;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;

namespace Siemens.Energy.UI
{
    public class Wrapper
    {
        const string c_LibraryName = "UI_Style.dll";

        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeForm(IntPtr hWnd, WndProc windowproc, bool minmaxbutton, bool sysmenu);

        [DllImport(c_LibraryName)]
        internal static extern void UnInitializeForm(IntPtr hWnd);


        [DllImport(c_LibraryName, CharSet = CharSet.Unicode)]
        protected internal static extern Int32 AddImageToList(IntPtr imagelist, string filename, bool disabled);

        /// <summary>
        /// Returns the image's index in the list, or -1 when the list is null, the file name is
        /// empty, or adding the image throws. When s_bUseTransparencyLoader is set, loading goes to
        /// the native overload with the list's handle; otherwise the file is loaded through GDI+.
        /// </summary>
        public static int AddImageToList(System.Windows.Forms.ImageList imagelist, string filename, bool disabled)
        {
          if (imagelist != null && filename != string.Empty)
          {
            if (s_bUseTransparencyLoader)
            {
              return Wrapper.AddImageToList(imagelist.Handle, filename, disabled);
            }
            else
            {
              Bitmap image = (Bitmap) Image.FromFile(filename, true);
              // A disabled image is redrawn through s_ImageAttributes onto a new bitmap of the
              // same size, so each pixel keeps its color and its alpha is halved.
              if (disabled)
              {
                int nWidth = image.Width;
                int nHeight = image.Height;

                Rectangle rect = new Rectangle(0, 0, nWidth, nHeight);
                Bitmap bitmap = new Bitmap(nWidth, nHeight);
                Graphics g = Graphics.FromImage(bitmap);
                g.DrawImage(image, rect, 0, 0, nWidth, nHeight, GraphicsUnit.Pixel, s_ImageAttributes);

                //set end of function and return bitmap
                g.Dispose();
                image = bitmap;
              }

              try
              {
                imagelist.Images.Add(image);
                // After a successful add the new image is last, so a list that already held three
                // images returns 3.
                return imagelist.Images.Count - 1; //Return the last image added.
              }
              catch { } //Just to kill the error, something is broken here.

          }
          }
          return -1; //If we failed, return -1
        }


        [DllImport(c_LibraryName)]
        internal static extern IntPtr FormWndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeButton(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void UnInitializeButton(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeTreeView(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void UnInitializeTreeView(IntPtr hWnd);




        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeStatic(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void UnInitializeStatic(IntPtr hWnd);


        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeTabControl(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void UnInitializeTabControl(IntPtr hWnd);


        [DllImport(c_LibraryName)]
        public static extern void InitializeComboBox(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        public static extern void UnInitializeComboBox(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void InitializeSeqBannerControl(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        protected internal static extern void UnInitializeSeqBannerControl(IntPtr hWnd);


        [DllImport(c_LibraryName)]
        public static extern void InitializeListBox(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        public static extern void UnInitializeListBox(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        public static extern void InitializeListView(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        public static extern void UnInitializeListView(IntPtr hWnd);

        [DllImport(c_LibraryName)]
        public static extern int GetColorId(string colorName);

        [DllImport(c_LibraryName, EntryPoint = "GetColor")]
        private static extern UInt64 GetColorValue(int colorId);

        [DllImport(c_LibraryName)]
        public static extern int GetFontId(string fontName);

        [DllImport(c_LibraryName)]
        public static extern IntPtr GetFontValue(int fontId);

        [DllImport(c_LibraryName)]
        public static extern void GetFontDesc(int fontId,out Win32.LOGFONT lf, bool bDotInch);

        [DllImport(c_LibraryName, EntryPoint = "GetPen")]
        public static extern IntPtr GetPenValue(int nPenColorId, int nStyle, int nWidth);

        [DllImport(c_LibraryName)]
        internal static extern IntPtr CreateFontResource(int nIndex, out Int32 lSize);

        [DllImport(c_LibraryName)]
        internal static extern void CleanFontResource(IntPtr ip);


        

        /// <summary>
        /// Window procedure signature passed to the native InitializeForm.
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd,int msg,IntPtr wParam,IntPtr lParam);

        /// <summary>
        /// Picks the loading path in AddImageToList and is set only by the static constructor.
        /// </summary>
        static bool s_bUseTransparencyLoader = false;

        static ImageAttributes s_ImageAttributes;

        /// <summary>
        /// Holds the NativeWindow wrapper for each registered handle, so the wrapper stays
        /// reachable while the window is styled and can be found again to release it.
        /// </summary>
        static Dictionary<IntPtr, System.Windows.Forms.NativeWindow> s_htHandleList = new Dictionary<IntPtr, System.Windows.Forms.NativeWindow>();
        static PrivateFontCollection s_pfCollection = new PrivateFontCollection();


        // colors
        static Dictionary<int, Color> s_ColorList = new Dictionary<int, Color>();

        // brushes
        static Dictionary<int, Brush> s_SolidBrushList = new Dictionary<int, Brush>();
        /// <summary>
        /// Hatch brushes are cached first by hatch style and then by color id; solid brushes need
        /// only the color id.
        /// </summary>
        static Dictionary<HatchStyle, Dictionary<int, Brush>> s_HatchBrushList =
          new Dictionary<HatchStyle, Dictionary<int, Brush>>();

        // fonts
        static Dictionary<int, Font> s_FontList = new Dictionary<int, Font>();

        // pens
        static Dictionary<DashStyle, Dictionary<int, Dictionary<int, Pen>>> s_PenList =
          new Dictionary<DashStyle, Dictionary<int, Dictionary<int, Pen>>>();

        // brush styles
        const int BrushStyles = 6;

        /// <summary>
        /// FillPrivateFontCollection runs before anything else, so the embedded families are
        /// present before GetFont can search them.
        /// </summary>
        static Wrapper()
        {
            FillPrivateFontCollection();

            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix00 = 1.00f;
            matrix.Matrix11 = 1.00f;
            matrix.Matrix22 = 1.00f;
            // Matrix33 scales alpha, so a fully opaque pixel at 255 comes out near 128 while red,
            // green and blue pass unchanged.
            matrix.Matrix33 = 0.50f;
            matrix.Matrix44 = 1.00f;
            s_ImageAttributes = new ImageAttributes();
            s_ImageAttributes.SetColorMatrix(matrix);

            // Version 5.1 or any later version turns on the native loader: 5.0 leaves it false,
            // while 5.1 and 6.0 set it true.
            if(  Environment.OSVersion.Version.Major > 5 ||
                (Environment.OSVersion.Version.Major == 5 &&
                Environment.OSVersion.Version.Minor >= 1))
            {
              s_bUseTransparencyLoader = true;
            }
        }

        public static void InitializeForm(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                // Assigning by index replaces any wrapper already stored for the handle instead of
                // throwing as Add would.
                s_htHandleList[handle] = new WndProcHandler.FormWndProcHandler(handle);
            }
        }

        public static void UninitializeForm(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                if (s_htHandleList.ContainsKey(handle) == true)
                {
                    // Releases the wrapper's hold on the window but keeps its entry in the map; a
                    // zero or unknown handle does nothing.
                    s_htHandleList[handle].ReleaseHandle();
                }
            }
        }

        public static void InitializeBorder(IntPtr handle)
        {
            // Stores a border wrapper under the handle, replacing any wrapper registered for it
            // before.
            s_htHandleList[handle] = new WndProcHandler.BorderWndProcHandler(handle);
        }

        public static void UninitializeBorder(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                if (s_htHandleList.ContainsKey(handle) == true)
                {
                    s_htHandleList[handle].ReleaseHandle();
                }
            }
        }

        public static void SetOnlineMode(IntPtr hWnd, bool online)
        {
            // Sends message 3527 when online is true and 3528 otherwise, with both parameters
            // zero.
            Win32.SendMessage(hWnd, (online) ? 3527 : 3528, IntPtr.Zero, IntPtr.Zero);
        }


        public enum BrushType
        {
            HatchBrush = 0,
            SolidBrush = 1,
        };

        /// <summary>
        /// Packs the color as 0x00BBGGRR, the inverse of the unpacking in GetColor: R 0x40, G 0x80
        /// and B 0xFF give 0xFF8040.
        /// </summary>
        public static int ConvertColorToRgb(Color color)
        {
            return (int)((color.B << 16) + (color.G << 8) + (color.R));
        }

        /// <summary>
        /// Pens are cached in three levels, by dash style, then color id, then width, and each is
        /// created on first request. Equal arguments return the same shared Pen, so disposing it
        /// would affect every later caller.
        /// </summary>
        public static Pen GetPen(int penColorId, DashStyle dashStyle, int penWidth)
        {
            Pen pen = null;
            Dictionary<int, Dictionary<int, Pen>> penList = null;

            if (s_PenList.TryGetValue(dashStyle, out penList) == false)
            {
                penList = new Dictionary<int, Dictionary<int, Pen>>();
                s_PenList[dashStyle] = penList;
            }

            //
            // Note: because of a bug in the garbage collector we have to hold handles until process ends.
            //

            Dictionary<int, Pen> penList2 = null;

            if (penList.TryGetValue(penColorId, out penList2) == false)
            {
                penList2 = new Dictionary<int, Pen>();
                penList[penColorId] = penList2;
            }

            if (penList2.TryGetValue(penWidth, out pen) == false)
            {
                pen = new Pen(Wrapper.GetColor(penColorId), (float)penWidth);
                pen.DashStyle = dashStyle;
                penList2[penWidth] = pen;
            }
            return pen;
        }

        /// <summary>
        /// Resolves the name to a color id through the native library and uses the id-keyed cache,
        /// so a name and its id return the same pen.
        /// </summary>
        public static Pen GetPen(string colorName, DashStyle dashStyle, int penWidth)
        {
            int penColorId = GetColorId(colorName);
            return Wrapper.GetPen(penColorId, dashStyle, penWidth);
        }


        /// <summary>
        /// Asks the library for font resources at index 0, 1, 2 and so on until it returns a null
        /// pointer. Each block is added to the private collection with its size and then handed
        /// back to the library for cleanup.
        /// </summary>
        private static void FillPrivateFontCollection()
        {
            Int32 lSize = 0;

            Int32 lIndex = 0;

            while (true)
            {
                IntPtr ptr = CreateFontResource(lIndex++, out lSize);

                if (ptr == IntPtr.Zero)
                {
                    break;
                }

                s_pfCollection.AddMemoryFont(ptr, lSize);

                CleanFontResource(ptr);
            }


        }

        /// <summary>
        /// A face name that is not one of the embedded families is taken from the installed fonts.
        /// Found fonts are shared and must not be disposed.
        /// </summary>
        public static Font GetFont(int nFontID)
        {
            Font font = null;

            // The native font description is read only on the first request for an id; later calls
            // return the cached Font.
            if (s_FontList.TryGetValue(nFontID, out font) == false)
            {
                FontFamily fnt = null;

                Win32.LOGFONT LogFont = new Win32.LOGFONT("");
                Wrapper.GetFontDesc(nFontID, out LogFont, false);

                if (s_pfCollection.Families != null)
                {
                    // The loop doesn't stop at a match, so when several embedded families share
                    // the face name the last one wins.
                    for (int index = 0; index < s_pfCollection.Families.Length; index++)
                    {
                        if (s_pfCollection.Families[index].Name == LogFont.lfFaceName)
                        {
                            fnt = s_pfCollection.Families[index];
                        }
                    }
                }
                if (fnt == null)
                    fnt = new FontFamily(LogFont.lfFaceName);
                if (fnt != null)
                {

                    FontStyle fontStyle = FontStyle.Regular;
                    // Weights above 400 count as bold, so 400 gives regular and 700 gives bold;
                    // italic, strikeout and underline are set only when their flag equals 1.
                    if (LogFont.lfWeight > 400)
                        fontStyle |= FontStyle.Bold;
                    if (LogFont.lfItalic == 1)
                        fontStyle |= FontStyle.Italic;
                    if (LogFont.lfStrikeOut == 1)
                        fontStyle |= FontStyle.Strikeout;
                    if (LogFont.lfUnderline == 1)
                        fontStyle |= FontStyle.Underline;

                    // lfHeight is used unchanged as the size in pixels, so a description with
                    // height 16 yields a 16-pixel font.
                    font = new Font(fnt, (float)LogFont.lfHeight, fontStyle, GraphicsUnit.Pixel);
                    s_FontList[nFontID] = font;
                }
            }
            return font;
        }


        public static Color GetColor(int colorIndex)
        {
            if (s_ColorList.ContainsKey(colorIndex) == false)
            {

                // Red is taken from bits 0–7, green from bits 8–15 and blue from bits 16–23, so
                // 0xFF8040 gives red 0x40, green 0x80 and blue 0xFF; FromArgb sets alpha to 255.
                UInt64 colorValue = GetColorValue(colorIndex);

                byte r = (byte)colorValue;
                byte g = (byte)(((UInt16)colorValue) >> 8);
                byte b = (byte)(colorValue >> 16);

                s_ColorList[colorIndex] = Color.FromArgb(r, g, b);
            }
            Color color = s_ColorList[colorIndex];
            return color;
        }

        internal static Color GetColor(string name)
        {
            int id = GetColorId(name);
            return GetColor(id);
        }

        internal static Brush GetBrush(string colorName, BrushType brushType, HatchStyle hatchStyle)
        {

            int colorId = GetColorId(colorName);
            return GetBrush(colorId, brushType, hatchStyle);


        }

        /// <summary>
        /// Returns the cached brush, creating it on first use. Hatch entries depend on both hatch
        /// style and color id, while solid entries ignore hatchStyle, so any hatch value returns
        /// the same solid brush. A brushType outside the two cases returns null.
        /// </summary>
        public static Brush GetBrush(int colorId, BrushType brushType, HatchStyle hatchStyle)
        {


            //
            // Note: because of a bug in the garbage collector we have to hold handles until process ends.
            //

            Color color = GetColor(colorId);
            Brush Brush = null;


            Dictionary<int, Brush> colorList = null;


            switch (brushType)
            {

                case BrushType.HatchBrush:
                    if (s_HatchBrushList.TryGetValue(hatchStyle, out colorList) == false)
                    {
                        colorList = new Dictionary<int, Brush>();
                        s_HatchBrushList[hatchStyle] = colorList;
                    }
                    if (colorList.TryGetValue(colorId, out Brush) == false)
                    {
                        Brush = new HatchBrush(hatchStyle, Wrapper.GetColor(colorId));
                        colorList[colorId] = Brush;
                    }
                    break;
                case BrushType.SolidBrush:
                    if (s_SolidBrushList.ContainsKey(colorId) == false)
                    {
                        s_SolidBrushList[colorId] = new SolidBrush(color);
                    }
                    Brush = (SolidBrush)s_SolidBrushList[colorId];
                    break;

            }

            return Brush;

        }




    }
}
