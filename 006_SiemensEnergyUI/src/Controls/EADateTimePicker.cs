/*
 * Shows a stored date and time as drop-down text and edits a copy of it in a hosted date-time
 * control. Closing with an OK result commits the copy; any other close resets the copy to the
 * stored value.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
public class EADateTimePicker : EADropDownCtrl
{

	public EADateTimePicker()
	{
		m_DateTimeCtrl = new EADateTimeControl();

		DateTime = DateTime.Now;
		ShowAcceptButton = true;

		AddDropDownControl(m_DateTimeCtrl);
	}


	protected override void OnDropDownWindowClosed(Object sender, ToolStripDropDownClosedEventArgs e)
	{
		base.OnDropDownWindowClosed(sender, e);

		if (Result == DialogResult.OK)
		{
			DateTime = m_DateTimeCtrl.DateTime;
		}
		else
		{
			m_DateTimeCtrl.DateTime = DateTime.Parse(m_DateTime.ToString());
		}
	}


	public bool ShowTime
	{
		get
		{
			return m_DateTimeCtrl.ShowTime;
		}
		set
		{
			m_DateTimeCtrl.ShowTime = value;
		}
	}


	public DateTime DateTime
	{
		get
		{
			return m_DateTime;
		}
		set
		{
			m_DateTime = value;
			m_DateTimeCtrl.DateTime = DateTime.Parse(value.ToString());
			// The label text is read back from the hosted control after setting it, so both show
			// the same formatting.
			Text = m_DateTimeCtrl.Text;
		}
	}


	private DateTime m_DateTime;
	private EADateTimeControl m_DateTimeCtrl;

};
}
