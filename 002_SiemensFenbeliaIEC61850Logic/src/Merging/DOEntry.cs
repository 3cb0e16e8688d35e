/*
 * Identifies one data object of an SCL model by IED name, access point, logical-device instance,
 * logical-node name and data-object name, and gives these entries an ordering and value equality
 * so they can be sorted or used as keys. An entry is filled either from plain strings or by
 * walking up from a logical node to its enclosing IED, logical device and access point. CompareTo,
 * Equals and GetHashCode all rest on the same four strings.
 */
using System;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	class DOEntry : IComparable
	{
        #region Members
        /// <summary>
        /// Like m_apName, this flag takes no part in CompareTo, Equals or GetHashCode.
        /// </summary>
        bool m_singleAp = false;
		string m_iedName = string.Empty;
		string m_apName = string.Empty;
		string m_ldInst = string.Empty;
		string m_lnName = string.Empty;
		string m_doName = string.Empty;
        #endregion

		#region Properties
		public bool ApIsSingle
		{
            get { return m_singleAp; }
			set { m_singleAp = value; }
		}

	    public string IedName
	    {
	        get { return m_iedName; }
	        set { m_iedName = value; }
	    }

	    public string ApName
	    {
	        get { return m_apName; }
	        set { m_apName = value; }
	    }

	    public string LdInst
	    {
	        get { return m_ldInst; }
	        set { m_ldInst = value; }
	    }

	    public string LnName
	    {
	        get { return m_lnName; }
	        set { m_lnName = value; }
	    }

	    public string DoName
	    {
	        get { return m_doName; }
	        set { m_doName = value; }
	    }
	    #endregion

        public DOEntry()
        {
        }
        public DOEntry(string p_iedName, string p_apName, string p_ldInst, string p_lnName, string p_doName)
        {
            m_iedName = p_iedName;
            m_apName = p_apName;
            m_ldInst = p_ldInst;
            m_lnName = p_lnName;
            m_doName = p_doName;
        }

        /// <summary>
        /// Each field keeps its empty default from the first missing ancestor onward. AP name, LD
        /// instance and LN name are written together only after all three ancestors are found, so
        /// an LN under an IED but outside an access point yields only IedName and ApIsSingle.
        /// </summary>
        public DOEntry(SclLNBase lnBase)
		{
            m_singleAp = false;
			m_iedName = string.Empty;
			m_apName = string.Empty;
			m_ldInst = string.Empty;
			m_lnName = string.Empty;
			m_doName = string.Empty;

			if (lnBase == null)
				return;

			// get IEDName from longAddress
			var ied = lnBase.GetAncestor(SclClassIdNet.IED) as SclIED;
			if (ied == null)
				return;

			m_iedName = ied.name;
            // The flag is set when the IED has exactly one access point.
            if (ied.AccessPointCount == 1)
                m_singleAp = true;

			// get LdInst
			var ldev = lnBase.GetAncestor(SclClassIdNet.LDevice) as SclLDevice;
			if (ldev == null)
				return;

			// get AccessPoint
			var ap = lnBase.GetAncestor(SclClassIdNet.AccessPoint) as SclAccessPoint;
			if (ap == null)
				return;

			// get LN Name
			m_apName = ap.name;
			m_ldInst = ldev.inst;
			m_lnName = lnBase.Id;
		}
        
		/// <summary>
		/// Chains to the lnBase constructor first, so DoName is set even when that constructor
		/// returned early.
		/// </summary>
		public DOEntry(SclLNBase lnBase, string doName) : this(lnBase)
		{
			m_doName = doName;
		}

		#region IComparable Members

		/// <summary>
		/// Orders by IED name, then LD instance, then LN name, then DO name, using
		/// culture-sensitive string comparison, and the first non-zero result wins. E.g.
		/// IED1/LD0/XCBR1 against IED1/LD1/CSWI1 gives a negative result at the LD step, without
		/// looking at the LN.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			if (obj == this) 
				return 0;
            else if (obj == null)
                return 1;
            else
            {
                DOEntry test = obj as DOEntry;
                if (test == null)
                    return 0;
                   
                int returnVal = m_iedName.CompareTo(test.IedName);
				
                if (returnVal != 0)
					return returnVal;
                
                returnVal = m_ldInst.CompareTo(test.LdInst);
				if (returnVal != 0)
					return returnVal;

				returnVal = m_lnName.CompareTo(test.LnName);
				if (returnVal != 0)
					return returnVal;

				returnVal = m_doName.CompareTo(test.DoName);
				return returnVal;
            }
		}

		#endregion
		public override bool Equals(object obj)
		{
			return CompareTo(obj) == 0;
		}

		/// <summary>
		/// Concatenates the same four strings that Equals compares, so equal entries hash alike;
		/// different splits such as "A"+"BC" and "AB"+"C" merely share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			string val = m_iedName + m_ldInst + m_lnName + m_doName;
			return val.GetHashCode();
		}
	}
}
