using System;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using ConfPresets = Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	# region CreateGooseApplication
	/// <summary>
	/// Erzeugt eine GOOSE-Anwendung
	/// </summary>
	[Serializable]
	public class CreateGooseApplication : Command
	{
		// ctor
		/// <summary>
		/// ctor
		/// </summary>
		public CreateGooseApplication() { m_IsUndoable = true; }

		/// <summary>
		/// Initialisiert diesen Befehl
		/// </summary>
		/// <param name="subnetwork">das Subnetzwerk unter das diese Anwendung soll</param>
		/// <returns>true, wenn alles ok</returns>
		public bool Initialize(SclSubNetwork subnetwork)
		{
			if (subnetwork == null)
				return false;

			m_subnetPath = subnetwork.IdStructArray;

			NameStringId = "Commands.CreateGooseApplication";

			// Empty strings mean no name, comment or text, and the default profile.
			return Initialize(subnetwork, String.Empty, String.Empty, String.Empty, String.Empty);
		}

		/// <summary>
		/// Initialisiert diesen Befehl
		/// </summary>
		/// <param name="subnetwork">das Subnetzwerk unter das diese Anwendung soll</param>
		/// <param name="applicationName">der Anwendungsname</param>
		/// <param name="comment">der Kommentar</param>
		/// <param name="text">der Text</param>
		/// <param name="profile">das Profil</param>
		/// <returns>true, wenn alles ok</returns>
		public bool Initialize(SclSubNetwork subnetwork, string applicationName, string comment, 
			string text, string profile)
		{
			if (subnetwork == null)
				return false;

			m_subnetPath = subnetwork.IdStructArray;

			m_Name = applicationName;
			m_Comment = comment;
			m_Text = text;
			m_Profile = profile;
			
			// the application is used as a new instance private so take the first known profile as profile
			if (m_Profile == String.Empty)
				if (ConfPresets.ConfPresetManager.Instance.Preset.
					CommunicationPresets.GOOSEPreset.GOOSEProfiles.Length >= 1)
					m_Profile = ConfPresets.ConfPresetManager.Instance.Preset.CommunicationPresets.
						GOOSEPreset.GOOSEProfiles[0].Name;

			NameStringId = "Commands.CreateGooseApplication";

			return true;
		}

		/// <summary>
		/// Erzeugt ein GOOSE Application-Element
		/// </summary>
		/// <returns>true, wenn ok</returns>
		public override bool Execute()
		{
			// hole das Subnetwork
			SclSubNetwork subnetwork = SclObjectFinder.ResolveIdStructArray(
				m_subnetPath) as SclSubNetwork;

			if (subnetwork == null)
				return false;

			// ruft die statische Klassenmethode auf
			SclPrivate priv = GooseSiemensApplication.CreateGooseSiemensApplication(
				subnetwork, m_Name, m_Comment, m_Text, m_Profile);
			
			if (priv == null)
				return false;

			// speichert den Path
			m_PrivatePath = priv.IdStructArray;

			// Hier muß auch der Child-Count geändert werden
			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(
				subnetwork, ApplicationType.GooseSiemensApplication, false));

			m_IsExecuted = true;
			return true;
		}

		/// <summary>
		/// Macht das Erzeugen des GOOSE Application-Elements rückgängig
		/// </summary>
		/// <returns>true, wenn ok</returns>
		public override bool Undo()
		{
			SclPrivate priv = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
			if (priv == null)
				return false;

			// The private is deleted before the subnetwork is resolved, so a failed resolve still
			// leaves it deleted but returns false.
			if (priv.Parent.DeleteChild(priv) != SclErrorNet.SuccessNet)
				return false;

			SclContainer subnetwork = SclObjectFinder.ResolveIdStructArray(m_subnetPath);
			if (subnetwork == null)
				return false;

			// Hier muß auch der Child-Count geändert werden
			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(
				subnetwork, ApplicationType.GooseSiemensApplication, true));
			
			m_IsExecuted = false;
			return true;
		}

		/// <summary>
		/// Wiederholt das Hinzufügen des GOOSE Application-Elements
		/// </summary>
		/// <returns>true, wenn ok</returns>
		public override bool Redo()
		{
			return Execute();
		}

		// Members
		private SclIdStructNet[] m_subnetPath = null;
		private SclIdStructNet[] m_PrivatePath = null;
		private string m_Name = String.Empty;
		private string m_Comment = String.Empty;
		private string m_Text = String.Empty;
		private string m_Profile = String.Empty;
	}
	# endregion
}
