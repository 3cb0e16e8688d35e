namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Der Command will wissen, ob zum Aufwachen das IED aktualisiert (receiveIED gerufen)
	/// werden soll, oder nicht.
	/// </summary>
	internal interface IRequestUpdateIED
	{
		/// <summary>
		/// Flag, ob das IED aktualisiert werden soll.
		/// </summary>
		bool UpdateRequested{get;}
	}
}
