using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
	#region EATaskcardEntryCounteable
	/// <summary>This class is a holder for all other countable elements in a taskcard</summary>
	public class EATaskcardEntryCounteable :  EATaskcardEntry
	{
		#region construction
        /// <summary>c'tor</summary>
		public EATaskcardEntryCounteable()
		{
			// Fixed default height; derived entries may resize themselves later.
			this.Height = 20;
            this.CausesValidation = false;
		}
		#endregion construction
	}
	#endregion EATaskcardEntryCounteable
}
