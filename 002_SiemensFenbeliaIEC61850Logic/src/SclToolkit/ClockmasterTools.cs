using System;
using System.Collections;

using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Helper functions for clockmaster access points.
	/// </summary>
	public class ClockmasterTools
	{
		private ClockmasterTools()
		{
		}


		/// <summary>
		/// Returns the SclConnectedAP which refers to the corresponding Access Point
		/// </summary>
		/// <param name="apNormName">normalized name of the Access Point (e.g. "APNAME" or "IEDNAME/ACCESSPOINTNAME")</param>
		/// <returns></returns>
		public static SclConnectedAP GetConnectedAPByAccessPointNormName(string apNormName)
		{
			// Without '/', the whole name is taken as the IED name and apName stays empty. That
			// only matches an IED with a single access point.
			string iedName = apNormName;
			string apName = string.Empty;
			string[] strarr = apNormName.Split('/');
			if (strarr.Length > 1)
			{
				iedName = strarr[0];
				apName = strarr[1];
			}
			foreach (SclIED actIED in SclObjectFinder.ScdScl.IEDs)
			{
				if (actIED.name != iedName || actIED.AccessPoints == null)
					continue;

				// An IED with one access point gives that point's connected AP whatever its name.
				if (actIED.AccessPoints.Length == 1)
				{
					SclConnectedAP ret = SclObjectFinder.GetFirstReferencingContainerByType(actIED.AccessPoints[0], SclClassIdNet.ConnectedAP) as SclConnectedAP;
					return ret;
				}

				foreach (SclAccessPoint actAP in actIED.AccessPoints)
					if (actAP.name == apName)
					{
						SclConnectedAP ret = SclObjectFinder.GetFirstReferencingContainerByType(actAP, SclClassIdNet.ConnectedAP) as SclConnectedAP;
						return ret;
					}
			}
			// Null when no IED matches or no access point name matches.
			return null;
		}

		/// <summary>
		/// Returns a list of all Access Points, which are clockmasters
		/// </summary>
		/// <returns>List of SclAccesPoints</returns>
		public static ArrayList GetAllClockAccessPoints()
		{
			ArrayList listOfAps = new ArrayList();
			foreach (SclIED actIED in SclObjectFinder.ScdScl.IEDs)
				if (actIED.AccessPoints != null)
				foreach (SclAccessPoint actAP in actIED.AccessPoints)
					if (actAP.clock.ToUpper() == bool.TrueString.ToUpper())
						listOfAps.Add(actAP);
			
			return listOfAps;
		}

		/// <summary>
		/// Returns a list of all connected Access Points, which are clockmasters.
		/// </summary>
		/// <returns>List of SclConnectedAPs</returns>
		public static ArrayList GetAllClockConnectedAccessPoints()
		{
			ArrayList listOfClockAPs = GetAllClockAccessPoints();
			ArrayList ret = new ArrayList();
			// Clock access points that are not connected to a subnetwork are dropped.
			foreach (SclAccessPoint actAP in listOfClockAPs)
			{
				SclConnectedAP cAP = SclObjectFinder.GetFirstReferencingContainerByType(actAP, SclClassIdNet.ConnectedAP) as SclConnectedAP;
				if (cAP != null)
					ret.Add(cAP);
			}
			return ret;
		}

		/// <summary>
		/// Returns the primary clockmaster's Connected Access Point
		/// </summary>
		/// <returns>Primary clockmaster's Connected Access Point (if there IS a primary clockmaster)</returns>
		public static SclConnectedAP GetPrimarySIPROTECClockmasterConnAP()
		{
			SclAccessPoint aP = GetPrimarySIPROTECClockmaster();
			if (aP == null)
				return null;
			SclConnectedAP connAP = SclObjectFinder.GetFirstReferencingContainerByType(aP, SclClassIdNet.ConnectedAP) as SclConnectedAP;
			return connAP;
		}

		/// <summary>
		/// Returns the secondary clockmaster's Connected Access Point
		/// </summary>
		/// <returns>Secondary clockmaster's Connected Access Point (if there IS a secondary clockmaster)</returns>
		public static SclConnectedAP GetSecondarySIPROTECClockmasterConnAP()
		{
			SclAccessPoint aP = GetSecondarySIPROTECClockmaster();
			if (aP == null)
				return null;
			SclConnectedAP connAP = SclObjectFinder.GetFirstReferencingContainerByType(aP, SclClassIdNet.ConnectedAP) as SclConnectedAP;
			return connAP;
		}

		/// <summary>
		/// returns the primary clockmaster (if there is one)
		/// </summary>
		/// <returns>primary clockmaster, if there is one (otherwise NULL)</returns>
		public static SclAccessPoint GetPrimarySIPROTECClockmaster()
		{
			return GetSIPROTECClockmaster(0);
		}

		/// <summary>
		/// returns the secondary clockmaster (if there is a secondary)
		/// </summary>
		/// <returns>secondary clockmaster, (if there is one) otherwise NULL</returns>
		public static SclAccessPoint GetSecondarySIPROTECClockmaster()
		{
			return GetSIPROTECClockmaster(1);
		}

		/// <summary>
		/// returns the clockmaster of given nr
		/// </summary>
		/// <param name="nr">implicitly devides the two clockmasters; allowed is only 0 for primary and 1 for secondary</param>
		/// <returns>clockmaster of given nr (if given nr is 0 or 1 and there do exist clockmasters)</returns>
		private static SclAccessPoint GetSIPROTECClockmaster(int nr)
		{
			ArrayList apList = GetAllClockConnectedAccessPoints();
			// With fewer connected clock masters than nr + 1 there is nothing to return. Example:
			// for nr 1, at least two are needed.
			if (apList.Count-1 < nr)
				return null;
			// check for private type "SNTP"
			foreach (SclConnectedAP curAP in apList)
			{
				// A "Siemens-SNTP" private whose content equals nr picks the master explicitly.
				// This takes priority over list order.
				string valueNr = PrivateTools.GetPrivateContentByType(curAP.Privates, "Siemens-SNTP");
				if (valueNr == nr.ToString())
					return curAP.RefAccessPoint;
			}
			
			// backup scenario; nr is not found in any SNTP-client AP
			// return nr'th clockmaster
			SclConnectedAP CAP = apList[nr] as SclConnectedAP;
			if (CAP != null)
				return CAP.RefAccessPoint;
			return null;
		}

		/// <summary>
		/// checks if the given connected access point has the private with type Siemens-SNTP and returns its value
		/// </summary>
		/// <param name="connAP">connected access point in question</param>
		/// <returns>value of Siemens-SNTP or -1 if the given connAP is not of this private</returns>
		public static int HasSiemensSNTPPrivate(SclConnectedAP connAP)
		{
			// no privates at all
			if (connAP == null || connAP.PrivateCount==0)
				return -1;

			SclPrivate curPriv = PrivateTools.GetPrivateByType(connAP.Privates, "Siemens-SNTP");
			if (curPriv == null)
				return -1;

			// Content that does not parse as an integer yields -1, the same as having no private.
			int curVal = -1;
			try
			{
				curVal = Int32.Parse(curPriv.Content);
			}
			catch{;}
			return curVal;
		}

		/// <summary>
		/// Calculates which parameters have to be flaged with update in detail view if a certain set of parameters are changed (IP, IP-Mask, NTP-Client)
		/// </summary>
		/// <param name="connAP">The changed SclConnectedAP</param>
		/// <returns>Hashtable with SclContainer keys and update values</returns>
		public static Hashtable SetUpdateFlagsInclClockmasterParaChanged(SclConnectedAP connAP)
		{
			Hashtable ret = new Hashtable();
			// this should not be necessary, for safety reasons
			if (connAP == null || connAP.RefAccessPoint == null || SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Communication == null)
				return ret;
			AccessPointTools.SetUpdate(connAP, ref ret);

			// Clockmaster parameters have changed
			if (AccessPointTools.IsClock(connAP.RefAccessPoint))
			{
				// When a primary or secondary master changes, every subnetwork gets update flags,
				// because the clients depend on its parameters.
				if (GetPrimarySIPROTECClockmaster() == connAP.RefAccessPoint || GetSecondarySIPROTECClockmaster() == connAP.RefAccessPoint)
				{
					foreach (SclSubNetwork subNet in SclObjectFinder.ScdScl.Communication.SubNetworks)
						AccessPointTools.SetUpdateAllInSubnet(connAP, subNet, ref ret);
				}
			}
			return ret;
		}
	}
}
