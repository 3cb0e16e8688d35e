using System;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Kommando um einen ExtRef zu mutieren mit private-Kind
	/// </summary>
	[Serializable]
	internal class MutateExtRefToPrivate : CompositeCommand
	{
		#region static fields

		//! TraceSwitch für diese Klasse
		private static readonly TraceSwitch s_traceSwitch = 
			new TraceSwitch("FENBELIA_IEC61850Logic_MutateExtRefToPrivate", "Traces vom Kommando MutateExtRefToPrivate");

		#endregion

		#region public functions

		public MutateExtRefToPrivate()
		{
			// All paths stay null until Initialize runs; Execute fails to resolve the ExtRef if it
			// was never called.
			m_ExtRefPath = null;
			m_PrivatePath = null;
			m_AppPrivatePath = null;
			m_ApplicationName = string.Empty;
			m_ApplicationType = string.Empty;
			m_SubnetName = string.Empty;
			m_seqTSpecialTreatment = false;

			//Initialisiere die Elternklasse
			base.NameStringId = "Commands.MutateExtRefToPrivate";

			//Kommando kann rückgängig gemacht werden
			m_IsUndoable = true;

			//Trace-Ausgabe
			Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'MutateExtRefToPrivate' wurde erstellt.", "MutateExtRefToPrivate.MutateExtRefToPrivate");
		}

		//! IdStruct-Array des SclExtRef
		private SclIdStructNet[] m_ExtRefPath;
		//! IdStruct-Array des SclPrivate im ExtRef
		private SclIdStructNet[] m_PrivatePath;
		//! IdStruct-Array des SclPrivate mit der Applikationsinfo
		private SclIdStructNet[] m_AppPrivatePath;
		//! Name der Applikation, auf die der ExtRef zeigt
		private string m_ApplicationName;
		//! Typ der Applikation, auf die der ExtRef zeigt
		private string m_ApplicationType;
		//! Name des Subnetzes der Applikation, auf die der ExtRef zeigt
		private string m_SubnetName;
		// sonderbehandlung für SeqTInput? 
		private bool m_seqTSpecialTreatment;

		public bool Initialize(SclExtRef extRef, ApplicationBase app)
		{
			if(extRef == null || app == null) return false;

			string nameSubnet = app.Subnetwork != null ? app.Subnetwork.name : string.Empty;
			return Initialize(extRef, app.Name, app.AppType.ToString(), nameSubnet);
		}

		public bool Initialize(SclExtRef extRef, string appName, string appType, string subnetName)
		{
			if(extRef == null) return false;

			m_ApplicationName = appName;
			m_ApplicationType = appType;
			m_SubnetName = subnetName;

			// Paths are stored instead of objects so the command can find its items again after
			// undo and redo recreate them.
			m_ExtRefPath = extRef.IdStructArray;
			// nachsehen, ob ein zugehöriges Private mit Applikationsinfo vorhanden ist
			SclPrivate sclPriv = SclObjectFinder.GetCorrespondingPrivateForExtRef(extRef, null, null);
			// An application private already belonging to the ExtRef is remembered so Execute can
			// delete it along with the ExtRef.
			if(sclPriv != null)
				m_AppPrivatePath = sclPriv.IdStructArray;

			// Sonderbehandlung für SeqTI(not)Input prüfen
			m_seqTSpecialTreatment = SclObjectFinder.IsSeqTExtRefSpecialTreatmentNecessary(extRef);

			return true;
		}

		/// <summary>
		/// Mutiert den ExtRef anhand der als Parameter mitgegebenen Applikation
		/// </summary>
		/// <param name="extRef">der zu mutierende ExtRef</param>
		/// <param name="app">die Applikation, auf die der ExtRef zeigt</param>
		/// <returns>the new generated SclPrivate, null if an error occured</returns>
		public static SclPrivate DoMutation(SclExtRef extRef, ApplicationBase app)
		{
			if(extRef == null || app == null) return null;

			string nameSubnet = app.Subnetwork != null ? app.Subnetwork.name : string.Empty;
			return DoMutation(extRef, app.Name, app.AppType.ToString(), nameSubnet);
		}
		
		/// <summary>
		/// Mutiert den ExtRef anhand der als Parameter mitgegebenen Applikationsinformationen
		/// </summary>
		/// <param name="extRef">der zu mutierende ExtRef</param>
		/// <param name="appName">die Applikation, auf die der ExtRef zeigt</param>
		/// <param name="appType">Typ der Applikation</param>
		/// <param name="subnetName">Name des Subnetzes der Applikation</param>
		public static SclPrivate DoMutation(SclExtRef extRef, string appName, string appType, string subnetName)
		{
			if (extRef == null) return null;

			SclInputs sclInputs = extRef.Parent as SclInputs;
			SclLNBase sclLNBase = extRef.Parent.Parent as SclLNBase;
			if(sclLNBase == null || sclInputs == null) return null;

			// -1 is passed through to CreatePrivate unchanged; the type must be set here because
			// CreatePrivate leaves it empty.
			SclPrivate addedPrivate = sclLNBase.CreatePrivate(-1);
			if(addedPrivate == null) return null;

			// createPrivate tut den Type nicht mehr setzen
			addedPrivate.type = "Siemens-Application-IntAdr";
			// Private verweist auf die zu koppelnde Applikation
			addedPrivate.Content = PrivateTools.ComposeContent(appName, extRef.intAddr, appType, subnetName);

			return(addedPrivate);
		}

		/// <summary>
		/// Command ausführen
		/// </summary>
		/// <returns>true für success</returns>
		public override bool Execute() 
		{
			// Cleared so a Redo does not stack a second set of delete commands on top of those
			// from the first run.
			m_commandStack.Clear();

			//Referenz-Objekt anhand des m_ExtRefPath-Parameters suchen
			SclExtRef extRef = SclObjectFinder.ResolveIdStructArray(m_ExtRefPath) as SclExtRef;
			if(extRef == null) return false;

			SclInputs sclInputs = extRef.Parent as SclInputs;
			SclLNBase sclLNBase = extRef.get_Parent(SclClassIdNet.sclLNBase) as SclLNBase;
			if(sclInputs == null || sclLNBase == null) return false;

			SclPrivate origAppPrivate = null;
			if(m_AppPrivatePath != null)
			{
				origAppPrivate = SclObjectFinder.ResolveIdStructArray(m_AppPrivatePath) as SclPrivate;
				if(origAppPrivate == null) return false;
			}

			// The new private is created directly, not through a sub-command; Undo removes it by
			// its path after the sub-commands are undone.
			SclPrivate newPrivate = DoMutation(extRef, m_ApplicationName, m_ApplicationType, m_SubnetName);
			if(newPrivate == null) return false;
			
			//Gebe Teilen des Kommandos die Chance zu funktionieren
			m_PrivatePath = newPrivate.IdStructArray;


			// The application is looked up by subnet name at execution time because only names are
			// stored in the command.
			if(m_seqTSpecialTreatment)
			{
				// SeqTInput: bei SeqTNotInput-IPIN LConnection ExtRef hängen/ Applikation propagieren
				// dazu muss die subnetwork gebraucht werden-> kommt über datenbaum rüber
				ApplicationBase app = ApplicationBase.GetApplicationByName(SubnetworkTools.GetSubnetByName(m_SubnetName), m_ApplicationName);
				// Private q and t connections are added before the ExtRef is deleted, since its
				// internal address is read from it here.
				if(!AddMissingPrivates(sclLNBase, extRef.intAddr, app))
					return false;
			}

			//RecursiveRemoveSclItem schluckt alle Propagations-Aktionen mit (ExtRef löschen)
			if(!DeleteItem(extRef))
				return false;
			
			//Deletekommando mit ins composite hängen
			if(origAppPrivate != null && !DeleteItem(origAppPrivate))
				return false;
			
			//Deletekommando mit ins composite hängen
			if(sclInputs != null && sclInputs.ExtRefCount == 0)
				if(!DeleteItem(sclInputs))
					return false;

			m_IsExecuted = true;
			return true;
		}

		/// <summary>
		/// Command rückgängig machen
		/// </summary>
		/// <returns>true bei success</returns>
		public override bool Undo() 
		{
			//Macht alle Unterkommandos mit Undo() rückgängig
			if(!base.Undo()) return false;

			//SclObjectFinder findet die Objekte anhand der IdStruct-Arrays
			SclPrivate addedPrivate = SclObjectFinder.ResolveIdStructArray( m_PrivatePath ) as SclPrivate;
			if(addedPrivate == null) return false;
			
			//Löschen von private
			if(addedPrivate.Parent.DeleteChild(addedPrivate) != SclErrorNet.SclOk) return false;
			m_IsExecuted = false;
			return true;
		}
		
		/// <summary>
		/// Redo reruns the full execution, resolving everything again from the stored paths.
		/// </summary>
		public override bool Redo() { return Execute(); }

		#endregion

		#region helpers
		private bool DeleteItem(SclContainer cont)
		{
			// Löschen des Elements (RecursiveRemove wegen der Enumerations)
			if(cont == null) return false;

			RecursiveRemoveSclItem removeCmd = new RecursiveRemoveSclItem();
			// Undo of each removal is handled by base.Undo via m_commands; m_commandStack tracks
			// the order of execution.
			removeCmd.IsLeaf = true;
			if(!removeCmd.Initialize(cont)) return false;
			if(!removeCmd.Execute()) return false;
			m_commandStack.Push(removeCmd);
			m_commands.Add(removeCmd);
			return true;
		}

		// ctlVal direkt connecten, falls mehr als einer empfängt-> mit den apps reparieren
		private bool AddMissingPrivates(SclLNBase lnBase, string ctlValIntAddr, Fenbelia.IEC61850Logic.SyskonObjects.ApplicationBase app)
		{
			if(lnBase == null || app == null) return false;


			SclToolkit.IntAdr ctlValAddr = new SclToolkit.IntAdr(ctlValIntAddr);
			if(!ctlValAddr.IsValid) return false;

			// Ableitung des q-addr
			SclToolkit.IntAdr qAddr = ctlValAddr.Duplicate();
			qAddr.DA = "q";
			SclToolkit.IntAdr tAddr = ctlValAddr.Duplicate();
			tAddr.DA = "t";

			SclToolkit.IntAdr[] addrArr = {qAddr, tAddr};

			foreach(SclToolkit.IntAdr addr in addrArr)
			{
				// private für LConnection anlegen
				CreateLConnectionPrivate cmd = new CreateLConnectionPrivate();
				// The first failing address stops the loop; commands already executed stay in the
				// lists so base.Undo can revert them.
				if(!cmd.Initialize(lnBase, addr.FullPath(), app)) return false;
				if(!cmd.Execute()) return false;
				m_commandStack.Push(cmd);
				m_commands.Add(cmd);
			}

			return true;
		}
		#endregion
	}
}
