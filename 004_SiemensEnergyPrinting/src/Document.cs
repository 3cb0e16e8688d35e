/*
 * Collects printable elements into the inherited element tree and hands the whole document to a
 * formatter for preview, printing, a file or a string. The constructor fills the titles and
 * formats from the string table of the current UI culture, and callers may overwrite them through
 * the properties afterwards. Each Add method wraps its arguments in a matching element and inserts
 * it, and tables and arrays pass through InsertOmitting first. BeginChapter with EndChapter and
 * BeginBox with EndBox work in pairs: the chapter counter sets heading levels, and the box opens a
 * container in the base structure.
 */
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// The print document: the element tree with its document settings; every output goes through
    /// a formatter.
    /// </summary>
    internal class Document : DocumentElementStructure, IDocument
    {
        #region local data
        /// <summary>
        /// The title is also the file name that SaveAsDialog proposes.
        /// </summary>
        string m_Title = "";
        string m_ChapterHeading = "";
        /// <summary>
        /// InitDefaults fills this string and the six after it, so the constructor leaves none of
        /// them unset.
        /// </summary>
        string m_PageOfPagesFormat;
        string m_DateTimeFormat;
        string m_TableOfContentsTitle;
        string m_ListOfTablesTitle;
        string m_ListOfImagesTitle;
        string m_TableTitlePrefix;
        string m_ImageTitlePrefix;
        string m_ProductName = "";
        /// <summary>
        /// AddIndex passes this value to the index element as its deepest heading level.
        /// </summary>
        int m_HeadingMaxLevel = 4;
        bool m_SuppressSiemensLogo = false;
        DataTypeImage m_Logo;
        /// <summary>
        /// Depth of the open chapter: 0 outside any chapter, raised by BeginChapter and lowered by
        /// EndChapter.
        /// </summary>
        int m_ChapterLevel = 0;
        string m_HeaderTextLeft = "", m_HeaderTextCenter = "", m_HeaderTextRight = "";
        string m_FooterTextLeft = "", m_FooterTextCenter = "", m_FooterTextRight = "";
        #endregion

        public Document()
        {
            // Both list titles are allowed here. InitDefaults can be called again with another
            // culture or with the lists switched off.
            InitDefaults(Thread.CurrentThread.CurrentUICulture.Name, true, true);
        }

        /// <summary>
        /// The customer logo, drawn right-aligned in the page header; null when there is none.
        /// </summary>
        internal DataTypeImage Logo
        {
            get { return m_Logo; }
        }

        #region IDocumentStyleSettings
        /// <summary>
        /// Reads the titles and formats from the string table of the given culture. Returns
        /// whether the culture has its own strings.
        /// </summary>
        public bool InitDefaults(string useUICultureName, bool allowListOfTables, bool allowListOfImages)
        {
            // Each string comes from the provider for the given culture. A list that is not
            // allowed gets an empty title instead of its resource string.
            StringTable.ResourceProvider provider = new StringTable.ResourceProvider(useUICultureName);
            m_TableOfContentsTitle = provider.GetResourceString("TableOfContentsTitle");
            m_ListOfTablesTitle = allowListOfTables ? provider.GetResourceString("ListOfTablesTitle") : "";
            m_ListOfImagesTitle = allowListOfImages ? provider.GetResourceString("ListOfImagesTitle") : "";
            m_PageOfPagesFormat = provider.GetResourceString("PageOfPagesFormat");
            m_DateTimeFormat = provider.GetResourceString("DateTimeFormat");
            m_TableTitlePrefix = provider.GetResourceString("TableTitlePrefix");
            m_ImageTitlePrefix = provider.GetResourceString("ImageTitlePrefix");
            // The titles above are read whatever this returns; false only reports that the culture
            // has no strings of its own.
            return provider.IsLocaleSupported();
        }

        public string Title { get { return m_Title; } set { m_Title = value; } }
        public string ChapterHeading { get { return m_ChapterHeading; } set { m_ChapterHeading = value; } }
        public string PageOfPagesFormat { get { return m_PageOfPagesFormat; } set { m_PageOfPagesFormat = value; } }
        public string DateTimeFormat { get { return m_DateTimeFormat; } set { m_DateTimeFormat = value; } }
        public string TableOfContentsTitle { get { return m_TableOfContentsTitle; } set { m_TableOfContentsTitle = value; } }
        public string ListOfTablesTitle { get { return m_ListOfTablesTitle; } set { m_ListOfTablesTitle = value; } }
        public string ListOfImagesTitle { get { return m_ListOfImagesTitle; } set { m_ListOfImagesTitle = value; } }
        public string TableTitlePrefix { get { return m_TableTitlePrefix; } set { m_TableTitlePrefix = value; } }
        public string ImageTitlePrefix { get { return m_ImageTitlePrefix; } set { m_ImageTitlePrefix = value; } }
        public string ProductName { get { return m_ProductName; } set { m_ProductName = value; } }
        public int HeadingMaxLevel { get { return m_HeadingMaxLevel; } set { m_HeadingMaxLevel = value; } }
        public bool SuppressSiemensLogo { get { return m_SuppressSiemensLogo; } set { m_SuppressSiemensLogo = value; } }

        public Image CustomerLogo
        {
            // Reading gives the bare image; the alignment and zoom stay inside the wrapper.
            get { return m_Logo == null ? null : m_Logo.Image; }
            // Setting null removes the logo. Any other image is wrapped right-aligned, scaled
            // proportionally to fit the page and given no title, the same way LoadCustomerLogo
            // wraps a file.
            set { m_Logo = value == null ? null : new DataTypeImage(value, HorizontalAlignment.Right, Zoom.FitIntoPageProportional, null); }
        }

        public void LoadCustomerLogo(string fileName)
        {
            m_Logo = new DataTypeImage(fileName, HorizontalAlignment.Right, Zoom.FitIntoPageProportional, null);
        }
        #endregion

        #region IDocumentContent
        public string HeaderTextLeft { get { return m_HeaderTextLeft; } set { m_HeaderTextLeft = value; } }
        public string HeaderTextCenter { get { return m_HeaderTextCenter; } set { m_HeaderTextCenter = value; } }
        public string HeaderTextRight { get { return m_HeaderTextRight; } set { m_HeaderTextRight = value; } }
        public string FooterTextLeft { get { return m_FooterTextLeft; } set { m_FooterTextLeft = value; } }
        public string FooterTextCenter { get { return m_FooterTextCenter; } set { m_FooterTextCenter = value; } }
        public string FooterTextRight { get { return m_FooterTextRight; } set { m_FooterTextRight = value; } }

        /// <summary>
        /// The short overloads pass false, so empty columns are kept.
        /// </summary>
        public void AddArray(string[,] data, string title) { AddArray(data, title, false); }
        public void AddArray(string[,] data, string title, bool OmitEmptyColumns)
        {
            InsertOmitting(new DataTypeArray(data, title, OmitEmptyColumns));
        }

        public void AddArrayReference(string[,] data, string title) { AddArrayReference(data, title, false); }
        public void AddArrayReference(string[,] data, string title, bool OmitEmptyColumns)
        {
            InsertOmitting(new DataTypeArray(ref data, title, OmitEmptyColumns));
        }

        public void AddDataSet(DataSet dataSet, int levelDataSetName, int levelTableName) { AddDataSet(dataSet, levelDataSetName, levelTableName, false); }
        /// <summary>
        /// A level of 0 leaves the data set name out; each table follows with its own level.
        /// </summary>
        public void AddDataSet(DataSet dataSet, int levelDataSetName, int levelTableName, bool OmitEmptyColumns)
        {
            // Example: AddDataSet(ds, 1, 2) adds a level-1 heading with ds.DataSetName, then each
            // table of ds with its name at level 2. With levelDataSetName 0, only the tables are
            // added.
            if (levelDataSetName > 0)
                AddHeading(levelDataSetName, dataSet.DataSetName);
            foreach (DataTable table in dataSet.Tables)
                AddTable(table, levelTableName, OmitEmptyColumns);
        }

        public void AddError(string text) { InsertElement(new DataTypeErrorLine(text)); }
        public void AddHeading(int level, string text) { InsertElement(new DataTypeHeading(level, text)); }

        public void AddImage(Image image, HorizontalAlignment align, Zoom zoom, string title)
        {
            InsertElement(new DataTypeImage(image, align, zoom, title));
        }

        public void AddImage(string fileName, HorizontalAlignment align, Zoom zoom, string title)
        {
            InsertElement(new DataTypeImage(fileName, align, zoom, title));
        }

        /// <summary>
        /// The title and the max level are read at this call, so set them before adding the index.
        /// </summary>
        public void AddIndex() { InsertElement(new DataTypeIndex(TableOfContentsTitle, HeadingMaxLevel)); }
        public void AddLine(int width) { InsertElement(new DataTypeLine(width)); }
        public void AddNewPage(Orientation nextOrientation) { InsertElement(new DataTypeNewPage(nextOrientation)); }

        public void AddParameter(string identifierText, string valueText) { InsertElement(new DataTypeParameter(identifierText, valueText)); }
        public void AddParameter(string identifierText, string valueText, FontStyle fontStyle)
        {
            // Each parameter overload picks its own element type: plain, with a font style, or
            // with both a font size and a style.
            InsertElement(new DataTypeParameter1(identifierText, valueText, fontStyle));
        }
        public void AddParameter(string identifierText, string valueText, float fontSize, FontStyle fontStyle)
        {
            InsertElement(new DataTypeParameter2(identifierText, valueText, fontSize, fontStyle));
        }

        public void AddTable(DataTable data) { AddTable(data, 0, false); }
        public void AddTable(DataTable data, bool OmitEmptyColumns) { AddTable(data, 0, OmitEmptyColumns); }
        public void AddTable(DataTable data, int levelTableName) { AddTable(data, levelTableName, false); }
        public void AddTable(DataTable data, int levelTableName, bool OmitEmptyColumns)
        {
            // The flag is set before InsertOmitting, so the element already carries it when its
            // empty columns are handled.
            DataTypeTable table = new DataTypeTable(data, levelTableName);
            table.OmitEmptyColumnsFlag = OmitEmptyColumns;
            InsertOmitting(table);
        }

        /// <summary>
        /// The table is shared, not copied; the shared form keeps no name level.
        /// </summary>
        public void AddTableReference(DataTable data, int levelTableName) { AddTableReference(data, levelTableName, false); }
        public void AddTableReference(DataTable data, int levelTableName, bool OmitEmptyColumns)
        {
            DataTypeTable table = new DataTypeTable(ref data);
            table.OmitEmptyColumnsFlag = OmitEmptyColumns;
            InsertOmitting(table);
        }

        public void AddText(string text) { InsertElement(new DataTypeTextLine(text)); }
        /// <summary>
        /// As with the parameters, the overload decides the element type: plain text, styled text,
        /// or text with a size and a style.
        /// </summary>
        public void AddText(string text, FontStyle fontStyle) { InsertElement(new DataTypeTextLine1(text, fontStyle)); }
        public void AddText(string text, float fontSize, FontStyle fontStyle) { InsertElement(new DataTypeTextLine2(text, fontSize, fontStyle)); }

        /// <summary>
        /// A null parent puts the node into the document, otherwise under that node.
        /// </summary>
        public ITreeNode AddTreeNode(ITreeNode parentNode, Image iconImage, string text, bool expanded)
        {
            DataTypeTreeNode node = new DataTypeTreeNode(iconImage, text, expanded);
            // The parent must be a node returned by AddTreeNode, because any other ITreeNode fails
            // the cast below. Nested nodes go only into their parent's Children.
            if (parentNode == null)
                InsertElement(node);
            else
                ((DataTypeTreeNode)parentNode).Children.Add(node);
            return node;
        }

        public void BeginBox(int borderWidth, HorizontalAlignment horizontalAlign, VerticalAlignment verticalAlign)
        {
            // Opens a container in the base structure. EndBox closes it, so each BeginBox needs a
            // matching EndBox.
            InsertElementContainer(new DataTypeBox(borderWidth, horizontalAlign, verticalAlign));
        }

        public void EndBox() { CloseElementContainer(); }

        /// <summary>
        /// A chapter is a heading one level below the enclosing chapter.
        /// </summary>
        public void BeginChapter(string text)
        {
            // Example: BeginChapter("A") gives a level-1 heading and a nested BeginChapter("B")
            // gives level 2. After one EndChapter, the next BeginChapter again gets level 2,
            // making it a sibling of B.
            m_ChapterLevel++;
            AddHeading(m_ChapterLevel, text);
        }

        /// <summary>
        /// Adds nothing to the document; it only lowers the level for the next chapter heading.
        /// </summary>
        public void EndChapter() { m_ChapterLevel--; }

        /// <summary>
        /// True when the inherited structure holds no top-level elements.
        /// </summary>
        public bool IsEmpty() { return Count == 0; }

        void InsertOmitting(DataTypeBase element)
        {
            // The omit-empty-columns setting is applied while the element is still outside the
            // document.
            element.OmitEmptyColumns();
            InsertElement(element);
        }
        #endregion

        #region IDocument
        public void Preview(IFormatterToPreview Formatter, IWin32Window owner) { Formatter.Preview(this, owner); }
        /// <summary>
        /// No owner window is passed to the formatter.
        /// </summary>
        public void Preview(IFormatterToPreview Formatter) { Formatter.Preview(this, null); }
        public void Print(IFormatterToDevice Formatter) { Formatter.Print(this); }
        public void PrintToFile(string fileName, IFormatterToFile Formatter) { Formatter.PrintToFile(fileName, this); }
        public string PrintToString(IFormatterToString Formatter) { return Formatter.PrintToString(this); }

        /// <summary>
        /// Asks for a file name, proposing the title, and writes the document there.
        /// </summary>
        public void SaveAsDialog(IFormatterToFile Formatter)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // Example: a formatter whose Text is "Text file" and whose FileExtension is ".txt"
                // gives the filter "Text file|*.txt".
                dialog.Filter = Formatter.Text + "|*" + Formatter.FileExtension;
                dialog.FileName = Title;
                // Cancelling writes nothing, and the using block disposes the dialog either way.
                if (dialog.ShowDialog() == DialogResult.OK)
                    Formatter.PrintToFile(dialog.FileName, this);
            }
        }
        #endregion
    }
}
