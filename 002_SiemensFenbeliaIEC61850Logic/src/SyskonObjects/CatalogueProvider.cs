using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;
namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// The interface for the CatalogueWindow. It provides all necessary methods of the IEC61850Logic Part for
	/// the CatalogueWindow.
	/// </summary>
	public class CatalogueProvider
	{
		/// <summary>
		/// Protected constructor; the class only offers static members.
		/// </summary>
		protected CatalogueProvider()
		{
		}

		/// <summary>
		/// This function is called when the user deletes an allocation or when he selects an allocation
		/// in the SclWindowand gets the CdcList for Creation of Source or Destination Allocations.
		/// It can also be called by the CreateAllocSrcCmd to  reset the lists.
		/// </summary>
		/// <param name="allocs">The allocationList which specifies the allocations of the current selection.</param>
		public static void InvalidateSelection( ArrayList allocs )
		{
			// An empty or missing selection clears both cached lists, so the state checks that
			// read them fall back to FitToSelection.
			if ( allocs == null || allocs.Count == 0 )
			{
				sourceCdcList = null;
				destCdcList = null;
			}
			else
			{
				// The source list is built from the selection's sources and the destination list
				// from its destinations; source objects are later matched against destCdcList and
				// destination objects against sourceCdcList.
				sourceCdcList = AllocTools.CreateSelectionCdcList( allocs, true );
				destCdcList = AllocTools.CreateSelectionCdcList( allocs, false );
			}
		}

		//methodes used by the tree provider------------------------------------
		/// <summary>
		/// This function returns all SclAccessPoint of the parts of a scl model, on which GOOSE(SourceControlBlocks)
		/// can be sent from, if the source parameter was set to true. Or else it returns all other SclApplication,
		/// which received a SourceControlBlock (and therefore a GooseApplication (SIP4)).
		/// </summary>
		/// <returns> All AccessPoints containing the specified GOOSE</returns>
		public static ArrayList GetAccessPoints( ApplicationBase app, bool source )
		{
			ArrayList accessPointList = new ArrayList();
			if ( app == null ) return accessPointList;

			SclContainer model = app.GetCorrespondingParentElement();
			// Which IEDs count depends on where the application sits. Under a subnetwork, access
			// points of that subnetwork are kept if their IED is GOOSE capable; under a
			// substation, access points of all subnetworks are kept if their IED is report
			// capable.
			if ( model is SclSubNetwork )
			{
				SclSubNetwork subnet = model as SclSubNetwork;

				//only use apss from sip4-devices as source
				foreach ( SclAccessPoint ap in SubnetworkTools.GetAllAccessPoints( subnet ) )
				{
					// Access points not owned directly by an IED are skipped, as are null entries.
					if ( ap == null ) continue;
					SclIED iedOwner = ap.Parent as SclIED;
					if ( iedOwner == null || !IEDTools.IsGooseCapable( iedOwner, source ) )
					{
						continue;
					}
					accessPointList.Add( ap );
				}
			}
			else if ( model is SclSubstation )
			{
				//allow sip4 to be used as destination
				SclSubNetwork[] subnetworks = SubnetworkTools.GetAllSubnetworks();
				if ( subnetworks != null )
				{
					foreach ( SclSubNetwork subNet in subnetworks )
					{
						foreach ( SclAccessPoint ap in SubnetworkTools.GetAllAccessPoints( subNet ) )
						{
							if ( ap == null ) continue;
							var iedOwner = ap.Parent as SclIED;
							if ( iedOwner == null || !IEDTools.IsReportCapable( iedOwner, source ) )
							{
								continue;
							}
							accessPointList.Add( ap );
						}
					}
				}
			}
			return accessPointList;
		}

		/// <summary>
		/// Returns the corresponding childs of the given parent.
		/// </summary>
		/// <param name="parent">The given parent</param>
		/// <param name="isSource">Indicates if it is a treebuild for source or destination objects</param>
		/// <param name="app">The application UUID of the application to create the tree for</param>
		/// <returns>The childs as ArrayList</returns>
		public static ArrayList GetChilds ( SclContainer parent, bool isSource, ApplicationBase app )
		{
			if ( parent == null || app == null ) return null;
			// GOOSE applications get deeper trees: destination data objects under logical nodes,
			// and DA groups under source data objects.
			bool appIsSip4Goose = ( app as GooseApplicationBase ) != null;

			ArrayList childList = new ArrayList();
			// Unhandled class ids give an empty list, while null arguments give null; callers must
			// handle both.
			switch ( parent.ClassId )
			{
				case SclClassIdNet.SclAccessPoint:
					childList = GetLNsOrLDevices( parent as SclAccessPoint );
					break;
				case SclClassIdNet.SclLDevice:
					childList = GetLNsOrLN0( parent as SclLDevice );
					break;
				case SclClassIdNet.SclLN0:
				case SclClassIdNet.SclLN:
					if ( isSource )
						childList = GetDataObjectsAsSource( parent as SclLNBase, false );
					else if ( appIsSip4Goose )
						childList = GetDataObjectsAsDestination( parent as SclLNBase, false );
					break;
				case SclClassIdNet.SclDO:
				case SclClassIdNet.SclDOI:
					if ( isSource )
					{
						if ( appIsSip4Goose )
							childList = GetDAGroupsAsSource( parent, false );
					}
					break;
				default:
					break;
			}
			return childList;
		}

		/// <summary>
		/// Check if the given object has childs in the IEC61850 structure
		/// </summary>
		/// <param name="parent">The parent object </param>
		/// <param name="isSource">set true if the parentobject is a source</param>
		/// <param name="app">The application UUID to create tree for</param>
		/// <returns>true if the object has Childs</returns>
		public static bool HasChilds ( SclContainer parent, bool isSource, ApplicationBase app )
		{
			if ( parent == null || app == null ) return false;
			bool appIsSip4Goose = ( app as GooseApplicationBase ) != null;

			ArrayList childList = null;
			switch ( parent.ClassId )
			{
				case SclClassIdNet.SclAccessPoint:
					var AccPoint = parent as SclAccessPoint;
					// For access points and logical devices, only the counts are checked, without
					// building the child list.
					return ( HasLDevices( AccPoint ) || HasLNs( AccPoint ) );

				case SclClassIdNet.SclLDevice:
					return HasLNBases( parent as SclLDevice );

				case SclClassIdNet.SclLN0:
				case SclClassIdNet.SclLN:
					if ( isSource )
						childList = GetDataObjectsAsSource( parent as SclLNBase, true );
					else if ( appIsSip4Goose )
						childList = GetDataObjectsAsDestination( parent as SclLNBase, true );
					return ( childList != null && childList.Count != 0 );

				case SclClassIdNet.SclDO:
				case SclClassIdNet.SclDOI:
					if ( isSource )
					{
						if ( appIsSip4Goose )
							childList = GetDAGroupsAsSource( parent, true );
					}
					return ( childList != null && childList.Count != 0 );

				default:
					break;
			}
			return false;
		}

		private static ArrayList GetLNsOrLDevices( SclAccessPoint accessPoint )
		{
			ArrayList childList = new ArrayList();
			if ( accessPoint == null ) return childList;

			// Logical devices of a server take precedence. The access point's own LNs are listed
			// only when it has no server or the server has no logical devices.
			if ( accessPoint.Server != null && accessPoint.Server.LDeviceCount > 0 )
				childList.AddRange( accessPoint.Server.LDevices );
			else if ( accessPoint.LNCount > 0 )
				childList.AddRange( accessPoint.LNs );

			return childList;
		}

		private static ArrayList GetLNsOrLN0( SclLDevice lDevice )
		{
			ArrayList childList = new ArrayList();
			if ( lDevice == null ) return childList;

			if ( lDevice.LNCount > 0 )
				childList.AddRange( lDevice.LNs );
			// LN0 is always placed first, ahead of the other logical nodes, even when the device
			// has no further LNs. If LN0 is missing, a null entry is inserted.
			childList.Insert( 0, lDevice.LN0 );

			return childList;
		}

		private static ArrayList GetDataObjectsAsSource ( SclLNBase lnBase, bool checkIfChildExist )
		{
			ArrayList lnBaseDos = new ArrayList();
			if ( lnBase == null || lnBase.RefLNodeType == null ) return lnBaseDos;

			SclValueIdNet valId = SclValueIdNet.ctUnknown;
			SclDOI doi;
			foreach ( SclDO Do in lnBase.RefLNodeType.DOs )
			{
				valId = SclLinkInfos.GetValueId( SclObjectFinder.GetCDC( Do ) );
				// A data object is offered as a source if its CDC is known and its direction
				// allows Tx. It also needs DA groups, or all DAs named by the CDC's DA links on
				// its DO type. Objects with DA groups are listed whole here and split up one level
				// below.
				if ( valId == SclValueIdNet.ctUnknown || ( !SclLinkInfos.HasDAGroups( valId ) && !RequiredDAsExistAsSource( valId, Do ) )
						 || !DirectionPermitted( Do, lnBase, true ) )
				{
					continue;
				}
				// An existing instance is preferred over the type's DO so that later lookups see
				// instance data such as privates and descriptions.
				doi = lnBase.get_DOI( Do.name );
				if ( doi != null )
					lnBaseDos.Add( doi );
				else
					lnBaseDos.Add( Do );

				// In existence-check mode the first match is enough; HasChilds only tests that the
				// list is not empty.
				if ( checkIfChildExist ) break;
			}		  
			return lnBaseDos;
		}

		private static ArrayList GetDataObjectsAsDestination( SclLNBase lnBase, bool checkIfChildExist )
		{
			ArrayList lnBaseDos = new ArrayList();
			if ( lnBase == null || lnBase.RefLNodeType == null ) return lnBaseDos;
			// Data objects are offered as destinations only on logical nodes of IEDs that IEDTools
			// reports as Sip4 devices.
			if ( !IsLNBaseFromSip4Device( lnBase ) ) return lnBaseDos;

			SclValueIdNet doCdc;
			foreach ( SclDO Do in lnBase.RefLNodeType.DOs )
			{
				doCdc = SclLinkInfos.GetValueId( SclObjectFinder.GetCDC( Do ) );
				if ( DoCdcMismatch( doCdc, Do ) ) continue;
				if ( !DirectionPermitted( Do, lnBase, false ) ) continue;
				// Do object not known in DO->Sip4 allocation
				if ( lnBase.get_DOI( Do.name ) == null )
					lnBaseDos.Add( Do );
				else
					lnBaseDos.Add( lnBase.get_DOI( Do.name ) );
				if ( checkIfChildExist ) break;
			}
			return lnBaseDos;
		}

		/// <summary>
		/// Returns all daGroups for a given scl container object.
		/// </summary>
		/// <param name="parent">the given scl container object</param>
		/// <param name="checkIfChildExist">true if only the existence should be checked</param>
		/// <returns>all daGroups for a given container objects</returns>
		public static ArrayList GetDAGroupsAsSource( SclContainer parent, bool checkIfChildExist )
		{
			ArrayList daGroupList = new ArrayList();
			SclDO doObj = SclObjectFinder.ConvertToDO( parent );
			if ( doObj == null ) return daGroupList;

			SclValueIdNet valId = SclLinkInfos.GetValueId( SclObjectFinder.GetCDC( doObj ) );
			if ( !SclLinkInfos.HasDAGroups( valId ) ) return daGroupList;

			ArrayList allDAGroups = new ArrayList( SclLinkInfos.GetDAGroups( valId ) );
			foreach ( SclValueIdNet daGroup in allDAGroups )
			{
				if ( daGroup == SclValueIdNet.ctUnknown || !RequiredDAsExistAsSource( daGroup, doObj ) ) continue;
				
				daGroupList.Add( SclLinkInfos.GetValue( daGroup ) );
				if( checkIfChildExist )
					break;
			}
			return daGroupList;
		}

		/// <summary>
		/// Indicates if the given SclDO is allocated as source by any SclLNBase.
		/// </summary>
		/// <param name="lnBase">the scl logical node base</param>
		/// <param name="Do">the scl data object</param>
		/// <returns>true if the do is used as source, otherwise false</returns>
		private static bool IsSourceDoAllocated( SclLNBase lnBase, SclDO Do )
		{
			//at the moment the source allocations wont be checked because
			//no allocations in the logic.lst implement the destination-mechanism
			return false;
		}

		/// <summary>
		/// Indicates if the given SclDO is allocated as destination by any lnBase
		/// </summary>
		/// <param name="lnBase">the scl logical node base</param>
		/// <param name="Do">the scl data object</param>
		/// <returns>true if the do is used as destination, otherwise false</returns>
		private static bool IsDestinationDoAllocated( SclLNBase lnBase, SclDO Do )
		{
			if ( lnBase == null || Do == null ) return false;
			SclAccessPoint accessPoint = lnBase.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
			string DoDesc = TextHelper.CreateObjectPath( lnBase, Do );

			// When the access point has a server, only logical nodes under its logical devices are
			// searched; otherwise its direct LNs are searched. The access point found from lnBase
			// is assumed to be present.
			if ( accessPoint.Server != null )
			{
				foreach ( SclLDevice lDevice in accessPoint.Server.LDevices )
					foreach ( SclLNBase targetLnBase in lDevice.LNBases )
						if ( IsAllocatedAsDest( targetLnBase, DoDesc ) )
							return true;
			}
			else
			{
				foreach ( SclLN targetLnBase in accessPoint.LNs )
					if ( IsAllocatedAsDest( targetLnBase, DoDesc ) )
						return true;
			}
			return false;
		}

		private static bool IsAllocatedAsDest( SclLNBase targetLnBase, string destDoPath )
		{
			if ( targetLnBase.Inputs != null )
				foreach ( SclExtRef extRef in targetLnBase.Inputs.ExtRefs )
				{
					// Inputs with an empty internal address are skipped. Only references that
					// carry one can name a destination path.
					if ( extRef == null || extRef.intAddr == string.Empty )
						continue;
					if ( destDoPath == TextHelper.CreateObjectPath( extRef ) )
						return true;
				}
			foreach ( SclPrivate Private in targetLnBase.Privates )
			{
				// Besides ExtRefs, a destination may be recorded as a private of type
				// "Siemens-Application-IntAdr" on the target node; both kinds are compared by
				// their object path.
				if ( Private == null || Private.type != "Siemens-Application-IntAdr" )
					continue;
				if ( destDoPath == TextHelper.CreateObjectPath( Private ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Indicates if all required SclDA-elements of the allocated dataobject exist as outputs of the
		/// specified lnBase
		/// </summary>
		/// <param name="objectValId">the daGroup as valueId</param>
		/// <param name="sourceDo">the source do</param>
		/// <returns>true if all required dataattributes exist, otherwise false</returns>
		private static bool RequiredDAsExistAsSource( SclValueIdNet objectValId, SclDO sourceDo )
		{
			SclDALinkNet[] DaLinks = SclLinkInfos.GetDALinks( objectValId );
			// A CDC with no DA links can never be satisfied, so the answer is false rather than
			// true for an empty set.
			if ( DaLinks.Length == 0 ) return false;

			AllocObject allocObj = null;
			string doRef;
			foreach( SclDALinkNet daLink in DaLinks )
			{
				doRef = SclLinkInfos.GetValue( daLink.SourceDA );
				if ( !SclObjectFinder.AllocObjectExists( sourceDo.RefDOType, doRef, ref allocObj ) ) return false;
			}
			return true;
		}

		/// <summary>
		/// Indicates if all required SclDA-elements of the allocated dataobject exist as outputs of the
		/// specified lnBase
		/// </summary>
		/// <param name="objectValId">the daGroup as valueId</param>
		/// <param name="destDo">the destination do</param>
		/// <returns>true if all required dataattributes exist, otherwise false</returns>
		private static bool RequiredDAsExistAsDestination( SclValueIdNet objectValId, SclDO destDo )
		{
			string sourceDoName = string.Empty;
			SclFCDANet[] targetFCDAs = SclLinkInfos.GetMaxTargetFCDA( objectValId );
			// As on the source side, an empty target FCDA set means the object cannot receive and
			// so it is not allowed.
			if ( targetFCDAs.Length == 0 ) return false;

			AllocObject allocObj = null;
			foreach( SclFCDANet targetFCDA in targetFCDAs)
				if( !SclObjectFinder.AllocObjectExists( destDo.RefDOType, SclLinkInfos.GetValue( targetFCDA.DA ), ref allocObj ) )
					return false;
			return true;
		}

		/// <summary>
		/// Indicates if the tx- or rx direction bit is set resp. cleared for a data object with a syskon annotation
		/// </summary>
		private static bool DirectionPermitted( SclDO DO, SclLNBase lnBase, bool dirTx )
		{
			var Doi = lnBase.get_DOI( DO.name );
			// Only data objects whose CDC is the syskon value carry a direction. All others pass
			// in both directions.
			if ( SclObjectFinder.GetCDC( DO ) != SclLinkInfos.GetValue( SclValueIdNet.ctSys ) )
				return true;			// no syskon annotation

			// Without an instance there is no direction entry, so the object is treated as Tx
			// only: allowed as a source, refused as a destination.
			if ( Doi == null )
				return dirTx;			// no direction bit set in L-file

			foreach ( SclPrivate Private in Doi.Privates )
			{
				if ( Private.type != "Siemens-Dir" ) continue;
				string strValue = string.Empty;
				if ( dirTx )
					strValue = "Tx";	
				else
					strValue = "Rx";	
				// The first "Siemens-Dir" private decides the result; any later ones are ignored.
				// Content other than exactly "Tx" or "Rx" fails both directions.
				return ( Private.Content == strValue );
			}
			// Instances without a direction private behave like a missing instance, Tx only.
			return dirTx;
		}

		//methodes used by injection in Mediator (action on mousedown)---------
		/// <summary>
		/// Checks if the given DO Ref is allocatable.
		/// </summary>
		/// <param name="catalogueObject">The given CatalogueObject to check.</param>
		/// <param name="checkAsSource">Indicates if the given Do is a Source or Dest.</param>
		/// <param name="app">The Application UUID</param>
		/// <returns>true if the given object is allocatable, otherwise false.</returns>
		public static bool IsAllocatable ( object catalogueObject,
																			 bool checkAsSource, ApplicationBase app )
		{
			var scldo = catalogueObject as SclContainer;
			if ( scldo == null )
			{
				// Plain strings are DA group names. They may only be allocated as sources, and
				// only when they are not empty.
				if ( catalogueObject is String )
				{
					if ( !checkAsSource )
						return false;
					else
						return ( ( catalogueObject as string ) != string.Empty );
				}
				return false;
			}
			bool appIsSip4Goose = ( app as GooseApplicationBase ) != null;
			switch ( scldo.ClassId )
			{
				case SclClassIdNet.SclLN0:
				case SclClassIdNet.SclLN:
					// Logical nodes are only destinations. For GOOSE applications, nodes of Sip4
					// devices are refused, and a node without an IED is refused.
					if ( checkAsSource )
						return false;
					if ( appIsSip4Goose )
					{
						SclIED iedRef = scldo.get_Parent( SclClassIdNet.SclIED ) as SclIED;
						if ( iedRef == null )
							return false;
						return !IEDTools.IsSip4Device( iedRef );
					}
					else 
						return true;

				case SclClassIdNet.SclDO:
				case SclClassIdNet.SclDOI:
					// Outside of GOOSE source selection a data object is always allocatable. As a
					// GOOSE source it is allocatable only whole, that is when its CDC has no DA
					// groups.
					if ( !checkAsSource || !appIsSip4Goose ) return true;
					SclDO Do = SclObjectFinder.ConvertToDO( scldo );
					if ( Do == null ) return false;
					SclValueIdNet valId = SclLinkInfos.GetValueId( SclObjectFinder.GetCDC( Do ) );
					return !SclLinkInfos.HasDAGroups( valId );

				default:
					break;
			}
			return false;
		}

		/// <summary>
		/// Gets the Norm Text of the current object (as last part if obj. is an endnode)
		/// </summary>
		/// <param name="ap">the access point</param>
		/// <returns>The Norm Text of the current object</returns>
		public static string GetName( SclAccessPoint ap )
		{
			return AccessPointTools.GetNormText( ap );
		}

		/// <summary>
		/// Gets the Norm Text of the current object (as last part if obj. is an endnode)
		/// </summary>
		/// <param name="lDev">the ldevice</param>
		/// <returns>The Norm Text of the current object</returns>
		public static string GetName( SclLDevice lDev )
		{
			if ( lDev == null ) return string.Empty;
			return lDev.inst;
		}

		/// <summary>
		/// Gets the Norm Text of the current object (as last part if obj. is an endnode)
		/// </summary>
		/// <param name="lnBase">the logical node</param>
		/// <returns>The Norm Text of the current object</returns>
		public static string GetName( SclLNBase lnBase )
		{
			if ( lnBase == null ) return string.Empty;
			return lnBase.Id;
		}

		/// <summary>
		/// Gets the Norm Text of the current data object.
		/// </summary>
		/// <param name="Do">the data object</param>
		/// <returns>The Norm Text of the current data object</returns>
		public static string GetName( SclDO Do )
		{
			if ( Do == null ) return string.Empty;
			return Do.name;
		}

		/// <summary>
		/// Gets the Norm Text of the current DataObjectInstance.
		/// </summary>
		/// <param name="doi">the data object instance</param>
		/// <returns>The Norm Text of the current data object instance</returns>
		public static string GetName( SclDOI doi )
		{
			if ( doi == null ) return string.Empty;
			return doi.name;
		}

		/// <summary>
		/// Gets the Norm Text of the current daGroup (as last part if obj. is an endnode)
		/// </summary>
		/// <param name="daGroupName">the name of the daGroup</param>
		/// <returns>The name of the daGroup for the catalogue</returns>
		public static string GetName( string daGroupName )
		{
			return TextHelper.GetGuiDaGroupName( daGroupName );
		}

		/// <summary>
		/// Gets the SysKon Text of the current object in user resp. displayable format
		/// </summary>
		/// <param name="ied">the ied</param>
		/// <returns>The SysKon Text of the current object</returns>
		public static string GetText( SclIED ied )
		{
			if ( !IEDTools.IsSiemensDevice( ied ) ) return string.Empty;
			return ied.desc;
		}

		/// <summary>
		/// Gets the SysKon Text of the current object in user resp. displayable format
		/// </summary>
		/// <param name="ap">the access point</param>
		/// <returns>The SysKon Text of the current object</returns>
		public static string GetText( SclAccessPoint ap )
		{
			return AccessPointTools.GetSiprotecText( ap );
		}

		/// <summary>
		/// Gets the SysKon Text of the current object in user resp. displayable format
		/// </summary>
		/// <param name="lDev">the ldevice</param>
		/// <returns>The SysKon Text of the current object</returns>
		public static string GetText( SclLDevice lDev )
		{
			if ( !IsSiprotecObject( lDev ) ) return string.Empty;
			return lDev.desc;
		}

		/// <summary>
		/// Gets the SysKon Text of the current object in user resp. displayable format
		/// </summary>
		/// <param name="lnBase">the logical node base</param>
		/// <returns>The SysKon Text of the current object</returns>
		public static string GetText( SclLNBase lnBase )
		{
			if ( !IsSiprotecObject( lnBase ) ) return string.Empty;
			return lnBase.desc;
		}

		/// <summary>
		/// Gets the SysKon Text of the current data object.
		/// </summary>
		/// <param name="Do">the scl data object.</param>
		/// <returns>The SysKon Text of the current data object</returns>
		public static string GetText( SclDO Do )
		{
			if ( !IsSiprotecObject( Do ) ) return string.Empty;
			return Do.desc;
		}

		/// <summary>
		/// Gets the SysKon Text of the current data object instance.
		/// </summary>
		/// <param name="doi">the scl data object instance.</param>
		/// <returns>The SysKon Text of the current data object instance</returns>
		public static string GetText( SclDOI doi )
		{
			if ( !IsSiprotecObject( doi ) ) return string.Empty;
			return doi.desc;
		}

		/// <summary>
		/// Gets the Sip4 Text of the current daGroup.
		/// </summary>
		/// <param name="daGroupName">The name of the daGroup.</param>
		/// <returns>The SysKon Text of the current daGroup</returns>
		public static string GetText( string daGroupName, SclLNBase lnBase )
		{
			if ( !IsSiprotecObject( lnBase ) || daGroupName == null || daGroupName == string.Empty ) return string.Empty;
			return TextHelper.GetSiprotecTextForDaGroup( daGroupName, lnBase );
		}

		private static bool IsSiprotecObject( SclContainer container )
		{
			if ( container == null ) return false;
			SclIED iedRef = container.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			return IEDTools.IsSiemensDevice( iedRef );
		}

		private static bool IsLNBaseFromSip4Device ( SclLNBase lnbase )
		{
			if ( lnbase == null ) return false;
			var iedRef = lnbase.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			if ( iedRef == null ) return false;
			return IEDTools.IsSip4Device( iedRef );
		}

		private static bool HasLDevices( SclAccessPoint ap )
		{
			return ( ap != null && ap.Server != null && ap.Server.LDeviceCount > 0 );
		}

		private static bool HasLNs( SclAccessPoint ap )
		{
			return ( ap != null && ap.LNCount > 0 );
		}

		private static bool HasLNBases( SclLDevice lDev )
		{
			return ( lDev != null && lDev.LNBaseCount > 0 );
		}

		private static bool DoCdcMismatch( SclValueIdNet currentDoCdc, SclDO scldo )
		{
			// Unknown CDCs, CDCs that use DA groups, and CDCs whose target DAs are not all present
			// on the DO type are all rejected as destinations.
			if ( currentDoCdc == SclValueIdNet.ctUnknown )
				return true;
			if ( SclLinkInfos.HasDAGroups( currentDoCdc ) )
				return true;
			if( !RequiredDAsExistAsDestination( currentDoCdc, scldo ) )
				return true;
			return false;
		}

		public enum AllocState
		{
			NoAllocObject = 0,
			FitToSelection,
			Available,
			Unavailable
		}

		public static AllocState GetAllocState( object allocObject, SclLNBase parentLnBase, bool source, Allocation alloc, bool dragDrop )
		{
			if ( allocObject == null || parentLnBase == null )
				return AllocState.NoAllocObject;

			ArrayList cdcList = null;
			// On drag and drop the cached selection lists are replaced by one built from the
			// dragged allocation, or Allocation.None. It is built for the opposite side, because
			// each side is matched against the other.
			if ( dragDrop )
			{
				ArrayList allocList = new ArrayList();
				allocList.Add( alloc != null ? alloc : Allocation.None );
				cdcList = AllocTools.CreateSelectionCdcList( allocList, !source );
			}

			if( source )
				return GetAllocStateForSourceObject( allocObject, cdcList );
			else
				return GetAllocStateForDestinationObject( allocObject, parentLnBase, cdcList );
		}
		
		/// <summary>
		/// gets the allocState for a source Object.
		/// </summary>
		/// <param name="sourceObject">the source object.</param>
		/// <param name="cdcOverrideList">the cdc list use in priority if not null</param>
		/// <returns>the allocState</returns>
		public static AllocState GetAllocStateForSourceObject( object sourceObject, ArrayList cdcOverrideList )
		{
			// A non-null override list replaces the cached destination list. Source objects are
			// compared with the destination CDCs of the current selection.
			ArrayList cdcList = ( cdcOverrideList == null ? destCdcList : cdcOverrideList );
			// With no selection to compare against, every source object counts as fitting.
			if ( cdcList == null || cdcList.Count == 0 )
				return AllocState.FitToSelection;

			SclValueIdNet valId = SclValueIdNet.ctUnknown;
			string cdc = string.Empty;
			if ( sourceObject is SclDOI )
				cdc = SclObjectFinder.GetCDC( ( ( SclDOI )sourceObject ).DO );
			else if ( sourceObject is SclDO )
				cdc = SclObjectFinder.GetCDC( ( SclDO )sourceObject );
			else if ( sourceObject is String )
				cdc = ( string )sourceObject;
			else
				return AllocState.NoAllocObject;

			valId = SclLinkInfos.GetValueId( cdc );
			// CDCs that are split into DA groups are not allocated as a whole object, so they get
			// no state here.
			if ( SclLinkInfos.HasDAGroups( valId ) )
				return AllocState.NoAllocObject;
			else
			{
				SclValueIdNet targetCdcVal = SclLinkInfos.GetTargetCDC( valId );
				// A single selected destination CDC that differs from the target CDC of this
				// object is enough to make it only Available. FitToSelection needs every entry to
				// match, and an empty list never reaches this loop.
				foreach ( SclValueIdNet destCdc in cdcList )
					if ( destCdc != targetCdcVal )
						return AllocState.Available;
			}
			return AllocState.FitToSelection;
			
		}

		/// <summary>
		/// gets the allocState for a destination Object.
		/// </summary>
		/// <param name="destObject">the destination object.</param>
		/// <param name="destLn">the active destination LD</param>
		/// <param name="cdcOverrideList">the cdc list use in priority, if not null</param>
		/// <returns>the allocState</returns>
		public static AllocState GetAllocStateForDestinationObject ( object destObject, SclLNBase destLn,
																																 ArrayList cdcOverrideList )
		{
			// Logical nodes as destinations always fit and are not checked against CDCs or
			// existing allocations.
			if ( destObject is SclLNBase )
				return AllocState.FitToSelection;

			ArrayList cdcList = ( cdcOverrideList == null ? sourceCdcList : cdcOverrideList );
			SclDO scldo = null;
			if ( destObject is SclDO )
				scldo = ( SclDO )destObject;
			else if ( destObject is SclDOI )
				scldo = ( ( SclDOI )destObject ).DO;
			else
				return AllocState.NoAllocObject;

			// A missing destination node, or a data object that an input or private address of the
			// same access point already points to, makes the object Unavailable. This check runs
			// before the empty-list shortcut, so an allocated object stays Unavailable even when
			// nothing is selected.
			if ( destLn == null || IsDestinationDoAllocated( destLn, scldo ) ) return AllocState.Unavailable;
 
			if ( cdcList == null || cdcList.Count == 0 )
				return AllocState.FitToSelection;
			
			SclValueIdNet valId = SclLinkInfos.GetValueId( SclObjectFinder.GetCDC( scldo ) );
			// Each source CDC is mapped to its target CDC before comparing. For example, with two
			// selected sources whose target CDCs are A and B and a destination of CDC A, the entry
			// B returns Available.
			foreach ( SclValueIdNet sourceCdc in cdcList )
			{
				if ( SclLinkInfos.GetTargetCDC( sourceCdc ) != valId )
					return AllocState.Available;
			}

			return AllocState.FitToSelection;
		}

		public static AllocState GetAllocState ( ArrayList allocList, Allocation alloc, bool checkSourceOfList )
		{
			// An allocation that has neither end set is only Available when every listed
			// allocation has just the checked end and lacks the other one.
			if ( !alloc.HasSource && !alloc.HasDestination && HasSourceXorDest( allocList, checkSourceOfList ) )
				return AllocState.Available;

			// Several allocations with different source names cannot share one source, so the
			// state drops to Available.
			if ( checkSourceOfList && allocList.Count > 1  && HasDifferentSourceObjects( allocList ))
				return AllocState.Available;

			ArrayList cdcList = AllocTools.CreateSelectionCdcList( allocList, checkSourceOfList );

			return GetAllocStateFromCDCList( cdcList, alloc, checkSourceOfList );
		}

		private static bool HasDifferentSourceObjects ( ArrayList allocList )
		{
			// A non-Allocation first entry counts as a difference. The caller only gets here with
			// more than one entry.
			Allocation alloc = allocList[0] as Allocation;
			if ( alloc == null )
				return true;
			string source = alloc.SourceName;
			for ( int i = 1; i < allocList.Count; i++ )
			{
				Allocation currentAlloc = allocList[i] as Allocation;
				if ( currentAlloc == null || source != currentAlloc.SourceName )
					return true;
			}
			return false;
		}

		private static bool HasSourceXorDest ( ArrayList allocList,bool checkSourceOfList )
		{
			if ( allocList == null || allocList.Count == 0 ) return false;
			// A non-Allocation entry in the list throws here, because foreach casts each element.
			foreach ( Allocation alloc in allocList )
			{
				if ( checkSourceOfList && !alloc.HasSourceOnly )
					return false;
				if ( !checkSourceOfList && !alloc.HasDestinationOnly )
					return false;
			}
			return true;
		}


		public static AllocState GetAllocStateByIniSets ( ArrayList initializerSets, Allocation alloc, bool CheckSourceOfList )
		{
			if ( initializerSets == null || initializerSets.Count == 0 )
				return AllocState.FitToSelection;

			ArrayList cdcList = new ArrayList();
			foreach ( CreateAllocationSources.InitializerSet initSet in initializerSets )
			{
				if ( CheckSourceOfList )
				{
					// When checking sources, the CDCs of existing sources are collected, and the
					// reverse when checking destinations, as GetAllocState does. Sets without
					// existing data add nothing, which can leave the list empty and so FitToSelection.
					if ( initSet.ExistingAllocationData != null && initSet.ExistingAllocationData.source != null )
						cdcList.Add( initSet.ExistingAllocationData.source.CDC );
				}
				else
				{
					if ( initSet.ExistingAllocationData != null && initSet.ExistingAllocationData.destination != null )
						cdcList.Add( initSet.ExistingAllocationData.destination.CDC );
				}
			}
			return GetAllocStateFromCDCList( cdcList, alloc, CheckSourceOfList );
		}

		private static AllocState GetAllocStateFromCDCList ( ArrayList cdcList, Allocation alloc, bool checkSourceOfList )
		{
			if ( cdcList.Count == 0 )
				return AllocState.FitToSelection;

			// More than one source CDC can never match a single destination, so this is Available
			// without comparing values.
			if ( checkSourceOfList && cdcList.Count > 1 )
				return AllocState.Available;

			SclValueIdNet allocValId = ( checkSourceOfList ? alloc.DestinationCdcVal : alloc.SourceCdcVal );
			// An allocation whose CDC on the other end is unknown is not compared and counts as
			// fitting.
			if ( allocValId == SclValueIdNet.ctUnknown )
				return AllocState.FitToSelection;

			if ( checkSourceOfList )
			{
				// When sources are checked, each listed CDC is mapped to its target and compared
				// with the allocation's destination CDC. In the other direction, the allocation's
				// source CDC is mapped once and compared with each listed CDC.
				foreach ( SclValueIdNet cdcVal in cdcList )
					if ( SclLinkInfos.GetTargetCDC( cdcVal ) != allocValId )
						return AllocState.Available;
			}
			else
			{
				SclValueIdNet targetCdcVal = SclLinkInfos.GetTargetCDC( allocValId );
				foreach ( SclValueIdNet cdcVal in cdcList )
					if ( cdcVal != targetCdcVal )
						return AllocState.Available;
			}
			return AllocState.FitToSelection;
		}

		#region Variables
		/// <summary>
		/// These cached lists are static and shared by all callers. InvalidateSelection replaces
		/// them, and GetAllocState overrides them during drag and drop.
		/// </summary>
		static ArrayList sourceCdcList = null;
		static ArrayList destCdcList = null;
    #endregion
	}
}
