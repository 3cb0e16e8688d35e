using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using System.Collections;
using System.Diagnostics;
using System;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Wird aufgerufen, wenn die MAC-Adressen verteilt werden sollen
	/// </summary>
	[Serializable]
	public class  DoAutoAddressMAC : CompositeCommand
	{
		public DoAutoAddressMAC()
		{
			s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Logic_DoAutoAddressMAC","Alle Traces im Zusammenhang mit dem Kommando DoAutoAddressMAC");
			NameStringId = "Commands.DoAutoAddressMAC";
			m_IsUndoable = true;
			// Collects one entry per planned MAC change, so callers can show the old and new
			// addresses.
			m_resultInfos = new ArrayList();
		}

		private ArrayList m_resultInfos = null;
		public AutoAddressMacResultInfo[] ResultInfos
		{
			get { return m_resultInfos.ToArray(typeof(AutoAddressMacResultInfo)) as AutoAddressMacResultInfo[]; }
		}

        private Siemens.PTD.TraceSwitch s_traceSwitch;
		
		public override bool Initialize()
		{
			if (Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl == null
				|| Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl.Communication == null)
				return false;

			// An invalid start address aborts before any command is queued.
			string startAddr= SclToolkit.MulticastAddrTools.GetMACStartAddress();
			byte[] newAddr = SclToolkit.MulticastAddrTools.ConvertMulticastToByteFormat(startAddr);
			if (newAddr == null)
			{
				PTD.Trace.WriteLine("Error initializing Command for changing all Multicast Addresses. Invalid Multicast Start Addrees: " + startAddr);
				return false;
			}

			//alle Applikationen holen und bei App-Multicast true/false setzen
			foreach(SclSubNetwork subnet in Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				//Applikationen im Subnetz holen
				ArrayList gooseApps = Siemens.Fenbelia.IEC61850Logic.SyskonObjects.GooseApplicationBase.GetApplications(subnet);
				// Every GOOSE application is set to false with property id 10 before addresses are
				// assigned. Failures are only traced.
				foreach(GooseApplicationBase gooseApp in gooseApps)
				{
					//Setze Anwendung-OD/Multicast=false
					ChangeGooseApplicationProperty cmdGooseAppMC = new ChangeGooseApplicationProperty();
					//Ein push wird für die property auf dem undo-stack nicht benötigt
					if(!cmdGooseAppMC.Initialize(subnet, gooseApp.Name, false.ToString(), 10))
						PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not initialize Change GOOSE Application Property for AppIdMulticast coupling");
					else
						EnqueueCommand(cmdGooseAppMC);
				}
			}

			//alle die lawine lostreten
			
			foreach(SclIED ied in Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl.IEDs)
			{
				foreach(SclAccessPoint ap in ied.AccessPoints)
				{
					//alle LNs holen
					ArrayList lns = Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.GetAllLNs(ap);
					// Data sets live only in LN0, so other logical nodes are skipped.
					foreach(SclLNBase ln in lns)
					{
						SclLN0 ln0 = ln as SclLN0;
						if (ln0 == null)
							continue;
						foreach(SclDataSet dataSet in ln0.DataSets)
						{
							ArrayList gses = Siemens.Fenbelia.IEC61850Logic.SclToolkit.DataSetTools.FindMatchingGSEs(dataSet);
							foreach(SclGSE gse in gses )
							{
								//MC-Adresse in richtiges Format wandeln
								
								string multicastAddressStringFormat = SclToolkit.MulticastAddrTools.ConvertMulticastToStringFormat(newAddr);
								
								//Wenn newAddr ungültig ist, dann kann auch multicastAddressStringFormat ungültig sein. 
								//Wenn newAddr aber gültig ist, dann muss unbedingt auch multicastAddressStringFormat gültig sein.
								//Abfragen auf Gültigkeit von newAddr, wie früher muss deshalb nicht mehr in die Schleife
								
								PTD.Trace.WriteLine("Initializing Change Network P for MAC Address: " + multicastAddressStringFormat);
								
								ChangeNetworkPs cmd= new ChangeNetworkPs();
								
								//Kommandoladen
								if(cmd.Initialize(gse.Address, multicastAddressStringFormat, "MAC-Address"))
								{
									EnqueueCommand(cmd);
									
									//ResultInfo erstellen
									AutoAddressMacResultInfo resInfo = new AutoAddressMacResultInfo(
										Helpers.TextHelper.GetSclObjectPath(dataSet),
										SclToolkit.MulticastAddrTools.GetMACAddress(gse),	
										multicastAddressStringFormat);
									
									// The old address is read from the GSE at initialization time,
									// before the queued commands run.
									m_resultInfos.Add(resInfo);
									
									//Erhöhen der Adresse
									newAddr = SclToolkit.MulticastAddrTools.IncrementAddress(newAddr);
								}
								else
									PTD.Trace.WriteLine("Could not initialize Change Network P for MAC Address: " + multicastAddressStringFormat);
							}
						}
					}
				}
			}
			return true;
		}
		
		public override bool Execute()
		{
			
			return base.Execute ();	
		}
	}
}
