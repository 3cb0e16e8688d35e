/*
 * Draws the drop-down's arrow button as a checkbox in button form. Each paint builds the
 * background, a four-row arrow and a border in an off-screen bitmap, choosing colours from the
 * checked, hovered, pressed, enabled and focused states. The pens and brushes are shared and
 * loaded once from the theme lookup.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Energy.UI.Controls
{
internal class EADropDownButton : CheckBox
{

	public EADropDownButton()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);
	}


	protected override void OnMouseEnter(EventArgs eventargs)
	{
		base.OnMouseEnter(eventargs);
		m_MouseOver = true;
		Refresh();
	}


	protected override void OnMouseLeave(EventArgs eventargs)
	{
		m_MouseOver = false;
		Refresh();
		base.OnMouseLeave(eventargs);
	}


	protected override void OnPaint(PaintEventArgs pevent)
	{
		// Build Bitmap 1st

		Bitmap bitmap = new Bitmap(Width, Height);
		Graphics graphics = Graphics.FromImage(bitmap);

		// Fill Background

		Rectangle rect = Rectangle.Inflate(ClientRectangle, 0, 0);

		bool bButtonDown = Control.MouseButtons == MouseButtons.Left;
		// A left button held while hovering paints as pressed even before the click has checked
		// the button.
		bool bChecked = CheckState == CheckState.Checked || (m_MouseOver && bButtonDown);

		// Brush index: 2 when pressed or checked, 1 when hovering, 0 when idle.
		int nIndex = bChecked ? 2 : m_MouseOver ? 1 : 0;

		graphics.FillRectangle(s_Brushes[nIndex], rect);

		// Get Arrow Rect

		int nFillerX = (rect.Width - 8) / 2;
		// This centres an 8 by 4 area. For an 18 by 19 button the fillers are 5 and 7, giving an
		// arrow box from x 5 to 12 that starts at y 7.
		int nFillerY = (rect.Height - 4) / 2;

		Rectangle arrowRect = Rectangle.Inflate(rect, -nFillerX, -nFillerY);

		int nStartX = arrowRect.Left;
		int nEndX = arrowRect.Right - 1;
		// When checked, the arrow moves one pixel lower to look pressed.
		int nStartY = bChecked ? arrowRect.Top + 2 : arrowRect.Top + 1;

		// A disabled button uses pen 3 whether or not it has focus.
		int nPenIndex = Enabled ? Focused ? 1 : 0 : 3;

		// Each row is one pixel shorter at both ends and one pixel lower, so the four rows span 8,
		// 6, 4 and 2 pixels and form a downward triangle.
		graphics.DrawLine(s_Pens[nPenIndex], nStartX++, nStartY, nEndX--, nStartY++);
		graphics.DrawLine(s_Pens[nPenIndex], nStartX++, nStartY, nEndX--, nStartY++);
		graphics.DrawLine(s_Pens[nPenIndex], nStartX++, nStartY, nEndX--, nStartY++);
		graphics.DrawLine(s_Pens[nPenIndex], nStartX, nStartY, nEndX, nStartY);

		// Draw 3D Border

		if (Enabled)
		{
			if (bChecked)
			{
				graphics.DrawLine(s_Pens[1], rect.Left, rect.Top, rect.Right - 1, rect.Top);
			}
			else
			{
				graphics.DrawLine(s_Pens[1], rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);

				if (Focused)
				{
					// The dotted frame on the left, top and right marks focus; the bottom keeps
					// the solid line drawn above.
					graphics.DrawLine(s_Pens[2], rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
					graphics.DrawLine(s_Pens[2], rect.Left, rect.Top, rect.Right - 1, rect.Top);
					graphics.DrawLine(s_Pens[2], rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				}
			}
		}

		// Paint Bitmap

		graphics.Dispose();
		// Only the part of the bitmap that matches the clip rectangle is copied, at the same size.
		pevent.Graphics.DrawImage(bitmap, pevent.ClipRectangle, pevent.ClipRectangle, GraphicsUnit.Pixel);
		bitmap.Dispose();
	}


	// Member Variables

	private bool m_MouseOver;

	/// <summary>
	/// Pen slots: 0 is the font colour, 1 highlight, 2 dotted highlight, 3 the disabled font
	/// colour.
	/// </summary>
	private static Pen[] s_Pens;
	private static Brush[] s_Brushes;


	// static Constructor, called first time of static access

	static EADropDownButton()
	{
		// Brushes

		s_Brushes = new Brush[3];
		s_Brushes[0] = (Brush)Wrapper.GetBrush("COL_BTN", Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);
		s_Brushes[1] = (Brush)Wrapper.GetBrush("COL_BTN_OVER", Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);
		s_Brushes[2] = (Brush)Wrapper.GetBrush("COL_BTN_DOWN", Wrapper.BrushType.SolidBrush, HatchStyle.Horizontal);

		// Pens

		s_Pens = new Pen[4];
		s_Pens[0] = (Pen)Wrapper.GetPen("COL_FONT", DashStyle.Solid, 1);
		s_Pens[1] = (Pen)Wrapper.GetPen("COL_HIGHLIGHT", DashStyle.Solid, 1);
		s_Pens[2] = (Pen)Wrapper.GetPen("COL_HIGHLIGHT", DashStyle.Dot, 1);
		s_Pens[3] = (Pen)Wrapper.GetPen("COL_FONT_DISABLED", DashStyle.Solid, 1);
	}
}
}
