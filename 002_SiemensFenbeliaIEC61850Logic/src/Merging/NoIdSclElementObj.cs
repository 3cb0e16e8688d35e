using System;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// Diese Klasse erstellt für {@link Siemens.Siprotec.SclNET.SclContainer}-Objekte ohne Id-Attribut 
	/// (beispielsweise {@link SclConnectedAP}) einen Zeiger auf das Originalobjekt in der ScdScl.
	/// </summary>
	internal class NoIdSclElementObj
	{
		/// <summary>
		/// Die ClassId des Originalobjekts.
		/// </summary>
		private SclClassIdNet m_classId = default(SclClassIdNet);
		/// <summary>
		/// Der IdStructArray des Originalobjekts.
		/// </summary>
		private SclIdStructNet[] m_idStructArray = null;
		/// <summary>
		/// Der ids-String des Originalobjekts.
		/// </summary>
		private string m_id = String.Empty;

		/// <summary>
		/// Konstruktor. Erstellt einen Zeiger auf den gegebenen Container.
		/// </summary>
		public NoIdSclElementObj(SclContainer cont)
		{
			// For a null container the fields keep their defaults, so the id is empty and
			// FindContainer finds nothing.
			if (null == cont)
				return;

			// Only the class, path and id string are kept, not the container itself, so the object
			// can be found again after the SCD tree is rebuilt.
			m_classId = cont.ClassId;
			m_idStructArray = cont.IdStructArray;
			m_id = this.GetIdString(cont);
		}

		/// <summary>
		/// Property für classId.
		/// </summary>
		public SclClassIdNet ClassId
		{
			get { return m_classId; }
		}

		/// <summary>
		/// Property für idStructArray.
		/// </summary>
		public SclIdStructNet[] IdStructArray
		{
			get { return m_idStructArray; }
		}

		/// <summary>
		/// Property für id.
		/// </summary>
		public string Id
		{
			get { return m_id; }
		}
		/// <summary>
		/// Liefert einen Pfad-String für die gegebene SclContainer-Klasse. Verwendet wird dies um
		/// Elemente, welche kein Id-Attribut haben, dennoch eindeutig identifizieren zu können. 
		/// Für eine SclConnectedAP ist das der Pfad {IED}/{ApName}, ansonsten ein leerer String.
		/// </summary>
		/// <param name="cont">Die SclContainer-Klasse für die der Path generiert werden soll.</param>
		/// <returns>Der Pfad-String.</returns>
		public string GetIdString(SclContainer cont)
		{
			string idString = String.Empty;

			if (null == cont)
				return idString;

			SclClassIdNet classId = cont.ClassId;
			// Only ConnectedAP gets a path; every other class yields an empty string.
			switch (classId)
			{
				case SclClassIdNet.ConnectedAP:		//SclConnectedAP
					// Example: IED "E1" with access point "S1" gives "E1/S1". A name that holds
					// '/' splits into more than two parts and is then never found.
					idString = ((SclConnectedAP)cont).iedName + "/" + ((SclConnectedAP)cont).apName;
					break;
			}

			return idString;
		}


		/// <summary>
		/// Sucht das zur hier gehaltenen Id korrespondierende Objekt in der ScdScl. 
		/// Danach kann der zugehörige Knoten beispielsweise im Treeview markiert werden, Properties geändert werden, usw.
		/// </summary>
		/// <returns>Den SCL-Container aus der ScdScl, null wenn das Object nicht gefunden werden konnte.</returns>
		public SclContainer FindContainer()
		{
			if (null == SclObjectFinder.ScdScl)
				return null;

			SclClassIdNet classId = m_classId;
			switch (classId)
			{
				case SclClassIdNet.ConnectedAP:	//SclConnectedAP
					return FindConnectedAP(m_id);
			}
			return null;
		}
		/// <summary>
		/// Funktion zur Ermittlung einer SclConnectedAP in einer ScdScl. Für Sie erstellt 
		/// der laufende Merge-Wizard vorher {@link Siemens.Fenbelia.IEC61850Logic.Merging.NoIdSclElementObj}
		/// welche diese Funktion bei der Suche nach entsprechenden Elementen, benötigt.
		/// </summary>
		/// <param name="id">Der NoIdSclElementObj.Id.</param>
		/// <returns>Die gesuchte SclConnectedAP oder null falls das Element nicht gefunden wurde.</returns>
		private static SclConnectedAP FindConnectedAP(string id)
		{
			// The search always runs on the current ScdScl, so the result reflects the file as it
			// is now, not when the id was stored.
			if (null == SclObjectFinder.ScdScl || SclObjectFinder.ScdScl.Communication == null)
				return null;

			//Nach der SclConnectedAP Suchen.
			foreach (SclSubNetwork subnetwork in SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				foreach (SclConnectedAP connectedAP in subnetwork.ConnectedAPs)
				{
					// An id that does not split into exactly two parts ends the search with null
					// at the first access point met.
					string[] strings = id.Split('/');
					if (2 != strings.Length)
						return null;
					if (connectedAP.iedName == strings[0] && connectedAP.apName == strings[1])
						return connectedAP;
				}
			}
			return null;
		}
	}
}
