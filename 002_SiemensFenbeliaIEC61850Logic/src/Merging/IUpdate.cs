namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// Zum Updaten der alten Zustände vor dem Mergen...
	/// </summary>
	public interface IUpdate
	{
		/// <summary>
		/// Each returns a bool telling the caller whether the step succeeded.
		/// </summary>
		bool SaveData();
		bool RestoreData();
	}
}
