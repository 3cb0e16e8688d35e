/*
 * Horizontal placement choices used by the image and box methods of IDocumentContent.
 */
namespace Siemens.Energy.Printing
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
