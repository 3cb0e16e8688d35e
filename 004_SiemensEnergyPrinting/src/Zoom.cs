/*
 * Scaling modes for content on a page, including pagination and clipping.
 */
namespace Siemens.Energy.Printing
{
	public enum Zoom { FitIntoPage, FitIntoPageProportional, Paginate, ClipOnPage }
}
