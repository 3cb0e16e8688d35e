/*
 * Gathers the access points of the loaded SCD whose reference list is empty, building a new list
 * on every get and returning an empty list when no root is loaded. Name supplies the localized
 * default subnet title.
 */
using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	public class DisconnectedAccessPoints
	{
		public DisconnectedAccessPoints()
		{
        }

		public ArrayList AccessPointList
		{
			get
			{
				ArrayList list = new ArrayList();
                
				SclSCL scl = SclFileManager.Instance.ScdRoot;
				if(null == scl)
					return list;
                
				foreach(SclIED ied in scl.IEDs)
				{
					foreach(SclAccessPoint ap in ied.AccessPoints)
						if(0 == ap.RefList.Length)
							list.Add(ap);
				}
				return list;
			}
		}

		public String Name
		{
			get
			{
				String name = MessageTable.GetTitle("Network.DefaultSubnetName");
				// An empty title from the message table falls back to the English text.
				if(name == string.Empty)
					name = "Default Subnet";
				return name;
			}
		}

		public override string ToString()
		{
			// Returns a fixed string no matter what the instance holds.
			return "MockMock";
		}
	}
}
