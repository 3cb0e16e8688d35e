/*
 * Defines the drawable elements of a formatted page as classes nested in FormatterPRN: check and
 * expand boxes, images, headings, table and image titles, and page headers and footers. Each
 * element keeps a rectangle inherited from RenderResult and draws itself through up to three
 * paths. These are a GDI+ Graphics, a PDFFile whose y axis is flipped against the page height, and
 * an IRenderToPDF that receives the rectangle unchanged. Composite elements own child boxes, texts
 * and images and forward Print, Dump, Move and Offset to them, so a group prints and moves as one.
 * Headers and footers act as templates that CreateCopyForPage clones for each page, filling in
 * page-number placeholders.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;
using Siemens.Energy.Printing.PDF;

/*-------------------------------------------------------------------------*/
namespace Siemens.Energy.Printing
{
	internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl, IFormatterToPreview, IFormatterToDevice, IFormatter
	{
		#region RenderResult objects

		#region RenderResultBox

		/// <summary>The following classes represent the elements of the print result.</summary>
		internal partial class RenderResultCheckBox : RenderResult
		{
			#region Print to PDF
        
			/// <summary>
			/// Paints the background as a box in the background colour with border width 0. When
			/// checked, it adds a tick made of two strokes, each drawn twice one unit apart to make
			/// it thicker. For a rectangle at (0,0) sized 12x12, the short stroke runs
			/// (0,5)-&gt;(4,11) and (1,5)-&gt;(5,11).
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				iRenderToPDF.AddBox(m_BackgroundColor, Rectangle, 0, m_BackgroundColor);
				
				if (m_Checked==true)
				{
					iRenderToPDF.AddLine (new PointF(Rectangle.Left,Rectangle.Top+(Rectangle.Height/3)+1),new PointF(Rectangle.Left+(Rectangle.Width/3),Rectangle.Bottom-1),(int)(1.0f),Color.Black);
					iRenderToPDF.AddLine (new PointF(Rectangle.Left+1,Rectangle.Top+(Rectangle.Height/3)+1),new PointF(Rectangle.Left+(Rectangle.Width/3)+1,Rectangle.Bottom-1),(int)(1.0f),Color.Black);
					
					// The long stroke starts at one third of the width on the bottom edge and
					// rises to the top-right corner. For the 12x12 example it runs (3,11)->(11,1)
					// and (4,11)->(12,1), meeting the short stroke near the bottom.
					iRenderToPDF.AddLine (new PointF(Rectangle.Left+(Rectangle.Width/3)-1,Rectangle.Bottom-1),new PointF(Rectangle.Right-1,Rectangle.Top+1),(int)(1.0f),Color.Black);
					iRenderToPDF.AddLine (new PointF(Rectangle.Left+(Rectangle.Width/3),Rectangle.Bottom-1),new PointF(Rectangle.Right,Rectangle.Top+1),(int)(1.0f),Color.Black);
				}
			}
        
			#endregion

		}

		/// <summary>
		/// A small square toggle that shows a minus sign when expanded and a plus sign when
		/// collapsed. The sign is drawn as a horizontal middle line plus an optional vertical one.
		/// </summary>
		internal class RenderResultExpandBox : RenderResult
		{
			#region Member vars
			/// <summary>
			/// Chooses the sign: true draws only the horizontal line, false adds the vertical line.
			/// </summary>
			private bool m_Expanded;
			#endregion

			#region XML output

			/// <summary>
			/// Attributes are written before base.Dump and any child output, because XmlTextWriter
			/// accepts attributes only before an element's content. The same order is used by every
			/// Dump in this file.
			/// </summary>
			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultExpandBox");
				file.WriteAttributeString("m_Expanded", m_Expanded.ToString());
				base.Dump(file);
				file.WriteEndElement();
			}

			#endregion

			#region Constructor
			public RenderResultExpandBox(RectangleF p_Rectangle, bool p_Expanded) : base(p_Rectangle)
			{
				this.m_Expanded = p_Expanded;
			}
			#endregion

			#region Print

			/// <summary>
			/// Draw order matters. The white fill clears the area, the dark grey lines and border
			/// follow, and the last call repaints the one-unit ring just inside the border in
			/// white. This leaves a gap between the sign's ends and the frame.
			/// </summary>
			public override void Print(Graphics grfx)
			{
				grfx.FillRectangle(System.Drawing.Brushes.White, Rectangle.Left, Rectangle.Top, Rectangle.Width, Rectangle.Height);
				Pen grayPen = new Pen(Brushes.DarkGray, 1);
				grfx.DrawLine (grayPen,Rectangle.Left,Rectangle.Top+(Rectangle.Height/2),Rectangle.Right,Rectangle.Top+(Rectangle.Height/2));
				if (!m_Expanded)
				{
					// The vertical bar is added only when collapsed, which turns the minus into a
					// plus.
					grfx.DrawLine (grayPen, Rectangle.Left+(Rectangle.Width/2),Rectangle.Top,Rectangle.Left+(Rectangle.Width/2),Rectangle.Bottom);
				}
				grfx.DrawRectangle(grayPen,Rectangle.Left,Rectangle.Top,Rectangle.Width,Rectangle.Height);
				grfx.DrawRectangle(new Pen (Color.White, 1.0f),Rectangle.Left+1,Rectangle.Top+1,Rectangle.Width-2,Rectangle.Height-2);
			}
			#endregion

			#region Print to PDF
        
			/// <summary>
			/// PDF coordinates rise from the bottom, so each top edge becomes PageSize.Height - Top
			/// - Height. The outer frame grows by one unit on every side, and the inner area used
			/// for the sign shrinks by one. For example, Rectangle (10,100,9,9) on an 842-high page
			/// gives a frame of (9,732,11,11) and an inner area of (11,734,7,7).
			/// </summary>
			public override void Print(PDFFile file)
			{
				RectangleF rectNew = new RectangleF(Rectangle.Left+1, file.PageSize.Height - Rectangle.Top - Rectangle.Height +1,
					Rectangle.Width-2, Rectangle.Height-2);
				RectangleF rectangle = new RectangleF(this.Rectangle.Left-1, file.PageSize.Height - this.Rectangle.Top - this.Rectangle.Height-1,
					this.Rectangle.Width+2, this.Rectangle.Height+2);
				file.Add(new PDF_RenderBox(Color.LightGray, rectangle, (int)(1.0f), Color.White));
				
				// Points are integers here, so coordinates are truncated. In the example the
				// middle line sits at y = (int)(734 + 3.5) = 737.
				Point p1 = new Point ((int)(rectNew.Left),(int)(rectNew.Top+(rectNew.Height/2)));
				Point p2 = new Point ((int)(rectNew.Right),(int)(rectNew.Top+(rectNew.Height/2)));
				file.Add(new PDF_RenderLine(p1,p2,(int)(1.0f),Color.LightGray));
				if (!m_Expanded)
				{
					p1 = new Point ((int)(rectNew.Left+(rectNew.Width/2)),(int)(rectNew.Top));
					p2 = new Point ((int)(rectNew.Left+(rectNew.Width/2)),(int)(rectNew.Bottom));
					file.Add(new PDF_RenderLine(p1,p2,(int)(1.0f),Color.LightGray));
				}
			}
        
			/// <summary>
			/// Same geometry as the PDFFile path, but the rectangle is passed without the y flip,
			/// and PointF keeps fractional coordinates.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				RectangleF rectNew = new RectangleF(Rectangle.Left+1, Rectangle.Top+1,
					Rectangle.Width-2, Rectangle.Height-2);
				RectangleF rectangle = new RectangleF(this.Rectangle.Left-1, this.Rectangle.Top-1,
					this.Rectangle.Width+2, this.Rectangle.Height+2);
				iRenderToPDF.AddBox(Color.White, rectangle, (int)(1.0f), Color.LightGray);
				PointF p1 = new PointF (rectNew.Left,rectNew.Top+(rectNew.Height/2));
				PointF p2 = new PointF (rectNew.Right,rectNew.Top+(rectNew.Height/2));
				iRenderToPDF.AddLine (p1,p2,(int)(1.0f),Color.LightGray);
				if (!m_Expanded)
				{
					p1 = new PointF (rectNew.Left+(rectNew.Width/2),rectNew.Top);
					p2 = new PointF (rectNew.Left+(rectNew.Width/2),rectNew.Bottom);
					iRenderToPDF.AddLine (p1,p2,(int)(1.0f),Color.LightGray);
				}
				
			}
        
			#endregion
		}
		#endregion

		#region RenderResultImage

		/// <summary>
		/// Draws a bitmap into its rectangle, either whole or cropped to a source region given in
		/// image pixels.
		/// </summary>
		internal class RenderResultImage : RenderResult
		{
			#region Member vars
			private Image m_Image;
			/// <summary>
			/// Source region in image pixels. A width of 0, the default from the shorter
			/// constructor, means the whole image is drawn.
			/// </summary>
			private RectangleF m_RectMargin = new RectangleF(0, 0, 0, 0);
			#endregion

			#region XML output

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultImage");
				file.WriteAttributeString("m_RectMargin", m_RectMargin.ToString());
				// Writes only the image's ToString text, not its pixel data.
				file.WriteAttributeString("m_Image", m_Image.ToString());
				base.Dump(file);
				file.WriteEndElement();
			}

			#endregion

			public RenderResultImage(RectangleF p_Rectangle, Image p_Image, RectangleF p_RectMargin) : base(p_Rectangle)
			{
				m_RectMargin = p_RectMargin;
				m_Image = p_Image;
			}

			/// <summary>
			/// Leaves m_RectMargin at its zero default, so every Print path draws the full image.
			/// </summary>
			public RenderResultImage(RectangleF p_Rectangle, Image p_Image) : base(p_Rectangle)
			{
				m_Image = p_Image;
			}

			#region Print

			/// <summary>
			/// A null image draws nothing on this path. Otherwise the margin width decides between
			/// scaling the whole image into Rectangle and cropping the m_RectMargin pixels into it.
			/// </summary>
			public override void Print(Graphics grfx)
			{
				if (m_Image != null)
				{
					if (m_RectMargin.Width == 0)
					{
						grfx.DrawImage(m_Image, Rectangle);
					}
					else
					{
						grfx.DrawImage(m_Image, Rectangle, m_RectMargin, GraphicsUnit.Pixel);
					}
				}
			}

			#endregion

			#region Print to PDF
        
			/// <summary>
			/// Flips the top edge against the page height, as for the other PDFFile outputs. The
			/// whole image is passed through as a Bitmap.
			/// </summary>
			public override void Print(PDFFile file)
			{
				RectangleF rectangle = new RectangleF(Rectangle.Left, file.PageSize.Height - Rectangle.Top - Rectangle.Height,
					Rectangle.Width, Rectangle.Height);
				if (m_RectMargin.Width == 0)
				{
					file.Add(new PDF_RenderImage(m_Image as Bitmap, rectangle));
				}
				else
				{
					// Cropping is done by rendering the source region into a new bitmap, whose
					// size rounds the region to the nearest pixel. For example, a 99.6 x 40.2
					// region gives a 100 x 40 bitmap.
					Bitmap newImage = new Bitmap((int)(m_RectMargin.Width+0.5f),(int)(m_RectMargin.Height+0.5f));
					Graphics grp = Graphics.FromImage(newImage);
					Rectangle rect = new Rectangle(0,0,newImage.Width,newImage.Height);
					grp.DrawImage(m_Image, rect, m_RectMargin, GraphicsUnit.Pixel);
					file.Add(new PDF_RenderImage(newImage, rectangle));
				}
			}
        
			/// <summary>
			/// Both branches hand AddImage a fresh bitmap and dispose it right after the call.
			/// Anything AddImage needs from the pixels must therefore be taken before it returns.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (m_RectMargin.Width == 0)
				{
					Bitmap cloneImage = new Bitmap(m_Image);
					if (cloneImage != null)
					{
						iRenderToPDF.AddImage(cloneImage, Rectangle);
					}
					cloneImage.Dispose();
				}
				else
				{
					// Uses the same crop-to-new-bitmap step as the PDFFile path, with Rectangle
					// passed without the y flip.
					Bitmap newImage = new Bitmap((int)(m_RectMargin.Width+0.5f),(int)(m_RectMargin.Height+0.5f));
					Graphics grp = Graphics.FromImage(newImage);
					Rectangle rect = new Rectangle(0,0,newImage.Width,newImage.Height);
					grp.DrawImage(m_Image, rect, m_RectMargin, GraphicsUnit.Pixel);
					iRenderToPDF.AddImage(newImage, Rectangle);
					newImage.Dispose();
				}
			}
        
			#endregion

		}

		#endregion

		#region RenderResultTableTitle

		/// <summary>
		/// A chapter heading made of a background box, an optional number text and a title text.
		/// The caller assigns the number and title after construction.
		/// </summary>
		internal class RenderResultHeading : RenderResult
		{
			#region Member vars
			public RenderResultBox HeadingBox;
			public RenderResultText HeadingNumber;
			public RenderResultText HeadingText;
			#endregion

			#region XML output

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultHeading");
				base.Dump(file);
				if (HeadingBox != null) HeadingBox.Dump(file);
				if (HeadingNumber != null) HeadingNumber.Dump(file);
				if (HeadingText != null) HeadingText.Dump(file);				
				file.WriteEndElement();
			}

			#endregion

			#region Constructor

			public RenderResultHeading(RectangleF p_Rectangle, Color backgroundColor) : base(p_Rectangle)
			{
				// The box takes the original rectangle. The heading itself then grows taller by a
				// fixed amount while the box keeps its original height.
				this.HeadingBox = new RenderResultBox(p_Rectangle, backgroundColor);
				float fTitleHeight = 11.811024f;
				base.SetSize(new SizeF(p_Rectangle.Width, p_Rectangle.Height + fTitleHeight));
			}
			#endregion

			#region Move objects

			/// <summary>
			/// The offset is computed from the current Rectangle before base.Move changes it.
			/// Calling base.Move first would give a zero shift to the children. Move expects
			/// HeadingText to be assigned.
			/// </summary>
			public override void Move(PointF p_Position)
			{
				this.HeadingBox.Offset(p_Position.X - Rectangle.Left, p_Position.Y - Rectangle.Top);
				
				if (this.HeadingNumber != null) this.HeadingNumber.Offset(p_Position.X - Rectangle.Left, p_Position.Y - Rectangle.Top);
				this.HeadingText.Offset(p_Position.X - Rectangle.Left, p_Position.Y - Rectangle.Top);
				base.Move(p_Position);
			}

			/// <summary>
			/// Shifts the box, optional number and title by the same amount as the heading, so the
			/// parts stay aligned.
			/// </summary>
			public override void Offset(float x, float y)
			{
				this.HeadingBox.Offset(x,y);
				if (this.HeadingNumber != null) this.HeadingNumber.Offset(x,y);
				this.HeadingText.Offset(x,y);
				base.Offset(x, y);
			}

			/// <summary>
			/// Only the width is passed on to the box; its height stays as built. This keeps the
			/// extra height added in the constructor outside the box.
			/// </summary>
			public override void SetSize(SizeF size)
			{
				this.HeadingBox.SetSize(new SizeF(size.Width, this.HeadingBox.Rectangle.Height));
				base.SetSize(size);
			}
			#endregion

			#region Print

			public override void Print(Graphics grfx)
			{
				if (this.HeadingBox != null) this.HeadingBox.Print(grfx);
				if (HeadingNumber != null) this.HeadingNumber.Print(grfx);
				if (this.HeadingText != null) this.HeadingText.Print(grfx);
			}

			#endregion

			#region Print to PDF

			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (this.HeadingBox != null) this.HeadingBox.Print(iRenderToPDF);
				if (HeadingNumber != null) this.HeadingNumber.Print(iRenderToPDF);
				if (this.HeadingText != null) this.HeadingText.Print(iRenderToPDF);
			}

			public override void Print(PDFFile file)
			{
				if (this.HeadingBox != null) this.HeadingBox.Print(file);
				if (HeadingNumber != null) this.HeadingNumber.Print(file);
				if (this.HeadingText != null) this.HeadingText.Print(file);
			}

			#endregion
			
			/// <summary>
			/// Gets the level of this heading or -1 for a contention (UEBERSCHRIFT)
			/// </summary>
			public int HeadingLevel
			{
				// Returns -1 when there is no number object and 0 when its text is empty.
				// Otherwise it returns the count of dot-separated parts. For example, "2.3.1"
				// gives 3, and "2." gives 2 because Split keeps the empty part after a trailing
				// dot.
				get
				{
					if (HeadingNumber == null) return -1;
					int iLevel = 0;
					if (!string.IsNullOrEmpty(this.HeadingNumber.Text)) iLevel= this.HeadingNumber.Text.Split(".".ToCharArray()).Length;
					return iLevel;
				}
			}
		}
		
		/// <summary>
		/// A table caption made of a number text and a caption text, both assigned by the caller
		/// after construction.
		/// </summary>
		internal class RenderResultTableTitle : RenderResult
		{
			#region Member vars
			public RenderResultText TitleNumber;
			public RenderResultText TitleText;
			#endregion

			#region XML output

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultTableTitle");
				base.Dump(file);
				if (TitleNumber != null) TitleNumber.Dump(file);
				if (TitleText != null) TitleText.Dump(file);
				file.WriteEndElement();
			}

			#endregion

			#region Constructor

			public RenderResultTableTitle(RectangleF p_Rectangle) : base(p_Rectangle)
			{
				float fTitleHeight = 3.937008f;
				// Grows the caption rectangle by a fixed height beyond the one passed in.
				this.SetSize(new SizeF(p_Rectangle.Width, p_Rectangle.Height + fTitleHeight));
			}
			#endregion

			#region Move objects

			/// <summary>
			/// The delta is taken before base.Move updates Rectangle. Move and Offset both require
			/// TitleNumber and TitleText to be assigned.
			/// </summary>
			public override void Move(PointF p_Position)
			{
				TitleNumber.Offset(p_Position.X - Rectangle.Left, p_Position.Y - Rectangle.Top);
				TitleText.Offset(p_Position.X - Rectangle.Left, p_Position.Y - Rectangle.Top);
				base.Move(p_Position);
			}

			public override void Offset(float x, float y)
			{
				TitleNumber.Offset(x,y);
				TitleText.Offset(x,y);
				base.Offset(x, y);
			}

			#endregion

			#region Print

			/// <summary>
			/// Each part is printed only when present, so a caption with only a number or only text
			/// still prints.
			/// </summary>
			public override void Print(Graphics grfx)
			{
				if (this.TitleNumber != null) this.TitleNumber.Print(grfx);
				if (this.TitleText != null) this.TitleText.Print(grfx);
			}

			#endregion

			#region Print to PDF
            
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (this.TitleNumber != null) this.TitleNumber.Print(iRenderToPDF);
				if (this.TitleText != null) this.TitleText.Print(iRenderToPDF);
			}

			public override void Print(PDFFile file)
			{
				if (this.TitleNumber != null) this.TitleNumber.Print(file);
				if (this.TitleText != null) this.TitleText.Print(file);
			}

			#endregion
		}

		/// <summary>
		/// Uses the table caption layout and behaviour unchanged for image captions, so the two
		/// caption kinds can be told apart by type.
		/// </summary>
		internal class RenderResultImageTitle : RenderResultTableTitle
		{
			#region Constructor

			public RenderResultImageTitle(RectangleF p_Rectangle) : base(p_Rectangle)
			{

			}

			#endregion

		}
		#endregion

		#region RenderResultHeader

		/// <summary>
		/// The page header template: a background area, two logo images, document title, chapter
		/// title, left/centre/right texts, date/time elements and a page-of-pages text.
		/// CreateCopyForPage derives one header per page from it.
		/// </summary>
		internal class RenderResultHeader : RenderResult
		{
			#region Member vars
			public RenderResultBox PageHeaderArea;

			public RenderResultImage SiemensLogo;

			public RenderResultImage CustomerLogo;

			public RenderResultText DocumentTitle;

			public RenderResultText HeaderTitle;

			public RenderResultText HeaderTextLeft;
			/// <summary>
			/// Starts as an empty list, so the Count checks below never meet null. Copies made by
			/// CreateCopyForPage share these same element objects.
			/// </summary>
			public List<RenderResultText> PrintDateTimeElements = new List<RenderResultText>();
			public RenderResultText HeaderTextCenter;
			public RenderResultText HeaderTextRight;

			public RenderResultText PageOfPages;

			#endregion

			#region XML output

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultHeader");
				base.Dump(file);
				// The header area is dumped without a null check, while every optional part is
				// checked first.
				this.PageHeaderArea.Dump(file);

					if (SiemensLogo != null) SiemensLogo.Dump(file);
					if (CustomerLogo != null) CustomerLogo.Dump(file);
					if (DocumentTitle != null) DocumentTitle.Dump(file);
					if (HeaderTitle != null) HeaderTitle.Dump(file);
					if (HeaderTextLeft != null) HeaderTextLeft.Dump(file);
					if (PrintDateTimeElements.Count > 0)
					{
						foreach (var pD in PrintDateTimeElements)
						{
							pD.Dump(file);
						}
					}
					if(HeaderTextCenter!=null)HeaderTextCenter.Dump(file);
					if (HeaderTextRight != null) HeaderTextRight.Dump(file);
					if (PageOfPages != null) PageOfPages.Dump(file);
				file.WriteEndElement();
			}

			#endregion

			#region Constructor

			/// <summary>
			/// Like the footer, the header grows by a fixed height while PageHeaderArea keeps the
			/// rectangle that was passed in.
			/// </summary>
			public RenderResultHeader(RectangleF p_Rectangle, Color backgroundColor) : base(p_Rectangle)
			{
				float fHeaderTextLeftHeight = 23.622047f;
				this.SetSize(new SizeF(p_Rectangle.Width, p_Rectangle.Height + fHeaderTextLeftHeight));
				this.PageHeaderArea = new RenderResultBox(p_Rectangle, backgroundColor);
			}

			/// <summary>
			/// Copies the header and changes page number info. Used for a chapter if it runs over more than one page.
			/// </summary>
			public RenderResultHeader CreateCopyForPage(string chapter, int pageNumber, int pageCount)
			{
				// The copy is built from PageHeaderArea's rectangle and colour, so any growth
				// applied through IncreaseHeight carries over. The constructor then adds the same
				// fixed extra height again.
				RenderResultHeader ret = new RenderResultHeader(this.PageHeaderArea.Rectangle, this.PageHeaderArea.Color);

				// Logos and document title are shared by reference, not cloned. Changing one of
				// them on a copy changes it on every page.
				ret.SiemensLogo = this.SiemensLogo;
				ret.CustomerLogo = this.CustomerLogo;
				ret.DocumentTitle = this.DocumentTitle;

				// Create copies of texts with ne page number info
				ret.HeaderTitle = new RenderResultText(this.HeaderTitle.Rectangle, chapter, this.HeaderTitle.Font, this.HeaderTitle.Align);

				string sTemp = "";
				if (this.HeaderTextLeft.Text != null && this.HeaderTextLeft.Text.Length > 0)
				{
					// "88888" becomes the page number and "99999" the page count. For example,
					// "Page 88888 of 99999" on page 2 of 5 becomes "Page 2 of 5". Null or empty
					// text produces an empty string.
					sTemp =string.Format(FormatterHelper.dataCulture, this.HeaderTextLeft.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);					
				}
				ret.HeaderTextLeft = new RenderResultText(this.HeaderTextLeft.Rectangle, sTemp, this.HeaderTextLeft.Font, this.HeaderTextLeft.Align);
				sTemp = "";
				if (this.HeaderTextCenter.Text!=null && this.HeaderTextCenter.Text.Length>0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.HeaderTextCenter.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);
				}
				ret.HeaderTextCenter = new RenderResultText(this.HeaderTextCenter.Rectangle, sTemp, this.HeaderTextCenter.Font, this.HeaderTextCenter.Align);			
				sTemp = "";
				if (this.HeaderTextRight.Text!=null && this.HeaderTextRight.Text.Length>0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.HeaderTextRight.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);
				}
				ret.HeaderTextRight = new RenderResultText(this.HeaderTextRight.Rectangle, sTemp, this.HeaderTextRight.Font, this.HeaderTextRight.Align);
					
				// Date/time elements are added by reference and carry no page placeholders.
				foreach (var pD in PrintDateTimeElements)
				{
					ret.PrintDateTimeElements.Add(pD);
				}
					
				sTemp = "";
				if (this.PageOfPages.Text!=null && this.PageOfPages.Text.Length>0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.PageOfPages.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);
				}
                    
				// Each page-dependent text is a new RenderResultText with the original rectangle,
				// font and alignment, so only its content differs from the template.
				ret.PageOfPages = new RenderResultText(this.PageOfPages.Rectangle, sTemp, this.PageOfPages.Font, this.PageOfPages.Align);

				return ret;
			}
			#endregion

			#region Manage header height

			/// <summary>
			/// Grows the header and its background area by the same delta. This keeps the area's
			/// bottom edge aligned with the header's, and CreateCopyForPage relies on it.
			/// </summary>
			public void IncreaseHeight(float delta)
			{
				this.SetSize(new SizeF(Rectangle.Width, Rectangle.Height + delta));
				this.PageHeaderArea.SetSize(new SizeF(PageHeaderArea.Rectangle.Width, PageHeaderArea.Rectangle.Height + delta));
			}
			#endregion

			#region Print

			/// <summary>
			/// The area is printed first so that logos and texts land on top of the background.
			/// </summary>
			public override void Print(Graphics grfx)
			{
				if (this.PageHeaderArea != null) this.PageHeaderArea.Print(grfx);

				if (this.SiemensLogo != null) this.SiemensLogo.Print(grfx);
				if (this.CustomerLogo != null) this.CustomerLogo.Print(grfx);
				if (this.DocumentTitle != null) this.DocumentTitle.Print(grfx);
				if (this.HeaderTitle != null) this.HeaderTitle.Print(grfx);
				// An empty (or no) left text lets the date/time elements take its slot, as on the
				// PDF path.
				if (!string.IsNullOrEmpty(this.HeaderTextLeft?.Text))
				{
					this.HeaderTextLeft.Print(grfx);
				}
				else
				{
					if (PrintDateTimeElements.Count > 0)
					{
						foreach (var pD in PrintDateTimeElements)
						{
							pD.Print(grfx);
						}
					}
				}
				if(this.HeaderTextCenter!=null) this.HeaderTextCenter.Print(grfx);
				// The right slot works the same way as the left. A non-empty right text is
				// printed, otherwise the page-of-pages text takes its place.
				if (!string.IsNullOrEmpty(this.HeaderTextRight?.Text))
				{
					this.HeaderTextRight.Print(grfx);
				}
				else
				{
					if (this.PageOfPages != null) this.PageOfPages.Print(grfx);
				}
			}

			#endregion

			#region Print to PDF

			/// <summary>
			/// Uses the same slot rules as the Graphics path: left text or date/time elements, and
			/// right text or page-of-pages.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (this.PageHeaderArea != null) this.PageHeaderArea.Print(iRenderToPDF);

				if (this.SiemensLogo != null) this.SiemensLogo.Print(iRenderToPDF);
				if (this.CustomerLogo != null) this.CustomerLogo.Print(iRenderToPDF);
				if (this.DocumentTitle != null) this.DocumentTitle.Print(iRenderToPDF);
				if (this.HeaderTitle != null) this.HeaderTitle.Print(iRenderToPDF);
				// Unlike the Graphics path, this reads HeaderTextLeft.Text and
				// HeaderTextRight.Text directly. Both texts must be assigned before printing here.
				bool empty = string.IsNullOrEmpty(HeaderTextLeft.Text);
				if (!empty)
				{
					this.HeaderTextLeft.Print(iRenderToPDF);
				}
				else
				{
					if (PrintDateTimeElements.Count > 0)
					{
						foreach (var pD in PrintDateTimeElements)
						{
							pD.Print(iRenderToPDF);
						}
					}
				}
				if(this.HeaderTextCenter!=null)this.HeaderTextCenter.Print(iRenderToPDF);
				bool empty2 = string.IsNullOrEmpty(HeaderTextRight.Text);
				if (!empty2)
				{
					this.HeaderTextRight.Print(iRenderToPDF);
				}
				else
				{
					if (this.PageOfPages != null) this.PageOfPages.Print(iRenderToPDF);
				}
			}

			/// <summary>
			/// This path makes no slot choice. All present texts, every date/time element and the
			/// page-of-pages text are added, with date/time and page-of-pages after the right text.
			/// </summary>
			public override void Print(PDFFile file)
			{
				if (this.PageHeaderArea != null) this.PageHeaderArea.Print(file);

				if (this.SiemensLogo != null) this.SiemensLogo.Print(file);
				if (this.CustomerLogo != null) this.CustomerLogo.Print(file);
				if (this.DocumentTitle != null) this.DocumentTitle.Print(file);
				if (this.HeaderTitle != null) this.HeaderTitle.Print(file);
				if (this.HeaderTextLeft != null) this.HeaderTextLeft.Print(file);
				if(this.HeaderTextCenter!=null) this.HeaderTextCenter.Print(file);
				if (this.HeaderTextRight != null) this.HeaderTextRight.Print(file);
				if (PrintDateTimeElements.Count > 0)
				{
					foreach (var pD in PrintDateTimeElements)
					{
						pD.Print(file);
					}
				}

				if (this.PageOfPages != null) this.PageOfPages.Print(file);
			}

			#endregion
		}

		/// <summary>
		/// The page footer: a background area, three texts and an optional image. It is built
		/// either as a text footer template or, through the second constructor, as an image-only
		/// footer.
		/// </summary>
		internal class RenderResultFooter : RenderResult
		{
			#region Member vars
			public RenderResultBox PageFooterArea;
			public RenderResultText FooterTextLeft;

			public RenderResultText FooterTextCenter;
			public RenderResultText FooterTextRight;
            
			public RenderResultImage m_RenderResultImage;
			#endregion

			#region XML output

			public override void Dump(XmlTextWriter file)
			{
				file.WriteStartElement("RenderResultFooter");
				base.Dump(file);
				// The footer image, when present, is dumped before the footer area.
				if (m_RenderResultImage != null) m_RenderResultImage.Dump(file);
				this.PageFooterArea.Dump(file);
				if (this.FooterTextLeft != null) this.FooterTextLeft.Dump(file);
				if (this.FooterTextCenter != null) this.FooterTextCenter.Dump(file);
				if (this.FooterTextRight != null) this.FooterTextRight.Dump(file);
				file.WriteEndElement();
			}

			#endregion

			#region Constructor

			/// <summary>
			/// The footer grows by a fixed height, while PageFooterArea keeps the rectangle that
			/// was passed in.
			/// </summary>
			public RenderResultFooter(RectangleF p_Rectangle, Color backgroundColor) : base(p_Rectangle)
			{
				float fFooterTextLeftHeight = 23.622047f;
				base.SetSize(new SizeF(p_Rectangle.Width, p_Rectangle.Height + fFooterTextLeftHeight));
				this.PageFooterArea = new RenderResultBox(p_Rectangle, backgroundColor);
			}

			/// <summary>
			/// Copies the footer and changes page number info. Used for a chapter if it runs over more than one page.
			/// </summary>
			public RenderResultFooter CreateCopyForPage(string chapter, bool bChapterContinued, int pageNumber, int pageCount)
			{
				// This constructor does not set m_RenderResultImage. Move, Offset, SetSize and
				// Dump on this class skip it when it is null.
				RenderResultFooter ret = new RenderResultFooter(this.PageFooterArea.Rectangle, this.PageFooterArea.Color);

				// Create copies of texts with ne page number info
				string sTemp = "";
				// Replaces placeholders as in the header copy: "88888" becomes the page number and
				// "99999" the page count. Null or empty text becomes "".
				if (this.FooterTextLeft.Text != null && this.FooterTextLeft.Text.Length > 0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.FooterTextLeft.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);					
				}
				ret.FooterTextLeft = new RenderResultText(this.FooterTextLeft.Rectangle, sTemp, this.FooterTextLeft.Font, this.FooterTextLeft.Align);
				sTemp = "";
				if (this.FooterTextCenter.Text != null && this.FooterTextCenter.Text.Length > 0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.FooterTextCenter.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);
				}
				ret.FooterTextCenter = new RenderResultText(this.FooterTextCenter.Rectangle, sTemp, this.FooterTextCenter.Font, this.FooterTextCenter.Align);
				sTemp = "";
				if (this.FooterTextRight.Text != null && this.FooterTextRight.Text.Length > 0)
				{
					sTemp =string.Format(FormatterHelper.dataCulture, this.FooterTextRight.Text.Replace("88888", "{0}").Replace("99999", "{1}"), pageNumber, pageCount);
				}
				ret.FooterTextRight = new RenderResultText(this.FooterTextRight.Rectangle, sTemp, this.FooterTextRight.Font, this.FooterTextRight.Align);
				// The image is carried only on pages of a continued chapter before its last page.
				// For example, with 3 pages, pages 1 and 2 get the image and page 3 does not.
				if (bChapterContinued && pageNumber != pageCount) ret.m_RenderResultImage = m_RenderResultImage; 				
				return ret;
			}
	        

			/// <summary>
			/// Image-only footer. PageFooterArea and the three texts stay null, so the Print
			/// methods draw just the image.
			/// </summary>
			public RenderResultFooter(RenderResultImage renderResultImage): base(renderResultImage.Rectangle)
			{
				m_RenderResultImage = renderResultImage;
			}
			
	        
			#endregion

			#region Print

			public override void Print(Graphics grfx)
			{
				// The background is painted only if at least one text is non-empty. When
				// PageFooterArea is null, as in the image-only footer, the && stops before any
				// text is read.
				if (this.PageFooterArea != null && (!string.IsNullOrEmpty(this.FooterTextLeft.Text)||!string.IsNullOrEmpty(this.FooterTextCenter.Text)||!string.IsNullOrEmpty(this.FooterTextRight.Text)))
					this.PageFooterArea.Print(grfx);
				if (this.FooterTextLeft != null) this.FooterTextLeft.Print(grfx);
				if (this.FooterTextCenter != null) this.FooterTextCenter.Print(grfx);
				if (this.FooterTextRight != null) this.FooterTextRight.Print(grfx);
				if (m_RenderResultImage != null) m_RenderResultImage.Print(grfx);
			}

			#endregion

			#region Print to PDF

			/// <summary>
			/// Uses the same background rule as the Graphics path. The image is added last, so it
			/// lies above the texts.
			/// </summary>
			public override void Print(IRenderToPDF iRenderToPDF)
			{
				if (this.PageFooterArea != null && 
					(!string.IsNullOrEmpty(this.FooterTextLeft.Text) || !string.IsNullOrEmpty(this.FooterTextCenter.Text) || !string.IsNullOrEmpty(this.FooterTextRight.Text)))
					this.PageFooterArea.Print(iRenderToPDF);
				if (this.FooterTextLeft != null) this.FooterTextLeft.Print(iRenderToPDF);
				if (this.FooterTextCenter != null) this.FooterTextCenter.Print(iRenderToPDF);
				if (this.FooterTextRight != null) this.FooterTextRight.Print(iRenderToPDF);
				if (m_RenderResultImage != null) m_RenderResultImage.Print(iRenderToPDF);
			}

			/// <summary>
			/// Same order and background rule as the other two paths, using PDFFile output.
			/// </summary>
			public override void Print(PDFFile file)
			{
				if (this.PageFooterArea != null && 
					(!string.IsNullOrEmpty(this.FooterTextLeft.Text) || !string.IsNullOrEmpty(this.FooterTextCenter.Text) || !string.IsNullOrEmpty(this.FooterTextRight.Text)))
					this.PageFooterArea.Print(file);
				if (this.FooterTextLeft != null) this.FooterTextLeft.Print(file);
				if (this.FooterTextCenter != null) this.FooterTextCenter.Print(file);
				if (this.FooterTextRight != null) this.FooterTextRight.Print(file);
				if (m_RenderResultImage != null) m_RenderResultImage.Print(file);
			}

			#endregion

			#region Move objects

			/// <summary>
			/// Only the footer rectangle and the image follow the new position. PageFooterArea and
			/// the texts are left where they are.
			/// </summary>
			public override void Move(PointF p_Position)
			{
				base.Move(p_Position);
				if (m_RenderResultImage != null) m_RenderResultImage.Move(p_Position);

			}

			/// <summary>
			/// Shifts the footer rectangle and, when present, the image by the same amount. The
			/// area and texts are not shifted.
			/// </summary>
			public override void Offset(float x, float y)
			{
				base.Offset(x, y);
				if (m_RenderResultImage != null) m_RenderResultImage.Offset(x,y);
			}

			/// <summary>
			/// The image is given the footer's full new size, so it keeps filling the footer
			/// rectangle.
			/// </summary>
			public override void SetSize(SizeF size)
			{
				base.SetSize(size);
				if (m_RenderResultImage != null) m_RenderResultImage.SetSize(size);
			}
			#endregion

		}
		#endregion
		#endregion
	}
}
