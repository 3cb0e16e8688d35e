/*
 * Declares the print manager's COM interface under a fixed interface ID; COM clients bind to its
 * methods by declaration order, so reordering or inserting methods breaks compiled callers.
 */
namespace Siemens.Energy.Printing {
	using System;
	using System.Drawing.Text;
	using System.Runtime.InteropServices;

	#region PrintManager COM interface
	[Guid("F493600F-26D3-4574-A859-15E73A47711D")]
	public interface IPrintManager2COMInterface {
		int Init (string LanguageKey, string DocumentName);
		int Print (string FormatterType, bool Preview);
		int GetFormatterCount ();
		string GetFormatterType (int index);
		int PrintToFile (string FormatterType, string TargetFileName);
		int Add (string DocumentElement);
		}
	#endregion
	}
