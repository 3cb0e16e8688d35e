/*
 * Renders a document's element list as HTML. PrintToFile writes a frame set file beside a folder
 * that holds support files, a header, a breadcrumb and a body page per chapter, an optional
 * navigation index and the PNG images it saves. PrintToString renders everything into one string,
 * and Preview writes a temporary file and shows it in a browser dialog or in a preview control.
 * FindErrorsAndPrePareLinks must run before any page is written, because paging, the breadcrumbs,
 * the index and the error anchors all read the heading tables it fills. RenderArray sends each
 * element to the matching Append overload, and the instance Append methods share the image cache,
 * the anchor map and the option flags.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Holds per-run state in its fields, so one instance must not render two documents at the same
	/// time.
	/// </summary>
	internal class FormatterHTM: IFormatterToPreviewControl, IFormatterToPreview, IFormatterToFile, IFormatterToString, IFormatterToDebugOutput, IFormatterToDevice, IFormatter
	{
		/// <summary>
		/// When true and the document has an index element, PrintToFile starts a new body page at
		/// each heading up to DataTypeIndex.MaxLevel; otherwise one body page holds everything.
		/// </summary>
		bool  m_SplitHtmlFiles;
	    /// <summary>
	    /// Counter behind the generated image file names; Reset sets it back to zero so each output
	    /// starts at image1.
	    /// </summary>
	    int   m_NumberOfImages;
		bool  m_WithErrorOverview;
		bool  m_WithTableColType;
		bool  m_WithTableRowState;
		bool  m_WithTableErrors;
		/// <summary>
		/// The document's index element, if any; it is never rendered, and its presence turns on
		/// splitting into pages and the navigation frame.
		/// </summary>
		DataTypeIndex m_DataTypeIndex;

		/// <summary>
		/// Loaded lazily by GetResourceString and kept for later calls.
		/// </summary>
		ResourceManager resources;

		HTMStyleManager m_HTMStyleManager = new HTMStyleManager();
		/// <summary>
		/// Maps an error line or a table with errors to its "Error_n" anchor name; only elements
		/// after the first heading get an entry.
		/// </summary>
		Hashtable ErrorLineToAnchor = new Hashtable();
		/// <summary>
		/// Maps each "Error_n" anchor to the heading it falls under, for the error overview.
		/// </summary>
		Hashtable AnchorToHeading = new Hashtable();
		/// <summary>
		/// Headings up to DataTypeIndex.MaxLevel, in document order; entry k-1 is the heading that
		/// opens page k.
		/// </summary>
		System.Collections.Generic.List<DataTypeHeading> HeadingArray = new System.Collections.Generic.List<DataTypeHeading>();
		/// <summary>
		/// Position of each heading from HeadingArray in the filtered element list.
		/// </summary>
		System.Collections.Generic.Dictionary<DataTypeHeading, int> HeadingToIndex = new System.Collections.Generic.Dictionary<DataTypeHeading, int>();
		/// <summary>
		/// Parent of every heading, including deeper levels; top-level headings map to null.
		/// </summary>
		System.Collections.Generic.Dictionary<DataTypeHeading, DataTypeHeading> HeadingToParent = new System.Collections.Generic.Dictionary<DataTypeHeading, DataTypeHeading>();
		/// <summary>
		/// Element positions where pages 1, 2, ... begin; page 0 holds whatever comes before the
		/// first entry.
		/// </summary>
		System.Collections.Generic.List<int> FirstElementOfPage= new System.Collections.Generic.List<int>();

		FormatterHTMPreviewControl m_PreviewControl;
		Control m_parentControl;
		string m_TableRowNumberHeading = "";

		/// <summary>
		/// Cache from image object to saved file name, so an image used several times is written to
		/// disk once.
		/// </summary>
		Hashtable ImageFileNames = new Hashtable();

		FormatterHelper        m_FormatterHelper;
		protected Document DocumentData;
		/// <summary>
		/// Element list actually rendered: for file output it is the filtered copy from
		/// FindErrorsAndPrePareLinks, for string output the document's own list.
		/// </summary>
		ArrayList  m_ArrayDocumentData;

		/// <summary>
		/// Captured from the thread when the instance is built; Reset writes it back to the thread,
		/// so setting CurrentUICultureName changes the thread's UI culture on the next print.
		/// </summary>
		CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
		/// <summary>
		/// Output folder of the current run; PrintToFile ends it with the bare file name, so every
		/// page and image is written into a folder named after the output file.
		/// </summary>
		string CurrentTargetPath = "";

		protected IStyleSettings m_StyleManager  = new StyleManager("Arial");
		/// <summary>
		/// Reference width in pixels; images more than 1.2 times wider are scaled down to it.
		/// </summary>
		protected int m_ImageWidthInFile  = 1000;


		#region Constructors
		/// <summary>
		/// Splitting is on by default; InitDebugOutputStyle can turn it off.
		/// </summary>
		public FormatterHTM()
		{
			m_SplitHtmlFiles = true;
		}
		#endregion

		/// <summary>
		/// Sets the page splitting and debug flags: the error overview, column data types in table
		/// headers, row states, and red marking of row and cell errors.
		/// </summary>
		public void InitDebugOutputStyle(
			bool splitHtmlFiles, 
			bool withErrorOverview,
			bool withTableColType,
			bool withTableRowState,
			bool withTableErrors)
		{
			m_SplitHtmlFiles   = splitHtmlFiles;
			m_WithErrorOverview = withErrorOverview;
			m_WithTableColType = withTableColType;
			m_WithTableRowState = withTableRowState;
			m_WithTableErrors   = withTableErrors;
		}
		/// <summary>
		/// When non-empty, tables get an extra first column with this heading and a numbered cell
		/// per row.
		/// </summary>
		public string TableRowNumberHeading
		{
			get
			{
				return m_TableRowNumberHeading;
			}
			set
			{
				m_TableRowNumberHeading = value;
			}
		}
		/// <summary>
		/// Each tab-separated part of the document's date format is applied to the current time on
		/// its own, and the results are joined again with tabs. The trailing tab from the loop is
		/// trimmed off, so a format with two parts yields exactly two values with one tab between
		/// them.
		/// </summary>
		public string PrintDateTimeText
		{
			get
			{
				DateTime printDateTime = DateTime.Now;
				string [] tmp = DocumentData.DateTimeFormat.Split(new char[] {'\t'});
				StringBuilder sb = new StringBuilder();
				for(int i = 0; i < tmp.Length; i++)
				{
					sb.Append(printDateTime.ToString(tmp[i]));
					sb.Append("\t");
				}
				return sb.ToString().TrimEnd(new char[] {'\t'});
			}
		}
		/// <summary>
		/// Builds the page and link tables in two passes. The first pass copies the element list
		/// without page breaks and the index element, and records each heading up to MaxLevel as a
		/// page start. The second pass links every heading to its parent and numbers error
		/// elements.
		/// </summary>
		protected void FindErrorsAndPrePareLinks()
		{
			FirstElementOfPage.Clear();
			ErrorLineToAnchor.Clear();
			AnchorToHeading.Clear();
			HeadingToParent.Clear();
			HeadingArray.Clear();
			HeadingToIndex.Clear();
			DataTypeHeading current = null;
			int errorCount = 0;
			
			//Extract index and remove all pagebreaks from this array
			m_ArrayDocumentData = new ArrayList();
			for (int i = 0; i < DocumentData.ArrayDocumentData.Count; i++) 
			{
				DataTypeBase data = DocumentData.ArrayDocumentData[i] as DataTypeBase;
				if(data.GetDataType() == DataType.Index)
				{
					m_DataTypeIndex = data as DataTypeIndex;
				}
				else if(data.GetDataType() == DataType.NewPage)
				{
					continue;
				}
				else if(data.GetDataType() == DataType.Heading)
				{
					int currentIndex = m_ArrayDocumentData.Count;
					m_ArrayDocumentData.Add(data);
					DataTypeHeading h = (DataTypeHeading) data;
					// Only headings up to MaxLevel open pages and appear in the navigation index;
					// deeper headings are rendered inline.
					if(h.Level <= DataTypeIndex.MaxLevel)
					{
						HeadingArray.Add(h);
						HeadingToIndex.Add(h, currentIndex);
						FirstElementOfPage.Add(currentIndex);
					}
				}
				else
				{
					m_ArrayDocumentData.Add(data);
				}
			}
			for (int i = 0; i < m_ArrayDocumentData.Count; i++) 
			{
				DataTypeBase data = m_ArrayDocumentData[i] as DataTypeBase;
				switch(data.GetDataType())
				{
					case DataType.Heading:
						DataTypeHeading h = (DataTypeHeading) data;
						// The parent is found by comparing with the previous heading: deeper means
						// the previous heading is the parent, the same level shares its parent,
						// and shallower walks up the chain.
						if(current != null)
						{
							if(current.Level < h.Level)
							{
								HeadingToParent[h] = current;
							}
							if(current.Level == h.Level)
							{
								HeadingToParent[h] = HeadingToParent[current];
							}
							// Example with levels 1, 2, 3 and then 2: tmp starts at the level-2
							// parent of the level-3 heading, the loop stops at once because 2 is
							// not above 2, and the new heading gets tmp's parent, the level-1
							// heading.
							if(current.Level > h.Level)
							{
								DataTypeHeading tmp = HeadingToParent[current];
								while (tmp.Level > h.Level)
								{
									tmp = HeadingToParent[tmp];
								}
								HeadingToParent[h] = HeadingToParent[tmp];
							}
						}
						else
						{
							HeadingToParent[h] = null;
						}
						current = h;
						break;
					// Errors before the first heading have no heading to link to and get no
					// anchor.
					case DataType.ErrorLine:
						if(current == null)
						{
							break;
						}
						errorCount ++;
						// Anchors count from 1 across error lines and tables in document order,
						// for example Error_1, Error_2; AppendErrorOverview rebuilds the same
						// names from 1 to the count.
						string anchor1 = "Error_" + errorCount.ToString(FormatterHelper.dataCulture);
						ErrorLineToAnchor[data] = anchor1;
						AnchorToHeading[anchor1] = current;
						break;
					case DataType.Table:
						// A table gets one anchor for all of its errors, and it is only numbered
						// when its DataTable reports errors.
						if(((DataTypeTable) data).Data.HasErrors == false)
						{
							break;
						}
						if(current == null)
						{
							break;
						}
						errorCount ++;
						string anchor2 = "Error_" + errorCount.ToString(FormatterHelper.dataCulture);
						ErrorLineToAnchor[data] = anchor2;
						AnchorToHeading[anchor2] = current;
						break;
					case DataType.Index:
					case DataType.Array:
					case DataType.TextLine:
					case DataType.Parameter:
						break;
				}
			}
		}
		protected bool IndexExists
		{
			get
			{
				return m_DataTypeIndex != null;
			}
		}
		/// <summary>
		/// Renders elements from indexFirstElement onward and returns the position to continue from
		/// through the same ref parameter. When splitting with an index, it stops just before the
		/// next heading up to MaxLevel, so each call renders one page; otherwise it runs to the end
		/// and sets the position to the list length.
		/// </summary>
		protected void RenderArray(XmlTextWriter file, ArrayList arrayDocumentData, ref int indexFirstElement)
		{
			for (int i = indexFirstElement; i < arrayDocumentData.Count; i++) 
			{
				DataTypeBase data = arrayDocumentData[i] as DataTypeBase;
				switch(data.GetDataType())
				{
					case DataType.Heading:
						if(m_SplitHtmlFiles)
						{
							if(IndexExists)
							{
								// The heading at the starting position is rendered rather than
								// returned on, otherwise a page that begins with a heading would
								// stop at once and the caller would loop forever.
								if(i != indexFirstElement && ((DataTypeHeading) data).Level <= DataTypeIndex.MaxLevel)
								{
									indexFirstElement = i;
									return;
								}
							}
						}
						Append(file, data as DataTypeHeading);
						break;
					case DataType.TextLine:
						Append(file, data as DataTypeTextLine);
						break;
					case DataType.TextLine1:
						Append(file, data as DataTypeTextLine1);
						break;
					case DataType.TextLine2:
						Append(file, data as DataTypeTextLine2);
						break;
					case DataType.Box:
						Append(file, data as DataTypeBox);
						break;
					case DataType.Parameter:
						Append(file, data as DataTypeParameter);
						break;
					case DataType.Parameter1:
						Append(file, data as DataTypeParameter1);
						break;
					case DataType.Parameter2:
						Append(file, data as DataTypeParameter2);
						break;
					case DataType.Table:
						Append(file, data as DataTypeTable);
						break;
					case DataType.Array:
						Append(file, data as DataTypeArray);
						break;
					case DataType.ErrorLine:
						Append(file, data as DataTypeErrorLine);
						break;
					case DataType.TreeNode:
						Append(file, data as DataTypeTreeNode);
						break;
					case DataType.Image:
						Append(file, data as DataTypeImage);
						break;
					case DataType.Index:
						break;
					// Only reached with the unfiltered list used by PrintToString or in box
					// children; the file output drops page breaks beforehand.
					case DataType.NewPage:
						AppendNewPage(file);
						break;
					case DataType.Line:
						Append(file, data as DataTypeLine);
						break;
				}
			}
			indexFirstElement = arrayDocumentData.Count;
		}

		/// <summary>
		/// Clears the state of the last run, except the heading and anchor tables, which
		/// FindErrorsAndPrePareLinks clears when it runs.
		/// </summary>
		protected virtual void Reset()
		{
			m_NumberOfImages = 0;
			ImageFileNames.Clear();
			DocumentData = null;
			m_ArrayDocumentData = null;
			m_DataTypeIndex = null;
			FirstElementOfPage.Clear();
			// Applies the culture chosen through CurrentUICultureName to the calling thread.
			Thread.CurrentThread.CurrentUICulture = currentUICulture;
		}

		/// <summary>
		/// Writes a table that links each error anchor to the chain of headings above it. Nothing
		/// is written when there are no anchors or the overview flag is off. It is called at the
		/// top of every body page.
		/// </summary>
		void AppendErrorOverview(XmlTextWriter file)
		{
			if(ErrorLineToAnchor.Keys.Count ==0)
			{
				return;
			}
			if(m_WithErrorOverview == false)
			{
				return;
			}
			file.WriteStartElement("H2");
			file.WriteString("Error index");
			file.WriteEndElement();
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("border","1");
	
		
			// Rows are built from the anchor count, relying on the anchors being numbered 1 to n
			// without gaps.
			for(int i = 1;i <= AnchorToHeading.Keys.Count;i++)
			{
				file.WriteStartElement("TR");
				string anchor = "Error_" + i.ToString(FormatterHelper.dataCulture);
				file.WriteStartElement("TD");

				// Written raw because the anchor name holds only letters, an underscore and
				// digits.
				file.WriteRaw(anchor);

				file.WriteEndElement();
				file.WriteStartElement("TD");
				file.WriteStartElement("a");
				file.WriteAttributeString("href", "#" + anchor);
				DataTypeHeading currentHeading = (DataTypeHeading) AnchorToHeading[anchor];
				RecurseHeadingToTop(file, currentHeading);
				file.WriteEndElement();
				file.WriteEndElement();
				file.WriteEndElement();
			}
			file.WriteEndElement();
			file.WriteRaw("<BR>");
		}
		/// <summary>
		/// Recurses to the top-level heading first, so the cell lists the path from the outermost
		/// chapter down, one heading per line. Heading text is written raw here, without
		/// PrepareText.
		/// </summary>
		void RecurseHeadingToTop(XmlTextWriter file, DataTypeHeading h)
		{
			if(HeadingToParent[h] != null)
			{
				RecurseHeadingToTop(file, HeadingToParent[h]);
				file.WriteRaw("<BR>");
			}
			file.WriteRaw(h.Text);
		}
		/// <summary>
		/// Returns the page that holds the element: it counts how many page starts after the first
		/// lie at or before the position. With starts [2, 5, 9], position 5 passes 5 but not 9 and
		/// gives page 2, and position 2 gives page 1. With fewer than two starts the result is
		/// always 1.
		/// </summary>
		int GetPageNumberOfElement(int indexOfElement)
		{
			int i = 1;
			while(i < FirstElementOfPage.Count)
			{
				if(indexOfElement >= FirstElementOfPage[i])
				{
					i ++;
				}
				else
				{
					break;
				}
			}
			return i;
		}
		/// <summary>
		/// The style manager builds the link and the row markup; the only choice made here is
		/// whether the row is marked as having child entries.
		/// </summary>
		void AppendIndexEntryLink(XmlTextWriter file, string headingNumber, string title, bool hasSubChapters)
		{
			string text = m_HTMStyleManager.CreateHeadingLink(
				headingNumber,
				title);

			if(hasSubChapters)
			{
				file.WriteRaw(m_HTMStyleManager.CreateRowForHeadingLevelWithChilds(headingNumber, text));
			}
			else
			{
				file.WriteRaw(m_HTMStyleManager.CreateRowForHeadingLevelWithoutChilds(headingNumber, text));
			}
		}

		/// <summary>
		/// The leading space, the chapter number and the text pass through PrepareText together.
		/// PrepareText leaves '&amp;' alone, so the inserted &amp;nbsp; entities stay intact.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeHeading heading)
		{
			StringBuilder text = new StringBuilder("&nbsp;")
				.Append(m_FormatterHelper.GetNumberString(heading))
				.Append("&nbsp;")
				.Append(heading.Text);
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "Heading");
			file.WriteRaw(PrepareText(text.ToString()));
			file.WriteEndElement();
		}

		/// <summary>
		/// Two-cell table with the parameter name on the left and its value on the right, styled
		/// only through CSS classes.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeParameter parameter)
		{
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("class", "Parameter");
			file.WriteAttributeString("width", "100%");

			file.WriteStartElement("TR");

			file.WriteStartElement("TD");
			file.WriteStartElement("DIV");
			file.WriteAttributeString("class", "ParameterLine");
			file.WriteStartElement("DIV");
			file.WriteAttributeString("class", "ParameterName");
			file.WriteRaw(PrepareText(parameter.ParameterText));
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();

			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "ParameterValue");
			file.WriteRaw(PrepareText(parameter.ValueText));
			file.WriteEndElement();
	
			file.WriteEndElement();
			file.WriteEndElement();
		}
		/// <summary>
		/// Like the plain parameter, but each half takes 50% of the width and gets b, u and i
		/// wrappers from the font style.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeParameter1 parameter)
		{
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("width", "100%");

			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "Parameter");

			file.WriteStartElement("TD");
			file.WriteAttributeString("width", "50%");

			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteRaw(PrepareText(parameter.ParameterText));
			// WriteEndElement always closes the innermost open element, so only the number of
			// closes has to match the opens, not their order.
			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
			
			file.WriteStartElement("TD");
			file.WriteAttributeString("width", "50%");

			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteRaw(PrepareText(parameter.ValueText));
			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
			
			file.WriteEndElement();
			file.WriteEndElement();
		}
		/// <summary>
		/// Same as the styled parameter, with an extra font element that sets the point size,
		/// formatted with the data culture so the CSS always uses a '.' decimal separator.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeParameter2 parameter)
		{
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("width", "100%");

			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "Parameter");

			file.WriteStartElement("TD");
			file.WriteAttributeString("width", "50%");

			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteStartElement("font");
			file.WriteAttributeString("style", "font-size:" + parameter.FontSize.ToString(FormatterHelper.dataCulture) + "pt");
			file.WriteRaw(PrepareText(parameter.ParameterText));
			file.WriteEndElement();
			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
			
			file.WriteStartElement("TD");
			file.WriteAttributeString("width", "50%");

			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteStartElement("font");
			file.WriteAttributeString("style", "font-size:" + parameter.FontSize.ToString(FormatterHelper.dataCulture) + "pt");
			file.WriteRaw(PrepareText(parameter.ValueText));
			file.WriteEndElement();
			if((parameter.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((parameter.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
			
			file.WriteEndElement();
			file.WriteEndElement();
		}
		/// <summary>
		/// Turns plain text into HTML for WriteRaw. Double spaces become "&amp;nbsp; " so runs of
		/// spaces survive, '&lt;' and '&gt;' are escaped, and line feeds become &lt;BR&gt;. The
		/// order matters: the entities added first contain no angle brackets, and &lt;BR&gt; is
		/// added last so it is not escaped. Example: "a  b\nc" becomes "a&amp;nbsp; b&lt;BR&gt;c".
		/// Null or empty text becomes "&amp;nbsp; ", so cells and divs still have content.
		/// </summary>
		internal static string PrepareText(string text)
		{
			if(text == null || text.Length == 0)
			{
				text = "  ";
			}
			StringBuilder builder = new StringBuilder(text);
			builder.Replace("  ", "&nbsp; ");
			builder.Replace("<", "&lt;");
			builder.Replace(">", "&gt;");
			builder.Replace("\n", "<BR>");
			return builder.ToString();
		}	
		internal static void AppendTableTitle(XmlTextWriter file, string title)
		{
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "TableTitle");
			file.WriteRaw(PrepareText(title));
			file.WriteEndElement();
		}
		internal static void AppendImageTitle(XmlTextWriter file, string title)
		{
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "ImageTitle");
			file.WriteRaw(PrepareText(title));
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeTextLine text)
		{
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "TextLine");
			file.WriteRaw(PrepareText(text.Text));
			file.WriteEndElement();
		}
		/// <summary>
		/// Opens b, u, s and i as the flags ask and closes them in reverse order around the
		/// prepared text.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeTextLine1 text)
		{
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "TextLine");

			if((text.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((text.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((text.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				file.WriteStartElement("s");
			}
			if((text.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteRaw(PrepareText(text.Text));
			if((text.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
		}
		/// <summary>
		/// Same as the styled text line, with the font size set in points on the div.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeTextLine2 text)
		{
			file.WriteStartElement("div");
			file.WriteAttributeString("class", "TextLine");
			file.WriteAttributeString("style", "font-size:" + text.FontSize.ToString(FormatterHelper.dataCulture) + "pt");

			if((text.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteStartElement("b");
			}
			if((text.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteStartElement("u");
			}
			if((text.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				file.WriteStartElement("s");
			}
			if((text.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteStartElement("i");
			}
			file.WriteRaw(PrepareText(text.Text));
			if((text.FontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				file.WriteEndElement();
			}
			if((text.FontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				file.WriteEndElement();
			}
			file.WriteEndElement();
		}
		/// <summary>
		/// Writes a one-column table: a row for the root, then, if the root is expanded, one row
		/// per descendant through RekurseTree, with the last child flagged so it gets the closing
		/// connector icons.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeTreeNode root)
		{
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("width", "100%");
			file.WriteAttributeString("CELLSPACING", "0");
			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "TreeElement");
			file.WriteStartElement("TD");

			if(root.Image != null)
			{
				// Images are saved into the output folder and referenced by file name at their
				// native pixel size.
				string fileName = SaveImage(root.Image);
				file.WriteRaw(CreateImageString(fileName, root.Image.Size.Width, root.Image.Size.Height, HorizontalAlignment.Left));
			}
			// Text already escaped by PrepareText is escaped again by WriteString, so entities
			// such as &lt; show literally for the root node.
			file.WriteString(PrepareText(root.Text));
			file.WriteEndElement();
			file.WriteEndElement();

			if(root.Expanded)
			{
				ArrayList children = root.Children;
				for(int i = 0; i < children.Count; i++)
				{
					DataTypeTreeNode node = children[i] as DataTypeTreeNode;
					RekurseTree(file, node, "", i == children.Count - 1);
				}
			}

			file.WriteEndElement();
		}
		/// <summary>
		/// Writes one row per node: the inherited prefix of connector icons, the node's own
		/// connector, an optional image and the text. Children are visited only when the node is
		/// expanded; each child's prefix gets an empty column under a last child, or a vertical
		/// line otherwise, so the lines stop below the last sibling.
		/// </summary>
		internal void RekurseTree(XmlTextWriter file, DataTypeTreeNode node, string prefix, bool LastChildOfParent)
		{
			ArrayList children = node.Children;
			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "TreeElement");
			file.WriteStartElement("TD");
			StringBuilder icons = new StringBuilder();
			icons.Append(prefix);
			// The last child gets the icons that end the vertical line; other nodes get the plain,
			// minus or plus box depending on children and expansion.
			if(LastChildOfParent)
			{
				if(children.Count == 0)
				{
					icons.Append(IconString("nobox_last.gif"));
				}
				else
				{
					icons.Append(IconString("minus_last.gif"));
				}
			}
			else
			{
				if(children.Count == 0)
				{
					icons.Append(IconString("nobox.gif"));
				}
				else
				{
					if(node.Expanded)
					{
						icons.Append(IconString("minus.gif"));
					}
					else
					{
						icons.Append(IconString("plus.gif"));
					}
				}
			}
			file.WriteRaw(icons.ToString());
			if(node.Image != null)
			{
				string fileName = SaveImage(node.Image);
				file.WriteRaw(CreateImageString(fileName, node.Image.Size.Width, node.Image.Size.Height, HorizontalAlignment.Left));
			}
			file.WriteRaw(PrepareText(node.Text));
			file.WriteEndElement();
			file.WriteEndElement();

			if(node.Expanded)
			{
				for(int i = 0; i < children.Count; i++)
				{
					DataTypeTreeNode child = children[i] as DataTypeTreeNode;
					if(LastChildOfParent)
					{
						RekurseTree(file, child, prefix + IconString("noline.gif"), i == children.Count -1);
					}
					else
					{
						RekurseTree(file, child, prefix + IconString("line.gif"), i == children.Count -1);
					}
				}
			}
		}
		/// <summary>
		/// Tree icons are square, 18 by 18 pixels, and refer to GIF files copied into the output
		/// folder by PrintToFile.
		/// </summary>
		internal static string IconString(string fileName)
		{
			return CreateImageString(fileName, 18,18, HorizontalAlignment.Left);
		}
		internal static string IconString(string fileName, HorizontalAlignment align)
		{
			return CreateImageString(fileName, 18,18, align);
		}
		/// <summary>
		/// Builds the IMG tag as a raw string; sizes use the data culture so they are always plain
		/// digits. An alignment other than left, center or right leaves ALIGN empty.
		/// </summary>
		internal static string CreateImageString(string ImageFileName, int width, int height, HorizontalAlignment align)
		{
			string s_align = "";
			switch(align)
			{
				case HorizontalAlignment.Left:
					s_align = "left";
					break;
				case HorizontalAlignment.Center:
					s_align = "center";
					break;
				case HorizontalAlignment.Right:
					s_align = "right";
					break;
			}
			return "<IMG SRC=\"" + ImageFileName + 
				"\" WIDTH=\"" + width.ToString(FormatterHelper.dataCulture) +
				"\" HEIGHT=\"" + height.ToString(FormatterHelper.dataCulture) +
				"\" ALIGN=\"" + s_align +
				"\" BORDER=\"0\" VSPACE=\"0\" HSPACE=\"0\"/>";
		}
		/// <summary>
		/// Saves each distinct image object once as PNG in the output folder and returns its bare
		/// file name for relative links. The cache key is the image object itself, so two equal but
		/// separate images are saved twice.
		/// </summary>
		string SaveImage(Image image)
		{
			if(ImageFileNames.ContainsKey(image))
			{
				return ImageFileNames[image] as string;
			}
			else
			{
				m_NumberOfImages ++;
				string fileName = "image" + m_NumberOfImages.ToString(FormatterHelper.dataCulture) + ".Png";
				// Only metafiles are rasterized at a reduced size. With ImageWidthInFile 1000, a
				// metafile 2000 by 1500 exceeds 1200 and is saved at 1000 by 750; the
				// multiplication runs in long so tall images do not overflow int.
				if(image.GetType() == typeof(System.Drawing.Imaging.Metafile) && image.Size.Width > ImageWidthInFile * 1.2)
				{
					// An der Basisbreite orientieren
					Bitmap resizedImage = new Bitmap(image.Clone() as System.Drawing.Imaging.Metafile, ImageWidthInFile, (int)((long) image.Size.Height * ImageWidthInFile / image.Size.Width));
					resizedImage.Save(CurrentTargetPath + Path.DirectorySeparatorChar + fileName, System.Drawing.Imaging.ImageFormat.Png);
				}
				else
				{
					image.Save(CurrentTargetPath + Path.DirectorySeparatorChar + fileName, System.Drawing.Imaging.ImageFormat.Png);
				}
				ImageFileNames[image] = fileName;
				return fileName;
			}
		}
		/// <summary>
		/// Writes the optional title and a full-width one-cell table aligned as the image asks. The
		/// saved file and the displayed size are worked out on their own: the tag uses the
		/// element's ImageSize, scaled to ImageWidthInFile by the same 1.2 rule.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeImage image)
		{
			if(image.Title != null && image.Title.Length > 0)
			{
				AppendImageTitle(file, image.Title);
			}
			file.WriteStartElement("table");
			file.WriteAttributeString("width","100%");

			string alignStr = "";
			switch(image.Align)
			{
				case HorizontalAlignment.Left:
					alignStr = "left";
					break;
				case HorizontalAlignment.Center:
					alignStr = "center";
					break;
				case HorizontalAlignment.Right:
					alignStr = "right";
					break;
			}
			file.WriteStartElement("tr");
			file.WriteStartElement("td");
			file.WriteAttributeString("align",alignStr);

			string fileName = SaveImage(image.Image);
			if(image.ImageSize.Width > ImageWidthInFile * 1.2)
			{
				file.WriteRaw(CreateImageString(fileName, ImageWidthInFile, (int)((long)image.ImageSize.Height * ImageWidthInFile / image.ImageSize.Width), image.Align));
			}
			else
			{
				file.WriteRaw(CreateImageString(fileName, image.ImageSize.Width, image.ImageSize.Height, image.Align));
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
		}
		/// <summary>
		/// The anchor name comes from ErrorLineToAnchor; for an error line that has no entry, the
		/// cast gives null and the text starts with only ":".
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeErrorLine error)
		{
			file.WriteStartElement("a");
			file.WriteAttributeString("name", (string) ErrorLineToAnchor[error]);
			file.WriteStartElement("TABLE");
			file.WriteStartElement("TR");
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "Error");
			file.WriteRaw((string) ErrorLineToAnchor[error] + ":" + PrepareText(error.Text));
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
		}
		/// <summary>
		/// Renders a DataTable with a header row, an optional row number column, and one row per
		/// data row. With error marking on, rows and cells with errors are shown in red with their
		/// messages, and a table without columns is replaced by a red notice.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeTable table)
		{
			if(table.Data.TableName != null && table.Data.TableName.Length > 0)
			{
				AppendTableTitle(file, table.Data.TableName);
			}
			if(table.Data.Columns.Count == 0 && m_WithTableErrors)
			{
				file.WriteStartElement("TABLE");
				file.WriteAttributeString("class", "Table");
				file.WriteAttributeString("cellspacing", "1");
				file.WriteStartElement("TR");
				file.WriteStartElement("TH");
				file.WriteAttributeString("align", "center");
				file.WriteAttributeString("bgcolor", "red");
				file.WriteString("no Columns defined!");
				file.WriteEndElement();
				file.WriteEndElement();
				file.WriteEndElement();
				return;
			}
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("class", "Table");
			file.WriteAttributeString("cellspacing", "1");
			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "TableHeader");
			// The row number column appears only when TableRowNumberHeading is set; rows are
			// numbered from 0, written as "0.", "1.", and so on.
			if(TableRowNumberHeading.Length > 0)
			{
				file.WriteStartElement("TH");
				file.WriteAttributeString("align", "center");
				file.WriteString(TableRowNumberHeading);
				file.WriteEndElement();
			}
			for(int i = 0; i < table.Data.Columns.Count; i++)
			{
				file.WriteStartElement("TH");
				file.WriteRaw(PrepareText(table.Data.Columns[i].Caption));
				if(m_WithTableColType)
				{
					file.WriteStartElement("p");
					file.WriteString("(" + table.Data.Columns[i].DataType.ToString() + ")");
					file.WriteEndElement();
				}
				file.WriteEndElement();
			}
			file.WriteEndElement();
			// An empty table still gets one row of blank cells, so the header keeps a body under
			// it.
			if(table.Data.Rows.Count == 0)
			{
				file.WriteStartElement("TR");
				file.WriteAttributeString("class", "TableContent");
				if(TableRowNumberHeading.Length > 0)
				{
					file.WriteStartElement("TD");
					file.WriteAttributeString("align", "right");
					file.WriteRaw("&nbsp;");
					file.WriteEndElement();
				}
				for(int i = 0; i < table.Data.Columns.Count; i++)
				{
					file.WriteStartElement("TD");
					file.WriteRaw("&nbsp;");
					file.WriteEndElement();
				}
				file.WriteEndElement();
			}
			else
			{
				for(int r = 0; r < table.Data.Rows.Count; r++)
				{
					file.WriteStartElement("TR");
					file.WriteAttributeString("class", "TableContent");
					if(TableRowNumberHeading.Length > 0)
					{
						file.WriteStartElement("TH");
						file.WriteAttributeString("align", "right");
						string rowError = table.Data.Rows[r].RowError;
						if(m_WithTableErrors && rowError != null && rowError.Length > 0)
						{
							file.WriteAttributeString("bgcolor", "red");
							file.WriteString(r.ToString(FormatterHelper.dataCulture) + ".");
							if(m_WithTableRowState)
							{
								file.WriteStartElement("p");
								file.WriteString(table.Data.Rows[r].RowState.ToString());
								file.WriteEndElement();
							}
							file.WriteStartElement("p");
							file.WriteString("! " + rowError + " !");
							file.WriteEndElement();
						}
						else
						{
							file.WriteString(r.ToString(FormatterHelper.dataCulture) + ".");
							if(m_WithTableRowState)
							{
								file.WriteStartElement("p");
								file.WriteString(table.Data.Rows[r].RowState.ToString());
								file.WriteEndElement();
							}
						}
						file.WriteEndElement();
					}
					for(int c = 0; c < table.Data.Columns.Count; c++)
					{
						file.WriteStartElement("TD");
						// Boolean columns are right-aligned with no padding to fit the check
						// icons; every other non-string type is right-aligned too.
						if(table.Data.Columns[c].DataType == typeof(bool))
						{
							file.WriteAttributeString("align","right");
							file.WriteAttributeString("style","padding:0px;");
						}
						else if(table.Data.Columns[c].DataType != typeof(string))
						{
							file.WriteAttributeString("align", "right");
						}
						// Cells of deleted rows stay empty, because their current values cannot be
						// read.
						if(table.Data.Rows[r].RowState != DataRowState.Deleted)
						{
							if(m_WithTableErrors && !String.IsNullOrEmpty(table.Data.Rows[r].GetColumnError(c)))
							{
								string errMsg = table.Data.Rows[r].GetColumnError(c);
								if(errMsg != null && errMsg.Length > 0)
								{
									file.WriteAttributeString("bgcolor", "red");
									try
									{
										// The cell value is written before the error message only
										// when it is non-empty.
										if(table.Data.Rows[r][c].ToString().Length > 0)
										{
											file.WriteRaw(PrepareText(table.Data.Rows[r][c].ToString()));
										}
									}
									catch(DeletedRowInaccessibleException)
									{
										file.WriteRaw("-----");
									}
									file.WriteStartElement("p");
									file.WriteStartElement("a");
									// The anchor is the table's single anchor, so every erroneous
									// cell in one table carries the same name.
									file.WriteAttributeString("name", (string) ErrorLineToAnchor[table]);
									file.WriteRaw(PrepareText((string) ErrorLineToAnchor[table] + ":" + errMsg));
									file.WriteEndElement();
									file.WriteEndElement();
								}
							}
							else
							{
								try
								{
									// DBNull in a boolean column is not cast and is rendered
									// through ToString like any other value.
									if(table.Data.Columns[c].DataType == typeof(bool) && table.Data.Rows[r][c] != DBNull.Value)
									{												
										if((bool)table.Data.Rows[r][c])
										{
											file.WriteRaw(CreateImageString("true.gif", 12,12, HorizontalAlignment.Right));
										}
										else
										{
											file.WriteRaw(CreateImageString("false.gif", 12,12, HorizontalAlignment.Center));
										}
									}
									else
									{
										// Reading a value can still throw
										// DeletedRowInaccessibleException; such cells show a
										// dashed placeholder.
										file.WriteRaw(PrepareText(table.Data.Rows[r][c].ToString()));
									}
								}
								catch(DeletedRowInaccessibleException)
								{
									file.WriteRaw("-----");
								}
							}
						}
						file.WriteEndElement();
					}
					file.WriteEndElement();
				}
			}
			file.WriteEndElement();
		}
		/// <summary>
		/// Data is indexed [column, row]: row 0 holds the column captions and rows 1 and above hold
		/// values. A 3 by 4 array gives three columns and data rows numbered 1 to 3 under a "No."
		/// column. An array that has no columns or no rows shows the red notice when error marking
		/// is on.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeArray array)
		{
			if(array.Title != null && array.Title.Length > 0)
			{
				AppendTableTitle(file, array.Title);
			}
			if((array.Data.GetLength(0) == 0 || array.Data.GetLength(1) == 0 ) && m_WithTableErrors)
			{
				file.WriteStartElement("TABLE");
				file.WriteAttributeString("class", "Table");
				file.WriteAttributeString("cellspacing", "1");
				file.WriteStartElement("TR");
				file.WriteStartElement("TH");
				file.WriteAttributeString("align", "center");
				file.WriteAttributeString("bgcolor", "red");
				file.WriteString("no Columns defined!");
				file.WriteEndElement();
				file.WriteEndElement();
				file.WriteEndElement();
				return;
			}
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("class", "Table");
			file.WriteAttributeString("cellspacing", "1");
			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "TableHeader");
			file.WriteStartElement("TH");
			file.WriteAttributeString("align","center");
			file.WriteString("No.");
			file.WriteEndElement();
			for(int i = 0; i < array.Data.GetLength(0); i++)
			{
				file.WriteStartElement("TH");
				file.WriteRaw(PrepareText(array.Data[i,0]));
				file.WriteEndElement();
			}
			file.WriteEndElement();
			// An array with only the caption row still gets one blank content row.
			if(array.Data.GetLength(1) == 1)
			{
				file.WriteStartElement("TR");
				file.WriteAttributeString("class", "TableContent");
				file.WriteStartElement("TD");
				file.WriteAttributeString("align","right");
				file.WriteRaw("&nbsp;");
				file.WriteEndElement();
				for(int i = 0; i < array.Data.GetLength(0); i++)
				{
					file.WriteStartElement("TD");
					file.WriteRaw("&nbsp;");
					file.WriteEndElement();
				}
				file.WriteEndElement();
			}
			else
			{
				for(int i = 1; i < array.Data.GetLength(1); i++)
				{
					file.WriteStartElement("TR");
					file.WriteAttributeString("class", "TableContent");
					file.WriteStartElement("TH");
					file.WriteAttributeString("align","right");
					file.WriteString(i.ToString(FormatterHelper.dataCulture) + ".");
					file.WriteEndElement();
					for(int j = 0; j < array.Data.GetLength(0); j++)
					{
						file.WriteStartElement("TD");
						file.WriteRaw(PrepareText(array.Data[j,i]));
						file.WriteEndElement();
					}
					file.WriteEndElement();
				}
			}
			file.WriteEndElement();
		}
		/// <summary>
		/// Renders the children inside a single cell of a full-width table; the border width is
		/// used as cell spacing and the alignment is set on the cell.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeBox box)
		{
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("class", "Table");
			file.WriteAttributeString("cellspacing", box.BorderWidth.ToString(FormatterHelper.dataCulture));
			file.WriteAttributeString("cellpadding", "4px");
			file.WriteAttributeString("width", "100%");
			file.WriteAttributeString("align", "center");
			file.WriteStartElement("TR");
			file.WriteAttributeString("class", "TableContent");
			file.WriteStartElement("TD");
			switch(box.HorizontalAlign)
			{
				case HorizontalAlignment.Left:
					file.WriteAttributeString("align","left");
					break;
				case HorizontalAlignment.Center:
					file.WriteAttributeString("align", "center");
					break;
				case HorizontalAlignment.Right:
					file.WriteAttributeString("align", "right");
					break;
			}
			// RenderArray may stop at a top-level heading among the children; calling it again
			// from that position renders the heading, so the loop keeps going until all children
			// are in the same cell.
			for (int i = 0; i < box.Children.Count; )
			{
				RenderArray(file, box.Children, ref i);
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteRaw("<BR>");
		}
		/// <summary>
		/// Page breaks become a horizontal rule, since the HTML output has no printed pages.
		/// </summary>
		static void AppendNewPage(XmlTextWriter file)
		{
			file.WriteRaw("<hr>");
		}
		/// <summary>
		/// The line width is written straight into the size attribute of the rule.
		/// </summary>
		static void Append(XmlTextWriter file, DataTypeLine line)
		{
			file.WriteRaw("<hr noshade size=" + line.Width.ToString(FormatterHelper.dataCulture) + ">");
		}
		/// <summary>
		/// Writes the navigation index table: a title row, an entry for page 0 when content comes
		/// before the first heading, and one entry per heading in HeadingArray. Nothing is written
		/// when there are no headings.
		/// </summary>
		void AppendIndex(XmlTextWriter file)
		{
			if(HeadingArray.Count == 0)
			{
				return;
			}
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("width","100%");
			file.WriteAttributeString("CELLPADDING", "0");
			file.WriteAttributeString("CELLSPACING", "0");
			file.WriteAttributeString("align", "center");
			file.WriteStartElement("tr");
			file.WriteAttributeString("class", "Heading");
			file.WriteStartElement("td");
			file.WriteAttributeString("width","6");
			file.WriteEndElement();
			file.WriteStartElement("td");
			file.WriteAttributeString("colspan","2");
			file.WriteRaw(PrepareText(DocumentData.TableOfContentsTitle));
			file.WriteEndElement();
			file.WriteEndElement();
			// A synthetic level-1 heading named after the document title stands for the content
			// before the first chapter.
			if(FirstElementOfPage[0] != 0)
			{
				DataTypeHeading currentHeading;
				currentHeading = new DataTypeHeading(1, DocumentData.Title);
				bool HasChildren1 = false;
				AppendIndexEntryLink(
					file,
					m_FormatterHelper.GetNumberString(currentHeading),
					currentHeading.Text,
					HasChildren1);
			}
			for(int i = 0; i < HeadingArray.Count; i++)
			{
				DataTypeHeading currentHeading = HeadingArray[i];
				int currentIndex = HeadingToIndex[currentHeading];
				int pageOfElemetn = GetPageNumberOfElement(currentIndex);
				bool HasChildren = false;
				// An entry counts as having children only when the next entry in the list is
				// exactly one level deeper.
				if(i + 1 < HeadingArray.Count)
				{
					if(HeadingArray[i + 1].Level == currentHeading.Level + 1)
					{
						HasChildren = true;
					}
				}
				AppendIndexEntryLink(
					file,
					m_FormatterHelper.GetNumberString(currentHeading),
					currentHeading.Text,
					HasChildren);
			}

			file.WriteEndElement();
		}
		/// <summary>
		/// On first use, looks for a manifest resource in the caller's assembly whose name contains
		/// "StringTable". The base name for ResourceManager is that resource name with its last
		/// extension cut off. The lookup uses the stored UI culture; if no such resource exists, a
		/// fixed message is returned.
		/// </summary>
		string GetResourceString(string id)
		{
			if(resources == null)
			{
				Assembly myAssembly = Assembly.GetCallingAssembly();
				string [] response = myAssembly.GetManifestResourceNames();
				foreach(string fileName in response)
				{
					if(fileName.IndexOf("StringTable") >= 0)
					{
						string baseName = fileName.Substring(0, fileName.LastIndexOf("."));
						resources = new ResourceManager(baseName, myAssembly);
						break;
					}
				}
			}
			if(resources != null)
			{
				return resources.GetString(id, currentUICulture);
			}
			return "Error resource not found 'StringTable'";
		}
		/// <summary>
		/// Writes the top-level frame set next to the output folder: header and breadcrumb frames
		/// at the top, an optional index frame on the left, and the body frame. Frame sources are
		/// relative, made of the bare file name plus the page file name.
		/// </summary>
		void PrintFrameSetToFile(string fileName)
		{
			string nameOfHeaderFile = "/header0.HTML";
			string nameOfBreadCrumbFile = "/breadcrump0.HTML";
			string nameOfBodyFile;
			// When the first heading is the first element, page 0 has no content, so the body
			// frame opens at the first chapter page instead.
			if(FirstElementOfPage.Count == 0)
			{
				nameOfBodyFile = "/body0.HTML";
			}
			else if(FirstElementOfPage[0] == 0)
			{
				nameOfBodyFile = "/body1.HTML";
			}
			else
			{
				nameOfBodyFile = "/body0.HTML";
			}
			XmlTextWriter file = null;
			file = new XmlTextWriter(CurrentTargetPath + ".HTML", Encoding.Unicode);
			file.WriteStartDocument();
			file.WriteStartElement("HTML");
			file.WriteStartElement("FrameSet");
			// Row heights come from the style manager, and the body takes the rest of the height.
			file.WriteAttributeString("rows", m_HTMStyleManager.HeaderHeight
				+ "," +  m_HTMStyleManager.BreadCrumpHeight + "pt ,*");
			file.WriteAttributeString("frameborder", "0");
			file.WriteAttributeString("framespacing", "0");

			file.WriteStartElement("Frame");
			file.WriteAttributeString("frameborder", "0");
			file.WriteAttributeString("src", fileName + nameOfHeaderFile);
			file.WriteAttributeString("name", "header");
			file.WriteAttributeString("scrolling", "no");
			file.WriteEndElement();
			
			file.WriteStartElement("Frame");
			file.WriteAttributeString("frameborder", "0");
			file.WriteAttributeString("src", fileName + nameOfBreadCrumbFile);
			file.WriteAttributeString("name", "breadcrump");
			file.WriteAttributeString("scrolling", "no");
			file.WriteEndElement();

			// The inner column frame set and its index frame exist only when PrintIndexToFile also
			// writes index.HTML, under the same three conditions.
			if(m_SplitHtmlFiles)
			{
				if(IndexExists)
				{
					if(HeadingArray.Count > 0)
					{
						file.WriteStartElement("FrameSet");
						file.WriteAttributeString("cols", m_HTMStyleManager.NavigationWidth  + ",*");
						file.WriteStartElement("Frame");
						file.WriteAttributeString("frameborder", "0");
						file.WriteAttributeString("src", fileName + "/index.HTML");
						file.WriteAttributeString("name", "index");
						file.WriteAttributeString("scrolling", "auto");
						file.WriteEndElement();
					}
				}
			}
			file.WriteStartElement("Frame");
			file.WriteAttributeString("frameborder", "0");
			file.WriteAttributeString("src", fileName + nameOfBodyFile);
			file.WriteAttributeString("name", "body");
			file.WriteAttributeString("scrolling", "auto");
			file.WriteEndElement();
			
			// Closes the inner column frame set under the same conditions that opened it.
			if(m_SplitHtmlFiles)
			{
				if(IndexExists && HeadingArray.Count > 0)
				{
					file.WriteEndElement();
				}
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.Flush();
			file.Close();
		}
		/// <summary>
		/// Writes the header frame for a page: the fixed logo (unless suppressed), the customer
		/// logo, the document title, the chapter title and the print time. Page 0 has an empty
		/// chapter title; page k uses the heading at the start of that page.
		/// </summary>
		void PrintHeaderToFile(int pageNumber)
		{
			string chapterHeading = "";
			if(pageNumber >0)
			{
				DataTypeHeading h = m_ArrayDocumentData[FirstElementOfPage[pageNumber - 1]] as DataTypeHeading;
				if(h == null)
				{
					chapterHeading = DocumentData.ChapterHeading;
				}
				else
				{
					chapterHeading = h.Text;
				}
			}
			// File IDs come from the chapter number through MakeID, the same way the body,
			// breadcrumb and navigation links build them, so they all match.
			string fileID = m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber));
			XmlTextWriter file = new XmlTextWriter(CurrentTargetPath + Path.DirectorySeparatorChar + "header" + fileID + ".HTML", Encoding.Unicode);
			file.WriteStartDocument();
			file.WriteStartElement("HTML");
			file.WriteStartElement("HEAD");
			file.WriteStartElement("LINK");
			file.WriteAttributeString("rel", "stylesheet");
			file.WriteAttributeString("type", "text/css");
			file.WriteAttributeString("href", m_HTMStyleManager.StyleSheetFileName);
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteStartElement("BODY");
			file.WriteAttributeString("bgcolor", m_HTMStyleManager.HeaderBackGroundColor);
			file.WriteAttributeString("class", "FrameStyle");
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("cellspacing", "0");
			file.WriteAttributeString("cellpadding", "0");
			file.WriteAttributeString("width", "100%");
			file.WriteStartElement("TR");
			file.WriteStartElement("TD");
			file.WriteAttributeString("width", m_HTMStyleManager.TabWidth.ToString() + "px");
			file.WriteAttributeString("Rowspan", "4");
			file.WriteEndElement();
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "SiemensLogo");
			// The fixed logo is referenced by name; PrintToFile copies it into the output folder
			// along with the style sheet.
			if(!DocumentData.SuppressSiemensLogo)
			{
				file.WriteRaw(
					CreateImageString(
						m_HTMStyleManager.SiemensLogoFileName,
						m_HTMStyleManager.SiemensLogoWidth,
						m_HTMStyleManager.SiemensLogoHeight,
						HorizontalAlignment.Left));
			}
			else
			{
				file.WriteRaw("&nbsp;");
			}
			file.WriteEndElement();
			file.WriteStartElement("TD");
			file.WriteAttributeString("width", "*");
			file.WriteEndElement();
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "CustomerLogo");
			file.WriteAttributeString("Rowspan", "4");
			if(DocumentData.Logo != null)
			{
				string fileName = SaveImage(DocumentData.Logo.Image);
				file.WriteRaw(CreateImageString(fileName, DocumentData.Logo.ImageSize.Width, DocumentData.Logo.ImageSize.Height, HorizontalAlignment.Right));
			}
			else
			{
				file.WriteRaw("&nbsp;");
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteStartElement("TR");
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "DocumentTitle");
			file.WriteAttributeString("colspan", "2");
			file.WriteAttributeString("align", "left");
			file.WriteRaw(PrepareText(DocumentData.Title));
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteStartElement("TR");
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "ChapterTitle");
			file.WriteAttributeString("colspan", "2");
			file.WriteAttributeString("align", "left");
			file.WriteRaw(PrepareText(chapterHeading));
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteStartElement("TR");
			file.WriteStartElement("TD");
			file.WriteAttributeString("class", "DateTime");
			file.WriteAttributeString("colspan", "2");
			file.WriteAttributeString("align", "left");
			file.WriteRaw(PrepareText(PrintDateTimeText));
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.Flush();
			file.Close();
		}
		/// <summary>
		/// Writes index.HTML only when splitting is on, an index element exists and there is at
		/// least one heading; the body's onload runs a script from the style manager.
		/// </summary>
		void PrintIndexToFile()
		{
			XmlTextWriter file = null;
			if(m_SplitHtmlFiles)
			{
				if(IndexExists)
				{
					if(HeadingArray.Count > 0)
					{
						file = new XmlTextWriter(CurrentTargetPath + Path.DirectorySeparatorChar + "index.HTML", Encoding.Unicode);
						file.WriteStartDocument();
						file.WriteStartElement("HTML");
						file.WriteStartElement("HEAD");
						file.WriteStartElement("LINK");
						file.WriteAttributeString("rel", "stylesheet");
						file.WriteAttributeString("type", "text/css");
						file.WriteAttributeString("href", m_HTMStyleManager.StyleSheetFileName);
						file.WriteEndElement();
						file.WriteRaw(m_HTMStyleManager.NavigationTreeSkript);
						file.WriteEndElement();
						file.WriteStartElement("BODY");
						file.WriteAttributeString("class", "FrameStyle");
						file.WriteAttributeString("onload", "selectFirst()");
						file.WriteStartElement("TABLE");
						file.WriteAttributeString("class", "IndexBackground");
						file.WriteStartElement("TR");
						file.WriteStartElement("TD");
						file.WriteAttributeString("valign", "top");

						AppendIndex(file);
						file.WriteEndElement();
						file.WriteEndElement();
						file.WriteEndElement();
						file.WriteEndElement();
						file.WriteEndElement();
						file.Flush();
						file.Close();
					}
				}
			}
		}
		/// <summary>
		/// Writes one body page and moves position past the elements it rendered. The error
		/// overview comes first on every page.
		/// </summary>
		void PrintBodyToFile(int pageNumber, ref int position)
		{
			string fileID = m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber));
			XmlTextWriter file = new XmlTextWriter(CurrentTargetPath + Path.DirectorySeparatorChar + "body" + fileID + ".HTML", Encoding.Unicode);
			file.WriteStartDocument();
			file.WriteStartElement("HTML");
			file.WriteStartElement("HEAD");
			file.WriteStartElement("LINK");
			file.WriteAttributeString("rel", "stylesheet");
			file.WriteAttributeString("type", "text/css");
			file.WriteAttributeString("href", m_HTMStyleManager.StyleSheetFileName);
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteStartElement("BODY");
			file.WriteAttributeString("bgcolor", m_HTMStyleManager.BodyBackGroundColor);
			file.WriteAttributeString("class", "BodyStyle");
			AppendErrorOverview(file);
			// When the first element is a heading, page 0 renders nothing and leaves position at
			// 0, so the next page starts with that heading.
			if(pageNumber >0 || FirstElementOfPage.Count ==0 || FirstElementOfPage[0] != 0)
			{
				RenderArray(file, m_ArrayDocumentData, ref position);
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.Flush();
			file.Close();
		}
		/// <summary>
		/// Page 0 is "0"; page k uses the number of the heading that opens it, or the page number
		/// itself if that element is not a heading.
		/// </summary>
		string GetChapterNumber(int pageNumber)
		{
			string chapterNumber = "0";
			if(pageNumber >0)
			{
				DataTypeHeading h = m_ArrayDocumentData[FirstElementOfPage[pageNumber - 1]] as DataTypeHeading;
				if(h == null)
				{
					chapterNumber = pageNumber.ToString(FormatterHelper.dataCulture);
				}
				else
				{
					chapterNumber = m_FormatterHelper.GetNumberString(h);
				}
			}
			return chapterNumber;
		}
		/// <summary>
		/// Builds a breadcrumb cell whose click selects the page holding the heading. Spaces are
		/// turned into &amp;nbsp; after PrepareText so the title does not wrap.
		/// </summary>
		string CreateHeadingString(DataTypeHeading currentHeading, string className)
		{
			int pageNumber = GetPageNumberOfElement(HeadingToIndex[currentHeading]);
			StringBuilder sb = new StringBuilder();
			sb.Append("<td class=\"");
			sb.Append(className);
			sb.Append("\" onclick=\"selectPage('");
			sb.Append(m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber)));
			sb.Append("')\">");
			sb.Append(m_FormatterHelper.GetNumberString(currentHeading));
			sb.Append("&nbsp;");
			sb.Append(PrepareText(currentHeading.Text).Replace (" ", "&nbsp;"));
			sb.Append("</td>");
			return sb.ToString();
		}
		/// <summary>
		/// Builds the ancestors from the top down, each as a link cell. Ancestors are at lower
		/// levels than a heading up to MaxLevel, so each of them has an entry in HeadingToIndex.
		/// </summary>
		string CreateBreadCrumpPathRekusive(DataTypeHeading currentHeading)
		{
			StringBuilder sb = new StringBuilder();
			if(HeadingToParent[currentHeading] != null)
			{
				sb.Append(CreateBreadCrumpPathRekusive(HeadingToParent[currentHeading]));
			}
			sb.Append(CreateHeadingString(currentHeading, "BreadCrumpLink"));
			return sb.ToString();
		}
		/// <summary>
		/// Page k is opened by HeadingArray[k-1]; its ancestors come first as links and the heading
		/// itself closes the path as the current entry. Page 0 has an empty path.
		/// </summary>
		string CreateBreadCrumpPath(int pageNumber)
		{
			StringBuilder sb = new StringBuilder();
			if(pageNumber > 0)
			{
				DataTypeHeading currentHeading = HeadingArray[pageNumber - 1];
				if(HeadingToParent[currentHeading] != null)
				{
					sb.Append(CreateBreadCrumpPathRekusive(HeadingToParent[currentHeading]));
				}
				sb.Append(CreateHeadingString(currentHeading, "BreadCrumpEntry" ));
			}
			return sb.ToString();
		}
		/// <summary>
		/// Writes the breadcrumb frame for a page: the heading path, a spacer cell, and previous
		/// and next arrows that call selectPage with the ID of the neighbouring page.
		/// </summary>
		void PrintBreadCrumpToFile(int pageNumber)
		{
			string fileID = m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber));
			XmlTextWriter file = new XmlTextWriter(CurrentTargetPath + Path.DirectorySeparatorChar + "breadcrump" + fileID + ".HTML", Encoding.Unicode);
			file.WriteStartDocument();
			file.WriteStartElement("HTML");
			file.WriteStartElement("HEAD");
			file.WriteStartElement("LINK");
			file.WriteAttributeString("rel", "stylesheet");
			file.WriteAttributeString("type", "text/css");
			file.WriteAttributeString("href", m_HTMStyleManager.StyleSheetFileName);
			file.WriteEndElement();
			file.WriteRaw(m_HTMStyleManager.BreadcrumpSkript);
			file.WriteEndElement();
			file.WriteStartElement("BODY");
			file.WriteAttributeString("bgcolor", m_HTMStyleManager.BreadCrumpBackGroundColor);
			file.WriteAttributeString("class", "FrameStyle");
			file.WriteStartElement("TABLE");
			file.WriteAttributeString("width", "100%");
			file.WriteStartElement("TR");
			file.WriteRaw(CreateBreadCrumpPath(pageNumber));

			file.WriteStartElement("TD");
			file.WriteAttributeString("width","*");
			file.WriteEndElement();

			file.WriteStartElement("TD");
			file.WriteAttributeString("width","1%");
			file.WriteAttributeString("align", "Right");
			// There is no previous page without splitting or an index, on page 0, or on page 1
			// when page 0 is empty because the first element is a heading.
			if(IndexExists == false || m_SplitHtmlFiles == false)
			{
				file.WriteRaw(CreateImageString("HTMLNoArrow.GIF", 14, 14, HorizontalAlignment.Center));
			}
			else if(pageNumber == 0)
			{
				file.WriteRaw(CreateImageString("HTMLNoArrow.GIF", 14, 14, HorizontalAlignment.Center));
			}
			else if(pageNumber == 1 && 
				FirstElementOfPage.Count > 0 &&
				FirstElementOfPage[0] == 0)
			{
				file.WriteRaw(CreateImageString("HTMLNoArrow.GIF", 14, 14, HorizontalAlignment.Center));
			}
			else
			{
				file.WriteAttributeString("onclick", "selectPage('" + m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber - 1)) + "')");
				file.WriteRaw(CreateImageString("HTMLArrowLeft.GIF", 14, 14, HorizontalAlignment.Center));
			}
			file.WriteEndElement();

			file.WriteStartElement("TD");
			file.WriteAttributeString("width","1%");
			file.WriteAttributeString("align", "Right");

			if(IndexExists == false || m_SplitHtmlFiles == false)
			{
				file.WriteRaw(CreateImageString("HTMLNoArrow.GIF", 14, 14, HorizontalAlignment.Center));
			}
			else if(pageNumber < FirstElementOfPage.Count)
			{
				file.WriteAttributeString("onclick", "selectPage('" + m_HTMStyleManager.MakeID(GetChapterNumber(pageNumber + 1)) + "')");
				file.WriteRaw(CreateImageString("HTMLArrowRight.GIF", 14, 14, HorizontalAlignment.Center));
			}
			else
			{
				file.WriteRaw(CreateImageString("HTMLNoArrow.GIF", 14, 14, HorizontalAlignment.Center));
			}
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.WriteEndElement();
			file.Flush();
			file.Close();
		}

		#region IFormatter Members

		/// <summary>
		/// Display name from the string table, in the stored UI culture.
		/// </summary>
		public string Text
		{
			get
			{
				return GetResourceString("FormatterHTM");
			}
		}

		public string Name
		{
			get
			{
				return "HTML file";
			}
		}

		public string CurrentUICultureName
		{
			get
			{
				return currentUICulture.Name;
			}
			// Throws for an unknown culture name; the new culture reaches the thread on the next
			// Reset.
			set
			{
				currentUICulture = new CultureInfo(value);
			}
		}

		public IStyleSettings StyleSettings
		{
			get
			{
				return m_StyleManager;
			}
			set
			{
				m_StyleManager = value;
			}
		}
		#endregion

		#region IFormatterToPreview Members

		/// <summary>
		/// Writes the document to Preview.HTML in a TEMP folder under local application data and
		/// shows it. Without a parent control, it opens a modal dialog on the owner's screen; with
		/// one, it reuses a single preview control inside that parent.
		/// </summary>
		public void Preview(IDocument documentData, IWin32Window owner)
		{
			string TempFolder=System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "TEMP";
			if(!Directory.Exists(TempFolder))Directory.CreateDirectory(TempFolder);
			string fileName=TempFolder + Path.DirectorySeparatorChar + "Preview.HTML";
			PrintToFile(fileName, documentData);
			object missing = null;
			if(m_parentControl == null)
			{
				try
				{
					FormatterHTMPreviewDialog dialog = new FormatterHTMPreviewDialog(this, documentData as Document);
					Rectangle targetScreen = new Rectangle();
					if(owner != null && owner.Handle != IntPtr.Zero)
					{
						targetScreen = Screen.FromHandle(owner.Handle).WorkingArea;
					}
					else
					{
						targetScreen = Screen.PrimaryScreen.WorkingArea;
					}
					dialog.StartPosition = FormStartPosition.Manual;
					// With the index frame the dialog is 5/6 of the screen width, otherwise its
					// width is 4/5 of the screen height; a 1920 by 1040 working area gives 1600 or
					// 832 pixels.
					if(m_SplitHtmlFiles && IndexExists && HeadingArray.Count > 0)
					{
						dialog.SetDesktopBounds(targetScreen.Left, targetScreen.Top, 5 * targetScreen.Width /6, targetScreen.Height);
					}
					else
					{
						dialog.SetDesktopBounds(targetScreen.Left, targetScreen.Top, 4 * targetScreen.Height /5, targetScreen.Height);
					}
					object target=fileName;
					dialog.WebBrowser.Navigate2(ref target,ref missing, ref missing, ref missing, ref missing);
					if(owner != null && owner.Handle != IntPtr.Zero)
					{
						dialog.ShowDialog(owner);
					}
					else
					{
						dialog.ShowDialog();
					}
				}
				catch
				{
					Process.Start(fileName);
					throw;
				}
			}
			else
			{
				if(m_PreviewControl == null)
				{
					m_PreviewControl = new FormatterHTMPreviewControl();
				}
				// The control is added to the parent only once; later previews only navigate it to
				// the new file.
				if(m_parentControl.Contains(m_PreviewControl) == false)
				{
					m_PreviewControl.AddToParent(m_parentControl);
				}
				object target=fileName;
				m_PreviewControl.WebBrowser.Navigate2(ref target,ref missing, ref missing, ref missing, ref missing);				
			}
		}

		#endregion

		#region IFormatterToPreviewControl Members

		public Control ParentControlForPreview
		{
			get
			{
				return m_parentControl;
			}
			set
			{
				m_parentControl = value;
			}
		}

		#endregion

		#region IFormatterToFile Members

		public string FileExtension
		{
			get
			{
				return ".html";
			}
		}

		/// <summary>
		/// Main file output. The order matters: Reset, the split of the target path, copying of the
		/// support files, FindErrorsAndPrePareLinks, then the frame set and index. Header, body and
		/// breadcrumb files are then written page by page until every element is rendered.
		/// </summary>
		public void PrintToFile(string fileName, IDocument documentData)
		{
			Reset();
			DocumentData = documentData as Document;
			m_FormatterHelper = new FormatterHelper(DocumentData);
			// Splits into directory and bare name; a path with neither a directory separator nor ':' falls back to
			// the current directory. A leading drive like "C:x.html" yields pos 2 and the
			// directory "C:".
			int pos = fileName.LastIndexOf(Path.DirectorySeparatorChar);
			if(pos < 0)
			{
				pos = fileName.IndexOf(':') + 1;
			}
			if(pos > 0)
			{
				CurrentTargetPath = fileName.Substring(0, pos);
				fileName = fileName.Substring(pos + 1);
			}
			else
			{
				CurrentTargetPath = Directory.GetCurrentDirectory();
			}
			if(CurrentTargetPath.Length > 0)
			{
				if(!Directory.Exists(CurrentTargetPath))
				{
					Directory.CreateDirectory(CurrentTargetPath);		
				}
			}
			// The name is cut at the first ".HTM" in any case, but only if it does not start with
			// it, so "report.html" and "report.htm" both become "report".
			int pos1 = fileName.ToUpper(FormatterHelper.dataCulture).IndexOf(".HTM");
			if(pos1 > 0)
			{
				fileName = fileName.Substring(0, pos1);
			}
			CurrentTargetPath = CurrentTargetPath + Path.DirectorySeparatorChar + fileName;
			// A Dummy.GIF in the output folder marks support files copied by an earlier run;
			// otherwise all GIFs, the style sheet and the logo are copied from the "pics" folder
			// next to this assembly, overwriting older copies.
			if(!File.Exists(CurrentTargetPath + Path.DirectorySeparatorChar + "Dummy.GIF"))
			{
				Directory.CreateDirectory(CurrentTargetPath);
				string name = this.GetType().Assembly.Location;
				string classPath = "";
				pos = name.LastIndexOf(Path.DirectorySeparatorChar);
				if(pos < 0)
				{
					pos = name.IndexOf(':') + 1;
				}
				if(pos > 0)
				{
					classPath = name.Substring(0, pos);
				}
				if(Directory.Exists(classPath + Path.DirectorySeparatorChar + "pics"))
				{
					string [] gifFiles = Directory.GetFiles(classPath + Path.DirectorySeparatorChar + "pics","*.gif");
					foreach(string sourceFileName in gifFiles)
					{
						string destinationFileName = sourceFileName.Substring(sourceFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
						File.Copy(sourceFileName, CurrentTargetPath + Path.DirectorySeparatorChar + destinationFileName, true);
					}
					File.Copy(classPath + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + m_HTMStyleManager.StyleSheetFileName, CurrentTargetPath + Path.DirectorySeparatorChar + m_HTMStyleManager.StyleSheetFileName, true);
					File.Copy(classPath + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + m_HTMStyleManager.SiemensLogoFileName, CurrentTargetPath + Path.DirectorySeparatorChar + m_HTMStyleManager.SiemensLogoFileName, true);
				}
				else
				{
					// Without the "pics" folder the user only gets a message, and output goes on
					// without the support files.
					MessageBox.Show("Missing installation '" + classPath + "\\pics\\*.gif'");
				}
			}
			FindErrorsAndPrePareLinks();
			PrintFrameSetToFile(fileName);
			PrintIndexToFile();
			int position = 0;
			int pageInt = 0;
			// Each pass writes one page; RenderArray always moves position forward except on an
			// empty page 0, so the loop ends.
			while(position < m_ArrayDocumentData.Count)
			{
				PrintHeaderToFile(pageInt);
				PrintBodyToFile(pageInt, ref position);
				PrintBreadCrumpToFile(pageInt);
				pageInt++;
			}
		}

		#endregion

		/// <summary>
		/// Reference width for the scaling rule in SaveImage and in the image tag; changing it only
		/// affects images rendered afterwards.
		/// </summary>
		public int ImageWidthInFile
		{
			get
			{
				return m_ImageWidthInFile;
			}
			set
			{
				m_ImageWidthInFile = value;
			}
		}
		#region IFormatterToString Members

		/// <summary>
		/// Renders the whole unfiltered element list into one string of HTML fragments. Splitting
		/// is switched off during the loop so RenderArray finishes in one pass, then the previous
		/// setting is restored.
		/// </summary>
		public string PrintToString(IDocument documentData)
		{
			Reset();
			DocumentData   = documentData as Document;
			m_ArrayDocumentData       = DocumentData.ArrayDocumentData;
			m_FormatterHelper = new FormatterHelper(DocumentData);
			MemoryStream writerOut = new MemoryStream();
			XmlTextWriter file = new XmlTextWriter(writerOut, Encoding.Unicode);
			file.Formatting = Formatting.Indented;
			int position = 0;
			bool tmp = m_SplitHtmlFiles;
			m_SplitHtmlFiles = false;
			while(position < m_ArrayDocumentData.Count)
			{
				RenderArray(file, m_ArrayDocumentData, ref position);
			}
			m_SplitHtmlFiles = tmp;
			file.Flush();
			file.Close();
			writerOut.Close();
			// GetBuffer returns the whole internal buffer, including unused capacity; those zero
			// bytes decode to '\0' characters, which the final Trim removes.
			byte [] buffer = writerOut.GetBuffer();
			writerOut = new MemoryStream(buffer);
			// The reader detects the byte order mark that the UTF-16 writer put at the start and
			// skips it.
			StreamReader reader = new StreamReader(writerOut, Encoding.Unicode );
			string debugOutput = reader.ReadToEnd();
			reader.Close();
			return debugOutput.Trim(new char[] {'\0'});
		}

		#endregion

		#region IFormatter Members


		public PrinterSettings PrinterSettings
		{
			get
			{
				if(m_PageSettings != null)
				{
					return m_PageSettings.PrinterSettings;
				}
				return null;
			}
			// Updates the current page settings' printer, then always replaces the page settings
			// with new ones built from the given printer settings.
			set
			{
				if(m_PageSettings != null)
				{
					m_PageSettings.PrinterSettings = value;
				}
				PageSettings = new PageSettings(value);
			}
		}

		public PageSettings PageSettings
		{
			get
			{
				return m_PageSettings;
			}
			set
			{
				m_PageSettings = value;
			}
		}

		/// <summary>
		/// HTML output needs no page setup, so this always reports success.
		/// </summary>
		public bool InitPageSettings()
		{
			return true;
		}

		/// <summary>
		/// Printing means previewing here, with no owner window.
		/// </summary>
		public void Print(IDocument documentData)
		{
			this.Preview(documentData, null);
		}
		#endregion

		PageSettings m_PageSettings;
		FileInfo m_EMFFileName;
		FileInfo m_DumpFileName;

		#region IFormatter Members

		/// <summary>
		/// Stored as a FileInfo, so the getter returns the full path as resolved when the value was
		/// set.
		/// </summary>
		public string EmfFileName
		{
			get
			{
				return m_EMFFileName == null ? null : m_EMFFileName.FullName;
			}
			set
			{
				if(value == null)
				{
					m_EMFFileName = null;
				}
				else
				{
					m_EMFFileName = new FileInfo(value);
				}
			}
		}

		/// <summary>
		/// Same storage as EmfFileName: null clears it, any other value is kept as a FileInfo.
		/// </summary>
		public string DumpFileName
		{
			get
			{
				return m_DumpFileName == null ? null : m_DumpFileName.FullName;
			}
			set
			{
				if(value == null)
				{
					m_DumpFileName = null;
				}
				else
				{
					m_DumpFileName = new FileInfo(value);
				}
			}
		}
		#endregion
	}
}
