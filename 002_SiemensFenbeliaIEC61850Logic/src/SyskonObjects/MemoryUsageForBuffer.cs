using System;
using System.Collections;
using System.Globalization;
using Siemens.Siprotec.SclNET;
using Siemens.PTD;

// This class encapsulates the memory calculation for one BufferReport

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
	/// <summary>
	/// Collects weighted object counts from one buffered report's datasets and turns them into a
	/// memory figure.
	/// </summary>
	public class MemoryUsageForBuffer
	{
		// Coeffcient for memory usages
		private double m_Coef_1       = 1.0;
		private double m_Coef_1_5     = 1.5;
		private double m_Coef_2       = 2.0;
		private double m_Coef_5       = 5.0;
		/// <summary>
		/// Weights apply in group order 1 to 5; group 0 (unknown CDC) has no weight.
		/// </summary>
		private const double m_Coef_7_5     = 7.5;

		// datatypes of datasets to be observed for the memory calculatuion of the buffer
		// belongs to group with coeffcient 1
		private string[] DOGroup_Coef_1   = {"SPS","DPS"};
		// belongs to group with coeffcient 1.5
		private string[] DOGroup_Coef_1_5 = {"INS","ACT","BCR"};
		// belongs to group with coeffcient 2.0
		private string[] DOGroup_Coef_2   = {"ACD","MV","CMV"};
		// belongs to group with coeffcient 5.0
		private string[] DOGroup_Coef_5   = {"DEL"};
		// belongs to group with coeffcient 7.5
		private string[] DOGroup_Coef_7_5 = {"WYE","SPC","DPC","INC","BSC","ISC"};

		// counter for the objects, that are to add to the memory usage of the buffer
		private int m_CountInGroup1;
		private int m_CountInGroup2;
		private int m_CountInGroup3;
		private int m_CountInGroup4;
		private int m_CountInGroup5;
		private int m_CountInGroup0;

		/// <summary>
		/// Zero until CalcMemoryUsage runs; counting alone does not update it.
		/// </summary>
		private int m_MemUsageForBuffer;
		public int MemUsageForBuffer
		{
			get { return m_MemUsageForBuffer; }
		}
		public int CountOfObjectsInBuffer
		{
			// Group 0 is left out, so unknown CDCs count neither in this total nor in memory.
			get { return m_CountInGroup1+m_CountInGroup2+m_CountInGroup3+m_CountInGroup4+m_CountInGroup5; }
		}

		// string arrays to hold the name of the datatype for evaluation
		ArrayList m_ArrGroup1;
		ArrayList m_ArrGroup2;
		ArrayList m_ArrGroup3;
		ArrayList m_ArrGroup4;
		ArrayList m_ArrGroup5;
		ArrayList m_ArrGroup0; // Groupk 0 for unknown members of dataset

		private static readonly TraceSwitch s_traceSwitch = new TraceSwitch(
			"FENBELIA_IEC61850Logic_MemoryUsageForBuffer", 
			"Alle Traces im Zusammenhang mit der Speichrberechnung für einen Puffer");

		public MemoryUsageForBuffer()
		{
			m_ArrGroup1 = new ArrayList(this.DOGroup_Coef_1);
			m_ArrGroup2 = new ArrayList(this.DOGroup_Coef_1_5);
			m_ArrGroup3 = new ArrayList(this.DOGroup_Coef_2);
			m_ArrGroup4 = new ArrayList(this.DOGroup_Coef_5);
			m_ArrGroup5 = new ArrayList(this.DOGroup_Coef_7_5);
			m_ArrGroup0 = new ArrayList();
		}


		///<summary>
		///Calculate the memory usage for FCDA`s in the Tag doName.
		///</summary>
		///<param name="fcdas">SclFCDAS.</param>
		///<seealso cref="SclFCDA"/>
		public void CalcDiffSourcesInDataSet( SclFCDA[] fcdas)
		{
			string doName;
			SclLNBase sourceLNBase;
			foreach(SclFCDA fcda in fcdas )
			{
				doName =  fcda.doName;
				sourceLNBase  =  fcda.RefLNBase;
				if ( sourceLNBase != null)
				{
					SclDOI[] sclDOIs = sourceLNBase.DOIs;
					// Every DOI of the source LN with a matching DO name is counted, so one FCDA
					// can add more than one count.
					foreach(SclDOI sclDOI in sclDOIs)
					{
						if ( sclDOI.DO != null)
						{
							string currentDoType = sclDOI.DO.RefDOType.cdc;
							string currentDoName = sclDOI.DO.name;
							// 2008-04-30		Rückgabewert der func wird gebraucht, damit die count-Variable nur bei einem FCDA-Fund hochgezählt wird!
							if ( doName == currentDoName)
							{ 
								// Groups are tried in order and the first match stops the chain; a
								// CDC in no list lands in group 0.
								if ( ! this.CalculateCountOfInfosInGroups( m_ArrGroup1, ref m_CountInGroup1, 1, currentDoType, currentDoName) )
								{
									if ( ! this.CalculateCountOfInfosInGroups( m_ArrGroup2, ref m_CountInGroup2, 2, currentDoType, currentDoName) )
									{
										if ( ! this.CalculateCountOfInfosInGroups( m_ArrGroup3, ref m_CountInGroup3, 3, currentDoType, currentDoName) )
										{
											if ( ! this.CalculateCountOfInfosInGroups( m_ArrGroup4, ref m_CountInGroup4, 4, currentDoType, currentDoName) )
											{
												if ( ! this.CalculateCountOfInfosInGroups( m_ArrGroup5, ref m_CountInGroup5, 5, currentDoType, currentDoName) )
												{
													this.CalculateCountOfInfosInGroups( m_ArrGroup0, ref m_CountInGroup0,-1, currentDoType, currentDoName);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		public void CalcMemoryUsage()
		{
			// Adding 0.5 before Convert.ToInt32 rounds up halves: 1 SPS + 1 INS = 2.5 + 0.5 = 3.0
			// gives 3. A value already ending in .0 gets a half added, and
			// Math.Floor drops that half again before the conversion.
			double memUsage = m_CountInGroup1*m_Coef_1 + m_CountInGroup2*m_Coef_1_5 + m_CountInGroup3*m_Coef_2 +
				            m_CountInGroup4*m_Coef_5 + m_CountInGroup5*m_Coef_7_5 +0.5;

			m_MemUsageForBuffer = Convert.ToInt32(Math.Floor(memUsage));
			string infoTrace = string.Format(CultureInfo.InvariantCulture,
				"\t\t*** Anzahl von Infos in den Gruppen: Gr.1 = {0}, Gr.2 = {1}, Gr.3 = {2}, Gr.4 = {3}, Gr.5 = {4}",
				m_CountInGroup1,m_CountInGroup2,m_CountInGroup3,m_CountInGroup4, m_CountInGroup5);

			string msg = string.Format(CultureInfo.InvariantCulture,"\t\t*** Speicherverbrauch für den Puffer = {0}",m_MemUsageForBuffer);

			Trace.WriteLineIf(s_traceSwitch.TraceInfo,infoTrace);
			Trace.WriteLineIf(s_traceSwitch.TraceInfo,msg);
		}

		// !!! Die Nr. der Gruppe braucht keiner auszuwerte, nur dass überhaupt was gefunden !!!
		// 2007-05-11 !!!!!Achtung!!!!! Falls groupNumber == -1, dann Logik umdrehen!!! 
		private bool CalculateCountOfInfosInGroups( ArrayList arr, ref int counter, int groupNumber, string curDoType, string doName)
		{
			// Group -1 always counts and returns false, which ends the chain since it is the last
			// call.
			if ( groupNumber == -1 )
			{
				counter++;
				System.Console.WriteLine("CalcDiffSourcesInDataSet: DoName = {0}, DoType = {1}, Gruppe = UNBEKANNT", doName, curDoType);
				// nicht nach unbekannt-Objekten suchen!!!
				return false;
			}
			if ( arr.Contains(curDoType) )
			{
				counter++;
				System.Console.WriteLine("CalcDiffSourcesInDataSet: DoName = {0}, DoType = {1}, Gruppe = {2}", doName, curDoType, groupNumber);
				return true;
			}

			return false;
		}
	}
}
