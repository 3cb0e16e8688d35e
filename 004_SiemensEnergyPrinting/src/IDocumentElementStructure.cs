/*
 * Operations for growing an element tree: insert elements and containers, close the current
 * container, and read the last element or the active container.
 */
namespace Siemens.Energy.Printing
{
    internal interface IDocumentElementStructure
    {
        void InsertElement(IDocumentElement element);
        void InsertElementContainer(IDocumentElementContainer element);
        void CloseElementContainer();
        IDocumentElement GetLastElement();
        IDocumentElementContainer GetActiveElementContainer();
    }
}
