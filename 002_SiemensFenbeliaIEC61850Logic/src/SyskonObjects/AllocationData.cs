/*
 * Snapshots the source and destination sides of an Allocation into plain serializable objects and
 * matches such snapshots back against live allocations. AllocationData pairs one
 * AllocationSourceData with one AllocationDestinationData. Each of these copies the IED name, an
 * LN reference, the DO name, the DA/FC pairs, a text, the CDC and an LN checksum from the
 * allocation's first-connection properties when it is constructed. FindAllocationByAllocationData
 * walks a list of allocations and compares each side with the snapshot, using
 * CompareDictionaryEntriesList for the DA/FC pairs, and returns the first allocation whose two
 * sides both fit.
 */
using System;
using System.Collections;
using System.Text;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Datenklasse für Allokation. Die ist serialisierbar, da sie als Teil des Beschreibungstextes des Knotens im Datenmodell steht
	/// </summary>
	[Serializable]
	class AllocationData
	{
		/// <summary>
		/// Either side may be null when the object is built through the two-argument constructor;
		/// the allocation-based constructors always fill both.
		/// </summary>
		public AllocationSourceData source = null;
		public AllocationDestinationData destination = null;

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="alloc">die Allokation, von der die Daten kopiert werden sollen</param>
		public AllocationData(Allocation alloc)
		{
			destination = new AllocationDestinationData(alloc);
			source = new AllocationSourceData(alloc);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="alloc">die Allokation, von der die Daten kopiert werden sollen</param>
		public AllocationData(Allocation alloc, bool sourceIsNotToBeDeleted)
		{
			destination = new AllocationDestinationData(alloc);
			source = new AllocationSourceData(alloc);
			// Set after construction because the AllocationSourceData constructor does not touch
			// this flag.
			source.SourceIsNotToBeDeleted = sourceIsNotToBeDeleted;
		}

        public AllocationData(AllocationSourceData allocSourceData, AllocationDestinationData allocDestinationData)
        {
            destination = allocDestinationData;
            source = allocSourceData;
        }
        #endregion 

		public override string ToString()
		{
			// Joins source and destination text with no separator and needs both sides to be
			// non-null.
			return source.ToString() + destination.ToString();
		}

		/// <summary>
		/// Treats the lists as unordered: the counts must match, and each entry of al1 must be a
		/// DictionaryEntry that al2 contains, compared by key and value. Duplicates are not
		/// counted, so {A,A} matches {A,B} while {A,B} does not match {A,A}. Two nulls match; one
		/// null does not.
		/// </summary>
		public static bool CompareDictionaryEntriesList(ArrayList al1, ArrayList al2)
		{
			if (al1 == null && al2 == null)
				return true;
			else if (al1 == null && al2 != null)
				return false;
			else if (al1 != null && al2 == null)
				return false;

			if (al1.Count != al2.Count)
				return false;

			foreach (object de in al1)
			{
				if (de == null)
					return false;
				if (de.GetType() != typeof (DictionaryEntry))
					return false;
				if (!al2.Contains(de))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the first allocation in list order for which both sides fit, else null. A side
		/// that alloc has must match the snapshot on IED name, LN, DO name and DA/FC pairs, plus
		/// the DA group for the source. A side that alloc lacks fails only when the matching check
		/// flag is set and the snapshot names an IED for that side.
		/// </summary>
		public static Allocation FindAllocationByAllocationData(AllocationData allocData, ArrayList allocations, bool checkSource, bool checkDestination)
		{
			foreach (Allocation alloc in allocations)
			{
				bool srcFitting = true;
				bool dstFitting = true;
				
				//Source
				if (alloc.HasSource) // soll alloc eine Source haben?
				{
					if (allocData.source == null || allocData.source.LnRef == null
						|| alloc.SourceIEDName != allocData.source.IEDName
						|| alloc.SourceLNBase != allocData.source.LnRef.LNBase
						|| alloc.SourceDOName != allocData.source.DOName
						|| !CompareDictionaryEntriesList(alloc.SourceDAFCDictionaryEntries, allocData.source.DAFCDictionaryEntries)
						|| alloc.DAGroupName != allocData.source.DAGroupName
						)
							srcFitting = false; // sourcedata hat keine source oder zeigt auf eine andere als gesucht
				} 

				//Destination
				if (alloc.HasDestination)  // soll alloc eine Destination haben?
				{
					if (allocData.destination == null || allocData.destination.LNRef == null
						|| alloc.DestinationIEDName != allocData.destination.IEDName
						|| alloc.DestinationLNBase != allocData.destination.LNRef.LNBase
						|| alloc.DestinationDOName != allocData.destination.DOName
						|| !CompareDictionaryEntriesList(alloc.DestinationDAFCDictionayEntries, allocData.destination.DAFCNamesDictionaryEntries)
						)
						dstFitting = false; // destinationdata hat keine destination oder zeigt auf eine andere als gesucht

				}

				// E.g. with checkDestination true, a source-only allocation is rejected when the
				// snapshot's destination IEDName is "IED2" but accepted when it is empty. A null
				// IEDName is not equal to String.Empty, so it also rejects.
				if (checkDestination && !alloc.HasDestination && allocData.destination != null && allocData.destination.IEDName != String.Empty)
					dstFitting = false;

				if (checkSource && !alloc.HasSource && allocData.source != null && allocData.source.IEDName != String.Empty)
					srcFitting = false;

				if (srcFitting)
					if (dstFitting)
						return alloc;
			}

			return null;
		}

    }

	/// <summary>
	/// Datenklasse für Allokations-Destinations. Die ist serialisierbar, da sie als Teil des Beschreibungstextes des Knotens im Datenmodell steht
	/// </summary>
	[Serializable]
    class AllocationDestinationData
    {
        const string ToStringSeparator = @"\";
        /// <summary>
        /// Unlike AllocationSourceData, these fields start null and the checksum starts at 0, and
        /// they stay so when the constructor gets a null allocation.
        /// </summary>
        NormIdLNBaseRef m_lnref;
        string m_DOName;
        string m_IEDName;
        ArrayList m_DAFCNamesDictionaryEntries;
        string m_SiprotecText;
        int m_lnCrc32;

        #region Properties
		public NormIdLNBaseRef LNRef
        {
            get { return m_lnref; }
            set { m_lnref = value; }
        }
        public string DOName
        {
            get { return m_DOName; }
            set { m_DOName = value; }
        }
        public string IEDName
        {
            get { return m_IEDName; }
            set { m_IEDName = value; }
        }

        public ArrayList DAFCNamesDictionaryEntries
        {
            get { return m_DAFCNamesDictionaryEntries; }
            set { m_DAFCNamesDictionaryEntries = value; }
        }

        public string SiprotecText
        {
            get { return m_SiprotecText; }
            set { m_SiprotecText = value; }
        }

        public int LnCrc32
        {
            get { return m_lnCrc32; }
            set { m_lnCrc32 = value; }
        }
        #endregion

        #region Constructors

		[Obsolete]
        public AllocationDestinationData(string IEDName, NormIdLNBaseRef lnref, string DOName, ArrayList DAFCDictionaryEntries, string siprotecText)
        {
            m_IEDName = IEDName;
            m_lnref = lnref;
            m_DOName = DOName;
            m_DAFCNamesDictionaryEntries = DAFCDictionaryEntries;
            m_SiprotecText = siprotecText;
        }

        /// <summary>
        /// Copies the destination view of the first LConnection through Allocation's properties.
        /// The DA/FC entries come back as an empty list rather than null when there is no DA list,
        /// and the checksum is taken only when a destination LN exists.
        /// </summary>
        public AllocationDestinationData(Allocation alloc)
        {
			if (alloc == null)
                return;

            m_IEDName = alloc.DestinationIEDName;
			m_lnref = new NormIdLNBaseRef(alloc.DestinationLNBase);
			m_DOName = alloc.DestinationDOName;
            m_DAFCNamesDictionaryEntries = alloc.DestinationDAFCDictionayEntries;
			m_SiprotecText = alloc.DestinationText;
			m_cdc = alloc.DestinationCdcVal;
			if (alloc.DestinationLNBase != null)
				m_lnCrc32 = alloc.DestinationLNBase.GetCRC32(-1);
        }
        #endregion

        public SclValueIdNet CDC
        {
            get { return m_cdc; }
            set { m_cdc = value; }
        }

        /// <summary>
        /// Builds IED\LN\DO( text ), skipping empty or null parts; LNRef must be non-null. E.g.
        /// with an empty IED name, LN text "L" and DO "Pos", the result is "\L\Pos".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (IEDName != string.Empty && IEDName != null)
                sb.Append(IEDName);
            if (LNRef.ToString() != string.Empty)
            {
                sb.Append(ToStringSeparator);
                sb.Append(LNRef.ToString());
            }

            if (DOName != string.Empty && m_DOName != null)
            {
                sb.Append(ToStringSeparator);
                sb.Append(DOName);
            }

            if (m_SiprotecText != string.Empty && m_SiprotecText != null)
            {
                sb.Append("( ");
                sb.Append(SiprotecText);
                sb.Append(" )");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this 0 is overwritten by
        /// DestinationCdcVal whenever an allocation is given, even though the field sits after the
        /// constructor.
        /// </summary>
        private SclValueIdNet m_cdc = 0;
    }
    /// <summary>
    /// Datenklasse für Allokations-Sources. Die ist serialisierbar, da sie als Teil des Beschreibungstextes des Knotens im Datenmodell steht
    /// </summary>
	[Serializable]
    class AllocationSourceData
    {
        /// <summary>
        /// Defaults differ from the destination class: strings start empty, the checksum starts at
        /// -1 and the ExtRef list is created empty. A null allocation leaves all of these defaults
        /// in place.
        /// </summary>
        string m_IEDName = string.Empty;
        NormIdLNBaseRef m_lnref = null;
        string m_DOName = string.Empty;
        string m_DAGroupName = string.Empty;
        ArrayList m_DAFCDictionaryEntries = null;
        string m_SiprotecText = string.Empty;
        int m_lnCrc32 = -1;
		ArrayList m_extrefIdStructNetArrays = new ArrayList();

        #region Properties
        public string IEDName
        {
            get { return m_IEDName; }
            set { m_IEDName = value; }
        }
        public NormIdLNBaseRef LnRef
        {
            get { return m_lnref; }
            set { m_lnref = value; }
        }
        public string DOName
        {
            get { return m_DOName; }
            set { m_DOName = value; }
        }
        public string DAGroupName
        {
            get { return m_DAGroupName; }
            set { m_DAGroupName = value; }
        }

        public ArrayList DAFCDictionaryEntries
        {
            get { return m_DAFCDictionaryEntries; }
            set { m_DAFCDictionaryEntries = value; }
        }

        public string SiprotecText
        {
            get { return m_SiprotecText; }
            set { m_SiprotecText = value; }
        }

        public int LnCrc32
        {
            get { return m_lnCrc32; }
            set { m_lnCrc32 = value; }
        }

		public ArrayList ExtrefIdStructNetArrays
		{
			get { return m_extrefIdStructNetArrays; }
			set { m_extrefIdStructNetArrays = value; }
		}

		public SclValueIdNet CDC
		{
			get { return m_cdc; }
			set { m_cdc = value; }
		}

		public bool SourceWithoutDaName
		{
			get { return m_sourceWithoutDaName; }
		}

	    public bool SourceWasNotDeletable
	    {
	        get { return m_sourceWasNotDeletable; }
	        set { m_sourceWasNotDeletable = value; }
	    }

	    public bool SourceIsNotToBeDeleted
	    {
	        get { return m_sourceIsNotToBeDeleted; }
	        set { m_sourceIsNotToBeDeleted = value; }
	    }

	    #endregion

        #region Constructors
        /// <summary>
        /// DAGroupName takes Allocation.DAGroupName, which prefers a virtual DA group found on any
        /// connection over the stored group name. The DA/FC entries are empty whenever the
        /// allocation's stored DA group name is set, because SourceDaList then returns null.
        /// </summary>
        public AllocationSourceData(Allocation alloc)
        {
			if (alloc == null)
                return;
			
            m_IEDName = alloc.SourceIEDName;
			m_lnref = new NormIdLNBaseRef(alloc.SourceLNBase);
			m_DOName = alloc.SourceDOName;
            m_DAGroupName = alloc.DAGroupName;
            m_DAFCDictionaryEntries = alloc.SourceDAFCDictionaryEntries;
			m_SiprotecText = alloc.SourceText;
			m_cdc =  alloc.SourceCdcVal;
			m_sourceWithoutDaName = alloc.SourceWithoutDAName;
			// Stored inverted: true when the FCDA has no IED ancestor or its IED disallows
			// data-set reconfiguration.
			m_sourceWasNotDeletable = !alloc.SourceDeletable;

			if (alloc.SourceLNBase != null)
				m_lnCrc32 = alloc.SourceLNBase.GetCRC32(-1);
        }
        #endregion

		/// <summary>
		/// Same layout as the destination text, with a DA group segment after the DO:
		/// IED\LN\DO\Group( text ).
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			if (IEDName != string.Empty && IEDName != null)
				sb.Append(IEDName);
            if (LnRef.ToString() != string.Empty)
			{
				sb.Append(ToStringSeparator);
				sb.Append(LnRef.ToString());
			}

            if (DOName != string.Empty && DOName != null)
			{
				sb.Append(ToStringSeparator);
				sb.Append(DOName);
			}

            if (DAGroupName != string.Empty && DAGroupName != null)
			{
				sb.Append(ToStringSeparator);
				sb.Append(DAGroupName);
			}

            if (m_SiprotecText != string.Empty && m_SiprotecText != null)
            {
                sb.Append("( ");
                sb.Append(SiprotecText);
                sb.Append(" )");
            }
			return sb.ToString();
        }
		const string ToStringSeparator = @"\";

		private SclValueIdNet m_cdc = 0;
		/// <summary>
		/// Set only from the allocation in the constructor; the property has no setter.
		/// </summary>
		private bool m_sourceWithoutDaName = false;
	    private bool m_sourceWasNotDeletable = false;
	    private bool m_sourceIsNotToBeDeleted = false;
    }
}
