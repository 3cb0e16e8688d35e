/*
 * Keeps text lines and the tree element each line came from in two parallel lists, where the same
 * index pairs a line with its element, and tracks the longest line length as Width.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Siemens.Energy.Printing
{

    namespace CompareDocuments
    {
        class LineCollection
        {
            internal List<String> Lines;
            internal List<Element> Elements;
            internal int Width;
            
            public LineCollection()
            {
                Lines = new List<String>();
                Elements = new List<Element>();
            }

            internal void AppendText(ArrayList lineArray, Element data)
            {
                foreach (String text in lineArray)
                {
                    AppendText(text, data);
                }
            }

            internal void AppendText(String text, Element data)
            {
                Elements.Add(data);
                Lines.Add(text);
                if (Width < text.Length)
                {
                    Width = text.Length;
                }
            }

            /// <summary>
            /// Inserts into both lists at the same position so each line stays paired with its
            /// element; Width becomes the larger of the two widths.
            /// </summary>
            internal void InsertAt(int position, LineCollection collection)
            {
                Lines.InsertRange(position, collection.Lines);
                Elements.InsertRange(position, collection.Elements);
                if (Width < collection.Width)
                {
                    Width = collection.Width;
                }
            }
        }
    }
}
