/*
 * Public contract for filling a document with content in reading order, from headings and text
 * through tables, images and trees to page breaks and an index. Many members come as overload
 * families that add a font size, a font style or an empty-column option to a basic form. Boxes and
 * chapters are opened and closed by paired Begin and End calls. Header and footer texts are set as
 * properties, apart from the body content.
 */
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Printing
{
    [ComVisible(false)]
    public interface IDocumentContent : IDocumentStyleSettings
    {
        void AddArray(string[,] data, string title);
        void AddArray(string[,] data, string title, bool OmitEmptyColumns);
        void AddArrayReference(string[,] data, string title);
        void AddArrayReference(string[,] data, string title, bool OmitEmptyColumns);
        void AddDataSet(DataSet dataSet, int levelDataSetName, int levelTableName);
        void AddDataSet(DataSet dataSet, int levelDataSetName, int levelTableName, bool OmitEmptyColumns);
        void AddError(string text);
        /// <summary>
        /// The level is a plain int with no range stated here. The ASCII renderer numbers headings
        /// from level 1 and throws for lower levels.
        /// </summary>
        void AddHeading(int level, string text);
        void AddImage(Image image, HorizontalAlignment align, Zoom zoom, string title);
        void AddImage(string fileName, HorizontalAlignment align, Zoom zoom, string title);
        void AddIndex();
        void AddLine(int width);
        void AddNewPage(Orientation nextOrientation);
        void AddParameter(string identifierText, string valueText);
        void AddParameter(string identifierText, string valueText, FontStyle fontStyle);
        void AddParameter(string identifierText, string valueText, float fontSize, FontStyle fontStyle);
        void AddTable(DataTable data);
        void AddTable(DataTable data, bool OmitEmptyColumns);
        void AddTable(DataTable data, int levelTableName);
        void AddTable(DataTable data, int levelTableName, bool OmitEmptyColumns);
        void AddTableReference(DataTable data, int levelTableName);
        void AddTableReference(DataTable data, int levelTableName, bool OmitEmptyColumns);
        void AddText(string text);
        void AddText(string text, FontStyle fontStyle);
        void AddText(string text, float fontSize, FontStyle fontStyle);
        /// <summary>
        /// Returns the new node, which can be passed as parentNode in later calls to build nested
        /// trees.
        /// </summary>
        ITreeNode AddTreeNode(ITreeNode parentNode, Image iconImage, string text, bool expanded);
        void BeginBox(int borderWidth, HorizontalAlignment horizontalAlign, VerticalAlignment verticalAlign);
        void EndBox();
        void BeginChapter(string text);
        void EndChapter();
        /// <summary>
        /// Lets callers check whether anything was added before printing.
        /// </summary>
        bool IsEmpty();

        string FooterTextCenter { get; set; }
        string FooterTextLeft { get; set; }
        string FooterTextRight { get; set; }
        string HeaderTextCenter { get; set; }
        string HeaderTextLeft { get; set; }
        string HeaderTextRight { get; set; }
    }
}
