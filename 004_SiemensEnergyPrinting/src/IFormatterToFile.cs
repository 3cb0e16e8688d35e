/*
 * Formatter that writes a document to a file and reports its own file extension.
 */
namespace Siemens.Energy.Printing
{
    public interface IFormatterToFile : IFormatter
    {
        string FileExtension { get; }
        void PrintToFile(string fileName, IDocument documentData);
        int ImageWidthInFile { get; set; }
    }
}
