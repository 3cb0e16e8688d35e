using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
	/// <summary>
	/// Summary description for UpdateHelper.
	/// </summary>
	[Serializable]
	public class UpdateHelper
	{
		private UpdateHelper()
		{}

		/// <summary>
		/// Will be called in Execute/ExecuteUndo/ExecuteRedo of a Command
		/// after IED parameter have changed to handle update flags for IEDs
		/// which usage is affected by the changed IED parameter
		/// 
		/// Attention: The method will handle only affected Ieds 
		/// of the currently edited IED. The iteration over all existing 
		/// IEDs within a project will be handled in the calling functions.
		/// </summary>
		/// <param name="pType"></param>
		/// <param name="previousUpdateFlags"></param>
		public static void HandleUpdateFlagsUndoCom(string pType, Hashtable previousUpdateFlags)
		{
			// The three checks overlap: MAC-Address and APPID match both the publisher and the
			// GOOSE sets, and IP and IP-SUBNET match both the publisher and the SNTP sets. Undo
			// restores the snapshot if any of them matches.
			bool isPublisherParameterCom = IsPublisherParameterCom(pType);
			bool isGOOSEPublisherAndSubscriberParameterCom = IsGOOSEPublisherAndSubscriberParameterCom(pType);
			bool isSNTPPublisherAndSubscriberParameterCom = IsSNTPPublisherAndSubscriberParameterCom(pType);

			// The whole snapshot is restored, not single flags, because execute may have set flags
			// on several IEDs. For other parameter types execute set no flags, so there is nothing
			// to restore.
			if (isPublisherParameterCom || isGOOSEPublisherAndSubscriberParameterCom || isSNTPPublisherAndSubscriberParameterCom)
				ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(previousUpdateFlags);

		}

		/// <summary>
		/// This is the undo counterpart of HandleUpdateFlagsExecuteIED. It must use the same tests
		/// so that undo restores flags in exactly the cases where execute changed them.
		/// </summary>
		public static void HandleUpdateFlagsUndoIED(SclContainer iedElement, Hashtable previousUpdateFlags)
		{
			bool isPublisherParameterIED = IsPublisherParameterIED(iedElement);
			bool isGOOSEPublisherAndSubscriberParameterIED = IsGOOSEPublisherAndSubscriberParameterIED(iedElement);

			// IsPublisherParameterIED always returns true, so the snapshot is restored for every
			// IED element.
			if (isPublisherParameterIED || isGOOSEPublisherAndSubscriberParameterIED)
				ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(previousUpdateFlags);
		}

		/// <summary>
		/// Will be called in Execute/ExecuteUndo/ExecuteRedo of a Command
		/// after IED parameter have changed to handle update flags for IEDs
		/// which usage is affected by the changed IED parameter
		/// 
		/// Attention: The method will handle only affected Ieds 
		/// of the currently edited IED. The iteration over all existing 
		/// IEDs within a project will be handled in the calling functions.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="pType"></param>
		/// <returns></returns>
		public static Hashtable HandleUpdateFlagsExecuteCom(SclContainer parent, string pType)
		{
			// The snapshot is taken before any handler sets a flag, so it holds the state the
			// caller passes back on undo.
			Hashtable previousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
			
			if (IsPublisherParameterCom(pType))
				HandlePublisherUpdateCom(parent);
			
			if (IsSNTPPublisherAndSubscriberParameterCom(pType))
				HandleSNTPPublisherUpdateCom(parent);
			
			if (IsGOOSEPublisherAndSubscriberParameterCom(pType))
				HandleGOOSEPublisherUpdateCom(parent);

            return previousUpdateFlags;
		}

		/// <summary>
		/// This returns the flag snapshot taken before any change. Every edited element marks its
		/// parent IED, and data sets and GSE controls also mark the IEDs that use the data set.
		/// </summary>
		public static Hashtable HandleUpdateFlagsExecuteIED(SclContainer iedElement)
		{
			Hashtable previousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

			if (IsPublisherParameterIED(iedElement))
				HandlePublisherUpdateIED(iedElement);

			if (IsGOOSEPublisherAndSubscriberParameterIED(iedElement))
				HandleGOOSEPublisherUpdateIED(iedElement);

			return previousUpdateFlags;
		}

		private static bool IsPublisherParameterCom(string pType)
		{
			// Changing any of these addresses affects the IED that owns the connected access
			// point.
			return (pType == "MAC-Address" || pType == "APPID" || pType == "IP-GATEWAY" || pType == "IP" || pType == "IP-SUBNET" || pType == "VLAN-ID" || pType == "VLAN-PRIORITY");

		}

		private static bool IsGOOSEPublisherAndSubscriberParameterCom(string pType)
		{
			return (pType == "MAC-Address" || pType == "APPID");
		}

		private static bool IsSNTPPublisherAndSubscriberParameterCom(string pType)
		{
			return (pType == "IP" || pType == "IP-SUBNET");
		}

		private static void HandlePublisherUpdateCom(SclContainer parent)
		{
			// get parent access point
			SclConnectedAP ap = parent.GetParent(SclClassIdNet.ConnectedAP) as SclConnectedAP;

			// Without a resolved access point reference there is no IED to flag, so nothing is
			// marked.
			if (ap != null && ap.RefAccessPoint != null)
			{
				SclIED parentIed = IEDTools.GetParentIed(ap.RefAccessPoint);
				ProjectFileManager.Instance.SetIedNeedUpdateFlag(parentIed.name, true);
			}
		}

		private static void HandleGOOSEPublisherUpdateCom(SclContainer parent)
		{
			SclGSE gseElement = parent.GetParent(SclClassIdNet.GSE) as SclGSE;

			if (gseElement == null || gseElement.RefGSEControl == null || gseElement.RefGSEControl.RefDataSet == null)
				return;

			// try retrieving SclConnectedAp for subnetwork parameter: if not found this is an inidividual communication service (no parameter for subnetwork available this case)
			SclSubNetwork sclSubnet = parent.GetParent(SclClassIdNet.SubNetwork) as SclSubNetwork;

			// Without a subnetwork parent no IED is flagged, even when the GSE references a data
			// set.
			if (sclSubnet == null)
				return;

			//fetch all source and dest ied and set 'need update flag for this ied
			SclExpert.SetDestinationIEDModifiedFlags(gseElement.RefGSEControl.RefDataSet, null);
		}

		private static void HandleSNTPPublisherUpdateCom(SclContainer parent)
		{
			// get parent access point
			SclConnectedAP ap = parent.GetParent(SclClassIdNet.ConnectedAP) as SclConnectedAP;

			// This only applies to parameters that sit under a connected access point. Otherwise
			// no flags change.
			if (ap == null)
				return;

			ClockmasterTools.SetUpdateFlagsInclClockmasterParaChanged(ap);
		}

		private static bool IsGOOSEPublisherAndSubscriberParameterIED(SclContainer container)
		{
			// is Dataset or GSE control
			if (container.IsClass(SclClassIdNet.DataSet) || container.IsClass(SclClassIdNet.GSEControl))
				return true;
			else
				return false;
		}

		private static bool IsPublisherParameterIED(SclContainer container)
		{
			// This always returns true, so every IED element edit flags its own parent IED.
			return true;
		}

		private static void HandlePublisherUpdateIED(SclContainer iedElement)
		{
			string parentIedName = IEDTools.GetParentIedName(iedElement);

			// A null or empty name leaves all flags unchanged.
			if (parentIedName != null && parentIedName.Length > 0)
				ProjectFileManager.Instance.SetIedNeedUpdateFlag(parentIedName, true);
		}

		private static void HandleGOOSEPublisherUpdateIED(SclContainer iedElement)
		{
			SclDataSet dataSet = iedElement as SclDataSet;

			if (dataSet != null)
			{
				// If a report control block references the data set, the destination IEDs are not
				// flagged.
				SclContainer report = SclObjectFinder.GetFirstReferencingContainerByType(dataSet, SclClassIdNet.ReportControlBlock);

				if (report != null)
					return;
			}
			else
			{
				SclGSEControl gseControl = iedElement as SclGSEControl;

				if (gseControl != null)
					dataSet = gseControl.RefDataSet;
			}

			if (dataSet == null)
				return;

			//fetch all source and dest ied and set 'need update flag for this ied
			SclExpert.SetDestinationIEDModifiedFlags(dataSet, null);
		}
	}
}
