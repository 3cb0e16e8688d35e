using System.Collections;
using System.ComponentModel;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Conf
{
	///<summary>
	///	Konvert zum Erzeugen der Spannugsebene in Topologie
	///</summary>
	public class VoltageLevelConverter :StringConverter
	{
		private ArrayList m_AL;

		/// <summary>
		/// True makes the grid offer a drop-down. Exclusivity is not overridden, so free text stays
		/// allowed.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Rebuilt on every call, so the list reflects the substation's current voltage levels.
			m_AL = new ArrayList();
			AddVoltageLevel(SclObjectFinder.GetSubstation());
			return new StandardValuesCollection(m_AL);
		}

		///<summary>
		///	Fuegt alle VoltageLevel unterhalb station in m_AL ein.
		///</summary>
		private void AddVoltageLevel(SclContainer station)
		{
			// Only direct children of the substation are scanned.
			foreach(Scl scl in station.Children)
			{
				if(scl.IsClass(SclClassIdNet.SCLVOLTAGELEVEL))
				{
					m_AL.Add(GetName(scl.IdName));
				}
			}
		}

		///<summary>
		///	Liefert den Text innerhalb eckiger Klammern, sonst den ganzen Namen.
		///</summary>
		private string GetName(string s1)
		{
			// Example: "E1[110kV]" gives "110kV" and "a[b]c[d]" gives "bd". "VL1" and "[]" give
			// the whole name.
			bool copy = false;
			string s2 = string.Empty;
			for(int i=0; i<s1.Length; i++)
			{
				if(s1[i] == ']')
				{
					copy = false;
				}
				if(copy)
				{
					s2 += s1[i];
				}
				if(s1[i] == '[')
				{
					copy = true;
				}
			}
			if(s2 == string.Empty)
			{
				s2 = s1;
			}
			return s2;
		}
	}
}
