using System;
using System.Windows.Forms;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Befehl zum Entfernen eines DataSet.
	/// </summary>
	[Serializable]
	internal class DeleteDataSet : CompositeCommand
	{

		/// <summary>
		/// Path of the data set rather than a reference, so Execute and Redo can find the object
		/// again after other commands have replaced it.
		/// </summary>
		private SclIdStructNet[] m_DataSetPath; 
		private string m_appName;  // used for change event
		private string m_subnetName;  // used for change event
		
		public DeleteDataSet()
		{
			m_DataSetPath = null;
			m_appName = string.Empty;
			m_subnetName = string.Empty;
			m_IsUndoable = true;
			NameStringId = "Commands.DeleteDataSet";
		}

		/// <summary>
		/// Static flag to be set to false if you prefer not to to raise events because you are about 
		/// to do a bunch of other stuff then you will raise on your own.
		/// </summary>
		private static bool s_raiseEventAllowed = true;
		public static bool RaiseEventAllowed
		{
			get{return s_raiseEventAllowed;}
			set{s_raiseEventAllowed = value;}
		}


		/// <summary>
		/// Initialisieren des Kommandos
		/// </summary>
		/// <param name="dataSet">Objekt zum entfernen</param>
		public bool Initialize( SclDataSet dataSet, string appName, string subnetName)
		{
			// Only an empty data set (no FCDA entries) can be deleted. A null or non-empty set is
			// rejected before anything is stored.
			if(null == dataSet || 0 != dataSet.FCDACount)
				return false;

			// Daten zum löschen sichern
			m_DataSetPath = dataSet.IdStructArray;
			m_appName = appName;
			m_subnetName = subnetName;
			return true;
		}

		/// <summary>
		/// Führt das eigentliche Kommando aus.
		/// </summary>
		/// <returns>Befehl ausgeführt oder nicht.</returns>
		public override bool Execute()
		{			
			// Clearing the stack lets Redo run Execute again without keeping child commands from
			// an earlier run.
			m_commandStack.Clear();
			
			// Lezten set kennen wir noch nicht suche diesen

			SclDataSet SetToRemove = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;
			if(null == SetToRemove)
			{
				return false;
			}
			
			SclLNBase ParentLN = SetToRemove.Parent as SclLNBase;
			if(null == ParentLN)
			{
				return false;
			}


			
			//Zugehörige Control-Blöcke aufsuchen und löschen
			SclSubNetwork subnet=null;
			if(null != m_subnetName) subnet = SubnetworkTools.GetSubnetByName(m_subnetName);
			// The application is looked up before the set is removed, because it is the sender of
			// the change event raised at the end.
			ApplicationBase app = ApplicationBase.GetApplicationByName(subnet, m_appName);

			//Dafür brauchen wir die Referenzen auf diesen Datensatz.
			foreach(SclRef oRef in SetToRemove.RefList)
			{
				// Every control block that references this data set is deleted first, so no
				// control block is left pointing at a removed set.
				if(oRef.ClassId == SclClassIdNet.CONTROL)
				{
					SclContainer oControlContainer = oRef.Parent;


					//Referenz entfernen
					DeleteControlBlock cmdRemoveRef = new DeleteControlBlock();
					cmdRemoveRef.IsLeaf = true;
					if(false == cmdRemoveRef.Initialize(oControlContainer))
						return false;
					if(false == cmdRemoveRef.Execute())
						return false;

					// Each child goes on the stack as soon as it has executed, so base Undo can
					// roll back whatever finished before a later failure.
					m_commandStack.Push(cmdRemoveRef);
					m_commands.Add(cmdRemoveRef);
				}
			}

			//DataSet entfernen
			RecursiveRemoveSclItem removeCmd = new RecursiveRemoveSclItem();
			removeCmd.IsLeaf = true;
			if(false == removeCmd.Initialize(SetToRemove))
				return false;
			if(false == removeCmd.Execute())
				return false;

			m_commandStack.Push(removeCmd);
			m_commands.Add(removeCmd);
			
			#region ChangedEvent
			// Callers batching many deletions can turn this event off through RaiseEventAllowed
			// and raise one event themselves.
			if (s_raiseEventAllowed) BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs((object)app,ApplicationType.SiemensDataSetApplication, true));
			#endregion

			m_IsExecuted = true;
			return true;
		}


		/// <summary>
		/// Macht das Kommando rückgängig.
		/// </summary>
		/// <returns>Kommando zurückgenommen oder nicht.</returns>
		public override bool Undo()
		{
			// used for change event (to be retrieved before undo because the info could be lost)
			SclSubNetwork subnet=null;
			// The application is resolved before base Undo runs, since the undo can change what
			// this lookup finds.
			if(null != m_subnetName) subnet = SubnetworkTools.GetSubnetByName(m_subnetName);			
			ApplicationBase app = ApplicationBase.GetApplicationByName(subnet, m_appName);

			bool bOk = base.Undo();
			
			#region ChangedEvent
			if (s_raiseEventAllowed) BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs((object)app,ApplicationType.SiemensDataSetApplication, false));
			#endregion
			return bOk;
		}
	}
}
