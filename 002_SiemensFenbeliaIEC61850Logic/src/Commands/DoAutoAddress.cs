/*
 * Assigns IP addresses to the connected access points of one subnetwork as an undoable composite
 * command. The table is keyed "iedName/apName". Initialize asks IPControlling for as many
 * candidate addresses as there are entries, starting from the subnet's start address. Entries that
 * already hold a valid IP are dropped, and that IP is taken out of the candidate pool. The
 * remaining entries are filled in key order. Execute resolves the subnet again and sets the IP for
 * each connected AP whose entry has a non-empty value, pushing only those changes for undo.
 * ErrorCode and ErrorMessage tell why a step failed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	[Serializable]
	public class DoAutoAddress: CompositeCommand
	{
		public DoAutoAddress()
		{
			m_IsUndoable = true;
            // ErrorCode stays None on success; failures set Error, and an empty result after
            // filtering sets Warning.
            m_ErrorCode = MessageBoxIcon.None;
		}
        private PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_DoAutoAddress","Alle Traces im Zusammenhang mit dem Kommando DoAutoAddress");
        
        private SclIdStructNet[] m_subnetPath = null;
		/// <summary>
		/// Keys are "iedName/apName"; values are the IP to write, or empty when none was assigned.
		/// </summary>
		private NameValueCollection m_AP2IPtable = null;

        #region Properties
        private MessageBoxIcon m_ErrorCode;
        public MessageBoxIcon ErrorCode { get { return m_ErrorCode; } }
        #endregion

		public bool Initialize(SclSubNetwork subnet)
		{
			// A subnet without connected APs cannot be initialized.
			if(null == subnet || 0 >= subnet.ConnectedAPCount)
				return false;
			System.Collections.Specialized.NameValueCollection ap2ip = new System.Collections.Specialized.NameValueCollection();
			ArrayList APNames = new ArrayList();
			foreach(SclConnectedAP connectedAP in subnet.ConnectedAPs)
			{
				if(connectedAP == null)
					continue;
				// Every entry starts with an empty value, so the overload below treats each entry
				// according to how ValidateIP rates an empty string.
				ap2ip.Add(connectedAP.iedName + "/" + connectedAP.apName, string.Empty);
				APNames.Add(connectedAP.iedName + "/" + connectedAP.apName);
			}
			NameValueCollection sortedAp2ip = new NameValueCollection();
			// Sorting makes free addresses go out alphabetically by key. Example: "IED2/A" and
			// "IED1/A" are stored as IED1/A, then IED2/A, and IED1/A gets the first free address.
			APNames.Sort();
			foreach(String  name in APNames)
				sortedAp2ip.Add(name, ap2ip[name]);
			return Initialize(subnet, sortedAp2ip);
		}


		public bool Initialize(SclSubNetwork subnet, System.Collections.Specialized.NameValueCollection ap2iptable)
		{
			string errorText = string.Empty;

			// Sicherheitsprüfung
			if(null == subnet)
				errorText = "Es konnte kein Subnetz gefunden werden.";
			else if(null == ap2iptable)
				errorText = "Ungültige Geräteliste.";
			else if(null == subnet.IdStructArray)
				errorText = "Ungültiger/kein Subnetzpfad.";
			else 
			{
				// Kommando initialisieren;
				// IdStruktur des Subnetzes sichern
				m_subnetPath = subnet.IdStructArray;

				base.NameStringId = "Commands.DoAutoAddress";
			
				// Anzahl der IPs prüfen
				StringCollection freeIPs;

                string startAddress=SubnetworkTools.GetStartAddressForAutoAddressing(subnet);

				// Requests ap2iptable.Count addresses from the start address using the subnet's
				// default mask. Any error code ends Initialize with ErrorMessage
				// "IPErrorCode.<name>".
				IPErrorCode retCode = IPControlling.IncrementIPs(startAddress
					, SubnetworkTools.GetDefaultSubnetMask(subnet)
					, ap2iptable.Count
					, out freeIPs);

				if(IPErrorCode.None != retCode)
				{
					base.ErrorMessage = "IPErrorCode." + retCode.ToString();
					m_ErrorCode = MessageBoxIcon.Error;
					return false;
				}
				///////////////////////////////////////////////////////////////////////////////
				// Schritt 1: Prüfung der vergebenen IP-Adressen
				base.ErrorMessage = string.Empty;
				string ip;

				// Arraylist der Inhalte erstellen
				ArrayList APs = new ArrayList(ap2iptable.Keys);
				// Loops over a copy of the keys because entries are removed from ap2iptable inside
				// the loop. An entry with a valid IP keeps its address and leaves the table; an
				// invalid one is reset to empty.
				foreach(string ied_and_ap in APs)
					// Prüfung auf gültige IP-Adresse
					if(IPErrorCode.None == IPControlling.ValidateIP(ap2iptable[ied_and_ap], SubnetworkTools.GetDefaultSubnetMask(subnet), out ip))
					{
						// Eintrag ist OK 
						// IP-Adresse aus der Liste der freien entfernen
						if(freeIPs.Contains(ip))
							freeIPs.Remove(ip);
						// Eintrag aus der Liste der zu setzenden entfernen
						ap2iptable.Remove(ied_and_ap);
					}
					else
						ap2iptable.Set(ied_and_ap, string.Empty);

				// Example: three APs, one already valid. It is removed and its IP leaves the pool,
				// so the other two get freeIPs[0] and freeIPs[1]. If the pool runs out, the
				// remaining entries stay empty and Execute skips them.
				APs = new ArrayList(ap2iptable.Keys);
				foreach(string ied_and_ap in APs)
				{
					if(0 >= freeIPs.Count)
						break;
					ap2iptable.Set(ied_and_ap, freeIPs[0]);
					freeIPs.RemoveAt(0);
				}
				m_AP2IPtable = ap2iptable;

				// Reached when every entry already had a valid address.
				if(0>=m_AP2IPtable.Count)
				{
					base.ErrorMessage = "AutoAdress.NothingToDo";
					m_ErrorCode = MessageBoxIcon.Warning;
					return false;
				}
				return true;
			}
			// Reached only through the null checks above; the detailed text goes to the trace, not
			// to ErrorMessage.
			base.ErrorMessage = "AutoAddress.AutomaticAddressingError";
			m_ErrorCode = MessageBoxIcon.Error;
			PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,"Initialize fehlgeschlagen. " + errorText,"DoAutoAddress");
			return false;
		}

		public override bool Execute()
		{
			m_commandStack.Clear();
			// Alle SclConnectedAP holen, und Adresse setzen, aber nur die, welche in der Liste stehen

			SclSubNetwork subnet = SclObjectFinder.ResolveIdStructArray(m_subnetPath) as SclSubNetwork;
			if(null == subnet)
			{
				base.ErrorMessage = "AutoAddress.AutomaticAddressingError";
				m_ErrorCode = MessageBoxIcon.Error;
				return false;
			}
		
			// Alle in der Liste betrachten, nachshclagen, ob entsprechende IP-Adresse in der Liste ist..
			ArrayList APAddressList = new ArrayList(m_AP2IPtable.Keys);
			// The subnet's current APs drive the loop, so table keys without a matching AP are
			// ignored.
			foreach(SclConnectedAP connAP in subnet.ConnectedAPs)
			{
				string iedname_and_AP = connAP.iedName + "/" + connAP.apName;
				if(false == APAddressList.Contains(iedname_and_AP))
					continue;
				string ip = m_AP2IPtable[iedname_and_AP];
				if(null == ip || string.Empty == ip)
					continue;

				// Holen der AP
				Scl IPScl = AccessPointTools.FindP(connAP,"IP");
				// When no "IP" P exists yet, ChangeNetworkPs with an empty value is run directly
				// and is not recorded in m_commands or the stack.
				if(null == IPScl)
				{
					//Change NetworkP
					ChangeNetworkPs cmd = new ChangeNetworkPs();
					if(false==cmd.Initialize(connAP.Address,string.Empty,"IP"))
						return false;
					
					if(false==cmd.Execute())
						return false;
				}
				
				// holen der IP-AP
				IPScl = AccessPointTools.FindP(connAP,"IP");					
				if(null == IPScl)
					return false;
				
				ChangeConnectedAPAddress changeIP = new ChangeConnectedAPAddress();
				changeIP.IsLeaf = true;
				// A failure on any AP returns false, and the changes made for earlier APs stay
				// applied and on the stack.
				if(!changeIP.Initialize(connAP.Address, ip, "IP") || !changeIP.Execute())
					return false;
				// Undo auf dem Command-Stack ablegen..geht nur bei dem einem Command !!
				m_commands.Add(changeIP);
				m_commandStack.Push(changeIP);
			}
			m_IsExecuted = true;
			return true;		
		}
	}
}
