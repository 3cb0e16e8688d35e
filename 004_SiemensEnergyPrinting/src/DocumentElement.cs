/*
 * Builds the document's element tree. DocumentElementContainer is a plain ordered list of
 * elements. DocumentElementStructure owns a root container plus a stack of open containers, so
 * inserts always go to the innermost open container. Each InsertElementContainer call opens a
 * container, and it must be balanced by a CloseElementContainer call before inserts return to the
 * outer level.
 */
using System.Collections;

namespace Siemens.Energy.Printing
{
    internal class DocumentElementContainer : IDocumentElementContainer
    {
        ArrayList m_Children = new ArrayList();

        #region implementation
        #region overrides
        public DataType GetDataType()
        {
            return DataType.DocumentElementContainer;
        }

        /// <summary>
        /// Does nothing and does not forward the call to its children.
        /// </summary>
        public void OmitEmptyColumns()
        {
        }
        #endregion
        #endregion

        #region IDocumentElementContainer implementation
        public void Add(IDocumentElement element)
        {
            m_Children.Add(element);
        }

        public int Count
        {
            get { return m_Children.Count; }
        }

        public ArrayList Children
        {
            get { return m_Children; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the container is empty, because the index
        /// becomes -1.
        /// </summary>
        public IDocumentElement GetLastElement()
        {
            return m_Children[m_Children.Count - 1] as IDocumentElement;
        }

        public void Clear()
        {
            m_Children.Clear();
        }
        #endregion
    }


    internal class DocumentElementStructure : IDocumentElementStructure
    {
        #region local data
        protected IDocumentElementContainer m_DocumentElementContainer = new DocumentElementContainer();
        /// <summary>
        /// The top of the stack receives inserts. An empty stack means the root does.
        /// </summary>
        protected Stack m_Stack = new Stack();
        #endregion

        #region implementation
        #region IDocumentElementStructure
        public void InsertElement(IDocumentElement element)
        {
            IDocumentElementContainer container = GetActiveElementContainer();
            container.Add(element);
        }


        public void InsertElementContainer(IDocumentElementContainer element)
        {
            InsertElement(element);
            // The container is added to the current parent before being pushed, so it sits inside
            // that parent and then becomes the target for later inserts.
            m_Stack.Push(element);
        }


        public void CloseElementContainer()
        {
            // Pop on an empty stack throws InvalidOperationException, so a close without a
            // matching open fails.
            m_Stack.Pop();
        }


        public IDocumentElement GetLastElement()
        {
            IDocumentElementContainer container = GetActiveElementContainer();
            return container.GetLastElement();
        }


        public IDocumentElementContainer GetActiveElementContainer()
        {
            if (m_Stack.Count == 0)
                return m_DocumentElementContainer;
            else
                return m_Stack.Peek() as IDocumentElementContainer;
        }


        /// <summary>
        /// Returns only the root's direct children; nested elements are reached through their
        /// containers. Count likewise counts only this top level.
        /// </summary>
        public ArrayList ArrayDocumentData
        {
            get { return m_DocumentElementContainer.Children; }
        }

        public int Count
        {
            get { return m_DocumentElementContainer.Children.Count; }
        }
        #endregion
        #endregion
    }
}
