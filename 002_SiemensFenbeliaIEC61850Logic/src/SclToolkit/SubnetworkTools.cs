using System;
using System.Collections;
using System.Globalization;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Msg;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Static helpers only; the private constructor keeps the class from being instantiated.
	/// </summary>
	public class SubnetworkTools
	{
#region Main
		private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850TraceSwitch", "Test");
		/// <summary>
		/// Liefert alle Subnetze. Falls kein Subnetz vorhanden ist, wird ein leeres
		/// Array zurückgegeben.
		/// </summary>
		/// <returns>Alle Subnetze.</returns>
		public static SclSubNetwork[] GetAllSubnetworks()
		{
			ArrayList subnetArray = new ArrayList();
			SclSCL scd = SclFileManager.Instance.ScdRoot;

			if (scd == null)
			{
				return (SclSubNetwork[])subnetArray.ToArray(typeof(SclSubNetwork));
			}

			if (scd.Communication != null)
			{
				subnetArray.AddRange(scd.Communication.SubNetworks);
			}
			else
			{
				Trace.WriteLine("Keine Communication Section vorhanden!");
			}

			return (SclSubNetwork[])subnetArray.ToArray(typeof(SclSubNetwork));
		}
		/// <summary>
		/// Liefert das Subnetz, dessen Name mit name übereinstimmt
		/// </summary>
		/// <returns>Das Subnetz.</returns>
		public static SclSubNetwork GetSubnetByName(string name)
		{
			foreach (SclSubNetwork subNetwork in GetAllSubnetworks())
				if(subNetwork.name==name) return subNetwork;

			return null;
		}

#endregion Main

#region IP

		/// <summary>
		/// Löscht alle leeren IP-Adressen, die sich in den SclP-Objekten verstecken.
		/// </summary>
		/// <returns>True, wenn erfolgreich. False, wenn fehlgeschlagen.</returns>
		public static bool RemoveEmptyIPAddresses()
		{
			SclSubNetwork[] subnetworks = GetAllSubnetworks();

			if (subnetworks == null)
				return false;

			ArrayList ipToDelete = new ArrayList();

			foreach (SclSubNetwork subnetwork in subnetworks)
			{
				if (subnetwork == null)
				{
					continue;
				}

				foreach (SclConnectedAP connAP in subnetwork.ConnectedAPs)
				{
					if (connAP.Address == null)
						connAP.CreateAddress(-1);
					foreach (SclP p in connAP.Address.Ps)
						if (p.type == "IP")
							if (p.Content == null || (p.Content != null && p.Content.Length == 0))
								ipToDelete.Add(p);
				}
			}

			foreach (SclP ip in ipToDelete)
			{
				if(ip.Parent.DeleteChild(ip) != SclErrorNet.err_noError)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Findet alle mehrdeutigen ud leeren IP Adressen.
		/// </summary>
		/// <param name="ambigousAddresses">Die mehrdeutigen IP-Adressen.</param>
		/// <param name="emptyAddressExists">True, wenn leere IP Adresse existiert.</param>
		/// <returns>True, wenn erfolgreich. False, wenn fehlgeschlagen.</returns>
		public static bool FindAmbiguousAndEmptyIPAddresses(out ArrayList ambigousAddresses, out bool emptyAddressExists)
		{
			ambigousAddresses = new ArrayList();
			emptyAddressExists = false;
			SclSubNetwork[] subnetworks = GetAllSubnetworks();

			if (subnetworks == null)
				return false;

			ArrayList ipAddresses = new ArrayList();
			foreach (SclSubNetwork subnetwork in subnetworks)
			{
				if (subnetwork == null)
				{
					continue;
				}

				for (int i = 0 ; i < subnetwork.ConnectedAPCount; i++)
				{
					// Creates an empty Address where one is missing, so this check also changes
					// the SCD.
					if (subnetwork.ConnectedAPs[i].Address == null)
						subnetwork.ConnectedAPs[i].CreateAddress(-1);
					bool containSubnet = false;
					for (int j = 0 ; j < subnetwork.ConnectedAPs[i].Address.PCount ; j++)
						if (subnetwork.ConnectedAPs[i].Address.Ps[j].type == "IP")
						{
							ipAddresses.Add(subnetwork.ConnectedAPs[i].Address.Ps[j].Content == null ? string.Empty : subnetwork.ConnectedAPs[i].Address.Ps[j].Content);
							containSubnet = true;
							// Only the first "IP" entry of an access point counts.
							break;
						}
					if (!containSubnet)
						ipAddresses.Add(string.Empty);
				}
			}

			ipAddresses.Sort();

			// mehrdeutige IP-Adressen finden
			bool isAlreadyIn = false;
			for (int i = 0 ; i < ipAddresses.Count-1 ; i++)
			{
				if (ipAddresses[i].Equals(string.Empty))
					emptyAddressExists = true;
				else if (ipAddresses[i].Equals(ipAddresses[i+1]))
				{
					if (!isAlreadyIn)
					{
						ambigousAddresses.Add(ipAddresses[i]);
						isAlreadyIn = true;
					}
				}
				else
					isAlreadyIn = false;
			}
			return true;
		}

		#endregion IP

		#region Helper Methods

		private SubnetworkTools()
		{
		}

		/// <summary>
		/// get desccription from a private
		/// </summary>
		public static string GetDescription(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			return PrivateTools.GetPrivateContentByType(subnet.Privates, "Siemens-Subnetwork-Description");
		}

		/// <summary>
		/// test if standard gateway are equal in all access points
		/// </summary>
		public static bool IsStandardGatewayEqualInAllAccessPoints(SclSubNetwork subnet)
		{
			return IsStandardGatewayEqualInAllAccessPoints(subnet, null);
		}

		/// <summary>
		/// test if standard gateway are equal in all access points
		/// </summary>
		public static bool IsStandardGatewayEqualInAllAccessPoints(SclSubNetwork subnet, SclConnectedAP newConnAP)
		{
			if (subnet == null)
				return false;

			bool isFirstElement = true;
			string standardGatewayBase = string.Empty;

			foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
			{
				if (connAP == newConnAP)
				{
					continue;
				}
				if (isFirstElement)
				{
					isFirstElement = false;
					standardGatewayBase = AccessPointTools.GetStandardGateway(connAP);

				}
				else
				{
					if(standardGatewayBase != AccessPointTools.GetStandardGateway(connAP))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// gets first standard gateway, all connected access points
		/// </summary>
		public static string GetFirstStandardGateway(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			if (subnet.ConnectedAPCount < 1)
				return string.Empty;

			return AccessPointTools.GetStandardGateway(subnet.ConnectedAPs[0]);
		}

		/// <summary>
		/// gets first valid standard gateway of all connected access points
		/// </summary>
		public static string GetFirstValidStandardGatway(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			string standardGateway = string.Empty;
			foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
			{
				standardGateway = AccessPointTools.GetStandardGateway(connAP);
				if (standardGateway != null && standardGateway.Length != 0)
					break;
			}

			return standardGateway;
		}

		/// <summary>
		/// gets the default standard gateway for a subnet
		/// </summary>
		public static string GetDefaultStandardGateway(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			return PrivateTools.GetPrivateContentByType(subnet.Privates, "Siemens-Standard-Gateway");
		}

		/// <summary>
		/// test if subnetmask are equal in all access points
		/// </summary>
		public static bool IsSubnetmaskEqualInAllAccessPoints(SclSubNetwork subnet)
		{
			return IsSubnetmaskEqualInAllAccessPoints(subnet, null);
		}

		/// <summary>
		/// test if subnetmask are equal in all access points
		/// </summary>
		public static bool IsSubnetmaskEqualInAllAccessPoints(SclSubNetwork subnet, SclConnectedAP newConnectedAP)
		{
			if (subnet == null)
				return false;

			bool isFirstElement = true;
			string subnetmaskBase = string.Empty;

			foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
			{
				if (connAP == newConnectedAP)
				{
					continue;
				}
				if (isFirstElement)
				{
					isFirstElement = false;
					subnetmaskBase = AccessPointTools.GetSubnetmask(connAP);

				}
				else
				{
					if(subnetmaskBase != AccessPointTools.GetSubnetmask(connAP))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// gets first subnetmask, all connected access points
		/// </summary>
		public static string GetFirstSubnetmask(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			if (subnet.ConnectedAPCount < 1)
				return string.Empty;

			return AccessPointTools.GetSubnetmask(subnet.ConnectedAPs[0]);
		}

		/// <summary>
		/// gets first valid subnetmask of all connected access points
		/// </summary>
		public static string GetFirstValidSubnetmask(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			string subnetmask = string.Empty;
			foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
			{
				subnetmask = AccessPointTools.GetSubnetmask(connAP);
				if (subnetmask != null && subnetmask.Length != 0)
					break;
			}

			return subnetmask;
		}

		/// <summary>
		/// gets the default subnetmask for a subnet
		/// </summary>
		public static string GetDefaultSubnetMask(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			return PrivateTools.GetPrivateContentByType(subnet.Privates, "Siemens-Default-Subnet-Mask");
		}

		/// <summary>
		/// gets the ip-address where we can start all access point addresses in this subnet
		/// </summary>
		public static string GetStartAddressForAutoAddressing(SclSubNetwork subnet)
		{
			if (subnet == null)
				return string.Empty;

			return PrivateTools.GetPrivateContentByType(subnet.Privates, "Siemens-Start-Address");
		}

		/// <summary>
		/// Prüft ob der neue Subnetname innerhalb dert SCD Datei eindeutig ist.
		/// </summary>
		/// <param name="subnet">Aktuelles Subnetz.</param>
		/// <param name="newValue">Der neue Subnetz-Name.</param>
		/// <returns>True, wenn der neue Subnetz-Name innerhalb der SCD-Datei eindeutig ist.</returns>
		public static bool CheckUniqueSubnetName(SclSubNetwork subnet, string newValue)
		{
			if (subnet == null)
				return false;

			foreach (SclSubNetwork current in GetAllSubnetworks())
				if (current.name != subnet.name && current.name == newValue)
				{
					Trace.WriteLine("Der Name des Subnetzes ist nicht eindeutig innerhalb der IEC61850-Station.\n");
					return false;
				}

			return true;
		}

		/// <summary>
		/// Gibt den Inhalt des SclP Elements mit dem angegebenen Typ zurück.
		/// </summary>
		/// <param name="parent">Das SclContainer Element.</param>
		/// <param name="type">Suchtyp.</param>
		/// <returns>Der Inhalt des SclP Elements. Falls nicht gefunden, wird ein leerer String
		/// zurückgegeben.</returns>
		public static string GetP(SclContainer parent, string type)
		{
			if (parent == null)
				return string.Empty;

			foreach (Scl child in parent.Children)
				if (child.IsClass(SclClassIdNet.scl_SclP) && ((SclP)child).type == type)
					return ((SclP)child).Content;

			return string.Empty;
		}

		/// <summary>
		/// Ermittelt das SclSubnetwork, in dem "ln" liegt.
		/// </summary>
		/// <param name="ln">SclLNBase Objekt.</param>
		/// <returns>Das SclSubnetwork, das das SclLNBase Objekt enthält.</returns>
		public static SclSubNetwork GetSubnetworkOfLN(SclLNBase ln)
		{
			if (ln == null)
				return null;

			SclAccessPoint parentAP = AccessPointTools.GetParentAccessPoint(ln);

			if (parentAP == null)
				return null;

			SclConnectedAP parentConnectedAP = null;
			
			foreach(SclRef sclref in parentAP.RefList)
			{
				if(sclref.ClassId == SclClassIdNet.scl_SclConnectedAP)
				{
					parentConnectedAP = (SclConnectedAP)sclref.Parent;
					break;
				}
			}

			if (parentConnectedAP == null)
				return null;

			return parentConnectedAP.Parent as SclSubNetwork;
		}

		/// <summary>
		/// Erzeugt die Commands für das Ändern der IP-Informationen, wenn sie sich von
		/// denen, die in der AS unterschiedlich sind.
		/// </summary>
		/// <param name="connAP">Informationsobjekt mit den IP-Informationen.</param>
		/// <returns>Die Commands für das Ändern der IP-Informationen. Wnn nicht nötig,
		/// wird ein leerer Array zurückgegeben.</returns>
		public static ArrayList CreateChangeIPInfoCmds(SclConnectedAP connAP)
		{
			ArrayList cmds = new ArrayList();

			if (connAP == null || connAP.RefAccessPoint == null || ProjectFileManager.Instance.AllIedInfos == null)
				return cmds;

			SclIED ied = IEDTools.GetParentIed(connAP.RefAccessPoint);

			if (!ProjectFileManager.Instance.AllIedInfos.Keys.Contains(ied.name))
				return cmds;

			IedInfo info = ProjectFileManager.Instance.AllIedInfos[ied.name];

			if (info.IPInfo == null)
				return cmds;

			if (info.IPInfo.IPAddress == null || ( info.IPInfo.IPAddress != null && info.IPInfo.IPAddress.Length == 0 || info.IPInfo.IPAddress == "0.0.0.0"))
				return cmds;

			if (info.IPInfo.IPAddress == AccessPointTools.GetIPAddress(connAP))
				if (info.IPInfo.StandardGateway == AccessPointTools.GetStandardGateway(connAP) || (info.IPInfo.StandardGateway == "0.0.0.0" && AccessPointTools.GetStandardGateway(connAP) == string.Empty) )
					if (info.IPInfo.SubnetMask == AccessPointTools.GetSubnetmask(connAP))
						return cmds;

			// Once any value differs, a command is built for every non-empty value, not only for
			// the one that changed. A command is added only if its Initialize succeeds.
			if (info.IPInfo.IPAddress != null && info.IPInfo.IPAddress != string.Empty)
			{
				ChangeNetworkPs ip = new ChangeNetworkPs();
				if (ip.Initialize(connAP.Address, info.IPInfo.IPAddress, "IP"))
					cmds.Add(ip);
			}

			if (info.IPInfo.SubnetMask != null && info.IPInfo.SubnetMask != string.Empty)
			{
				ChangeNetworkPs subnetMask = new ChangeNetworkPs();
				if (subnetMask.Initialize(connAP.Address, info.IPInfo.SubnetMask, "IP-SUBNET"))
					cmds.Add(subnetMask);
			}

			if (info.IPInfo.StandardGateway != null && info.IPInfo.StandardGateway != string.Empty)
			{
				ChangeNetworkPs standardGateway = new ChangeNetworkPs();
				if (standardGateway.Initialize(connAP.Address, info.IPInfo.StandardGateway, "IP-GATEWAY"))
					cmds.Add(standardGateway);
			}

			return cmds;
		}

		/// <summary>
		/// Check if App Id exists in all GSEs of the subnetwork and test if the values are equals
		/// </summary>
		/// <param name="appIdInGse">Resulting AppId</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <returns> return true, if all values are equal </returns>
		public static bool IsAppIdEqualInAllGSEs(out string appIdInGse, string appName, SclSubNetwork subnetwork)
		{
			return IsParameterEqualInAllGSEs(out appIdInGse, appName, subnetwork, ParameterValidator.PropertyTypeInfo.APPId);
		}

		/// <summary>
		/// Check if minimum time is equal in all GSEs of the subnetwork
		/// </summary>
		/// <param name="minTimeInGse">Resulting minimal time</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <returns> return true, if all values are equal </returns>
		public static bool IsMinTimeEqualInAllGSEs(out string minTimeInGse, string appName, SclSubNetwork subnetwork)
		{
			return IsParameterEqualInAllGSEs(out minTimeInGse, appName, subnetwork, ParameterValidator.PropertyTypeInfo.MinTime);
		}

		/// <summary>
		/// Check if maximum time is equal in all GSEs of the subnetwork
		/// </summary>
		/// <param name="maxTimeInGse">Resulting maximum time</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <returns> return true, if all values are equal </returns>
		public static bool IsMaxTimeEqualInAllGSEs(out string maxTimeInGse, string appName, SclSubNetwork subnetwork)
		{
			return IsParameterEqualInAllGSEs(out maxTimeInGse, appName, subnetwork, ParameterValidator.PropertyTypeInfo.MaxTime);
		}

		/// <summary>
		/// Check if VLAN-Priority exists in all GSEs of the subnetwork and test if the values are equals
		/// </summary>
		/// <param name="vlanPrioInGse">Resulting VLANPriority</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <returns> return true, if all values are equal </returns>
		public static bool IsVlanPrioEqualInAllGSEs(out string vlanPrioInGse, string appName, SclSubNetwork subnetwork)
		{
			return IsParameterEqualInAllGSEs(out vlanPrioInGse, appName, subnetwork, ParameterValidator.PropertyTypeInfo.VlanPrio);
		}
		
		/// <summary>
		/// Check if VLAN-Id exists in all GSEs of the subnetwork and test if the values are equals
		/// </summary>
		/// <param name="vlanIdInGse">Resulting VLANId</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <returns> return true, if all values are equal </returns>
		public static bool IsVlanIdEqualInAllGSEs(out string vlanIdInGse, string appName, SclSubNetwork subnetwork)
		{
			return IsParameterEqualInAllGSEs(out vlanIdInGse, appName, subnetwork, ParameterValidator.PropertyTypeInfo.VlanId);
		}

		/// <summary>
		/// Check if the given parameter is equal in all GSEs of the application in the subnetwork
		/// </summary>
		/// <param name="paramValueInGse">Resulting parameter value</param>
		/// <param name="appName">application name</param>
		/// <param name="subnetwork">subnetwork</param>
		/// <param name="paramType">parameter to compare</param>
		/// <returns> return true, if all values are equal </returns>
		private static bool IsParameterEqualInAllGSEs(out string paramValueInGse, string appName, SclSubNetwork subnetwork, ParameterValidator.PropertyTypeInfo paramType)
		{
			bool isAppIDEqual = true;
			paramValueInGse = string.Empty;
			
			if (subnetwork == null)
				return false;

			ArrayList paramValuesInGse = new ArrayList();
			foreach (SclConnectedAP connAP in subnetwork.ConnectedAPs)
			{
				foreach (SclPrivate privData in connAP.Privates)
				{
					
					string[] privValue = PrivateTools.Parse(privData, 4);
					
					if (privValue[0] == appName)
					
					{
						foreach (SclGSE gse in connAP.GSEs)
						{
							if (gse.ldInst == privValue[1] && gse.cbName == privValue[2])
							{
								string gseParamValue = string.Empty;
								if(paramType == ParameterValidator.PropertyTypeInfo.MinTime)
								{
									gseParamValue = gse.MinTime.Content;
								}
								else if(paramType == ParameterValidator.PropertyTypeInfo.MaxTime)
								{
									gseParamValue = gse.MaxTime.Content;
								}
								else if(paramType == ParameterValidator.PropertyTypeInfo.VlanId)
								{
									gseParamValue = GetP(gse.Address, "VLAN-ID");
								}
								else if(paramType == ParameterValidator.PropertyTypeInfo.VlanPrio)
								{
									gseParamValue = GetP(gse.Address, "VLAN-PRIORITY");
								}
								else if(paramType == ParameterValidator.PropertyTypeInfo.APPId)			
								{
									gseParamValue = GetP(gse.Address, "APPID");
								}
								paramValuesInGse.Add(gseParamValue);
							}
						}
					}
				}
			}

			string paramValue = string.Empty;
			if(paramValuesInGse != null && paramValuesInGse.Count > 0)
				paramValue = paramValuesInGse[0] as string;
			foreach (string value in paramValuesInGse)
			{
				if(paramValue != value)
				{
					isAppIDEqual = false;
					break;
				}
			}

			// The out value is set only when all values are equal and at least one was found;
			// otherwise it stays empty.
			if(isAppIDEqual && paramValuesInGse.Count > 0)
				paramValueInGse = paramValuesInGse[0] as string;	

			return isAppIDEqual;
		}
			
		/// <summary>
		/// Suchen aller AccessPoints in einem Subnet
		/// </summary>
		/// <param name="subnet">Subnetwork</param>
		/// <returns>Liste alls AccessPoints in einem Subnet</returns>
		public static ArrayList GetAllAccessPoints(SclSubNetwork subnet)
		{
			ArrayList aps = new ArrayList();
			if (subnet == null)
				return aps;

			foreach (SclConnectedAP connectedAP in subnet.ConnectedAPs)
				aps.Add(connectedAP.RefAccessPoint);

			return aps;
		}

		/// <summary>
		///  Private für Applikation suchen
		/// </summary>
		/// <param name="subnet">Subnetwork</param>
		/// <param name="applicationName">Applicationname</param>
		/// <returns>Das gefundene Private oder null.</returns>
		public static SclPrivate FindMatchingPrivateApplication(SclSubNetwork subnet, string applicationName)
		{
			if (subnet == null || (applicationName != null && applicationName.Length == 0))
				return null;

			foreach (SclPrivate privApp in subnet.Privates)
			{
				if (privApp.type == "Siemens-Application")
				{
					string privAppName = PrivateTools.Parse(privApp, PrivateTools.PrivateSubApplicationPropCount)[0];
					if (applicationName == privAppName)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceInfo, string.Format(CultureInfo.InvariantCulture, "Privat-Bereich der Gruppe {0} gefunden", applicationName));
						return privApp;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Sucht die kleinste freie AppId innerhalb des Subnetzes
		/// </summary>
		/// <param name="subnet">Subnetwork</param>
		/// <returns>GSEAppID</returns>
		public static GSEAppId CreateUniqueGSEAppId(SclSubNetwork subnet)
		{
			ArrayList appIds = GetExistingGSEAppIds(subnet);
			int appIdMin, appIdMax;
			if (!GetAppIdRangeFromScd(out appIdMin, out appIdMax))
			{
				if (!GetAppIdRangeFromConfPresets(out appIdMin, out appIdMax))
					return new GSEAppId();
			}

			int i = appIdMin;
			// Relies on GSEAppId equality for Contains, because a fresh instance is compared with
			// each stored one.
			while (appIds.Contains(new GSEAppId(i)))
				i++;

			if (i > appIdMax)
			{
				IEC61850Msg.MessageBox.Show("Rangierung.CreateUniqueAppIdFailed", MessageBoxButtons.OK, MessageBoxIcon.Error);

				Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Es konnte keine eindeutige AppID im Subnetz erzeugt werden");

				return new GSEAppId();
			}
			else
				return new GSEAppId(i);
		}

		/// <summary>
		/// Sucht alle existierenden GSEs im Subnetz
		/// </summary>
		/// <param name="subnet">Subnetwork</param>
		/// <returns>Liste der vorhandenen GSEAppId's</returns>
		private static ArrayList GetExistingGSEAppIds(SclSubNetwork subnet)
		{
			ArrayList ids = new ArrayList();

			if (subnet == null)
				return ids;

			ArrayList goApps = GooseApplicationBase.GetApplications(subnet);
			foreach (GooseApplicationBase app in goApps)
				ids.Add(app.GSEAppId);

			return ids;
		}

		/// <summary>
		/// Prüfen ob GSEAppId im Subnetz verwendet wird
		/// </summary>
		/// <param name="gseAppId">GSEAppId</param>
		/// <param name="subnet">Subnetwork</param>
		/// <param name="appName">Applicationname</param>
		/// <returns>true, wenn verwendet</returns>
		public static bool IsGSEAppIdUsed(GSEAppId gseAppId, SclSubNetwork subnet, out string appName)
		{
			appName = string.Empty;

			if (subnet == null)
				return false;

			ArrayList goApps = GooseApplicationBase.GetApplications(subnet);
			foreach (GooseApplicationBase app in goApps)
			{
				if (app.GSEAppId.GSEAppIdAsInt == gseAppId.GSEAppIdAsInt)
				{
					appName = app.Name;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Liest die AppId-Range aus den Voreinstellungen
		/// </summary>
		/// <param name="appIdMin">Min GSE-AppId</param>
		/// <param name="appIdMax">Max GSE-AppId</param>
		/// <returns>true bei Erfolg</returns>
		public static bool GetAppIdRangeFromConfPresets(out int appIdMin, out int appIdMax)
		{
			if (ConfPresetManager.Instance != null && 
				ConfPresetManager.Instance.Preset != null &&
				ConfPresetManager.Instance.Preset.CommunicationPresets != null && 
				ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset != null)
			{
				appIdMin = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMin;
				appIdMax = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.AppIdMax;
				return true;
			}
			else
			{
				appIdMin = 0;
				appIdMax = 0;
				return false;
			}
		}
		
		/// <summary>
		/// Liest die AppId-Range aus dem privaten Bereich der SCD!
		/// </summary>
		/// <param name="appIdMin">Min GSE-AppId</param>
		/// <param name="appIdMax">Max GSE-AppId</param>
		/// <returns>true bei Erfolg</returns>
		[Obsolete]
		private static bool GetAppIdRangeFromScd(out int appIdMin, out int appIdMax)
		{
			string appIDRange = PrivateTools.GetPrivateContentByType(SclObjectFinder.ScdScl.Communication.Privates, "Siemens-AppId-Range");

			int i = appIDRange.IndexOf(AppIdRangeSeparator);
			if (appIDRange == string.Empty || appIDRange.IndexOf(AppIdRangeSeparator) == -1)
			{
				appIdMin = 0;
				appIdMax = 0;
				return false;
			}
			else
			{
				appIdMin = TextHelper.GetSafeIntFromString(appIDRange.Substring(0, i));
				appIdMax = TextHelper.GetSafeIntFromString(appIDRange.Substring(i + 1));
				return true;
			}
		}

		/// <summary>
		/// Liefert die privates der subnets anhand den privates-Types.
		/// </summary>
		/// <returns> Aller Message-Privates.</returns>
		public static ArrayList GetAllPrivatesByType(string privType)
		{
			ArrayList privates = new ArrayList();
			SclSubNetwork[] subnets = GetAllSubnetworks();

			if (subnets == null)
				return null;

			foreach (SclSubNetwork subnet in subnets)
			{
				SclPrivate[] privs = subnet.Privates;
				
				if(privs != null)
				{
					foreach (SclPrivate priv in privs)
					{
						if (priv.type == privType)
							privates.Add(priv);
					}
				}
			}
			return privates;
		}

		/// <summary>
		/// Create a new GSE in ConnectedAP
		/// </summary>
		/// <param name="ln0">this logon node gets a GSEControl</param>
		/// <param name="applicationName">Name of the application for initialization</param>
		/// <param name="gseControl">GSE-Control</param>
		/// <param name="initByDefaultProfile">if true initializes them with a global GOOSE profile else the values will be sorted by an application</param>
		/// <param name="noUniqueMulticastAddrForAppId">IEC61850 said every GSE with an App Id need the same multicast address. if this is not possible, noUniqueMulticastAddrForAppId will set true</param>
		/// <returns>The created GSE or null.</returns>
		public static SclGSE CreateGSE(SclLN0 ln0, string applicationName, SclGSEControl gseControl, bool initByDefaultProfile, out bool noUniqueMulticastAddrForAppId)
		{
			noUniqueMulticastAddrForAppId = false;
			if(ln0 == null || gseControl == null)
				return null;

			SclConnectedAP connAP = SclObjectFinder.GetConnectedApForLn(ln0);
			if (connAP == null)
				return null;

			SclGSE sclGSE = connAP.CreateGSE(-1);
			if (sclGSE == null)
				return null;

			bool result = true;
			if (initByDefaultProfile)
				result = InitializeGSEByDefaultProfile(sclGSE, gseControl, ln0, applicationName, out noUniqueMulticastAddrForAppId);
			else
				result = InitializeGSEByApp(sclGSE, applicationName, gseControl, ln0, out noUniqueMulticastAddrForAppId);

			if (!result)
				// Die GSE ist unvollständig initialisiert, daher löschen
			{
				connAP.DeleteChild(sclGSE);
				return null;
			}
			else
				return sclGSE;
		}

		/// <summary>
		/// The Address Ps are created in the order VLAN-ID, VLAN-PRIORITY, MAC-Address, APPID,
		/// followed by MaxTime and MinTime. The MAC address is created before the APPID, and an
		/// empty result stops the method there and sets noUniqueMulticastAddrForAppId. On any
		/// failure, objects created so far stay in the GSE, and CreateGSE removes the GSE as a
		/// whole.
		/// </summary>
		private static bool InitializeGSE(SclGSE gse, string VLANId, string VLANPriority, int pMinTime, int pMaxTime, GSEAppId appId, SclGSEControl gseControl, SclLN0 ln0, bool linearMACMode, out bool noUniqueMulticastAddrForAppId)
		{
			noUniqueMulticastAddrForAppId = false;
			if (gse == null || appId == null || gseControl == null || ln0 == null || VLANId == null || VLANPriority == null)
				return false;

			SclAddress address = gse.CreateAddress(-1);
			if (address == null)
				return false;

			SclP vlanAddress = address.CreateP(-1);
			if (vlanAddress == null)
				return false;
			vlanAddress.type = "VLAN-ID";
			vlanAddress.set_Value(SclNameIdNet.scl_LNID_P_tP_VLAN_ID, "tP_VLAN-ID");
			vlanAddress.Content = VLANId;

			SclP prioity = address.CreateP(-1);
			if (prioity == null)
				return false;
			prioity.type = "VLAN-PRIORITY";
			prioity.set_Value(SclNameIdNet.scl_LNID_P_tP_VLAN_PRIORITY, "tP_VLAN-PRIORITY");
			prioity.Content = VLANPriority;

			SclP macAdress = address.CreateP(-1);
			if (macAdress == null)
				return false;
			macAdress.type = "MAC-Address";
			macAdress.set_Value(SclNameIdNet.scl_LNID_P_tP_MAC_Address, "tP_MAC-Address");
			macAdress.Content = MulticastAddrTools.CreateUniqueMultiCastAdr(gse, appId, linearMACMode);
			if (macAdress.Content != null && macAdress.Content.Length == 0)
			{
				noUniqueMulticastAddrForAppId = true;
				return false;
			}

			SclP id = address.CreateP(-1);
			if (id == null)
				return false;

			id.type = "APPID";
			id.set_Value(SclNameIdNet.scl_LNID_P_tP_APPID, "tP_APPID");
			id.Content = appId.GSEAppIdAsHexadecimalString;

			if (id.Content != null && id.Content.Length == 0)
				return false;

			SclMaxTime maxTime = gse.CreateMaxTime(-1);
			if (maxTime == null)
				return false;
			
            // Times are written with the invariant culture, unit "s" and multiplier "m", so the
            // stored integer counts milliseconds. Example: pMaxTime 2000 is written as "2000",
            // meaning 2000 ms.
            maxTime.Content = pMaxTime.ToString(CultureInfo.InvariantCulture);
			maxTime.unit = "s";
			maxTime.multiplier = "m";

			SclMinTime minTime = gse.CreateMinTime(-1);
			if (minTime == null)
				return false;
			
            minTime.Content = pMinTime.ToString(CultureInfo.InvariantCulture);
			minTime.unit = "s";
			minTime.multiplier = "m";

			gse.RefGSEControl = gseControl;

			Trace.WriteLineIf(s_traceSwitch.TraceInfo, "GSE erfolgreich erzeugt und initialisisert");
			return true;
		}

		private static bool InitializeGSEByApp(SclGSE gse, string applicationName, SclGSEControl gseControl, SclLN0 ln0, out bool noUniqueMulticastAddrForAppId)
		{
			noUniqueMulticastAddrForAppId = false;
			SclSubNetwork subnetwork = GetSubnetworkOfLN(ln0);
			if (subnetwork == null)
				return false;

			GooseApplicationBase app = ApplicationBase.GetApplicationByName(subnetwork, applicationName) as GooseApplicationBase;
			if (app == null)
				return false;

			// The linear MAC mode is the opposite of the application's AppId to MAC-address
			// coupling.
			return InitializeGSE(gse, app.VLANId, app.VLANPriority, app.MinTime, app.MaxTime, app.GSEAppId, gseControl, ln0, !app.AppIdMACAddrCoupling, out noUniqueMulticastAddrForAppId);
		}

		private static bool InitializeGSEByDefaultProfile(SclGSE gse, SclGSEControl gseControl, SclLN0 ln0, string applicationName, out bool noUniqueMulticastAddrForAppId)
		{
			noUniqueMulticastAddrForAppId = false;
			SclSubNetwork subnetwork = GetSubnetworkOfLN(ln0);
			if (subnetwork == null)
				return false;

			GOOSEProfile profile = GetDefaultProfile();
			if (profile == null)
				return false;

			// In this path the AppId comes from a fresh search in the subnetwork, not from the
			// application; the application supplies only the MAC coupling setting.
			GSEAppId gseAppId = CreateUniqueGSEAppId(subnetwork);
			if (gseAppId == null)
				return false;

			GooseApplicationBase app = ApplicationBase.GetApplicationByName(subnetwork, applicationName) as GooseApplicationBase;
			if (app == null)
				return false;

			return InitializeGSE(gse, profile.VLANId, profile.VLANPriority, profile.MinTime, profile.MaxTime, gseAppId, gseControl, ln0, !app.AppIdMACAddrCoupling, out noUniqueMulticastAddrForAppId);
		}

		/// <summary>
		/// Uses the first configured GOOSE profile. If there are none, a default-constructed
		/// profile is returned, so the method does not return null here.
		/// </summary>
		private static GOOSEProfile GetDefaultProfile()
		{
			if (ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles.Length >= 1)
				return ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles[0];
			else
				return new GOOSEProfile();
		}

		#endregion Helper Methods

		private static char AppIdRangeSeparator = ',';

        private static string[] m_addressNotAllowed = {"0.0.0.0", "255.255.255.255", "127.0.0.1"};
	}
}
