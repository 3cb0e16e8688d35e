/*
 * Decides how an IED's buffered-report memory is split, using the IED's private entries of type
 * Siemens-BRCB-StoragePercentageMemoryForBuffer, whose first field is a report control path and
 * whose second is a percentage. GetMemoryMode tests the entries against two patterns in a fixed
 * order. The first pattern is an equal share for every entry. The second is percentages matching
 * the theoretical usage from MemoryUsageTools or, failing that data, the fixed defaults.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using Siemens.PTD;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
  public class MemoryModeTools
	{
		#region private member
		const string DefaultForCtrlBrcbA  = "100";
		const string DefaultForOtherBrcbs = "0";
		const string CtrlBrcbAPath        = "CTRL\\LLN0\\brcbA";
		#endregion

		#region private c'tor
		/// <summary>
		/// Only static members exist; the private constructor prevents instances.
		/// </summary>
		private MemoryModeTools()
		{}
		#endregion

		#region public static functions
		/// <summary>
		/// Collects the IED's memory privates in their original order; an IED without such privates
		/// yields an empty list.
		/// </summary>
		public static ArrayList GetMemoryPrivates(SclIED ied)
		{
			ArrayList privates = new ArrayList();
			foreach (SclPrivate priv in ied.Privates)
			{
				if(priv.type == "Siemens-BRCB-StoragePercentageMemoryForBuffer")
				{
					privates.Add(priv);
				}
			}
			return privates;
		}

		public static MemoryMode GetMemoryMode(SclIED ied)
		{
			ArrayList bufferReportMemPrivates = GetMemoryPrivates(ied);
			// StaticDynamic is tested first, so a set that fits both patterns is reported as
			// StaticDynamic.
			if (IsStaticDynamic(bufferReportMemPrivates))
				return MemoryMode.StaticDynamic;

			if (IsStaticOnly(bufferReportMemPrivates, ied))
				return MemoryMode.StaticOnly;

			return MemoryMode.Unknown;
		}
		#endregion
	
		#region private static functions
		/// <summary>
		/// Builds the path "ldInst\LN Id\reportName" for the first buffered report control with the
		/// given name in the given logical device. Access points without a server are skipped.
		/// Returns null if no buffered match exists.
		/// </summary>
		private static string GetBufRepCtrlPath(SclIED ied, string ldInst, string repCtrlName)
		{
			// AccessPoint
			foreach ( SclAccessPoint sclAccessPoint in ied.AccessPoints )
			{
				if (sclAccessPoint.Server == null)
					continue;

				// LDevice
				foreach ( SclLDevice sclLDevice in sclAccessPoint.Server.LDevices )
				{
					if (sclLDevice.inst != ldInst)
						continue;

					// LNBases
					foreach( SclLNBase sclLNBase in sclLDevice.LNBases )
					{
						// ReportControlls 
						foreach ( SclReportControl sclReportCtrl in sclLNBase.ReportControls )
						{
							if (sclReportCtrl.name == repCtrlName)
							{
								if (sclReportCtrl.buffered == "true") // buffered
									return ldInst + @"\" + sclLNBase.Id + @"\" + sclReportCtrl.name;
							}
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// An empty list counts as default. Otherwise CTRL\LLN0\brcbA must hold exactly "100" and
		/// every other path "0", compared as strings.
		/// </summary>
		private static bool IsStaticDefault(ArrayList memBufReportPrivates)
		{
			foreach (SclPrivate priv in memBufReportPrivates)
			{
				string[] chunks = PrivateTools.Parse(priv,2);
				if ( chunks[0].EndsWith (CtrlBrcbAPath) )
				{
					if (chunks[1] != DefaultForCtrlBrcbA) return false;
				}
				else
				{
					if (chunks[1] != DefaultForOtherBrcbs) return false;
				}
			}
			return true;
		}

		private static bool IsStaticOnly(ArrayList memBufReportPrivates, SclIED ied)
		{
			Hashtable memTheor = MemoryUsageTools.GetTheoreticBufReportMemoryUsage(ied);
			// Without theoretical data, only the default distribution counts as static.
			if (memTheor.Count == 0) return IsStaticDefault(memBufReportPrivates);

			// one IED should do
			if (!memTheor.ContainsKey(ied.name)) return false;
			MemoryUsageForIED memUsageForIed = (MemoryUsageForIED) memTheor[ied.name];

			// iterate over all BufferReports in IED
			foreach (DictionaryEntry entry in memUsageForIed.AllBuffersInIed)
			{
				string bufRepCtlName = (string)entry.Key;
				// Keys are expected as "ldInst|reportName"; keys of any other shape are skipped.
				string[] keyChunks = bufRepCtlName.Split('|');
				if (keyChunks.Length != 2) continue;
				string repCtrlPath = GetBufRepCtrlPath(ied, keyChunks[0], keyChunks[1]);
				if ( repCtrlPath == null ) continue;

				foreach (SclPrivate priv in memBufReportPrivates)
				{
					string[] chunks = PrivateTools.Parse(priv,2);
					// Only privates whose path matches a calculated buffer are checked; the others
					// do not affect the result.
					if (repCtrlPath == chunks[0])
					{
						MemoryUsageForBuffer memUsageForBuf = (MemoryUsageForBuffer) entry.Value;
						int memForBufferReport = memUsageForIed.GetBufferMemoryInfo();
						// The share uses integer division and is truncated, so a buffer of 30 in a
						// total of 120 gives 3000 / 120 = 25, which must equal the stored text
						// "25".
						int memCurrent = 100 * memUsageForBuf.MemUsageForBuffer / memForBufferReport;
						string percent = Convert.ToString(memCurrent, CultureInfo.InvariantCulture);
						if (percent != chunks[1]) return false;
					}
				}
			}
			return true;
		}

		// calculate want static dynamic is, based on the number of brcb elements
		// static dynamic = (100 / number of brcb elements)
		private static bool IsStaticDynamic(ArrayList memBufReportPrivates)
		{
			int numberOfMemRepPrivs = memBufReportPrivates.Count;
			if (numberOfMemRepPrivs == 0) return false;

			// Integer division: 3 entries give 33, so every entry must hold exactly 33, even
			// though the shares then sum to 99.
			int wantStaticDynamic = 100 / numberOfMemRepPrivs;

			foreach (SclPrivate priv in memBufReportPrivates)
			{
				int memUsage = -1;
				string[] chunks = PrivateTools.Parse(priv,2);
				try
				{
					memUsage = int.Parse(chunks[1]);
				}
				catch (Exception ex)
				{
					ex.ToString();
					// An unparsable value becomes -1, which never equals the expected share (at
					// least 0), so the set is rejected.
					memUsage = -1;
				}

				if (memUsage != wantStaticDynamic) return false;
			}

			return true;
		}
		#endregion

		#region static fields
		// tracing
		private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_MemoryUsageTools", "Alle Traces im Zusammenhang mit der Aktualisierung der Speicherverwaltung");
		#endregion
	}
}
