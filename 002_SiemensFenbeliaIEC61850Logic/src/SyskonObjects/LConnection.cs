using System;
using System.Text;
using System.Collections.Specialized;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
  /// <summary>
  /// Encapsulates information about the link from an SCL FCDA to its destination (SCL ExtRef
  /// or SCL Private of type IEC61850-PrivSCL-1:leaf).
  /// </summary>
  internal class LConnection
  {
		#region private fields 
		/// <summary>
		/// Null when built with the protected constructor; every accessor then answers "not
		/// available" (empty string, null or TextRef.Empty).
		/// </summary>
		private SclFCDA m_FCDA = null;
		/// <summary>
		/// Only ever an ExtRef or a Private container; the public constructors reject any other
		/// class with ArgumentException.
		/// </summary>
		private SclContainer m_Destination = null;
		/// <summary>
		/// A cache for the object that represents the destination in the DO/DA structure of
		/// the target.
		/// </summary>
		private AllocObject m_DestinationAllocObjectCache = null;
		/// <summary>
		/// Stays empty unless the three-argument constructor or the setter assigns it.
		/// </summary>
		private string m_virtDAGroup = string.Empty;
		#endregion
		#region constructors/destructor
		/// <summary>
		/// 'Not available' will be returned for all access properties in this constructor.
		/// </summary>
		protected LConnection ()
		{
		}
		/// <summary>
		/// A null destination is accepted and leaves the link without a target; a non-null one must
		/// be an ExtRef or a Private.
		/// </summary>
		public LConnection (SclFCDA sourceObj, SclContainer destination, string virtDaGroup)
		{
			m_FCDA = sourceObj;
			m_virtDAGroup = virtDaGroup;
			if (destination != null)
				if (destination.ClassId==SclClassIdNet.ExtRef || destination.ClassId==SclClassIdNet.Private)
					m_Destination = destination;
				else
					throw new ArgumentException("Parameter must be of type SclExtRef or SclPrivate.", "destination");
		}
		/// <summary>
		/// Same as the three-argument form, but the DA group stays empty.
		/// </summary>
		public LConnection (SclFCDA sourceObj, SclContainer destination)
		{
			m_FCDA = sourceObj;
			if (destination != null)
				if (destination.ClassId==SclClassIdNet.ExtRef || destination.ClassId==SclClassIdNet.Private)
					m_Destination = destination;
				else
					throw new ArgumentException("Parameter must be of type SclExtRef or SclPrivate.", "destination");
		}
		#endregion
		#region public properties
		public SclFCDA FCDA
		{ get { return m_FCDA; } }
		public SclContainer Destination
		{ get { return m_Destination; } }
		public string SourceIEDName
		{
			get { if (m_FCDA == null) return String.Empty;
							SclIED sourceIED = m_FCDA.Parent(SclClassIdNet.IED) as SclIED;
							if (sourceIED != null)
								return sourceIED.name;
							else
								return String.Empty; }
		}
		public string DestinationIEDName
		{
			get { if (m_Destination == null) return String.Empty; 
				    SclIED destinationIED = m_Destination.Parent(SclClassIdNet.IED) as SclIED; 
						if (destinationIED != null) 
							return destinationIED.name; 
						else 
							return String.Empty; }
		}
		public SclLNBase SourceLNBase
		{ get { if (m_FCDA == null) return null; return m_FCDA.RefLNBase; } }
		public string SourceDOName
		{ get { if (m_FCDA == null) return null; return m_FCDA.doName; } }
		public SclLNBase DestinationLNBase
		{ get { return GetDestinationLNBase(); } }
		public string DestinationDONameIFAvail
		{ get { SclDO destinationDO = GetDestinationObject() as SclDO; if (destinationDO != null) return destinationDO.name; return null; } }
		public string VirtDAGroup
		{ get { return m_virtDAGroup; } set { m_virtDAGroup = value; } }
		#endregion
		#region actions
		/// <summary>
		/// Returns the object that represents the destination in the DO/DA structure
		/// of the target.
		/// </summary>
		/// <returns>LN or DO object if avail, otherwise null</returns>
		public SclContainer GetDestinationObject ()
		{
			if (m_Destination == null) return null;
			// Resolved once and kept; a later change to the destination's address is not seen
			// until a new LConnection is built. A null lookup result is retried on each call.
			if (m_DestinationAllocObjectCache == null) m_DestinationAllocObjectCache = SclObjectFinder.GetDestinationAllocObject(m_Destination);
			// Without an LN there is nothing to point at, even if a DO was found.
			if (m_DestinationAllocObjectCache == null || m_DestinationAllocObjectCache.LNBase == null)
				return null;
			// An address that stops at LN level yields the LN itself instead of a DO.
			if (m_DestinationAllocObjectCache.DO == null)
				return m_DestinationAllocObjectCache.LNBase;
			return m_DestinationAllocObjectCache.DO;
		}
		public SclDA GetDestinationDA ()
		{
			return SclObjectFinder.GetDestinationDA (m_Destination);
		}
		public SclLNBase GetDestinationLNBase ()
		{
			return SclObjectFinder.GetDestinationLNBase (m_Destination);
		}

		/// <summary>
		/// Checks, whether the source and the destination belong to the same subnetwork.
		/// </summary>
		/// <returns></returns>
		public bool IsNetworkValid ()
		{
			// A link with a missing end is not reported as a network fault.
			if (m_FCDA == null || m_Destination == null) return true;
			// Two ends outside any subnetwork both give an empty name and so count as valid.
			return GetSubnetworkOfFCDA() == GetSubnetworkOfDestination();
		}

		/// <summary>
		/// Check, whether the given FCDA is assigned to a virtual DO, i.e. belongs to a 'DAGroup'.
		/// </summary>
		/// <param name="fcda"></param>
		/// <returns></returns>
		public static bool IsMemberOfDAGroup (SclFCDA fcda)
		{
			return SclLinkInfos.HasDAGroups(SclObjectFinder.GetCDC(fcda));
		}

		public string GetSubnetworkOfFCDA ()
		{
			if (m_FCDA == null) return String.Empty;
			SclLNBase sourceLNBase = m_FCDA.Parent (SclClassIdNet.LN) as SclLNBase;
			SclSubNetwork subNetwork = SubnetworkTools.GetSubnetworkOfLN(sourceLNBase);
			return subNetwork == null ? String.Empty : subNetwork.name;
		}
		public string GetSubnetworkOfDestination ()
		{
			if (m_Destination == null) return String.Empty;
			SclLNBase destinationLNBase = m_Destination.Parent (SclClassIdNet.LN) as SclLNBase;
			SclSubNetwork subNetwork = SubnetworkTools.GetSubnetworkOfLN(destinationLNBase);
			return subNetwork == null ? String.Empty : subNetwork.name;
		}

		public TextRef GetFCDATextRef ()
		{
			if (m_FCDA == null) return TextRef.Empty;
			SclAccessPoint accessPoint = AccessPointTools.GetParentAccessPoint(m_FCDA);
			if (accessPoint == null) return TextRef.Empty;
			TextRef textRef = new TextRef(true);
			// The access point's parent is cast to SclIED without a check, so an access point
			// outside an IED throws here.
			textRef.IED = ((SclIED) accessPoint.Parent).name;
			textRef.AP = accessPoint.name;
			textRef.LDevice = m_FCDA.ldInst;
			// Builds the LN name as prefix + class + instance, e.g. "" + "XCBR" + "1" gives
			// "XCBR1".
			textRef.LN = m_FCDA.prefix + m_FCDA.lnClass + m_FCDA.lnInst;
			textRef.DO = m_FCDA.doName;
			textRef.DA = m_FCDA.daName;
			return textRef;
		}
		public static TextRef GetDestinationTextRef (SclContainer destination)
		{
			if (destination == null) return TextRef.Empty;
			SclAccessPoint accessPoint = destination.Parent (SclClassIdNet.AccessPoint) as SclAccessPoint;
			if (accessPoint == null) return TextRef.Empty;
			TextRef textRef = new TextRef(false);
			textRef.IED = ((SclIED) accessPoint.Parent).name;
			textRef.AP = accessPoint.name;
			IntAdr intAdr = new IntAdr();
			// Prefer the parsed internal address; fall back to the LN that holds the
			// ExtRef/Private when the address is missing or empty.
			if (intAdr.ExtractFrom(destination) && ! intAdr.IsEmpty) {
				textRef.LDevice = intAdr.LDevice;
				textRef.LN = intAdr.LN;
				textRef.DO = intAdr.DO;
				textRef.DA = intAdr.DA;
			}
			else {
				// Assumes the destination sits below an LN; otherwise ln is null and the next line
				// throws.
				SclLNBase ln = destination.Parent (SclClassIdNet.LN) as SclLNBase;
				SclLDevice logicalDevice = ln.Parent as SclLDevice;
				if (logicalDevice != null)
					textRef.LDevice = Helpers.TextHelper.GetLDeviceName(logicalDevice);
				// In the fallback only LDevice and LN are filled; DO and DA stay unset.
				textRef.LN = ((SclContainer) ln).Id;
			}
			return textRef;
		}

		public TextRef GetDestinationTextRef ()
		{
			return GetDestinationTextRef (m_Destination);
		}

		/// <summary>
		/// Returns a key "source DO text reference | destination DO text reference"
		/// </summary>
		/// <returns></returns>
		public string GetDoKey ()
		{
			// Joins the two DO paths with "|" so links between the same DO pair share one key
			// whatever their DAs.
			return GetFCDATextRef().DoPath() + "|" + GetDestinationTextRef().DoPath();
		}

		public StringCollection GetConnectedIEDs ()
		{
			StringCollection result = new StringCollection();
			if (m_FCDA != null) {
				string sourceIEDName = IEDTools.GetParentIedName(m_FCDA);
				// The source is tested against the empty string and the destination against null,
				// so an empty destination IED name can still be added.
				if (sourceIEDName != string.Empty)
					result.Add (sourceIEDName);
			}
			if (m_Destination != null) {
				string destinationIEDName = IEDTools.GetParentIedName(m_Destination);
				if (destinationIEDName != null)
					result.Add (destinationIEDName);
			}
			return result;
		}

		/// <summary>
		/// Checks, whether the ExtIntRef includes a valid destination, regarding the required fields and the semantic.
		/// </summary>
		/// <returns></returns>
		public bool IsIntAddrInvalid ()
		{
			// Not invalid, if no destination given:
			if (m_Destination == null) return false;

			/* Destination is target of a link. Possibilities to be invalid:
			 * - No element!
			 * - Incomplete reference.
			 * - Incorrect reference.
			 * Element is either ExtIntRef or data attribute.
			 */
			IntAdr destinationAsIntAddr = new IntAdr(m_Destination);
			// An empty or malformed address counts as invalid before any model lookup.
			if (destinationAsIntAddr.IsEmpty) return true;
			if (! destinationAsIntAddr.IsValid) return true;

			AllocObject destinationAllocObject = SclObjectFinder.GetDestinationAllocObject (m_Destination);
			// An address that resolves to no object at all is not reported here.
			if (destinationAllocObject == null) return false;
			// Invalid when the address resolves only as far as LN or DO and no DA exists.
			return (destinationAllocObject.DA == null);
		}

		/// <summary>
		/// Cleans the destination completely, regardless whether it is a valid ExtIntRef or not.
		/// </summary>
		public void ClearIntAddr ()
		{
			if (m_Destination == null) return;
			// ExtRef keeps the address in intAddr; a Private keeps it as the second of its content
			// fields.
			if (m_Destination is SclExtRef)
				((SclExtRef) m_Destination).intAddr = string.Empty;
			else {
				SclPrivate priv = (SclPrivate) m_Destination;
				// Parse into four fields so the other three survive the rewrite unchanged.
				string[] content = PrivateTools.Parse(priv,4);
				content[1] = string.Empty;
				priv.Content = PrivateTools.ComposeContent(content);
			}
		}
		#endregion

		#region overridden members
		public override string ToString ()
		{
			StringBuilder textBuilder = new StringBuilder();
			if (m_FCDA != null) textBuilder.Append(GetFCDATextRef().ToString());
			textBuilder.Append(" -> ");
			// With both ends missing the result is just " -> ".
			if (m_Destination != null) textBuilder.Append(GetDestinationTextRef().ToString());
			return textBuilder.ToString();
		}
		#endregion
	}
}
