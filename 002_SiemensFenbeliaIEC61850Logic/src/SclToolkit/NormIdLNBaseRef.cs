using System;
using System.Text;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Zeigt auf ein Objekt, welches aus der SCD-Datei entfernt wurde und nicht mehr bekannt ist.
	/// Führt einen Hard Link auf die Komponenten des Objekts (IED, AccessPoint, LNBase).
	/// </summary>
	[Serializable]
	internal class NormIdLNBaseRef
	{
		#region Trace
		/// <summary>
		/// Alle Traces im Zusammenhang NormIdLNBaseRef Objekten.
		/// </summary>
		private PTD.TraceSwitch s_traceSwitch =	new PTD.TraceSwitch("FENBELIA_IEC61850Logic_NormIdLNBaseRef", "Alle Traces im Zusammenhang NormIdLNBaseRef Objekten.");
		#endregion

		/// <summary>
		/// The object is stored as names along the IED, access point, optional LDevice and LN path,
		/// so it can be resolved again after the SCD tree is rebuilt.
		/// </summary>
		private bool isLN0 = false;
		private string LN_Inst = string.Empty;
		private string LN_LNClass = string.Empty;
		private string LN_Prefix = string.Empty;
		private bool hasLDevicePath = false;
		private string LDevice_Inst = string.Empty;
		private string IED_Name = string.Empty;
		private string AccessPoint_Name = string.Empty;
		private string traceName = string.Empty;

		/// <summary>
		/// Liefert den Namen (Attribut "name" von SCL) des IED im Scheme (d.h. SIP/IAB) 
		/// des aufgezogenen LNBase-Objekts.
		/// Die Information wird verwendet, um eine Gruppierung in Objekttabelle nach ihm 
		/// zu realisieren.
		/// </summary>
		public string IEDName
		{
			get { return IED_Name; }
		}

		/// <summary>
		/// Liefert eine Referenz auf das Original-LNBase-Objekt. 
		/// Die Speicherung des NormIdLNBaseRef erfolgt als Hard Link auf die entsprechenden 
		/// Komponenten im Scheme (IED, AccessPoint, optinal sogar LDevice).
		/// Nach einem Neuöffnen von Dateien in FENBELIA Manager wird aus diesen Informationen 
		/// ein neuer Link.
		/// </summary>
		public SclLNBase LNBase
		{
			get 
			{
				// Resolved anew on each read; null means some part of the stored path no longer
				// exists.
				SclLNBase retObject = Retrieve();

				if (null == retObject)
				{
					PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Die Referenz ist nicht mehr gültig: " 
						+ traceName , "NormIdLNBase.get_LNBase");
				}

				return retObject;
			}
			set
			{
				Store(value);	
			}
		}

		/// <summary>
		/// Leerer Konstruktor.
		/// </summary>
		public NormIdLNBaseRef()
		{

		}

		/// <summary>
		/// Ein Constructor, der den NormIdLNBase direkt mit einem übergegeben LNBase initialisiert.
		/// </summary>
		/// <param name="ln">das LNBase-Oobjekt aus der SCD datei.</param>
		public NormIdLNBaseRef(SclLNBase ln)
		{
			Store(ln);
		}

		/// <summary>
		/// Initialisiert NormIdLNBase mit dem LNBase-Objekt.
		/// </summary>
		/// <param name="ln">LNODE-Objekt, für welches der NormIdLNBase erstellt werden soll.</param>
		/// <returns>True bei Erfolg.</returns>
		private bool Store(SclLNBase ln)
		{
			if (null == ln)
			{
				return false;
			}

			// Kept only for trace output when the reference can no longer be resolved.
			traceName = ln.IdNamePath;

			//check identifier of LN0 or LN and set type-information
			if (ln.IsClass(SclClassIdNet.LN0))
			{
				isLN0 = true;
				LN_Inst = string.Empty;
				// LN0 is stored with class "LLN0" and empty prefix and inst; Retrieve finds it by
				// name id, not by these fields.
				LN_LNClass = "LLN0";
				LN_Prefix = string.Empty;
			}
			else
			{
				isLN0 = false;
				LN_Inst = ((SclLN)ln).inst;
				LN_LNClass = ((SclLN)ln).lnClass;
				LN_Prefix = ((SclLN)ln).prefix;
			}

			//station-scheme-parent-part
			SclContainer parent = ln.Parent;

			//check if ld is involved in scheme
			if (parent.IsClass(SclClassIdNet.LogicalDevice))
			{
				hasLDevicePath = true;
				LDevice_Inst = parent.Id;
				// From the LDevice, two steps up lead to the access point, with the Server level
				// skipped; Retrieve walks down through Server again.
				parent = parent.Parent.Parent;
			}
			else
			{
				hasLDevicePath = false;
				LDevice_Inst = string.Empty;
			}

			// The parent is assumed to be an access point, then its parent an IED; a different
			// tree shape stores wrong names.
			AccessPoint_Name = parent.Id;
			parent = parent.Parent;


			IED_Name = parent.Id;
			return true;
		}

		/// <summary>
		/// Diese Funktion liefert die LNBase des Objekts, für das NormIdLNBaseRef diese Methode nutzt.
		/// </summary>
		/// <returns>LNBase-Object das den Hard Link repräsentiert.</returns>
		private SclLNBase Retrieve()
		{
			//get scl-root-object
			if (null == SclObjectFinder.ScdScl)
				return null;

			//...follow LNode-chain in scheme
			SclContainer parentCont = SclObjectFinder.ScdScl.get_ChildById(SclClassIdNet.IED, IED_Name) as SclContainer;
			if (null == parentCont)
				return null;

			parentCont = parentCont.get_ChildById(SclClassIdNet.AccessPoint, AccessPoint_Name) as SclContainer;
			if (null == parentCont)
				return null;

			if (hasLDevicePath)
			{
				parentCont = parentCont.get_ChildByNameId(SclNameIdNet.Server) as SclContainer;
				if (null == parentCont)
					return null;

				parentCont = parentCont.get_ChildById(SclClassIdNet.LogicalDevice, LDevice_Inst) as SclContainer;
				if (null == parentCont)
					return null;
			}

			// Regular LNs are looked up by prefix + lnClass + inst, e.g. "PROT" + "PTOC" + "1"
			// gives "PROTPTOC1".
			if (isLN0)
				return parentCont.get_ChildByNameId(SclNameIdNet.SclLN0) as SclLNBase;
			else
				return parentCont.get_ChildById(SclClassIdNet.LN, LN_Prefix + LN_LNClass + LN_Inst) as SclLNBase;
		}

		/// <summary>
		/// Liefert die Adresse des Objekts für das NormIdLNBaseRef diese Methode
		/// implementiert.
		/// </summary>
		/// <returns>Die Adresse des Objekts.</returns>
		public override string ToString()
		{
			StringBuilder tmp = new StringBuilder();
			tmp.Append(LDevice_Inst);

			// With prefix, class and inst all empty only the LDevice inst is returned; otherwise
			// it is followed by a backslash and the LN id.
			if (!(LN_Prefix == string.Empty && LN_LNClass == string.Empty && LN_Inst == string.Empty))
			{
				tmp.Append("\\");
				tmp.Append(LN_Prefix);
				tmp.Append(LN_LNClass);
				tmp.Append(LN_Inst);
			}

			return tmp.ToString();
		}

	}
}
