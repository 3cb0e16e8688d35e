using System;
using System.Collections.Specialized;
using System.Globalization;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
    /// <summary>
    /// Searches multicast addresses whose group number, taken from the top six bits of a reflected
    /// CRC-32 over the six address bytes, equals a requested value.
    /// </summary>
    internal class CRC32R
    {
        /// <summary>
        /// Table entry i is byte i shifted through eight reflected rounds with the polynomial.
        /// </summary>
        protected static uint[] BuildCRC32Table( uint ulPolynomial )
        {
            uint ulCRC;
            uint[] table = new uint[256];
            for (  int i = 0; i < 256; i++ )
            {
                ulCRC = (uint) i;
                for ( int j = 8; j > 0; j-- )
                {
                    if ((ulCRC & 1) == 1)
                        ulCRC = ( ulCRC >> 1 ) ^ ulPolynomial;
                    else
                        ulCRC >>= 1;
                }
                table[i] = ulCRC;
            }
            return(table);
        }

        private CRC32R()
        { }
        /// <summary>
        /// Returns the MAC addresses, starting at the given one, whose bitmask matches the group number.
        /// </summary>
        /// <param name="p_StartMacAddr"></param>
        /// <param name="p_GroupNr">Group number e.g. 16</param>
        /// <returns></returns>
        public static StringCollection GetCRC(byte[] p_StartMacAddr, int p_GroupNr)
        {
            StringCollection result = new StringCollection();
            bool finish = false;
            // Works on a copy, so the caller's start array is never changed here.
            byte[] curMacAddr = new byte[p_StartMacAddr.Length];
            p_StartMacAddr.CopyTo(curMacAddr, 0);
            // Stops after 1020 hits or when AddrInc yields null at the end of the address range.
            while (!finish && result.Count < 1020)
            {
                // The start address itself counts if it matches. After a hit the address is
                // incremented, so the next search begins one above it.
                curMacAddr = CalcAddr(curMacAddr, p_GroupNr);

                if (curMacAddr == null)
                    finish = true;
                else
                {
                    byte[] bytesTemp = new byte[curMacAddr.Length];
                    curMacAddr.CopyTo(bytesTemp, 0);
                    //Calculate Text for outcomes
                    String MAC = String.Empty;
                    foreach (byte b in bytesTemp)
                        MAC += String.Format("{0:x2}-", Convert.ToUInt32(b));
                    MAC = MAC.Remove(MAC.Length - 1, 1); //deletes last separation-char '-';
                    MAC = MAC.ToUpper(CultureInfo.InvariantCulture);
                    result.Add(MAC);
                }
                AddrInc(ref curMacAddr);
                if (curMacAddr == null) finish = true;
            }
            return result;
        }

        /// <summary>
        /// Liefert die zugehörige Bitmaske für die übergebene MAC-Adresse.
        /// ACHTUNG: Die MAC-Adresse wird linksbündig augewertet.
        /// </summary>
        /// <param name="p_MacAddr">p_MacAddr[0] MSB; p_MacAddr[5] LSB</param>
        /// <returns>0-63</returns>
        public static uint CalcBitmask(byte[] p_MacAddr)
        {
            #region check valid input parameters
            if (p_MacAddr == null || p_MacAddr.Length != 6) return uint.MaxValue;
            #endregion

            uint iT = CalcCRC32(ref p_MacAddr);
            // Keeps the top six bits, 0 to 63.
            iT >>= 26;

            // Bits 4 and 5 are mirrored against 48, and the low four bits are kept. Example: 0x25
            // gives 48 - 32 + 5 = 21, 0x00 gives 48, and 0x3F gives 15. Input that is not exactly
            // six bytes returns uint.MaxValue.
            return (48 - ((iT) & 0x000000f0)) + ((iT) & 0x0000000f);
        }

        /// <summary>
        /// Calculate the MAC adress with given multicast group number.
        /// Corresponding LSBs match with the address itself.
        /// </summary>
        /// <param name="p_MacAddr"></param>
        /// <param name="p_GroupNr"></param>
        /// <returns></returns>
        private static byte[] CalcAddr(byte[] p_MacAddr, int p_GroupNr)
        {
            // Scans upward from the given address. A group number outside 0 to 63 never matches,
            // so the scan runs until AddrInc ends the range and null is returned.
            while (p_MacAddr != null)
            {
                uint iT = CalcCRC32(ref p_MacAddr);
                iT >>= 26;

                if (((48 - ((iT) & 0x000000f0)) + ((iT) & 0x0000000f)) == p_GroupNr)
                    return p_MacAddr;
                AddrInc(ref p_MacAddr);
            }
            return null;
        }

        /// <summary>
        /// Tabellierter Hex-Ausdruck der Generator-Funktion.
        /// </summary>
        private static uint[] m_CRC32Tab = BuildCRC32Table(0xEDB88320);

        /// <summary>
        /// Reads exactly the first six bytes; a shorter array throws. The buffer is only read
        /// despite ref. The register is returned without the final inversion.
        /// </summary>
        /// <summary>
        /// Increments the address by one (p_MacAddr[5] LSB); null after the last address.
        /// </summary>
        public static void AddrInc(ref byte[] p_MacAddr)
        {
            for (int i = p_MacAddr.Length - 1; i >= 0; i--)
            {
                if (++p_MacAddr[i] != 0)
                    return;
            }
            p_MacAddr = null;
        }

        public static uint CalcCRC32(ref byte[] r_buffer)
        {
            uint rCRC = 0xffffffff;
            for (int i = 0; i < 6; i++)
            {
                // The low register byte XOR the input byte is always 0 to 255, a valid table
                // index.
                ulong tmp = (((rCRC & 0xff) ^ r_buffer[i]));
                rCRC >>= 8;
                rCRC ^= m_CRC32Tab[tmp];
            }
            return rCRC;
        }

    }
}
