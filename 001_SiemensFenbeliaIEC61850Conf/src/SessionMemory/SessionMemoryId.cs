using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf.SessionMemory
{
	//  ************************************************************************
	//  Access
	//  ************************************************************************
	#region SessionHandling
	///<summary>
	///	Kennung der Views, deren Context ueber mehrere Programmstarts hinweg gerettet wird.
	///</summary>
	public enum SessionMemoryId
	{
		/// <summary>
		/// As the first member with value 0, NotSpecified is what an unset SessionMemoryId reads
		/// as.
		/// </summary>
		NotSpecified,
		MainFrame,
		Netzwerk,
		Topologie,
		Rangierung,
		MessageBox,
	}
	#endregion
}
