/*
 * Turns a tree of elements into fixed-width plain-text lines in a LineCollection, and tags each
 * line with the Element it came from. Render walks the tree through RenderSubelements, which picks
 * one overload per data type. Boxes render their children into a separate, narrower collection and
 * then frame them. Headings are numbered from counters kept on the instance and are also copied
 * into a heading list. If an index element was seen, that list is cut to the index depth and
 * inserted after the index title, but only once the whole tree is done, so the table of contents
 * exists only after Render has covered every element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Siemens.Energy.Printing.CompareDocuments
{
    internal class ASCIIRenderer
    {
        /// <summary>
        /// Source of the table-of-contents title used by RenderIndex.
        /// </summary>
        private IDocument m_Document;

        public ASCIIRenderer(IDocument document)
        {
            m_Document = document;
        }

        /// <summary>
        /// Target width in characters for wrapping and for rules. A box lowers it by 4 while
        /// rendering its content, so each nested box gets narrower.
        /// </summary>
        internal int LineLength = 80;
        /// <summary>
        /// One counter per heading level, with index 0 for level 1. The counters are not reset
        /// between Render calls on the same instance, so numbering continues.
        /// </summary>
        private List<int> m_arrayHeadingLevel = new List<int>(10);
        /// <summary>
        /// A copy of every numbered heading line, each tagged with a new TextLine element,
        /// collected to build the table of contents.
        /// </summary>
        LineCollection headingLines = new LineCollection();
        /// <summary>
        /// Line index where the heading list is inserted. It stays -1 when no index element was
        /// rendered, and then nothing is inserted.
        /// </summary>
        int headingLinesPosition = -1;
        /// <summary>
        /// Deepest heading number kept in the inserted list, taken from DataTypeIndex.MaxLevel when
        /// an index is rendered.
        /// </summary>
        int headingMaxLevel = -1;

        /// <summary>
        /// Renders each direct child in order, by its data type. Headings recurse, so a heading's
        /// child elements follow its line. The TextLine variants share one renderer, as do the
        /// Parameter variants. Types with no case, such as Table and Array, add no lines.
        /// </summary>
        private void RenderSubelements(Element compareElement, LineCollection lines)
        {
            foreach (Element element in compareElement.m_Children)
            {
                switch (element.m_Data.GetDataType())
                {
                    case (DataType.Heading):
                        Render((DataTypeHeading)element.m_Data, element, lines);
                        RenderSubelements(element, lines);
                        break;
                    case (DataType.TextLine):
                    case (DataType.TextLine1):
                    case (DataType.TextLine2):
                        Render((DataTypeTextLine)element.m_Data, element, lines);
                        break;
                    case (DataType.TextLineNoBreak):
                        Render((DataTypeTextLineNoBreak)element.m_Data, element, lines);
                        break;
                    case (DataType.Parameter):
                    case (DataType.Parameter1):
                    case (DataType.Parameter2):
                        Render((DataTypeParameter)element.m_Data, element, lines);
                        break;
                    case (DataType.ErrorLine):
                        Render((DataTypeErrorLine)element.m_Data, element, lines);
                        break;
                    case (DataType.Box):
                        Render((DataTypeBox)element.m_Data, element, lines);
                        break;
                    case (DataType.Image): break; // finally the picture is not printed in ASCII output
                    case (DataType.Line):
                        Render((DataTypeLine)element.m_Data, element, lines);
                        break;
                    case (DataType.NewPage):
                        Render((DataTypeNewPage)element.m_Data, element, lines);
                        break;
                    case (DataType.Index):
                        RenderIndex(element, lines);
                        break;
                    case (DataType.TreeNode):
                        // Each top-level tree node starts with an empty prefix; the overload
                        // handles the node's children itself.
                        Render((DataTypeTreeNode)element.m_Data, element, lines, "");
                        break;
                }
            }
        }

        /// <summary>
        /// Entry point. It renders the whole subtree, then trims the heading list and places it.
        /// The trim counts the dot-separated parts of each line's number, so "1.2.3 Title" is level
        /// 3 and is dropped when headingMaxLevel is 2. Without an index, headingMaxLevel stays -1,
        /// every heading is dropped and nothing is inserted.
        /// </summary>
        internal void Render(Element compareElement, LineCollection lines)
        {
            RenderSubelements(compareElement, lines);
            // The loop bound uses Elements but indexes Lines, so the two lists must stay the same
            // length. The i-- keeps the index on the item that slid into the removed slot.
            for (int i = 0; i < headingLines.Elements.Count; i++)
            {
                string line = (string)headingLines.Lines[i];
                string[] parts = line.Split(' ');
                string part0 = parts[0];
                string[] number = part0.Split('.');
                if (number.Length > headingMaxLevel)
                {
                    headingLines.Lines.RemoveAt(i);
                    headingLines.Elements.RemoveAt(i);
                    i--;
                }
            }
            if (headingLinesPosition >= 0)
            {
                // The insert happens last so that headings rendered after the index element also
                // appear in the list.
                lines.InsertAt(headingLinesPosition, headingLines);
            }
        }

        /// <summary>
        /// Greedy word wrap: words are joined with single spaces while the next word still fits,
        /// and a single word longer than lineLength is cut into pieces of lineLength. Example with
        /// lineLength 10 and "abc defgh ij": "abc defgh" is 9 long, and 9 + 2 is not below 10, so
        /// "ij" starts a new line. The word "abcdefghij" with lineLength 4 gives "abcd", "efgh",
        /// "ij".
        /// </summary>
        internal static void SplitTextLines(string text, Element element, LineCollection lines, int lineLength)
        {
            ArrayList tempLines = new ArrayList();
            // Repeated separators produce empty words, and each one adds an extra space. Empty
            // text still gives one empty word and therefore one empty line.
            string[] words = text.Split(' ', '\t', '\r');
            if (words.Length == 0)
                return;
            int i = 0;
            System.Text.StringBuilder asciiLine = new System.Text.StringBuilder();
            while (i < words.Length)
            {
                asciiLine.Append(words[i++]);
                // The test "length + next word < lineLength" leaves room for the joining space, so
                // a joined line is at most lineLength long.
                if (i < words.Length && asciiLine.Length + words[i].Length < lineLength)
                {
                    asciiLine.Append(" ");
                }
                else
                {
                    // Only a single over-long word can exceed the limit here, because every later
                    // word was checked before it was appended.
                    if (asciiLine.Length > lineLength)
                    {
                        string asciiLine0 = asciiLine.ToString();
                        while (asciiLine0.Length > 0)
                        {
                            int length = Math.Min(lineLength, asciiLine0.Length);
                            tempLines.Add(String.Copy(asciiLine0.Substring(0, length)));
                            asciiLine0 = asciiLine0.Substring(length);
                        }
                    }
                    else
                    {
                        tempLines.Add(String.Copy(asciiLine.ToString()));
                    }
                    asciiLine = new System.Text.StringBuilder();
                }
            }
            if (asciiLine.Length > 0)
            {
                tempLines.Add(String.Copy(asciiLine.ToString()));
            }
            // All lines are handed over in one call and tagged with the same element.
            lines.AppendText(tempLines, element);
        }

        /// <summary>
        /// Fixed culture, so heading numbers don't follow the thread's culture settings.
        /// </summary>
        static CultureInfo dataCulture = new CultureInfo("en-US");

        /// <summary>
        /// Builds the dotted number for a heading. For levels 1, 2, 2, 1 the counters become [1]
        /// for "1", [1,1] for "1.1", [1,2] for "1.2", then [2,2], reset to [2,0], for "2". A level
        /// skipped on the way down shows as 0, so a first heading at level 3 is "0.0.1". A level
        /// below 1 makes the counter indexing throw.
        /// </summary>
        private void Render(DataTypeHeading data, Element element, LineCollection lines)
        {
            while (data.Level > m_arrayHeadingLevel.Count)
            {
                m_arrayHeadingLevel.Add(0);
            }
            m_arrayHeadingLevel[data.Level - 1]++;
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < data.Level; i++)
            {
                if (builder.Length > 0)
                {
                    builder.Append(".");
                }
                builder.Append(m_arrayHeadingLevel[i].ToString(dataCulture));
            }
            // Resetting the deeper levels makes the next subheading restart at 1.
            for (int j = data.Level; j < m_arrayHeadingLevel.Count; j++)
            {
                m_arrayHeadingLevel[j] = 0;
            }
            builder.Append(" ");
            builder.Append(data.Text);
            lines.AppendText(builder.ToString(), element);
            // The heading list gets its own new element instead of the source element, so its
            // lines are tagged separately.
            DataTypeTextLine dtl = new DataTypeTextLine(builder.ToString());
            Element e = new Element(dtl);
            headingLines.AppendText(builder.ToString(), e);
        }

        /// <summary>
        /// No-break text is appended as one line without wrapping, whatever its length.
        /// </summary>
        private static void Render(DataTypeTextLineNoBreak data, Element element, LineCollection lines)
        {
            lines.AppendText(data.Text, element);
        }

        /// <summary>
        /// Text that contains line feeds keeps its own breaks: each piece becomes one line without
        /// wrapping, and CR is trimmed so CRLF input works. Text without line feeds is word-wrapped
        /// to LineLength.
        /// </summary>
        private void Render(DataTypeTextLine data, Element element, LineCollection lines)
        {
            if (data.Text.IndexOf("\n") >= 0)
            {
                string[] lineArray = data.Text.Split('\n');
                for (int i = 0; i < lineArray.Length; i++)
                {
                    lines.AppendText(lineArray[i].Trim('\r'), element);
                }
            }
            else
            {
                SplitTextLines(data.Text, element, lines, LineLength);
            }
        }

        /// <summary>
        /// Lays out identifier and value side by side. Each column wraps to LineLength / 2 - 1, and
        /// the identifier is padded to LineLength / 2 + 1. With 80, the value starts at column 41.
        /// The longer column sets the number of rows, and the shorter one is filled with empty
        /// strings.
        /// </summary>
        private void Render(DataTypeParameter data, Element element, LineCollection lines)
        {
            LineCollection identifierLines = new LineCollection();
            LineCollection valueLines = new LineCollection();
            SplitTextLines(data.ParameterText, element, identifierLines, LineLength / 2 - 1);
            SplitTextLines(data.ValueText, element, valueLines, LineLength / 2 - 1);
            for (int i = 0; i < Math.Max(identifierLines.Lines.Count, valueLines.Lines.Count); i++)
            {
                string identifierLine = "";
                if (identifierLines.Lines.Count > i)
                {
                    identifierLine = (string)identifierLines.Lines[i];
                }
                string valueLine = "";
                if (valueLines.Lines.Count > i)
                {
                    valueLine = (string)valueLines.Lines[i];
                }
                // Example: the identifier "Voltage" (7 characters) at width 80 gets 34 spaces. A
                // full 39-character identifier still gets 2, because wrapped lines are at most
                // LineLength / 2 - 1 long.
                string spaces = new string(' ', LineLength / 2 + 1 - identifierLine.Length);
                StringBuilder line = new StringBuilder();
                line.Append(identifierLine);
                line.Append(spaces);
                line.Append(valueLine);
                lines.AppendText(line.ToString(), element);
            }
        }

        private void Render(DataTypeErrorLine data, Element element, LineCollection lines)
        {
            if (data.Text.IndexOf("\n") >= 0)
            {
                string[] lineArray = data.Text.Split('\n');
                for (int i = 0; i < lineArray.Length; i++)
                {
                    lines.AppendText(lineArray[i].Trim('\r'), element);
                }
            }
            else
            {
                SplitTextLines(data.Text, element, lines, LineLength);
            }
        }

        /// <summary>
        /// Renders the box's children into a separate collection with LineLength reduced by 4, the
        /// room taken by "| " and " |", then frames them. Each content line keeps the element it
        /// came from, while both frame lines use the box element. Lines shorter than the
        /// collection's Width are padded so the right border lines up.
        /// </summary>
        private void Render(DataTypeBox data, Element element, LineCollection lines)
        {
            if (data == null)
            {
                return;
            }
            // preprocess
            int saveLineLength = LineLength;
            LineLength -= 4;    // protect surrounding frame
            LineCollection boxLines = new LineCollection();
            RenderSubelements(element, boxLines);
            // Restored right after the children, so siblings after the box use the full width
            // again.
            LineLength = saveLineLength;

            int width = boxLines.Width;

            // show
            StringBuilder frameLine = new StringBuilder();
            frameLine.Append("+-");
            frameLine.Append(new String('-', width));
            frameLine.Append("-+");
            lines.AppendText(frameLine.ToString(), element);
            for (int i = 0; i < boxLines.Lines.Count; i++)
            {
                string boxLine = boxLines.Lines[i];
                StringBuilder line = new StringBuilder();
                line.Append("| ");
                line.Append(boxLine);
                if (boxLine.Length < width)
                {
                    line.Append(new String(' ', width - boxLine.Length));
                }
                line.Append(" |");
                lines.AppendText(line.ToString(), boxLines.Elements[i]);
            }
            lines.AppendText(frameLine.ToString(), element);
        }

        /// <summary>
        /// A rule across LineLength: width 1 draws '-', width 2 draws '=', and any other value
        /// draws '#'.
        /// </summary>
        private void Render(DataTypeLine data, Element element, LineCollection lines)
        {
            switch (data.Width)
            {
                case 1: lines.AppendText(new string('-', LineLength), element); break;
                case 2: lines.AppendText(new string('=', LineLength), element); break;
                default: lines.AppendText(new string('#', LineLength), element); break;
            }
        }

        /// <summary>
        /// A page break is written as a line that holds only a form feed character.
        /// </summary>
        private static void Render(DataTypeNewPage data, Element element, LineCollection lines)
        {
            if (data == null)
                return;
            lines.AppendText("\f", element);
        }

        /// <summary>
        /// Writes the table-of-contents title, split on line feeds or wrapped like a text line, and
        /// records where the heading list goes. The list itself is filled and inserted by Render
        /// after every heading has been seen. If several index elements are rendered, the last one
        /// sets the position.
        /// </summary>
        private void RenderIndex(Element element, LineCollection lines)
        {
            if (m_Document.TableOfContentsTitle.IndexOf("\n") >= 0)
            {
                string[] lineArray = m_Document.TableOfContentsTitle.Split('\n');
                for (int i = 0; i < lineArray.Length; i++)
                {
                    lines.AppendText(lineArray[i].Trim('\r'), element);
                }
            }
            else
            {
                SplitTextLines(m_Document.TableOfContentsTitle, element, lines, LineLength);
            }
            // The position is the line right after the title.
            headingLinesPosition = lines.Lines.Count;
            headingMaxLevel = DataTypeIndex.MaxLevel;
        }

        /// <summary>
        /// Writes one node per line under a prefix. An expanded node with children shows "- " and
        /// lists its children with "| " added to the prefix. A collapsed node with children shows
        /// "+ " and hides them, and a leaf shows two spaces. Example: an expanded Root with leaf A
        /// gives "- Root" then "|   A". The choice uses the data's Children count, but recursion
        /// walks element.m_Children.
        /// </summary>
        private void Render(DataTypeTreeNode root, Element element, LineCollection lines, string prefix)
        {
            if (root.Expanded && root.Children.Count > 0)
            {
                lines.AppendText(prefix + "- " + root.Text, element);
                foreach (Element child in element.m_Children)
                {
                    Render((DataTypeTreeNode)child.m_Data, child, lines, prefix + "| ");
                }
            }
            else
            {
                if (root.Children.Count > 0)
                {
                    lines.AppendText(prefix + "+ " + root.Text, element);
                }
                else
                {
                    lines.AppendText(prefix + "  " + root.Text, element);
                }
            }
        }
    }
}
