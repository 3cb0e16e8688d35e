/*
 * Kinds of document content; ASCIIRenderer and StyleManager.GetFont switch on these values to pick
 * layout and font.
 */
namespace Siemens.Energy.Printing
{
    internal enum DataType
    {
        Heading,
        TextLine,
        Parameter,
        Table,
        ErrorLine,
        TreeNode,
        Image,
        Box,
        NewPage,
        Index,
        Line,
        TextLine1,
        TextLine2,
        Parameter1,
        Array,
        DocumentElementContainer,
        TextLineNoBreak,
        Parameter2
    }
}
