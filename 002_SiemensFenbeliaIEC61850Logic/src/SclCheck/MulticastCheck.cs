using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Prüft die eindeutigkeit der Multicast Adressen eines subnets.
	/// </summary>
	public class MulticastCheck : ICheckScl
	{
		#region members

		/// <summary>
		/// Tabelle: Subnetzname -> Subnetz (alle Subnetze mit gleichem Namen werden hier abgelegt)
		/// </summary>
		private System.Collections.Hashtable m_subnetNames2SubnetsLists = new Hashtable();

		/// <summary>
		/// Tabelle: Subnetzname -> (Tabelle: MAC-Adr -> GSEs)
		/// (Subnetzname steht für die gleichnamigen Subnetze, die hier abgelegt sind)
		/// </summary>
		private System.Collections.Hashtable m_subnetNames2multicastTables = new Hashtable();


		/// <summary>
		/// Liste aller gefundenen Probleme
		/// </summary>
		private System.Collections.ArrayList m_foundProblems = new ArrayList();

		/// <summary>
		/// Liste aller getätigten Reparaturen
		/// </summary>
		private System.Collections.ArrayList m_repairedProblems = new ArrayList();

		#endregion


		#region construnction

		public MulticastCheck()
		{
		}

		#endregion


		#region ICheckScl-Interface

		/// <summary>
		/// Initialisiert die Klasse mit sämtlichen Subnetzen aller offenen Dateien
		/// (falls es sie gibt).
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		public bool Initialize()
		{
			if(SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Communication == null ||
				SclObjectFinder.ScdScl.Communication.SubNetworks == null) return (false);
	

			return(Initialize(SclObjectFinder.ScdScl.Communication.SubNetworks));
		}

		/// <summary>
		/// Initialisiert die Klasse mit dem angegebenen Subnetz
		/// </summary>
		/// <param name="subnet">Aufzunehmendes Subnetz</param>
		/// <returns>Erfolgsstatus</returns>
		public bool Initialize(SclSubNetwork subnet)
		{
			if(subnet == null) return false;

			return(AddSubnetToName2SubnetTable(subnet));
		}


		/// <summary>
		/// Initialisiert die Klasse mit der angegebenen Menge von Subnetzen
		/// </summary>
		/// <param name="subnets">Liste der gefundenen Subnetze</param>
		/// <returns>Erfolgsstatus</returns>
		public bool Initialize(SclSubNetwork[] subnets)
		{
			foreach(SclSubNetwork subnet in subnets)
			{
				if(!Initialize(subnet)) return false;
			}

			return true;
		}

		/// <summary>
		/// Initialisiert die Eigenschaften mit den Subnetzen aller angegebenen Dateien
		/// </summary>
		/// <param name="files">Liste der SCD/ICD-Dateien</param>
		/// <returns>Erfolgsstatus</returns>
		public bool Initialize(SclFile[] files)
		{
			ArrayList retSubnets;
			foreach(SclFile file in files)
			{
				retSubnets = GetAllSubnetworks(file);
				if(!Initialize((SclSubNetwork[])retSubnets.ToArray(typeof(SclSubNetwork))))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Prüft alle Multicast-Adressen der Subnetze auf Eindeutigkeit
		/// Neues Reporting: Falsche Multicast-Adressen werden gemeldet
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		public bool Check()
		{
			// The per-name address tables are rebuilt on every check so that a second run does not
			// count the same GSEs twice; the subnet lists collected by Initialize are kept.
			m_subnetNames2multicastTables.Clear();
			bool ret =AreAllMulticastAddrUnique();
			BeginReporting();

			return(ret);
		}


		/// <summary>
		/// Diese Pruefung kann repariert werden
		/// </summary>
		public bool CanRepair
		{
			get {return(true); }
		}
		


		/// <summary>
		/// repariert alle nicht eindeutigen Multicast-Adressen
		/// Neues Reporting: Falsche Multicast-Adressen werden gemeldet
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		public bool Repair()
		{
			bool ret = RepairMulticastAddresses();

			return(ret);
		}


		/// <summary>
		/// Aktionen, die am Ende der Aufrufkette "aller" Pruefungen gemacht werden sollen
		/// (z.B. in der CCM werden die Aktionen zu Reporten)
		/// DATEI DARF AN DIESER STELLE NOCH NICHT GESPEICHERT WERDEN!
		/// </summary>
		public void FinishUp()
		{
			EndReporting();
		}

		/// <summary>
		/// Ressourcen-Key für den Benutzer zur Reparaturbestätigung.
		/// </summary>
		public string RepairQuestionRessourceKey
		{
			get {return("SclExpert.MulticastAddrNotUnique"); }
		}

		/// <summary>
		/// Icon für den Benutzer zur Reparaturbestätigung.
		/// </summary>
		public MessageBoxIcon RepairQuestionMessageBoxIcon
		{
			get {return(MessageBoxIcon.Warning); }
		}
		
		/// <summary>
		/// Buttons für den Benutzer zur Reparaturbestätigung.
		/// </summary>
		public MessageBoxButtons RepairQuestionMessageBoxButtons
		{
			get {return(MessageBoxButtons.YesNo); }
		}
		#endregion

		#region private helpers


		#region check implementation

		/// <summary>
		/// Sind alle Multicast-Adressen der Subnetze eindeutig?
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		private bool AreAllMulticastAddrUnique()
		{
			bool retResult = true;
			ArrayList subnets;
			// Subnets are grouped by name, so several files that each define a subnet with the
			// same name are checked as one address space; duplicates across those files are
			// reported too.
			foreach(string subnetName in m_subnetNames2SubnetsLists.Keys)
			{
				subnets = m_subnetNames2SubnetsLists[subnetName] as ArrayList;
				// Prüfung
				if(!AreAllMulticastAddrUnique((SclSubNetwork[])subnets.ToArray(typeof(SclSubNetwork))))
				{
					string subnetWord = MessageTable.GetText("SclExpert.MulticastSubnet");
					this.m_foundProblems.Add(new MessageIconCombo(subnetWord + " '" + subnetName + "'", FenbeliaMessageType.Error, true));
					retResult = false;
					// This walks every address table built so far, not only the one for this
					// subnet name, so a duplicate in an earlier name can be reported again under a
					// later one.
					CreateCheckResultMessages();
				}
			}
	
			return (retResult);
		}

		/// <summary>
		/// Sind alle Multicast-Adressen der Subnetze eindeutig?
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		private bool AreAllMulticastAddrUnique(SclSubNetwork[] subnets)
		{
			// alle Multicast-Adressen nach Subnetzen (auch mehrere gleichnamige Subnetze)
			// ordnen
			foreach(SclSubNetwork subnet in subnets)
			{
				// A fresh table per subnet; its lists are merged into the shared per-name table so
				// GSEs from same-named subnets end up under one address key.
				Hashtable addr2GSEList = new Hashtable();
				StringCollection mList = MulticastAddrTools.FindExistingMacAddresses(subnet, ref addr2GSEList);

				if(!m_subnetNames2multicastTables.ContainsKey(subnet.name))
				{
					Hashtable newTable = new Hashtable();
					m_subnetNames2multicastTables.Add(subnet.name, newTable);
				}

				Hashtable macAddr = m_subnetNames2multicastTables[subnet.name] as Hashtable;
				foreach(string concAddr in addr2GSEList.Keys)
				{
					if(!macAddr.ContainsKey(concAddr))
					{
						ArrayList newList = new ArrayList();
						macAddr.Add(concAddr, newList);
					}
					ArrayList al = macAddr[concAddr] as ArrayList;
					al.AddRange(addr2GSEList[concAddr] as ArrayList);
				}
			}

			// Alle MAC-Adressen durchgehen und alle GSE-Listen mit mehr als einem 
			// Element als Problem melden
			ArrayList gseList;
			// Duplicates are searched only in the table of the subnet name given here.
			foreach(SclSubNetwork subnet in subnets)
			{
				Hashtable ht = m_subnetNames2multicastTables[subnet.name] as Hashtable;
				foreach(string sAddr in ht.Keys)
				{
					gseList = ht[sAddr] as ArrayList;
					// An address used by a single GSE is fine; two or more GSEs sharing it is the
					// only failure condition.
					if(gseList.Count < 2) continue;

					// PROBLEM!
					// Mehrere GSEs verwenden dieselbe Multicast-Adresse
					return false;
				}
			}

			return(true);
		}

		#endregion


		#region repair implementation

		/// <summary>
		/// Multicast Adressen reparieren
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		private bool RepairMulticastAddresses()
		{
			bool retRes = true;

			// AppIdCouplingFlags bestimmen
			Hashtable gses2AppIdCouplingFlags = new Hashtable();
			ArrayList appList = ApplicationBase.GetApplications();
			foreach(ApplicationBase appBase in appList)
			{
				GooseApplicationBase app = appBase as GooseApplicationBase;
				if(app == null) continue;
				foreach(SclDataSet dataSet in app.DataSets)
				{
					ArrayList gses = DataSetTools.FindMatchingGSEs(dataSet);
					foreach(SclGSE gse in gses)
					{
						if(gses2AppIdCouplingFlags.ContainsKey(gse)) continue;
						gses2AppIdCouplingFlags.Add(gse, app.AppIdMACAddrCoupling);
					}
				}
			}

			foreach(Hashtable hashList in m_subnetNames2multicastTables.Values)
			{
				foreach(string addr in hashList.Keys)
				{
					ArrayList gseList = hashList[addr] as ArrayList;
					if(gseList.Count < 2) continue;


					// The repair header is added once, before the first duplicated address; retRes
					// only tracks that and the method still returns true.
					if(retRes)
					{
						retRes = false;
						m_repairedProblems.Add(new MessageIconCombo(MessageTable.GetText("MulticastCheck.Repair"),
																	FenbeliaMessageType.Error, true));
					}

					
					// Nach IED sortieren
					Hashtable accessPointName2GSEListSiemens = new Hashtable();
					Hashtable accessPointName2GSEListOther = new Hashtable();
					CreateAccessPoint2GSEListTables(gseList, out accessPointName2GSEListSiemens,
						out accessPointName2GSEListOther);

					///////////////////////////////////////////////////////////////////////////////
					// Neues Vorgehen bei Multicast-Adressen
					///////////////////////////////////////////////////////////////////////////////
					// 1) SIP4-Devices
					// - erstes GSE bleibt nur erhalten, wenn es keine anderen Devices gibt
					// - alle anderen, die auf die selbe Multicast-Adresse zeigen, werden geändert
					// -- APPID-Kopplung wird respektiert
					// 2) andere Devices
					// - erstes GSE bleibt erhalten
					// - alle anderen, die auf die selbe Multicast-Adresse zeigen, werden geändert
					// -- APPID-Kopplung wird respektiert
					////////////////////////////////////////////////////////////////////////////////
					bool hasOtherDevices = accessPointName2GSEListOther.Count > 0;
					ChangeTableOfMulticastAddr(addr, accessPointName2GSEListSiemens, !hasOtherDevices, gses2AppIdCouplingFlags);
					// For other devices the first GSE keeps the address whenever any exist; with
					// none, the table is empty and nothing happens.
					ChangeTableOfMulticastAddr(addr, accessPointName2GSEListOther, hasOtherDevices, gses2AppIdCouplingFlags);

					
				}
			}
			return(true);
		}

		/// <summary>
		/// Tabellen AccessPoint -> GSE-Liste bauen
		/// (SIPROTEC-4-Geräte und andere Geräte getrennt)
		/// </summary>
		/// <returns>Erfolgsstatus</returns>
		private bool CreateAccessPoint2GSEListTables(ArrayList gseList, out Hashtable acpName2GSEListSiemens,
			out Hashtable acpName2GSEListOther)
		{
			acpName2GSEListOther = new Hashtable();
			acpName2GSEListSiemens = new Hashtable();

			foreach(SclGSE gse in gseList)
			{
				SclGSEControl gseControl = gse.RefGSEControl;
				// GSEs without a control block or data set are skipped and so are never changed by
				// the repair, even if they share an address.
				if(gseControl == null || gseControl.RefDataSet == null) continue;
				
				SclIED ied = IEDTools.GetParentIed(gseControl);
				SclAccessPoint accessPoint = gseControl.get_Parent(SclClassIdNet.sclAccessPoint) as SclAccessPoint;
				if(ied == null || accessPoint == null) continue;

				string accessPointName = AccessPointTools.GetNormText(accessPoint);

				if(IEDTools.IsSip4Device(ied))
					AddToListAtKey(ref acpName2GSEListSiemens, accessPointName, gse);
				else
					AddToListAtKey(ref acpName2GSEListOther, accessPointName, gse);
			}

			return(true);
		}

		/// <summary>
		/// key und zugehöriges object in Tabelle einfüllen (auch wenn sie sich schon vorher in der Tabelle befinden)
		/// </summary>
		/// <param name="key">Schlüssel, der den Platz zuweist.</param>
		/// <param name="newObj">Neuer Eintrag.</param>
		private bool AddToListAtKey(ref Hashtable ht, object key, object newObj)
		{
			if(ht.ContainsKey(key))
			{
				ArrayList list = ht[key] as ArrayList;
				// Returns false without adding when the key holds something other than a list.
				if(list == null) return false;

				list.Add(newObj);
			}
			else
			{
				ArrayList list = new ArrayList();
				list.Add(newObj);
				ht.Add(key, list);
			}

			return true;
		}

		/// <summary>
		/// ändert die Multicast-Adresse in den listen der tabelle
		/// für jedes accesspoint wird eine Meldung in die Reparaturliste geschrieben
		/// </summary>
		/// <param name="addr">bisher verwendete Multicast-Adr.</param>
		/// <param name="accessPointNames2GSELists">Tabelle, Zuordnung in Listen.</param>
		/// <param name="skipFirst"> erster Datensatz muss nicht wieder umgestellt werden.</param>
		/// <param name="gses2AppIdCouplingFlags">Tabelle der 'GSE danach'-Referenzen auf die AppIdCoupling-Flags</param>
		/// <returns>Erfolgsstatus</returns>
		private bool ChangeTableOfMulticastAddr(string addr, Hashtable accessPointNames2GSELists, 
			bool skipFirst, Hashtable gses2AppIdCouplingFlags)
		{
			// The skip applies only to the very first GSE across all access points in the table,
			// not to the first GSE of each access point.
			bool firstGSE = true;
			foreach(string accessPointName in accessPointNames2GSELists.Keys)
			{
				// A device line is reported for every access point, even when its only GSE is the
				// skipped one.
				m_repairedProblems.Add(new MessageIconCombo(MessageTable.GetText("MulticastCheck.DeviceMsg")  + " '" + accessPointName + "'",
					FenbeliaMessageType.End, true));

				ArrayList gseList = accessPointNames2GSELists[accessPointName] as ArrayList;
				foreach(SclGSE gse in gseList)
				{
					// erstes GSE in der Liste muss evtl. nicht verändert werden
					if(firstGSE) 
					{
						firstGSE = false;
						if(skipFirst) continue;
					}

					// Hilfe-Flag bestimmen
					bool appIdCoupling = false;
					// GSEs not found in any GOOSE application default to non-linear address
					// creation.
					if(gses2AppIdCouplingFlags.ContainsKey(gse))
						appIdCoupling = (bool)gses2AppIdCouplingFlags[gse];
					ChangeMulticastAddr(gse, addr, appIdCoupling);
				}
			}

			return(true);
		}

		/// <summary>
		/// ändert die Multicast-Adresse des GSE von old in new, meldet außerdem, dass die Datei upgedated werden muss 
		/// </summary>
		/// <param name="gse">GSE, dessen MulticastAdr repariert werden soll.</param>
		/// <param name="oldAddr">bisher verwendete Multicast-Adr.</param>
		/// <param name="linearMode">Soll im linearen Modus gearbeitet werden?</param>
		/// <returns>Erfolgsstatus</returns>
		private bool ChangeMulticastAddr(SclGSE gse, string oldAddr, bool linearMode)
		{
			// Alle benötigten Informationen lesen
			GSEAppId appId =new GSEAppId(SubnetworkTools.GetP(gse.Address, "APPID"));
			// An APPID that cannot be read gives -1; 0x3F is used in its place so a multicast
			// address can still be derived.
			if(appId.GSEAppIdAsInt == -1)
				appId = new GSEAppId(0x3F); // 63

			// eindeutige Multicastadresse bestimmen
			string newUniqueAddr = MulticastAddrTools.CreateUniqueMultiCastAdr(gse, appId, linearMode);
			// An empty result means no unique address could be created; the GSE keeps its
			// duplicate address and the caller does not see the failure.
			if(newUniqueAddr == String.Empty)
			{
				Trace.WriteLine("Could not create unique multicast address for GSE: " + gse.IdNamePath);
				return false;
			}

			// Eindeutige Multicast-Adresse im SCD-File setzen
			ChangeNetworkPs changeNetPs = new ChangeNetworkPs();
			if(!changeNetPs.Initialize(gse.Address, newUniqueAddr, "MAC-Address"))
			{
				Trace.WriteLine("Initialization of ChangeNetworksP failed. GSE:" + gse.IdNamePath + " address: " + newUniqueAddr);
				return false;
			}
			if(!changeNetPs.Execute())
			{
				Trace.WriteLine("Execution of ChangeNetworksP failed. GSE:" + gse.IdNamePath + " address: " + newUniqueAddr);
				return false;
			}
				
			// Flags are set only after the address was written, so a failed change does not mark
			// devices for update.
			SetUpdateFlags(gse);
			m_repairedProblems.Add(new MessageIconCombo("    '" + oldAddr + "' -> '" + newUniqueAddr + "'", FenbeliaMessageType.Error, false));

			return true;
		}

		/// <summary>
		/// Update-Flags in FENBELIA setzen
		/// </summary>
		/// <param name="gse">Modifiziertes GSE</param>
		private void SetUpdateFlags(SclGSE gse)
		{
			// Without at least one FCDA there is nothing to locate the receiving applications by,
			// so no update flags are set at all.
			if(gse == null || gse.RefGSEControl == null ||
				gse.RefGSEControl.RefDataSet == null ||
				gse.RefGSEControl.RefDataSet.FCDACount < 1)
				return;

			// Datei als modifiziert melden
			SclIED ied = gse.RefGSEControl.get_Parent(SclClassIdNet.sclIED) as SclIED;
			if(ied != null)
				ProjectFileManager.Instance.SetIedNeedUpdateFlag(ied.name, true);

			// Alle anderen Subscriber im Subnetz müssen upgedatet werden
			// 'Datensatz auf eigenes Gerät finden
			SclFCDA fcda = gse.RefGSEControl.RefDataSet.FCDAs[0];
		
			// Only the first FCDA of the data set is used to find the applications that receive
			// this GSE.
			ArrayList appInfoList = ApplicationBase.GetApplicationInfos(fcda);

			SclSubNetwork net = gse.get_Parent(SclClassIdNet.sclSubNetwork) as SclSubNetwork;
			if(net == null) return;

			// Each receiving application's destination devices are marked modified, since they
			// must pick up the new address.
			foreach(ApplicationInfo appInfo in appInfoList)
			{
				ApplicationBase app = ApplicationBase.GetApplicationByName(net, appInfo.ApplicationName);
				if(app != null)
					SclExpert.SetDestinationIEDModifiedFlags(gse.RefGSEControl.RefDataSet, app);
			}
		}

		#endregion


		#region reporting


		/// <summary>
		/// erste reporterübergabe
		/// </summary>
		private void BeginReporting()
		{
			// nur Reporten, wenn etwas gefunden wurde
			if(m_foundProblems.Count < 1) return;

			// Startsequenz des Reports
			SharedReporterPage.BeginSection(MessageTable.GetText("MulticastCheck.MulticastInit"));

			SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.End);
			SharedReporterPage.AddMessage(MessageTable.GetText("MulticastCheck.MulticastUniqueness"), 0, FenbeliaMessageType.Error);

			// Collection reporten
			foreach (MessageIconCombo m in m_foundProblems)
				PushMessageToReporter(m);
		}

		/// <summary>
		/// zweite Reporterübergabe (nur wenn Probleme gefunden wurden)
		/// </summary>
		private void EndReporting()
		{
			// nur Reporten, wenn etwas gefunden wurde
			if(m_foundProblems.Count < 1) return;

			//Reparaturinfos posten
			if (m_repairedProblems.Count > 0)
				foreach (MessageIconCombo m in m_repairedProblems)
					PushMessageToReporter(m);
			else
			{
				// am Ende austragen, dass nichts repariert werden kann
				string str = MessageTable.GetText("MulticastCheck.NoRepair");
				// Reached when problems were found but Repair was not run or changed nothing.
				SharedReporterPage.AddMessage(str, 0, FenbeliaMessageType.Warning);
			}

			// Endesequenz des Reports
			SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.End);
			SharedReporterPage.EndSection(String.Empty, FenbeliaMessageType.End);
		}

		/// <summary>
		/// Meldet eine vorbereitende Message an den Reporter.
		/// </summary>
		/// <param name="msg">Zu reportende Nachricht.</param>
		private void PushMessageToReporter(MessageIconCombo msg)
		{
			if (!msg.WordWrap)
				SharedReporterPage.AddMessageNoWordWrap(msg.Message, 0, msg.MessageType);
			else
				SharedReporterPage.AddMessage(msg.Message, 0, msg.MessageType);
		}

		/// <summary>
		/// Korrekten Report ergänzen.
		/// </summary>
		private void CreateCheckResultMessages()
		{
			string inDevice = MessageTable.GetText("SclExpert.InDevice");
			string foundInDevice = MessageTable.GetText("SclExpert.FoundInDevice");

			ArrayList gses;
			Hashtable acpName2GSE;
			SclAccessPoint acp;
			string acpName;
			ArrayList gseAcpList;
			ArrayList gsesAcp;
			foreach(Hashtable ht in m_subnetNames2multicastTables.Values)
			{
				foreach(string key in ht.Keys)
				{
					gses = ht[key] as ArrayList;
					if(gses.Count < 2) continue;

					// The key shown here is the duplicated multicast address itself.
					m_foundProblems.Add(new MessageIconCombo(inDevice + " '" + key + "' " + foundInDevice, FenbeliaMessageType.Warning, true));

					// GSEs ihren Geräten zuordnen
					acpName2GSE = new Hashtable();
					foreach(SclGSE gse in gses)
					{
						acp = AccessPointTools.GetAccessPointForGSE(gse);
						acpName = AccessPointTools.GetNormText(acp);
						if(!acpName2GSE.ContainsKey(acpName))
						{
							gseAcpList = new ArrayList();
							gseAcpList.Add(gse);
							acpName2GSE.Add(acpName, gseAcpList);
						}
						else
						{
							gsesAcp = acpName2GSE[acpName] as ArrayList;
							gsesAcp.Add(gse);
						}
					}

					// Reportliste erstellen
					foreach(string name in acpName2GSE.Keys)
					{
						ArrayList gsList = acpName2GSE[name] as ArrayList;
					
						// Each line gives an access point and how many of the duplicate GSEs it
						// owns, e.g. two GSEs of one device with the same address give "(2x)".
						m_foundProblems.Add(new MessageIconCombo("     '" + name + " (" + gsList.Count.ToString() + "x)", FenbeliaMessageType.End, true));
					}
				}
			}
		}

		#endregion

		#region misc
		/// <summary>
		/// Sucht alle Subnetzwerke, die in den Dateien definiert wurden, auch doppelt vorhandene
		/// </summary>
		/// <param name="file">Zu untersuchende Datei.</param>
		/// <returns>Alle angebotenen Subnetzwerke.</returns>
		private ArrayList GetAllSubnetworks(SclFile file)
		{
			ArrayList subNets = new ArrayList();

			if(file == null) return(subNets);

			// erstes SCL-Element holen
			SclSCL scl = null;
			foreach(Scl child in file.Children)
			{
				if(child is SclSCL)
				{
					scl = child as SclSCL;
					break;
				}
			}

			if(scl == null || scl.Communication == null)
				return(subNets);

			// Duplicate subnet names within one file are kept; grouping by name happens later.
			subNets.AddRange(scl.Communication.SubNetworks);
			return(subNets);
		}

		/// <summary>
		/// Fügt das angegebene Subnetz (nach Namen sortiert) in die Hashtabelle ein
		/// </summary>
		/// <param name="subnet">Ein zu aufzunehmendes Subnetz</param>
		/// <returns>Erfolgsstatus.</returns>
		private bool AddSubnetToName2SubnetTable(SclSubNetwork subnet)
		{
			if(subnet == null || m_subnetNames2SubnetsLists == null) return false;

			// Same-named subnets are appended to one list, never replaced.
			if(!m_subnetNames2SubnetsLists.ContainsKey(subnet.name))
			{
				ArrayList newList = new ArrayList();
				newList.Add(subnet);
				m_subnetNames2SubnetsLists.Add(subnet.name, newList);
			}
			else
			{
				ArrayList subnets = m_subnetNames2SubnetsLists[subnet.name] as ArrayList;
				subnets.Add(subnet);
			}
			return(true);
		}
			#endregion

		#endregion
	}
}
