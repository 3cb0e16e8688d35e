/*
 * Defines the element kinds a printable document is built from: arrays, boxes, error lines,
 * headings, images, index entries, rule lines, page breaks, parameter pairs, tables, text lines
 * and tree nodes. Each element reports its kind through GetDataType, so a consumer can switch on
 * the value and cast to the matching class. Each element implements SearchAndReplaceWhitespaces,
 * which rewrites its own text in place. The box forwards that call to its children, while the
 * index, line and new-page elements ignore it. OmitEmptyColumns does nothing unless overridden.
 * The array and the table override it to prune their data, but only when their flag is true.
 * Constructors that take data by ref keep the caller's object, while the others work on a copy.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;

namespace Siemens.Energy.Printing
{

    /// <summary>
    /// Subclasses must name their DataType and implement in-place text replacement.
    /// OmitEmptyColumns defaults to doing nothing, so it may be called on any element without
    /// checking its kind.
    /// </summary>
    internal abstract class DataTypeBase : IDocumentElement
    {
        public abstract DataType GetDataType();
        public abstract void SearchAndReplaceWhitespaces(string search, string replace);

        /// <summary>
        /// Only the elements holding tabular data, the array and the table, override this.
        /// </summary>
        public virtual void OmitEmptyColumns()
        {
                return;
        }
    
    }

    internal class DataTypeArray : DataTypeBase
    {
        #region local data
        /// <summary>
        /// Grid whose first dimension is rows and second is columns. OmitEmptyColumns may replace
        /// it with a smaller array, after which earlier references to Data no longer track this
        /// element.
        /// </summary>
        string[,] m_Data;
        string m_Title;
        /// <summary>
        /// Fixed at construction. OmitEmptyColumns does nothing while it is false.
        /// </summary>
        bool m_bOmitEmptyColumns = false;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Array;
        }
        #endregion
        #endregion

        #region implementation
        #region constructors
        public DataTypeArray(string[,] data, string title, bool OmitEmptyColumns)
        {
            // Clone makes a new array holding the same string references. Strings are immutable,
            // so replacements made here never reach the caller's array.
            m_Data = (string[,])data.Clone();
            m_bOmitEmptyColumns = OmitEmptyColumns;
            m_Title = title;
        }

        /// <summary>
        /// Keeps the caller's own array, so SearchAndReplaceWhitespaces edits it in place and the
        /// caller sees the new text. This lasts until OmitEmptyColumns swaps in a new array.
        /// </summary>
        public DataTypeArray(ref string[,] data, string title, bool OmitEmptyColumns)
        {
            m_Data = data;
            m_bOmitEmptyColumns = OmitEmptyColumns;
            m_Title = title;
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // GetUpperBound is inclusive, hence <=. Null and empty cells are skipped, so a null
            // cell stays null instead of reaching Replace.
            for (int i = 0; i <= m_Data.GetUpperBound(0); i++)
                for (int j = 0; j <= m_Data.GetUpperBound(1); j++)
                    if (!string.IsNullOrEmpty(m_Data[i,j]))
                    {
                        m_Data[i,j] = m_Data[i,j].Replace(search, replace);
                    }
        }
        #endregion    

        #region properties
        /// <summary>
        /// Returns the live array, not a copy, so edits through it change this element.
        /// </summary>
        public string[,] Data
        {
            get { return m_Data; }
        }

        public string Title
        {
            get { return m_Title; }
        }
        #endregion
        #region overrides
        /// <summary>
        /// Filters row by row and keeps every column. A row survives when any cell from column 1
        /// onward is non-empty. Example: for rows {"a","",""}, {"b","x",""} and {"","","y"}, only
        /// the second and third are kept, giving a 2 by 3 array.
        /// </summary>
        public override void OmitEmptyColumns()
        {
            if (m_bOmitEmptyColumns)
            {
                System.Collections.Generic.IList<int> lstFilled = new System.Collections.Generic.List<int>();
                lstFilled.Clear();
                //this is row-based
                for (int i = 0; i < Data.GetLength(0); i++)
                {
                    bool bEmpty = true;
                    // Starting at 1 leaves column 0 out of the test, so a row whose only content
                    // is in column 0 counts as empty.
                    for (int j = 1; j < Data.GetLength(1); j++)
                    {
                        if (!string.IsNullOrEmpty((string)Data.GetValue(i, j)))
                        {
                            bEmpty = false;
                        }
                    }
                    if (bEmpty == false)
                    {
                        // Each row index is visited once, in ascending order, so lstFilled holds
                        // no duplicates and newData keeps the original row order.
                        if (!lstFilled.Contains(i))
                            lstFilled.Add(i);
                    }
                }

                //this is row-based
                string[,] newData;
                // The column count is unchanged. If no row qualifies, the result has zero rows.
                newData = new string[lstFilled.Count, Data.GetLength(1)];
                for (int i = 0; i < newData.GetLength(0); i++)
                {
                    for (int j = 0; j < newData.GetLength(1); j++)
                    {
                        newData[i, j] = Data[lstFilled[i], j];
                    }
                }
                // Replaces the reference rather than editing in place, so an array passed by ref
                // to the constructor is left unfiltered.
                m_Data = newData;
            }
        }
        #endregion

    #endregion

    }


    /// <summary>
    /// Summary description for DataTypeBox.
    /// </summary>
    internal class DataTypeBox : DataTypeBase, IDocumentElementContainer
    {
        #region local data
        /// <summary>
        /// Children are kept in insertion order. Add accepts any IDocumentElement, but
        /// SearchAndReplaceWhitespaces casts each child to DataTypeBase.
        /// </summary>
        ArrayList m_Children = new ArrayList();
        int m_borderWidth;
        HorizontalAlignment m_hAlign;
        VerticalAlignment m_vAlign;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Box;
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // The typed foreach casts each child, so every child must derive from DataTypeBase or
            // an InvalidCastException is thrown. Nested boxes recurse through this same method.
            foreach (DataTypeBase element in Children)
            {
                element.SearchAndReplaceWhitespaces(search, replace);
            }
        }
        #endregion
        #endregion

        #region implementation
        #region constructors
        public DataTypeBox(int p_borderWidth, HorizontalAlignment p_hAlign, VerticalAlignment p_vAlign)
            : base()
        {
            m_borderWidth = p_borderWidth;
            m_hAlign = p_hAlign;
            m_vAlign = p_vAlign;
        }
        #endregion
        #endregion
        #region properties
        public int BorderWidth
        {
            get { return m_borderWidth; }
        }

        public HorizontalAlignment HorizontalAlign
        {
            get { return m_hAlign; }
        }

        public VerticalAlignment VerticalAlign
        {
            get { return m_vAlign; }
        }
        #endregion
        #region IDocumentElementContainer
        /// <summary>
        /// Appends without checks, so null and duplicate entries are accepted.
        /// </summary>
        public void Add(IDocumentElement element)
        {
            m_Children.Add(element);
        }

        public int Count
        {
            get { return m_Children.Count; }
        }

        public ArrayList Children
        {
            get { return m_Children; }
        }

        /// <summary>
        /// Returns the most recently added child. On an empty box the index becomes -1 and
        /// ArrayList throws ArgumentOutOfRangeException.
        /// </summary>
        public IDocumentElement GetLastElement()
        {
            return m_Children[m_Children.Count - 1] as IDocumentElement;
        }

        public void Clear()
        {
            m_Children.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeErrorLine.
    /// </summary>
    internal class DataTypeErrorLine : DataTypeBase
    {
        #region local data
        string m_Text;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.ErrorLine;
        }
        #endregion
        #region constructor
        public DataTypeErrorLine(string text)
        {
            m_Text = text;

        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // m_Text must not be null here, or Replace throws a NullReferenceException.
            m_Text = m_Text.Replace(search, replace);
        }
        #endregion
        #endregion

        #region properties
        public string Text
        {
            get { return m_Text; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeHeading.
    /// </summary>
    internal class DataTypeHeading : DataTypeBase
    {
        #region local data
        int m_Level;
        string m_Text;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Heading;
        }
        #endregion
        #region constructor
        public DataTypeHeading(int level, string text)
        {
            m_Level = level;
            m_Text = text;
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // Same precondition as the other text elements: a null heading text throws.
            m_Text = m_Text.Replace(search, replace);
        }
        #endregion
        #endregion
        #region properties
        public int Level
        {
            get { return m_Level; }
        }

        public string Text
        {
            get { return m_Text; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeImage.
    /// </summary>
    internal class DataTypeImage : DataTypeBase
    {
        #region local data
        string m_FileName;
        Image m_Image;
        /// <summary>
        /// A width of 0 marks the size as not yet measured. ImageSize fills it from Image on first
        /// read.
        /// </summary>
        Size m_ImageSize = new Size(0, 0);

        private HorizontalAlignment m_Align;
        private Zoom m_Zoom;
        private string m_Title;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Image;
        }
        #endregion
        #region constructors
        /// <summary>
        /// Only the path is stored here; the bitmap is loaded later by the Image property.
        /// </summary>
        public DataTypeImage(string FileName,
            HorizontalAlignment p_Align, Zoom p_Zoom, string title)
        {
            m_Align = p_Align;
            m_FileName = FileName;
            m_Zoom = p_Zoom;
            m_Title = title;
        }

        public DataTypeImage(
            Image image,
            HorizontalAlignment align, Zoom zoom, string title)
        {
            m_Align = align;
            m_Image = image;
            m_Zoom = zoom;
            m_Title = title;
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // Title is optional, so null is skipped. The file name is never altered.
            if (m_Title != null)
            {
                m_Title = m_Title.Replace(search, replace);
            }
        }
        #endregion
        #endregion
        #region implementation
        #region properties
        public string FileName
        {
            get { return m_FileName; }
        }

        public Size ImageSize
        {
            get
            {
                // First access loads the image through the Image property and caches its width and
                // height. Later reads return the cached size without touching the image.
                if (m_ImageSize.Width == 0)
                {
                    m_ImageSize.Width = Image.Width;
                    m_ImageSize.Height = Image.Height;
                }
                return m_ImageSize;
            }
        }

        public Image Image
        {
            get
            {
                // Loaded on first access and cached in m_Image. An image passed to the second
                // constructor is returned as is, and the path is never consulted.
                if (m_Image == null)
                {
                    // A null or missing path falls back to a placeholder picture in a pics folder
                    // beside the assembly. If that file is missing too, the Bitmap constructor
                    // throws.
                    if (FileName != null && File.Exists(FileName))
                        m_Image = new Bitmap(FileName);
                    else
                    {
                        FileInfo info = new FileInfo(GetType().Assembly.Location);
                        m_Image = new Bitmap(info.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "dummy.gif");
                    }
                }
                return m_Image;
            }
        }

        public HorizontalAlignment Align
        {
            get { return m_Align; }
        }

        public Zoom Zoom
        {
            get { return m_Zoom; }
        }

        public string Title
        {
            get { return m_Title; }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeIndex.
    /// </summary>
    internal class DataTypeIndex : DataTypeBase
    {
        /// <summary>
        /// Static, so one value is shared by every index element. Each call of the two-argument
        /// constructor overwrites it for all instances. It stays 4 until such a call happens.
        /// </summary>
        private static int m_MaxLevel = 4;

        #region local data
        string m_Text;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Index;
        }
        #endregion

        #region constructors
        public DataTypeIndex(string text, int maxLevel)
        {
            m_Text = text;
            m_MaxLevel = maxLevel;
        }

        /// <summary>
        /// Leaves Text null and MaxLevel unchanged.
        /// </summary>
        public DataTypeIndex()
        {
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // do not search and replace!
        }
        #endregion
        #endregion

        #region properties
        public static int MaxLevel
        {
            get { return m_MaxLevel; }
        }

        public string Text
        {
            get { return m_Text; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeLine.
    /// </summary>
    internal class DataTypeLine : DataTypeBase
    {
        #region local data
        int m_Width;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Line;
        }
        #endregion
        #region constructors
        /// <summary>
        /// The width is stored as given, with no range check.
        /// </summary>
        public DataTypeLine(int p_Width)
        {
            m_Width = p_Width;
        }
        #endregion
        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // do not search and replace!
        }
        #endregion
        #endregion
        #region properties
        public int Width
        {
            get { return m_Width; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeNewPage.
    /// </summary>
    internal class DataTypeNewPage : DataTypeBase
    {
        #region local data
        /// <summary>
        /// Keeps Orientation.Current when the parameterless constructor is used.
        /// </summary>
        Orientation m_NextOrientation = Orientation.Current;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.NewPage;
        }
        #endregion
        #region constructors
        public DataTypeNewPage()
        {
        }

        public DataTypeNewPage(Orientation nextOrientation)
        {
            m_NextOrientation = nextOrientation;
        }
        #endregion
        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // do not search and replace!
        }
        #endregion
        #endregion
        #region properties
        public Orientation NextOrientation
        {
            get { return m_NextOrientation; }
        }
        #endregion

    }

    /// <summary>
    /// Summary description for DataTypeParameter.
    /// </summary>
    internal class DataTypeParameter : DataTypeBase
    {
        #region local data
        string m_ParameterText;
        string m_ValueText;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Parameter;
        }
        #endregion
        #region constructors
        public DataTypeParameter(string parameterText, string valueText)
        {
            m_ParameterText = parameterText;
            m_ValueText = valueText;
        }
        #endregion
        #region overridables
        /// <summary>
        /// Both texts must be non-null. Parameter1 and Parameter2 inherit this method unchanged.
        /// </summary>
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            m_ParameterText = m_ParameterText.Replace(search, replace);
            m_ValueText = m_ValueText.Replace(search, replace);
        }
        #endregion
        #endregion
        #region properties
        public string ParameterText
        {
            get { return m_ParameterText; }
        }

        public string ValueText
        {
            get { return m_ValueText; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeParameter1.
    /// </summary>
    internal class DataTypeParameter1 : DataTypeParameter
    {
        #region local data
        FontStyle m_FontStyle;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Parameter1;
        }
        #endregion
        #region constructors
        public DataTypeParameter1(string parameterText, string valueText, FontStyle fontStyle)
            : base(parameterText, valueText)
        {
            m_FontStyle = fontStyle;
        }
        #endregion
        #endregion
        #region properties
        public FontStyle FontStyle
        {
            get { return m_FontStyle; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeParameter2.
    /// </summary>
    internal class DataTypeParameter2 : DataTypeParameter1
    {
        #region local data
        float m_FontSize;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Parameter2;
        }
        #endregion
        #region constructors
        /// <summary>
        /// The argument order differs from the base: font size comes before font style, and the
        /// base receives only the style.
        /// </summary>
        public DataTypeParameter2(string parameterText, string valueText, float fontSize, FontStyle fontStyle)
            : base(parameterText, valueText, fontStyle)
        {
            m_FontSize = fontSize;
        }
        #endregion
        #endregion
        #region properties
        public float FontSize
        {
            get { return m_FontSize; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeTable.
    /// </summary>
    internal class DataTypeTable : DataTypeBase
    {
        #region local data
        /// <summary>
        /// Holds either a private copy or the caller's own table, depending on the constructor.
        /// Text replacement and column pruning both modify it in place.
        /// </summary>
        DataTable m_Data;
        /// <summary>
        /// Defaults to 0 and is set only by the constructor that takes levelTableName.
        /// </summary>
        private int m_levelTableName = 0;
        /// <summary>
        /// Set only through OmitEmptyColumnsFlag, so pruning stays off unless a caller sets it
        /// before OmitEmptyColumns runs.
        /// </summary>
        private bool m_bOmitEmptyColumns = false;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.Table;
        }
        #endregion
        #region constructors
        public DataTypeTable(DataTable data)
        {
            // DataTable.Copy duplicates schema and rows, so later edits never reach the caller's
            // table.
            m_Data = data.Copy();
        }

        /// <summary>
        /// Shares the caller's table, so text replacement and column removal are visible to the
        /// caller.
        /// </summary>
        public DataTypeTable(ref DataTable data)
        {
            m_Data = data;
        }

        #endregion
        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            foreach (DataColumn col in m_Data.Columns)
            {
                // Read-only columns are unlocked for the writes below and locked again afterwards,
                // so the column keeps its original flag.
                bool bReadOnly = col.ReadOnly;
                if (bReadOnly)
                    col.ReadOnly = false;

                // The caption is rewritten for every column, whatever its data type. ColumnName,
                // which is used for lookups, stays untouched.
                col.Caption = col.Caption.Replace(search, replace);

                // only process string columns
                if (col.DataType == typeof(string))
                {
                    foreach (DataRow row in m_Data.Rows)
                    {
                        // Each cell passes through ToString, so a DBNull cell in a string column
                        // comes back as an empty string.
                        row[col] = row[col].ToString().Replace(search, replace);
                    }
                }

                if (bReadOnly)
                    col.ReadOnly = true;
            }
        }
        #endregion
        #endregion

        #region implementation
        public DataTypeTable(DataTable data, int levelTableName)
        {
            m_Data = data.Copy();
            m_levelTableName = levelTableName;
        }
        #endregion

        #region properties
        public DataTable Data
        {
            get { return m_Data; }
        }

        public int LevelTableName
        {
            get { return m_levelTableName; }
        }
        public bool OmitEmptyColumnsFlag
        {
            get { return m_bOmitEmptyColumns; }
            set { m_bOmitEmptyColumns = value; }
        }
        #endregion

        #region overrides
        /// <summary>
        /// Tests each column of a snapshot copy and removes the empty ones from the live table by
        /// name. Enumerating the copy lets Remove run without changing the collection being
        /// iterated. Example: columns A("1","2"), B(DBNull,"") and C("","x") leave A and C.
        /// </summary>
        public override void OmitEmptyColumns()
        {
            if (m_bOmitEmptyColumns)
            {
                DataTable dt = new DataTable();
                dt = this.Data.Copy();

                //this is column base
                foreach (DataColumn column in dt.Columns)
                {
                    // A cell counts as empty when its ToString is empty, which includes DBNull.
                    // With no rows, bEmpty stays true, so every column of a row-less table is
                    // removed.
                    bool bEmpty = true;
                    foreach (DataRow row in dt.Rows)
                    {
                        object o = row[column];
                        string s = o.ToString();
                        if (!string.IsNullOrEmpty(s))
                        {
                            bEmpty = false;
                            break;
                        }
                    }
                    if (bEmpty == true)
                    {
                        string m = column.ColumnName.ToString();
                        Data.Columns.Remove(m);
                    }
                }
            }
        }
        #endregion



      }

    /// <summary>
    /// Summary description for DataTypeTextLine.
    /// </summary>
    internal class DataTypeTextLine : DataTypeBase
    {
        #region local data
        string m_Text;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.TextLine;
        }
        #endregion
        #region constructors
        public DataTypeTextLine(string text)
        {
            m_Text = text;
        }
        #endregion
        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // Inherited by TextLine1, TextLine2 and TextLineNoBreak, which add only formatting
            // data. A null text throws here.
            m_Text = m_Text.Replace(search, replace);
        }
        #endregion
        #endregion
        #region properties
        public string Text
        {
            get { return m_Text; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeTextLine1.
    /// </summary>
    internal class DataTypeTextLine1 : DataTypeTextLine
    {
        #region local data
        FontStyle m_FontStyle;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.TextLine1;
        }
        #endregion
        #region constructors
        public DataTypeTextLine1(string text, FontStyle fontStyle)
            : base(text)
        {
            m_FontStyle = fontStyle;
        }
        #endregion
        #endregion
        #region properties
        public FontStyle FontStyle
        {
            get { return m_FontStyle; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeTextLine2.
    /// </summary>
    internal class DataTypeTextLine2 : DataTypeTextLine1
    {
        #region local data
        float m_FontSize;
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.TextLine2;
        }
        #endregion
        #region constructors
        public DataTypeTextLine2(string text, float fontSize, FontStyle fontStyle)
            : base(text, fontStyle)
        {
            m_FontSize = fontSize;
        }
        #endregion
        #endregion
        #region properties
        public float FontSize
        {
            get { return m_FontSize; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DataTypeTextLineNoBreak.
    /// </summary>
    internal class DataTypeTextLineNoBreak : DataTypeTextLine
    {
        #region implementation
        #region overrides
        /// <summary>
        /// Differs from its base only in the kind it reports, so consumers can tell it apart solely
        /// through GetDataType.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataType.TextLineNoBreak;
        }
        #endregion
        #region constructors
        public DataTypeTextLineNoBreak(string text)
            : base(text)
        {
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Summary description for TreeNode.
    /// </summary>
    internal class DataTypeTreeNode : DataTypeBase, ITreeNode
    {
        #region local data
        Image m_Image;
        string m_Text;
        bool m_Expanded;
        /// <summary>
        /// Exposed through Children for callers to fill; nothing in this class adds to it.
        /// </summary>
        ArrayList m_Children = new ArrayList();
        #endregion

        #region implementation
        #region overrides
        public override DataType GetDataType()
        {
            return DataType.TreeNode;
        }
        #endregion
        #region constructors
        /// <summary>
        /// Goes through the property setters, which simply store the values.
        /// </summary>
        public DataTypeTreeNode(Image icon, string text, bool expanded)
        {
            Image = icon;
            Text = text;
            Expanded = expanded;
        }
        #endregion
        #endregion
        #region properties
        public Image Image
        {
            set { m_Image = value; }
            get { return m_Image; }
        }

        public string Text
        {
            set { m_Text = value; }
            get { return m_Text; }
        }

        public bool Expanded
        {
            set { m_Expanded = value; }
            get { return m_Expanded; }
        }

        public ArrayList Children
        {
            get { return m_Children; }
        }
        #endregion

        #region overridables
        public override void SearchAndReplaceWhitespaces(string search, string replace)
        {
            // Only this node's own Text is rewritten; the Children list is not visited. A null
            // Text throws.
            Text = Text.Replace(search, replace);
        }
        #endregion
    }
}
