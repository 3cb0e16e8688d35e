using System;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Siemens.Energy.Printing
{
internal class DocumentContent
{
   internal Document Document
   {
      get { return m_Document; }
      // Each assignment rewrites the document's data in place: a tab becomes three no-break spaces
      // and a space becomes one. A null value throws after the field is set.
      set
      {
         m_Document = value;
         // uses to avoid line breaking on store
         // replace regular spaces by no-break spaces
         String nonBreakablSpaces   = new String('\u00A0',3); // tab replaced by 3  space
         String nonBreakablSpaces1  = new String('\u00A0',1); // blank replaced by 1 space

         foreach(DataTypeBase dt in m_Document.ArrayDocumentData)
         {
            dt.SearchAndReplaceWhitespaces("\t",nonBreakablSpaces );
            dt.SearchAndReplaceWhitespaces( " ",nonBreakablSpaces1);
         }
      }
   }

   public DocumentContent()
   {
   }

   private Document m_Document;
}

}
