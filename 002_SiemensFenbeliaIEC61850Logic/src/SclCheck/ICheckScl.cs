using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Common interface for all SCL checks.
	/// </summary>
	public interface ICheckScl
	{
		/// <summary>
		/// Checks the SCL structure and attributes.
		/// </summary>
		/// <returns></returns>
		bool Check();

		/// <summary>
		/// Indicates the posibility to repair.
		/// </summary>
		bool CanRepair { get; }

		/// <summary>
		/// Repairs the "damaged" SCL.
		/// </summary>
		bool Repair();

		/// <summary>
		/// Performs an action after check and repair...
		/// </summary>
		void FinishUp();

		/// <summary>
		/// Returns the ressource key for the message box text. Indicating if
		/// repair should be performed.
		/// </summary>
		string RepairQuestionRessourceKey{get;}

		/// <summary>
		/// Sets the icon of the message box.
		/// </summary>
		 MessageBoxIcon RepairQuestionMessageBoxIcon{get;}

		/// <summary>
		/// Sets the buttons of the message box.
		/// </summary>
		 MessageBoxButtons RepairQuestionMessageBoxButtons{get;}        
	}
}
