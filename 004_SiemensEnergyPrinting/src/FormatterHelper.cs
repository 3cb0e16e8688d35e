/*
 * Assigns display numbers to a document's elements in a single pass at construction. Headings get
 * hierarchical strings such as "2.1", tables and arrays share one running counter, and images have
 * their own counter. The constructor walks ArrayDocumentData in order, so the numbers follow
 * document order. Callers later look up the stored string by element reference. The counters are
 * instance state, so each helper numbers one document once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Siemens.Energy.Printing
{
    internal class FormatterHelper
    {
        //define culture for calculating with data from xml or writing to xml
        internal static CultureInfo dataCulture = new CultureInfo("en-US");

        /// <summary>
        /// Keyed by element instance. Add throws if the same element occurs twice in
        /// ArrayDocumentData.
        /// </summary>
        private Dictionary<DataTypeBase, String> MapElementToNumberString = new Dictionary<DataTypeBase, String>();
        /// <summary>
        /// One counter per heading level, with index 0 holding level 1.
        /// </summary>
        protected ArrayList m_ArrayHeadingLevel = new ArrayList();
        protected int TableNumber = 0;
        protected int ImageNumber = 0;
        
        internal FormatterHelper(Document document)
        {
            foreach (DataTypeBase element in document.ArrayDocumentData)
            {
                if (element.GetDataType() == DataType.Heading)
                {
                    DataTypeHeading headingElement = element as DataTypeHeading;
                    MapElementToNumberString.Add(element, CalculateHeadingNumber(headingElement.Level));
                }
                else if (element.GetDataType() == DataType.Table)
                {
                    DataTypeTable tableElement = element as DataTypeTable;
                    MapElementToNumberString.Add(element, CalculateTableNumber());
                }
                else if (element.GetDataType() == DataType.Array)
                {
                    DataTypeArray arrayElement = element as DataTypeArray;
                    // Arrays draw from the table counter, so a table followed by an array gets "1"
                    // and then "2".
                    MapElementToNumberString.Add(element, CalculateTableNumber());
                }
                else if (element.GetDataType() == DataType.Image)
                {
                    DataTypeImage imageElement = element as DataTypeImage;
                    MapElementToNumberString.Add(element, CalculateImageNumber());
                }
                else
                { /*Ignore any other dataElement*/}
            }
        }

        /// <summary>
        /// Levels 1,2,2,1,2 yield "1","1.1","1.2","2","2.1". p_Level must be at least 1, or index
        /// p_Level-1 is out of range. Skipping a level pads with 0: level 3 right after "1" gives
        /// [1,0,1] and "1.0.1".
        /// </summary>
        protected String CalculateHeadingNumber(int p_Level)
        {
            // Increase the entry of this level
            while(p_Level > m_ArrayHeadingLevel.Count)
            {
                // Add missing levels with 0
                m_ArrayHeadingLevel.Add(0);
            }
            m_ArrayHeadingLevel[p_Level-1] = (int)m_ArrayHeadingLevel[p_Level-1] +1;

            // Calculate String
            StringBuilder strNumber = new StringBuilder();
            for (int i = 0; i < p_Level; ++i)
            {
                if (i > 0)
                {
                    strNumber.Append(".");
                }
                strNumber.Append(((int)m_ArrayHeadingLevel[i]).ToString(FormatterHelper.dataCulture));
            }

            // Reset all higher entries to 0
            for(int i = p_Level; i < m_ArrayHeadingLevel.Count; ++i)
            {
                // Clearing deeper levels makes the next subheading under a new parent restart at
                // 1.
                m_ArrayHeadingLevel[i] = 0;
            }
            return strNumber.ToString();
        }

        protected String CalculateTableNumber()
        {
            TableNumber++;
            return TableNumber.ToString(FormatterHelper.dataCulture);
        }

        protected String CalculateImageNumber()
        {
            ImageNumber++;
            return ImageNumber.ToString(FormatterHelper.dataCulture);
        }


        internal String GetNumberString(DataTypeBase documentElement)
        {
            // Elements that were never numbered, such as other data types or elements from another
            // document, get "0".
            if (!MapElementToNumberString.ContainsKey(documentElement))
            {
                return "0";
            }
            else
                return MapElementToNumberString[documentElement];
        }
    }
}
