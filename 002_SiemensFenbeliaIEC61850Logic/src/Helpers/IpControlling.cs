using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	/// <summary>
	/// Klasse, die Hilfsfunktionen zur Verwaltung von IP verabreitet.
	/// </summary>
	public partial class IPControlling
	{
		#region privat Definitionen

		/// <summary>
		/// Strings, die ein Muster für eine Validen IP darstellen.
		/// </summary>
		private static string m_Pattern1 = "([0]{0,2}([1-9]{1})|[0]{0,1}([1-9]{1}[0-9]{1})|([1-2]{1}[0-9]{2}))";
		/// <summary>
		/// The first octet pattern has no lone 0, and the other octets allow 0. Both allow 0 to 299
		/// with up to two leading zeros, and the values above 255 are caught by the numeric check
		/// later.
		/// </summary>
		private static string m_Pattern2 = "([0]{0,2}([0-9]{1})|[0]{0,1}([1-9]{1}[0-9]{1})|([1-2]{1}[0-9]{2}))";

		/// <summary>
		/// Regular Expressions, die ungültige IPs darstellen.
		/// </summary>
		private static string[] m_Patterns =
			{
				// Ziffer 1: 127.x.x.x
				"^[ ]*(127)\\.[0-9]*\\.[0-9]*\\.[0-9]*[ ]*$",
				// Ziffer 1: 255.x.x.x
				"^[ ]*(255)\\.[0-9]*\\.[0-9]*\\.[0-9]*[ ]*$",
				// Ziffer 2: x.255.x.x
				"^[ ]*[0-9]*\\.(255)\\.[0-9]*\\.[0-9]*[ ]*$",
				// Ziffer 3: x.x.255.x
				"^[ ]*[0-9]*\\.[0-9]*\\.(255)\\.[0-9]*[ ]*$",
				// Ziffer 4: x.x.x.255
				"^[ ]*[0-9]*\\.[0-9]*\\.[0-9]*\\.(255)[ ]*$",
				// Ziffer 1: 000.x.x.x
				"^[ ]*([0]*)\\.[0-9]*\\.[0-9]*\\.[0-9]*[ ]*$",
				// Ziffer 4: x.x.x.000
				"^[ ]*[0-9]*\\.[0-9]*\\.[0-9]*\\.([0]*)[ ]*$"
			};

		/// <summary>
		/// Regular expressions, die ungültige Subnetzmasken darstellen.
		/// </summary>
		private static string m_SubnetmaskPatterns = "^[ ]*[0-9]*\\.[0-9]*\\.[0-9]*\\.(255)[ ]*$";

		/// <summary>
		/// Bereiche der ersten Oktette, die ungültige IPs darstellen.
		/// </summary>
		private static int[][] m_InvalidRanges =
			{
				// Ziffer 1: 224.x.x.x - 239.x.x.x
				new int[] {224, 239}
			};

		/// <summary>
		/// Ungültige Werte der einzelnen Oktetten, je Position in der IP.
		/// </summary>
		private static int[][] m_InvalidIPParts =
			{
				// Ziffer 1: 0, 127, 255, 224 - 239
				new int[] {0, 127, 255, 224, 225, 226, 227, 228, 229, 230, 231, 232,	233, 234, 235, 236, 237, 238, 239}, 
				// Ziffer 2: 255
				new int[] {255},
				// Ziffer 3: 255
				new int[] {255},
				// Ziffer 4: 0, 255
				new int[] {0, 255}
			};
		#endregion

		#region public Methoden

		/// <summary>
		/// Inkrementiert IPs sooft bis numip der Liste hinzugefügt wurde.
		/// </summary>
		/// <param name="ip">IP, aus der inkrementiert werden soll.</param>
		/// <param name="subnetmask">Subnetmask, die zu berücksichtigen ist.</param>
		/// <param name="numip">Minimale Anzahl von IPs, die im ips enthalten sein sollen.</param>
		/// <param name="ips">Liste, in die die Inkrimentierten IPs abgelegt werden.</param>
		/// <returns>Fehlercode der letzten Prüfung.</returns>
		public static IPErrorCode IncrementIPs
			(string ip, string subnetmask, int numip, out StringCollection ips)
		{
			if(numip <= 0)
			{
				// A request for zero or a negative number of addresses gives a null list and not
				// an empty one.
				ips = null;
				return IPErrorCode.IPNoIPsRequired;
			}

			// validate = true wegen Start IP prüfen!
			IPErrorCode err = ValidateIP(ip, string.Empty, out ip);
			if(err != IPErrorCode.None)
			{
				ips = null;
				return IPErrorCode.InvalidStartAdresse;
			}

			ips = new StringCollection();
			int[] iip = IPControlling.Split(ip);

			// The start address is added only if it passes validation a second time. Addresses
			// that fail validation are skipped and do not count towards numip.
			err = ValidateIP(ip, subnetmask, out ip);
			if(err == IPErrorCode.None)
				ips.Add(ip);

			while(ips.Count < numip)
			{
				// The only way out other than reaching numip is IncrementIP reporting no more
				// addresses in the subnet. The code returned is the result of the last check done.
				err = IPControlling.IncrementIP(ref iip, out ip);
				if(err == IPErrorCode.IPNoMoreIPsInSubnet)
				{
					break;
				}

				err = ValidateIP(ip, subnetmask, out ip);
				if(err == IPErrorCode.None)
					ips.Add(ip);
			}
			return err;
		} //IncrementIPs

		/// <summary>
		/// Prüft inkrementierte IPs gegen Bereichs-Definitionen.
		/// </summary>
		/// <param name="oktett">Zu prüfender OKtett.</param>
		/// <param name="pos">Oktetten-Position in der IP.</param>
		/// <returns>OKtett ist gültig oder ungültig.</returns>
		private static bool CheckOktett(int oktett, int pos)
		{
			int[] invalOkt = m_InvalidIPParts[pos];
			foreach(int ioktett in invalOkt)
			{
				if(oktett == ioktett)
					return false;
			}
			return true;
		} //CheckOktett

		/// <summary>
		/// Zerlegt die IP in die einzelnen Bestandteile.
		/// </summary>
		/// <param name="input">IP.</param>
		/// <returns>Array aller IP-Bestandteile.</returns>
		private static int[] Split(string input)
		{
			if((input == null) || (input == string.Empty))
				return null;

			// Convert.ToInt32 throws on parts that are not numbers. Callers are expected to pass
			// addresses that have already been validated.
			string[] oktetten = input.Split('.');
			if((oktetten == null) || (oktetten.Length != 4))
				return null;

			int[] ip = new int[4];
			for(int i = 0; i < 4; i++)
				ip[i] = Convert.ToInt32(oktetten[i]);

			return ip;
		} //Split

		/// <summary>
		/// Verbindet alle Bestandteile der IP.
		/// </summary>
		/// <param name="ip">IP-Bestandteile.</param>
		/// <returns>IP.</returns>
		private static string Join(int[] ip)
		{
			if((ip == null) || (ip.Length != 4))
				return string.Empty;

			string[] oktetten = new string[4];
			for(int i = 0; i < 4; i++)
				oktetten[i] = ip[i].ToString();

			return string.Join(".", oktetten);
		} //Join

		/// <summary>
		/// Validiert die Subnetmask.
		/// </summary>
		/// <param name="subnetmask">Subnetmask.</param>
		/// <param name="cleaned_subnetmask">Bereinigte Subnetmask vom Inhalt "000"</param>
		/// <returns>Subnetmask ist valid oder ungültig.</returns>
		public static IPErrorCode ValidateSubnetmask(string subnetmask, out string cleaned_subnetmask)
		{
			if((subnetmask == null) || (subnetmask == string.Empty))
			{
				cleaned_subnetmask = string.Empty;
				return IPErrorCode.SubnetmaskEmpty;
			}

			// The last octet uses Pattern2 as well, so 0 is allowed there, for example in
			// 255.255.255.0.
			string pattern = "[ ]*" + m_Pattern1 + "\\." + m_Pattern2 + "\\." + m_Pattern2 + "\\." + m_Pattern2 + "[ ]*";

			string[] elements;
			// A last octet of 255 is rejected before the format check runs, so "abc.x.x.255" is
			// reported as out of range and not as having invalid characters.
			if(MatchPattern(subnetmask, m_SubnetmaskPatterns, out elements))
			{
				cleaned_subnetmask = string.Empty;
				return IPErrorCode.SubnetmaskOutOfRange;
			}


			if(!MatchPattern(subnetmask, pattern, out elements))
			{
				cleaned_subnetmask = string.Empty;
				return IPErrorCode.SubnetmaskInvalidChars;
			}

			foreach(string elem in elements)
			{
				if(Convert.ToInt32(elem) > 255)
				{
					cleaned_subnetmask = string.Empty;
					return IPErrorCode.SubnetmaskOutOfRange;
				}
			}

			cleaned_subnetmask = string.Join(".", elements);
			return IPErrorCode.None;
		} //ValidateSubnetmask

		/// <summary>
		/// Validiert die IP
		/// </summary>
		/// <param name="ip">IP.</param>
		/// <param name="subnetmask">Subnetmaske (optional) 255.255.255.0/default</param>
		/// <param name="cleaned_ip">Bereinigte IP vom Inhalt "000"</param>
		/// <returns>IP ist valid oder ungültig.</returns>
		public static IPErrorCode ValidateIP(string ip, string subnetmask, out string cleaned_ip)
		{
			if((ip == null) || (ip == string.Empty))
			{
				cleaned_ip = string.Empty;
				return IPErrorCode.IPEmpty;
			}

			// The last octet uses Pattern1, so it cannot be 0. Leading and trailing spaces are
			// accepted and removed.
			string pattern = "[ ]*" + m_Pattern1 + "\\." + m_Pattern2 + "\\." + m_Pattern2 + "\\." + m_Pattern1 + "[ ]*";

			string[] elements;
			if(!MatchPattern(ip, pattern, out elements))
			{
				cleaned_ip = string.Empty;
				return IPErrorCode.IPInvalidChars;
			}

			foreach(string elem in elements)
			{
				if(Convert.ToInt32(elem) > 255)
				{
					cleaned_ip = string.Empty;
					return IPErrorCode.IPOutOfRange;
				}
			}

			cleaned_ip = string.Join(".", elements);

			// The first octet is checked numerically; 224 to 239 are rejected.
			foreach(int[] invalidRanges in m_InvalidRanges)
			{
				if((invalidRanges == null) || (invalidRanges.Length != 2))
					continue;

				int ivelem = Convert.ToInt32(elements[0]);
				if((ivelem >= invalidRanges[0]) &&
					(ivelem <= invalidRanges[1]))
				{
					cleaned_ip = string.Empty;
					return IPErrorCode.IPInvalidParts;
				}
			}

			foreach(string rexp in m_Patterns)
			{
				Match invalid1 = Regex.Match(cleaned_ip, rexp, RegexOptions.Compiled);
				if(invalid1.Groups.Count > 1)
				{
					cleaned_ip = string.Empty;
					return IPErrorCode.IPInvalidParts;
				}
			}

			// The mask is checked, but its result never changes the return value, so any mask
			// passes here.
			ValidateSubnetmask(subnetmask, out subnetmask);

			return IPErrorCode.None;
		} //ValidateIP

		/// <summary>
		/// Vergleicht die IP mit regulärem Ausdruck.
		/// </summary>
		/// <param name="ip">IP.</param>
		/// <param name="pattern">Regulärer Ausdruck.</param>
		/// <param name="elements">Alle Gruppenelemente außer die Gruppe in der das gesamte Pattern steht.</param>
		/// <returns>IP entspricht dem regulärem Ausdruck.</returns>
		private static bool MatchPattern(string ip, string pattern, out string[] elements)
		{
			elements = new string[4];

			Match match = Regex.Match(ip, "^" + (pattern == null ? string.Empty : pattern) + "$", RegexOptions.Compiled);
			// The Groups count is the match test here: a failed match gives only group 0, so
			// callers get false.
			if((match != null) && (match.Groups.Count > 1))
			{
				// Groups 2 to 4, 6 to 8, 10 to 12 and 14 to 16 are the three alternative digit
				// captures of each octet, and only one of them is filled. The leading-zero part
				// stays outside these groups and is lost.
				elements[0] = match.Groups[2].Value + match.Groups[3].Value + match.Groups[4].Value;
				elements[1] = match.Groups[6].Value + match.Groups[7].Value + match.Groups[8].Value;
				elements[2] = match.Groups[10].Value + match.Groups[11].Value + match.Groups[12].Value;
				elements[3] = match.Groups[14].Value + match.Groups[15].Value + match.Groups[16].Value;
				return true;
			}

			return false;
		} //MatchPattern
		#endregion
	}
}
