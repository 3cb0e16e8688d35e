/*
 * Stores a GSE AppId as an int and converts it to and from hexadecimal and decimal strings. Every
 * setter and the value constructors pass through CheckAppId, which accepts 0 to 0x3FFF; anything
 * out of range or unparsable is stored as -1. The string getters turn -1 into an empty string, so
 * an empty result marks an invalid id. Equality and hashing use the stored int, so all invalid ids
 * compare equal.
 */
using System;
using System.Globalization;
using Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary> Implementation of a GSEAppId wit some conversion methods. </summary>
	[Serializable]
	public class GSEAppId
	{
        #region Deklaration
        public const int AppIdMin = 0;
        public const int AppIdMax = 0x3FFF;

        private static TraceSwitch s_traceSwitch = new TraceSwitch( "FENBELIA_IEC61850TraceSwitch", "GSEAppId" );

        /// <summary> The GSE AppId value. </summary>
        private int m_gseAppId = -1;
        #endregion
        #region Constructors

		/// <summary>
		/// Starts at -1, so ToString returns an empty string until a valid value is assigned.
		/// </summary>
		public GSEAppId() { }
		public GSEAppId( string gseAppId ) { GSEAppIdAsHexadecimalString = gseAppId; }
		public GSEAppId( int appId ) { GSEAppIdAsInt = appId; }

        #endregion
        #region Properties

        public string GSEAppIdAsHexadecimalString
		{
			get { return ConvertFromIntToStringHexadecimal( m_gseAppId ); }
			// Example: "1A" parses to 26 and is kept; "4000" parses to 16384, which is above
			// 0x3FFF, so the stored value becomes -1.
			set { int val = ConvertFromStringHexadecimalToInt( value ); m_gseAppId = CheckAppId( val ) ? val : -1; }
		}
		public string GSEAppIdAsDecimalString
		{
			get { return ConvertFromIntToStringDecimal( m_gseAppId ); }
			set { int val = ConvertFromStringDecimalToInt( value ); m_gseAppId = CheckAppId( val ) ? val : -1; }
		}
		public int GSEAppIdAsInt
		{
			get { return m_gseAppId; }
			set { m_gseAppId = CheckAppId( value ) ? value : -1; }
		}
        #endregion     
        #region Helpers

        private static string ConvertFromIntToStringDecimal( int gseAppId )
        {
            if ( !CheckAppId( gseAppId ) )
                return String.Empty;
            string tmp = gseAppId.ToString();
            // Pads to at least four digits: 26 gives "0026", while 16383 stays "16383".
            return tmp.PadLeft( 4, '0' );
        }

        private static string ConvertFromIntToStringHexadecimal( int gseAppId )
        {
            if ( !CheckAppId( gseAppId ) )
                return String.Empty;
            // Example: 26 gives "001A", with hex letters in upper case.
            string tmp = gseAppId.ToString( "X4" );
            tmp = tmp.Trim();
            return tmp;
        }

        private static int ConvertFromStringDecimalToInt( string gseAppId )
        {
            int result = -1;
            try
            {
                // Parses with the current culture; null, non-numeric or overflowing text throws,
                // the error is traced and -1 is returned.
                result = Int32.Parse( gseAppId );
            }
            catch
            {
                Trace.WriteLineIf( s_traceSwitch.TraceError, "Conversion of GSE AppId not possible: " + gseAppId );
            }
            return result;
        }

        private static int ConvertFromStringHexadecimalToInt( string gseAppId )
        {
            int result = -1;
            try
            {
                // Only bare hex digits are accepted, so a "0x" prefix fails and yields -1;
                // whitespace before or after the digits is allowed.
                result = Int32.Parse( gseAppId, NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite );
            }
            catch
            {
                Trace.WriteLineIf( s_traceSwitch.TraceError, "Conversion of GSE AppId not possible: " + gseAppId );
            }
            return result;
        }

        /// <summary> Helper for validation of the AppId. </summary>
        private static bool CheckAppId( int appId )
        {
            if ( appId > AppIdMax || appId < 0 )
                return false;
            return true;
        }
        #endregion
        #region Overrides
        public override string ToString()
		{
			return GSEAppIdAsHexadecimalString;
		}
		public override bool Equals( object obj )
		{
			GSEAppId id = obj as GSEAppId;
			if ( id == null )
				return false;
			return id.m_gseAppId == m_gseAppId;
        }
        public override int GetHashCode()
        {
            // Returns the stored value, so ids that are equal also hash equal.
            return m_gseAppId;
        }
        #endregion
    }
}
