using System;
using System.Collections;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary>
    /// This class is very important for the tool, because it provides a path to an DO/DA-Object. All objects
    /// are referenced not absolute, but relative to the name of the LN, which own the absolute objects.
    /// Users of this class should throught their implementation consider the fact, that these references
    /// are all invalid, if the parent LN-Container object will be saved, because these functions
    /// will replace the object, so that the referral to the old object is lost.
    /// This class is very usefull for the merging algorithm of the IEDConfig-Tool, since the indices do not
    /// need to copied explicit, they are still valid, if the sourceLN receives a new SCL file.
    /// </summary>
    [Serializable]
    public class AllocObject : ICloneable
    {
        /// <summary>
        /// Separator that is used to define hierarchy in string representation of an AllocObject instance.
        /// </summary>
        public const string Separator = ".";
 
        #region Member

        /// <summary>
        /// Reference to the logical node, which owns the DI/DO hierarchy.
        /// </summary>
        private NormIdLNBaseRef m_Ln = null;

        /// <summary>
        /// Path to the src-DA. If the DA is beyond the DO, it returns the chain of BDAs.
        /// </summary>
        private SclIdStructNet[] m_DaPath = null;

        /// <summary>
        /// Path to the src-DO. If the DO is beyond the DA, it returns the chain of SDOs.
        /// </summary>
        private SclIdStructNet[] m_DoPath = null;

        /// <summary>
        /// Path leading to the src-FCDA.
        /// </summary>
        private SclIdStructNet[] m_FCDAPath = null;

        /// <summary>
        /// List that contains the hierarchie of SDOs which lead from a DI to a DO.
        /// </summary>
        private ArrayList m_SdoList = new ArrayList();

        /// <summary>
        /// List that contains the hierarchie of BDAs which lead from a DA to a DA.
        /// </summary>
        private ArrayList m_BdaList = new ArrayList();

        /// <summary>
        /// Stores the FC in case of that only a LN is in the Ref. In that case the FC can not be obtained from a SCLObject over the indexes.
        /// </summary>
        private string m_FcName = String.Empty;
       
        #endregion
        
        #region Properties
		public SclLNBase LNBase
		{
			get
			{
				// The logical node is kept as a NormIdLNBaseRef rather than a direct object. The
				// other members store id-struct paths that SclObjectFinder resolves again on each
				// read, which is why they still resolve after the SCL file is reloaded.
				if (m_Ln == null)
					return null;
				else
					return (SclLNBase)m_Ln.LNBase;
			}
			set
			{
                // A null assignment is ignored and leaves the previous reference in place, so this
                // property can never be cleared once set. The same applies to DO, DA, FCDA and
                // FcName.
                if (value != null)
				    m_Ln = new NormIdLNBaseRef(value);
			}
		}

		public SclDO DO
		{
			get
			{
				// Each read resolves the stored path again. The result is null when no path was
				// set or when the path no longer resolves to an SclDO.
				return SclObjectFinder.ResolveIdStructArray(m_DoPath) as SclDO;
			}
			set
			{
                if (value != null)
				    m_DoPath = value.IdStructArray;
			}
		}

		public SclDA DA
		{
			get
			{
				return SclObjectFinder.ResolveIdStructArray(m_DaPath) as SclDA;
			}
			set
			{
				if (value == null)
					return;
				m_DaPath = value.IdStructArray;
			}
		}

		public SclFCDA FCDA
		{
			get
			{
				return SclObjectFinder.ResolveIdStructArray(m_FCDAPath) as SclFCDA;
			}
			set
			{
				if (value == null)
					return;
				m_FCDAPath = value.IdStructArray;
			}
		}

		public bool AppendSDO(SclSDO sdo)
		{
			if (sdo != null)
			{
				// Only the id-struct path is stored. Entries that no longer resolve are silently
				// dropped by the SDOs getter, so that list may be shorter than the number of
				// appended items.
				m_SdoList.Add(sdo.IdStructArray);
				return true;
			}
			else
				return false;
		}

		public bool AppendBDA(SclBDA bda)
		{
			if (bda != null)
			{
				m_BdaList.Add(bda.IdStructArray);
				return true;
			}
			else
				return false;
		}

		public ArrayList SDOs
		{
			get
			{
				ArrayList result = new ArrayList();
				SclSDO sdo;
				foreach (SclIdStructNet[] sdoRef in this.m_SdoList)
				{
					sdo = SclObjectFinder.ResolveIdStructArray(sdoRef) as SclSDO;
					if (sdo != null)
						result.Add(sdo);
				}
				return result;
			}
		}

		public ArrayList BDAs
		{
			get
			{
				ArrayList result = new ArrayList();
				SclBDA bda;
				foreach (SclIdStructNet[] bdaRef in this.m_BdaList)
				{
					bda = SclObjectFinder.ResolveIdStructArray(bdaRef) as SclBDA;
					if (bda != null)
						result.Add(bda);
				}
				return result;
			}
		}

        /// <summary>
        /// Returns the complete name of the DO until the DA
        /// </summary>
		public string DoName
		{
			get
			{
                // DO is resolved once. If no path is stored or the path no longer resolves,
                // an empty string is returned.
                SclDO doObj = DO;
                if (doObj == null) return string.Empty;
				string doName = doObj.name;
				foreach(SclSDO sdo in this.SDOs)
					doName = doName + Separator + sdo.name;
				return doName;
			}
		}

        /// <summary>
        /// Returns the complete name of the DA including its BDAs
        /// </summary>
		public string DaName
		{
			get
			{
                SclDA daObj = DA;
                if (daObj == null) return string.Empty;
				string daName = daObj.name;
				foreach(SclBDA bda in this.BDAs)
					daName = daName + Separator + bda.name;
				return daName;
			}
		}

        /// <summary>
        /// Set en gets the FC of the LN (not of the DA)
        /// </summary>
        public string FcName
        {
            get
            {
                // An explicitly set FC takes precedence over the FC of the DA. Without either, the
                // result is an empty string.
                if (m_FcName == String.Empty)
                {
                    SclDA daObj = DA;
                    return daObj == null ? String.Empty : daObj.fc;
                }
                else
                    return m_FcName;
            }
            set
            {
                if (value != String.Empty)
                    m_FcName = value;
            }
        }

        /// <summary>
        /// Returns the Full DO.DA name
        /// </summary>
        public string FullDoDaName
        {
            get { return GetFullDoDaName(this.DoName,this.DaName); }
        }

        /// <summary>
        /// Gets the fulll doda name of the fcda object.
        /// </summary>
        /// <param name="fcda">The fcda for which the name is required.</param>
        /// <returns></returns>
        public static string GetFullDoDaName(SclFCDA fcda)
        {
            if (fcda == null)
                return string.Empty;

            return GetFullDoDaName(fcda.doName, fcda.daName);
        }

        /// <summary>
        /// Composes full doda name from the doName and daName
        /// </summary>
        /// <param name="doName">name of the do part</param>
        /// <param name="daName">name of the da part</param>
        /// <returns></returns>
        public static string GetFullDoDaName(string doName, string daName)
        {
            // If either part is null, the result is an empty string. An empty but non-null part
            // still gets the separator, for example "Pos." when the DA name is empty.
            if (doName == null || daName == null)
                return string.Empty;

            return doName + Separator + daName;
        }
			
		#endregion

        #region Constructor
        /// <summary>
        /// Sets all the given values to the members.
        /// </summary>
        /// <param name="lnBase">The SclLNBase-Object which owns the DO hierarchy</param>
        /// <param name="Do">the unit which owns the DOs.</param>
        /// <param name="Da">the unit which owns the DAs.</param>
        /// <param name="fcda">the SCL-File-Reference to this Object</param>
        public AllocObject(SclLNBase lnBase, SclDO Do, SclDA Da, SclFCDA fcda) {
            this.LNBase = lnBase;
            this.DO = Do;
            this.DA = Da;
            this.FCDA = fcda;
        }

        /// <summary>
        /// Creates an AllocObject for a DO of the given LN (no DA, no FCDA).
        /// </summary>
        public AllocObject(SclLNBase lnBase, SclDO Do) : this(lnBase, Do, null, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the AllocObject type. No initialization is done. 
        /// </summary>
        public AllocObject()
        {
        }
        #endregion

        /// <summary>
        /// Checks whether the DO and LN of both object are equal.
        /// </summary>
        /// <param name="allocObject">AllocObject to which a comparison should be made.</param>
        /// <returns></returns>
        public bool EqualsDO(AllocObject allocObject)
        {
            // The LN is compared by reference on the resolved objects, not by name. Both m_Ln
            // fields must be set, or this throws.
            return this.DoName == allocObject.DoName && (object)this.m_Ln.LNBase == (object)allocObject.LNBase;
        }

        /// <summary>
        /// Returns the name of the LN.DO.DA.FC
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ((SclLNBase)m_Ln.LNBase).Id + Separator + this.DoName + Separator + this.DaName + Separator + this.FcName;
        }
        /// <summary>
        /// Determines whether this Alloc Object matches the passed FCDA.
        /// </summary>
        /// <param name="fcda">FCDA to check</param>
        /// <returns></returns>
        public bool Matches(SclFCDA fcda)
        {
            if (fcda == null) return false;
            // The LN is matched by reference. An FCDA with an empty DA name matches every
            // attribute under that DO, and the trailing separator keeps "Pos" from matching
            // "PosX".
            if ((m_Ln.LNBase != fcda.RefLNBase) || (this.FcName != fcda.fc))
                return false;
            if (fcda.daName == String.Empty)
                return this.FullDoDaName.StartsWith(fcda.doName + Separator);
            else
                return this.DoName == fcda.doName && this.DaName == fcda.daName;
        }

        /// <summary>
        /// Checks whether the attributes are equal.
        /// </summary>
        /// <param name="o">AllocObject to compare to.</param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            if (o is AllocObject)
            {
                AllocObject temp = ((AllocObject)o);
                return (this.DaName == temp.DaName) &&
                       (this.DoName == temp.DoName) &&
                       (this.FcName == temp.FcName) &&
                       ((object)this.m_Ln.LNBase == (object)temp.LNBase);
            }
            // Comparing with null or any other type throws rather than returning false, so this
            // type should not be used as a key alongside objects of other types.
            throw new ArgumentException("Argument must be of type AllocObject");
        }

        public override int GetHashCode()
        {
            // The hash is built from the same parts that Equals compares, with the LN id standing
            // in for the LN reference, so equal objects hash alike.
            return this.ToString().GetHashCode();
        }

        #region ICloneable Member
        /// <summary>
        /// Clone this allocation object.
        /// </summary>
        /// <returns>New instance of the allocation object configured as this</returns>
        public object Clone()
        {
            AllocObject ret = new AllocObject();
            ret.LNBase = LNBase;
            // The FC is copied before DA is assigned. The getter returns the stored FC or, failing
            // that, the FC of the DA, so the clone reports the same FC either way. The FCDA path
            // is not copied to the clone.
            ret.DO = DO;
            foreach (SclSDO sdoChild in this.SDOs)
                ret.AppendSDO(sdoChild);
            ret.FcName = FcName;
            ret.DA = DA;
            foreach (SclBDA bdaChild in this.BDAs)
                ret.AppendBDA(bdaChild);
            return ret;
        }
        #endregion
    }
}
