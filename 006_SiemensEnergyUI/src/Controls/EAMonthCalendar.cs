/*
 * A month calendar that shows week numbers and circles today but has no today line at the bottom.
 * Both paint overrides are empty.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Energy.UI.Controls
{
internal class EAMonthCalendar : MonthCalendar
{

	public EAMonthCalendar()
	{
		ShowToday = false;
		ShowTodayCircle = true;
		ShowWeekNumbers = true;

		// Needed for redraw

		Bitmap bitmap = new Bitmap(100, 100);
		DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 100));
	}


	protected override void OnPaint(PaintEventArgs e)
	{
	}


	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
	}
}

}
