/*
 * Lays out images, text, two-column text pairs, rules and boxes on print pages by building
 * render-result objects and appending each to a PageLineArray under the current page number. Every
 * routine shares the same by-reference state: an EventInteger page number, the page list, and a
 * cursor position that moves down the page as each item is placed. Whenever an item would cross
 * the bottom margin, the routine asks the page list for a new vertical page, stores the returned
 * number, and resets the cursor to the top margin. Text that is too tall is cut at a word boundary
 * and placed through recursive calls, which a nesting counter limits. Image titles that were
 * already placed are moved to the new page along with their image.
 */
using System;
using System.Diagnostics;
using System.Drawing;

namespace Siemens.Energy.Printing
{
	internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
	{
		/// <summary>
		/// Places an image at the cursor according to the zoom mode. It may break to a new page,
		/// delegate oversized Paginate images, or scale, align or crop the image. Unless it
		/// delegates, it appends the result to the current page and moves the cursor below the
		/// image. If p_Zoom matches none of the four cases, ret stays null, and that null is
		/// appended and returned.
		/// </summary>
		RenderResultImage RenderImage(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, Image p_Image, Zoom p_Zoom, HorizontalAlignment p_Align, bool disallowMoveToNextPage, RenderResultImageTitle title)
		{
			// Capped at 1 so the proportional mode can shrink images but never enlarge them; the
			// other modes read the uncapped ScalingFactor property directly.
			float scalingFactor = ScalingFactor;
			if (scalingFactor > 1)
				scalingFactor = 1;

			// Space the title takes on a fresh page; the move-to-next-page tests subtract it, so
			// an image only moves if it would fit below the title.
			float titleHeight = 0;
			if (title != null)
				titleHeight = title.Rectangle.Height;

			RenderResultImage ret = null;

			// The image starts at its native size at the cursor, while the target is everything
			// between the cursor and the right and bottom margins.
			RectangleF rectImage = new RectangleF(p_Position, p_Image.Size);
			RectangleF rectTarget = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);

			float fTmp;
			switch (p_Zoom)
			{
				case Zoom.Paginate:
					// Tracks the widest Paginate image seen so far, in unscaled units, and the
					// page width that went with it, then traces the ratio of page width to that
					// width plus 3.
					if (m_MaxWidthOfElement < rectImage.Width / ScalingFactor)
					{
						m_MaxWidthOfElement = rectImage.Width / ScalingFactor;
						m_correspondingWidthOfPage = p_Margins.Width;

						System.Diagnostics.Trace.WriteLine(
							"Scale:" + ScalingFactor.ToString(FormatterHelper.dataCulture) +
							"\t| " + m_MaxWidthOfElement.ToString(FormatterHelper.dataCulture) +
							"\t| " + m_correspondingWidthOfPage.ToString(FormatterHelper.dataCulture) +
							"\t -> " + (m_correspondingWidthOfPage / (m_MaxWidthOfElement+3)).ToString(FormatterHelper.dataCulture)
						);
					}

					// Moves on only when the image is taller than the remaining space and either
					// fits a fresh page below the title or is taller than a full page plus the
					// remaining space.
					if (rectImage.Height > rectTarget.Height &&
						(
							rectImage.Height < p_Margins.Height - titleHeight ||
							rectImage.Height > p_Margins.Height + rectTarget.Height)
						)
					{
						// Height too big for remaining size of page (remaining height is smaller than total height) => Move to next page
						if (pageLines.GetFirstObjectOnPage(pageNumber.ToInt()) == LastHeading)
						{
							//otherwise as page would be left empty and move to next page begins anew => infinite loop
						}
						else
						{
							// NewVerticalPage returns the number of the page it creates; the
							// cursor then restarts at the top margin.
							pageNumber.Set(pageLines.NewVerticalPage());
							p_Position.Y = p_Margins.Top;

							if (title != null)
							{
								// The title was appended before the image, so it is pulled onto
								// the new page first and the image goes directly below it.
								MoveToNextPage(title, ref pageNumber, ref pageLines, p_Margins, ref p_Position);
								p_Position.Y = title.Rectangle.Bottom;
							}

							// Both rectangles are rebuilt from the new cursor so the size checks
							// and alignment below use the fresh page's free space.
							rectImage = new RectangleF(p_Position, p_Image.Size);
							rectTarget = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);
						}
					}

					if (rectImage.Width < rectTarget.Width)	// Anpassen der Ausrichtung nach Wunsch
					{
						switch (p_Align)
						{
							case HorizontalAlignment.Right:
								p_Position.X = p_Margins.Right - rectImage.Width;
								break;
							case HorizontalAlignment.Center:
								p_Position.X = p_Margins.Left + (p_Margins.Width - rectImage.Width) / 2;
								break;
							case HorizontalAlignment.Left:
							default:
								p_Position.X = p_Margins.Left;
								break;
						}
					}
					else
					{
						p_Position.X = p_Margins.Left;
					}
					// An image still wider or taller than the free space is handed to
					// PaginateImage, and its result is returned at once, skipping the Append at
					// the end of this method.
					if (rectImage.Width > rectTarget.Width || rectImage.Height > rectTarget.Height)
						return PaginateImage(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, p_Image);

					// Only a shift to the right is applied here; if alignment moved the cursor
					// left of the start point, the rectangle keeps its original X.
					if (p_Position.X > rectImage.Left)
					{
						rectImage.Offset(p_Position.X - rectImage.Left, 0);
					}
					ret = new RenderResultImage(rectImage, p_Image);
					p_Position.Y = p_Position.Y + rectImage.Height;
					break;
				case Zoom.FitIntoPageProportional:
					// Scales both sides by the width ratio to keep the aspect ratio, e.g. 800x600
					// into a 400-wide target gives fTmp 2 and 400x300.
					if (rectImage.Width > rectTarget.Width)	// Größe angleichen
					{
						fTmp = rectImage.Width / rectTarget.Width;
						rectImage.Width = rectImage.Width / fTmp;
						rectImage.Height = rectImage.Height / fTmp;
					}
					// The test uses the height after scaling, but the move happens only if the
					// free space is less than a full page below the title and the caller allows a
					// page break.
					if (rectImage.Height*scalingFactor > rectTarget.Height)// Höhe zu groß für Restplatz auf der Seite
					{	// Wenn die restliche Höhe kleiner ist als die Gesamthöhe
						if (rectTarget.Height < p_Margins.Height - titleHeight && !disallowMoveToNextPage)
						{
							pageNumber.Set(pageLines.NewVerticalPage());
							p_Position.Y = p_Margins.Top;

							if (title != null)
							{
								MoveToNextPage(title, ref pageNumber, ref pageLines, p_Margins, ref p_Position);
								p_Position.Y = title.Rectangle.Bottom;
							}

							rectImage = new RectangleF(p_Position, p_Image.Size);
							rectTarget = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);

							// The rectangle was reset to native size, so the width fit must be
							// redone for the new page.
							if (rectImage.Width > rectTarget.Width)	// Größe angleichen
							{
								fTmp = rectImage.Width / rectTarget.Width;
								rectImage.Width = rectImage.Width / fTmp;
								rectImage.Height = rectImage.Height / fTmp;
							}
						}
					}
					// Shrinks to the remaining height and then applies the scaling. For example,
					// with a target height of 500, an image of 400x1000 and scaling 0.8, 800
					// exceeds 500, so fTmp is 2, the size becomes 200x500 and finally 160x400.
					if (rectImage.Height*scalingFactor > rectTarget.Height)// Höhe zu groß für Restplatz auf der Seite
					{
						fTmp = rectImage.Height / rectTarget.Height;
						rectImage.Width = rectImage.Width / fTmp;
						rectImage.Height = rectImage.Height / fTmp;
					}
					rectImage.Width = rectImage.Width * scalingFactor;
					rectImage.Height = rectImage.Height * scalingFactor;

					if (rectImage.Width < rectTarget.Width)	// Anpassen der Ausrichtung nach Wunsch
					{
						switch (p_Align)
						{
							case HorizontalAlignment.Right:
								p_Position.X = p_Margins.Right - rectImage.Width;
								break;
							case HorizontalAlignment.Center:
								p_Position.X = p_Margins.Left + (p_Margins.Width - rectImage.Width) / 2;
								break;
							case HorizontalAlignment.Left:
							default:
								p_Position.X = p_Margins.Left;
								break;
						}
					}
					else
					{
						p_Position.X = p_Margins.Left;
					}
					// Here the offset is applied in both directions, so the rectangle always
					// matches the aligned cursor.
					if (p_Position.X != rectImage.Left)
					{
						rectImage.Offset(p_Position.X - rectImage.Left, 0);
					}
					ret = new RenderResultImage(rectImage, p_Image);
					p_Position.Y = p_Position.Y + rectImage.Height;
					break;
				case Zoom.FitIntoPage:
					// Width and height are clamped independently, so the aspect ratio is not kept
					// in this mode.
					if (rectImage.Width > rectTarget.Width)	// horizontale Größe angleichen
					{
						rectImage.Width = rectTarget.Width;
					}
					if (rectImage.Height > rectTarget.Height)// vertikale Größe angleichen
					{
						rectImage.Height = rectTarget.Height;
					}
					rectImage.Width = rectImage.Width * ScalingFactor;
					rectImage.Height = rectImage.Height * ScalingFactor;

					if (rectImage.Width < rectTarget.Width)	// Anpassen der Ausrichtung nach Wunsch
					{
						switch (p_Align)
						{
							case HorizontalAlignment.Right:
								p_Position.X = p_Margins.Right - rectImage.Width;
								break;
							case HorizontalAlignment.Center:
								p_Position.X = p_Margins.Left + (p_Margins.Width - rectImage.Width) / 2;
								break;
							case HorizontalAlignment.Left:
							default:
								p_Position.X = p_Margins.Left;
								break;
						}
					}
					else
					{
						p_Position.X = p_Margins.Left;
					}
					if (p_Position.X != rectImage.Left)
					{
						rectImage.Offset(p_Position.X - rectImage.Left, 0);
					}
					ret = new RenderResultImage(rectImage, p_Image);
					p_Position.Y = p_Position.Y + rectImage.Height;
					break;
				case Zoom.ClipOnPage:
					// Breaks the page only for an image that would fit on a fresh page below its
					// title but not in the space left on the current one.
					if (rectImage.Height < p_Margins.Height - titleHeight && rectImage.Height > rectTarget.Height)
					{
						pageNumber.Set(pageLines.NewVerticalPage());
						p_Position.Y = p_Margins.Top;

						if (title != null)
						{
							MoveToNextPage(title, ref pageNumber, ref pageLines, p_Margins, ref p_Position);
							p_Position.Y = title.Rectangle.Bottom;
						}

						// This switch has no default, so any other alignment value leaves the
						// cursor X where the title move or the caller left it.
						if (rectImage.Width < p_Margins.Width)	// Anpassen der Ausrichtung nach Wunsch
						{
							switch (p_Align)
							{
									case HorizontalAlignment.Left:
										p_Position.X = p_Margins.Left;
										break;
									case HorizontalAlignment.Right:
										p_Position.X = p_Margins.Right - rectImage.Width;
										break;
									case HorizontalAlignment.Center:
										p_Position.X = p_Margins.Left + (p_Margins.Width - rectImage.Width) / 2;
										break;
							}
						}
						else
						{
							p_Position.X = p_Margins.Left;
						}
						rectImage = new RectangleF(p_Position, p_Image.Size);
						rectTarget = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);
					}
					// The result uses the free target area, with a source rectangle at the image's
					// top-left corner of the same size. Only that part of the image is shown, yet
					// the cursor advances by the full image height.
					if (rectImage.Width > rectTarget.Width || rectImage.Height > rectTarget.Height)
					{
						RectangleF rect = new RectangleF(0, 0, rectTarget.Width, rectTarget.Height);
						ret = new RenderResultImage(rectTarget, p_Image, rect);
						p_Position.Y = p_Position.Y + rectImage.Height;
					}
					else
					{	// Anpassen der Ausrichtung nach Wunsch
						// Alignment is set on the rectangle itself, not the cursor. An image as
						// wide as the margins or wider keeps its X, and only the cursor is reset.
						if (rectImage.Width < p_Margins.Width)
						{
							switch (p_Align)
							{
								case HorizontalAlignment.Left:
									rectImage.X = p_Margins.Left;
									break;
								case HorizontalAlignment.Right:
									rectImage.X = p_Margins.Right - rectImage.Width;
									break;
								case HorizontalAlignment.Center:
									rectImage.X = p_Margins.Left + (p_Margins.Width - rectImage.Width) / 2;
									break;
							}
						}
						else
						{
							p_Position.X = p_Margins.Left;
						}
						ret = new RenderResultImage(rectImage, p_Image);
						p_Position.Y = p_Position.Y + rectImage.Height;
					}
					break;
			}

			// Every non-delegated result is recorded on the page that is current after any page
			// break above.
			pageLines.Append(pageNumber.ToInt(), ret);

			return ret;
		}

		/// <summary>
		/// Builds a text result sized to the unwrapped text and placed inside p_Rectangle by
		/// alignment: Near is flush left, Center is offset by half the spare width, and any other
		/// value is flush right. For example, a box 200 wide with text 80 wide gives dx 60.
		/// </summary>
		static internal RenderResultText StaticCreateRenderResultText(RectangleF p_Rectangle, string p_Text, Font p_Font, StringAlignment p_Align, Graphics p_grfx)
		{
			SizeF size = p_grfx.MeasureString(p_Text, p_Font);
			RectangleF rect;

			switch (p_Align)
			{
				case StringAlignment.Near:
					rect = new RectangleF(p_Rectangle.X, p_Rectangle.Y, size.Width, size.Height);
					break;
				case StringAlignment.Center:
					float dx = (p_Rectangle.Width - size.Width) / 2;
					rect = new RectangleF(p_Rectangle.X + dx, p_Rectangle.Y, size.Width, size.Height);
					break;
				default:
					rect = new RectangleF(p_Rectangle.Right - size.Width, p_Rectangle.Y, size.Width, size.Height);
					break;
			}

			return new RenderResultText(rect, p_Text, p_Font, p_Align);
		}

		/// <summary>
		/// The base version keeps the given rectangle unchanged and ignores the graphics. It is
		/// virtual, so a derived formatter can size the result itself; all the text routines below
		/// create their results through it.
		/// </summary>
		internal virtual RenderResultText CreateRenderResultText(RectangleF p_Rectangle, string p_Text, Font p_Font, StringAlignment p_Align, Graphics p_grfx)
		{
			return new RenderResultText(p_Rectangle, p_Text, p_Font, p_Align);
		}

		internal virtual RenderResultText RenderTextInBox(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, string p_Text, Font p_Font, StringAlignment p_Align)
		{
			// Empty text becomes one space so the box still measures a line height and takes up a
			// line.
			if (p_Text.Length == 0)
				p_Text = " ";
			return RenderText(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, p_Text, p_Font, p_Align);
		}

		internal virtual RenderResultText RenderText(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, string p_Text, Font p_Font, StringAlignment p_Align)
		{
			// The nesting counter is shared by every RenderText call on this instance; page-break
			// and split paths re-enter here, and each level is counted.
			RenderTextRekusionCount++;
			RenderResultText ret;

			// Past 10 nested levels, an empty result at the margins is returned without being
			// appended and without moving the cursor. The counter is decreased first so it stays
			// balanced.
			if (RenderTextRekusionCount > 10)
			{
				p_Text = "";

				RenderTextRekusionCount--;

				ret = CreateRenderResultText(p_Margins, p_Text, p_Font, p_Align, p_grfx);
				return ret;
			}
			else
			{
				ret = RenderTextInternal(ref pageNumber, ref pageLines,
				p_grfx, p_Margins, ref p_Position, p_Text, p_Font, p_Align);
				RenderTextRekusionCount--;
				return ret;
			}
		}

		internal virtual RenderResultText RenderTextInternal(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, string p_Text, Font p_Font, StringAlignment p_Align)
		{
			SizeF size;
			string help;
			int pivot;
			SizeF textsize;

			// Only spaces are trimmed, so the space left at a split point does not start the next
			// page's text.
			if (p_Text.Length == 0)
				p_Text = " ";
			else
				p_Text = p_Text.Trim(' ');

			// The width limit is the space from the cursor to the right margin, converted to an
			// int, and the word-break format makes the height that of the wrapped text.
			size = p_grfx.MeasureString(p_Text, p_Font,
				System.Convert.ToInt32(p_Margins.Right - p_Position.X),
				RenderResultText.StringFormatWordBreak);

			// A zero measured height for non-empty text is handled by starting a new page and
			// retrying from the top margin.
			if (size.Height == 0 && p_Text.Length != 0)
			{
				pageNumber.Set(pageLines.NewVerticalPage());
				p_Position = new PointF(p_Position.X, p_Margins.Y);
				return RenderText(ref pageNumber, ref pageLines,
					p_grfx, p_Margins, ref p_Position, p_Text, p_Font, p_Align);
			}
			else if ((int)size.Height > (int)(p_Margins.Bottom - p_Position.Y))
			{
				// Measures a sample string to get one line's height for this font.
				textsize = p_grfx.MeasureString("Äßg_^", p_Font);
				// When fewer than two lines remain and the cursor is not already at the top, the
				// whole text moves to the next page instead of being split.
				if (p_Margins.Bottom - p_Position.Y < textsize.Height * 2 && p_Margins.Y < p_Position.Y)
				{
					// Do not break line
					pageNumber.Set(pageLines.NewVerticalPage());
					p_Position = new PointF(p_Position.X, p_Margins.Y);
					return RenderText(ref pageNumber, ref pageLines,
						p_grfx, p_Margins, ref p_Position, p_Text, p_Font, p_Align);
				}
				else
				{
					help = p_Text;
					do
					{
						// Estimates how many characters fit from the share of the height that
						// fits. For example, 300 characters measuring 120 high with 40 remaining
						// gives a pivot of 100.
						pivot = System.Convert.ToInt32(help.Length * (p_Margins.Bottom - p_Position.Y) / size.Height);
						// LastIndexOf requires a start index below the length, and the decrement
						// also guarantees the text gets shorter on each pass.
						if (pivot == help.Length)
							--pivot;
						// Steps back to the last space at or before the pivot so words are not
						// cut; a space at index 0 is ignored, and the raw pivot is used if there
						// is no other.
						if (help.LastIndexOf(' ', pivot) > 0)
							pivot = help.LastIndexOf(' ', pivot);
						// Take truncated string
						help = p_Text.Substring(0, pivot);
						size = p_grfx.MeasureString(help, p_Font,
							System.Convert.ToInt32(p_Margins.Right - p_Position.X),
							RenderResultText.StringFormatWordBreak);
					} while ((int)size.Height > (int)(p_Margins.Bottom - p_Position.Y));
					// The head now fits, so this nested call appends it and advances the cursor
					// before the page break below.
					RenderText(ref pageNumber, ref pageLines,
						p_grfx, p_Margins, ref p_Position, help, p_Font, p_Align);
					pageNumber.Set(pageLines.NewVerticalPage());
					p_Position = new PointF(p_Position.X, p_Margins.Y);
					// The remainder starts with the space at the cut, which the nested call trims.
					help = p_Text.Substring(help.Length);	// Rest enthält alle Zeichen, die nicht ausgegeben wurden.
					return RenderText(ref pageNumber, ref pageLines,
						p_grfx, p_Margins, ref p_Position, help, p_Font, p_Align);
				}
			}
			else
			{
				// The final measure is bounded by the remaining width and the full margin height.
				SizeF size1 = p_grfx.MeasureString(p_Text, p_Font,
					new SizeF(p_Margins.Right - p_Position.X, p_Margins.Height),
					RenderResultText.StringFormatWordBreak);
				RectangleF rect;
				if (p_Align == StringAlignment.Near)
				{
					rect = new RectangleF(p_Position, size1);
				}
				else if (p_Align == StringAlignment.Far)
				{
					rect = new RectangleF(p_Margins.Right - size1.Width, p_Position.Y, size1.Width, size1.Height);
				}
				else
				{
					// Center alignment gives the rectangle the whole remaining width rather than
					// the measured width.
					size1.Width = p_Margins.Right - p_Position.X;
					rect = new RectangleF(p_Position, size1);
				}
				RenderResultText result = CreateRenderResultText(rect, p_Text, p_Font, p_Align, p_grfx);

				// Covers a rectangle that still reaches past the bottom margin after the checks
				// above: the text is moved unchanged to the top of a new page.
				if (result.Rectangle.Bottom > p_Margins.Bottom)
				{
					pageNumber.Set(pageLines.NewVerticalPage());
					p_Position = new PointF(p_Position.X, p_Margins.Y);
					rect.X = p_Position.X;
					rect.Y = p_Position.Y;
					result = CreateRenderResultText(rect, p_Text, p_Font, p_Align, p_grfx);
				}

				// The cursor advances by the height of the result actually stored, which
				// CreateRenderResultText may have changed in a derived formatter.
				pageLines.Append(pageNumber.ToInt(), result);
				p_Position.Y = p_Position.Y + result.Rectangle.Height;

				return result;
			}
		}

		/// <summary>
		/// Places a pair of texts side by side in two columns, each with its own margins and
		/// cursor, so both share a page. If either column overflows, both are cut and continued on
		/// the next page together.
		/// </summary>
		void RenderParameter(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx,
			RectangleF p_MarginsLeft, ref PointF p_PositionLeft, string p_TextLeft,
			RectangleF p_MarginsRight, ref PointF p_PositionRight, string p_TextRight, Font p_Font)
		{
			SizeF sizeLeft = p_grfx.MeasureString(p_TextLeft, p_Font,
				System.Convert.ToInt32(p_MarginsLeft.Right - p_PositionLeft.X),
				RenderResultText.StringFormatWordBreak);
			SizeF sizeRight = p_grfx.MeasureString(p_TextRight, p_Font,
				System.Convert.ToInt32(p_MarginsRight.Right - p_PositionRight.X),
				RenderResultText.StringFormatWordBreak);
			string helpLeft;
			string helpRight;

			int pivot;
			// Each column is measured against its own remaining height; the split path is taken if
			// either one overflows.
			if (sizeLeft.Height > p_MarginsLeft.Bottom - p_PositionLeft.Y ||
				sizeRight.Height > p_MarginsRight.Bottom - p_PositionRight.Y)
			{
				// When either column has less than two font heights left and both cursors are
				// below their tops, the whole pair moves to the next page.
				if ((p_MarginsLeft.Bottom - p_PositionLeft.Y < p_Font.Height * 2 ||
					p_MarginsRight.Bottom - p_PositionRight.Y < p_Font.Height * 2) &&
					p_MarginsLeft.Y < p_PositionLeft.Y && p_MarginsRight.Y < p_PositionRight.Y)
				{
					// Do not break line
					pageNumber.Set(pageLines.NewVerticalPage());
					p_PositionLeft = new PointF(p_PositionLeft.X, p_MarginsLeft.Y);
					p_PositionRight = new PointF(p_PositionRight.X, p_MarginsRight.Y);
					RenderParameter(ref pageNumber, ref pageLines, p_grfx,
						p_MarginsLeft, ref p_PositionLeft, p_TextLeft,
						p_MarginsRight, ref p_PositionRight, p_TextRight, p_Font);
					return;
				}
				helpLeft = p_TextLeft;
				do
				{
					// Uses the same proportional estimate as RenderTextInternal. If the left
					// column already fits, the pivot is at least its length, so helpLeft keeps the
					// whole text and the loop ends.
					pivot = System.Convert.ToInt32(helpLeft.Length * (p_MarginsLeft.Bottom - p_PositionLeft.Y) / sizeLeft.Height);
					if (pivot < helpLeft.Length)
					{
						if (helpLeft.LastIndexOf(' ', pivot) > 0)
							pivot = helpLeft.LastIndexOf(' ', pivot);
						if (pivot == helpLeft.Length)
							--pivot;
						// Take truncated string
						helpLeft = p_TextLeft.Substring(0, pivot);
						sizeLeft = p_grfx.MeasureString(helpLeft, p_Font,
							System.Convert.ToInt32(p_MarginsLeft.Right - p_PositionLeft.X),
							RenderResultText.StringFormatWordBreak);
					}
					else if (sizeLeft.Height > p_MarginsLeft.Bottom - p_PositionLeft.Y &&
						p_MarginsLeft.Y < p_PositionLeft.Y && p_MarginsRight.Y < p_PositionRight.Y)
					{
						// A left column that still overflows without a usable pivot sends the
						// whole pair to a new page, but only if neither cursor is at its top.
						pageNumber.Set(pageLines.NewVerticalPage());
						p_PositionLeft = new PointF(p_PositionLeft.X, p_MarginsLeft.Y);
						p_PositionRight = new PointF(p_PositionRight.X, p_MarginsRight.Y);
						RenderParameter(ref pageNumber, ref pageLines, p_grfx,
							p_MarginsLeft, ref p_PositionLeft, p_TextLeft,
							p_MarginsRight, ref p_PositionRight, p_TextRight, p_Font);
						return;
					}
				} while (sizeLeft.Height > p_MarginsLeft.Bottom - p_PositionLeft.Y);
				// The right column is cut the same way. Its page-break branch below does not check
				// whether the cursors are at their tops.
				helpRight = p_TextRight;
				do
				{
					pivot = System.Convert.ToInt32(helpRight.Length * (p_MarginsRight.Bottom - p_PositionRight.Y) / sizeRight.Height);
					if (pivot < helpRight.Length)
					{
						if (helpRight.LastIndexOf(' ', pivot) > 0)
							pivot = helpRight.LastIndexOf(' ', pivot);
						if (pivot == helpRight.Length)
							--pivot;
						// Take truncated string
						helpRight = p_TextRight.Substring(0, pivot);
						sizeRight = p_grfx.MeasureString(helpRight, p_Font,
							System.Convert.ToInt32(p_MarginsRight.Right - p_PositionRight.X),
							RenderResultText.StringFormatWordBreak);
					}
					else if (sizeRight.Height > p_MarginsRight.Bottom - p_PositionRight.Y)
					{
						pageNumber.Set(pageLines.NewVerticalPage());
						p_PositionLeft = new PointF(p_PositionLeft.X, p_MarginsLeft.Y);
						p_PositionRight = new PointF(p_PositionRight.X, p_MarginsRight.Y);
						RenderParameter(ref pageNumber, ref pageLines, p_grfx,
							p_MarginsLeft, ref p_PositionLeft, p_TextLeft,
							p_MarginsRight, ref p_PositionRight, p_TextRight, p_Font);
						return;
					}
				} while (sizeRight.Height > p_MarginsRight.Bottom - p_PositionRight.Y);
				// The heads now fit and are placed by a nested call before the shared page break.
				RenderParameter(ref pageNumber, ref pageLines, p_grfx,
					p_MarginsLeft, ref p_PositionLeft, helpLeft,
					p_MarginsRight, ref p_PositionRight, helpRight, p_Font);
				pageNumber.Set(pageLines.NewVerticalPage());
				p_PositionLeft = new PointF(p_PositionLeft.X, p_MarginsLeft.Y);
				p_PositionRight = new PointF(p_PositionRight.X, p_MarginsRight.Y);
				// The remainders can be empty when a column fit entirely; the nested call then
				// places an empty text for that column.
				helpLeft = p_TextLeft.Substring(helpLeft.Length);
				helpRight = p_TextRight.Substring(helpRight.Length);
				RenderParameter(ref pageNumber, ref pageLines, p_grfx,
					p_MarginsLeft, ref p_PositionLeft, helpLeft,
					p_MarginsRight, ref p_PositionRight, helpRight, p_Font);
			}
			else
			{
				// Measures both texts bounded by their column width and full margin height. Both
				// results are left-aligned in their own column.
				SizeF sizeLeft1 = p_grfx.MeasureString(p_TextLeft, p_Font,
					new SizeF(p_MarginsLeft.Right - p_PositionLeft.X, p_MarginsLeft.Height),
					RenderResultText.StringFormatWordBreak);
				SizeF sizeRight1 = p_grfx.MeasureString(p_TextRight, p_Font,
					new SizeF(p_MarginsRight.Right - p_PositionRight.X, p_MarginsRight.Height),
					RenderResultText.StringFormatWordBreak);
				RectangleF rectLeft = new RectangleF(p_PositionLeft, sizeLeft1);
				RectangleF rectRight = new RectangleF(p_PositionRight, sizeRight1);

				RenderResultText resultLeft = CreateRenderResultText(rectLeft, p_TextLeft, p_Font, StringAlignment.Near, p_grfx);
				RenderResultText resultRight = CreateRenderResultText(rectRight, p_TextRight, p_Font, StringAlignment.Near, p_grfx);

				// If either result still crosses its bottom margin, a new page is started and both
				// cursors are reset to the top.
				if (resultLeft.Rectangle.Bottom > p_MarginsLeft.Bottom || resultRight.Rectangle.Bottom > p_MarginsRight.Bottom)
				{
					pageNumber.Set(pageLines.NewVerticalPage());
					p_PositionLeft = new PointF(p_PositionLeft.X, p_MarginsLeft.Y);
					p_PositionRight = new PointF(p_PositionRight.X, p_MarginsRight.Y);
					rectLeft.X = p_PositionLeft.X;
					rectRight.Y = p_PositionRight.Y;
				}

				// Both texts go to the same page. Each cursor advances by its own text's height,
				// so the two columns can end at different heights.
				pageLines.Append(pageNumber.ToInt(), resultLeft);
				pageLines.Append(pageNumber.ToInt(), resultRight);
				p_PositionLeft.Y = p_PositionLeft.Y + resultLeft.Rectangle.Height;
				p_PositionRight.Y = p_PositionRight.Y + resultRight.Rectangle.Height;
			}
		}

		/// <summary>
		/// Adds a horizontal rule from the cursor to the right margin and advances the cursor. If
		/// it would cross the bottom margin, it moves to the top of a new page.
		/// </summary>
		RenderResultLine RenderLine(ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF margins, ref PointF position, float width)
		{
			// The rule takes up one header-font line height; width is passed on to the result
			// unchanged.
			RectangleF rectangle = new RectangleF(position.X, position.Y, margins.Right - position.X, (float)m_HeaderFont.Height);
			RenderResultLine result = new RenderResultLine(rectangle, width);

			if (result.Rectangle.Bottom > margins.Bottom)
			{
				pageNumber.Set(pageLines.NewVerticalPage());
				position = new PointF(position.X, margins.Y);
				result.Move(position);
			}

			pageLines.Append(pageNumber.ToInt(), result);
			position.Y = position.Y + result.Rectangle.Height;

			return result;
		}

		/// <summary>
		/// Draws a line between two fixed points; it neither checks for a page break nor moves any
		/// cursor.
		/// </summary>
		static RenderResultFreeLine RenderFreeLine(ref EventInteger pageNumber, ref PageLineArray pageLines, PointF p_Position1, PointF p_Position2, Pen p_Pen)
		{
			RenderResultFreeLine result = new RenderResultFreeLine(p_Position1, p_Position2, p_Pen);

			pageLines.Append(pageNumber.ToInt(), result);

			return result;
		}

		/// <summary>
		/// Places one block of error text on a light gray box, with no splitting. If the block
		/// crosses the bottom margin, the whole block moves to a new page.
		/// </summary>
		RenderResultText RenderErrorText(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, string p_Text, Font p_Font, StringAlignment p_Align)
		{
			SizeF size = p_grfx.MeasureString(p_Text, p_Font,
				new SizeF(p_Margins.Right - p_Position.X, p_Margins.Height),
				RenderResultText.StringFormatWordBreak);
			RectangleF rect;

			if (p_Align == StringAlignment.Near)
			{
				rect = new RectangleF(p_Position, size);
			}
			else if (p_Align == StringAlignment.Far)
			{
				rect = new RectangleF(p_Margins.Right - size.Width, p_Position.Y, size.Width, size.Height);
			}
			else
			{
				size.Width = p_Margins.Right - p_Position.X;
				rect = new RectangleF(p_Position, size);
			}

			RenderResultText result = CreateRenderResultText(rect, p_Text, p_Font, p_Align, p_grfx);

			if (result.Rectangle.Bottom > p_Margins.Bottom)
			{
				pageNumber.Set(pageLines.NewVerticalPage());
				p_Position = new PointF(p_Position.X, p_Margins.Y);
				rect.X = p_Position.X;
				rect.Y = p_Position.Y;
				result = CreateRenderResultText(rect, p_Text, p_Font, p_Align, p_grfx);
			}

			// The gray box is appended before the text, so it comes first in the page's list.
			pageLines.Append(pageNumber.ToInt(), new RenderResultBox(result.Rectangle, System.Drawing.Color.LightGray));
			pageLines.Append(pageNumber.ToInt(), result);
			p_Position.Y = p_Position.Y + result.Rectangle.Height;

			return result;
		}

		/// <summary>
		/// Appends a box filled with the given colour at a fixed rectangle, with no page-break
		/// check and no cursor movement.
		/// </summary>
		static RenderResultBox RenderBox(ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF box, System.Drawing.Color color)
		{
			RenderResultBox result = new RenderResultBox(box, color);

			pageLines.Append(pageNumber.ToInt(), result);

			return result;
		}

		/// <summary>
		/// Appends a box with the chosen border sides drawn in the style manager's box-line colour,
		/// with no page-break check.
		/// </summary>
		RenderResultBox RenderBox(ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF box, float lineWidth, bool leftLine, bool rightLine, bool topLine, bool bottomLine)
		{
			RenderResultBox result = new RenderResultBox(box, lineWidth, leftLine, rightLine, topLine, bottomLine, m_StyleManager.ColorBoxLines);

			pageLines.Append(pageNumber.ToInt(), result);

			return result;
		}

		/// <summary>
		/// Places an image from a DataTypeImage by working out a start X from its alignment and
		/// stated size, then calling the main RenderImage. Only the resulting Y is copied back to
		/// the caller's cursor.
		/// </summary>
		RenderResultImage RenderImage(ref EventInteger pageNumber, ref PageLineArray pageLines,
			Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, DataTypeImage p_DataTypeImage, bool disallowMoveToNextPage, RenderResultImageTitle title)
		{
			PointF position = new PointF(p_Position.X, p_Position.Y);
			Size imageSize = new Size(0, 0);

			// The stated ImageSize is used only when the zoom is neither the value 0 nor
			// FitIntoPageProportional, and only when the image fits to the right of the cursor.
			// Otherwise imageSize stays 0 and the X is left to RenderImage.
			if ((p_DataTypeImage.Zoom != 0) && (p_DataTypeImage.Zoom != Zoom.FitIntoPageProportional))
			{
				if (p_Position.X + p_DataTypeImage.ImageSize.Width < p_Margins.Right)
				{
					imageSize = p_DataTypeImage.ImageSize;
				}
			}

			if (imageSize.Width > 0)
			{
				switch (p_DataTypeImage.Align)
				{
					case HorizontalAlignment.Left:
						position.X = p_Margins.Left;
						break;
					case HorizontalAlignment.Center:
						// Centres on the middle of the margins; for example, margins 100 to 500
						// and width 200 give X 200.
						position.X = (p_Margins.Left + p_Margins.Right)/2 - p_DataTypeImage.ImageSize.Width/2;
						break;
					case HorizontalAlignment.Right:
						position.X = p_Margins.Right - p_DataTypeImage.ImageSize.Width;
						break;
				}
			}

			RenderResultImage result = RenderImage(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref position, p_DataTypeImage.Image, p_DataTypeImage.Zoom, p_DataTypeImage.Align, disallowMoveToNextPage, title);
			p_Position.Y = position.Y;

			return result;
		}

		/// <summary>
		/// Moves an object that was already appended, such as an image title, from the end of the
		/// page before the current one onto the current page, and puts the cursor just below it.
		/// </summary>
		static void MoveToNextPage(RenderResult obj, ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF p_Margins, ref PointF p_Position)
		{
			if (obj == null || pageLines.PageCount < 1)
			{ return; }

			// The caller has already advanced the page number, so the search starts on the page
			// numbered one lower.
			int currPage = pageNumber.ToInt() - 1;
			var lines = pageLines[currPage];

			while (true)
			{
				// The cast to object forces a reference comparison. If the object is not the last
				// item on that page, the search goes back one page at a time while the page is
				// marked as a horizontal split, and stops otherwise.
				if (lines == null || lines.Count == 0 || lines[lines.Count - 1] != (object)obj)
				{
					if (pageLines.HorizontalSplitPage[currPage] > 0)
					{ currPage--; lines = pageLines[currPage]; continue; }
					else
					{ break; }
				}

				// Removes the object from its old page before appending it to the current one, so
				// it appears only once.
				lines.RemoveAt(lines.Count - 1);

				pageLines.Append(pageNumber.ToInt(), obj);
				p_Position = new PointF(p_Position.X, p_Margins.Y);
				obj.Move(p_Position);
				p_Position.Y = p_Position.Y + obj.Rectangle.Height;
				break;
			}
		}
	}
}
