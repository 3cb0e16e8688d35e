/*
 * Renderer contract: BuildPDFStream is handed a BinaryWriter for its output.
 */
using System.IO;

namespace Siemens.Energy.Printing.PDF
{
	interface IPDFRenderer
	{
		void BuildPDFStream(BinaryWriter pdfFile);
	}
}
