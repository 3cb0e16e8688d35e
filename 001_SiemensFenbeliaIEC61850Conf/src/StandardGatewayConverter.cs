using System;
using System.Collections;
using System.ComponentModel;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Type Converter offering standard gateway addresses for a connectedAP or subnetwork
	/// </summary>
	public class StandardGatewayConverter : StringConverter
	{
		private SclSubNetwork m_Subnet = null;
        /// <summary>
        /// default Konstruktor
        /// </summary>
		public StandardGatewayConverter()
		{
		}
		#region Overrides
        /// <summary>
        /// Checks <para/><param name="context"/> for the type
        /// <para/>of derived objects <see cref="NetzwerkFasSclConnectedAP"/> or <see cref="NetzwerkFasSclSubNetwork"/>
        /// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
            if (context == null)
            {
                return false;
            }
			// The subnet is cached here for GetStandardValues, which depends on this method being
			// called first. For other instance types the previous value stays.
			if (context.Instance is NetzwerkFasSclConnectedAP)
			{
				m_Subnet = (context.Instance as NetzwerkFasSclConnectedAP).Subnet;
			}
			else if (context.Instance is NetzwerkFasSclSubNetwork)
			{
				m_Subnet = (context.Instance as NetzwerkFasSclSubNetwork).Subnet;
			}
			return !(m_Subnet == null);
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			ArrayList gateways = new ArrayList();
			if (m_Subnet != null)
			{
				string s = SubnetworkTools.GetDefaultStandardGateway(m_Subnet);
				// Empty strings and duplicates are dropped.
				if (s !=  String.Empty && !gateways.Contains(s))
				{
					gateways.Add(s);
				}
				foreach (SclConnectedAP connAP in m_Subnet.ConnectedAPs)
				{
					if (connAP != null)
					{
						if (AccessPointTools.IsRouter(connAP.RefAccessPoint))
						{// die Routeradressen zeigen wir nicht als absolute/StandardGW an, da zur Laufzeit mehr als eine
                            // vorhanden sein kann Routing-Tabellenadmin...
							s = AccessPointTools.GetIPAddress(connAP);
							// Router addresses go straight into the offered values.
							if (s != String.Empty && !values.Contains(s))
							{
								values.Add(s);
							}
						}
						else
						{
							s = AccessPointTools.GetStandardGateway(connAP);
							if (s !=  String.Empty && !gateways.Contains(s))
							{
								gateways.Add(s);
							}
						}
					}
				}
			}
			values.Sort();
			gateways.Sort();
			foreach (string s in gateways)
			{
				if (!values.Contains(s))
				{
					values.Add(s);
				}
			}
			
			return new TypeConverter.StandardValuesCollection(values);
		}
		#endregion
	}
}
