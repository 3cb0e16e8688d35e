/*
 * Lays out a document for paper output and either sends it to a printer or shows it in a preview
 * dialog or an embedded preview control. Page settings come from a page setup dialog or from the
 * printer defaults. The PageSettings setter derives effective margins from the printer's printable
 * area. Reset must run before each print or preview because it clears the page line arrays, zeroes
 * the page counter and restores the captured UI culture. RenderDocument then computes portrait and
 * landscape margins, places header and footer, renders the document data into m_PageLines while
 * m_pageNumber raises change events, and finally corrects index page numbers. Header and footer
 * texts are format strings that are both measured and rendered here with the arguments 88888 and
 * 99999.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Threading;
using System.Xml;

namespace Siemens.Energy.Printing
{
	internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
    {
        private readonly bool m_DrawTreeWithLines = true;
        private readonly bool m_LinkArrowFilled = true;
        private Font m_HeaderFont;
        /// <summary>
        /// Supplies the header font and the tab stop width; m_HeaderFont is built once in the
        /// constructor from this default instance, so a later StyleSettings assignment does not
        /// change that font.
        /// </summary>
        private IStyleSettings m_StyleManager = new StyleManager("Arial");
        private float m_ScalingFactor = 1.0f;

        private FormatterPRNPreviewControl m_PreviewControl = null;

        private readonly Color linkColor = Color.Gray;
        private readonly Brush linkBrush = Brushes.Gray;

        private StringFormat m_strFmt = new StringFormat();
        /// <summary>
        /// Built from the static font properties when the instance is created, so changing those
        /// statics afterwards does not affect an existing formatter; header and footer in this file
        /// are measured and drawn with it.
        /// </summary>
        private Font m_sysFont = new Font(FontFamily, FontSizeHeaderFooter, FontStyleHeaderFooter);

        protected System.Windows.Forms.Control m_parentControl = null;

        /// <summary>
        /// Captured on the constructing thread; Reset writes it back to the current thread so that
        /// rendering uses this culture even when it runs on another thread.
        /// </summary>
        protected CultureInfo m_CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Reset sets it to 0; RenderDocument sets it to 1 and listens to its changes only while
        /// the document body is rendered.
        /// </summary>
        internal EventInteger m_pageNumber = new EventInteger(1);

        private Orientation m_OrientationPrinter = Orientation.Portrait;
        private Orientation m_OrientationCurrent = Orientation.Portrait;
        /// <summary>
        /// Receives the rendered output; entry 0 is used for temporary rendering, which is why
        /// PageCount subtracts one.
        /// </summary>
        internal PageLineArray m_PageLines = new PageLineArray();
        internal PageLineArray m_PageLinesLandscape = new PageLineArray();
        internal PageLineArray m_PageLinesPortrait = new PageLineArray();

        private int RenderTextRekusionCount = 0;
        internal EventInteger StopRenderProcess = new EventInteger(0);

        internal RenderResultHeader m_HeaderLandscape;
        internal RenderResultHeader m_HeaderPortrait;
        internal RenderResultFooter m_FooterLandscape;
        internal RenderResultFooter m_FooterPortrait;

        /// <summary>
        /// if index is generated, this field will be filled by a call of RenderIndex.
        /// </summary>
        internal RenderResultIndex m_Index;

        /// <summary>
        /// The header and footer pieces for each orientation; RenderHeader and RenderFooter fill
        /// fields like these through their ref parameters.
        /// </summary>
        internal RenderResultImage m_HeaderLogoLandscape;
        internal RenderResultText m_HeaderLeftLandscape;
        internal RenderResultText m_HeaderCenterLandscape;
        internal RenderResultText m_HeaderRightLandscape;
        internal RenderResultLine m_HeaderLineLandscape;
        internal RenderResultLine m_FooterLineLandscape;
        internal RenderResultText m_FooterLeftLandscape;
        internal RenderResultText m_FooterCenterLandscape;
        internal RenderResultText m_FooterRightLandscape;

        internal RenderResultImage m_HeaderLogoPortrait;
        internal RenderResultText m_HeaderLeftPortrait;
        internal RenderResultText m_HeaderCenterPortrait;
        internal RenderResultText m_HeaderRightPortrait;
        internal RenderResultLine m_HeaderLinePortrait;
        internal RenderResultLine m_FooterLinePortrait;
        internal RenderResultText m_FooterLeftPortrait;
        internal RenderResultText m_FooterCenterPortrait;
        internal RenderResultText m_FooterRightPortrait;

        #region LineWidth
        internal static int PrintWarningPageCount
        {
            get { return m_PrintWarningPageCount; }
        }

        /// <summary>
        /// These static settings are shared by every formatter instance and are read only when
        /// m_sysFont is created.
        /// </summary>
        public static string FontFamily
        {
            get { return m_FontFamily; }
            set { m_FontFamily = value; }
        }

        public static float FontSizeHeaderFooter
        {
            get { return m_FontSizeHeaderFooter; }
            set { m_FontSizeHeaderFooter = value; }
        }

        public static int FooterLineWidth
        {
            get { return m_FooterLineWidth; }
            set { m_FooterLineWidth = value; }
        }
        public static FontStyle FontStyleHeaderFooter
        {
            get { return m_FontStyleHeaderFooter; }
            set { m_FontStyleHeaderFooter = value; }
        }

        public static int HeaderLineWidth
        {
            get { return m_HeaderLineWidth; }
            set { m_HeaderLineWidth = value; }
        }
        #endregion
      
        #region measure text size according to the scaling factor
        /// <summary>
        /// the higher the value is, the smaller will the text be printed
        /// this based on the fact, that scaling sometimes jumbled text from the preview-bitmap into the real paper-document
        /// </summary>
        internal float ScalingFactor
        {
            // Reset returns it to 1.0 before each print or preview.
            get { return m_ScalingFactor; }
            set { m_ScalingFactor = value; }
        }
        /// <summary>
        /// Reset sets both widths to zero, which makes the ratio traced by Reset zero as well.
        /// </summary>
        private float m_MaxWidthOfElement;
        private float m_correspondingWidthOfPage;
        #endregion measure text size according to the scaling factor

        #region headings
        private RenderResultHeading LastHeading;
        private int LastPageNumber;
        private int LastHeadingIndex;
        private int LastHeadingLevel;
        private int LastHeadingCount;
        #endregion		

        #region PageSettings
        /// <summary>
        /// PageSettings define the size of the page, the printable area and the desired number of print pages
        /// </summary>
        private PageSettings m_PageSettings;
        /// <summary>
        /// this is a copy of the PageSettings.PaperSize as it looks like after the preview sets the landscape pagesettings
        /// </summary>
        protected PaperSize m_PageSettingsPaperSize;
        /// <summary>
        /// the start page of the desired print pages
        /// </summary>
        private int m_PrinterSettingsFromPage;
        /// <summary>
        /// the end page if the desired print pages
        /// </summary>
        private int m_PrinterSettingsToPage;
        /// <summary>
        /// some preview functions change the page orientiation of the pagesettings to get a better resolution of the underground image
        /// this value keeps the original value
        /// </summary>
        private bool m_PageSettingsLandscape;
        /// <summary>
        /// needed for the preview-procedure
        /// I want this value during the whole preview progress staying still alive
        /// this value is not 0/0/0/0 if you fully use your paper
        /// the whole length and width inside this margins will be printed out in the preview
        /// this value will be used to get a 1:1 conversion from preview to your final report
        /// </summary>
        protected Margins m_PageSettingsMargins; 
        #endregion PageSettings

        #region resource support
        /// <summary>
        /// the resource provider supports access to the resource which provides strings in diffferent languages
        /// </summary>
        protected StringTable.ResourceProvider m_ResourceProvider;
        #endregion resource support

        private FileInfo m_EMFFileName;
        /// <summary>
        /// that is the filename the FormatterPRN will write to - if PrintPage will be called
        /// if this value is null - FormatterPRN do not write to an external file
        /// </summary>
        private FileInfo m_DumpFileName;

        #region Construct the object
        public FormatterPRN()
        {
            // Uses m_StyleManager as it is at construction time, which is always the "Arial"
            // default created by the field initializer.
            m_HeaderFont = new Font(m_StyleManager.FontFamily, m_StyleManager.FontSizeHeaderFooter, m_StyleManager.FontStyleHeaderFooter);
            m_strFmt = new StringFormat();
            // Word trimming cuts text at a word boundary, and NoClip lets drawn text extend beyond
            // its layout rectangle instead of being cut off.
            m_strFmt.Trimming = StringTrimming.Word;
            m_strFmt.FormatFlags |= StringFormatFlags.NoClip;
        }
        #endregion Construct the object

        #region Methods implementing the IFomatterToPreviewControl
        /// <summary>
        /// Text is looked up per culture through the resources, while Name is a fixed string that
        /// does not depend on the culture.
        /// </summary>
        public string Text { get { return GetResourceString("FormatterPRN"); } }
        public string Name { get { return "Paper printer"; } }

        /// <summary>
        /// the name of the current culture
        /// </summary>
        public string CurrentUICultureName
        {
            get { return m_CurrentUICulture.Name; }
            // new CultureInfo throws for an unknown culture name; the resource provider is set to
            // null so that the provider built for the old culture is no longer held.
            set { m_CurrentUICulture = new CultureInfo(value); m_ResourceProvider = null; }
        }

        public IStyleSettings StyleSettings
        {
            get { return m_StyleManager; }
            set { m_StyleManager = value; }
        }

        public PrinterSettings PrinterSettings
        {
            // Returns null until page settings have been assigned, so callers must handle that
            // case.
            get { return (m_PageSettings != null) ? PageSettings.PrinterSettings : null; }
            set
            {
                // Any earlier page settings, including a chosen paper and margins, are replaced by
                // the printer defaults. The replacement goes through the PageSettings setter,
                // which recomputes margins and the page range.
                if (m_PageSettings != null)
                    PageSettings.PrinterSettings = value;
                PageSettings = new PageSettings(value);
            }
        }

        public PageSettings PageSettings
        {
            set
            {
                // A null value throws on the next line when Landscape is read.
                m_PageSettings = value;

                // Keeps the orientation as it was when the settings were assigned.
                m_PageSettingsLandscape = m_PageSettings.Landscape;

                #region the real margins
                // PageSettings offers two informations about the page
                // Bounds gives you the usable paper estate
                // but PrintableArea gives the estate the printer is able to print out on
                // so I assume the real margins...
                float Inch_in_Mil = 39.37008f;
                // A new PaperSize is built from the current values, so later orientation changes
                // on m_PageSettings do not alter the width and height used below.
                m_PageSettingsPaperSize = new PaperSize(m_PageSettings.PaperSize.PaperName, m_PageSettings.PaperSize.Width, m_PageSettings.PaperSize.Height);
                // PrintableArea and PaperSize use hundredths of an inch, and 39.37008 of those
                // equal 10 mm. Every margin therefore starts at one centimetre and only grows
                // where the printer cannot print that close to the edge.
                float pmTop = Inch_in_Mil,
                pmLeft = Inch_in_Mil,
                pmBottom = Inch_in_Mil,
                pmRight = Inch_in_Mil;

                // Example: PrintableArea.Left 25 keeps 39.37, while 50 raises the left margin to
                // 50.
                if (m_PageSettings.PrintableArea.Left > pmLeft)
                    pmLeft = m_PageSettings.PrintableArea.Left;
                // The right margin is whatever lies between the printable area's right edge and
                // the paper width. Example: paper width 827 and PrintableArea.Right 810 give 17,
                // which is below 39.37, so the minimum is kept.
                // Mono leaves PrintableArea empty; its Right and Bottom of 0 then set no margin.
                if (m_PageSettings.PrintableArea.Right > 0 && m_PageSettingsPaperSize.Width - m_PageSettings.PrintableArea.Right > pmRight)
                    pmRight = (m_PageSettingsPaperSize.Width - m_PageSettings.PrintableArea.Right);

                // Works the same way as the left edge, this time with PrintableArea.Top.
                if (m_PageSettings.PrintableArea.Top > Inch_in_Mil)
                    pmTop = m_PageSettings.PrintableArea.Top;
                // Works like the right margin, using the paper height and PrintableArea.Bottom.
                if (m_PageSettings.PrintableArea.Bottom > 0 && m_PageSettingsPaperSize.Height - m_PageSettings.PrintableArea.Bottom > Inch_in_Mil)
                    pmBottom = (m_PageSettingsPaperSize.Height - m_PageSettings.PrintableArea.Bottom);

                // The casts truncate, so a minimum of 39.37 becomes a margin of 39.
                m_PageSettingsMargins = new Margins((int)pmLeft, (int)pmRight, (int)pmTop, (int)pmBottom);
                #endregion the real margins
                // The print range is captured at the time of assignment; later changes on the
                // printer settings are not picked up here.
                m_PrinterSettingsFromPage = m_PageSettings.PrinterSettings.FromPage;
                m_PrinterSettingsToPage = m_PageSettings.PrinterSettings.ToPage;
            }
            get
            {
                return m_PageSettings;
            }
        }

        public bool InitPageSettings()
        {
            // The working directory is saved so that both exits below can restore it after the
            // dialog.
            string saveDirectory = Environment.CurrentDirectory;
            // When settings already exist, pagedefs is the same object as m_PageSettings, so the
            // margin scaling below acts on the live settings and has to be undone if the user
            // cancels.
            PageSettings pagedefs = (m_PageSettings == null) ? new PageSettings() : PageSettings;
            if (m_PageSettings == null)
            {
                // An empty paper name from default page settings is treated as having no printer;
                // this check only happens when no settings existed yet.
                if (pagedefs.PaperSize.PaperName.Length == 0)
                    throw new System.ApplicationException("No Printer Installed");
            }
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.PageSettings = pagedefs;
            pageSetupDialog.PrinterSettings = pagedefs.PrinterSettings;

            // German regional settings hander cm-values, so convert...
            bool Metric = true;
            System.Globalization.RegionInfo region = System.Globalization.RegionInfo.CurrentRegion;
            Metric = region.IsMetric;
            int left = pageSetupDialog.PageSettings.Margins.Left;
            int right = pageSetupDialog.PageSettings.Margins.Right;
            int top = pageSetupDialog.PageSettings.Margins.Top;
            int bottom = pageSetupDialog.PageSettings.Margins.Bottom;
            // Margins are multiplied by 2.54 before the dialog opens on metric systems. Example: a
            // margin of 100 hundredths of an inch becomes 254.
            if (Metric)
            {
                pageSetupDialog.PageSettings.Margins.Left = (int)Math.Round(pageSetupDialog.PageSettings.Margins.Left * 2.54);
                pageSetupDialog.PageSettings.Margins.Right = (int)Math.Round(pageSetupDialog.PageSettings.Margins.Right * 2.54);
                pageSetupDialog.PageSettings.Margins.Top = (int)Math.Round(pageSetupDialog.PageSettings.Margins.Top * 2.54);
                pageSetupDialog.PageSettings.Margins.Bottom = (int)Math.Round(pageSetupDialog.PageSettings.Margins.Bottom * 2.54);
            }

            // On cancel the unscaled margins are put back and false is returned, leaving the
            // stored page settings unchanged.
            if (pageSetupDialog.ShowDialog() != DialogResult.OK)
            {
                if (Metric)
                {
                    pageSetupDialog.PageSettings.Margins.Left = left;
                    pageSetupDialog.PageSettings.Margins.Right = right;
                    pageSetupDialog.PageSettings.Margins.Top = top;
                    pageSetupDialog.PageSettings.Margins.Bottom = bottom;
                }
                Environment.CurrentDirectory = saveDirectory;
                return false;
            }
            // Going through the setter recomputes the effective margins and the page range from
            // the accepted dialog values.
            PageSettings = pageSetupDialog.PageSettings;
            pageSetupDialog.Dispose();
            Environment.CurrentDirectory = saveDirectory;
            return true;
        }

        #region ability to print or to show the preview
        /// <summary>
        /// the external-called method will print the document on the default printer of the computer
        /// </summary>
        /// <param name="documentData"></param>
        public void Print(IDocument documentData)
        {
            // The page setup dialog is shown only the first time; if the user cancels it, nothing
            // is printed.
            if (m_PageSettings == null)
                if (!InitPageSettings())
                    return;

            Reset();
            // The as cast yields null when documentData is some other IDocument implementation.
            DoPrint(documentData as Document);
        }

        public virtual void Preview(IDocument documentData)
        {
            Preview(documentData, null);
        }
        /// <summary>
        /// the external-called method will show the preview of the print-document
        /// </summary>
        /// <param name="documentData"></param>
        public virtual void Preview(IDocument documentData, IWin32Window owner)
        {
            // Unlike Print, preview shows no dialog the first time; it takes the default printer's
            // settings, and the PrinterSettings setter builds page settings from them.
            if (m_PageSettings == null)
            {
                PageSettings pagedefs = new PageSettings();
                if (pagedefs.PaperSize.PaperName.Length == 0)
                {
                    pagedefs = null;
                    // Thrown when default page settings report an empty paper name.
                    throw new System.ApplicationException("No Printer Installed");
                }
                PrinterSettings = pagedefs.PrinterSettings;
            }
            if (m_PageSettings == null) return;

            Reset();

            // The document is stored before Print so that the PrintPage handler and the PDF
            // fallback can reach it.
            this.Document = documentData as Document;
            try
            {
                Print(true, owner);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // Only the native error 1223 is swallowed, so the preview simply ends; any other
                // Win32 error is rethrown.
                if (e.NativeErrorCode != 1223) // non cancel by the user
                    throw;
            }
        }

        public System.Windows.Forms.Control ParentControlForPreview
        {
            get { return m_parentControl; }
            set { m_parentControl = value; }
        }

        protected void Print(bool preview, IWin32Window owner)
        {
            // A new PrintDocument is created for each call with the current settings; its
            // PrintPage handler produces the pages.
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrinterSettings = PrinterSettings;
            printDoc.DefaultPageSettings = PageSettings;
            printDoc.PrintPage += new PrintPageEventHandler(PrintPage);

            if (!preview)
            {
                try
                {
                    printDoc.Print();
                }
                catch (InvalidPrinterException)
                {
                    // If the printer settings are invalid, the user is offered to save the
                    // document through a PDF formatter instead of printing it.
                    this.Document.SaveAsDialog(new FormatterPDF());
                }
            }
            else
            {
                if (m_parentControl == null)
                {
                    FormatterPRNPreviewDialog previewDialog;
                    previewDialog = new FormatterPRNPreviewDialog(printDoc, this);

                    // Source https://msdn.microsoft.com/en-us/library/system.windows.forms.screen.aspx
                    // https://msdn.microsoft.com/en-us/library/system.windows.forms.form.showdialog.aspx

                    Rectangle rec = new Rectangle();
                    // The dialog is placed on the monitor that holds the owner window, or on the
                    // primary screen when there is no usable owner handle.
                    if (owner != null && owner.Handle != IntPtr.Zero)
                    {
                        rec = Screen.FromHandle(owner.Handle).WorkingArea;
                    }
                    else
                    {
                        rec = Screen.PrimaryScreen.WorkingArea;
                    }

                    previewDialog.StartPosition = FormStartPosition.Manual;

                    // get smaller desktop value
                    int iDesktopSize = Math.Min(rec.Width, rec.Height);
                    previewDialog.SetDesktopBounds(rec.X, rec.Y, iDesktopSize, iDesktopSize - 16);

                    if (owner != null && owner.Handle != IntPtr.Zero)
                    {
                        previewDialog.ShowDialog(owner);
                    }
                    else
                    {
                        previewDialog.ShowDialog();
                    }
                    previewDialog.Dispose();
                }
                else
                {
                    // The embedded preview control is created once and reused; each later call
                    // only swaps its document.
                    if (m_PreviewControl == null)
                    {
                        m_PreviewControl = new FormatterPRNPreviewControl(this);
                        m_PreviewControl.InitializeToolBar(null);
                    }

                    m_PreviewControl.PrintPreviewControl.Document = printDoc;
                    // The control is added only when the parent does not already contain it, so
                    // repeated previews do not add it twice.
                    if (!m_parentControl.Contains(m_PreviewControl))
                        m_PreviewControl.AddToParent(m_parentControl);
                }
            }
            printDoc.Dispose();
        }
        #endregion ability to print or to show the preview

        internal int PageCount
        {
            get
            {
                // Example: a PageCount of 5 yields 4 pages, while a count of 1 still reports one
                // page.
                if (m_PageLines.PageCount == 1) // contains only the m_PageLines[0] and m_PageLines[0] is for temporary rendering
                    return 1;
                else
                    return m_PageLines.PageCount - 1;
            }
        }

        #endregion Methods implementing the IFomatterToPreviewControl

        #region make available some functional methods
        internal float GetTabStopOffset(int number)
        {
            // Converts TabStopWidth from millimetres into hundredths of an inch and multiplies by
            // the stop number. Example: 12.7 mm and number 2 give 12.7 / 25.4 * 100 * 2 = 100.
            return (float)(m_StyleManager.TabStopWidth / 25.4 * 100.0 * number);
        }

        /// <summary>
        /// get back, an expanded string array (an out-array with some strings), filled with date/time-values out of the DateTimeFormat property 
        /// the DateTimeFormat string will be split with '\t'
        /// if the result of this splitting will be empty nothing will be returned
        /// </summary>
        private string[] PrintDateTimeText
        {
            get
            {
                // All parts are formatted with the same timestamp, so date and time pieces cannot
                // disagree across a minute boundary.
                DateTime dtPrint = DateTime.Now;
                string datetimeFormat = this.Document.DateTimeFormat;
                string[] parts = datetimeFormat.Split(new char[] { '\t' });
                System.Collections.Generic.List<string> strListDateTime = new System.Collections.Generic.List<string>();
                for (int i = 0; i < parts.Length; i++)
                {
                    // Example: the format "dd.MM.yyyy\tHH:mm" yields two strings; parts whose
                    // formatted result is only whitespace are left out.
                    string strFormattedDatetimePart = dtPrint.ToString(parts[i]);
                    if (strFormattedDatetimePart.Trim().Length > 0)
                        strListDateTime.Add(strFormattedDatetimePart);
                }
                return strListDateTime.ToArray();
            }
        }
        #endregion make available some functional methods

        #region implement the real rendering
        internal void Reset()
        {
            // The index is dropped so a new one is built on the next render; RenderDocument
            // creates it again.
            m_Index = null;

            m_PageLines.Clear();
            m_PageLinesLandscape.Clear();
            m_PageLinesPortrait.Clear();
            m_pageNumber.Set(0);

            ScalingFactor = 1.0f;
            m_MaxWidthOfElement = 0.0f;
            m_correspondingWidthOfPage = 0.0f;
            // After the reset this traces 1, 0, 0 and 0 / (0 + 3) = 0.
            Trace.WriteLine("Scale:" + ScalingFactor.ToString(FormatterHelper.dataCulture) + "\t| " + m_MaxWidthOfElement.ToString(FormatterHelper.dataCulture) + "\t| " + m_correspondingWidthOfPage.ToString(FormatterHelper.dataCulture) + "\t -> " + ((float)(m_correspondingWidthOfPage / (m_MaxWidthOfElement + 3))).ToString(FormatterHelper.dataCulture));

            Thread.CurrentThread.CurrentUICulture = m_CurrentUICulture;
        }

        /// <summary>
        /// render the document including all headers, footers and set all margins to a calculated value
        /// </summary>
        /// <param name="grfx"></param>
        /// <param name="p_PageMargins"></param>
        /// <param name="p_PageSettingsLandscape"></param>
        protected void RenderDocument(Graphics grfx, RectangleF p_PageMargins, bool p_PageSettingsLandscape)
        {
            PointF posPageHeader, posPageHeaderLandscape;
            PointF posPageFooter, posPageFooterLandscape;
            RectangleF marginsHeader, marginsFooter, marginsHeaderLandscape, marginsFooterLandscape;
            RectangleF marginsDocument, marginsDocumentLandscape;
            PointF posPageDocument, posPageDocumentLandscape;

            // Computes header, body and footer rectangles and start positions for both
            // orientations at once, because rendering can switch between them.
            p_PageMargins = InitMargins(p_PageMargins, 
                out marginsHeader, 
                out marginsDocument, 
                out marginsFooter, 
                out marginsHeaderLandscape, 
                out marginsDocumentLandscape, 
                out marginsFooterLandscape, 
                out posPageDocument, 
                out posPageFooter, 
                out posPageHeader, 
                out posPageDocumentLandscape, 
                out posPageFooterLandscape, 
                out posPageHeaderLandscape);

            // The header and footer must be laid out first, since their measured sizes decide how
            // much room is left for the body.
            PrepareHeaderAndFooter(grfx, ref marginsHeader, ref marginsHeaderLandscape, ref posPageHeader, ref posPageHeaderLandscape, ref posPageDocument, ref posPageFooter, ref posPageDocumentLandscape, ref posPageFooterLandscape);

            // it must be calculated now, that there is a header
            ModifyMarginsToConsiderHeaderAndFooter(ref marginsHeader, ref marginsHeaderLandscape, ref marginsDocument, ref marginsFooter, ref marginsDocumentLandscape, ref marginsFooterLandscape);

            // create an empty index-object, that will be filled inside the render-method
            m_Index = new RenderResultIndex(m_StyleManager, this.Document);

            // The counter is set to 1 before the handler is attached, so this reset does not
            // trigger the page-change logic.
            m_pageNumber.Set(1);

            EventInteger.ValueChangedDelegate del = new EventInteger.ValueChangedDelegate(m_pageNumber_ValueChangedWhileRenderPages);
            m_pageNumber.ValueChanged += del;

            if (p_PageSettingsLandscape)
            {
                // The printer's orientation comes first in the argument list and the other
                // orientation second, so RenderArray can switch to the alternate layout when it
                // needs to.
                m_OrientationPrinter = Orientation.Landscape;
                m_OrientationCurrent = m_OrientationPrinter;
                RenderArray(grfx,
                    this.Document.ArrayDocumentData,
                    0,
                    ref m_PageLines,
                    ref m_pageNumber,

                    ref marginsHeaderLandscape,
                    ref marginsDocumentLandscape,
                    ref marginsFooterLandscape,

                    ref posPageHeaderLandscape,
                    ref posPageDocumentLandscape,
                    ref posPageFooterLandscape,

                    ref marginsHeader,
                    ref marginsDocument,
                    ref marginsFooter,

                    ref posPageHeader,
                    ref posPageDocument,
                    ref posPageFooter,

                    HorizontalAlignment.Left,
                    false);
            }
            else
            {
                m_OrientationPrinter = Orientation.Portrait;
                m_OrientationCurrent = m_OrientationPrinter;
                RenderArray(grfx,
                    this.Document.ArrayDocumentData,
                    0,
                    ref m_PageLines,
                    ref m_pageNumber,

                    ref marginsHeader,
                    ref marginsDocument,
                    ref marginsFooter,

                    ref posPageHeader,
                    ref posPageDocument,
                    ref posPageFooter,

                    ref marginsHeaderLandscape,
                    ref marginsDocumentLandscape,
                    ref marginsFooterLandscape,

                    ref posPageHeaderLandscape,
                    ref posPageDocumentLandscape,
                    ref posPageFooterLandscape,

                    HorizontalAlignment.Left,
                    false);
            }
            // Detached after rendering so that later changes to the page number do not run the
            // render-time handler.
            m_pageNumber.ValueChanged -= del;

            // if an index-object has been found. number correction will do the according to page number corrections...
            m_Index.AdjustPageNumbers(grfx);

            FillOrientation(grfx);

            // A dump is written only when the target directory exists. A failed delete is ignored,
            // and no dump is written when the file still exists afterwards.
            if (m_DumpFileName != null && m_DumpFileName.Directory.Exists)
            {
                if (m_DumpFileName.Exists)
                {
                    try
                    {
                        m_DumpFileName.Delete();
                    }
                    catch { }
                }
                if (!m_DumpFileName.Exists)
                {
                    using (XmlTextWriter dump = new XmlTextWriter(DumpFileName + ".dump", System.Text.Encoding.UTF8))
                    {
                        dump.Formatting = Formatting.Indented;
                        m_PageLines.Dump(dump);
                    }
                }
            }

        }

        private void RenderHeader(Graphics p_grfx, PageLineArray pageLines, RectangleF p_PageMargins, ref PointF p_PagePosition, ref RenderResultText p_HeaderLeft, ref RenderResultText p_HeaderCenter, ref RenderResultText p_HeaderRight)
        {
            // measure first, whether size of header is dynamic (e.g. date, time ...)
            SizeF textSizeHeaderLeft = p_grfx.MeasureString(string.Format(dataCulture, this.Document.HeaderTextLeft, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);
            SizeF textSizeHeaderCenter = p_grfx.MeasureString(string.Format(dataCulture, this.Document.HeaderTextCenter, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);
            SizeF textSizeHeaderRight = p_grfx.MeasureString(string.Format(dataCulture, this.Document.HeaderTextRight, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);

            SizeF cellSizeHeader = new SizeF(p_PageMargins.Width, Math.Max(Math.Max(textSizeHeaderLeft.Height, textSizeHeaderCenter.Height), textSizeHeaderRight.Height));
            // Both branches raise Y to Top + height, so Y ends as the larger of its current value
            // and that bound. Example: with Top 40 and height 15, a Y of 40 or 50 becomes 55,
            // while 70 stays 70.
            if (p_PagePosition.Y == p_PageMargins.Top)
                p_PagePosition.Y = p_PageMargins.Top + cellSizeHeader.Height;
            else if (p_PagePosition.Y < p_PageMargins.Top + cellSizeHeader.Height)
                p_PagePosition.Y = p_PageMargins.Top + cellSizeHeader.Height;

            // the aim of this procedure is to get a calculation of the desired header-sizes
            // a twice rendering is needed in order to avoid unwanted overlappings of the header-blocks

            SizeF textExtentTemplate = p_grfx.MeasureString("Äßg_^", m_sysFont);
            float widthLeft = 0, widthCenter = 0, widthRight = 0;
            // Returns the number of header lines and writes the width given to each of the three
            // blocks.
            int lines = CalculateOptimalArrangement(p_grfx, (int)p_PageMargins.Width, string.Format(dataCulture, this.Document.HeaderTextLeft, 88888, 99999), string.Format(dataCulture, this.Document.HeaderTextCenter, 88888, 99999), string.Format(dataCulture, this.Document.HeaderTextRight, 88888, 99999), ref widthLeft, ref widthCenter, ref widthRight);

            // which number of lines must be used in the header-height
            float pageHeaderHeightNeeded = (float)lines * textExtentTemplate.Height;

            // RenderText moves the position passed by ref, so X and Y are set again before each
            // block.
            PointF pagePosition = p_PageMargins.Location;

            // left
            p_HeaderLeft = RenderText(ref m_pageNumber, 
                ref pageLines, 
                p_grfx, 
                new RectangleF(pagePosition.X, pagePosition.Y, widthLeft, pageHeaderHeightNeeded), 
                ref pagePosition, 
                string.Format(dataCulture, this.Document.HeaderTextLeft, 88888, 99999), m_sysFont, StringAlignment.Near);

            pagePosition.X = p_PageMargins.Left + widthLeft;
            pagePosition.Y = p_PageMargins.Top;

            // center
            p_HeaderCenter = RenderText(ref m_pageNumber,
                ref pageLines, 
                p_grfx,
                new RectangleF(pagePosition.X, pagePosition.Y, widthCenter, pageHeaderHeightNeeded),
                ref pagePosition,
                string.Format(dataCulture, this.Document.HeaderTextCenter, 88888, 99999),
                m_sysFont, StringAlignment.Center);

            // The right block is anchored to the right margin and one unit wider than its measured
            // width.
            pagePosition.X = p_PageMargins.Right - widthRight;
            pagePosition.Y = p_PageMargins.Top;

            // right
            p_HeaderRight = RenderText(ref m_pageNumber,
                ref pageLines,
                p_grfx, 
                new RectangleF(pagePosition.X, pagePosition.Y, widthRight + 1, pageHeaderHeightNeeded),
                ref pagePosition, 
                string.Format(dataCulture, this.Document.HeaderTextRight, 88888, 99999),
                m_sysFont, StringAlignment.Far);

            // The body starts below whichever is lowest: the current position or the bottom of any
            // of the three header blocks.
            p_PagePosition.Y = Math.Max(Math.Max(Math.Max(p_HeaderLeft.Rectangle.Bottom, p_PagePosition.Y), p_HeaderCenter.Rectangle.Bottom), p_HeaderRight.Rectangle.Bottom);
        }

		private void RenderFooter(Graphics p_grfx, PageLineArray pageLines, RectangleF p_PageMargins, ref PointF p_PagePosition, ref RenderResultText p_FooterLeft, ref RenderResultText p_FooterCenter, ref RenderResultText p_FooterRight, ref RenderResultLine p_FooterLine)
		{
			SizeF textSizeFooterLeft = p_grfx.MeasureString(string.Format(dataCulture, this.Document.FooterTextLeft, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);
			SizeF textSizeFooterCenter = p_grfx.MeasureString(string.Format(dataCulture, this.Document.FooterTextCenter, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);
			SizeF textSizeFooterRight = p_grfx.MeasureString(string.Format(dataCulture, this.Document.FooterTextRight, 88888, 99999), m_sysFont, Convert.ToInt32(p_PageMargins.Width), RenderResultText.StringFormatWordBreak);

			SizeF cellSizeFooter = new SizeF(p_PageMargins.Width, Math.Max(Math.Max(textSizeFooterLeft.Height, textSizeFooterCenter.Height), textSizeFooterRight.Height));
			// This value is replaced before the method ends, when the footer line is placed.
			p_PagePosition.Y = p_PageMargins.Bottom - cellSizeFooter.Height;

			// the aim of this procedure is to get a calculation of the desired header-sizes
			// a twice rendering is needed in order to avoid unwanted overlappings of the header-blocks
			SizeF textExtentTemplate = p_grfx.MeasureString("Äßg_^", m_sysFont);
			float widthLeft = 0, widthCenter = 0, widthRight = 0;
			int lines = CalculateOptimalArrangement(p_grfx, (int)p_PageMargins.Width, string.Format(dataCulture, this.Document.FooterTextLeft, 88888, 99999), string.Format(dataCulture, this.Document.FooterTextCenter, 88888, 99999), string.Format(dataCulture, this.Document.FooterTextRight, 88888, 99999), ref widthLeft, ref widthCenter, ref widthRight);

			// which number of lines must be used in the header-height
			float pageFooterHeightNeeded = (float)lines * textExtentTemplate.Height;

			PointF pagePosition = p_PageMargins.Location;

			// The footer block ends exactly at the bottom margin. Example: Bottom 1060 with 2
			// lines of 14 puts its top at 1032.
			pagePosition.Y = p_PageMargins.Bottom - pageFooterHeightNeeded;
			p_FooterLeft = RenderText(ref m_pageNumber, 
                ref pageLines, 
                p_grfx, 
                new RectangleF(pagePosition.X, pagePosition.Y, widthLeft + 1, (float)pageFooterHeightNeeded), 
                ref pagePosition,
                string.Format(dataCulture, this.Document.FooterTextLeft, 88888, 99999), m_sysFont, StringAlignment.Near);

			pagePosition.X = p_PageMargins.Left + widthLeft;
			pagePosition.Y = p_PageMargins.Bottom - pageFooterHeightNeeded;
			p_FooterCenter = RenderText(ref m_pageNumber,
                ref pageLines,
                p_grfx, 
                new RectangleF(pagePosition.X, pagePosition.Y, p_PageMargins.Width - widthLeft - widthRight, (float)pageFooterHeightNeeded),
                ref pagePosition,
                string.Format(dataCulture, this.Document.FooterTextCenter, 88888, 99999),
                m_sysFont, StringAlignment.Center);

			pagePosition.X = p_PageMargins.Right - widthRight;
			pagePosition.Y = p_PageMargins.Bottom - pageFooterHeightNeeded;
			p_FooterRight = RenderText(ref m_pageNumber,
                ref pageLines,
                p_grfx,
                new RectangleF(pagePosition.X, pagePosition.Y, widthRight + 1, (float)pageFooterHeightNeeded), 
                ref pagePosition,
                string.Format(dataCulture, this.Document.FooterTextRight, 88888, 99999),
                m_sysFont, StringAlignment.Far);

			p_PagePosition.X = p_PageMargins.Left;
			// The footer line starts at the left margin, one text line above the top of the left
			// footer block, and its width comes from the static FooterLineWidth.
			p_PagePosition.Y = p_FooterLeft.Rectangle.Top - textExtentTemplate.Height;
			p_FooterLine = RenderLine(ref m_pageNumber, ref pageLines, p_PageMargins, ref p_PagePosition, FooterLineWidth);
		}

        #endregion implement the real rendering

	}
}
