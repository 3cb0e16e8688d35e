/*
 * PDF item contract: BuildPDF receives the PDFFile the item is built into.
 */
namespace Siemens.Energy.Printing.PDF
{
	interface IPDFItem
	{
		// Defining interface members.
		#region User Code
		
		void BuildPDF(PDFFile pdfFile);

		#endregion
	}
}
