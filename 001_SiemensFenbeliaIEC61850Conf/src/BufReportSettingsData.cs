using System;

namespace Siemens.Fenbelia.IEC61850Conf
{

	/// <summary>
	/// Holds per-buffer memory shares in percent and checks that together they fit into 100.
	/// </summary>
	public class BufReportSettingsData
	{
		#region Fields
		private int m_BufferCount;
		private int[] m_BufferSizeNum, m_BuffSizeBase;
		private int m_MemoryRest;
		private bool m_IsInputOk;
		#endregion

		#region Constructor
		/// <param name="initBufferCount"> anzahl der buffer </param>
		public BufReportSettingsData(int initBufferCount, int[] initBufferSizes)
		{
			// Buffer count
			BuffCount = initBufferCount;

			// Memory allocation
			InitAll();
			// First input of buffer memory sizes
			BuffSizesBase = initBufferSizes;
		}
		#endregion

		#region Initialization of memory fields
		/// <summary>
		/// Arrays are sized from m_BufferCount, so BuffCount must be set before this runs.
		/// </summary>
		private void InitAll()  // Init echter Pointer-Type
		{
			m_BufferSizeNum = new int[m_BufferCount];
			m_BuffSizeBase = new int[m_BufferCount];
		}
		#endregion
		
		#region Methods to Save data and calculation functions
		/// <param name="index"> index of buffer </param>
		/// <param name="currentValue"> memory input -> saved </param>
		public void SaveCurValueForBuf(int index, string currentValue)
		{
			try
			{
				// Unparsable or overflowing input is only logged and leaves the previous value in
				// place.
				m_BufferSizeNum[index] = Convert.ToInt32(currentValue, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			catch( OverflowException)
			{
				Console.WriteLine("\nBufReportSettingsData::SaveCurValueForBuf - Error in ToInt32(currentValue) / Overflow... \n" );
			}
			catch
			{
				Console.WriteLine("\nBufReportSettingsData::SaveCurValueForBuf - Error in ToInt32(currentValue)... \n" );
			}
		}
		
		/// <summary> calculates free memory</summary>
		private int CalcRestOfMemory()
		{
			// Example: shares 30, 50 and 40 give 100 - 120 = -20, which IsValid rejects.
			int restMemory = 100; 					// 100%
			foreach(int reservedMemory in m_BufferSizeNum)
			{
				restMemory = restMemory - reservedMemory;
			}
			m_MemoryRest = restMemory;
			return restMemory;
		}

		/// <summary> calculates used memory</summary>
		private int CalcUsedMemory()
		{
			int usedMemory = 0; // 0%
			foreach(int reservedMemory in m_BufferSizeNum)
			{
				usedMemory = usedMemory + reservedMemory;
			}
			return usedMemory;
		}

		private void CheckResults()
		{
			// A rest above 100 can only come from negative shares.
			if(m_MemoryRest < 0  ||  m_MemoryRest > 100)
			{
				m_IsInputOk = false;				
			}
			else 
			{
				m_IsInputOk = true;
			}
		}
		#endregion

		#region This Object
		public int BuffCount
		{
			get
			{
				return m_BufferCount;
			}
			set
			{
				m_BufferCount = value; 
			}
		}

		private int[] BuffSizesBase
		{
			set
			{
				// A null or too short array is ignored and all sizes stay 0; extra entries beyond
				// the count are dropped.
				if(value != null && value.Length >= m_BufferCount)
				{
					for(int count = 0; count < m_BufferCount; count++)
					{
						m_BuffSizeBase[count] = value[count];
						m_BufferSizeNum[count] = m_BuffSizeBase[count];
					}
				}
			}
		}

		/// <summary> gets calculated free buffer memory</summary>
		public int FreeMemory
		{
			get
			{
				// Recomputed on every read so saved values are always reflected.
				CalcRestOfMemory();
				return m_MemoryRest;
			}
		}

		/// <summary> gets used buffer memory</summary>
		public int UsedMemory
		{
			get
			{
				return CalcUsedMemory();
			}
		}

		/// <summary> validation of input</summary>
		public bool IsValid
		{
			get
			{
				// Recomputes m_MemoryRest from the saved values before checking.
				CalcRestOfMemory();
				CheckResults();
				return m_IsInputOk;
			}
		}
		#endregion
	}
}
