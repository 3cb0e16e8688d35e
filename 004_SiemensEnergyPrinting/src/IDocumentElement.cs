/*
 * Minimal element contract: reports its DataType and can drop empty columns.
 */
namespace Siemens.Energy.Printing
{
    internal interface IDocumentElement
    {
        DataType GetDataType();
        void OmitEmptyColumns();
    }
}
