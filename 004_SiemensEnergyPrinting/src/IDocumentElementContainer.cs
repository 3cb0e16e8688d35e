/*
 * Element that holds child elements in an ArrayList, so containers can nest and form a tree.
 */
using System.Collections;

namespace Siemens.Energy.Printing
{
    internal interface IDocumentElementContainer : IDocumentElement
    {
        void Add(IDocumentElement element);
        int Count { get; }
        ArrayList Children { get; }
        IDocumentElement GetLastElement();
        void Clear();
    }
}
