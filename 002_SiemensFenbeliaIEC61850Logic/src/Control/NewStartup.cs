using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.Commands;

using Siemens.Siprotec.SclNET;

using Siemens.PTD.CommandHandling;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
	/// <summary>
	/// Strategy für den Progammstart mit einem neu anzulegenden Station-Configurator-Projekt
	/// </summary>
	public class NewStartup : StartupStrategy
	{
		#region Eigenschaften für das StationConfigurator Projekt
		
		/// <summary>
		/// Der Pfad zum StationConfigurator Projekt
		/// </summary>
		public string ProjectFilePath
		{
			get { return m_projectFilePath; }
			set { m_projectFilePath = value; }
		}
		/// <summary>
		/// Der Dateiname des StationConfiguratorProjekts
		/// </summary>
		private string m_projectFilePath = null;
		#endregion

		/// <summary>
		/// Erstellt ein neues PCConfigurator-Projekt
		/// </summary>
		public NewStartup()
		{
		}

		/// <summary>
		/// Startet Anwendung durch eine neue Projektdatei.
		/// </summary>
		public override bool Execute()
		{
			// The project file and the SCD root must exist before the station command runs,
			// because the command works on the current SCD file.
			ProjectFileManager.Instance.CreateProjectFile(m_projectFilePath);

			SclFileManager.Instance.CreateScdFile();

			InitiallyCreateStation startupCommand = new InitiallyCreateStation();
			startupCommand.Initialize();

			// Running through the command manager puts the initial station creation in the command
			// history.
			bool result = CommandManager.Instance.Execute(startupCommand);

			// Views are told about the new root only on success; on failure the created files stay
			// in place without that notice.
			if (result == true)
				SclFileManager.Instance.RaiseScdRootChanged();

			return result;
		}	
	}
}
