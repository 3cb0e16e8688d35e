/*
 * Holds the font, size, style, color, image and spacing settings used for output, and turns them
 * into System.Drawing fonts. The static helpers accept any IStyleSettings, not only this class.
 * Each call builds a new Font, which the caller then owns. GetFont maps each DataType to the
 * matching size and style, and for the numbered TextLine and Parameter variants it takes the
 * style, or the size and style, from the element itself. The properties are plain get/set wrappers
 * over fields that start with defaults, and nothing is validated.
 */
using System;
using System.IO;
using System.Drawing;
using Siemens.Energy.Printing.Properties;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
    internal class StyleManager : IStyleSettings
    {
        /// <summary>
        /// Heading number and heading text can differ in size and style but always share the
        /// family.
        /// </summary>
        internal static Font GetHeadingNumberFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeHeadingNumber, styleSettings.FontStyleHeadingNumber);
        }

        /// <summary>
        /// Same size and style that GetFont uses for Heading elements.
        /// </summary>
        internal static Font GetHeadingTextFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeHeadingText, styleSettings.FontStyleHeadingText);
        }

        /// <summary>
        /// Header and footer text share one font: size 9, Bold by default.
        /// </summary>
        internal static Font GetHeaderFooterFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeHeaderFooter, styleSettings.FontStyleHeaderFooter);
        }

        /// <summary>
        /// The index title defaults to 11 Bold, set apart from the 9 Regular used for index
        /// entries.
        /// </summary>
        internal static Font GetIndexTitleFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeIndexTitle, styleSettings.FontStyleIndexTitle);
        }

        /// <summary>
        /// Same size and style that GetFont returns for Index elements.
        /// </summary>
        internal static Font GetIndexElementFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeIndexElement, styleSettings.FontStyleIndexElement);
        }

        /// <summary>
        /// Table title, header and content all use FontSizeTable and differ only in style: Italic,
        /// Bold and Regular by default.
        /// </summary>
        internal static Font GetTableTitleFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeTable, styleSettings.FontStyleTableTitle);
        }

        internal static Font GetTableHeaderFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeTable, styleSettings.FontStyleTableHeader);
        }

        internal static Font GetTableContentFont(IStyleSettings styleSettings)
        {
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeTable, styleSettings.FontStyleTable);
        }

        /// <summary>
        /// Picks the font for an element by its data type. TextLine1 and Parameter1 keep the text
        /// size but use the element's own style; TextLine2 and Parameter2 take both size and style
        /// from the element. Each of these casts assumes the element's class matches the type it
        /// reports.
        /// </summary>
        internal static Font GetFont(IStyleSettings styleSettings, DataTypeBase Element)
        {
            switch (Element.GetDataType())
            {

                case DataType.TextLine:
                case DataType.Box:
                case DataType.Line:
                case DataType.TextLineNoBreak:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, styleSettings.FontStyleText);
                case DataType.TextLine1:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, ((DataTypeTextLine1)Element).FontStyle);
                case DataType.TextLine2: {
                        DataTypeTextLine2 element2 = (DataTypeTextLine2)Element;
                        return new Font(styleSettings.FontFamily, element2.FontSize, element2.FontStyle);
                    }

                case DataType.Parameter:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, styleSettings.FontStyleText);
                case DataType.Parameter1:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, ((DataTypeParameter1)Element).FontStyle);
                case DataType.Parameter2: {
                        DataTypeParameter2 element2 = (DataTypeParameter2)Element;
                        return new Font(styleSettings.FontFamily, element2.FontSize, element2.FontStyle);
                    }

                case DataType.Table:
                case DataType.Array:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeTable, styleSettings.FontStyleTable);

                case DataType.Image:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeImage, styleSettings.FontStyleImage);

                case DataType.ErrorLine:
                    // Errors keep the text size but use FontStyleError, which is Bold and Italic
                    // by default.
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, styleSettings.FontStyleError);

                case DataType.TreeNode:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeTree, styleSettings.FontStyleTree);

                case DataType.NewPage:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, styleSettings.FontStyleText);

                // Headings get only the text font here; the number font comes from
                // GetHeadingNumberFont.
                case DataType.Heading:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeHeadingText, styleSettings.FontStyleHeadingText);

                case DataType.Index:
                    return new Font(styleSettings.FontFamily, styleSettings.FontSizeIndexElement, styleSettings.FontStyleIndexElement);
            }
            // Fallback for types without a case, such as DocumentElementContainer: the plain text
            // font.
            return new Font(styleSettings.FontFamily, styleSettings.FontSizeText, styleSettings.FontStyleText);

        }


        #region Configuration

        #region FontFamily
        /// <summary>
        /// Default family; the constructor replaces it with its argument.
        /// </summary>
        string m_FontFamily = "Arial";

        /// <summary>
        /// The name isn't checked here; it is first used when one of the font helpers creates a
        /// Font.
        /// </summary>
        public string FontFamily
        {
            get { return m_FontFamily; }
            set { m_FontFamily = value; }
        }

        #endregion

        #region FontSize
        /// <summary>
        /// Sizes are in points, the default unit of the Font constructor used above. The defaults
        /// are 11 for index title, heading text and body text, 10 for trees and 9 for the rest.
        /// </summary>
        float m_FontSizeIndexTitle = 11;
        float m_FontSizeIndexElement = 9;
        float m_FontSizeHeadingNumber = 9;
        float m_FontSizeHeadingText = 11;
        /// <summary>
        /// Read by GetFont for TextLine, TextLine1, Box, Line, TextLineNoBreak, Parameter,
        /// Parameter1, ErrorLine and NewPage, and by the fallback.
        /// </summary>
        float m_FontSizeText = 11;
        /// <summary>
        /// Shared by Table and Array content and by all three table fonts.
        /// </summary>
        float m_FontSizeTable = 9;
        float m_FontSizeImage = 9;
        float m_FontSizeTree = 10;
        float m_FontSizeHeaderFooter = 9;

        public float FontSizeIndexTitle
        {
            get { return m_FontSizeIndexTitle; }
            set { m_FontSizeIndexTitle = value; }
        }

        public float FontSizeIndexElement
        {
            get { return m_FontSizeIndexElement; }
            set { m_FontSizeIndexElement = value; }
        }

        public float FontSizeHeadingNumber
        {
            get { return m_FontSizeHeadingNumber; }
            set { m_FontSizeHeadingNumber = value; }
        }

        public float FontSizeHeadingText
        {
            get { return m_FontSizeHeadingText; }
            set { m_FontSizeHeadingText = value; }
        }

        public float FontSizeText
        {
            get { return m_FontSizeText; }
            set { m_FontSizeText = value; }
        }

        public float FontSizeTable
        {
            get { return m_FontSizeTable; }
            set { m_FontSizeTable = value; }
        }

        public float FontSizeImage
        {
            get { return m_FontSizeImage; }
            set { m_FontSizeImage = value; }
        }

        public float FontSizeTree
        {
            get { return m_FontSizeTree; }
            set { m_FontSizeTree = value; }
        }

        public float FontSizeHeaderFooter
        {
            get { return m_FontSizeHeaderFooter; }
            set { m_FontSizeHeaderFooter = value; }
        }
        #endregion

        #region FontStyle

        /// <summary>
        /// Defaults: Bold for index title, heading number, heading text, table header and
        /// header/footer; Italic for table title and image; Bold plus Italic for errors; Regular
        /// for the rest.
        /// </summary>
        System.Drawing.FontStyle m_FontStyleIndexTitle = System.Drawing.FontStyle.Bold;
        System.Drawing.FontStyle m_FontStyleIndexElement = System.Drawing.FontStyle.Regular;
        System.Drawing.FontStyle m_FontStyleHeadingNumber = System.Drawing.FontStyle.Bold;
        System.Drawing.FontStyle m_FontStyleHeadingText = System.Drawing.FontStyle.Bold;
        /// <summary>
        /// FontStyle is a flags enum, so the OR combines both styles.
        /// </summary>
        System.Drawing.FontStyle m_FontStyleError = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
        System.Drawing.FontStyle m_FontStyleText = System.Drawing.FontStyle.Regular;
        System.Drawing.FontStyle m_FontStyleTableTitle = System.Drawing.FontStyle.Italic;
        System.Drawing.FontStyle m_FontStyleTableHeader = System.Drawing.FontStyle.Bold;
        System.Drawing.FontStyle m_FontStyleTable = System.Drawing.FontStyle.Regular;
        System.Drawing.FontStyle m_FontStyleImage = System.Drawing.FontStyle.Italic;
        System.Drawing.FontStyle m_FontStyleTree = System.Drawing.FontStyle.Regular;
        System.Drawing.FontStyle m_FontStyleHeaderFooter = System.Drawing.FontStyle.Bold;

        public System.Drawing.FontStyle FontStyleIndexTitle
        {
            get { return m_FontStyleIndexTitle; }
            set { m_FontStyleIndexTitle = value; }
        }

        public System.Drawing.FontStyle FontStyleIndexElement
        {
            get { return m_FontStyleIndexElement; }
            set { m_FontStyleIndexElement = value; }
        }

        public System.Drawing.FontStyle FontStyleHeadingNumber
        {
            get { return m_FontStyleHeadingNumber; }
            set { m_FontStyleHeadingNumber = value; }
        }

        public System.Drawing.FontStyle FontStyleHeadingText
        {
            get { return m_FontStyleHeadingText; }
            set { m_FontStyleHeadingText = value; }
        }

        public System.Drawing.FontStyle FontStyleError
        {
            get { return m_FontStyleError; }
            set { m_FontStyleError = value; }
        }

        public System.Drawing.FontStyle FontStyleText
        {
            get { return m_FontStyleText; }
            set { m_FontStyleText = value; }
        }

        public System.Drawing.FontStyle FontStyleTableTitle
        {
            get { return m_FontStyleTableTitle; }
            set { m_FontStyleTableTitle = value; }
        }

        public System.Drawing.FontStyle FontStyleTableHeader
        {
            get { return m_FontStyleTableHeader; }
            set { m_FontStyleTableHeader = value; }
        }

        public System.Drawing.FontStyle FontStyleTable
        {
            get { return m_FontStyleTable; }
            set { m_FontStyleTable = value; }
        }

        public System.Drawing.FontStyle FontStyleImage
        {
            get { return m_FontStyleImage; }
            set { m_FontStyleImage = value; }
        }

        public System.Drawing.FontStyle FontStyleTree
        {
            get { return m_FontStyleTree; }
            set { m_FontStyleTree = value; }
        }

        public System.Drawing.FontStyle FontStyleHeaderFooter
        {
            get { return m_FontStyleHeaderFooter; }
            set { m_FontStyleHeaderFooter = value; }
        }
        #endregion

        #region Line Width

        /// <summary>
        /// Header and footer line widths both default to 3 and are set independently.
        /// </summary>
        int m_HeaderLineWidth = 3;
        int m_FooterLineWidth = 3;

        public int HeaderLineWidth
        {
            get { return m_HeaderLineWidth; }
            set { m_HeaderLineWidth = value; }
        }

        public int FooterLineWidth
        {
            get { return m_FooterLineWidth; }
            set { m_FooterLineWidth = value; }
        }

        #endregion

        #region Images

        /// <summary>
        /// Filled by the constructor from PrintManager resources; the setters can replace them.
        /// </summary>
        Image m_SiemensLogo;
        Image m_FooterArrow;

        public System.Drawing.Image SiemensLogo
        {
            get { return m_SiemensLogo; }
            set { m_SiemensLogo = value; }
        }

        public System.Drawing.Image FooterArrow
        {
            get { return m_FooterArrow; }
            set { m_FooterArrow = value; }
        }
        #endregion

        #region colors
        /// <summary>
        /// Opaque gray with 191 in each channel, since FromArgb with three values uses full alpha.
        /// </summary>
        Color m_HeaderBackGound = Color.FromArgb(191, 191, 191);

        public System.Drawing.Color HeaderBackGound
        {
            get { return m_HeaderBackGound; }
            set { m_HeaderBackGound = value; }
        }

        #endregion

        #region SizeF
        /// <summary>
        /// Tab stop width defaults to 12 and the check box to 9 by 9.
        /// </summary>
        private float m_TabStopWidth = 12F;

        private SizeF m_CheckBoxSize = new SizeF(9, 9);

        /// <summary>
        /// SizeF is a struct, so the getter returns a copy; changing Width on it doesn't change the
        /// setting, so assign a new SizeF instead.
        /// </summary>
        public SizeF CheckBoxSize
        {
            get { return m_CheckBoxSize; }
            set { m_CheckBoxSize = value; }
        }

        public float TabStopWidth
        {
            get { return m_TabStopWidth; }
            set { m_TabStopWidth = value; }
        }
        #endregion

        #region int
        /// <summary>
        /// Defaults to 4. The ASCII renderer doesn't read it; it takes its index depth from
        /// DataTypeIndex.MaxLevel.
        /// </summary>
        private int m_MaxHeadingLevel = 4;

        public int MaxHeadingLevel
        {
            get { return m_MaxHeadingLevel; }
            set { m_MaxHeadingLevel = value; }
        }
        #endregion

        #region colors
        /// <summary>
        /// Box lines default to LightGray, and the check box fill to an opaque gray of 236 per
        /// channel.
        /// </summary>
        Color m_ColorBoxLines = Color.LightGray;

        public System.Drawing.Color ColorBoxLines
        {
            get { return m_ColorBoxLines; }
            set { m_ColorBoxLines = value; }
        }
        Color m_ColorCheckBox = Color.FromArgb(236, 236, 236);

        public System.Drawing.Color ColorCheckBox
        {
            get { return m_ColorCheckBox; }
            set { m_ColorCheckBox = value; }
        }
        #endregion

        #region Tab Stops
        /// <summary>
        /// Number of replacement characters per tab, 2 by default.
        /// </summary>
        int m_NumberOfCharactersperTab4Indentation = 2;

        public int NumberOfCharactersperTab4Indentation
        {
            get { return m_NumberOfCharactersperTab4Indentation; }
            set { m_NumberOfCharactersperTab4Indentation = value; }
        }

        /// <summary>
        /// Rebuilt on each read from the current count, so a change to the count shows at once.
        /// With 2 it is two U+00A0 characters, with 0 an empty string, and a negative count makes
        /// the string constructor throw.
        /// </summary>
        public string ReplacementString4Tabs
        {
            get
            {
                // '\u00A0' - Unicode NON-BREAKING SPACE, U+00A0
                string replacementString = new string('\u00A0', NumberOfCharactersperTab4Indentation);
                return replacementString;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Sets the family from the argument, and the logo and footer arrow images from
        /// PrintManager resources.
        /// </summary>
        public StyleManager(string fontFamily)
        {
            this.FontFamily = fontFamily;
            FileInfo fi = new FileInfo(this.GetType().Assembly.Location);
            if (!File.Exists(fi.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "Logo_siemens.png"))
            {
                Bitmap tempBitmap = new Bitmap(1, 1);
                m_SiemensLogo = PrintManager.Logo_siemens;
                m_FooterArrow = PrintManager.FooterArrowWhite;
            }
            else
            {
                m_SiemensLogo = PrintManager.Logo_siemens;
                m_FooterArrow = PrintManager.FooterArrowWhite;
            }
        }
    }
}
