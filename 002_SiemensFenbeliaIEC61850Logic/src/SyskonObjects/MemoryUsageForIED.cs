/*
 * Groups the memory calculations for the buffered reports of one IED, one MemoryUsageForBuffer per
 * buffer key. AddBufferMemoryInfo feeds data sets into these objects, and CalcMemoryUsage turns
 * each buffer's counts into a usage value. GetBufferMemoryInfo then sums those values. It must run
 * after CalcMemoryUsage, or the buffers still contribute 0.
 */
using System;
using System.Collections;

using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using System.Globalization;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	public class MemoryUsageForIED
	{
		#region private fields 
		private string m_IedName;
		private Hashtable m_AllFcdasInIed = new Hashtable();
		private int m_MemUsageForIed;
		#endregion

		#region public properties
		public int MemUsageForIed
		{
			get { return m_MemUsageForIed; }
		}
		public string IedName
		{
			get { return m_IedName; }
		}	
		/// <summary>
		/// Returns the live table keyed by buffer key; MemoryModeTools reads its keys as
		/// "ldInst|reportName".
		/// </summary>
		public Hashtable AllBuffersInIed
		{
			get { return m_AllFcdasInIed; }
		}
		#endregion

		private static readonly TraceSwitch s_traceSwitch = new TraceSwitch(
			"FENBELIA_IEC61850Logic_MemoryUsageForIED", 
			"Alle Traces im Zusammenhang mit der Speichrberechnung für ein IED");

		#region construtors
		public MemoryUsageForIED(string iedname)
		{
			m_IedName = iedname;
		}
		#endregion

		/// <summary>
		/// A null data set is ignored. A repeated key adds the new data set's counts to the
		/// existing buffer object instead of replacing it.
		/// </summary>
		public void AddBufferMemoryInfo(string keyForBuffer, SclDataSet ds)
		{
			if (ds != null)
			{
				// Dataset an erster Stelle der Liste
				if ( ! m_AllFcdasInIed.ContainsKey(keyForBuffer) )
				{
					MemoryUsageForBuffer memUsageForBuffer = new MemoryUsageForBuffer();
					memUsageForBuffer.CalcDiffSourcesInDataSet( ds.FCDAs );
					m_AllFcdasInIed.Add(keyForBuffer, memUsageForBuffer);
				}
				// hinzugefügten Datensatz auswerten / update
				else
				{
					(m_AllFcdasInIed[keyForBuffer] as MemoryUsageForBuffer).CalcDiffSourcesInDataSet( ds.FCDAs );
				}
			}
		}

		public int GetBufferMemoryInfo()
		{
			// The total is rebuilt on every call, so MemUsageForIed only holds the sum from the
			// latest call.
			m_MemUsageForIed = 0;
			foreach(string bufferKey in m_AllFcdasInIed.Keys)
			{
				MemoryUsageForBuffer memUsageForBuffer = m_AllFcdasInIed[bufferKey] as MemoryUsageForBuffer;
				if (memUsageForBuffer != null)
					m_MemUsageForIed += memUsageForBuffer.MemUsageForBuffer;
			}
			return m_MemUsageForIed;
		}

		public void CalcMemoryUsage()
		{
			foreach(string bufferKey in m_AllFcdasInIed.Keys)
			{
				MemoryUsageForBuffer memUsageForBuffer = m_AllFcdasInIed[bufferKey] as MemoryUsageForBuffer;
				if (memUsageForBuffer != null)
				{
					string infoTrace = string.Format(CultureInfo.InvariantCulture,
						"\tIED / Buffer = {0}/{1}", m_IedName, bufferKey);
					Trace.WriteLineIf(s_traceSwitch.TraceInfo,infoTrace);
					memUsageForBuffer.CalcMemoryUsage();
				}
			}
		}
	}
}
