/*
 * Page orientation choices; IRenderToPDF.SetPageOrientation takes this enum.
 */
namespace Siemens.Energy.Printing
{
	public enum Orientation { Default, Landscape, Portrait, Current }
}
