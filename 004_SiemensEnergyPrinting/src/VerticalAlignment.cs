/*
 * Vertical placement options for content, ranging from Next to Bottom.
 */
namespace Siemens.Energy.Printing
{
	public enum VerticalAlignment { Next, Top, Center, Bottom }
}
