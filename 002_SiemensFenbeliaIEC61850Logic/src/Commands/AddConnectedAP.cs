using System;
using System.Collections;
using System.Globalization;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Siprotec.XmlParserNET;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command to add a ConnectedAP to a SubNetwork
	/// </summary>
	[Serializable] 
	public class AddConnectedAP : CompositeCommand
	{
		#region Members

		private TraceSwitch		    s_traceSwitch				= new TraceSwitch("FENBELIA_IEC61850Logic_AddConnectedAP", "Alle Traces im Zusammenhang mit dem Befehl AddConnectedAP");
		// new elements in scl structure
		private SclIdStructNet[]	m_parentPath				= null;
		/// <summary>
		/// Paths, not object references, are kept so the command can find its elements again after
		/// undo and redo recreate them and after serialization.
		/// </summary>
		private SclIdStructNet[]	m_newConnectedAPPath		= null;
		private SclIdStructNet[]	m_accPointToConnectPath		= null;
		/// <summary>
		/// Update flags of access points as they were before this command changed them, so Undo can
		/// put them back.
		/// </summary>
		private	Hashtable			m_previousUpdateFlags		= null;

		#endregion

		#region Constructors

		public AddConnectedAP()
		{
           m_IsUndoable = true;
		}

		#endregion

		#region ICommand Members
        /// <summary>
        /// FENBELIA-SCL-EXTENSION
        /// Initializes this command. 
        /// </summary>
        /// <param name="parent"> Parent subnetwork in whitch the new object should be created. </param>
        /// <param name="accPointToConnect"> Access Point to connect with the subnetwork. </param>
        /// <returns> Returns true if successfull false otherwise. </returns>
		public bool Initialize(SclSubNetwork parent, SclAccessPoint accPointToConnect)
		{
			if( parent == null || accPointToConnect == null )
				return false;

			m_parentPath = parent.IdStructArray;
			if( m_parentPath == null )
				return false;

			m_accPointToConnectPath = accPointToConnect.IdStructArray;
			if( m_accPointToConnectPath == null )
				return false;

			m_NameStringId = "Commands.AddConnectedAP";
			return true;
		}

		public override bool Execute()
		{
			// get parent element
			SclSubNetwork parent = SclObjectFinder.ResolveIdStructArray(m_parentPath) as SclSubNetwork;
			SclAccessPoint accPointToConnect = SclObjectFinder.ResolveIdStructArray(m_accPointToConnectPath) as SclAccessPoint;
			if( parent ==null || accPointToConnect == null )
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError , "Erzeugung eines Kinds fehlgeschlagen.", "AddConnectedAP");
				return false;
			}

			// check which device is clock
			// is needed in SetSProfileCmd too bring them in the same order in an Undo and Redo Operation
			SclConnectedAP primaryClock	  = ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP();
			SclConnectedAP secondaryClock = ClockmasterTools.GetSecondarySIPROTECClockmasterConnAP();

			// create the ConnectedAP
            SclConnectedAP newConnectedAP = parent.CreateConnectedAP(-1);
			if( newConnectedAP == null )
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError , "Erzeugung eines ConnectedAP unterhalb von " + parent.NameId + " fehlgeschlagen.", "AddConnectedAP");
				return false;
			}
			// Make ccnnection between ACP and ConectedAP
			newConnectedAP.RefAccessPoint = accPointToConnect;

			// add sub elements
			if( !BasicTools.AddSubElementsAtCreationTime(newConnectedAP) )
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError , "Initialisierung des ConnectedAp fehlgeschlagen", "AddConnectedAP");
				return false;
			}

			// add private communication section
			Command privComSection = TryUsePrivateCommunicationSection(newConnectedAP, accPointToConnect);
			if( privComSection != null )
				m_commandStack.Push(privComSection);

			// try to set standardgateway from projectfile
			TryUseIPInfoFromProjectFile(newConnectedAP);

			// connect existing GSEControls of the access point
			TryConnectGSEControls(accPointToConnect);

			// set Subnetmask property
			SetSubnetmask(newConnectedAP);

			// set Standard gateway proporty 
			SetStandardGateway( newConnectedAP );

			// store and update flags
			this.m_previousUpdateFlags = new Hashtable();

			// set sprofile
			SetSProfileIfClock( newConnectedAP, accPointToConnect );

			//set clockmaster flags
			SetClockmasterFlags( newConnectedAP, primaryClock, secondaryClock );

			// get identstructarray of newly created connectedAP
			this.m_newConnectedAPPath = newConnectedAP.IdStructArray;
			if( m_newConnectedAPPath == null )
				return false;

			// SetUpdate adds the earlier flag values to the table; it must run after every
			// sub-command so the stored state covers all of them.
			AccessPointTools.SetUpdate(newConnectedAP, ref this.m_previousUpdateFlags);
	
			// raise eventhandlers
			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parent, SclClassIdNet.SclConnectedAP, newConnectedAP));
			m_IsExecuted = true;

			Trace.WriteLineIf(s_traceSwitch.TraceVerbose , "Erzeugung eines ConnectedAP unterhalb von " + parent.NameId + " erfolgreich", "AddConnectedAP");
			return true;
		}

		public override bool Undo()
		{
			// Remove all commands pushed on stack
			base.Undo();

			// get parent
			SclContainer newConnectedAP = SclObjectFinder.ResolveIdStructArray(m_newConnectedAPPath);
			SclContainer parent       = SclObjectFinder.ResolveIdStructArray(m_parentPath);

			if( newConnectedAP == null || parent == null )
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError , "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "AddConnectedAP");
				return false;
			}
			
			// remove connectedAP 
			SclSubNetwork parentSubNet = newConnectedAP.Parent as SclSubNetwork;
			SclErrorNet deleteResult= parent.DeleteChild(newConnectedAP);
			if( deleteResult != SclErrorNet.Success )
			{
               	Trace.WriteLineIf(s_traceSwitch.TraceVerbose , "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Ein ConnectedAP unterhalb von " + parent.NameId + " Konnte nicht wieder entfernt werden: " + deleteResult.ToString(), "AddConnectedAP");
				return false;
			}

			// raise eventhandlers
			BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parent, SclClassIdNet.SclConnectedAP, null));

			// restore update flags
			AccessPointTools.RestorePreviousUpdateState(this.m_previousUpdateFlags);

			m_IsExecuted = false;
			Trace.WriteLineIf(s_traceSwitch.TraceVerbose , "Rückgängig erfolgreich von -> Erzeugung eines ConnectedAP unterhalb von " + parent.NameId, "AddConnectedAP");

			return true;  
		}

		public override bool Redo()
		{
			// Redo builds a fresh ConnectedAP, so Execute stores a new path and a new flag table
			// each time.
			return this.Execute();
		}
		/// <summary>
		/// Set sprofile up if accesspoint is clockmaster
		/// </summary>
		private bool SetSProfileIfClock( SclConnectedAP newConnectedAP, SclAccessPoint accPointToConnect)
		{
			// A clock value of "true" in any letter case counts as clock master; then no SProfile
			// is set and only true is returned.
			if( accPointToConnect.clock != null &&
				(accPointToConnect.clock.ToUpper(CultureInfo.InvariantCulture) == Boolean.TrueString.ToUpper(CultureInfo.InvariantCulture)) )
				return true;
			
			SetSProfile setSProfile = new SetSProfile();
			if( !setSProfile.Initialize(newConnectedAP, "1"))
				return false;

			if( !setSProfile.Execute() )
				return false;

			m_commandStack.Push( setSProfile );

			// Changing the profile marks every access point of the subnet for update, collected
			// into the same table that Undo restores.
			AccessPointTools.SetUpdateAllInSubnet(newConnectedAP, newConnectedAP.Parent as SclSubNetwork, ref m_previousUpdateFlags);
			return true;
		}

		/// <summary>
		/// Set the ClockmasterFlag in the new ConnectedAP
		/// </summary>
		/// <param name="connAP">Connected Access Point to set clock mater flag</param>
		/// <param name="previousPrimaryClockmaster">Connected Access point which was primary clock master before, null if none</param>
		/// <param name="previousSecondaryClockmaster">Connected Access point which was secondary clock master before, null if none</param>
		/// <returns>Boolean flag to indicate success, true for OK</returns>
		private bool SetClockmasterFlags(SclConnectedAP connAP, SclConnectedAP previousPrimaryClockmaster, SclConnectedAP previousSecondaryClockmaster)
		{
			if( connAP == null )
				return false;

			// A clock access point becomes primary if there is no primary yet, otherwise secondary
			// if there is no secondary; with both present nothing changes.
			if( AccessPointTools.IsClock(connAP.RefAccessPoint) )
				if( previousPrimaryClockmaster == null ||
					previousSecondaryClockmaster == null  )
				{
					ChangeClockmaster.ServiceId clockmasterMode = ChangeClockmaster.ServiceId.SetSecondary;
					if( previousPrimaryClockmaster == null )
						clockmasterMode = ChangeClockmaster.ServiceId.SetPrimary;

					ChangeClockmaster setPrimary = new ChangeClockmaster();
					if( !setPrimary.Initialize( connAP, clockmasterMode ) )
						return false;

					if( !setPrimary.Execute() )
						return false;
					
					m_commandStack.Push(setPrimary);
				}

			return true;
		}

		private bool SetSubnetmask(SclConnectedAP newConnectedAP)
		{
			if( newConnectedAP == null || newConnectedAP.Address == null )
				return false;

			string subnetworkMask = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.SubnetworkMask;

			//if already equal subnetmasks in all access points take this
			SclSubNetwork subNetwork = newConnectedAP.Parent as SclSubNetwork;
			if( subNetwork == null )
				return false;

			// An agreed subnet mask is used only when all access points share it and it is not
			// empty; otherwise the preset mask stays.
			if( SubnetworkTools.IsSubnetmaskEqualInAllAccessPoints(subNetwork) )
			{
               	string subnetmask = SubnetworkTools.GetFirstValidSubnetmask(subNetwork);
				if( subnetmask != null && subnetmask.Length > 0 )
					subnetworkMask = subnetmask;
			}

			ChangeNetworkPs changeSubNetMask = new ChangeNetworkPs();
			if( !changeSubNetMask.Initialize(newConnectedAP.Address, subnetworkMask, "IP-SUBNET") )
				return false;

			if( !changeSubNetMask.Execute() )
				return false;
			
			m_commandStack.Push(changeSubNetMask);
               	
			return true;
		}

		private bool SetStandardGateway( SclConnectedAP newConnectedAP )
		{
			if( newConnectedAP == null || newConnectedAP.Address == null )
				return false;

			// take default value, used if no gateway from communication section in project file could be found or only an invalid format
			string gateway = "0.0.0.0";

			// subnet access via preset gateway
			string standardGateway = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.StandardGateway;
			if( standardGateway != null && standardGateway.Length > 0 )
				gateway = standardGateway;

			SclSubNetwork parent = (SclSubNetwork) newConnectedAP.Parent;
			if( parent==null )
				return false;

			// A non-empty gateway shared by all access points replaces the preset; the gateway
			// check on the line below is always true here.
			if( SubnetworkTools.IsStandardGatewayEqualInAllAccessPoints(parent, newConnectedAP) ) 
			{
				//Check if there is a existing valid gateway in the connected APs
				//which overrides the preset
				string newGateway = SubnetworkTools.GetFirstValidStandardGatway(parent);
				if( gateway != null && gateway.Length > 0 && newGateway != null && newGateway.Length > 0 )
					gateway = newGateway;
			}

			ChangeNetworkPs setGatewayCmd = new ChangeNetworkPs();
			if( !setGatewayCmd.Initialize(newConnectedAP.Address, gateway, "IP-GATEWAY") )
				return false;

			if( !setGatewayCmd.Execute() )
				return false;

			m_commandStack.Push(setGatewayCmd);

			return true;
		}

		private bool TryConnectGSEControls(SclAccessPoint ap2Connect)
		{
			if( ap2Connect == null )
				return false;

			ArrayList allLNs = SclObjectFinder.GetAllLNs(ap2Connect);

			// Iterate all LNs
			foreach( SclLNBase ln in allLNs )
			{
				// Filter the LN0
				SclLN0 ln0 = ln as SclLN0;
				if( ln0 == null )
					continue;

				// Relation ln0 -> GSEControl -> GSE (existing GSEControls with no existing GSE are
				// possible in the icd import scenario) 
				SclGSEControl[] gseControls = ln0.GSEControls;
				foreach( SclGSEControl gseControl in gseControls )
				{
					// If the ln0 belongs to the imported IED, but the GSEControl is not
					// already connected to a GSE, create it
					ArrayList existentGSE = SclObjectFinder.GetReferencingContainersByType(gseControl, SclClassIdNet.SclGSE);
					// A GSEControl already referenced by a GSE keeps it; only unconnected ones get
					// a new GSE.
					if( existentGSE.Count > 0 )
						continue; // GSEControl is already connected to a GSE

					bool failedToCreateMcAddress = false;
					// A failed GSE is only traced; the loop goes on and the method still returns
					// true.
					SclGSE newGSE = SubnetworkTools.CreateGSE(ln0, string.Empty, gseControl, true, out failedToCreateMcAddress);
                    if (newGSE == null)
                    {
						Trace.WriteLineIf(s_traceSwitch.TraceError , "Could not connect existing GSEControl to Communication Section, creation of GSE failed", "ImportIcd.ConnectGSEControls");
						Trace.WriteLineIf(s_traceSwitch.TraceError && failedToCreateMcAddress, "Failed to create a new unique multicast Address", "ImportIcd.ConnectGSEControls"); 
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Tries to get ipAdress and GatewayAdress from StartUp comands of ProjectData.
		/// For example if the project should only be downloaded to the same ied as it was built for.
		/// </summary>
		public void TryUseIPInfoFromProjectFile(SclConnectedAP connAP)
		{
			ArrayList changeIPInfoCmds = SubnetworkTools.CreateChangeIPInfoCmds(connAP);
			
			// Commands whose Execute fails are not pushed, so Undo reverses only the changes that
			// were made.
			foreach(Command cmd in changeIPInfoCmds)
				if( cmd.Execute() )
					m_commandStack.Push(cmd);
		}

		/// <summary>
		/// Tries to find a private communication section for the ConnectedAP in an icd and paste it.
		/// Private communication sections can be used if there is more than one gseControl or sampledValueControl 
		/// with the same name in different LN0 sections.
		/// </summary>
		/// <param name="connAP">Connected Access Point</param>
		/// <param name="acp">Access Point in an ied for wich the private element might be found</param>
		/// <returns>Command for an successfull operation, null for not found or unsuccessfull operation</returns>
		public static Command TryUsePrivateCommunicationSection(SclConnectedAP connAP, SclAccessPoint acp)
		{
			if( acp == null || connAP == null || !(acp.Parent is SclIED) )
				return null;

			// try to paste private communication section
			SclPrivate private_communication_section =	PrivateTools.GetPrivateByType( ((SclIED) acp.Parent).Privates,
																						"Siemens-IED-Communication");
			if( private_communication_section == null )
				return null;

			// create an sclfile with an scl element as container to read the private communication section
			SclFile sclFile = new SclFile();
			SclSCL sclContainer = sclFile.CreateSclContainer( SclClassIdNet.SclSCL, -1 ) as SclSCL;
			// The private content is parsed into a separate SCL file, so the read elements never
			// enter the project tree.
			sclContainer.ReadFromString( private_communication_section.Content, FileFormatNet.FileFormatSclProject );

			// Remove the PrivateCommunicationSection, not needed any more
			RecursiveRemoveSclItem removeConnAPs = new RecursiveRemoveSclItem();
			if( !removeConnAPs.Initialize(private_communication_section) )
				return null;
			if( !removeConnAPs.Execute() )
				return null;

			// only restore the GSEs and SMVs if there is minimal one ConnectedAP in the private element,
			// even deleted if valid
			if( sclContainer.Communication == null ||
				sclContainer.Communication.SubNetworkCount < 1 ||
				sclContainer.Communication.SubNetworks[0].ConnectedAPCount < 1 )
				return removeConnAPs;

			// set GSEs and SMVs from the private communication section, only in the new ConnAP
			foreach( SclGSE currentGSE in sclContainer.Communication.SubNetworks[0].ConnectedAPs[0].GSEs )
			{
				bool isAlreadyThere = false;
				foreach( SclGSE newGSE in connAP.GSEs )
					if( currentGSE.cbName == newGSE.cbName ) 
						isAlreadyThere = true;
				if( isAlreadyThere ) 
					continue;

				SclGSE copiedGSE = connAP.CreateGSE(-1);
				if( copiedGSE != null )
					copiedGSE.Copy(currentGSE);
			}

			foreach( SclSMV currentSMV in sclContainer.Communication.SubNetworks[0].ConnectedAPs[0].SMVs )
			{
				bool isAlreadyThere = false;
				foreach( SclSMV newSMV in connAP.SMVs )
					if( currentSMV.cbName == newSMV.cbName ) 
						isAlreadyThere = true;
				if( isAlreadyThere ) 
					continue;

				SclSMV copiedSMV = connAP.CreateSMV(-1);
				if( copiedSMV != null )
					copiedSMV.Copy(currentSMV);
			}

			// build up references between LN0 and new GSEs and SMVs
			connAP.Complete();

			// delete GSEs and SMVs, which have no reference to GSEControls or SampledValue Controls
			foreach( SclGSE currentGSE in connAP.GSEs )
				if( currentGSE.RefGSEControl == null )
					currentGSE.Parent.DeleteChild(currentGSE);

			foreach( SclSMV currentSMV in connAP.SMVs )
				if( currentSMV.RefSampledValueControl == null )
					currentSMV.Parent.DeleteChild(currentSMV);

			// if the privatecommunication section has no address element, ready
			if( sclContainer.Communication.SubNetworks[0].ConnectedAPs[0].Address == null )
				return removeConnAPs;

			// new connAP should have address and access point
			if( connAP.Address == null )
				return null;


			// try to get p elements from private communication section
			foreach( SclP currentP in sclContainer.Communication.SubNetworks[0].ConnectedAPs[0].Address.Ps )
			{
				// The last P with the same type counts if there are duplicates.
				SclP newP = null;
				foreach( SclP p in connAP.Address.Ps )
					if( p.type == currentP.type ) 
						newP = p;

				if( newP == null )
				{
					newP = connAP.Address.CreateP(-1);
					if( newP == null )
						return null;
					newP.Copy(currentP);
					continue;
				}

				// these are already set by other commands, no need to check again here
				if(	newP.type != "IP-SUBNET" && newP.type != "IP" &&
					newP.type != "IP-GATEWAY" && newP.type != "MAC-Address" &&
					newP.type != "APPID"  && newP.type != "VLAN-ID" &&
					newP.type != "VLAN-PRIORITY")
					newP.Content = currentP.Content;
			}

			return removeConnAPs;
		}
		#endregion

	}
}
