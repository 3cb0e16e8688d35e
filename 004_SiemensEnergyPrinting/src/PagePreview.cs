/*
 * Shows a zoomable, scrollable grid of print-preview pages that a formatter draws, plus the print
 * controllers and the worker thread used to build those pages. InvalidatePreview runs a throw-away
 * print job on a RenderThread through PagePreviewController, so the formatter's page-calculation
 * handler runs against printer measurement graphics while a modal progress window waits.
 * Afterwards RefreshScrollbars and PreparePainting derive the scroll ranges, cell sizes and row
 * count from Zoom, Columns and the formatter's page count. OnPaint then maps each visible grid
 * cell to a page index, using StartPage, which vScrollBar_ValueChanged keeps in step with the
 * vertical scroll value. PageDumpController instead records every printed page into its own
 * numbered metafile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;	//for GraphicsState
using Siemens.Energy.UI.Controls;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Threading;


namespace Siemens.Energy.Printing
{

	/// <summary>
	/// The layout fields (rectForPainting, pageArea sizes, RowMax) are only valid after
	/// PreparePainting, so every change to Zoom, Columns, size or document recomputes them before
	/// the next paint.
	/// </summary>
	internal class PagePreviewControl : EAUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//Constructor
		//
		public PagePreviewControl(FormatterPRN formatter)
		{
			Formatter = formatter;
			
			//font size is relative to memory device context screen, independent of printer DC
			InitializeComponent();
		
			// This large font size is only a reference size for page numbers;
			// CalculateScaleFactorForPageNumber scales it down to fit each page cell.
			this.Font = new Font(this.Font.FontFamily, 35);

			// AllPaintingInWmPaint with DoubleBuffer makes OnPaint draw off-screen first, so the
			// full repaint done on each scroll step does not flicker.
			this.SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// Rebuilds the formatter's page data: a temporary PrintDocument carrying the same printer
		/// and page settings is printed on a worker thread, then the original document is put back
		/// and the layout is recomputed.
		/// </summary>
		public void InvalidatePreview()
		{
			Cursor cursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// With RowMax at zero, OnPaint's row loop draws no pages while the page data is being
			// rebuilt.
			RowMax = 0;
			Invalidate();

			// new thread and document for building the preview while showing progress window
			PrintDocument document = m_Document;
			m_Document = new PrintDocument();
			m_Document.PrinterSettings = document.PrinterSettings;
			m_Document.DefaultPageSettings = document.DefaultPageSettings;

			// The temporary document calls Formatter.CalculatePage instead of printing, and the
			// handler is removed again once the run has finished.
			PrintPageEventHandler handler = new PrintPageEventHandler(Formatter.CalculatePage);
			m_Document.PrintPage += handler;
			// PagePreviewController supplies measurement graphics and ends the print loop after
			// the first page, so nothing reaches a printer.
			m_Document.PrintController = new PagePreviewController();

			RenderThread renderThread = new RenderThread(m_Document);
			progressWindow = new ProgressWindow(renderThread.PrintProcessIsReady, Formatter);
			renderThread.Start();
			// ShowDialog blocks here until the progress window closes; the window is given the
			// event that RenderThread sets when Print returns or throws.
			progressWindow.ShowDialog();

			// display exception from rendering thread that was not forwarded to the main thread through an event
			if (renderThread.ThreadExceptionMessage.Length > 0)
			{
				// Exceptions on the worker thread are only captured as text, so they are reported
				// here with the preview dialog's title.
				ResourceManager resources = new ResourceManager(typeof (FormatterPRNPreviewDialog));
				MessageBox.Show(this, renderThread.ThreadExceptionMessage, resources.GetString("$this.Text"));
			}

			// Pumps pending window messages before the handler is detached and the caller's
			// document is restored.
			Application.DoEvents();
			m_Document.PrintPage -= handler;

			m_Document = document;

			// Resetting StartPage and every scroll value to zero makes RefreshScrollbars start
			// from the top; with hScrollBar.Maximum at 0 its saved fraction becomes 0/1.
			StartPage = 0;
			hScrollBar.Maximum = 0;
			hScrollBar.Value = 0;
			hScrollBar.LargeChange = 0;
			hScrollBar.SmallChange = 0;
			vScrollBar.Maximum = 0;
			vScrollBar.Value = 0;
			vScrollBar.LargeChange = 0;
			vScrollBar.SmallChange = 0;

			// Runs after the rebuild because both calls read Formatter.PageCount; PreparePainting
			// also restores RowMax from zero.
			RefreshScrollbars();
			PreparePainting();
			Invalidate();

			this.Cursor = cursor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//calls RefreshScrollbars, PreparePainting
		//
		public double Zoom
		{
			get { return m_Zoom; }
			set 		
			{
				// Scroll ranges and cell sizes both depend on the zoom, so both are recomputed on
				// every assignment.
				m_Zoom = value;
				RefreshScrollbars();
				PreparePainting();
			}
		}

		//counts vertical pages needed
		//
		public int VerticalPages
		{
			get
			{
				// Ceiling division of pages by columns: 7 pages in 3 columns gives 7/3 = 2, and
				// since 2*3 < 7 the result is 3 rows.
				int columns = Columns;
				int pages = Formatter.PageCount / columns;
				if (pages * columns < Formatter.PageCount)
				{
					pages++;
				}
				return pages;
			}
		}

		public static int MaxZoom
		{
			// Number of vertical scroll units per page row when zoomed in, so one row can be
			// scrolled in quarter-row steps.
			get { return 4; }
		}

		// given zoom and direction via UpDown, calculate StartPage
		//
		private void RefreshScrollbars()
		{
			// Keeps the horizontal position as a fraction across zoom changes: Value 150 of
			// Maximum 199 is 0.75, which at zoom 4 (Maximum 399) becomes Value 300.
			double horzValue = (double)(hScrollBar.Value) / (double)(hScrollBar.Maximum + 1);

			hScrollBar.Minimum = 0;
			// 100 scroll units per zoom unit, and LargeChange of 100 moves by one client width of
			// the zoomed canvas.
			hScrollBar.Maximum = (int)(m_Zoom * 100.0) - 1;
			hScrollBar.LargeChange = 100;
			hScrollBar.SmallChange = hScrollBar.LargeChange;
			hScrollBar.Visible = m_Zoom > 1.0;
			if (hScrollBar.Visible)
			{
				hScrollBar.Value = (int)(horzValue * (double)(hScrollBar.Maximum + 1));
			}
			else
			{
				// The Maximum guard avoids assigning a value outside a range that is still empty.
				if (hScrollBar.Maximum > 0) hScrollBar.Value = 0;
			}

			vScrollBar.Minimum = 0;
			// start page to be auto-adjusted
			if (m_Zoom >= 1.0)
			{
				int oldStartPage = StartPage;
				// Each page row spans MaxZoom units; with 10 pages in 2 columns there are 5 rows
				// and Maximum 19, and at zoom 1 LargeChange is 4*2/1 = 8 units, that is the 2 rows
				// the square grid shows.
				vScrollBar.Maximum = MaxZoom * VerticalPages - 1;
				vScrollBar.LargeChange = (int)(MaxZoom * Columns / m_Zoom);
				vScrollBar.SmallChange = vScrollBar.LargeChange;
				vScrollBar.Visible = Columns < (int)(VerticalPages * m_Zoom);
				if (!vScrollBar.Visible)
				{
					if (vScrollBar.Maximum > 0)
						vScrollBar.Value = 0;
					StartPage = 0;
				}
				else
				{
					if (vScrollBar.Maximum > 0)
						vScrollBar.Value = 0;
					// Each Value assignment fires vScrollBar_ValueChanged, which recomputes
					// StartPage; stepping by LargeChange moves back toward the previous start page
					// without passing Maximum, and the second loop steps back if it overshoots.
					while (oldStartPage > StartPage)
					{
						if (vScrollBar.Value + vScrollBar.LargeChange > vScrollBar.Maximum)
						{
							break;
						}
						vScrollBar.Value += vScrollBar.LargeChange;
					}
					while (oldStartPage < StartPage)
					{
						vScrollBar.Value -= vScrollBar.LargeChange;
					}
				}
			}
			else
			{
				int oldStartPage = StartPage;
				// When zoomed out one scroll unit is one page row: with 2 columns at zoom 0.5,
				// LargeChange is 4 rows and the grid shows 8 pages, so the bar appears only above
				// 8 pages.
				vScrollBar.Maximum = VerticalPages - 1;
				vScrollBar.LargeChange = (int)(Columns / m_Zoom);
				vScrollBar.SmallChange = vScrollBar.LargeChange;
				vScrollBar.Visible = (int)(Columns / m_Zoom * Columns) < Formatter.PageCount;
				if (!vScrollBar.Visible)
				{
					if (vScrollBar.Maximum > 0)
						vScrollBar.Value = 0;
					StartPage = 0;
				}
				else
				{
					vScrollBar.Value = 0;
					while (oldStartPage > StartPage)
					{
						if (vScrollBar.Value + vScrollBar.LargeChange > vScrollBar.Maximum)
						{
							break;
						}
						vScrollBar.Value += vScrollBar.LargeChange;
					}
					while (oldStartPage < StartPage)
					{
						vScrollBar.Value -= vScrollBar.LargeChange;
					}
				}
			}

			// The corner panel fills the gap where both bars meet, so the vertical bar is
			// shortened only while the horizontal bar is shown.
			panelBottomRight.Visible = hScrollBar.Visible;
			if (!panelBottomRight.Visible)
			{
				vScrollBar.Height = this.ClientRectangle.Height;
			}
			else
			{
				vScrollBar.Height = this.ClientRectangle.Height - panelBottomRight.Height;
			}
		}

		//CALLED BE UP-DOWN CONTROL in Form
		public int Columns
		{
			get { return m_Columns; }
			set
			{
				m_Columns = value;
				RefreshScrollbars();	// for co-dependance of row and column
				PreparePainting();
			}
		}

		//
		protected int StartPage
		{
			// Index of the first page drawn in the top-left cell; vScrollBar_ValueChanged sets it
			// to a multiple of Columns.
			get { return m_StartPage; }
			set { m_StartPage = value; }
		}

		//
		public PrintDocument Document
		{
			set
			{
				// Assigning a document rebuilds the whole preview immediately, including the
				// worker thread and progress window.
				m_Document = value;
				InvalidatePreview();
			}
		}

		// calculate the sizes for painting
		//
		private void PreparePainting()
		{
			// Usable canvas is the client area less a 1-pixel border on each side and the scroll
			// bar thickness, then enlarged by the zoom.
			rectForPainting = this.ClientRectangle;
			rectForPainting.Width -= 2 + panelBottomRight.Width;	// remove border and workspace on the right
			rectForPainting.Height -= 2 + panelBottomRight.Height;	// remove border and workspace on the bottom

			rectForPainting.Width = (int)(rectForPainting.Width * m_Zoom);
			rectForPainting.Height = (int)(rectForPainting.Height * m_Zoom);

			// Landscape is the portrait paper size with width and height swapped.
			paperSizeLandscape = new Size(Formatter.PageSettingsPaperSize.Height, Formatter.PageSettingsPaperSize.Width);
			paperSizePortrait = new Size(Formatter.PageSettingsPaperSize.Width, Formatter.PageSettingsPaperSize.Height);

			// Both width and height are divided by Columns, so the grid shows as many rows as
			// columns; 800x600 with 2 columns and frame 10 gives cells of 385x285.
			Size pageAreaSpecified = new Size((rectForPainting.Width - frame)/Columns - frame, (rectForPainting.Height - frame)/Columns - frame);

			// space left, so first calculate factor caused by page height, then width:
			double factorHeight = (double) paperSizePortrait.Height / (double) pageAreaSpecified.Height;

			// space left, so first calculate factor caused by page width:
			double factorWidth = (double) paperSizeLandscape.Width / (double) pageAreaSpecified.Width;

			// The larger factor is the binding constraint, so using it for both orientations makes
			// each fit its cell; paper 827x1169 in a 385x285 cell gives factors 4.10 and 3.04, so
			// portrait becomes 201x285 and landscape 285x201.
			if (factorHeight > factorWidth)
			{
				pageAreaPortrait.Height = (int)(paperSizePortrait.Height / factorHeight);
				pageAreaPortrait.Width = (int)(paperSizePortrait.Width / factorHeight);
				
				pageAreaLandscape.Height = (int)(paperSizeLandscape.Height / factorHeight);
				pageAreaLandscape.Width = (int)(paperSizeLandscape.Width / factorHeight);
			}
			else
			{
				pageAreaPortrait.Height = (int)(paperSizePortrait.Height / factorWidth);
				pageAreaPortrait.Width = (int)(paperSizePortrait.Width / factorWidth);
				
				pageAreaLandscape.Height = (int)(paperSizeLandscape.Height / factorWidth);
				pageAreaLandscape.Width = (int)(paperSizeLandscape.Width / factorWidth);
			}

			// A square of the longer side, so a page of either orientation fits the same slot and
			// the grid stays regular.
			pageAreaMax = new Size(
				Math.Max(pageAreaPortrait.Height, pageAreaPortrait.Width),
				Math.Max(pageAreaPortrait.Height, pageAreaPortrait.Width));
			// Page bounds in paper units, used by OnPaint to scale formatter output onto a cell.
			rectBoundPortrait = new Rectangle(0, 0, Formatter.PageSettingsPaperSize.Width, Formatter.PageSettingsPaperSize.Height);
			rectBoundLandscape = new Rectangle(0, 0, Formatter.PageSettingsPaperSize.Height, Formatter.PageSettingsPaperSize.Width);

			// Start with Columns rows (or Columns/zoom when zoomed out), add rows until they cover
			// the canvas height, then trim to at most PageCount/Columns + 1; with 5 pages in 2
			// columns that is 3 rows.
			RowMax = Columns;
			if (this.Zoom < 1.0)
			{
				RowMax = (int)(Columns / this.Zoom);
			}
			while (RowMax * (pageAreaMax.Height + frame) * this.Zoom < rectForPainting.Height)
			{
				++RowMax;
			}

			while (RowMax - 1 > Formatter.PageCount / Columns)
			{
				--RowMax;
			}
		}

		// return the scaling factor: Assuming the printer scales by Zoom, what additional scaling has to performed to make the numbers fit on the page
		// measured in document size, mouse and printing coordinates
		// 
		private double CalculateScaleFactorForPageNumber(Graphics graphics, Rectangle rectPage)
		{
			// Measures a four-digit number in the control font and returns 90% of the smaller of
			// the height and width ratios; a 201x285 cell and a 120x55 string give 0.9 * 1.675,
			// about 1.51.
			int digitsMax = 9999;
			string test = digitsMax.ToString(dataCulture);
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment     = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Near;
			SizeF stringSize = graphics.MeasureString(test, this.Font);
			double heightFactor = (double)rectPage.Height / (double)stringSize.Height;
			double widthFactor = (double)rectPage.Width / (double)stringSize.Width;
			if (heightFactor < widthFactor)
				return 0.9 * heightFactor;
			else
				return 0.9 * widthFactor;
		}

		private void PrintPageNumber(Graphics graphics, int pageNumberToPrint, double scaleFactorForPageNumber, Rectangle rectPage)
		{
			// A single column shows whole pages, so no number is drawn over them.
			if (Columns == 1)	// no need to show interpage, when printing full pages
				return;

			string pageNumberString = pageNumberToPrint.ToString(dataCulture);

			// make numbers relatively smaller according to the factor that is applied to the whole page anyway
			// i.e. scaleFactorForPageNumber is independent of zoom factor
			graphics.ScaleTransform((float)scaleFactorForPageNumber, (float)scaleFactorForPageNumber, MatrixOrder.Append);
			graphics.TranslateTransform(rectPage.X, rectPage.Y, MatrixOrder.Append);
			
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment     = StringAlignment.Center;
			strFormat.LineAlignment = StringAlignment.Center;
			
			// Moving the rectangle to the origin and dividing by the scale makes it cover exactly
			// the page once the transform is applied, so centred text lands in the page's middle.
			rectPage.Offset(-rectPage.Left, -rectPage.Top);
			rectPage.Width = (int)(rectPage.Width / scaleFactorForPageNumber);
			rectPage.Height = (int)(rectPage.Height / scaleFactorForPageNumber);
			graphics.DrawString(pageNumberString, this.Font, textBrush, rectPage, strFormat);

			// Resetting the transform keeps the next page from inheriting this scale and offset.
			graphics.Transform = new Matrix();
		}

		// initialize the painting context and multiplex drawing over the various rows and columns
		//
		protected override void OnPaint(PaintEventArgs e)
		{
			// offset in the painting rectangle, not to be confused with the page offset minus offset !
			int leftStart = 0;
			// Horizontal scroll position as a fraction of the zoomed canvas width, in pixels.
			int horzOffset = (int)((double)(hScrollBar.Value) / (double)(hScrollBar.Maximum + 1) * rectForPainting.Width);

			int offsetVert = 0;	// to be calculated from StartPage and Zoom
			double offset;	// Start page in range [0..1] calculated from page address in ascending order
			if (this.Zoom > 1.0)
			{
				// StartPage carries whole rows, so only the remainder modulo MaxZoom shifts the
				// grid: Value 6 gives row 1 and 6 % 4 = 2, half a cell height.
				offset = ((vScrollBar.Value % MaxZoom)) / (double)MaxZoom;
				offsetVert = (int)(offset * (pageAreaMax.Height + frame));
			}

			Rectangle rectPaper = new Rectangle(0, 0, pageAreaMax.Width, pageAreaMax.Height);
			// Portrait width and landscape height are both the page's short side, so this square
			// fits inside either orientation when sizing page numbers.
			Rectangle rectPaperCurrent = new Rectangle(0, 0, pageAreaPortrait.Width, pageAreaLandscape.Height);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 235, 237, 248)), this.ClientRectangle);

			double numScaleFactor = CalculateScaleFactorForPageNumber(e.Graphics, rectPaperCurrent);

			bool morePages = false;
			for (int row = 0; row < RowMax; ++row)
			{
				for (int column = 0; column < Columns; ++column)
				{
					// Page index of this cell; cells past Formatter.PageCount are left empty,
					// which ends a partial last row.
					int currentPage = column + row * Columns + StartPage;
					if (currentPage < Formatter.PageCount)
					{
						e.Graphics.Transform = new Matrix();

						Rectangle rectPage = new Rectangle(0, 0, 0, 0);
						// The orientation array is indexed by the one-based page number, the same
						// number passed to m_pageNumber.Set below.
						Orientation orientation = (Orientation) Formatter.m_PageLines.OrientationArray[currentPage + 1];
						switch (orientation)
						{
							case Orientation.Landscape:
							{
								// Landscape pages are centred vertically in the square cell.
								rectPage.Location = new Point(
									column * (pageAreaMax.Width + frame) + frame + leftStart - horzOffset,
									row * (pageAreaMax.Height + frame) + frame - offsetVert + (pageAreaMax.Height - pageAreaLandscape.Height) / 2);
								rectPage.Width = pageAreaLandscape.Width;
								rectPage.Height = pageAreaLandscape.Height;
								e.Graphics.FillRectangle(PaperBrush, rectPage);

								// Scales paper units to the cell size, then moves them to the
								// cell's position.
								e.Graphics.ScaleTransform((float) rectPage.Width / (float) this.rectBoundLandscape.Width,
									(float) rectPage.Height / (float) this.rectBoundLandscape.Height, MatrixOrder.Append);
								e.Graphics.TranslateTransform(rectPage.X, rectPage.Y, MatrixOrder.Append);
								if (!Formatter.PageSettingsLandscape) // printer is configured in Portrait, need to correct rotation
								{
									e.Graphics.RotateTransform(90, MatrixOrder.Append);
									// move axis into visible area
									e.Graphics.TranslateTransform(rectPage.Top + rectPage.Left + rectPage.Width, rectPage.Top - rectPage.Left, MatrixOrder.Append);
								}
								// The page number is set before PrintPage so the formatter draws
								// this page; the returned morePages flag is not used here.
								Formatter.m_pageNumber.Set(currentPage + 1);
								Formatter.PrintPage(Formatter.PageSettingsLandscape, e.Graphics, ref morePages);
								break;
							}
							case Orientation.Portrait:
							{
								// Portrait pages are centred horizontally in the square cell.
								rectPage.Location = new Point(
									column * (pageAreaMax.Width + frame) + frame + leftStart - horzOffset + (pageAreaMax.Width - pageAreaPortrait.Width) / 2,
									row * (pageAreaMax.Height + frame) + frame - offsetVert);
								rectPage.Width = pageAreaPortrait.Width;
								rectPage.Height = pageAreaPortrait.Height;
								e.Graphics.FillRectangle(PaperBrush, rectPage);

								e.Graphics.ScaleTransform((float) rectPage.Width / (float) this.rectBoundPortrait.Width,
									(float) rectPage.Height / (float) this.rectBoundPortrait.Height, MatrixOrder.Append);
								e.Graphics.TranslateTransform(rectPage.X, rectPage.Y, MatrixOrder.Append);
								if (Formatter.PageSettingsLandscape) // printer is configured in Landscape, need to correct rotation
								{
									e.Graphics.RotateTransform(90, MatrixOrder.Append);
									// move axis into visible area
									e.Graphics.TranslateTransform(rectPage.Top + rectPage.Left + rectPage.Width, rectPage.Top - rectPage.Left, MatrixOrder.Append);
								}
								Formatter.m_pageNumber.Set(currentPage + 1);
								Formatter.PrintPage(Formatter.PageSettingsLandscape, e.Graphics, ref morePages);
								break;
							}
							default:
							{
								// Any other orientation value trips the assertion and leaves
								// rectPage empty for the page number.
								Trace.Assert(false, "Orientation not set", orientation.ToString());
								break;
							}
						}

						// PrintPageNumber appends to the current transform, so it must start from
						// identity.
						e.Graphics.Transform = new Matrix();
						PrintPageNumber(e.Graphics, currentPage + 1, numScaleFactor, rectPage);
					}
				}
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.panelBottomRight = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// hScrollBar
			// 
			this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.hScrollBar.Location = new System.Drawing.Point(0, 134);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(134, 16);
			this.hScrollBar.TabIndex = 0;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.vScrollBar.Location = new System.Drawing.Point(134, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(16, 134);
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			// 
			// panelBottomRight
			// 
			this.panelBottomRight.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.panelBottomRight.BackColor = System.Drawing.SystemColors.Control;
			this.panelBottomRight.Location = new System.Drawing.Point(134, 134);
			this.panelBottomRight.Name = "panelBottomRight";
			this.panelBottomRight.Size = new System.Drawing.Size(16, 16);
			this.panelBottomRight.TabIndex = 2;
			// 
			// PagePreviewControl
			// 
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Controls.Add(this.panelBottomRight);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.Name = "PagePreviewControl";
			this.ResumeLayout(false);

		}
		#endregion

		// derive the start page from the vertical scroll position
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// use linear scale, no cut-off's at edges (start page should not be too close to rightmost position because Zoom may be large)
			StartPage = (int)((double)vScrollBar.Value * (double)VerticalPages / (double)(vScrollBar.Maximum + 1)) * Columns;
			// StartPage above is floor(Value * VerticalPages / (Maximum + 1)) * Columns; at zoom 1
			// or more, Maximum + 1 is MaxZoom * VerticalPages, so Value 9 with 3 columns gives row
			// 2 and StartPage 6.
			Invalidate();
		}

		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		//mouse wheel response
		//
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// A negative delta scrolls down one LargeChange, clamped to Maximum; a positive delta
			// scrolls up, clamped to 0.
			int wheelState = e.Delta;
			if (wheelState < 0)	// towards user
			{
				//use ScrollBar
				if (vScrollBar.Value < vScrollBar.Maximum)
				{
					if (vScrollBar.Value + vScrollBar.LargeChange > vScrollBar.Maximum)
					{
						vScrollBar.Value = vScrollBar.Maximum;
					}
					else
					{
						vScrollBar.Value += vScrollBar.LargeChange;
					}
				}
			}
			else
			{
				//use ScrollBar
				if (vScrollBar.Value > 0)
				{
					if (vScrollBar.Value > vScrollBar.LargeChange)
					{
						vScrollBar.Value -= vScrollBar.LargeChange;
					}
					else
					{
						vScrollBar.Value = 0;
					}
				}
			}
			base.OnMouseWheel(e);
		}

		// all keys
		//
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// all scrolling keys
			switch(e.KeyCode)
			{
				// Vertical keys are handled first, horizontal ones in the second switch; each
				// marks the event handled even when its bar is hidden.
				case Keys.PageUp:
				case Keys.Up:
				{
					if (vScrollBar.Visible)
					{
						if (vScrollBar.Value > 0)
						{
							if (vScrollBar.Value > vScrollBar.LargeChange)
							{
								vScrollBar.Value -= vScrollBar.LargeChange;
							}
							else
							{
								vScrollBar.Value = 0;
							}
						}
					}
					e.Handled = true;
					break;
				}
				case Keys.PageDown:
				case Keys.Down:
				{
					if (vScrollBar.Visible)
					{
						if (vScrollBar.Value < vScrollBar.Maximum)
						{
							if (vScrollBar.Value + vScrollBar.LargeChange > vScrollBar.Maximum)
							{
								vScrollBar.Value = vScrollBar.Maximum;
							}
							else
							{
								vScrollBar.Value += vScrollBar.LargeChange;
							}
						}
					}
					e.Handled = true;
					break;
				}
				case Keys.Home:
				{
					if (vScrollBar.Visible)
					{
						vScrollBar.Value = 0;
					}
					e.Handled = true;
					break;
				}
				case Keys.End:
				{
					if (vScrollBar.Visible)
					{
						// End steps in whole LargeChange units, so Value stays on a multiple of
						// LargeChange rather than jumping to Maximum.
						while (vScrollBar.Value + vScrollBar.LargeChange <= vScrollBar.Maximum)
						{
							vScrollBar.Value += vScrollBar.LargeChange;
						}
					}
					e.Handled = true;
					break;
				}
			}

			switch(e.KeyCode)
			{
				case Keys.Left:
				{
					if (hScrollBar.Visible)
					{
						if (hScrollBar.Value > 0)
						{
							if (hScrollBar.Value > hScrollBar.LargeChange)
							{
								hScrollBar.Value -= hScrollBar.LargeChange;
							}
							else
							{
								hScrollBar.Value = 0;
							}
						}
					}
					e.Handled = true;
					break;
				}
				case Keys.Right:
				{
					if (hScrollBar.Visible)
					{
						if (hScrollBar.Value < hScrollBar.Maximum)
						{
							if (hScrollBar.Value + hScrollBar.LargeChange > hScrollBar.Maximum)
							{
								hScrollBar.Value = hScrollBar.Maximum;
							}
							else
							{
								hScrollBar.Value += hScrollBar.LargeChange;
							}
						}
					}
					e.Handled = true;
					break;
				}
			}
			// Only keys not used for scrolling reach the base handler.
			if(e.Handled)
			{
				// all scrolling keys handled
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys would otherwise move focus between controls; returning true delivers them
			// to OnKeyDown.
			switch(keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey (keyData);
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Point mouseCoordinates = this.PointToClient(Cursor.Position);
			int horzOffset = 0;
			// Hit testing uses the same horizontal and vertical offsets as OnPaint, but with the
			// square cell rather than the page's own rectangle.
			horzOffset = (int)((double)(hScrollBar.Value) / (double)(hScrollBar.Maximum + 1) * rectForPainting.Width);
			int offsetVert = 0;	// to be calculated from StartPage and Zoom
			if (this.Zoom > 1.0)
			{
				double offset = ((vScrollBar.Value % MaxZoom)) / (double)MaxZoom;
				offsetVert = (int)(offset * (pageAreaMax.Height + frame));
			}
			for (int row = 0; row < RowMax; ++row)
			{
				for (int column = 0; column < Columns; ++column)
				{
					Rectangle rectPage = new Rectangle(column * (pageAreaMax.Width + frame) + frame - horzOffset, row * (pageAreaMax.Height + frame) + frame - offsetVert, pageAreaMax.Width, pageAreaMax.Height);
					int currentPage = column + row * Columns + StartPage;
					if (mouseCoordinates.X > rectPage.Left && mouseCoordinates.X < rectPage.Right && mouseCoordinates.Y > rectPage.Top && mouseCoordinates.Y < rectPage.Bottom && currentPage < Formatter.PageCount)
					{
						// Double-clicking a page switches to one page per row at zoom 1; each
						// setter reruns RefreshScrollbars and PreparePainting.
						Columns = 1;
						Zoom = 1;
						// At 1 column and zoom 1, LargeChange is MaxZoom, so page n gets Value 4n
						// and vScrollBar_ValueChanged turns that back into StartPage n.
						vScrollBar.Value = (currentPage) * vScrollBar.LargeChange;
						Invalidate();
						return;
					}
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Cell sizes and RowMax depend on the client size, so they are recomputed before the
			// repaint.
			PreparePainting();
			Invalidate();

			base.OnSizeChanged(e);
		}

	#region Members
		/// <summary>
		/// Provides the page count, paper size, per-page orientation and the drawing of each page.
		/// </summary>
		FormatterPRN Formatter;
		ProgressWindow progressWindow;
		int m_StartPage;
		/// <summary>
		/// A fixed culture keeps page-number digits independent of the thread's current culture.
		/// </summary>
		internal static CultureInfo dataCulture = new CultureInfo("en-US");// because overriden from printer settings
		Brush PaperBrush = new SolidBrush(Color.White);
		private System.Windows.Forms.Panel panelBottomRight;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		/// <summary>
		/// Above 1 the canvas is enlarged and scrolls horizontally; below 1 more rows fit per
		/// screen.
		/// </summary>
		double m_Zoom = 1.0;
		PrintDocument m_Document = null;
		/// <summary>
		/// Pages per row; it also divides the cell height, so it sets the rows visible at zoom 1.
		/// </summary>
		int m_Columns = 1;
		/// <summary>
		/// Zoomed canvas size from PreparePainting; OnPaint and OnDoubleClick use its width for the
		/// horizontal offset.
		/// </summary>
		Rectangle rectForPainting;
		Size paperSizeLandscape;
		Size paperSizePortrait;
		Size pageAreaLandscape = new Size(0,0);
		Size pageAreaPortrait = new Size(0,0);
		Size pageAreaMax;
		Rectangle rectBoundPortrait;
		Rectangle rectBoundLandscape;
		/// <summary>
		/// Rows painted and hit-tested; zero until PreparePainting runs after a rebuild.
		/// </summary>
		int RowMax;
		/// <summary>
		/// Gap in pixels between cells and around the grid.
		/// </summary>
		int frame = 10;

		/// <summary>
		/// Alpha 80 makes the page number translucent over the page content.
		/// </summary>
		Brush textBrush = new SolidBrush(Color.FromArgb(80, Color.Gray));
	#endregion
	} // PagePreview


	// this controller does nothing, just marks the end of the print job
	//
	internal class PagePreviewController : PrintController
	{
	
		public PagePreviewController()
		{
		}

		public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
		{
			base.OnStartPrint (document, e);
		}

		/// <summary>
		/// Hands the formatter the printer's measurement graphics, so it measures as the printer
		/// would without producing output.
		/// </summary>
		public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
		{
			Graphics graphics;
			try
			{
				graphics = document.PrinterSettings.CreateMeasurementGraphics();
			}
			catch (NotImplementedException)
			{
				// Mono has no printer measurement graphics: measure on a 100 dpi bitmap, whose
				// pixels are the hundredths of an inch the printer's graphics use.
				Bitmap bitmap = new Bitmap(1, 1);
				bitmap.SetResolution(100, 100);
				graphics = Graphics.FromImage(bitmap);
			}
			return graphics;
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			base.OnEndPage (document, e);
			// The graphics were created in OnStartPage, so this controller disposes them.
			e.Graphics.Dispose();
			// Clearing HasMorePages ends the print loop after this page, so the PrintPage handler
			// runs once per preview build.
			e.HasMorePages = false;
		}

		public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
		{
			base.OnEndPrint (document, e);
		}

	}//PagePreviewController
	
	
	// this controller writes every page into its own metafile
	//
	internal class PageDumpController : PrintController
	{
		/// <summary>
		/// Keeps page numbers in dump file names in the same digits whatever the thread's culture.
		/// </summary>
		static CultureInfo dataCulture = new CultureInfo("en-US");// because overriden from printer settings

		public PageDumpController(String DumpfileNameBase)
		{
			// Each page goes to a file named from this base, for example "out" gives
			// out_Page1.emf, out_Page2.emf and so on.
			dumpfileNameBase = DumpfileNameBase;
		}

		// use document since Graphics object is destroyed at EndPage event
		public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
		{
			base.OnStartPrint (document, e);
		}

		/// <summary>
		/// These fields hold the current page's resources from OnStartPage until OnEndPage releases
		/// them.
		/// </summary>
		System.Drawing.Imaging.Metafile currentMetafile;
		Graphics printerGraphics;
		Graphics metaGraphics;
		IntPtr hdc = IntPtr.Zero;
		String dumpfileNameBase;
		int pageNumber = 0;

		public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
		{
			// Incremented before use, so numbering starts at 1.
			++pageNumber;
            printerGraphics = document.PrinterSettings.CreateMeasurementGraphics();
			// The printer's device context is the metafile's reference device, so recorded
			// coordinates match the printer's resolution.
			hdc = printerGraphics.GetHdc();
			currentMetafile = new System.Drawing.Imaging.Metafile(dumpfileNameBase + "_Page" + pageNumber.ToString(dataCulture) + ".emf", hdc);
			metaGraphics = Graphics.FromImage(currentMetafile);
			return metaGraphics;
		}
		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			base.OnEndPage (document, e);
			// The metafile graphics are disposed before the metafile, and the device context is
			// released before its Graphics is disposed, which GetHdc requires.
			metaGraphics.Dispose();
			currentMetafile.Dispose();
			printerGraphics.ReleaseHdc(hdc);
			printerGraphics.Dispose();
			// e.Graphics is only alias
		}//OnEndPage

		public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
		{
			base.OnEndPrint (document, e);
		}

	}//PageDumpController


	// prints the document on a separate thread and signals when it is done
	//
	internal class RenderThread
	{
		// private data:
 		Thread theThread;
		PrintDocument PrintDocument = null;
		/// <summary>
		/// Set to 1 in RenderDocument's finally block, so a waiter is signalled whether printing
		/// succeeds or throws.
		/// </summary>
		public EventInteger PrintProcessIsReady = new EventInteger(0);
		/// <summary>
		/// Empty means the last run finished without an exception; InvalidatePreview checks its
		/// length.
		/// </summary>
		public string ThreadExceptionMessage = "";

		// constructor
		public RenderThread(PrintDocument printDocument)
		{
			// The document's controller decides what Print does; InvalidatePreview passes one
			// using PagePreviewController.
			PrintDocument = printDocument;
		}

		// support the instantiation of the thread
		public void Start() 
		{
			// create the thread (using a ThreadStart to limit parameters needed)
			theThread = new Thread(new ThreadStart(RenderDocument));
			// kick off the thread
			theThread.Start();
		}

		//
		public void RenderDocument()
		{
			// Cleared first so a message from an earlier run is not reported again.
			ThreadExceptionMessage = "";
			try
			{
				// Print runs the whole print loop synchronously on this worker thread.
				PrintDocument.Print();
			}
			catch(Exception e)
			{
				// is not forwared to main thread and raises a separate exception window, so assign to member variable
				ThreadExceptionMessage = e.ToString();
			}
			finally
			{
				// Runs after the exception text is stored, so a waiter that reads the message
				// after the signal sees it.
				PrintProcessIsReady.Set(1);
			}
		}


	}//RenderThread
}
