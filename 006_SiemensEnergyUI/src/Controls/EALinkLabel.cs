/*
 * A LinkLabel with no added behaviour of its own.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace Siemens.Energy.UI.Controls
{
public class EALinkLabel : LinkLabel
{
	public EALinkLabel()
	{
	}
}

}
