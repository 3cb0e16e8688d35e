/*
 * Static helpers for an SCL object tree. They pass change, child-count and move notifications to
 * subscribers of static events, and give newly created connected access points, addresses and
 * subnetworks default children taken from the communication presets. They also estimate the XML
 * text size of a container subtree, group objects into per-key lists in a Hashtable, and add an
 * XML processing instruction to a file. AddSubElementsAtCreationTime expects the new element to be
 * attached already, because the subnetwork branch reads its parent.
 */
using System;
using System.Collections;
using System.Text;

using Siemens.PTD;

using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.ConfPresets;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// This class provides helper functions to manipulate the SCL tree
	/// </summary>
	public class BasicTools
	{
		// define events
		public static event SclChildCountChangedHandler SclChildCountChanged;  
		public static event SclItemChangedHandler SclItemChanged;  
		public static event SclItemMovedHandler SclItemMoved;  

		/// <summary>
		/// This switch decides whether the error traces written by AddSubElementsAtCreationTime are
		/// emitted.
		/// </summary>
		private static TraceSwitch s_traceSwitch =
			new TraceSwitch("FENBELIA_IEC61850Logic_BasicTools","Alle Traces im Zusammenhang mit BasicTools");

	
		/// <summary>
		/// The private constructor stops callers from creating instances of a class whose members
		/// are all static.
		/// </summary>
		private BasicTools() {}

		// methods
		public static void RaiseItemChangedEvent(SclContainer changedContainer)
		{
			if (SclItemChanged != null)
				SclItemChanged(changedContainer);
		}

		public static void RaiseChildCountChangedEvent(ChildCountChangedEventArgs eargs)
		{
			if (eargs != null)
			{
				// Only these eight child types reach subscribers. A count change for any other
				// type, or a null argument, is dropped without notice.
				if ((eargs.ChildType == ChildCountChangedEventType.GOOSEApp3rdParty) || 
					(eargs.ChildType == ChildCountChangedEventType.GOOSEAppSiemens) || 
					(eargs.ChildType == ChildCountChangedEventType.InfoReportApp3rdParty) || 
					(eargs.ChildType == ChildCountChangedEventType.InfoReportAppSiemens) || 
					(eargs.ChildType == ChildCountChangedEventType.SclConnectedAP) || 
					(eargs.ChildType == ChildCountChangedEventType.SclSubNetwork) || 
					(eargs.ChildType == ChildCountChangedEventType.TopologyElement) || 
					(eargs.ChildType == ChildCountChangedEventType.SiemensDataSetApp))
					if (SclChildCountChanged != null)
						SclChildCountChanged(eargs);
			}
		}

		public static void RaiseChildMovedEvent(SclContainer oldParent, SclContainer newParent)
		{
			if (SclItemMoved != null)
				SclItemMoved(oldParent, newParent);
		}

		/// <summary>
		/// Returns false when the element is null or a required child cannot be created. Children
		/// made before the failure stay in the tree. Class IDs without a case here get no children
		/// and return true.
		/// </summary>
		public static bool AddSubElementsAtCreationTime(Scl newElement)
		{
			if(newElement == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,"given reference was null","AddSubElementsAtCreationTime");
				return false;
			}

			switch (newElement.ClassId)
			{
				case SclClassIdNet.SclConnectedAP:
				{
					SclConnectedAP cAP = (SclConnectedAP)newElement;
					SclAddress address = cAP.CreateAddress();
					if(address == null)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create Private","AddSubElementsAtCreationTime");
						return false;
					}
					// The access point's new address is passed back into this method, so one call
					// on a connected access point also fills its address with the IP entries.
					return AddSubElementsAtCreationTime(address);
				}
				case SclClassIdNet.SclAddress:
				{
					SclAddress address = (SclAddress)newElement;

					// IP
					SclP iP = address.CreateP();
					if(iP == null)
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create P","AddSubElementsAtCreationTime");
					iP.type = "IP";
					// The preset address goes into the Name attribute of the P element, and
					// Content is then left empty.
					iP.set_Value(Siemens.Siprotec.SclNET.SclNameIdNet.Name,ConfPresetManager.Instance.Preset.CommunicationPresets.IEDPresetContainer.AddressIP);
					iP.Content = string.Empty;

					// IP-Subnet
					iP = address.CreateP();
					if(iP == null)
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create P","AddSubElementsAtCreationTime");
					iP.type = "IP-SUBNET";
					iP.set_Value(Siemens.Siprotec.SclNET.SclNameIdNet.Name,ConfPresetManager.Instance.Preset.CommunicationPresets.IEDPresetContainer.AddressSubnet);
					iP.Content = string.Empty;

					return true;
				}
				case SclClassIdNet.SclSubNetwork:
				{
					SclSubNetwork subnetNew = (SclSubNetwork)newElement;
				
					// Type 
					subnetNew.type = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.Type;

					// text
					SclText sclText = subnetNew.CreateText();
					if(sclText == null)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create Text","AddSubElementsAtCreationTime");
						return false;
					}
					sclText.Content = string.Empty;
					
					// bitrate
					SclBitRate bitrate = subnetNew.CreateBitRate();
					if(bitrate == null)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create BitRate","AddSubElementsAtCreationTime");
						return false;
					}
					// Invariant culture keeps the number format independent of the machine locale.
					// With unit b/s and multiplier M, a preset of 100 reads as 100 Mb/s.
					bitrate.Content = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.Bitrate.ToString(System.Globalization.CultureInfo.InvariantCulture);
					bitrate.unit = "b/s";
					bitrate.multiplier = "M";

					// subnet auto address stuff
					SclPrivate privateStuff = subnetNew.CreatePrivate();
					if(privateStuff == null)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create Private","AddSubElementsAtCreationTime");
						return false;
					}

					SclCommunication comm = (subnetNew.Parent as SclCommunication);
					// The start address preset is written only when this is the single subnetwork
					// of its communication parent. Later subnetworks, or one without such a
					// parent, get the private element typed but empty.
					if((comm != null)&&(comm.SubNetworkCount == 1))
						privateStuff.Content = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.AutoAddressStartAddress; 

					privateStuff.type = "Siemens-Start-Address";  

					privateStuff = subnetNew.CreatePrivate();
					if(privateStuff == null)
					{
						Trace.WriteLineIf(s_traceSwitch.TraceError,"Could not create Private","AddSubElementsAtCreationTime");
						return false;
					}
					privateStuff.type = "Siemens-Default-Subnet-Mask";  
					privateStuff.Content = ConfPresetManager.Instance.Preset.CommunicationPresets.SubnetworkPreset.SubnetworkMask; 
					return true;
				}
			}

			return true; // we don't create any additional stuff
		}
		
		public static int EstimateXmlStringLength(SclContainer container)
		{
			if(container == null)
				return 0;

			int estimatedLength=0;
			// Nested containers are counted recursively, so each one adds its own name twice plus
			// 50; a nested result is divided back by 3 so the tripling is applied only once
			// overall.
			estimatedLength += container.SclName.Length *2;
			estimatedLength += 50;

			foreach (Scl block in container.Children)
			{
				SclContainer sc = (block as SclContainer);
				if (sc != null)
					estimatedLength +=  EstimateXmlStringLength(sc) / 3;
				else
				{
					estimatedLength += block.SclName.Length *2;
					estimatedLength += block.Value.Length; 
					estimatedLength += 10;
				}
			}

			// Example: a container whose name has 4 characters, holding one leaf with a
			// 3-character name and a 5-character value, gives 8+50+(6+5+10)=79, which is returned
			// as 237. A null container returns 0.
			return estimatedLength*3;
		}

		public static bool AddToListHash(ref Hashtable listHash,object key, object listObj)
		{
			if(listHash == null || key == null)
				return false;

			// A missing key gets a new empty list, so the first object added for a key starts its
			// group.
			if(!listHash.ContainsKey(key))
				listHash.Add(key,new ArrayList());

			ArrayList list = (listHash[key] as ArrayList);

			// If an existing entry under the key is not an ArrayList, the call fails without
			// adding anything.
			if(list == null)
				return false;

			list.Add(listObj);

			return true;
		}

		public static void AddProcessingInstruction(SclFile file)
		{
			// The processing instruction is created through the file and given XML version 1.0 and
			// UTF-8 encoding values.
			SclContainer pi = (SclContainer)file.CreateSclContainer(SclClassIdNet.ProcessingInstruction);
			pi.set_Value(Siemens.Siprotec.SclNET.SclNameIdNet.Version,"1.0");
			pi.set_Value(Siemens.Siprotec.SclNET.SclNameIdNet.Encoding,"UTF-8");
		}
	}
}
