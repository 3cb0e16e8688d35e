/*
 * Lays out landscape page headers and footers and boxed content, building render-result objects
 * placed in page coordinates. The header and footer methods each append one background result to
 * the caller's line list. They then switch to a fresh local list, so the logos, texts and arrow
 * they render afterwards are kept in the result object and not in the caller's page flow. A ref
 * PointF carries the drawing position between steps, and each method leaves it at a fixed place
 * for whatever is rendered next. CalculateOptimalArrangement splits a width among three text
 * columns by shrinking them until they fit and then giving back the leftover width; RenderBox lays
 * out a box's children twice, first to measure its height and then at its chosen vertical
 * position.
 */
namespace Siemens.Energy.Printing
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Collections;
	using Siemens.Energy.Printing.Properties;

	// | Formatter for devices which uses psudo fonts for integrated printers 
	internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
	{
		// | render the page header
		private RenderResultHeader RenderLandscapeHeader(ref EventInteger pageNumber, Graphics grfx, PageLineArray pageLines, RectangleF pageMargins, ref PointF pagePosition)
		{
			// Each print date/time string is measured below and laid out left to right on tab
			// stops under the subtitle row.
			string[] headerText = PrintDateTimeText;

			// Logos start one tab stop right of the left margin.
			pagePosition.X = pageMargins.Left + GetTabStopOffset(1);

			// Fixed starting height and spacing; the header grows later through IncreaseHeight
			// when the customer logo or wrapped header texts need more room.
			float HeaderHeight = 47.244095f;
			float ExtraSpacing = 7.874016f;

			RectangleF headerArea = new RectangleF(pageMargins.Left, pageMargins.Top, pageMargins.Width, HeaderHeight);
			RenderResultHeader renderResultHeader = new RenderResultHeader(headerArea, m_StyleManager.HeaderBackGound);
			// The background is appended before pageLines is replaced; the parameter is passed by
			// value, so everything rendered after the reassignment goes into a local list the
			// caller never sees.
			pageLines.Append(pageNumber.ToInt(), renderResultHeader);

			// rendering may continue only for new independent lines
			pageLines = new PageLineArray();

			float fTitleMaxWidth = headerArea.Width;
			// Each of the three header text columns gets one sixth of the header width, e.g. a
			// header 1200 wide gives columns 200 wide.
			float fColumnMaxWidth = (fTitleMaxWidth / 2f) / 3f;

			// The title is wrapped at the full margin width; its height is part of the block that
			// is centred vertically later.
			SizeF titleSize = grfx.MeasureString(Document.Title, m_HeaderFont, Convert.ToInt32(pageMargins.Width), RenderResultText.StringFormatWordBreak);
			// This string is measured only for its height, which sizes the subtitle row; the
			// subtitle itself is rendered with empty text.
			SizeF subtitleSize = grfx.MeasureString("QpqzßÄÖÜ", m_HeaderFont, Convert.ToInt32(pageMargins.Width), RenderResultText.StringFormatWordBreak);
			// The height of one wrapped line at column width; twice this is the cap for each
			// header text column.
			SizeF headerTextTitleSizeOneLineTmp = grfx.MeasureString("Test", m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			SizeF headerTextTitleSizeLeft = grfx.MeasureString(Document.HeaderTextLeft, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			// The left text may take at most two lines: with a one-line height of 14, a measured
			// 45 is cut to 28.
			float headerTextTitleSizeHeightCmp = headerTextTitleSizeOneLineTmp.Height * 2;
			if (headerTextTitleSizeLeft.Height > headerTextTitleSizeHeightCmp)
				headerTextTitleSizeLeft.Height = headerTextTitleSizeHeightCmp;
			// Text with no space, tab or newline is forced to one line height whatever
			// MeasureString returned.
			bool isSizeGreaterWithMoreLines = (Document.HeaderTextLeft.LastIndexOfAny(" \t\n".ToCharArray()) != -1);
			if (!isSizeGreaterWithMoreLines)
				headerTextTitleSizeLeft.Height = headerTextTitleSizeOneLineTmp.Height;

			// Centre column follows the same two-line cap and single-line rule as the left column.
			SizeF headerTextTitleSizeCenter = grfx.MeasureString(Document.HeaderTextCenter, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			if (headerTextTitleSizeCenter.Height > headerTextTitleSizeHeightCmp)
				headerTextTitleSizeCenter.Height = headerTextTitleSizeHeightCmp;
			isSizeGreaterWithMoreLines = (Document.HeaderTextCenter.LastIndexOfAny(" \t\n".ToCharArray()) != -1);
			if (!isSizeGreaterWithMoreLines)
				headerTextTitleSizeCenter.Height = headerTextTitleSizeOneLineTmp.Height;

			// Right column follows the same two-line cap and single-line rule.
			SizeF headerTextTitleSizeRight = grfx.MeasureString(Document.HeaderTextRight, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			if (headerTextTitleSizeRight.Height > headerTextTitleSizeHeightCmp)
				headerTextTitleSizeRight.Height = headerTextTitleSizeHeightCmp;
			isSizeGreaterWithMoreLines = (Document.HeaderTextRight.LastIndexOfAny(" \t\n".ToCharArray()) != -1);
			if (!isSizeGreaterWithMoreLines)
				headerTextTitleSizeRight.Height = headerTextTitleSizeOneLineTmp.Height;

			// size and position of the print date time elements
			SizeF printDateTime = new SizeF(0f, 0f);
			SizeF[] printDateTimeSizes = new SizeF[headerText.Length];
			for (int index = 0; index < headerText.Length; index++)
			{
				// Each date/time string is measured at the column width.
				printDateTimeSizes[index] = grfx.MeasureString(headerText[index], m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
				int i = 1;
				// Rounds the width up to the first tab stop (from stop 1) that is not smaller than
				// it; with stops at 50, 100 and 150, a width of 120 becomes 150.
				while (GetTabStopOffset(i) < printDateTimeSizes[index].Width)
				{
					i++;
				}
				printDateTimeSizes[index].Width = GetTabStopOffset(i);
				// The row height is the tallest element and the row width is the sum of the
				// rounded widths; both are used when centring and when placing the page-of-pages
				// text.
				printDateTime.Height = Math.Max(printDateTime.Height, printDateTimeSizes[index].Height);
				printDateTime.Width += printDateTimeSizes[index].Width;
			}

			pagePosition.X = pageMargins.Left + GetTabStopOffset(1);

			// print the company logo
			if (m_StyleManager.SiemensLogo != null)
			{
				// The logo is fitted proportionally and left-aligned into a strip 20 high running
				// to the right margin.
				pagePosition.Y = pageMargins.Top + ExtraSpacing;
				renderResultHeader.SiemensLogo = RenderImage(ref m_pageNumber, ref pageLines, grfx, new RectangleF(pagePosition.X, pagePosition.Y, pageMargins.Right - pagePosition.X, 20f), ref pagePosition, m_StyleManager.SiemensLogo, Zoom.FitIntoPageProportional, HorizontalAlignment.Left, true, null);
				// Moving X to the logo's right edge makes the customer logo start directly after
				// it.
				pagePosition.X = renderResultHeader.SiemensLogo.Rectangle.Right;
			}

			// the customer logo must not be highter than one tenth of the page
			if (Document.Logo != null)
			{
				// The customer logo area runs from the current X to tab stop 12 divided by
				// ScalingFactor, and is one tenth of the margin height tall.
				RectangleF customerLogoArea = new RectangleF(pagePosition.X, pageMargins.Top + ExtraSpacing, pageMargins.Left + GetTabStopOffset(12) / ScalingFactor - pagePosition.X, pageMargins.Height / 10f);

				// fit into page depends to the logo acpect ratio
				Zoom zoom = Zoom.ClipOnPage;
				// An image wider than a fifth of the margin width or taller than a tenth of its
				// height is scaled down; with margins 1000×700, a 150×60 image stays clipped,
				// while a 250×60 one is fitted.
				if (Document.Logo.Image.Width > pageMargins.Width / 5f || Document.Logo.Image.Height > pageMargins.Height / 10f)
				{
					zoom = Zoom.FitIntoPageProportional;
				}

				// print the customer logo
				pagePosition.Y = pageMargins.Top + ExtraSpacing;
				renderResultHeader.CustomerLogo = RenderImage(ref m_pageNumber, ref pageLines, grfx, customerLogoArea, ref pagePosition, Document.Logo.Image, zoom, HorizontalAlignment.Center, true, null);

				// The gap between the logo bottom and the header bottom, less the spacing; with
				// header bottom 147, spacing 7.87 and logo bottom 120, the gap is 19.13.
				float fDeltaHeight = renderResultHeader.PageHeaderArea.Rectangle.Bottom - ExtraSpacing - renderResultHeader.CustomerLogo.Rectangle.Bottom;
				if (fDeltaHeight > 0f)
				{
					// A positive gap is split, so the logo moves down by half of it and sits
					// centred; in the example that is 9.57.
					renderResultHeader.CustomerLogo.Offset(0, fDeltaHeight / 2f);
				}
				else
				{
					// A negative gap means the logo reaches too low, so the header grows by that
					// amount.
					renderResultHeader.IncreaseHeight(-fDeltaHeight);
				}
			}

			// Title, subtitle and date row are stacked and centred vertically in the header's
			// current height, which may already include growth from the logo.
			pagePosition.Y = pageMargins.Top + (renderResultHeader.PageHeaderArea.Rectangle.Height - (titleSize.Height + subtitleSize.Height + printDateTime.Height)) / 2f;
			// The text block starts at the same scaled tab stop 12 that bounds the customer logo
			// on the right.
			pagePosition.X = pageMargins.Left + GetTabStopOffset(12) / ScalingFactor;
			// print document title
			float width = pageMargins.Right - pagePosition.X - ExtraSpacing;
			// The title rectangle stops ExtraSpacing short of the right margin.
			renderResultHeader.DocumentTitle = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y, width, titleSize.Height), Document.Title, m_HeaderFont, StringAlignment.Near);
			// print document sub title
			width = pageMargins.Right - pagePosition.X - ExtraSpacing;
			pagePosition.Y = renderResultHeader.DocumentTitle.Rectangle.Bottom;
			// The subtitle row reserves its measured height but carries empty text.
			renderResultHeader.HeaderTitle = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y, width, subtitleSize.Height), "", m_HeaderFont, StringAlignment.Near);

			// to allign text with HeaderTextCenter on the left side
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeLeft.Height;
			// The header texts are aligned to the header bottom, so a two-line text starts one
			// line higher than a one-line text.
			renderResultHeader.HeaderTextLeft = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeLeft.Height), Document.HeaderTextLeft, m_HeaderFont, StringAlignment.Near);
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeCenter.Height;
			// The centre column sits one column width right of the left column.
			renderResultHeader.HeaderTextCenter = new RenderResultText(new RectangleF(pagePosition.X + fColumnMaxWidth, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeCenter.Height), Document.HeaderTextCenter, m_HeaderFont, StringAlignment.Near);
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeRight.Height;
			// The right column sits two column widths right of the left column.
			renderResultHeader.HeaderTextRight = new RenderResultText(new RectangleF(pagePosition.X + fColumnMaxWidth + fColumnMaxWidth, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeRight.Height), Document.HeaderTextRight, m_HeaderFont, StringAlignment.Near);
			// to extend header with several lines
			float headerTextSizeHeightDiff = 0;
			// After the clamping above, any column taller than one line is exactly two lines.
			float headerTextSizeHeight = Math.Max(headerTextTitleSizeLeft.Height, Math.Max(headerTextTitleSizeCenter.Height, headerTextTitleSizeRight.Height));
			if (headerTextSizeHeight > headerTextTitleSizeOneLineTmp.Height)
			{
				// The header grows by one line height, never more, however many columns wrap.
				headerTextSizeHeightDiff = headerTextTitleSizeOneLineTmp.Height;
				renderResultHeader.IncreaseHeight(headerTextSizeHeightDiff);
			}
			// to align text with HeaderTextCenter on the right side
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeLeft.Height;
			renderResultHeader.HeaderTextLeft = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeLeft.Height), Document.HeaderTextLeft, m_HeaderFont, StringAlignment.Near);
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeCenter.Height;
			renderResultHeader.HeaderTextCenter = new RenderResultText(new RectangleF(pagePosition.X + fColumnMaxWidth, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeCenter.Height), Document.HeaderTextCenter, m_HeaderFont, StringAlignment.Near);
			pagePosition.Y = renderResultHeader.PageHeaderArea.Rectangle.Bottom - headerTextTitleSizeRight.Height;
			renderResultHeader.HeaderTextRight = new RenderResultText(new RectangleF(pagePosition.X + fColumnMaxWidth + fColumnMaxWidth, pagePosition.Y, fColumnMaxWidth, headerTextTitleSizeRight.Height), Document.HeaderTextRight, m_HeaderFont, StringAlignment.Near);

			// print the print elements date ...
			pagePosition.Y = renderResultHeader.HeaderTitle.Rectangle.Bottom;
			// The list must start empty, because the loop reads back PrintDateTimeElements[index]
			// for the element it has just added.
			renderResultHeader.PrintDateTimeElements.Clear();
			// offset holds where the next element goes; after each element it is set to that
			// element's right edge on the same row.
			PointF offset = new PointF(pagePosition.X, pagePosition.Y);
			for (int index = 0; index < headerText.Length; index++)
			{
				// The rectangle keeps pagePosition with the rounded measured size, while the ref
				// offset sets where the element actually lands.
				renderResultHeader.PrintDateTimeElements.Add(RenderText(ref m_pageNumber, ref pageLines, grfx, new RectangleF(pagePosition, printDateTimeSizes[index]), ref offset, headerText[index], m_HeaderFont, StringAlignment.Near));
				offset = new PointF(renderResultHeader.PrintDateTimeElements[index].Rectangle.Right, pagePosition.Y);
			}

			// same as print element date time position
			pagePosition.Y = renderResultHeader.HeaderTitle.Rectangle.Bottom;
			// Width left after the date row and ExtraSpacing; the rectangle below therefore begins
			// right where the date row ends.
			width = pageMargins.Right - pagePosition.X - printDateTime.Width - ExtraSpacing;
			// The page-of-pages format text is right-aligned so it ends ExtraSpacing before the
			// right margin.
			renderResultHeader.PageOfPages = new RenderResultText(new RectangleF(pageMargins.Right - width - ExtraSpacing, pagePosition.Y, width, printDateTime.Height), Document.PageOfPagesFormat, m_HeaderFont, StringAlignment.Far);

			// Body content continues below the header, whose bottom may have grown, starting at
			// the left margin.
			pagePosition.Y = renderResultHeader.Rectangle.Bottom;
			pagePosition.X = pageMargins.Left;

			return renderResultHeader;
		}

		// | render the page footer
		private RenderResultFooter RenderLandscapeFooter(ref EventInteger pageNumber, Graphics grfx, PageLineArray pageLines, RectangleF pageMargins, ref PointF pagePosition)
		{
			// Footer texts start one tab stop right of the left margin.
			pagePosition.X = pageMargins.Left + GetTabStopOffset(1);

			float PageFooterHeight = 23.622047f;
			float ExtraSpacing = 7.874016f;

			// The footer band ends ExtraSpacing above the bottom margin and has a fixed height.
			RectangleF footerArea = new RectangleF(pageMargins.Left, pageMargins.Bottom - PageFooterHeight - ExtraSpacing, pageMargins.Width, PageFooterHeight);
			// background gradient from the header
			RenderResultFooter resultFooter = new RenderResultFooter(footerArea, m_StyleManager.HeaderBackGound);
			// Same pattern as the header: the band goes into the caller's list and later rendering
			// goes into a local list.
			pageLines.Append(pageNumber.ToInt(), resultFooter);
			// rendering may continue only for independant lines
			pageLines = new PageLineArray();
			float width = footerArea.Width;

			// Footer columns each get a third of the footer width, unlike the sixth used in the
			// header.
			float fColumnMaxWidth = width / 3f;
			SizeF footerTextSizeLeft = grfx.MeasureString(Document.FooterTextLeft, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			SizeF footerTextSizeCenter = grfx.MeasureString(Document.FooterTextCenter, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			SizeF footerTextSizeRight = grfx.MeasureString(Document.FooterTextRight, m_HeaderFont, Convert.ToInt32(fColumnMaxWidth), RenderResultText.StringFormatWordBreak);
			pagePosition.X = pageMargins.Left + GetTabStopOffset(1);
			width = pageMargins.Right - pagePosition.X - ExtraSpacing;

			// Each footer text is aligned to the bottom of the footer band.
			pagePosition.Y = resultFooter.PageFooterArea.Rectangle.Bottom - footerTextSizeLeft.Height;
			resultFooter.FooterTextLeft = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y, fColumnMaxWidth, footerTextSizeLeft.Height), Document.FooterTextLeft, m_HeaderFont, StringAlignment.Near);

			pagePosition.Y = resultFooter.PageFooterArea.Rectangle.Bottom - footerTextSizeCenter.Height;
			// Centred on the footer's middle, measured from the tab-stop X; the shifts cut both
			// halves to integers, so width 1001 with text 201.6 places it 500 − 100 = 400 past X.
			resultFooter.FooterTextCenter = new RenderResultText(new RectangleF(pagePosition.X + ((int)footerArea.Width >> 1) - ((int)footerTextSizeCenter.Width >> 1), pagePosition.Y, fColumnMaxWidth, footerTextSizeCenter.Height), Document.FooterTextCenter, m_HeaderFont, StringAlignment.Near);

			pagePosition.Y = resultFooter.PageFooterArea.Rectangle.Bottom - footerTextSizeRight.Height;
			Image arrow;
			// The white arrow is chosen when any footer text is non-empty, the plain arrow only
			// when all three are empty.
			if ((!string.IsNullOrEmpty(this.Document.FooterTextLeft)) || (!string.IsNullOrEmpty(this.Document.FooterTextCenter)) || (!string.IsNullOrEmpty(this.Document.FooterTextRight)))
			{
				arrow = Siemens.Energy.Printing.Properties.PrintManager.FooterArrowWhite;
				resultFooter.FooterTextRight = new RenderResultText(new RectangleF(footerArea.Right - arrow.Width - footerTextSizeRight.Width, pagePosition.Y, fColumnMaxWidth, footerTextSizeRight.Height), Document.FooterTextRight, m_HeaderFont, StringAlignment.Near);
			}
			else
			{
				arrow = Siemens.Energy.Printing.Properties.PrintManager.FooterArrow;
				resultFooter.FooterTextRight = new RenderResultText(new RectangleF(footerArea.Right - arrow.Width - footerTextSizeRight.Width, pagePosition.Y, fColumnMaxWidth, footerTextSizeRight.Height), Document.FooterTextRight, m_HeaderFont, StringAlignment.Near);
			}

			pagePosition.Y = resultFooter.PageFooterArea.Rectangle.Bottom - footerTextSizeRight.Height;
			// This final right text ends one tab stop before the footer's right edge and replaces
			// the placement made in the branch above.
			resultFooter.FooterTextRight = new RenderResultText(new RectangleF(footerArea.Right - footerTextSizeRight.Width - GetTabStopOffset(1), pagePosition.Y, fColumnMaxWidth, footerTextSizeRight.Height), Document.FooterTextRight, m_HeaderFont, StringAlignment.Near);

			// The arrow is fitted proportionally and right-aligned across the whole footer band.
			pagePosition.X = pageMargins.Right - GetTabStopOffset(1);
			pagePosition.Y = resultFooter.PageFooterArea.Rectangle.Top;
			if (arrow != null)
			{
				// The arrow result is stored on the footer object, because pageLines now refers to
				// the local list.
				resultFooter.m_RenderResultImage = RenderImage(ref m_pageNumber, ref pageLines, grfx, new RectangleF(pageMargins.Left, pagePosition.Y, footerArea.Width, footerArea.Height), ref pagePosition, arrow, Zoom.FitIntoPageProportional, HorizontalAlignment.Right, true, null);
			}
			return resultFooter;
		}

		// | render the footer arrow at the bottom of the page
		private RenderResultFooter RenderFooter(Graphics grfx, PageLineArray pageLines, RectangleF pageMargins, ref PointF pagePosition)
		{
			// Returns null when the style manager has no footer arrow, and then leaves the
			// position unchanged.
			RenderResultFooter resultFooter = null;
			if (m_StyleManager.FooterArrow != null)
			{
				float PageFooterHeight = 23.622047f;
				// The arrow strip sits directly on the bottom margin, with no extra spacing.
				pagePosition.Y = pageMargins.Bottom - PageFooterHeight;
				RenderResultImage footerImage = RenderImage(ref m_pageNumber, ref pageLines, grfx, new RectangleF(pagePosition.X, pagePosition.Y, pageMargins.Width, PageFooterHeight), ref pagePosition, m_StyleManager.FooterArrow, Zoom.FitIntoPageProportional, HorizontalAlignment.Right, true, null);
				resultFooter = new RenderResultFooter(footerImage);
				// The list is cut at the image object before the footer result that wraps the
				// image is appended under the current page number.
				pageLines.RemoveAllAfterObject(footerImage);
				pageLines.Append(m_pageNumber.ToInt(), resultFooter);
				// X returns to the left margin; Y stays at the top of the arrow strip.
				pagePosition.X = pageMargins.Left;
			}
			return resultFooter;
		}

		//Try to further optimize use of space so that narrow column does not shrink more than necessary.
		//This is more important with a string that is short vertically and with rather long lines.
		//It is possible with the following algorithm:
		// 1. Count how many lines we get in each column if we are allowed to use maximum width.
		// 2. Reduce width of all columns (by 20%) which use more lines than the one with the most lines.
		// 3. Repeat points 1 and 2 until the sum of the widths we get is less than maximum width.
		//    Hopefully some width is left (use only empty space).
		//Doing the above creates the case when some column with short vertical length becomes very 
		//narrow, so step 4 is needed to take care of that.
		//4. Add/reduce width of columns until empty space/overlapping is not a problem.
		private int CalculateOptimalArrangement(Graphics p_grfx, int MaxWidthOfPage, string TextLeft, string TextCenter, string TextRight,
			ref float maxWidthUsedTextLeft, ref float maxWidthUsedTextCenter, ref float maxWidthUsedTextRight)
		{
			// All three columns start at the full width, which is given to SplitTextIntoLines as
			// the limit.
			maxWidthUsedTextLeft = MaxWidthOfPage;
			maxWidthUsedTextCenter = MaxWidthOfPage;
			maxWidthUsedTextRight = MaxWidthOfPage;
			// The character counters are passed by ref to each split call and carried from one
			// pass to the next.
			int charCounterLeft = 0;
			int charCounterCenter = 0;
			int charCounterRight = 0;
			int vertLinesMax = 0;

			while (true)
			{
				//Puts the string in lines considering the width of page.
				ArrayList arrLines = SplitTextIntoLines(p_grfx, TextLeft, m_sysFont, maxWidthUsedTextLeft, ref maxWidthUsedTextLeft, ref charCounterLeft);
				int vertLinesText1 = arrLines.Count;
				arrLines = SplitTextIntoLines(p_grfx, TextCenter, m_sysFont, maxWidthUsedTextCenter, ref maxWidthUsedTextCenter, ref charCounterCenter);
				int vertLinesText2 = arrLines.Count;
				arrLines = SplitTextIntoLines(p_grfx, TextRight, m_sysFont, maxWidthUsedTextRight, ref maxWidthUsedTextRight, ref charCounterRight);
				int vertLinesText3 = arrLines.Count;
				// vertLinesMax is the number of rows the tallest column needs; it is the return
				// value.
				vertLinesMax = Math.Max(Math.Max(vertLinesText1, vertLinesText2), vertLinesText3);
				//width at this point is how much vertLinesMax lines take up.

				if (Convert.ToInt32(maxWidthUsedTextLeft + maxWidthUsedTextCenter + maxWidthUsedTextRight) < MaxWidthOfPage)
				{
					// The loop ends once the rounded sum of used widths is below the page width.
					break;
				}

				//Decrease width so that some other column gets split more.
				//Use 0.8 to change it by 20% - do not use anything that would make this an infinite loop.
				if (maxWidthUsedTextLeft >= maxWidthUsedTextCenter && maxWidthUsedTextLeft >= maxWidthUsedTextRight
					&& (vertLinesText1 < vertLinesMax || vertLinesText1 < vertLinesMax))
				{
					// Each pass shrinks exactly one column to 80%, cut to an integer (600 becomes
					// 480). The chain tries, in order: the widest column that has fewer lines than
					// the tallest; a column wider than at least one other and with fewer lines;
					// any column with fewer lines; and finally the widest column.
					maxWidthUsedTextLeft = (int)(maxWidthUsedTextLeft * .8);
				}
				else if (maxWidthUsedTextCenter >= maxWidthUsedTextLeft && maxWidthUsedTextCenter >= maxWidthUsedTextRight
					&& (vertLinesText2 < vertLinesMax || vertLinesText2 < vertLinesMax))
				{
					maxWidthUsedTextCenter = (int)(maxWidthUsedTextCenter * .8);
				}
				else if (maxWidthUsedTextRight >= maxWidthUsedTextLeft && maxWidthUsedTextRight >= maxWidthUsedTextCenter
					&& (vertLinesText3 < vertLinesMax || vertLinesText3 < vertLinesMax))
				{
					maxWidthUsedTextRight = (int)(maxWidthUsedTextRight * .8);
				}

				else if ((maxWidthUsedTextLeft > maxWidthUsedTextCenter || maxWidthUsedTextLeft > maxWidthUsedTextRight) && (vertLinesText1 < vertLinesMax || vertLinesText1 < vertLinesMax))
				{
					maxWidthUsedTextLeft = (int)(maxWidthUsedTextLeft * .8);
				}
				else if ((maxWidthUsedTextCenter > maxWidthUsedTextLeft || maxWidthUsedTextCenter > maxWidthUsedTextRight) && (vertLinesText2 < vertLinesMax || vertLinesText2 < vertLinesMax))
				{
					maxWidthUsedTextCenter = (int)(maxWidthUsedTextCenter * .8);
				}
				else if ((maxWidthUsedTextRight > maxWidthUsedTextLeft || maxWidthUsedTextRight > maxWidthUsedTextCenter) && (vertLinesText3 < vertLinesMax || vertLinesText3 < vertLinesMax))
				{
					maxWidthUsedTextRight = (int)(maxWidthUsedTextRight * .8);
				}

				else if (vertLinesText1 < vertLinesMax || vertLinesText1 < vertLinesMax)
				{
					maxWidthUsedTextLeft = (int)(maxWidthUsedTextLeft * .8);
				}
				else if (vertLinesText2 < vertLinesMax || vertLinesText2 < vertLinesMax)
				{
					maxWidthUsedTextCenter = (int)(maxWidthUsedTextCenter * .8);
				}
				else if (vertLinesText3 < vertLinesMax || vertLinesText3 < vertLinesMax)
				{
					maxWidthUsedTextRight = (int)(maxWidthUsedTextRight * .8);
				}

				else if (maxWidthUsedTextLeft >= maxWidthUsedTextCenter && maxWidthUsedTextLeft >= maxWidthUsedTextRight)
				{
					// At least one of these last three branches always fires, because one of three
					// values is always at least as large as the other two.
					maxWidthUsedTextLeft = (int)(maxWidthUsedTextLeft * .8);
				}
				else if (maxWidthUsedTextCenter >= maxWidthUsedTextLeft && maxWidthUsedTextCenter >= maxWidthUsedTextRight)
				{
					maxWidthUsedTextCenter = (int)(maxWidthUsedTextCenter * .8);
				}
				else if (maxWidthUsedTextRight >= maxWidthUsedTextLeft && maxWidthUsedTextRight >= maxWidthUsedTextCenter)
				{
					maxWidthUsedTextRight = (int)(maxWidthUsedTextRight * .8);
				}
			}

			//Add excess width to columns. Not necessary but this way margins look more nice.
			int neverInfiniteWhileHelper = MaxWidthOfPage -
				Convert.ToInt32(maxWidthUsedTextLeft + maxWidthUsedTextCenter + maxWidthUsedTextRight);
			// The leftover goes only to the outer columns; the centre width is not changed here.
			// Example: page 1000 with L 300, C 350, R 250 leaves 100; the difference is 50, so R
			// becomes 300, leaving 50; then each side gets 25, leaving 0.
			while (neverInfiniteWhileHelper > 1)
			{
				// The rounded difference between left and right decides which side gets the space.
				int scalingDifference = Convert.ToInt32(maxWidthUsedTextLeft - maxWidthUsedTextRight);
				if (scalingDifference > 0)
				{
					//If out remaining unused space is apropriate (only a few pixels), 
					//remaining empty space will be used to set width of both columns to the same value.
					if (scalingDifference <= neverInfiniteWhileHelper)
					{
						// If the leftover covers the difference, the narrower right column is
						// raised to the left width.
						maxWidthUsedTextRight = maxWidthUsedTextLeft;
					}
					else
					{
						//If the remaining unused space is much too large, add it to the column which has length.
						//We want overlapping to be a second priority, text overlaping entire column is better.
						maxWidthUsedTextRight = maxWidthUsedTextRight + neverInfiniteWhileHelper;
					}
				}
				if (scalingDifference < 0)
				{
					//Same thing as above except we add the space to the other side.
					if ((-scalingDifference) <= neverInfiniteWhileHelper)
					{
						maxWidthUsedTextLeft = maxWidthUsedTextRight;
					}
					else
					{
						maxWidthUsedTextLeft = maxWidthUsedTextLeft + neverInfiniteWhileHelper;
					}
				}
				// When the sides are equal, each gets half; integer division can leave 1, and that
				// ends the loop because it needs more than 1.
				if (scalingDifference == 0)
				{
					//This case is when equal amount of unused space is 
					//left on both sides of the middle one, we can
					//add it to sides individually.
					maxWidthUsedTextLeft = maxWidthUsedTextLeft + neverInfiniteWhileHelper / 2;
					maxWidthUsedTextRight = maxWidthUsedTextRight + neverInfiniteWhileHelper / 2;
				}

				neverInfiniteWhileHelper = MaxWidthOfPage -
					Convert.ToInt32(maxWidthUsedTextLeft + maxWidthUsedTextCenter + maxWidthUsedTextRight);
			}

			// The row count is returned; the three widths go back through the ref parameters.
			return vertLinesMax;
		}

		// | render a text with a box around
		void RenderBox(Graphics grfx, DataTypeBox box, ref PageLineArray p_pageLines, ref EventInteger pageNumber, ref RectangleF p_PageMargins, ref PointF p_PagePosition, ref PointF p_Column1Position, ref PointF p_Column2Position)
		{
			// The size of an "O" in the box font is the border padding on every side.
			SizeF boxBorder = grfx.MeasureString("O", StyleManager.GetFont(m_StyleManager, box));

			// Scratch list for the first pass, which only measures how far the content advances.
			PageLineArray pageLines = new PageLineArray();

			// sroll rectangle
			RectangleF colMargins = new RectangleF(
				p_PagePosition.X + boxBorder.Width,
				p_PageMargins.Y,
				p_PageMargins.Right - boxBorder.Width * 2 - p_PagePosition.X,
				p_PageMargins.Height);

			// The first pass lays out from the margin top plus half a border height, so its end Y
			// gives the content height.
			PointF headPosition = new PointF(p_PagePosition.X + boxBorder.Width, p_PageMargins.Y + boxBorder.Height / 2);

			// Two half-width column areas for content that uses columns.
			RectangleF colMarginsPrev = new RectangleF(colMargins.Left, colMargins.Top, colMargins.Width / 2, colMargins.Height);
			RectangleF colMarginsNext = new RectangleF(colMargins.Right - colMargins.Width / 2, colMargins.Top, colMargins.Width / 2, colMargins.Height);
			PointF colPosPrev = new PointF(colMarginsPrev.Left, headPosition.Y);
			PointF colPosNext = new PointF(colMarginsNext.Left, headPosition.Y);

			// render the box content into the pageLines
			RenderArray(grfx, box.Children, 0, ref pageLines, ref pageNumber, ref colMargins, ref colMarginsPrev, ref colMarginsNext, ref headPosition, ref colPosPrev, ref colPosNext, ref colMargins, ref colMarginsPrev, ref colMarginsNext, ref headPosition, ref colPosPrev, ref colPosNext, box.HorizontalAlign, true
			   );

			// Height is the first pass's advance plus one border height plus 2; top 50, end 250
			// and border 14 give 216.
			float regionHeight = headPosition.Y - (p_PageMargins.Y) + boxBorder.Height + 2;
			switch (box.VerticalAlign)
			{
				// Next starts a new page only if the box would cross the bottom margin and the
				// position is not already at the top.
				case VerticalAlignment.Next:
					if (p_PagePosition.Y + regionHeight > p_PageMargins.Bottom)
					{
						if (p_PagePosition.Y > p_PageMargins.Top)
						{
							p_PagePosition.Y = p_PageMargins.Top;
							pageNumber.Set(p_pageLines.NewVerticalPage());
						}
					}
					break;
				// Top always starts the box at a page top, opening a new page unless already
				// there.
				case VerticalAlignment.Top:
					if (p_PagePosition.Y > p_PageMargins.Top)
					{
						p_PagePosition.Y = p_PageMargins.Top;
						pageNumber.Set(p_pageLines.NewVerticalPage());
					}
					break;
				case VerticalAlignment.Center:
					// Center places the box midway between the margins; a new page is opened if
					// the position is already below that spot.
					float yPos = (p_PageMargins.Top + p_PageMargins.Bottom) / 2 - regionHeight / 2;
					if (p_PagePosition.Y > yPos)
					{
						pageNumber.Set(p_pageLines.NewVerticalPage());
					}
					p_PagePosition.Y = yPos;
					break;
				case VerticalAlignment.Bottom:
					// Bottom places the box so it ends on the bottom margin, using the same
					// new-page rule as Center.
					yPos = p_PageMargins.Bottom - regionHeight;
					if (p_PagePosition.Y > yPos)
					{
						pageNumber.Set(p_pageLines.NewVerticalPage());
					}
					p_PagePosition.Y = yPos;
					break;
			}

			// The box region spans from the current X to the right margin.
			RectangleF region = new RectangleF(
				p_PagePosition.X,
				p_PagePosition.Y,
				p_PageMargins.Right - p_PagePosition.X,
				regionHeight);

			// A border is drawn only for a positive width, on all four sides.
			if (box.BorderWidth > 0)
			{
				RenderBox(ref pageNumber, ref p_pageLines, region, box.BorderWidth, true, true, true, true);
			}

			// paste the box content into the p_pageLines
			headPosition = new PointF(p_PagePosition.X + boxBorder.Width, p_PagePosition.Y + boxBorder.Height / 2);
			colPosPrev = new PointF(colMarginsPrev.Left, headPosition.Y);
			colPosNext = new PointF(colMarginsNext.Left, headPosition.Y);
			RenderArray(grfx, box.Children, 0, ref p_pageLines, ref pageNumber, ref colMargins, ref colMarginsPrev, ref colMarginsNext, ref headPosition, ref colPosPrev, ref colPosNext, ref colMargins, ref colMarginsPrev, ref colMarginsNext, ref headPosition, ref colPosPrev, ref colPosNext, box.HorizontalAlign, true);

			// update positions
			p_PagePosition.Y += regionHeight;
			p_Column1Position.Y += regionHeight;
			p_Column2Position.Y += regionHeight;
		}
	}
}
