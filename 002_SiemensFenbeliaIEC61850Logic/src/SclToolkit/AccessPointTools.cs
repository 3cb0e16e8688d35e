using System;
using System.Collections;

using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Toolkit für Access Points
	/// </summary>
	public class AccessPointTools
	{
		/// <summary>
		/// AddressType für IP wird im access point/communication/subnet/connectedAP/FindP verwendet
		/// </summary>
		private const string AddressTypeIP = "IP";

		/// <summary>
		/// Only static members are used, so the constructor is protected; derived classes can still
		/// be created.
		/// </summary>
		protected AccessPointTools()
		{
		}

		/// <summary>
		/// Get's the Text for the FENBELIA instance manager
		/// </summary>
		/// <param name="accessPoint"></param>
		/// <returns></returns>
		public static string GetSiprotecText(SclAccessPoint accessPoint)
		{
			// A null access point, a parent that is not an IED, or a non-Siemens device all give
			// an empty string, never null.
			if (accessPoint == null) return string.Empty;

			SclIED iED = accessPoint.Parent as SclIED;
			if (iED == null || IEDTools.IsSiemensDevice(iED) == false) return string.Empty;

			// SIPROTEC 4 devices show the same text as the instance tree. Other Siemens devices
			// show the access point description.
			if (IEDTools.IsSip4Device(iED)) return GetFENBELIAName(accessPoint);

			if(accessPoint.desc == null) return string.Empty;
			return accessPoint.desc;
		}

		/// <summary>
		/// Gibt den String wie er in der Instanz-Baumansicht angezeigt wird
		/// </summary>
		/// <param name="accessPoint"></param>
		/// <returns></returns>
		public static string GetFENBELIAName(SclAccessPoint accessPoint)
		{
			if (accessPoint == null) return string.Empty;

			SclIED iED = accessPoint.Parent as SclIED;
			if (iED == null) return string.Empty;

			// Without this private the result is empty, even though the IED has a name.
			SclPrivate prm = PrivateTools.GetPrivateByType(iED.Privates, "Siemens-s7ManagerName");
			if(prm == null) return string.Empty;

			string sResult = prm.Content;
			// The access point name is appended only when the IED has several access points. For
			// example, "Feeder1" with two access points gives "Feeder1/S1".
			if(iED.AccessPointCount > 1)
			{
				sResult += "/" + accessPoint.name;
			}

			return sResult;
		}

		/// <summary>
		/// Holt den Text der im Norm-Teil angezeigt wird
		/// </summary>
		/// <param name="accessPoint"></param>
		/// <returns></returns>
		public static string GetNormText(SclAccessPoint accessPoint)
		{
			if (accessPoint == null) return string.Empty;

			string sResult = string.Empty;
			SclIED iED = accessPoint.Parent as SclIED;
			if (iED == null) return string.Empty;

			// Same suffix rule as GetFENBELIAName, but this uses the SCL IED name instead of the
			// private.
			sResult = iED.name;
			if (iED.AccessPointCount > 1)
			{
				sResult += "/" + accessPoint.name;
			}

			return sResult;
		}

		/// <summary>
		/// Testet ob der AccessPoint Name bereits innerhalb des IEDs existiert.
		/// Wenn ja: TraceLog, false
		/// Wenn nein: true
		/// </summary>
		/// <param name="ied">IED</param>
		/// <param name="newValue">Prüfwert</param>
		/// <returns>true bei Erfolg (Wert eindeutig)</returns>
		public static bool CheckUniqueAPName(SclIED ied, string newValue)
		{
			// A null IED counts as not unique.
			if (ied == null) return false;
			foreach (SclAccessPoint checkAP in ied.AccessPoints)
			{
				// The comparison is exact and case-sensitive, so "S1" and "s1" count as different
				// names.
				if (checkAP.name == newValue)//Name existiert bereits
				{
					Trace.WriteLine("Der Name des Access Point ist nicht eindeuteig innerhalb des IEDs.\nEs wurde ein default-Name angelegt.");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gibt die IP-Adresse des Access Points zurück
		/// '' Falls nicht gefunden
		/// </summary>
		/// <param name="connectedAP">connectedAP</param>
		public static string GetIPAddress(SclConnectedAP connectedAP)
		{
			if (connectedAP == null) return string.Empty;
			SclP p = FindP(connectedAP, AddressTypeIP);
			if (p == null) return string.Empty;
			return p.Content;
		}

		/// <summary>
		/// Gibt die Subnetmaske des Access Points zurück
		/// </summary>
		/// <param name="connectedAP">ConnectedAP</param>
		/// <returns></returns>
		public static string GetSubnetmask(SclConnectedAP connectedAP)
		{
			if (connectedAP == null) return string.Empty;

			SclP p = FindP(connectedAP, "IP-SUBNET");
			if (p == null) return string.Empty;

			return p.Content;
		}

		/// <summary>
		/// Gibt die Gateway-Adresse des Access Points zurück
		/// '' Falls nicht gefunden
		/// </summary>
		/// <param name="acp">ConnectedAP vom Access Point</param>
		public static string GetStandardGateway(SclConnectedAP acp)
		{
			// The extra PCount check returns early when the address has no P entries. FindP itself
			// only guards against a null address.
			if ((acp == null) || 
				(acp.Address == null) || 
				(acp.Address.PCount < 1)) return string.Empty;
			SclP p = null;
			p = FindP(acp, "IP-GATEWAY");
			if (p == null) return string.Empty;
			return p.Content;
		}

		/// <summary>
		/// Prüft, ob der AccessPoint der einizge im SclIED ist.
		/// Fehlerfall: true!
		/// </summary>
		/// <param name="acpoint">AccessPoint</param>
		/// <returns></returns>
		public static bool IsSingle(SclAccessPoint acpoint)
		{
			// A null access point counts as single, as the summary states.
			if (acpoint == null) return true;
			SclIED iED = acpoint.Parent as SclIED;
			if (iED != null && acpoint != null)
			{
				return iED.AccessPointCount <= 1;
			}
			// This is reached only when the parent is not an IED, and then the result is false.
			return false;
		}

		/// <summary>
		/// Merkt sich welcher Update-Status bereits vorher gesetzt war.
		/// Außerdem wird das UpdateFlag auf true gesetzt.
		/// </summary>
		/// <param name="connAP"></param>
		/// <param name="previousUpdateFlags"></param>
		public static void SetUpdate(SclConnectedAP connAP, ref Hashtable previousUpdateFlags)
		{
			// connAP must not be null, because it is dereferenced before any check.
			SclAccessPoint acp = connAP.RefAccessPoint;
			if (acp == null || previousUpdateFlags == null) return;
			SclSubNetwork parent = connAP.Parent as SclSubNetwork;
			if (parent == null) return;

			// Only the first saved state per IED name is kept. Repeated calls therefore never
			// overwrite it, and a restore returns to the state before the first call.
			if (!previousUpdateFlags.ContainsKey(connAP.iedName))
				previousUpdateFlags.Add(connAP.iedName, SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(connAP.iedName));
			SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(connAP.iedName, true);
		}

		/// <summary>
		/// Merkt sich welcher Update-Status bereits vorher gesetzt war.
		/// Außerdem wird das UpdateFlag bei allen ConnectedAPs in diesem SubNetwork außer bei dem ConnectedAP, welcher als Parameter übergeben wird, auf true gesetzt.
		/// </summary>
		/// <param name="connAP"></param>
		/// <param name="subnet"></param>
		/// <param name="previousUpdateFlags"></param>
		public static void SetUpdateAllInSubnet(SclConnectedAP connAP, SclSubNetwork subnet, ref Hashtable previousUpdateFlags)
		{
			SclAccessPoint acp = connAP.RefAccessPoint;
			// The loop is skipped unless the access point's clock attribute is present and is not
			// "false", compared without regard to case. Any other non-null value, such as "true",
			// lets it run.
			if (acp == null || acp.clock == null || acp.clock.ToUpper() == bool.FalseString.ToUpper() || previousUpdateFlags == null || subnet == null) return;

			foreach (SclConnectedAP cap in subnet.ConnectedAPs)
			{
				// The connected AP that was passed in is never flagged here; only its neighbours
				// in the subnet are.
				if (cap == connAP) { continue; }
				// The same first-wins rule as SetUpdate applies, so a shared table keeps the
				// oldest state.
				if (!previousUpdateFlags.ContainsKey(cap.iedName))
					previousUpdateFlags.Add(cap.iedName, SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(cap.iedName));
				SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(cap.iedName, true);
			}
		}

		/// <summary>
		/// Stellt den &auml;lteren &Auml;nderungsstatus der IED's aus, der im SetUpdate-Aufruf gerettet wurde.
		/// </summary>
		/// <param name="previousUpdateFlags">Merkt sich welcher Update-Status bereits vorher gesetzt war</param>
		public static void RestorePreviousUpdateState(Hashtable previousUpdateFlags)
		{
			if (previousUpdateFlags == null) return;

			// Every value must be a boxed bool; any other type makes the cast throw.
			foreach (string iedName in previousUpdateFlags.Keys)
				SclFileManager.Instance.ProjectFile.SetIedNeedUpdateFlag(iedName, (bool) previousUpdateFlags[iedName]);
		}

		/// <summary>
		/// Speichert alle IP-Daten aus der SCD-Datei in der Projektdatei
		/// </summary>
		public static void PushAllIPDataToProjectFile()
		{
			if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Communication == null) return;

			foreach (SclSubNetwork subNet in SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				foreach (SclConnectedAP connAP in subNet.ConnectedAPs)
				{
					// Connected APs whose access point reference does not resolve are skipped and
					// get no entry.
					if (connAP.RefAccessPoint == null) { continue; }
					string iedName = IEDTools.GetParentIedName(connAP.RefAccessPoint);
					string ipAddress = AccessPointTools.GetIPAddress(connAP);
					string subnetmask = AccessPointTools.GetSubnetmask(connAP);
					string gateway = AccessPointTools.GetStandardGateway(connAP);
					// Missing IP, subnet mask or gateway values are pushed as empty strings, not
					// omitted.
					ProjectFileManager.Instance.PushIPData(iedName, ipAddress, subnetmask, gateway);
				}
			}
		}


		/// <summary>
		/// Holt den SclAccessPoint-Container aus einem SclContainer
		/// </summary>
		/// <param name="cont">Container</param>
		/// <returns>AccessPoint-Container</returns>
		public static SclAccessPoint GetParentAccessPoint(SclContainer cont)
		{
			if (cont != null)
				return cont.Parent(SclClassIdNet.SclAccessPoint) as SclAccessPoint;
			else
				return null;
		}

		/// <summary>
		/// Sucht einen P-Eintrag
		/// </summary>
		/// <param name="connAP">ConnectedAP</param>
		/// <param name="ptype">Gefragter Typ</param>
		/// <returns>SclP-Eintrag</returns>
		public static SclP FindP(SclConnectedAP connAP, string ptype)
		{
			if (connAP == null || connAP.Address == null) return null;
			foreach (SclP p in connAP.Address.Ps)
			{
				// Only the first P with an exactly matching, case-sensitive type is returned.
				// Later duplicates are ignored.
				if (p.type == ptype) return p;
			}
			return null;
		}

		/// <summary>
		/// Sucht einen P-Eintrag
		/// </summary>
		/// <param name="gse">GSE</param>
		/// <param name="ptype">Gefragter Typ</param>
		/// <returns>SclP-Eintrag</returns>
		public static SclP FindP(SclGSE gse, string ptype)
		{
			if (gse == null || gse.Address == null) return null;

			foreach (SclP p in gse.Address.Ps)
			{
				if (p.type == ptype) return p;
			}
			return null;
		}

		/// <summary>
		/// Erstellt einen Address-Knoten, falls nicht vorhanden
		/// </summary>
		/// <param name="connAP">ConnectedAP wo der Knoten erstellt werden soll</param>
		/// <param name="ptype">P-Type des neuen Eintrags</param>
		/// <returns>Referenzeintrag</returns>
		public static SclP CreatePAndAddress(SclConnectedAP connAP, string ptype)
		{
			SclAddress address = connAP.Address;
			// An existing Address section is reused. A new P is always appended, even if a P of
			// the same type already exists.
			if (connAP.Address == null)
			{
				address = connAP.CreateAddress(-1);
				if (address == null)
				{
					Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not create Address-Section in ConnectedAP", "CreatePAndAddress");
					return null;
				}
			}

			SclP p = address.CreateP(-1);
			if (p == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not create P", "CreatePAndAddress");
				return null;
			}

			p.type = ptype;
			return p;
		}

		/// <summary>
		/// Gibt an, ob es sich um den Uhrzeitreferenz-IED handelt
		/// </summary>
		/// <param name="acp">Zu prüfender Access Point</param>
		/// <returns>true: ist Uhrzeitreferenz.</returns>
		public static bool IsClock(SclAccessPoint acp)
		{
			// The comparison ignores case, so "true", "True" and "TRUE" all count. A null or
			// absent attribute gives false.
			return acp != null && acp.clock != null && acp.clock.ToUpper() == bool.TrueString.ToUpper();
		}

		/// <summary>
		/// Gibt an, ob der IED als Gateway (Router) wirkt.
		/// </summary>
		/// <param name="acp">SclAccessPoint</param>
		/// <returns>true: ist Gateway</returns>
		public static bool IsRouter(SclAccessPoint acp)
		{
			return acp != null && acp.router != null && acp.router.ToUpper() == bool.TrueString.ToUpper();
		}

		/// <summary>
		/// Holt den AccessPoint für den GSE
		/// </summary>
		/// <param name="gse"></param>
		/// <returns></returns>
		public static SclAccessPoint GetAccessPointForGSE(SclGSE gse)
		{
			if(gse == null)return null;
			
			SclConnectedAP connectedAP = gse.Parent(SclClassIdNet.SclConnectedAP) as SclConnectedAP;
			if(connectedAP == null)return null;
			return connectedAP.RefAccessPoint;
		}

	#region private-stuff
		/// <summary>
		/// One switch is shared by all static helpers of this class.
		/// </summary>
		private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_AccessPointDec", "Alle Traces im Zusammenhang mit dem Decorator AccessPointDec");
	#endregion
	}

}
