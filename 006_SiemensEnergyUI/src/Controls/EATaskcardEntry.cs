/*
 * A bare Panel named EATaskcardEntry with CausesValidation off, so focusing it skips validation of
 * the control being left.
 */
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
	public class EATaskcardEntry : System.Windows.Forms.Panel
	{      
		public EATaskcardEntry()
		{
         this.CausesValidation = false;
			this.Name = "EATaskcardEntry";
			this.AccessibleName = "EATaskcardEntry";
		}
	}
}
