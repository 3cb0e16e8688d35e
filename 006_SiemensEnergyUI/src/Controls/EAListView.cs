/*
 * A borderless, double-buffered list view in Details mode, tied to Wrapper for its handle's
 * lifetime. The View, FullRowSelect and BorderStyle setters discard the values given.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Siemens.Energy.UI.Controls
{
public class EAListView : ListView
{
	public EAListView()
	{
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

		// These writes go through base because the hidden View and BorderStyle setters do nothing.
		base.View = View.Details;
		base.BorderStyle = BorderStyle.None;
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		Wrapper.InitializeListView(Handle);
	}


	protected override void OnHandleDestroyed(EventArgs e)
	{
		Wrapper.UnInitializeListView(Handle);

		base.OnHandleDestroyed(e);
	}

	#region only hide deprecated copies

	new public View View
	{
		get
		{
			return base.View;
		}
		set
		{
		}
	}


	new public bool FullRowSelect
	{
		get
		{
			return base.FullRowSelect;
		}
		set
		{
		}
	}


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

	#endregion
}

}
