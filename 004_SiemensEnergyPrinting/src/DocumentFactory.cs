using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// Provides an API for creating print documents.
    /// </summary>
    public class DocumentFactory
    {
        /// <summary>
        /// Associates a name with a <see cref="IDocument">Document</see>.
        /// </summary>
        private Dictionary<string, IDocument> DocumentMap;

        /// <summary>
        /// Finds a print Document based upon its name.
        /// </summary>
        /// <param name="name">The Document's name.</param>
        /// <returns>Returns the Document associated with the specified name. Returns null if no Document with the specified name was registered with the DocumentFactory.</returns>
        protected IDocument FindDocument(string name)
        {
            IDocument document = null;

            // The map is created lazily on the first lookup, and that first call always returns
            // null.
            if (DocumentMap == null)
            {
                DocumentMap = new Dictionary<string, IDocument>();
            }
            else if (DocumentMap.ContainsKey(name))
            {
                document = DocumentMap[name];
            }
            return document;
        }

        /// <summary>
        /// Fetches an existing print Document or creates a new one.
        /// </summary>
        /// <param name="name">The Document's name.</param>
        /// <returns>Returns an existing or new Document mapped to the specified name.</returns>
        /// <remarks>
        /// The first time this function is called with a particular document name, it will create a new print Document
        /// and register it with that name.  Subsequent calls for the same name will return the same Document.
        /// </remarks>
        public IDocument GetDocument(string name)
        {
            IDocument document = FindDocument(name);
            if (document == null)
            {
                document = new Siemens.Energy.Printing.Document();
                document.Title = name;
                // Needs the map, which FindDocument has just created if it was missing.
                DocumentMap[name] = document;
            }
            return document;
        }

        /// <summary>
        /// Removes a print Document based upon its name.
        /// </summary>
        /// <param name="name">The Document's name.</param>
        /// <returns>The print Document having the specified name.</returns>
        /// <remarks>
        /// Use RemoveDocument to remove a Document from use by the DocumentFactory.
        /// Only the name specified will be removed from the internal registration.
        /// </remarks>
        public IDocument RemoveDocument(string name)
        {
            if (DocumentMap != null)
            {
                // The indexer throws KeyNotFoundException for an unregistered name.
                IDocument document = DocumentMap[name];
                DocumentMap.Remove(name);
                return document;
            }
            return null;
        }

        /// <summary>
        /// Creates a new print Document.
        /// </summary>
        /// <param name="name">The name assigned to the new Document.</param>
        /// <returns>A new print Document.</returns>
        /// <remarks>
        /// The new Document is not registered with the DocumentFactory.
        /// </remarks>
        public IDocument CreateDocument(string name)
        {
            // Assertion only: a name already registered through GetDocument makes this fail,
            // because the new document would not be the registered one.
            Trace.Assert(FindDocument(name) == null, "Mixed usage of Siemens.Energy.Printing.DocumentFactory.CreateDocument and Siemens.Energy.Printing.DocumentFactory.GetDocument");
            IDocument document = new Siemens.Energy.Printing.Document();
            document.Title = name;
            return document;
        }

        /// <summary>
        /// Loads a print Document from a file.
        /// </summary>
        /// <param name="fileName">Full path name of the file.</param>
        /// <returns>A new print Document.</returns>
        public IDocument LoadDocument(string fileName)
        {
            IDocument document = FormatterXML.CreatePrintDocument(fileName);
            // A loaded document without a title gets an empty one, so the registry lookup has a
            // valid key.
            if (document.Title == null)
            {
                document.Title = "";
            }
            Trace.Assert(FindDocument(document.Title) == null, "Mixed usage of Siemens.Energy.Printing.DocumentFactory.CreateDocument and Siemens.Energy.Printing.DocumentFactory.GetDocument");
            return document;
        }

        /// <summary>
        /// Loads a print Document from a System.String.
        /// </summary>
        /// <param name="XML">Contents from a document in the XML format.</param>
        /// <returns>A new print Document.</returns>
        public IDocument InitDocument(String XML)
        {
            IDocument document = FormatterXML.CreatePrintDocumentFromString(XML);
            if (document.Title == null)
            {
                document.Title = "";
            }
            Trace.Assert(FindDocument(document.Title) == null, "Mixed usage of Siemens.Energy.Printing.DocumentFactory.CreateDocument and Siemens.Energy.Printing.DocumentFactory.GetDocument");
            return document;
        }

        /// <summary>
        /// Writes a document out to an XML file.
        /// </summary>
        /// <param name="document">The print Document to save.</param>
        /// <param name="fileName">Full path name of the file.</param>
        /// <remarks>
        /// The file can be retrieved using LoadDocument.
        /// </remarks>
        public void SaveDocument(IDocument document, string fileName)
        {
            // The lookup by title also creates the registry map if it does not exist yet.
            IDocument registered = FindDocument(document.Title);
            Trace.Assert(registered == null || registered == document, "Mixed usage of Siemens.Energy.Printing.DocumentFactory.CreateDocument and Siemens.Energy.Printing.DocumentFactory.GetDocument");
            document.PrintToFile(fileName, new FormatterXML());
        }
    }
}
