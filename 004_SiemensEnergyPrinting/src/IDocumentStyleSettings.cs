/*
 * Document-wide settings such as the title, captions, prefixes, date and page-number formats,
 * logos and the deepest heading level. InitDefaults takes a UI culture name and two list flags and
 * returns a bool. The ASCII renderer reads TableOfContentsTitle as the index title.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Printing
{
    [ComVisible(false)]
    public interface IDocumentStyleSettings
    {
        bool InitDefaults(string useUICultureName, bool allowListOfTables, bool allowListOfImages);
        string Title { get; set; }
        string ChapterHeading { get; set; }
        string PageOfPagesFormat { get; set; }
        string DateTimeFormat { get; set; }
        Image CustomerLogo { get; set; }
        void LoadCustomerLogo(string fileName);
        bool SuppressSiemensLogo { get; set; }
        string TableOfContentsTitle { get; set; }
        string ListOfTablesTitle { get; set; }
        string ListOfImagesTitle { get; set; }
        string TableTitlePrefix { get; set; }
        int HeadingMaxLevel { get; set; }
        string ImageTitlePrefix { get; set; }
        string ProductName { get; set; }
    }
}
