/*
 * Lays out and draws a printed index made of a table of contents, a list of tables and a list of
 * images, plus the line, box and check-box primitives the formatter places on pages.
 * CollectAllElements walks the document data once and fills three maps, keyed by heading, by table
 * or array, and by image, with numbered entries. The Add overloads fill in each element's render
 * result and page number as the main layout runs. RenderIndex then places title bars and entries
 * through PageLineArray, sharing a by-ref position and page counter and opening a new vertical
 * page at the bottom margin. AdjustPageNumbers must run after RenderIndex, because it reads the
 * entry rectangles RenderIndex creates, to right-align page numbers and add dot leaders.
 */
namespace Siemens.Energy.Printing
{
	#region using
	using System;
	using System.Drawing;
	using System.Xml;
	using Siemens.Energy.Printing.PDF;
	#endregion

	internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl, IFormatterToPreview, IFormatterToDevice, IFormatter
	{ 
		#region internal RenderResultIndex class
		internal partial class RenderResultIndex : RenderResult
		{
			/// <summary>
			/// Builds a header bar as wide as the margins, with the title indented one tab stop and
			/// centred vertically in it. The bar goes on the current page, or on a new one when too
			/// little room is left. On return p_Position.Y sits just below the bar.
			/// </summary>
			private RenderResultHeading RenderTitle(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, float tabstopWidth, string indexTitle)
			{
				// Fixed bar height; RenderIndex adds the same amount as a gap before the second
				// and third lists.
				float Heightsize = 23.622047F;
				SizeF HeadingContentTextSize = p_grfx.MeasureString(indexTitle, StyleManager.GetIndexTitleFont(m_StyleManager), new SizeF(p_Margins.Right - p_Margins.Left - tabstopWidth, Heightsize));
				RectangleF rect = new RectangleF(p_Margins.Left, p_Position.Y, p_Margins.Width, Heightsize);
				RenderResultHeading renderResultIndex = new RenderResultHeading(rect, m_StyleManager.HeaderBackGound);
				// Centres the text vertically: with a bar of 23.62 and a text height of 15, the
				// text top is p_Position.Y + 4.31.
				renderResultIndex.HeadingText = new RenderResultText(new RectangleF(p_Margins.Left + tabstopWidth, p_Position.Y + (Heightsize - HeadingContentTextSize.Height) / 2, HeadingContentTextSize.Width,
					HeadingContentTextSize.Height), indexTitle, StyleManager.GetIndexTitleFont(m_StyleManager), StringAlignment.Near);

				// Opens a new page when the bar would end within two title-text heights of the
				// bottom margin, so a title is not left with no entries under it.
				if (renderResultIndex.Rectangle.Bottom > p_Margins.Bottom - renderResultIndex.HeadingText.Rectangle.Height * 2)
				{
					// NewVerticalPage returns the number of the page it opens, which becomes the
					// current page for this and every later append.
					pageNumber.Set(pageLines.NewVerticalPage());
					p_Position = new PointF(p_Position.X, p_Margins.Y);
					renderResultIndex.Move(p_Position);
				}

				pageLines.Append(pageNumber.ToInt(), renderResultIndex);
				p_Position.Y += renderResultIndex.Rectangle.Height;

				return renderResultIndex;
			}

			/********************************************************
			 Method: Gibt das aktuelle Kapitel fuer eine Seite zurueck
			 Parameters: Page
			 Return: string
		   ********************************************************/
			public string GetChapterForPage(int Page)
			{
				// Keeps the last heading with rendered text whose PageNumber is at most Page - 1,
				// scanning in map order and stopping at the first heading at or past Page. With
				// headings on pages 1, 3 and 5 and Page = 4, the result is the page-3 heading.
				// Text is only set by RenderItem, so headings that were not listed in the index
				// are never chosen.
				string chaptertitle = string.Empty;
				IndexItem i = null;
				IndexItem ic = null;

				foreach (DataTypeHeading key in Heading2Index.Keys)
				{
					i = Heading2Index[key];
					if (i.PageNumber > Page - 1)
						break;
					// Headings filtered out of the index have no Text part and are passed over
					// without ending the scan.
					if (i.Text == null)
						continue;
					ic = i;
				}

				if (ic != null)
					return ic.Text != null ? ic.Text.Text : "";
				else
				{
					// With no match the search repeats one page lower, down to page 1, which
					// yields an empty string.
					if (Page > 1)
						return GetChapterForPage(Page - 1);
					else
						return "";
				}
			}


			/// <summary>
			/// Renders each list only when its title is non-null and non-empty. The title result
			/// stored in each case later tells AdjustPageNumbers which lists exist and hold
			/// rendered entries.
			/// </summary>
			public void RenderIndex(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, float tabstopWidth,
			string tableOfContentsTitle, string listOfTablesTitle, string listOfImagesTitle)
			{
				// The index takes the whole margin area, and AdjustPageNumbers uses its right edge
				// to align page numbers.
				this.Move(p_Margins.Location);
				this.SetSize(p_Margins.Size);

				Font font = StyleManager.GetIndexElementFont(m_StyleManager);


				if (tableOfContentsTitle != null && tableOfContentsTitle.Length > 0)
				{
					this.m_RenderResultTableOfContentsTitle = RenderTitle(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, tabstopWidth, tableOfContentsTitle);

					foreach (DataTypeHeading key in Heading2Index.Keys)
					{
						DataTypeHeading headingtemp = (DataTypeHeading)key;
						// A MaxLevel of 0 lists every collected heading; otherwise only levels up
						// to it are listed, so with MaxLevel 2, level 3 headings get no entry.
						if (headingtemp.Level <= DataTypeIndex.MaxLevel || DataTypeIndex.MaxLevel == 0)
						{
							IndexItem indexItem = Heading2Index[key];
							RenderItem(indexItem, indexItem.NumberString, key.Text, ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, font, tabstopWidth);
						}
					}
				}


				if (listOfTablesTitle != null && listOfTablesTitle.Length > 0)
				{
					// Leaves one bar height of space above the list title, even when no table of
					// contents came before it.
					p_Position.Y += 23.622047F;
					this.m_RenderResultListOfTablesTitle = RenderTitle(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, tabstopWidth, listOfTablesTitle);

					foreach (DataTypeBase key in Table2Index.Keys)
					{
						TableItem tableItem = Table2Index[key];

						string title;
						// Table2Index holds both arrays and tables, so the title comes from the
						// array's Title or from the table data's TableName.
						if (((DataTypeBase)key).GetDataType() == DataType.Array)
							title = ((DataTypeArray)key).Title;
						else
							title = ((DataTypeTable)key).Data.TableName;

						RenderItem(tableItem, tableItem.NumberString, title, ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, font, tabstopWidth);
					}
				}


				if (listOfImagesTitle != null && listOfImagesTitle.Length > 0)
				{
					p_Position.Y += 23.622047F;
					this.m_RenderResultListOfImagesTitle = RenderTitle(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, tabstopWidth, listOfImagesTitle);

					foreach (DataTypeImage key in Image2Index.Keys)
					{
						ImageItem imageItem = Image2Index[key];
						RenderItem(imageItem, imageItem.NumberString, key.Title, ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, font, tabstopWidth);
					}
				}
			}


			/// <summary>
			/// For every rendered entry, puts the page number flush with the index's right edge on
			/// the entry's first row. It then fills the gap between the entry text and that number
			/// with a dot leader.
			/// </summary>
			public void AdjustPageNumbers(Graphics grfx)
			{
				Font font = StyleManager.GetIndexElementFont(m_StyleManager);

				if (m_RenderResultTableOfContentsTitle != null)
				{
					foreach (DataTypeHeading key in Heading2Index.Keys)
					{
						IndexItem indexItem = Heading2Index[key];
						// Headings left out by the MaxLevel filter in RenderIndex have no Number
						// part and get no page number or leader.
						if (indexItem.Number != null)
						{
							string temp = indexItem.PageNumber.ToString(FormatterHelper.dataCulture);
							SizeF textSize = grfx.MeasureString(temp, font);
							// The page number is right-aligned to the index rectangle and shares
							// its top with the entry's number part.
							RectangleF rect = new RectangleF(Rectangle.Right - textSize.Width, indexItem.Number.Rectangle.Top, textSize.Width, textSize.Height);
							indexItem.Page = new RenderResultText(rect, temp, font, StringAlignment.Far);
							// The leader spans from the right end of the entry text to the left
							// end of the page number, one number-row high.
							rect = new RectangleF(indexItem.Text.Rectangle.Right, indexItem.Number.Rectangle.Top, indexItem.Page.Rectangle.Left - indexItem.Text.Rectangle.Right, indexItem.Number.Rectangle.Height);
							temp = new string('.', 400);
							SizeF size = grfx.MeasureString(temp, font);
							// Scales a measured run of 400 dots to the gap. If 400 dots measure
							// 800 and the gap is 100, this gives 50 + 10 = 60 dots; the surplus
							// makes the run at least fill the gap, and far alignment anchors it at
							// the page number.
							temp = new string('.', (int)((rect.Width / size.Width) * 400) + 10);
							indexItem.Line = new RenderResultText(rect, temp, font, StringAlignment.Far);
						}
					}
				}

				if (this.m_RenderResultListOfTablesTitle != null)
				{
					foreach (DataTypeBase key in Table2Index.Keys)
					{
						TableItem tableItem = Table2Index[key];

						string temp = tableItem.PageNumber.ToString(FormatterHelper.dataCulture);
						SizeF textSize = grfx.MeasureString(temp, font);
						RectangleF rect = new RectangleF(Rectangle.Right - textSize.Width, tableItem.Number.Rectangle.Top, textSize.Width, textSize.Height);
						tableItem.Page = new RenderResultText(rect, temp, font, StringAlignment.Far);
						rect = new RectangleF(tableItem.Text.Rectangle.Right, tableItem.Number.Rectangle.Top, tableItem.Page.Rectangle.Left - tableItem.Text.Rectangle.Right, tableItem.Number.Rectangle.Height);
						temp = new string('.', 400);
						SizeF size = grfx.MeasureString(temp, font);
						temp = new string('.', (int)((rect.Width / size.Width) * 400 + 10));
						tableItem.Line = new RenderResultText(rect, temp, font, StringAlignment.Far);
					}
				}

				if (this.m_RenderResultListOfImagesTitle != null)
				{
					foreach (DataTypeImage key in Image2Index.Keys)
					{
						ImageItem imageItem = Image2Index[key];

						string temp = imageItem.PageNumber.ToString(FormatterHelper.dataCulture);
						SizeF textSize = grfx.MeasureString(temp, font);
						RectangleF rect = new RectangleF(Rectangle.Right - textSize.Width, imageItem.Number.Rectangle.Top, textSize.Width, textSize.Height);
						imageItem.Page = new RenderResultText(rect, temp, font, StringAlignment.Far);
						rect = new RectangleF(imageItem.Text.Rectangle.Right, imageItem.Number.Rectangle.Top, imageItem.Page.Rectangle.Left - imageItem.Text.Rectangle.Right, imageItem.Number.Rectangle.Height);
						temp = new string('.', 400);
						SizeF size = grfx.MeasureString(temp, font);
						temp = new string('.', (int)((rect.Width / size.Width) * 400 + 10));
						imageItem.Line = new RenderResultText(rect, temp, font, StringAlignment.Far);
					}
				}
			}


			/// <summary>
			/// Places an entry as a number part one tab stop in from the left margin and a text
			/// part at the next tab stop clear of the number. The entry then goes on the current
			/// page, or on a new page when it would cross the bottom margin.
			/// </summary>
			private void RenderItem(Item item, string number, string text, ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, Font font, float tabstopWidth)
			{
				// Measures the number with a wrap width of the margin width less one tab stop.
				SizeF numberTextSize = p_grfx.MeasureString(number, font, (int)(p_Margins.Right - p_Margins.Left - tabstopWidth));
				float offset = tabstopWidth * 2;
				// The text starts at least two tab stops in, on a tab-stop multiple past number
				// width plus one tab. With tab 20 and number width 35, the offset goes 40, then
				// 60, and stops because 60 is not below 55.
				while (offset < numberTextSize.Width + tabstopWidth)
					offset += tabstopWidth;
				// The text wraps to the room right of the offset, and its measured height is
				// capped at twice the number's line height.
				SizeF textTextSize = p_grfx.MeasureString(text, font, new SizeF(p_Margins.Right - p_Margins.Left - offset, numberTextSize.Height * 2));

				item.Number = new RenderResultText(new RectangleF(p_Margins.Left + tabstopWidth, p_Position.Y, numberTextSize.Width, numberTextSize.Height), number, font, StringAlignment.Near);
				item.Text = new RenderResultText(new RectangleF(p_Margins.Left + offset, p_Position.Y, textTextSize.Width, textTextSize.Height), text, font, StringAlignment.Near);

				// An entry that would pass the bottom margin moves as a whole to the top of a new
				// page. In both branches p_Position.Y ends below the entry, so the next entry
				// starts under it.
				if (item.Text.Rectangle.Bottom > p_Margins.Bottom)
				{
					pageNumber.Set(pageLines.NewVerticalPage());
					p_Position = new PointF(p_Position.X, p_Margins.Y);
					// Item.Rectangle is an empty rectangle set in the constructor and never
					// resized, so the entry's top is taken from its number part.
					item.Offset(0, p_Position.Y - item.Number.Rectangle.Top);
					p_Position.Y = Math.Max(item.Number.Rectangle.Bottom, item.Text.Rectangle.Bottom);
				}
				else
				{
					p_Position.Y = Math.Max(item.Number.Rectangle.Bottom, item.Text.Rectangle.Bottom);
				}

				// Appends to whichever page is current after any break, so the entry and its later
				// page number and leader print on the page it moved to.
				pageLines.Append(pageNumber.ToInt(), item);
			}

			/// <summary>
			/// Fills the three maps with one entry per element, in document order, each with its
			/// number string already computed. Headings deeper than the style's MaxHeadingLevel and
			/// arrays without a title get no entry; every table and image does.
			/// </summary>
			private void CollectAllElements(Document document)
			{
				foreach (DataTypeBase dataTypeBase in document.ArrayDocumentData)
				{
					switch (dataTypeBase.GetDataType())
					{
						case DataType.Heading:
							DataTypeHeading dataTypeHeading = (DataTypeHeading)dataTypeBase;
							if (dataTypeHeading.Level <= m_StyleManager.MaxHeadingLevel)
							{
								this.Heading2Index.Add(dataTypeHeading, new IndexItem(this.m_FormatterHelper.GetNumberString(dataTypeHeading)));
							}
							break;

						case DataType.Table:
							DataTypeTable dataTypeTable = (DataTypeTable)dataTypeBase;
							this.Table2Index.Add(dataTypeTable, new TableItem(this.m_FormatterHelper.GetNumberString(dataTypeTable)));
							break;

						case DataType.Array:
							DataTypeArray dataTypeArray = (DataTypeArray)dataTypeBase;
							if (dataTypeArray.Title != null && dataTypeArray.Title.Length > 0)
							{
								this.Table2Index.Add(dataTypeArray, new TableItem(this.m_FormatterHelper.GetNumberString(dataTypeArray)));
							}
							break;


						case DataType.Image:
							DataTypeImage dataTypeImage = (DataTypeImage)dataTypeBase;
							this.Image2Index.Add(dataTypeImage, new ImageItem(this.m_FormatterHelper.GetNumberString(dataTypeImage)));
							break;
						default:
							break;
					}
				}
			}

			/// <summary>
			/// Looks up the entry made by CollectAllElements for this heading and records where the
			/// heading was rendered and on which page. AdjustPageNumbers prints that page number,
			/// and GetChapterForPage searches by it.
			/// </summary>
			public void Add(DataTypeHeading dataTypeHeading, RenderResultHeading renderResultHeading, int pageNumber)
			{
				IndexItem indexItem = Heading2Index[dataTypeHeading];
				indexItem.RenderResultHeading = renderResultHeading;
				indexItem.PageNumber = pageNumber;
			}

			/// <summary>
			/// Same as the heading overload, for a table's title.
			/// </summary>
			public void Add(DataTypeTable dataTypeTable, RenderResultTableTitle renderResultTableTitle, int pageNumber)
			{
				TableItem tableItem = Table2Index[dataTypeTable];

				tableItem.RenderResultTableTitle = renderResultTableTitle;
				tableItem.PageNumber = pageNumber;
			}

			/// <summary>
			/// Same as the table overload; arrays share Table2Index with tables.
			/// </summary>
			public void Add(DataTypeArray dataTypeArray, RenderResultTableTitle renderResultTableTitle, int pageNumber)
			{
				TableItem tableItem = Table2Index[dataTypeArray];

				tableItem.RenderResultTableTitle = renderResultTableTitle;
				tableItem.PageNumber = pageNumber;
			}
			
			/// <summary>
			/// Same as the table overload, for an image's title in Image2Index.
			/// </summary>
			public void Add(DataTypeImage dataTypeImage, RenderResultImageTitle renderResultImageTitle, int pageNumber)
			{
				ImageItem imageItem = Image2Index[dataTypeImage];

				imageItem.RenderResultImageTitle = renderResultImageTitle;
				imageItem.PageNumber = pageNumber;
			}

			/// <summary>
			/// The index draws nothing itself, because RenderTitle and RenderItem append its bars
			/// and entries to pageLines one by one and they print from there.
			/// </summary>
			public override void Print(System.Drawing.Graphics grfx)
			{
			}

			public override void Print(IRenderToPDF iRenderToPDF)
			{
			}

			public override void Print(PDFFile file)
			{
			}

			#region Internal classes
			/// <summary>
			/// One index entry, made of a number, a text, a page number and a dot leader, each
			/// optional. Its own rectangle stays empty, so Move, Offset and Print act on the parts.
			/// </summary>
			internal class Item : RenderResult
			{
				/// <summary>
				/// Set through an Add overload; stays 0 for an element that was never reported.
				/// </summary>
				public int PageNumber = 0;
				public RenderResultText Number = null;
				public RenderResultText Text = null;
				public RenderResultText Page = null;
				public RenderResultText Line = null;
				/// <summary>
				/// The entry's label, computed when the element is collected and drawn by
				/// RenderItem.
				/// </summary>
				public string NumberString = "";

				public Item(string numberString)
					: base(new RectangleF())
				{
					this.NumberString = numberString;
				}

				/// <summary>
				/// Hands the same position to every part present.
				/// </summary>
				public override void Move(PointF p_Position)
				{
					if (this.Line != null)
						this.Line.Move(p_Position);
					if (this.Page != null)
						this.Page.Move(p_Position);
					if (this.Number != null)
						this.Number.Move(p_Position);
					if (this.Text != null)
						this.Text.Move(p_Position);
				}

				/// <summary>
				/// Shifts all parts by the same amount, which lets RenderItem carry a whole entry
				/// to a new page.
				/// </summary>
				public override void Offset(float x, float y)
				{
					if (this.Line != null)
						this.Line.Offset(x, y);
					if (this.Page != null)
						this.Page.Offset(x, y);
					if (this.Number != null)
						this.Number.Offset(x, y);
					if (this.Text != null)
						this.Text.Offset(x, y);
				}

				/// <summary>
				/// Entries are sized part by part when created, so a size set here has no effect.
				/// </summary>
				public override void SetSize(System.Drawing.SizeF size)
				{
				}

				/// <summary>
				/// The leader is drawn first, so the number and text parts are printed after the
				/// dots.
				/// </summary>
				public override void Print(System.Drawing.Graphics grfx)
				{
					if (this.Line != null)
						this.Line.Print(grfx);
					if (this.Page != null)
						this.Page.Print(grfx);
					if (this.Number != null)
						this.Number.Print(grfx);
					if (this.Text != null)
						this.Text.Print(grfx);
				}

				public override void Print(PDFFile file)
				{
					if (this.Line != null)
						this.Line.Print(file);
					if (this.Page != null)
						this.Page.Print(file);
					if (this.Number != null)
						this.Number.Print(file);
					if (this.Text != null)
						this.Text.Print(file);
				}


				public override void Print(IRenderToPDF iRenderToPDF)
				{
					if (this.Line != null)
						Line.Print(iRenderToPDF);
					if (Page != null)
						Page.Print(iRenderToPDF);
					if (Number != null)
						Number.Print(iRenderToPDF);
					if (Text != null)
						Text.Print(iRenderToPDF);
				}

				/// <summary>
				/// Writes only the base render-result data; the parts are not dumped.
				/// </summary>
				public override void Dump(XmlTextWriter file)
				{
					file.WriteStartElement("Item");
					base.Dump(file);
					file.WriteEndElement();
				}
			}

			/// <summary>
			/// Entry for a heading, plus the heading's render result set by Add.
			/// </summary>
			internal class IndexItem : Item
			{
				public RenderResultHeading RenderResultHeading = null;

				public IndexItem(string numberString)
					: base(numberString)
				{
				}
			}

			/// <summary>
			/// Entry for a table or an array, plus its title's render result set by Add.
			/// </summary>
			internal class TableItem : Item
			{
				public RenderResultTableTitle RenderResultTableTitle = null;

				public TableItem(string numberString)
					: base(numberString)
				{
				}
			}

			/// <summary>
			/// Entry for an image, plus its title's render result set by Add.
			/// </summary>
			internal class ImageItem : Item
			{
				public RenderResultImageTitle RenderResultImageTitle = null;

				public ImageItem(string numberString)
					: base(numberString)
				{
				}
			}
			#endregion

		}
		#endregion

		#region internal RenderResultLine class

		/// <summary>
		/// Horizontal line drawn through the vertical middle of its rectangle, from left edge to
		/// right edge.
		/// </summary>
		internal class RenderResultLine : RenderResult
		{
			public float LineWidth;

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultLine");
				file.WriteAttributeString("LineWidth", LineWidth.ToString(FormatterHelper.dataCulture));
				base.Dump(file);
				file.WriteEndElement();
			}

			public RenderResultLine(RectangleF p_Rectangle, float p_LineWidth)
				: base(p_Rectangle)
			{
				LineWidth = p_LineWidth;
			}

			public override void Print(Graphics grfx)
			{
				// A negative width asks for a dotted line of that width's magnitude. With -1 the
				// pen is 1 wide and the pattern is 1 on, 5 off; GDI+ scales pattern values by pen
				// width.
				if (LineWidth < 0) // ist gestrichelt
				{
					Pen dottedPen = new Pen(Color.Black, -LineWidth);
					dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					float[] pattern = { -LineWidth, (-LineWidth) * 5 };
					dottedPen.DashPattern = pattern;
					grfx.DrawLine(dottedPen, Rectangle.Left, Rectangle.Top + Rectangle.Height / 2, Rectangle.Right, Rectangle.Top + Rectangle.Height / 2);
				}
				else
					grfx.DrawLine(new Pen(Color.Black, LineWidth), Rectangle.Left, Rectangle.Top + Rectangle.Height / 2, Rectangle.Right, Rectangle.Top + Rectangle.Height / 2);
			}

			/// <summary>
			/// Hands the middle line to the PDF renderer in page coordinates, truncated to whole
			/// units.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				Point begin = new Point((int)Rectangle.Left, (int)(Rectangle.Top + Rectangle.Height / 2));
				Point end = new Point((int)Rectangle.Right, (int)(Rectangle.Top + Rectangle.Height / 2));

				iRenderToPDF.AddLine(begin, end, (int)LineWidth, Color.Black);
			}

			/// <summary>
			/// The PDF page's Y axis runs upward, so each point's Y is the page height minus the
			/// top-down distance.
			/// </summary>
			public override void Print(PDFFile file)
			{
				Point begin = new Point((int)Rectangle.Left, (int)(file.PageSize.Height - Rectangle.Top - (int)Rectangle.Height / 2));
				Point end = new Point((int)Rectangle.Right, (int)(file.PageSize.Height - Rectangle.Top - Rectangle.Height / 2));

				file.Add(new PDF_RenderLine(begin, end, (int)LineWidth));
			}
		}
		#endregion

		#region internal RenderResultFreeLine class

		/// <summary>
		/// Straight line between two arbitrary points drawn with a caller-supplied pen. The base
		/// rectangle is the points' bounding box.
		/// </summary>
		internal class RenderResultFreeLine : RenderResult
		{
			public Pen m_Pen;
			public PointF m_Position1;
			public PointF m_Position2;


			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultFreeLine");
				file.WriteAttributeString("m_Pen", m_Pen.ToString());
				file.WriteAttributeString("m_Position1", m_Position1.ToString());
				file.WriteAttributeString("m_Position2", m_Position2.ToString());
				base.Dump(file);
				file.WriteEndElement();
			}

			/// <summary>
			/// From (10,50) and (30,20) the bounding box is X 10, Y 20, width 20, height 30.
			/// </summary>
			public RenderResultFreeLine(PointF p_Position1, PointF p_Position2, Pen p_Pen)
				: base (new RectangleF(Math.Min(p_Position1.X, p_Position2.X), Math.Min(p_Position1.Y, p_Position2.Y), Math.Max(p_Position1.X, p_Position2.X) - Math.Min(p_Position1.X, p_Position2.X), Math.Max(p_Position1.Y, p_Position2.Y) - Math.Min(p_Position1.Y, p_Position2.Y)))
			{
				m_Position1 = p_Position1;
				m_Position2 = p_Position2;
				m_Pen = p_Pen;
			}
			
			public override void Print(Graphics grfx)
			{
				grfx.DrawLine(m_Pen, m_Position1, m_Position2);
			}

			public override void Print(IRenderToPDF iRenderToPDF)
			{
				Point begin = new Point((int)m_Position1.X, (int)m_Position1.Y);
				Point end = new Point((int)m_Position2.X, (int)m_Position2.Y);

				iRenderToPDF.AddLine(begin, end, (int)m_Pen.Width, m_Pen.Color);
			}
			
			public override void Print(PDFFile file)
			{
				// Flips each Y against the page height for the upward PDF axis; X stays as it is.
				Point begin = new Point((int)m_Position1.X, (int)(file.PageSize.Height - m_Position1.Y));
				Point end = new Point((int)m_Position2.X, (int)(file.PageSize.Height - m_Position2.Y));

				file.Add(new PDF_RenderLine(begin, end, (int)m_Pen.Width, m_Pen.Color));
			}
		}
		#endregion

		#region internal RenderResultBox class

		/// <summary>
		/// Two kinds of box: with LineWidth 0 a filled rectangle in Color, otherwise only the
		/// chosen edges drawn in Color at that width.
		/// </summary>
		internal class RenderResultBox : RenderResult
		{
			internal Color Color = Color.LightGray;
			private float LineWidth;
			private bool LeftLine;
			private bool RightLine;
			private bool TopLine;
			private bool BottomLine;

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultBox");
				file.WriteAttributeString("LineWidth", LineWidth.ToString(FormatterHelper.dataCulture));
				file.WriteAttributeString("BackgroundColor", Color.ToString());
				base.Dump(file);
				file.WriteEndElement();
			}

			/// <summary>
			/// Fill variant: a width of 0 makes every Print override fill instead of drawing edges.
			/// </summary>
			public RenderResultBox(RectangleF p_Rectangle, Color backgroundColor)
				: base(p_Rectangle)
			{
				LineWidth = 0;
				Color = backgroundColor;
			}

			/// <summary>
			/// Edge variant: each flag draws one side of the rectangle.
			/// </summary>
			public RenderResultBox(RectangleF p_Rectangle, float p_LineWidth, bool leftLine, bool rightLine, bool topLine, bool bottomLine, Color lineColor)
				: base(p_Rectangle)
			{
				LineWidth = p_LineWidth;
				LeftLine = leftLine;
				RightLine = rightLine;
				TopLine = topLine;
				BottomLine = bottomLine;
				Color = lineColor;
			}

			public override void Print(Graphics grfx)
			{
				if (LineWidth == 0)
					grfx.FillRectangle(new SolidBrush(Color), Rectangle.Left, Rectangle.Top, Rectangle.Width, Rectangle.Height);
				else
				{
					if (LeftLine)
						grfx.DrawLine(new Pen(Color, LineWidth), Rectangle.Left, Rectangle.Top, Rectangle.Left, Rectangle.Bottom);
					if (RightLine)
						grfx.DrawLine(new Pen(Color, LineWidth), Rectangle.Right, Rectangle.Top, Rectangle.Right, Rectangle.Bottom);
					if (TopLine)
						grfx.DrawLine(new Pen(Color, LineWidth), Rectangle.Left, Rectangle.Top, Rectangle.Right, Rectangle.Top);
					if (BottomLine)
						grfx.DrawLine(new Pen(Color, LineWidth), Rectangle.Left, Rectangle.Bottom, Rectangle.Right, Rectangle.Bottom);
				}
			}

			/// <summary>
			/// For a PDFFile the box is flipped into the upward Y axis. The fill variant is always
			/// light gray, and the edge variant passes only the width, not the edge flags or Color.
			/// </summary>
			public override void Print(PDFFile file)
			{
				RectangleF rect = new RectangleF(Rectangle.Left, file.PageSize.Height - Rectangle.Top - Rectangle.Height, Rectangle.Width, Rectangle.Height);
				if (LineWidth == 0)
					file.Add(new PDF_RenderBox(rect, (int)LineWidth, Color.LightGray));
				else
					file.Add(new PDF_RenderBox(rect, (int)LineWidth));
			}

			/// <summary>
			/// For a PDF renderer the fill variant passes Color both as fill and as line colour,
			/// and each chosen edge becomes a separate line.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (LineWidth == 0)
					iRenderToPDF.AddBox(Color, Rectangle, (int)LineWidth, Color);
				else
				{
					Point begin;
					Point end;
					if (LeftLine)
					{
						begin = new Point((int)this.Rectangle.Left, (int)this.Rectangle.Top);
						end = new Point((int)this.Rectangle.Left, (int)this.Rectangle.Bottom);
						iRenderToPDF.AddLine(begin, end, (int)LineWidth, Color);
					}
					if (RightLine)
					{
						begin = new Point((int)Rectangle.Right, (int)Rectangle.Top);
						end = new Point((int)Rectangle.Right, (int)Rectangle.Bottom);
						iRenderToPDF.AddLine(begin, end, (int)LineWidth, Color);
					}
					if (TopLine)
					{
						begin = new Point((int)Rectangle.Left, (int)Rectangle.Top);
						end = new Point((int)Rectangle.Right, (int)Rectangle.Top);
						iRenderToPDF.AddLine(begin, end, (int)LineWidth, Color);
					}
					if (BottomLine)
					{
						begin = new Point((int)Rectangle.Left, (int)Rectangle.Bottom);
						end = new Point((int)Rectangle.Right, (int)Rectangle.Bottom);
						iRenderToPDF.AddLine(begin, end, (int)LineWidth, Color);
					}
				}
			}
		}
		#endregion

		#region internal RenderResultCheckBox class

		internal partial class RenderResultCheckBox : RenderResult
		{
			/// <summary>
			/// Whether a check mark is drawn over the background.
			/// </summary>
			private bool m_Checked;
			private Color m_BackgroundColor;

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultCheckBox");
				file.WriteAttributeString("m_Checked", m_Checked.ToString());
				file.WriteAttributeString("m_BackgroundColor", m_BackgroundColor.ToString());
				base.Dump(file);
				file.WriteEndElement();
			}

			public RenderResultCheckBox(RectangleF p_Rectangle, bool p_Checked, Color backgroundColor)
				: base(p_Rectangle)
			{
				m_Checked = p_Checked;
				m_BackgroundColor = backgroundColor;
			}

			/// <summary>
			/// Fills the box and, when checked, draws a tick. The short stroke runs from one third
			/// down the left edge to one third of the width at the bottom, and the long stroke from
			/// there to the top right. Each stroke is drawn twice, 1 unit apart, to thicken it.
			/// </summary>
			public override void Print(Graphics grfx)
			{
				grfx.FillRectangle(new SolidBrush(m_BackgroundColor), Rectangle.Left, Rectangle.Top, Rectangle.Width, Rectangle.Height);
				if (m_Checked)
				{
					Pen p = new Pen(Brushes.Black, 1);
					grfx.DrawLine(p, Rectangle.Left, Rectangle.Top + Rectangle.Height / 3 + 1, Rectangle.Left + Rectangle.Width / 3, Rectangle.Bottom - 1);
					grfx.DrawLine(p, Rectangle.Left + 1, Rectangle.Top + Rectangle.Height / 3 + 1, Rectangle.Left + Rectangle.Width / 3 + 1, Rectangle.Bottom - 1);
					grfx.DrawLine(p, Rectangle.Left + Rectangle.Width / 3 - 1, Rectangle.Bottom - 1, Rectangle.Right - 1, Rectangle.Top + 1);
					grfx.DrawLine(p, Rectangle.Left + Rectangle.Width / 3, Rectangle.Bottom - 1, Rectangle.Right, Rectangle.Top + 1);
				}
			}
			
			public override void Print(PDFFile file)
			{
				// In flipped coordinates rect.Top is the box's lower edge on the page, so the PDF
				// strokes run from mid-left down to a quarter of the width and then up to the top
				// right.
				RectangleF rect = new RectangleF(Rectangle.Left, file.PageSize.Height - Rectangle.Top - Rectangle.Height, Rectangle.Width, Rectangle.Height);
				file.Add(new PDF_RenderBox(Color.LightGray, rect, 1, Color.White));

				if (m_Checked)
				{
					Point pointBegin = new Point((int)rect.Left, (int)(rect.Bottom - rect.Height / 2 - 1));
					Point pointEnd = new Point((int)(rect.Left + rect.Width / 4 + 1), (int)(rect.Top + 1));
					file.Add(new PDF_RenderLine(pointBegin, pointEnd, 1));

					pointBegin = new Point((int)(rect.Left + 1), (int)(rect.Bottom - rect.Height / 2 - 1));
					pointEnd = new Point((int)(rect.Left + rect.Width / 4 + 2), (int)(rect.Top + 1));
					file.Add(new PDF_RenderLine(pointBegin, pointEnd, 1));

					pointBegin = new Point((int)(rect.Left + rect.Width / 4), (int)(rect.Top + 1));
					pointEnd = new Point((int)(rect.Right - 1), (int)(rect.Bottom - 1));
					file.Add(new PDF_RenderLine(pointBegin, pointEnd, 1));

					pointBegin = new Point((int)(rect.Left + rect.Width / 4 + 1), (int)(rect.Top + 1));
					pointEnd = new Point((int)(rect.Right), (int)(rect.Bottom - 1));
					file.Add(new PDF_RenderLine(pointBegin, pointEnd, 1));


					// Viereck innen weiss
					RectangleF rectBox = new RectangleF(Rectangle.Left + 1, file.PageSize.Height - Rectangle.Top - Rectangle.Height + 1, Rectangle.Width - 2, Rectangle.Height - 2);
					file.Add(new PDF_RenderBox(Color.White, rectBox, 1));

					file.Add(new PDF_RenderBox(Color.LightGray, rect, 1));
				}
			}
		}
		#endregion
	}
}
