/*
 * Drawing contract for PDF pages: it exposes the page size, sets orientation, and adds boxes,
 * lines, text and images within given rectangles.
 */
using System;
using System.Drawing;

namespace Siemens.Energy.Printing.PDF
{
	interface IRenderToPDF
	{
		Size PageSize { get; }
		void SetPageOrientation(Orientation orientation);
		void AddBox(RectangleF rect, Int32 lineWidth, Color color);
		/// <summary>
		/// Unlike the other overload, this one takes a fill color before the rectangle.
		/// </summary>
		void AddBox(Color colorFill, RectangleF rect, Int32 lineWidth, Color color);
		void AddLine(PointF pointFrom, PointF pointTo, Int32 lineWidth, Color color);
		void AddText(String text, RectangleF rect, Font font, StringAlignment align);
		void AddImage(Bitmap bitmap, RectangleF rect);
	}
}
