/*
 * Builds a PDF document with PDFsharp from drawing calls. A caller adds a page, then draws boxes,
 * lines, text and images on it, and saves the document to a file. The current page, its XGraphics
 * and its XTextFormatter are shared state that every drawing call writes through. AddPage must
 * therefore run before any drawing or SetPageOrientation call, since until then the graphics field
 * is null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;

using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;

namespace Siemens.Energy.Printing.PDF
{
	internal class RenderToPDF2 : IRenderToPDF
	{
		#region private variables

		/// <summary>
		/// Gives the size of every new page; landscape swaps its width and height.
		/// </summary>
		private System.Drawing.Printing.PaperSize m_PaperSize;

		/// <summary>
		/// The page, graphics and formatter are always replaced together, because the formatter
		/// draws through the graphics of the current page.
		/// </summary>
		private	PdfPage		m_currentPage;
		private XGraphics	m_currentGfx;
		private XTextFormatter m_currentTextFormatter;
		
		private PdfSharp.Pdf.PdfDocument m_PdfDocument = new PdfDocument();
		/// <summary>
		/// Anchors wrapped text at the top left of its box; the formatter's own Alignment sets the
		/// horizontal placement.
		/// </summary>
		private XStringFormat m_format = new XStringFormat();

		private bool m_Disposed = false;

		#endregion

		#region public methods

		public RenderToPDF2(PaperSize paperSize)
		{
			// Registered here so it runs before any XFont is created in AddText.
			FileFontResolver.Register();
			m_PaperSize = paperSize;
			m_format.Alignment = XStringAlignment.Near;
			m_format.LineAlignment = XLineAlignment.Near;
		}

		public void AddPage()
		{
			m_currentPage = m_PdfDocument.AddPage();
			m_currentPage.Width = m_PaperSize.Width;
			m_currentPage.Height = m_PaperSize.Height;
				
			// Disposes the previous page's graphics before the new page gets its own.
			if (m_currentGfx != null)
			{
				m_currentGfx.Dispose();
			}
			m_currentGfx = XGraphics.FromPdfPage(m_currentPage);
			m_currentTextFormatter = new XTextFormatter(m_currentGfx);
		}

		public void Save(string fileName)
		{
			m_PdfDocument.Save(fileName);
		}

		public Size PageSize
		{
			get
			{
				return new Size(m_PaperSize.Width, m_PaperSize.Height);
			}
		}

		/// <summary>
		/// For example, an 850 by 1100 paper size becomes an 1100 wide, 850 high page in landscape.
		/// The graphics and formatter are recreated so later drawing uses the new page size.
		/// </summary>
		public void SetPageOrientation(Orientation orientation)
		{
			if (orientation == Orientation.Portrait)
			{
				m_currentPage.Width = m_PaperSize.Width;
				m_currentPage.Height = m_PaperSize.Height;  
				m_currentGfx.Dispose();
				m_currentGfx = XGraphics.FromPdfPage(m_currentPage);
				m_currentTextFormatter = new XTextFormatter(m_currentGfx);
			}
			else
			{
				m_currentPage.Width = m_PaperSize.Height;
				m_currentPage.Height = m_PaperSize.Width;  
				m_currentGfx.Dispose();
				m_currentGfx = XGraphics.FromPdfPage(m_currentPage);
				m_currentTextFormatter = new XTextFormatter(m_currentGfx);
			}
		}

		public void AddBox(RectangleF rect, int lineWidth, Color color)
		{
			// ToArgb keeps the alpha channel, so a translucent System.Drawing colour stays
			// translucent in the PDF.
			XPen xPen = new XPen(XColor.FromArgb(color.ToArgb()), lineWidth);
			// The transparent brush leaves only the outline drawn.
			m_currentGfx.DrawRectangle(xPen,XBrushes.Transparent,rect.X,rect.Y, rect.Width, rect.Height );
		}

		public void AddBox(Color colorFill, RectangleF rect, int lineWidth, Color color)
		{
			XPen xPen = new XPen(XColor.FromArgb(color.ToArgb()), lineWidth);
			XBrush xBrush = new XSolidBrush(XColor.FromArgb(colorFill.ToArgb()));
			m_currentGfx.DrawRectangle(xPen, xBrush, rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void AddLine(PointF pointFrom, PointF pointTo, int lineWidth, Color color)
		{
			XPen xPen = new XPen(XColor.FromArgb(color.ToArgb()), lineWidth);
			m_currentGfx.DrawLine(xPen,pointFrom.X,pointFrom.Y,pointTo.X,pointTo.Y);
		}

		public void AddText(string text, RectangleF rect, Font font,StringAlignment align)
		{
			// The cast relies on FontStyle and XFontStyleEx sharing flag values.
			XFontStyleEx f = (XFontStyleEx)font.Style;
			// The point size is scaled by 96/72, as the layout measured it on its bitmap (96 per
			// inch; libgdiplus measures text so whatever the bitmap's resolution), so a 9 pt font is
			// drawn at 12 pt.
			XFont f1 = new PdfSharp.Drawing.XFont(font.FontFamily.Name, font.Size*96/72, f,
				new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.WinAnsi, PdfSharp.Pdf.PdfFontEmbedding.Default) );
			// A box measured as one line keeps its text on one line: drawn a little wider than the
			// layout measured it, the formatter would wrap its last word out of the box.
			if (rect.Height < 1.5 * f1.GetHeight())
			{
				// XStringAlignment is cast straight from StringAlignment, as both number Near,
				// Center and Far as 0, 1 and 2.
				m_currentGfx.DrawString(text, f1, XBrushes.Black, new XRect(rect.X, rect.Y, rect.Width, rect.Height),
					new XStringFormat { Alignment = (XStringAlignment)align, LineAlignment = XLineAlignment.Near });
				return;
			}
			// XParagraphAlignment starts with Default at 0, so the +1 maps Near to Left, Center
			// (1) to Center (2) and Far to Right.
			m_currentTextFormatter.Alignment = (PdfSharp.Drawing.Layout.XParagraphAlignment)align + 1;
			m_currentTextFormatter.DrawString(text,f1,XBrushes.Black,new XRect(rect.X,rect.Y,rect.Width,rect.Height),m_format);

		}

		public void AddImage(Bitmap bitmap, RectangleF rect)
		{
			// PDFsharp takes images as XImage, read here from the bitmap saved as PNG.
			MemoryStream stream = new MemoryStream();
			bitmap.Save(stream, ImageFormat.Png);
			// Rewinds the stream so XImage reads the PNG from its first byte.
			stream.Position = 0;
			m_currentGfx.DrawImage( XImage.FromStream(stream), rect.X, rect.Y, rect.Width, rect.Height); 
		}

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing; a call with disposing false only sets the
            // flag.
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (m_PdfDocument != null) m_PdfDocument.Dispose();
                    if (m_currentGfx != null) m_currentGfx.Dispose();
                    if (m_currentPage != null) m_currentPage.Close();
                }
                m_Disposed = true;
            }
        }

        #endregion
    }
}
