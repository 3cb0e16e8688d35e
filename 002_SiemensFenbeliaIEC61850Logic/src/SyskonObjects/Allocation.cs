using System;
using System.Collections;
using System.Collections.Specialized;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Class containing a list of lconnections which actually are implicitly allocations
	/// </summary>
	public class Allocation
    {
        #region Events
        /// <summary>
        /// Listeners receive the names of the sources and destinations whose allocations changed;
        /// the event is static, so it covers every Allocation.
        /// </summary>
        public static event AllocationsChangedHandler AllocationsChanged;
        public static void RaiseAllocationsChanged(StringCollection sourceNames, StringCollection destNames)
        {
            // With no subscribers the delegate is null, so the raise call is skipped.
            if (AllocationsChanged != null)
                AllocationsChanged(sourceNames, destNames);
        }
        #endregion

        #region Attributes
        private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_Allocation", "Traces der Klasse Allocation");

        /// <summary>
        /// This shared empty instance has no LConnections, so every Has* property is false and the
        /// name strings are empty.
        /// </summary>
        public static readonly Allocation None = new Allocation();

        private LConnection[] m_LConns = null;
	    private string m_DAGroupname = string.Empty;
		private string m_CachedSourceName = null;
		private string m_CachedSourceText = null;
		private string m_CachedDestinationName = null;
		private string m_CachedDestinationText = null;
		private bool m_Complete = false;
        private string m_CachedSourceNameWithoutDAGroup = null;
        #endregion

        /// <summary>
		/// Constructor for an empty allocation-object
		/// </summary>
		public Allocation()
		{
			
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="lConns">LConnections from Syskon which implicitly allocate destinations on sources</param>
		internal Allocation(LConnection[] lConns, bool complete)
		{
			m_LConns = lConns;
            m_Complete = complete;
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="lConns">LConnections from Syskon which implicitly allocate destinations on sources</param>
		/// <param name="DAGroupName">Name of Virtual DAGroup</param>
		/// <param name="complete"></param>
		internal Allocation(LConnection[] lConns, string DAGroupName, bool complete)
		{
			m_LConns = lConns;
			m_DAGroupname = DAGroupName;
            m_Complete = complete;
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="lConnList">LConnections from Syskon which implicitly allocate destinations on sources</param>
		internal Allocation(ArrayList lConnList, bool complete)
		{
			// ToArray throws InvalidCastException if the list holds anything other than
			// LConnection.
			m_LConns = (LConnection[])lConnList.ToArray(typeof (LConnection));
            m_Complete = complete;
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="lConnList">LConnections from Syskon which implicitly allocate destinations on sources</param>
		/// <param name="DAGroupName">Name of Virtual DAGroup</param>
		/// <param name="complete"></param>
		internal Allocation(ArrayList lConnList, string DAGroupName, bool complete)
		{
			m_LConns = (LConnection[])lConnList.ToArray(typeof (LConnection));
			m_DAGroupname = DAGroupName;
            m_Complete = complete;
		}
        
		// properties
		#region Properties
		public bool HasLConnections
		{
			get { return m_LConns != null && m_LConns.Length > 0; }
		}

		public bool HasSource
		{
			// Source, destination and the names below are read from the first LConnection only;
			// the others are assumed to share them.
			get { return HasLConnections ? m_LConns[0].FCDA != null : false; }
		}

		public bool HasSourceOnly
		{
			get { return HasSource && !HasDestination; }
		}

		public bool HasDestination
		{
			get { return HasLConnections ? m_LConns[0].Destination != null : false; }
		}

		public bool HasDestinationOnly
		{
			get { return HasDestination && !HasSource; }
		}

		public string SourceIEDName
		{
			get { return HasLConnections ? m_LConns[0].SourceIEDName : null; }
		}

		public string DestinationIEDName
		{
			get { return HasLConnections ? m_LConns[0].DestinationIEDName : null; }
		}

		public SclLNBase SourceLNBase
		{
			get { return HasLConnections ? m_LConns[0].SourceLNBase : null; }
		}

		public string SourceDOName
		{
			get { return HasLConnections ? m_LConns[0].SourceDOName : null; }
		}

		public SclLNBase DestinationLNBase
		{
			get { return HasLConnections ? m_LConns[0].DestinationLNBase : null; }
		}

		public string DestinationDOName
		{
			get { return HasLConnections ? m_LConns[0].DestinationDONameIFAvail : null; }
		}

		public string DAGroupName
		{
			// A virtual DA group found on any connection takes precedence over the group name
			// passed to the constructor.
			get { return VirtualDAGroup != string.Empty ? VirtualDAGroup : m_DAGroupname; }
		}

		public bool Complete
		{
			get { return m_Complete; }
		}


		public bool SourceDeletable
		{
			get
			{
				// With no connection or no FCDA there is no data set entry to protect, so deleting
				// counts as allowed.
				if (!HasLConnections || m_LConns[0].FCDA == null)
					return true;
				
				var ied = m_LConns[0].FCDA.GetAncestor(SclClassIdNet.IED) as SclIED;
				// An FCDA outside any IED is reported as not deletable.
				if (ied == null)
					return false;
				if (!IEDTools.IsDataSetReConfigurationAllowed(ied))
					return false;
				return true;
			}
		}
    
		/// <summary>
		/// Returns the DA List of the Source. May only be used for simple source allocations!
		/// </summary>
		public ArrayList SourceDaList
		{
			get
			{
				// source DA lists don't have to exist...
				if (!HasSource || (m_DAGroupname != string.Empty && m_DAGroupname != null))
					return null;

				// build the list, all DAs can be retrieved from the LConnections
				ArrayList retList = new ArrayList();
				foreach (LConnection conn in LConnections)
					retList.Add(SclObjectFinder.GetSourceAllocObject(conn.FCDA));
				
				return retList;
			}
		}

		/// <summary>
		/// Returns a list of destinationDAs of the destination object. May only be used for simple destination allocations (not for GOOSE-export, IEC-61850 destinations etc.)
		/// </summary>
		public ArrayList DestinationDaList
		{
			get
			{
				SclContainer dest = DestinationObject;
				if (dest == null)
					return null;

				ArrayList retList = null;

				switch (dest.ClassId)
				{
					//these types are container for the destination datas
					case SclClassIdNet.LNType:
					case SclClassIdNet.DOType:
					case SclClassIdNet.DAType:
						break;
					// This branch fills destList with one entry per connection and returns it.
					case SclClassIdNet.Lnode:
						ArrayList destList = new ArrayList();
						foreach (LConnection lconn in LConnections)
							destList.Add(SclObjectFinder.GetDestinationAllocObject(lconn.Destination));
						retList = destList;
						break;
					case SclClassIdNet.DO:
						retList = new ArrayList();
						retList.Add(dest);
				        break;
					default:
						break;
					
				}

				return retList;
			}
		}
        
		public ArrayList DestinationDAFCDictionayEntries
		{
			get
			{
				ArrayList dictList = new ArrayList();
				if (DestinationDaList == null)
					return dictList;

				foreach (AllocObject allocObj in DestinationDaList)
				{
					// A null entry is skipped rather than stored as a key with no name.
					if (allocObj == null) // this is the case for littleBits
						continue;

					dictList.Add(new DictionaryEntry(allocObj.DaName, allocObj.FcName));
				}
				return dictList;
			}
		}

		public ArrayList SourceDAFCDictionaryEntries
		{
			get
			{
				ArrayList dictList = new ArrayList();
				if (SourceDaList == null)
					return dictList;

				foreach (AllocObject allocObj in SourceDaList)
				{
					if (allocObj == null) // this is the case for littleBits. 
						continue;

					dictList.Add(new DictionaryEntry(allocObj.DaName, allocObj.FcName));
				}
				return dictList;
			}
		}
		public bool IsDestLnOnly
		{
			// True only for exactly one connection whose destination is a Private element and
			// whose second parsed field is empty.
			get { return ((m_LConns != null) && (m_LConns.Length == 1) && (m_LConns[0].Destination != null)
				&& (m_LConns[0].Destination.ClassId == SclClassIdNet.Private) && ((PrivateTools.Parse((SclPrivate)m_LConns[0].Destination, 2))[1] == String.Empty)); }
		}
		#endregion
		#region Source and Destination strings
		/// <summary>
		/// returns the name of the source in the following format:
		/// sourceIED\sourceLN\sourceDO\sourceDA
		/// </summary>
		public string SourceName
		{
			get
			{
				// The cached names are built once and never reset, so changes to the connections
				// after the first read do not show.
				if (m_CachedSourceName == null) 
					m_CachedSourceName = CreateSourceName(true);
				return m_CachedSourceName;
			}
		}

		public string SourceNameWithoutDAGroup
		{
            get
            {
                if (m_CachedSourceNameWithoutDAGroup == null)
                    m_CachedSourceNameWithoutDAGroup = CreateSourceName(false);
                return m_CachedSourceNameWithoutDAGroup;
            }
		}


		/// <summary>
		/// returns the name of the source from Siprotec perspective
		/// </summary>
		public string SourceText
		{
			get
			{
				if (m_CachedSourceText == null) 
					m_CachedSourceText = CreateSourceText();
				return m_CachedSourceText;
			}
		}

		/// <summary>
		/// returns the SclObject of the source(so DO-object)
		/// </summary>
        public SclContainer SourceObject
		{
			get
			{
			    if (!HasLConnections)
			        return null;

				AllocObject alloc = SclObjectFinder.GetSourceAllocObject(m_LConns[0].FCDA);
				if (alloc != null)
					return alloc.DO;

				return null;
			}
		}

		/// <summary>
		/// returns the name of the destination in the following format:
		/// destinationIED\destinationLN\destinationDO\destinationDA
		/// </summary>
		public string DestinationName
		{
			get
			{
				if (m_CachedDestinationName == null) 
					m_CachedDestinationName = CreateDestinationName();
				return m_CachedDestinationName;
			}
		}

		public bool IsDestinationSiprotec4
		{
			get
			{
				if (!HasDestination)
					return false;

				SclContainer destObj = m_LConns[0].Destination;
				if (destObj == null)
					return false;

				var destIED = destObj.GetAncestor(SclClassIdNet.IED) as SclIED;

                if (IEDTools.IsSip4Device(destIED))
					return true;
				return false;
			}
		}

		public bool IsDestinationSiemens
		{
			get
			{
				if (!HasDestination)
					return false;

			    var destObj = m_LConns[0].Destination;
			    if (destObj == null)
			        return false;

			    var destIED = destObj.GetAncestor(SclClassIdNet.IED) as SclIED;

			    if (IEDTools.IsSiemensDevice(destIED))
			        return true;
			    return false;
			}
		}
		public bool IsSourceSiemens
		{
			get
			{
			    if (!HasSource)
					return false;

			    var sourceObj = m_LConns[0].SourceLNBase;
			    if (sourceObj == null)
			        return false;

			    var sourceIED = sourceObj.GetAncestor(SclClassIdNet.IED) as SclIED;

			    if (IEDTools.IsSiemensDevice(sourceIED))
			        return true;
			    return false;
			}
		}
		public bool IsSiprotec4DestinationIncomplete(ApplicationBase app)
		{
            // A null application or a report application has no input references, so it can never
            // be incomplete.
            if (app == null || app is ReportApplicationBase) // application == null or reporter(not possible) -> has no input NamedReferences
                return false;

		    if (!IsDestinationSiprotec4) // destination is no siprotec4 -> is not incomplete
				return false;

			// A single connection with no destination DA is enough to mark the whole allocation
			// incomplete.
			foreach (LConnection lConn in m_LConns) // for all logical connections
				if (lConn.GetDestinationDA() == null) // destination has no DA
					return true;

			return false;
		}
		
		/// <summary>
		///returns the name of the destination from Siprotec perspective
		/// </summary>
		public string DestinationText
		{
			get
			{
				if (m_CachedDestinationText == null) 
					m_CachedDestinationText = CreateDestinationText();
				return m_CachedDestinationText;
			}
		}

		/// <summary>
		/// returns the SclObject of the destination(so DO-object)
		/// </summary>
        public SclContainer DestinationObject
		{
			get
			{
				return (HasLConnections) ? m_LConns[0].GetDestinationObject() : null;
			}
		}

		/// <summary>
		/// returns the CDC of the source(e.g. SPC or SPS)
		/// </summary>
		public SclValueIdNet SourceCdcVal
		{
			get
			{
			    string cdcName = (DAGroupName != string.Empty) ? DAGroupName : SclObjectFinder.GetCDC(SourceObject as SclDO);

				return SclLinkInfos.GetValueId(cdcName);
			}
		}

		/// <summary>
		/// returns the CDC of the destination(e.g. SPC or SPS)
		/// </summary>
		public SclValueIdNet DestinationCdcVal
		{
			get
			{
				return SclLinkInfos.GetValueId(SclObjectFinder.GetCDC(DestinationObject as SclDO));
			}
		}
		#endregion
		#region Internal Properties
		internal LConnection[] LConnections
		{
			get { return m_LConns; }
		}
		
		/// <summary>
		/// returns a Virtual DAGroup, if any are available. "" otherwise
		/// </summary>
		public string VirtualDAGroup
		{
			get
			{
				// Returns the first non-empty group found, in connection order.
				if (LConnections == null)
					return string.Empty;

				foreach (LConnection conn in LConnections)
				{
					if (conn.VirtDAGroup != string.Empty)
						return conn.VirtDAGroup;
				}

				return string.Empty;
			}
		}

		public bool SourceWithoutDAName
		{
			get
			{
				if (!HasSource)
					return false;
				if (LConnections == null || LConnections.Length < 1)
					return false;
				if (LConnections[0].FCDA == null)
					return false;

				return LConnections[0].FCDA.daName == string.Empty;
			}
		}

		public bool CheckSiprotec4IntAddrAndClearIfInvalid()
		{
			if (!IsDestinationSiprotec4)
				return false;

			bool invalidIntAddrFound = false;
			// Every connection is checked before any is cleared, so one invalid address clears the
			// addresses of all of them.
			foreach (LConnection lConn in m_LConns)
				invalidIntAddrFound |= lConn.IsIntAddrInvalid();

			if (invalidIntAddrFound)
			{
				foreach (LConnection lConn in m_LConns)
					lConn.ClearIntAddr();
				return true;
			}
			return false;
		}

		#endregion
        #region ToString Methods

		public override string ToString()
        {
            return SourceName + " => " + DestinationName;
        }
		
		/// <summary>
		/// returns the name of the source in the following format:
		/// sourceIED\sourceLN\sourceDO\sourceDA
		/// </summary>
		private string CreateSourceName(bool withDaGroup)
		{
			if (!HasSource)
				return string.Empty;

			// The DA group part is appended after the DO path and before the access point is
			// stripped.
			string srcName = m_LConns[0].GetFCDATextRef().DoPathWithoutSdo();
		    if (withDaGroup)
		        srcName += TextHelper.GetGuiDaGroupNameWithSeparator(m_DAGroupname);

            if (SourceLNBase != null)
            {
                SclAccessPoint ap = SourceLNBase.GetParent(SclClassIdNet.AccessPoint) as SclAccessPoint;
                if (ap != null)
                    if (AccessPointTools.IsSingle(ap))
                        srcName = TextHelper.RemoveAPFromTextRef(srcName);
            }

            // A trailing "*" marks an incomplete allocation, e.g. "IED1\LD0/LLN0.Mod*".
            if (!m_Complete)
                srcName += "*";

            return srcName;
		}

		/// <summary>
		/// returns the name of the source from Siprotec perspective
		/// </summary>
		private string CreateSourceText()
		{
			// Only Siemens sources get Siprotec text; for other sources this returns an empty
			// string.
			if (!HasSource || !IsSourceSiemens)
				return string.Empty;

			string srcText = TextHelper.GetSiprotecText(m_LConns[0].FCDA);

			// if virtual daGroup, append name
			if (DAGroupName != string.Empty)
				srcText += TextHelper.GetSiprotecTextForDaGroupWithSeparator(DAGroupName, SourceLNBase);

			return srcText;
		}

		/// <summary>
		/// returns the name of the destination in the following format:
		/// destinationIED\destinationLN\destinationDO\destinationDA
		/// </summary>
        private string CreateDestinationName()
        {
            if (!HasDestination)
                return string.Empty;

            string dstName = m_LConns[0].GetDestinationTextRef().DoPath();
			if (DestinationLNBase != null)
			{
				SclAccessPoint ap = DestinationLNBase.GetParent(SclClassIdNet.AccessPoint) as SclAccessPoint;
				if (ap != null)
					if (AccessPointTools.IsSingle(ap))
						dstName = TextHelper.RemoveAPFromTextRef(dstName);
			}

			if (!m_Complete)
				dstName += "*";

            return dstName;
        }

		/// <summary>
		/// returns the name of the destination from Siprotec perspective
		/// </summary>
		private string CreateDestinationText()
		{
			if (!HasDestination || !IsDestinationSiemens)
				return string.Empty;

		    SclContainer dest = m_LConns[0].Destination;
			return TextHelper.GetDestinationSiprotecText(dest);
		}
		#endregion
	}
}
