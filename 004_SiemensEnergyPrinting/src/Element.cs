/*
 * Turns a print document's flat list of data items into a tree used for comparing documents.
 * Headings nest the items that follow them until a heading of the same or a higher level appears,
 * and boxes and tree nodes nest their own child lists. Tables and string arrays become rows of
 * framed plain-text lines. The root constructor walks the document once through InitTree, which
 * recurses through Add and the other constructors while a ref parameter carries the last index
 * item found. After the tree is built, InitIndex fills that index item with indented heading
 * lines. CompareResult and CloneAsMissing act on whole subtrees.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Collections;
using Siemens.Energy.Printing;

namespace Siemens.Energy.Printing
{
    namespace CompareDocuments
    {
        class Element
        {
            /// <summary>
            /// CloneAsMissing leaves this unset on the copies it makes.
            /// </summary>
            internal Element m_Related;
            /// <summary>
            /// The data item this node stands for; it is null only for the root built from a
            /// Document, since every other constructor assigns it.
            /// </summary>
            internal DataTypeBase m_Data;
            /// <summary>
            /// Level that ends this node's run of nested items: InitTree returns at the first
            /// heading whose level is at most this value. It is -1 for plain items and tree nodes,
            /// so any heading of level 0 or more nests there, and it stays 0 for the root and for
            /// boxes.
            /// </summary>
            private int m_HeadingLevel;
            /// <summary>
            /// Starts as Invalid until a comparison assigns a result.
            /// </summary>
            private CompareResults m_CompareResult = CompareResults.Invalid;
            /// <summary>
            /// Nested items in document order; table and array output is flattened into text-line
            /// children here rather than nested.
            /// </summary>
            internal List<Element> m_Children = new List<Element>();

            internal enum CompareResults
            {
                Equal,
                Unique,
                Missing,
                Modified,
                Invalid
            }

            /// <summary>
            /// Setting a result pushes the same value down the whole subtree, so marking a heading
            /// Modified also marks every item beneath it; a later assignment to a child can still
            /// override it.
            /// </summary>
            internal CompareResults CompareResult
            {
                get
                {
                    return m_CompareResult;
                }
                set
                {
                    m_CompareResult = value;
                    foreach (Element e in m_Children)
                    {
                        e.CompareResult = value;
                    }
                }
            }

            /// <summary>
            /// Builds the root from the document's data list, starting at heading level 0 so that a
            /// heading of level 1 or more opens a nested section. Only this constructor fills the
            /// index, and it does so after the whole tree exists, because the index lists headings
            /// that may come after the index item itself.
            /// </summary>
            public Element(Document document)
            {
                Element indexElement = null;
                InitTree(document.ArrayDocumentData, 0, ref indexElement);
                if (indexElement != null)
                {
                    InitIndex(indexElement, m_Children);
                }
            }
            
            /// <summary>
            /// A box nests its own child list; the index reference is passed through so that an
            /// index item inside a box is still found by the root.
            /// </summary>
            public Element(DataTypeBox box, ref Element indexElementReference)
            {
                m_Data = box;
                InitTree(box.Children, 0, ref indexElementReference);
            }

            /// <summary>
            /// Records itself as the index target; if the document holds more than one index item,
            /// the last one reached wins, since each one overwrites the reference.
            /// </summary>
            public Element(DataTypeIndex index, ref Element indexElementReference)
            {
                m_Data = index;
                indexElementReference = this;
            }

            public Element(DataTypeBase data)
            {
                m_Data = data;
                m_HeadingLevel = -1;
            }

            /// <summary>
            /// Takes the heading's level so that InitTree, called on this node by Add, stops at the
            /// next heading of the same or a higher level (a lower or equal number).
            /// </summary>
            public Element(DataTypeHeading data)
            {
                m_Data = data;
                m_HeadingLevel = data.Level;
            }

            /// <summary>
            /// A tree node nests its own child list with level -1, and passes the index reference
            /// through as boxes do.
            /// </summary>
            public Element(DataTypeTreeNode data, ref Element indexElementReference)
            {
                m_Data = data;
                m_HeadingLevel = -1;
                InitTree(data.Children, 0, ref indexElementReference);
            }

            /// <summary>
            /// Adds the heading as a child, then lets that child consume the following items;
            /// returns the index of the first item the child did not take, or Count at the end of
            /// the list.
            /// </summary>
            private int Add(DataTypeHeading heading, ArrayList dataArray, int startindex, ref Element indexElementReference)
            {
                Element element = new Element(heading);
                m_Children.Add(element);
                return element.InitTree(dataArray, startindex, ref indexElementReference);
            }

            /// <summary>
            /// Consumes items from startindex and returns where it stopped: at a heading whose
            /// level is at most this node's heading level, or at the end of the list. Example with
            /// root level 0 and items [H1 a, text, H2 b, text, H1 c]: H1 a takes index 1, H2 b
            /// takes 3 and stops at 4 because 1 &lt;= 2, H1 a also stops at 4, and the root then
            /// adds H1 c as its next child.
            /// </summary>
            private int InitTree(System.Collections.ArrayList dataArray, int startindex, ref Element indexElementReference)
            {
                for (; startindex < dataArray.Count; startindex++)
                {
                    DataTypeBase lineData = (DataTypeBase)dataArray[startindex];

                    switch (lineData.GetDataType())
                    {
                        case DataType.Heading:
                            DataTypeHeading h = (DataTypeHeading)lineData;
                            if (h.Level <= m_HeadingLevel)
                            {
                                // This heading belongs to an enclosing level, so it is left for
                                // the caller to process.
                                return startindex;
                            }
                            // Subtracting one makes the loop's increment land exactly on the item
                            // where the nested heading stopped, so that item is examined again at
                            // this level.
                            startindex = Add(h, dataArray, startindex + 1, ref indexElementReference) - 1;
                            break;
                        case DataType.Box:
                            m_Children.Add(new Element((DataTypeBox)lineData, ref indexElementReference));
                            break;
                        case DataType.Index:
                            m_Children.Add(new Element((DataTypeIndex)lineData, ref indexElementReference));
                            break;
                        case DataType.TreeNode:
                            m_Children.Add(new Element((DataTypeTreeNode)lineData, ref indexElementReference));
                            break;
                        case DataType.Table:
                        {
                            DataTypeTable table = lineData as DataTypeTable;
                            // -1 marks a width not yet computed; each bool or non-string column
                            // computes its width once, on its first non-null value.
                            int[] columnWidth = new int[table.Data.Columns.Count];
                            for (int i = 0; i < columnWidth.Length; i++)
                            {
                                columnWidth[i] = -1;
                            }
                            // Indexed [column, row], with row 0 holding the captions, which is the
                            // layout SplitArray expects; tabs are replaced by two spaces.
                            string[,] cells = new string[table.Data.Columns.Count, table.Data.Rows.Count + 1];
                            for (int column = 0; column < table.Data.Columns.Count; column++)
                            {
                                cells[column, 0] = table.Data.Columns[column].Caption.Replace("\t", "  ");
                            }
                            for (int row = 0; row < table.Data.Rows.Count; row++)
                            {
                                for (int column = 0; column < table.Data.Columns.Count; column++)
                                {
                                    if (table.Data.Rows[row][column] == DBNull.Value)
                                    {
                                        // Null cells stay empty and are not given any alignment
                                        // padding.
                                        cells[column, row + 1] = "";
                                    }
                                    else if (table.Data.Columns[column].DataType == typeof(bool))
                                    {
                                        // A bool column is as wide as its caption, but at least 3.
                                        // Example: caption "On" gives width 3, so true becomes one
                                        // space plus X, centred under the caption.
                                        if (columnWidth[column] < 0)
                                        {
                                            columnWidth[column] = CalculateStringWidth(cells[column, 0]);
                                            if (columnWidth[column] < 3)
                                            {
                                                columnWidth[column] = 3;
                                            }
                                        }
                                        if ((bool)table.Data.Rows[row][column])
                                        {
                                            cells[column, row + 1] = new string(' ', (columnWidth[column] - 1) / 2) + "X";
                                        }
                                        else
                                        {
                                            cells[column, row + 1] = new string(' ', (columnWidth[column] - 1) / 2) + " ";
                                        }
                                    }
                                    else if (table.Data.Columns[column].DataType == typeof(String))
                                    {
                                        cells[column, row + 1] = table.Data.Rows[row][column].ToString().Replace("\t", "  ");
                                    }
                                    else
                                    {
                                        // Other types are right-aligned. The width is the widest
                                        // of the caption and every value in the column, and each
                                        // value is padded on the left to that width. Example:
                                        // caption Qty with values 5 and 120 gives width 3, so 5
                                        // becomes two spaces plus 5.
                                        if (columnWidth[column] < 0)
                                        {
                                            columnWidth[column] = CalculateStringWidth(cells[column, 0]);
                                            for (int otherRow = 0; otherRow < table.Data.Rows.Count; otherRow++)
                                            {
                                                int width = CalculateStringWidth(table.Data.Rows[otherRow][column].ToString());
                                                if (columnWidth[column] < width)
                                                {
                                                    columnWidth[column] = width;
                                                }
                                            }
                                        }
                                        string text = table.Data.Rows[row][column].ToString();
                                        cells[column, row + 1] = new string(' ', columnWidth[column] - text.Length) + text;
                                    }
                                }
                            }
                            // The table's name is emitted as an ordinary text line ahead of the
                            // framed rows.
                            DataTypeTextLine data = new DataTypeTextLine(table.Data.TableName);
                            m_Children.Add(new Element(data));
                            SplitArray(cells);
                            break;
                        }
                        case DataType.Array:
                            // String arrays skip the cell conversion and are framed directly.
                            SplitArray(((DataTypeArray)lineData).Data);
                            break;
                        default:
                            m_Children.Add(new Element(lineData));
                            break;
                    }
                }
                return startindex;
            }

            /// <summary>
            /// Returns the length of the longest line, splitting on newline and ignoring a trailing
            /// carriage return. Example: "ab\r\ncde" gives 3, and an empty string gives 0.
            /// </summary>
            private static int CalculateStringWidth(string text)
            {
                int width = 0;
                foreach (string line in text.Split('\n'))
                {
                    int length = line.TrimEnd('\r').Length;
                    if (width < length)
                    {
                        width = length;
                    }
                }
                return width;
            }

            /// <summary>
            /// Renders a [column, row] string array, with row 0 as the header, as text lines framed
            /// with + - | characters, and adds each line as a no-break text line. Every column is
            /// as wide as its widest cell line. Cells are left-aligned with one space of margin on
            /// each side, and multi-line cells spread over several output lines.
            /// </summary>
            private void SplitArray(string[,] array)
            {
                ArrayList lines = new ArrayList();
                // With no columns nothing is emitted, not even a separator.
                if (array.GetLength(0) == 0)
                {
                    return;
                }
                int[] columnWidths = new int[array.GetLength(0)];
                for (int i = 0; i < array.GetLength(0); i++)
                {
                    columnWidths[i] = CalculateStringWidth(array[i, 0]);
                }
                for (int row = 1; row < array.GetLength(1); row++)
                {
                    for (int column = 0; column < array.GetLength(0); column++)
                    {
                        int width = CalculateStringWidth(array[column, row].ToString());
                        if (columnWidths[column] < width)
                        {
                            columnWidths[column] = width;
                        }
                    }
                }
                // Example: widths 3 and 5 give +-----+-------+.
                StringBuilder separator = new StringBuilder("+");
                for (int column = 0; column < array.GetLength(0); column++)
                {
                    separator.Append(new string('-', columnWidths[column] + 2));
                    separator.Append("+");
                }
                int lineIndex = 0;
                bool moreLines;
                string[] cellLines;
                string[,] rows;
                // Prints the header one text line at a time. moreLines is set when any caption has
                // a line after the current one, and captions that run out are padded with blanks.
                // Example: captions "Name\nFirst" and "Id" print Name beside Id, then First beside
                // a blank cell.
                do
                {
                    StringBuilder lineBuilder = new StringBuilder("|");
                    moreLines = false;
                    for (int column = 0; column < array.GetLength(0); column++)
                    {
                        // Trailing line breaks are trimmed first, so a caption ending in a newline
                        // does not add an empty line.
                        string[] headerLines = array[column, 0].ToString().TrimEnd('\r', '\n').Split('\n');
                        if (headerLines.Length > lineIndex + 1)
                        {
                            moreLines = true;
                        }
                        if (lineIndex < headerLines.Length)
                        {
                            lineBuilder.Append(" ");
                            lineBuilder.Append(headerLines[lineIndex].TrimEnd('\r'));
                            if (columnWidths[column] >= headerLines[lineIndex].TrimEnd('\r').Length)
                            {
                                lineBuilder.Append(new string(' ', columnWidths[column] - headerLines[lineIndex].TrimEnd('\r').Length));
                            }
                            lineBuilder.Append(" |");
                        }
                        else
                        {
                            lineBuilder.Append(" ");
                            lineBuilder.Append(new string(' ', columnWidths[column]));
                            lineBuilder.Append(" |");
                        }
                    }
                    // The top separator is written only once, above the first header line.
                    if (lineIndex == 0)
                    {
                        lines.Add(separator.ToString());
                    }
                    lines.Add(lineBuilder.ToString());
                    if (moreLines)
                    {
                        lineIndex++;
                    }
                    else
                    {
                        lineIndex = 0;
                    }
                }
                while (lineIndex > 0);
                rows = array;
                // With no data rows, a blank two-row array is used instead, so the loop below
                // still prints one empty row and closes the frame.
                if (array.GetLength(1) == 1)
                {
                    rows = new string[array.GetLength(0), 2];
                }
                for (int row = 1; row < rows.GetLength(1); row++)
                {
                    // Every data row is preceded by a separator, which also divides the header
                    // from the first row.
                    lines.Add(separator.ToString());
                    lineIndex = 0;
                    do
                    {
                        StringBuilder lineBuilder = new StringBuilder("|");
                        moreLines = false;
                        for (int column = 0; column < rows.GetLength(0); column++)
                        {
                            cellLines = new string[1] { "" };
                            // Null cells, including every cell of the blank substitute row, print
                            // as empty.
                            if (rows[column, row] != null)
                            {
                                cellLines = rows[column, row].ToString().TrimEnd('\r', '\n').Split('\n');
                            }
                            if (cellLines.Length > lineIndex + 1)
                            {
                                moreLines = true;
                            }
                            if (lineIndex < cellLines.Length)
                            {
                                lineBuilder.Append(" ");
                                lineBuilder.Append(cellLines[lineIndex].TrimEnd('\r'));
                                if (columnWidths[column] >= cellLines[lineIndex].TrimEnd('\r').Length)
                                {
                                    lineBuilder.Append(new string(' ', columnWidths[column] - cellLines[lineIndex].TrimEnd('\r').Length));
                                }
                                lineBuilder.Append(" |");
                            }
                            else
                            {
                                lineBuilder.Append(" ");
                                lineBuilder.Append(new string(' ', columnWidths[column]));
                                lineBuilder.Append(" |");
                            }
                        }
                        lines.Add(lineBuilder.ToString());
                        if (moreLines)
                        {
                            lineIndex++;
                        }
                        else
                        {
                            lineIndex = 0;
                        }
                    }
                    while (lineIndex > 0);
                    // The closing separator follows only the last row.
                    if (row == rows.GetLength(1) - 1)
                    {
                        lines.Add(separator.ToString());
                    }
                }
                foreach (string item in lines)
                {
                    DataTypeTextLineNoBreak data = new DataTypeTextLineNoBreak(item);
                    m_Children.Add(new Element(data));
                }
            }

            /// <summary>
            /// Walks the tree in document order and adds, for each heading whose level does not
            /// exceed DataTypeIndex.MaxLevel, a line indented three spaces per level; for example,
            /// a level-2 heading Scope becomes six spaces plus Scope. It descends only into
            /// headings it listed, so headings inside boxes or tree nodes, or below a heading past
            /// the maximum level, are not listed.
            /// </summary>
            private void InitIndex(Element indexElement, List<Element> children)
            {
                foreach (Element child in children)
                {
                    if (child.m_Data.GetDataType() == DataType.Heading && ((DataTypeHeading)child.m_Data).Level <= DataTypeIndex.MaxLevel)
                    {
                        DataTypeTextLine dataTypeTextLine = new DataTypeTextLine(new string(' ', ((DataTypeHeading)child.m_Data).Level * 3) + ((DataTypeHeading)child.m_Data).Text);
                        Element element = new Element(dataTypeTextLine);
                        indexElement.m_Children.Add(element);
                        InitIndex(indexElement, child.m_Children);
                    }
                }
            }

            /// <summary>
            /// Deep-copies the subtree with every node marked Missing; the copies share the
            /// original data objects.
            /// </summary>
            internal Element CloneAsMissing()
            {
                Element element = new Element(m_Data);
                element.m_HeadingLevel = m_HeadingLevel;
                element.m_CompareResult = CompareResults.Missing;
                foreach (Element child in m_Children)
                {
                    element.m_Children.Add(child.CloneAsMissing());
                }
                return element;
            }
        }
    }
}
