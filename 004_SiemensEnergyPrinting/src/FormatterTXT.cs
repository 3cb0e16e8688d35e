/*
 * Turns a Document into plain monospaced text lines and sends them to a modal preview dialog, an
 * embedded preview control, a .txt file or a single string. Each of these paths calls GetAllLines.
 * That method clears per-document state with Reset, then writes a title, an optional chapter
 * heading and a header row under a dash rule, then the body rendered by ASCIIRenderer, then a dash
 * rule and a footer row. The header and footer are as wide as the left column, a four-character
 * gap and the right column together. ParseData measures these widths lazily from the header and
 * footer texts and the top-level document items, then widens them toward LineLength. The document
 * and the widths are cached on the instance, so calls on one instance share this state.
 */
using System;
using System.IO;
using System.Text;
using Siemens.Energy.Printing;
using System.Windows.Forms;
using Siemens.Energy.Printing.CompareDocuments;
using System.Threading;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// One instance serves every output interface; all of them take the same lines from GetAllLines
    /// and differ only in where those lines go.
    /// </summary>
    internal class FormatterTXT : IFormatterToPreviewControl, IFormatterToPreview, IFormatterToFile, IFormatterToString, IFormatter
    {
        /// <summary>
        /// A fixed en-US culture formats the header, footer and title templates, so their numbers
        /// do not follow the UI culture, which is kept separately in currentUICulture for resource
        /// lookup.
        /// </summary>
        protected static CultureInfo dataCulture = new CultureInfo("en-US");

        internal FormatterTXTPreviewControl m_PreviewControl;
        protected Control m_parentControl = null;
        protected Document m_DocumentData = null;
        /// <summary>
        /// Reset sets this to 80 at the start of every GetAllLines, so a value assigned beforehand
        /// is replaced.
        /// </summary>
        protected int m_LineLength = 0;
        protected string m_FilePath = null;
        /// <summary>
        /// Found on the first GetResourceString call and cached; it stays null if no StringTable
        /// resource exists.
        /// </summary>
        protected ResourceManager resources = null;
        protected ArrayList m_arrayHeadingLevel = new ArrayList(10);
        protected CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;

        protected int m_ImageWidthInFile = 1000;

        private int m_NumberOfImages = 0;
        private Hashtable ImageFileNames = new Hashtable();

        public FormatterTXT()
        {
        }

        /// <summary>
        /// Returns the longest single line among the direct children of elementTree, so GetAllLines
        /// can widen the renderer beyond LineLength for text that cannot wrap. Error lines,
        /// headings and parameter rows are split at 80 columns by the renderer's splitter, and
        /// their longest piece counts; a no-break text line counts at its full length; other types
        /// count as 0. For example, a 120-character no-break line gives 120, and the body is then
        /// rendered 120 wide instead of 80.
        /// </summary>
        protected int CalculateMinimumLineLength(Element elementTree)
        {
            int lineLength = 0;
            int maxLineLength = 0;
            LineCollection lineCollection;

            foreach (Element element in elementTree.m_Children)
            {
                lineCollection = new LineCollection();
                switch (element.m_Data.GetDataType())
                {
                    case DataType.TextLine:
                    case DataType.Table:
                    case DataType.TreeNode:
                    case DataType.Image:
                    case DataType.Box:
                    case DataType.NewPage:
                    case DataType.Index:
                    case DataType.Line:
                    case DataType.TextLine1:
                    case DataType.TextLine2:
                    case DataType.Array:
                        maxLineLength = 0;
                        break;
                    case DataType.ErrorLine:
                        ASCIIRenderer.SplitTextLines(((DataTypeErrorLine)element.m_Data).Text, element, lineCollection, 80);
                        break;
                    case DataType.Heading:
                        ASCIIRenderer.SplitTextLines(((DataTypeHeading)element.m_Data).Text, element, lineCollection, 80);
                        break;
                    case DataType.Parameter:
                    case DataType.Parameter1:
                    case DataType.Parameter2:
                        // Name and value are joined by four spaces, the same count as
                        // CharBetweenCols.
                        ASCIIRenderer.SplitTextLines(((DataTypeParameter)element.m_Data).ParameterText + "    " + ((DataTypeParameter)element.m_Data).ValueText, element, lineCollection, 80);
                        break;
                    case DataType.TextLineNoBreak:
                        maxLineLength = ((DataTypeTextLine)element.m_Data).Text.Length;
                        break;
                }

                foreach (string line in lineCollection.Lines)
                    if (line.Length > maxLineLength)
                        maxLineLength = line.Length;

                // The running maximum over all children is the result; an empty child list gives
                // 0.
                if (maxLineLength > lineLength)
                    lineLength = maxLineLength;

            }

            return lineLength;
        }

        /// <summary>
        /// On the first call, finds the first manifest resource of the calling assembly whose name
        /// contains StringTable. It cuts the name at its last dot to get the base name
        /// (A.StringTable.resources becomes A.StringTable) and caches a ResourceManager for it.
        /// Lookups use currentUICulture, so CurrentUICultureName chooses the language.
        /// </summary>
        protected string GetResourceString(string id)
        {
            if (resources == null)
            {
                Assembly assembly = Assembly.GetCallingAssembly();
                string[] manifestNames = assembly.GetManifestResourceNames();

                foreach (string name in manifestNames)
                    if (name.IndexOf("StringTable") >= 0)
                    {
                        string basename = name.Substring(0, name.LastIndexOf("."));
                        resources = new ResourceManager(basename, assembly);
                        break;
                    }
            }

            if (resources != null)
                return resources.GetString(id, currentUICulture);

            // Returned when no StringTable resource exists; resources is still null, so the search
            // runs again on the next call.
            return "Error resource not found 'StringTable'";
        }

        public int LineLength
        {
            get
            {
                return m_LineLength;
            }
            set
            {
                m_LineLength = value;
            }
        }

        int m_MaxCharInLeftCol = 0;
        /// <summary>
        /// A zero value triggers ParseData, which reads m_DocumentData, so this must only be read
        /// after GetAllLines has assigned the document.
        /// </summary>
        private int MaxCharInLeftCol
        {
            get
            {
                if (m_MaxCharInLeftCol == 0)
                    ParseData();

                return m_MaxCharInLeftCol;
            }
        }

        int m_MaxCharInRightCol = 0;

        private int MaxCharInRightCol
        {
            get
            {
                if (m_MaxCharInRightCol == 0)
                    ParseData();
                return m_MaxCharInRightCol;
            }
        }

        /// <summary>
        /// The gap between the left and right columns in the header row, the footer row and the
        /// dash rule.
        /// </summary>
        int m_CharBetweenCols = 4;

        private int CharBetweenCols
        {
            get
            {
                return m_CharBetweenCols;
            }
        }

        /// <summary>
        /// Measures how many characters one item needs in the left and right columns. Boxes are
        /// measured recursively, and each nesting level adds 2 to both columns. Headings need two
        /// characters per level plus their text. Parameters need the name plus one in the left
        /// column and the value in the right. Other types, Parameter2 included, report 0 for both.
        /// Example: a box holding parameter Speed = 1500 gives left 5+1+2 = 8 and right 4+2 = 6.
        /// </summary>
        void ParseData(DataTypeBase element, out int leftColCharacterCount, out int rightColCharacterCount)
        {
            rightColCharacterCount = 0;
            leftColCharacterCount = 0;

            switch (element.GetDataType())
            {
                case DataType.Box:
                    foreach (DataTypeBase subelement in ((DataTypeBox)element).Children)
                    {
                        int itemColCharCount;
                        int itemColCharCount2;

                        ParseData(subelement, out itemColCharCount, out itemColCharCount2);

                        itemColCharCount += 2;
                        itemColCharCount2 += 2;

                        if (leftColCharacterCount < itemColCharCount)
                            leftColCharacterCount = itemColCharCount;

                        if (rightColCharacterCount < itemColCharCount2)
                            rightColCharacterCount = itemColCharCount2;
                    }
                    break;
                case DataType.ErrorLine:
                    leftColCharacterCount = ((DataTypeErrorLine)element).Text.Length;
                    break;
                case DataType.Heading:
                    DataTypeHeading heading = (DataTypeHeading)element;
                    leftColCharacterCount = heading.Level * 2 + heading.Text.Length;
                    break;
                case DataType.Image:
                    break;
                case DataType.Index:
                    break;
                case DataType.NewPage:
                    break;
                case DataType.Parameter:
                case DataType.Parameter1:
                    DataTypeParameter parameter = (DataTypeParameter)element;
                    if (parameter.ParameterText != null)
                        leftColCharacterCount = parameter.ParameterText.Length + 1;
                    if (parameter.ValueText != null)
                        rightColCharacterCount = parameter.ValueText.Length;
                    break;
                case DataType.Table:
                    break;
                case DataType.TextLine:
                case DataType.TextLine1:
                case DataType.TextLine2:
                    break;
                case DataType.TreeNode:
                    break;
                case DataType.Line:
                    break;
            }

        }

        /// <summary>
        /// Each template here and below is formatted with 1 for both arguments, so any {0} and {1}
        /// placeholders read 1.
        /// </summary>
        string HeaderTextLeft
        {
            get { return string.Format(dataCulture, m_DocumentData.HeaderTextLeft, 1, 1); }
        }

        string HeaderTextCenter
        {
            get { return string.Format(dataCulture, m_DocumentData.HeaderTextCenter, 1, 1); }
        }

        string HeaderTextRight
        {
            get { return string.Format(dataCulture, m_DocumentData.HeaderTextRight, 1, 1); }
        }

        string FooterTextLeft
        {
            get { return string.Format(dataCulture, m_DocumentData.FooterTextLeft, 1, 1); }
        }

        string FooterTextCenter
        {
            get { return string.Format(dataCulture, m_DocumentData.FooterTextCenter, 1, 1); }
        }

        string FooterTextRight
        {
            get { return string.Format(dataCulture, m_DocumentData.FooterTextRight, 1, 1); }
        }

        string pageOfPageFormat
        {
            get { return string.Format(dataCulture, m_DocumentData.PageOfPagesFormat, 1, 1); }
        }

        /// <summary>
        /// Grows the cached column widths in two steps. First they must fit the left and right
        /// header and footer texts plus half the centre text and 2 spaces. Then they must fit every
        /// top-level item, measured by the overload above. Widths only increase here, so a new
        /// document gets narrower columns only because Reset zeroes them.
        /// </summary>
        void ParseData()
        {
            if (HeaderTextLeft != null && m_MaxCharInLeftCol < HeaderTextLeft.Length + HeaderTextCenter.Length / 2 + 2)
                m_MaxCharInLeftCol = HeaderTextLeft.Length + HeaderTextCenter.Length / 2 + 2;
            if (FooterTextLeft != null && m_MaxCharInLeftCol < FooterTextLeft.Length + FooterTextCenter.Length / 2 + 2)
                m_MaxCharInLeftCol = FooterTextLeft.Length + FooterTextCenter.Length / 2 + 2;
            if (HeaderTextRight != null && m_MaxCharInRightCol < HeaderTextRight.Length + HeaderTextCenter.Length / 2 + 2)
                m_MaxCharInRightCol = HeaderTextRight.Length + HeaderTextCenter.Length / 2 + 2;
            if (FooterTextRight != null && m_MaxCharInRightCol < FooterTextRight.Length + FooterTextCenter.Length / 2 + 2)
                m_MaxCharInRightCol = FooterTextRight.Length + FooterTextCenter.Length / 2 + 2;

            int itemColCharCount;
            int itemColCharCount2;

            foreach (DataTypeBase dataTypeBase in m_DocumentData.ArrayDocumentData)
            {
                ParseData(dataTypeBase, out itemColCharCount, out itemColCharCount2);

                if (m_MaxCharInLeftCol < itemColCharCount)
                    m_MaxCharInLeftCol = itemColCharCount;

                if (m_MaxCharInRightCol < itemColCharCount2)
                    m_MaxCharInRightCol = itemColCharCount2;
            }

            // Widens both columns one character at a time until left + gap + right reaches
            // LineLength - 2. Example: with LineLength 80, left 20 and right 10, the total is 34 <
            // 78, so 22 rounds run, leaving left 42, right 32 and a total of 78. Each round adds
            // 2, so an odd shortfall ends one character past LineLength - 2.
            while (m_MaxCharInLeftCol + m_CharBetweenCols + m_MaxCharInRightCol < LineLength - 2)
            {
                m_MaxCharInLeftCol++;
                m_MaxCharInRightCol++;
            }
        }

        protected string Title { get { return m_DocumentData.Title; } }
        protected string ChapterHeading { get { return string.Format(dataCulture, m_DocumentData.ChapterHeading, 1, 1); } }
        protected string ListOfTablesTitle { get { return string.Format(dataCulture, m_DocumentData.ListOfTablesTitle, 1, 1); } }
        protected string ListOfImagesTitle { get { return string.Format(dataCulture, m_DocumentData.ListOfImagesTitle, 1, 1); } }

        /// <summary>
        /// Clears the cached document and column widths so the next GetAllLines measures afresh,
        /// and restores the default width of 80.
        /// </summary>
        protected virtual void Reset()
        {
            m_DocumentData = null;
            m_MaxCharInLeftCol = 0;
            m_MaxCharInRightCol = 0;
            for (int i = 0; i < m_arrayHeadingLevel.Count; i++)
                m_arrayHeadingLevel[i] = 0;
            m_LineLength = 80;
        }

        /// <summary>
        /// The single builder used by every output path and by the preview dialog. The document and
        /// the column widths stay cached on this instance until the next call.
        /// </summary>
        internal string[] GetAllLines(Document documentData)
        {
            #region Initialize Doc data
            Reset();
            m_DocumentData = documentData;
            #endregion

            LineCollection lineCollection = new LineCollection();
            StringBuilder line = new StringBuilder();

            // line is still empty here, so this element wraps an empty text line; the title,
            // header and footer lines are all attached to it.
            DataTypeTextLine titleDataTypeTextLine = new DataTypeTextLine(line.ToString());
            Element headerLineElement = new Element(titleDataTypeTextLine);

            #region Header
            string date = "";

            // The dash rule and the header row span left column + gap + right column. charsToFill
            // is the padding left once the three header parts are subtracted.
            string strDashes = new string('-', MaxCharInLeftCol + CharBetweenCols + MaxCharInRightCol);
            int charsToFill = MaxCharInLeftCol + CharBetweenCols + MaxCharInRightCol;

            // With no left header text, the current date and time take its place.
            if (HeaderTextLeft != "")
            {
                charsToFill -= HeaderTextLeft.Length;
            }
            else
            {
                DateTime dt = DateTime.Now;
                // DateTimeFormat may hold several tab-separated formats. Each is applied to the
                // same moment and followed by one space, so the string ends with a space.
                string[] dts = m_DocumentData.DateTimeFormat.Split('\t');
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dts.Length; i++)
                {
                    sb.Append(dt.ToString(dts[i]));
                    sb.Append(" ");
                }
                date = sb.ToString();
                charsToFill -= date.Length;
            }

            if (HeaderTextCenter != null)
                charsToFill -= HeaderTextCenter.Length;

            // With no right header text, the page-of-pages template, formatted with 1 and 1, takes
            // its place.
            if (HeaderTextRight != "")
            {
                charsToFill -= HeaderTextRight.Length;
            }
            else if (pageOfPageFormat != null)
            {
                charsToFill -= pageOfPageFormat.Length;
            }

            StringBuilder title = new StringBuilder();
            if (Title != null)
                title.Append(Title);

            // The title line is appended even when Title is null, as an empty line.
            lineCollection.AppendText(title.ToString(), headerLineElement);

            StringBuilder chapterHeading = new StringBuilder();
            if (ChapterHeading != null)
            {
                chapterHeading.Append(ChapterHeading);
                lineCollection.AppendText(chapterHeading.ToString(), headerLineElement);
            }

            if (HeaderTextLeft != "")
            {
                line.Append(HeaderTextLeft);
            }
            else
            {
                line.Append(date);
            }
            // Padding is split around the centre text: the left side gets half rounded down and
            // the right side the rest. For example, charsToFill 7 gives 3 spaces before and 4
            // after.
            line.Append(new string(' ', charsToFill / 2));
            if (HeaderTextCenter != null)
                line.Append(HeaderTextCenter);
            line.Append(new string(' ', (charsToFill + 1) / 2));

            if (HeaderTextRight != "")
            {
                line.Append(HeaderTextRight);
            }
            else
            {
                line.Append(pageOfPageFormat);
            }

            lineCollection.AppendText(line.ToString(), headerLineElement);
            lineCollection.AppendText(strDashes, headerLineElement);

            #endregion Header

            Element element = new Element(m_DocumentData);
            ASCIIRenderer renderer = new ASCIIRenderer(m_DocumentData);
            // The body is rendered at LineLength or at the longest unbreakable line if that is
            // wider; the header and footer keep their own column widths.
            renderer.LineLength = Math.Max(CalculateMinimumLineLength(element), LineLength);

            renderer.Render(element, lineCollection);

            #region Footer
            
            // The footer uses the same width and padding split, but has no date or page fallback
            // for empty side texts.
            charsToFill = MaxCharInLeftCol + CharBetweenCols + MaxCharInRightCol;

            if (FooterTextLeft != null)
                charsToFill -= FooterTextLeft.Length;
            if (FooterTextCenter != null)
                charsToFill -= FooterTextCenter.Length;
            if (FooterTextRight != null)
                charsToFill -= FooterTextRight.Length;

            line = new StringBuilder();

            if (FooterTextLeft != null)
                line.Append(FooterTextLeft);
            line.Append(new string(' ', charsToFill / 2));
            if (FooterTextCenter != null)
                line.Append(FooterTextCenter);
            line.Append(new string(' ', (charsToFill + 1) / 2));
            if (FooterTextRight != null)
                line.Append(FooterTextRight);

            // A second dash rule separates the body from the footer row.
            lineCollection.AppendText(strDashes, headerLineElement);
            lineCollection.AppendText(line.ToString(), headerLineElement);

            #endregion Footer

            return lineCollection.Lines.ToArray();
        }

        /// <summary>
        /// A localised display name from the StringTable resources, while Name is a fixed label.
        /// </summary>
        public string Text { get { return GetResourceString("FormatterTXT"); } }

        public string Name { get { return "TXT file"; } }

        public string CurrentUICultureName
        {
            get { return currentUICulture.Name; }
            // Throws for a culture name the platform does not know. The value drives resource
            // lookups and the culture the dialog path sets on the thread.
            set { currentUICulture = new CultureInfo(value); }
        }

        /// <summary>
        /// Plain text has no style settings: reads give null and writes are ignored.
        /// </summary>
        public IStyleSettings StyleSettings
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Shows the document in a modal dialog when no parent control is set, otherwise in a
        /// preview control embedded in ParentControlForPreview. An IDocument that is not a Document
        /// becomes null after the cast.
        /// </summary>
        public void Preview(IDocument documentData, IWin32Window owner)
        {
            Document document = documentData as Document;
            if (m_parentControl == null)
            {
                // The formatter's culture is applied to the calling thread before the dialog is
                // built, so its resources load in that language; the thread keeps this culture
                // after the dialog closes.
                Thread.CurrentThread.CurrentUICulture = currentUICulture;
                FormatterTXTPreviewDialog dlg = new FormatterTXTPreviewDialog(this, document);

                Rectangle workingRect = new Rectangle();
                if (owner != null && owner.Handle != IntPtr.Zero)
                    workingRect = Screen.FromHandle(owner.Handle).WorkingArea;
                else
                    workingRect = Screen.PrimaryScreen.WorkingArea;
                dlg.StartPosition = FormStartPosition.Manual;
                // The dialog sits at the top-left of the owner's screen, or of the primary screen.
                // Its width is 4/5 of the working height and its height is 16 pixels less than
                // that height, so a 1000-pixel working height gives 800 by 984.
                dlg.SetDesktopBounds(workingRect.Left, workingRect.Top, 4 * workingRect.Height / 5, workingRect.Height - 16);

                if (owner != null && owner.Handle != IntPtr.Zero)
                    dlg.ShowDialog(owner);
                else
                    dlg.ShowDialog();
            }
            else
            {
                // The embedded control is created once per formatter and reused; later previews
                // only attach it again if it is no longer inside the parent, then replace its
                // lines.
                if (m_PreviewControl == null)
                {
                    m_PreviewControl = new FormatterTXTPreviewControl();
                    m_PreviewControl.m_formatter = this;
                }

                // Contains also finds the control when it is nested deeper inside the parent, and
                // then it is not added again.
                if (!m_parentControl.Contains(m_PreviewControl))
                    m_PreviewControl.AddToParent(m_parentControl);

                m_PreviewControl.m_documentData = document;
                m_PreviewControl.textBox.Lines = this.GetAllLines(m_PreviewControl.m_documentData);
            }
        }

        public Control ParentControlForPreview { get { return m_parentControl; } set { m_parentControl = value; } }

        public string FileExtension { get { return ".txt"; } }

        /// <summary>
        /// Splits the path only at the last directory separator. With none and no colon, the file
        /// goes to the current directory. Any extension is replaced by .txt, e.g. "a.b.c" becomes
        /// "a.b.txt".
        /// </summary>
        public void PrintToFile(string fileName, IDocument documentData)
        {
            string directoryName;
            // For example, out\sub\report.pdf gives directory out\sub, file report.pdf and output
            // out\sub\report.txt.
            int nBackslash = fileName.LastIndexOf(Path.DirectorySeparatorChar);
            if (nBackslash < 0)
                nBackslash = (fileName.IndexOf(':') + 1);

            if (nBackslash > 0)
            {
                directoryName = fileName.Substring(0, nBackslash);
                fileName = fileName.Substring(nBackslash + 1);
            }
            else
            {
                directoryName = Directory.GetCurrentDirectory();
            }

            // A missing target directory is created, including any missing parents, before
            // writing.
            if (directoryName.Length > 0 && !Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);

            if (fileName.LastIndexOf('.') >= 0)
                m_FilePath = directoryName + Path.DirectorySeparatorChar + fileName.Substring(0, fileName.LastIndexOf('.'));
            else
                m_FilePath = directoryName + Path.DirectorySeparatorChar + fileName;

            string[] allLines = GetAllLines(documentData as Document);

            // The file is overwritten rather than appended, and written as UTF-16 with a byte
            // order mark; each line ends with the writer's newline.
            StreamWriter streamWriter = new StreamWriter(m_FilePath + FileExtension, false, Encoding.Unicode);

            for (int i = 0; i < allLines.Length; i++)
            {
                streamWriter.WriteLine(allLines[i]);
            }

            streamWriter.Flush();
            streamWriter.Close();
        }

        public int ImageWidthInFile
        {
            get { return m_ImageWidthInFile; }
            set { m_ImageWidthInFile = value; }
        }

        /// <summary>
        /// Joins the lines with a bare \n and no trailing newline, unlike the file output;
        /// m_FilePath is cleared because no file is involved.
        /// </summary>
        public string PrintToString(IDocument documentData)
        {
            string[] allLines = GetAllLines(documentData as Document);
            m_FilePath = null;

            StringBuilder text = new StringBuilder(allLines.Length * 2);

            for (int i = 0; i < allLines.Length; i++)
            {
                if (i > 0)
                    text.Append("\n");
                text.Append(allLines[i]);
            }

            return text.ToString();
        }
    }
}
