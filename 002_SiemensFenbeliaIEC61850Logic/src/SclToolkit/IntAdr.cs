using System;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Internal address.
	/// </summary>
	internal class IntAdr
	{
		#region constructor

		/// <summary>
		/// Initializes an instance.
		/// </summary>
		public IntAdr()
		{
			return;
		}

		/// <summary>
		/// Initializes an instance.
		/// </summary>
		/// <param name="intAdr">Internal adress.</param>
		public IntAdr(string intAdr)
		{
			SetTo(intAdr);
			return;
		}

		/// <summary>
		/// Initializes an instance.
		/// </summary>
		/// <param name="destination">Destination.</param>
		public IntAdr(SclContainer destination)
		{
			ExtractFrom(destination);
			return;
		}

		#endregion

		#region implementation

		/// <summary>
		/// Sets the internal address completely empty.
		/// </summary>
		private void SetEmpty()
		{
			m_LDevice = string.Empty;
			m_LN = string.Empty;
			m_FC = string.Empty;
			m_DO = string.Empty;
			m_DA = string.Empty;
		}

		/// <summary>
		/// Sets a new value.
		/// </summary>
		/// <param name="intAdr">New internal address.</param>
		/// <returns>True if valid, otherwise false.</returns>
		public bool SetTo(string intAdr)
		{
			// An empty string is a valid empty address. It is different from malformed input,
			// which also clears the fields but returns false.
			if(intAdr == string.Empty)
			{
				SetEmpty();
				return true;
			}

			// The split limit is five parts, so anything after the fourth separator stays in DA.
			// For example "a/b/c/d/e/f" gives DA = "e/f". Fewer than five parts is rejected.
			string[] map = intAdr.Split(Separator.ToCharArray(), PathElementCount);
			if(map.Length != 5)
			{
				SetEmpty();
				return false;
			}
			foreach(string s in map)
			{
				// Empty parts such as "LD//FC/DO/DA" are rejected. This keeps the invariant that
				// either all five fields are set or none are.
				if(s == string.Empty)
				{
					SetEmpty();
					return false;
				}
			}
			m_LDevice = map[(int) Names.LDevice];
			m_LN      = map[(int) Names.LN];
			m_FC      = map[(int) Names.FC];
			m_DO      = map[(int) Names.DO];
			m_DA      = map[(int) Names.DA];
			return true;
		}

		public bool ExtractFrom(SclContainer dest)
		{
			// Only ExtRef and DigSIlatch elements carry an address. Any other element returns
			// false and leaves the current fields as they are.
			if(((Scl) dest).ClassId == SclClassIdNet.ExtRef)
				return SetTo(((SclExtRef) dest).intAddr);
			if(((Scl) dest).ClassId == SclClassIdNet.DigSIlatch)
				return SetTo(PrivateTools.Parse((SclPrivate) dest, 2)[1]);
			return false;
		}

		/// <summary>
		/// True if valid internal address.
		/// </summary>
		public bool IsValid
		{
			// This checks only that no field is empty. Fields set through the properties are not
			// checked against the separator.
			get {return ((m_LDevice != string.Empty) &&
						 (m_LN      != string.Empty) &&
						 (m_FC      != string.Empty) &&
						 (m_DO      != string.Empty) &&
						 (m_DA      != string.Empty));}
		}

		/// <summary>
		/// True if empty internal address.
		/// </summary>
		public bool IsEmpty
		{
			get {return ((m_LDevice == string.Empty) &&
						 (m_LN      == string.Empty) &&
						 (m_FC      == string.Empty) &&
						 (m_DO      == string.Empty) &&
						 (m_DA      == string.Empty));}
		}

		/// <summary>
		/// Returns the complete internal address string.
		/// </summary>
		/// <returns>Complete internal path.</returns>
		public string FullPath()
		{
			if(this.IsValid)
				return m_LDevice + Separator + m_LN + Separator + m_FC + Separator + m_DO + Separator + m_DA;
			return string.Empty;
		}

        public override string ToString()
        {
            return FullPath();
        }

        public string DAPath()
        {
            // Unlike FullPath, this path leaves out FC and is built even when the address is not
            // valid.
            return m_LDevice + Separator + m_LN + Separator + m_DO + Separator + m_DA;
        }

        public string DOPath()
        {
            return m_LDevice + Separator + m_LN + Separator + m_DO;
        }

        #endregion
        

        #region Properties

        /// <summary>
		/// Logical device.
		/// </summary>
		public string LDevice
		{
			get {return m_LDevice;}
			set {m_LDevice = value;}
		}

		/// <summary>
		/// Logical node.
		/// </summary>
		public string LN
		{
			get {return m_LN;}
			set {m_LN = value;}
		}

		/// <summary>
		/// Functional class.
		/// </summary>
		public string FC
		{
			get {return m_FC;}
			set {m_FC = value;}
		}

		/// <summary>
		/// Data object.
		/// </summary>
		public string DO
		{
			get {return m_DO;}
			set {m_DO = value;}
		}

		/// <summary>
		/// Data attribute.
		/// </summary>
		public string DA
		{
			get {return m_DA;}
			set {m_DA = value;}
		}

        #endregion

		/// <summary>
		/// Duplicates itself.
		/// </summary>
		/// <returns>Deep copy of this instance.</returns>
		public IntAdr Duplicate()
		{
			// The copy goes through FullPath, so a partly filled instance becomes an empty copy.
			return new IntAdr(this.FullPath());
		}

		#region internal data

		public const string Separator = "/";

        public const Int32 PathElementCount = 5;

        /// <summary>
        /// Represents the names of the different parts of the complete part of a C61850 object path
        /// </summary>
        /// <remarks>
        /// LD/LN/FC/DO/DA
        /// </remarks>
        public enum Names
        {
            LDevice = 0,
            LN = 1,
            FC = 2,
            DO = 3,
            DA = 4
        }

        private string m_LDevice = string.Empty;
		private string m_LN      = string.Empty;
		private string m_FC      = string.Empty;
		private string m_DO      = string.Empty;
		private string m_DA      = string.Empty;
		#endregion
	}
}
