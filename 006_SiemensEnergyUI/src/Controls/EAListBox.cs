/*
 * A list box that is registered with Wrapper for the lifetime of its handle and drawn in
 * fixed-height owner-draw mode. Its border, colour and font setters discard the values given, so
 * those properties keep their base values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Siemens.Energy.UI.Controls
{
public class EAListBox : ListBox
{
	public EAListBox()
	{
		// IntegralHeight = false and DrawMode.OwnerDrawFixed are required
		// for ListBox's with multiple typefaces and colors...

		IntegralHeight = false;
		DrawMode = DrawMode.OwnerDrawFixed;
	}


	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		Wrapper.InitializeListBox(Handle);
	}


	protected override void OnHandleDestroyed(EventArgs e)
	{
		Wrapper.UnInitializeListBox(Handle);

		base.OnHandleDestroyed(e);
	}

	#region only hide deprecated copies

	new public BorderStyle BorderStyle
	{
		get
		{
			return base.BorderStyle;
		}
		set
		{
		}
	}


	public override Color ForeColor
	{
		get
		{
			return base.ForeColor;
		}
		// Assignments here are ignored, and the getter still reports the base colour.
		set
		{
		}
	}


	public override Color BackColor
	{
		get
		{
			return base.BackColor;
		}
		set
		{
		}
	}


	public override Font Font
	{
		get
		{
			return base.Font;
		}
		set
		{
		}
	}

	#endregion
}

}
