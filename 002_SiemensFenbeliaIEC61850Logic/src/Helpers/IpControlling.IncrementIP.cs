namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	public partial class IPControlling
	{
		/// <summary>
		/// Inkrementiert die IP auf die nächste IP mit gültigen Oktetten.
		/// </summary>
		/// <param name="ip">IP-Bestandteile, werden weitergezählt.</param>
		/// <param name="newip">Die neue IP.</param>
		/// <returns>IPNoMoreIPsInSubnet, wenn der Adressraum erschöpft ist.</returns>
		private static IPErrorCode IncrementIP(ref int[] ip, out string newip)
		{
			newip = string.Empty;
			for(;;)
			{
				int pos = 3;
				while((pos >= 0) && (++ip[pos] > 255))
					ip[pos--] = 0;
				if(pos < 0)
					return IPErrorCode.IPNoMoreIPsInSubnet;

				int bad = 0;
				while((bad < 4) && CheckOktett(ip[bad], bad))
					bad++;
				if(bad == 4)
					break;
				// ungültiges Oktett: die folgenden auf 255, damit der nächste Schritt es überspringt
				for(int i = bad + 1; i < 4; i++)
					ip[i] = 255;
			}
			newip = Join(ip);
			return IPErrorCode.None;
		} //IncrementIP
	}
}
