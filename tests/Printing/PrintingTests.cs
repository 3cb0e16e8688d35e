/*
 * Checks the document model's printing path: each test builds an IDocument through the document
 * factory, adds headings, text, tables, images, tree nodes or chapters, and hands it to a
 * formatter picked by display name from one shared formatter factory. File output goes into a
 * temporary folder that the constructor creates and Dispose deletes with all its contents, so each
 * test reads back only what it wrote. PDF results are checked by page count through PdfSharp and
 * by text through the pdftotext helper in PrnTests. String, preview, compare and COM tests check
 * the returned text, or the Windows Forms controls the library builds.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PdfSharp.Pdf.IO;
using Siemens.Energy.Printing;
using Siemens.Energy.Printing.CompareDocuments;
using Xunit;
using HorizontalAlignment = Siemens.Energy.Printing.HorizontalAlignment;

namespace Tests.Printing
{
  public class PrintingTests : IDisposable
  {
    /// <summary>
    /// The GUID in the name keeps test instances apart; xUnit creates one instance per test, so
    /// each test starts with its own empty folder.
    /// </summary>
    readonly string m_Folder = Path.Combine(Path.GetTempPath(), "PrintingTests_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Formatters are looked up by names such as "TXT file" or "PDF file" and then cast to the
    /// interface a test needs; the cast throws if the selected formatter lacks that interface.
    /// </summary>
    readonly FormatterFactory m_Formatters = new FormatterFactory();

    public PrintingTests()
    {
      // The folder has to exist before Print writes its first file into it.
      Directory.CreateDirectory(m_Folder);
    }

    public void Dispose()
    {
      // The delete is recursive, so files in subfolders go too; the tests search for those
      // subfolders with AllDirectories.
      Directory.Delete(m_Folder, true);
    }

    /// <summary>
    /// Holds one of each common element. "Bay E01" and the address in the single table row are the
    /// strings the formatter tests look for in the output.
    /// </summary>
    static IDocument NewDocument(string title)
    {
      IDocument document = new DocumentFactory().CreateDocument(title);
      document.AddHeading(1, "Bay E01");
      document.AddText("Feeder protection configured");
      DataTable table = new DataTable("Devices");
      table.Columns.Add("Device");
      table.Columns.Add("Address");
      table.Rows.Add("E01_PROT", "172.16.0.11");
      document.AddTable(table, 2);
      // A blank 40 x 20 bitmap is enough to take the image path; the tests never check its
      // content.
      document.AddImage(new Bitmap(40, 20), HorizontalAlignment.Center, Zoom.FitIntoPageProportional, "Diagram");
      return document;
    }

    /// <summary>
    /// The output name is "out" plus the formatter's own extension, so a second Print in one test
    /// would write to the same path. The path is returned for the page-count or text checks.
    /// </summary>
    string Print(IDocument document, string formatterName)
    {
      IFormatterToFile formatter = (IFormatterToFile)m_Formatters.SelectFormatter(formatterName);
      string file = Path.Combine(m_Folder, "out" + formatter.FileExtension);
      document.PrintToFile(file, formatter);
      return file;
    }

    /// <summary>
    /// The file is opened in Import mode only to read its page count.
    /// </summary>
    static int PageCount(string pdfFile)
    {
      return PdfReader.Open(pdfFile, PdfDocumentOpenMode.Import).PageCount;
    }

    [Theory]
    [InlineData("TXT file")]
    [InlineData("HTML file")]
    [InlineData("XML file")]
    [InlineData("RTF file")]
    public void FileFormatterWritesTheDocumentText(string formatterName)
    {
      Print(NewDocument("Report"), formatterName);
      // Every file the formatter wrote, in the folder or below it, is concatenated, so the check
      // holds whether a format writes one file or several.
      string written = string.Concat(Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories).Select(f => File.ReadAllText(f)));
      Assert.Contains("Bay E01", written);
      Assert.Contains("172.16.0.11", written);
    }

    [Fact]
    public void HeadingBelowTheIndexDepthStaysOnItsChaptersHtmlPage()
    {
      IDocument document = new DocumentFactory().CreateDocument("Deep");
      document.AddIndex();
      document.AddHeading(1, "Bay E01");
      document.AddHeading(5, "Feeder details");
      document.AddText("Breaker closed");
      document.AddHeading(1, "Bay E02");
      document.AddText("Breaker open");
      Print(document, "HTML file");
      // Single requires exactly one body page that contains "Bay E01". The text after the level-5
      // heading must be on that same page, not on a page of its own.
      string page = Directory.GetFiles(m_Folder, "body*.HTML", SearchOption.AllDirectories).Select(f => File.ReadAllText(f)).Single(t => t.Contains("Bay E01"));
      Assert.Contains("Breaker closed", page);
    }

    [Fact]
    public void PdfFormatterWritesOnePageForAShortDocument()
    {
      Assert.Equal(1, PageCount(Print(NewDocument("Report"), "PDF file")));
    }

    [Theory]
    [InlineData("TXT file")]
    [InlineData("HTML file")]
    [InlineData("XML file")]
    [InlineData("RTF file")]
    public void StringFormatterReturnsTheDocumentText(string formatterName)
    {
      // Uses the same four formatters as the file test, but through IFormatterToString, which
      // returns the output instead of writing a file.
      string text = NewDocument("Report").PrintToString((IFormatterToString)m_Formatters.SelectFormatter(formatterName));
      Assert.Contains("Feeder protection configured", text);
    }

    [Fact]
    public void SavedAndLoadedDocumentGivesTheSameXml()
    {
      DocumentFactory factory = new DocumentFactory();
      IDocument document = NewDocument("Saved report");
      string file = Path.Combine(m_Folder, "saved.xml");
      // Round trip: the saved file is loaded back, and both documents are printed with one XML
      // formatter, so anything lost or changed by saving shows up as a difference between the two
      // strings.
      factory.SaveDocument(document, file);
      IDocument loaded = factory.LoadDocument(file);
      IFormatterToString xml = (IFormatterToString)m_Formatters.SelectFormatter("XML file");
      Assert.Equal("Saved report", loaded.Title);
      Assert.Equal(document.PrintToString(xml), loaded.PrintToString(xml));
    }

    [Fact]
    public void NewPageStartsASecondPdfPage()
    {
      IDocument document = new DocumentFactory().CreateDocument("Pages");
      document.AddText("First page");
      document.AddNewPage(Siemens.Energy.Printing.Orientation.Current);
      document.AddText("Second page");
      // Two short texts would fit on one page, so only the explicit page break can produce the
      // second page.
      Assert.Equal(2, PageCount(Print(document, "PDF file")));
    }

    [Fact]
    public void PdfHoldsTheWholeTreeNodeText()
    {
      // The layout measures each node's box with the font it draws in the PDF.
      IDocument document = new DocumentFactory().CreateDocument("Tree");
      // The inner call creates the root node and the outer call adds a child under it. The child's
      // full text must appear in the extracted PDF text.
      document.AddTreeNode(document.AddTreeNode(null, null, "Station node", true), null, "Child node Bay1", true);
      Assert.Contains("Child node Bay1", PrnTests.PdfText(Print(document, "PDF file")));
    }

    [Fact]
    public void TableWiderThanThePageContinuesOnMorePdfPages()
    {
      IDocument document = new DocumentFactory().CreateDocument("Wide");
      DataTable table = new DataTable("Wide table");
      // Thirty columns of "value number n" cannot fit across one page, so the table must continue
      // onto further pages.
      for (int column = 0; column < 30; column++)
        table.Columns.Add("Column " + column);
      // The values are cast to object so that the array is passed as the params array of Rows.Add,
      // giving one row of 30 cells.
      table.Rows.Add(Enumerable.Range(0, 30).Select(i => (object)("value number " + i)).ToArray());
      document.AddTable(table, 1);
      Assert.True(PageCount(Print(document, "PDF file")) > 1);
    }

    [Fact]
    public void RowTallerThanAPageOfAReadOnlyColumnContinuesOnMorePdfPages()
    {
      IDocument document = new DocumentFactory().CreateDocument("Tall");
      DataTable table = new DataTable("Notes");
      table.Columns.Add("Note");
      // A single cell of 150 lines is far taller than a page. The row must be split across pages,
      // and the last line must still appear in the PDF text.
      table.Rows.Add(string.Join("\n", Enumerable.Range(1, 150).Select(i => "Note line " + i)));
      table.Columns[0].ReadOnly = true;
      document.AddTable(table, 1);
      string file = Print(document, "PDF file");
      Assert.True(PageCount(file) > 1);
      Assert.Contains("Note line 150", PrnTests.PdfText(file));
    }

    [Fact]
    public void OmittedEmptyColumnIsLeftOutOfTheTable()
    {
      IDocument document = new DocumentFactory().CreateDocument("Omit");
      DataTable table = new DataTable("Devices");
      table.Columns.Add("Device");
      table.Columns.Add("Unused");
      table.Rows.Add("E01_PROT", "");
      // The true argument asks for empty columns to be omitted. "Unused" holds only an empty
      // string, so its header must not appear anywhere in the text.
      document.AddTable(table, true);
      string text = document.PrintToString((IFormatterToString)m_Formatters.SelectFormatter("TXT file"));
      Assert.Contains("E01_PROT", text);
      Assert.DoesNotContain("Unused", text);
    }

    [Fact]
    public void NestedChapterHeadingIsNumberedBelowItsChapter()
    {
      IDocument document = new DocumentFactory().CreateDocument("Chapters");
      // Bay begins inside Station, and the EndChapter calls close them in reverse order, so the
      // TXT output numbers Bay as 1.1.
      document.BeginChapter("Station");
      document.BeginChapter("Bay");
      document.EndChapter();
      document.EndChapter();
      string text = document.PrintToString((IFormatterToString)m_Formatters.SelectFormatter("TXT file"));
      Assert.Contains("1.1 Bay", text);
    }

    [Fact]
    public void EmbeddedTextPreviewShowsTheDocumentLines()
    {
      IFormatterToPreviewControl formatter = (IFormatterToPreviewControl)m_Formatters.SelectFormatter("TXT file");
      using (Panel panel = new Panel())
      {
        // With a parent control set, the preview is built inside the panel. The TextBox is the
        // first child of the panel's first child, and its lines are trimmed before comparing, so
        // "1 Bay E01" matches whatever indentation is used.
        formatter.ParentControlForPreview = panel;
        NewDocument("Report").Preview(formatter);
        TextBox textBox = (TextBox)panel.Controls[0].Controls[0];
        Assert.Contains("1 Bay E01", textBox.Lines.Select(l => l.Trim()));
      }
    }

    [Fact]
    public void PreviewDialogOpensWithTheDocumentTitle()
    {
      string shown = null;
      // Preview opens a modal dialog. This Idle handler runs once that dialog's message loop is
      // idle, records the first open form's caption and closes the form, which lets Preview
      // return.
      EventHandler close = delegate
      {
        foreach (Form form in Application.OpenForms)
        {
          shown = form.Text;
          form.Close();
          break;
        }
      };
      Application.Idle += close;
      try
      {
        NewDocument("Dialog report").Preview((IFormatterToPreview)m_Formatters.SelectFormatter("TXT file"));
      }
      finally
      {
        // Removed in finally, so the handler cannot close forms in later tests even if Preview
        // throws.
        Application.Idle -= close;
      }
      // The caption starts with the document title followed by " - ".
      Assert.StartsWith("Dialog report - ", shown);
    }

    [Fact]
    public void ViewDifferencesShowsALineOfOneDocumentOnlyOnItsSide()
    {
      IDocument left = NewDocument("Left");
      left.AddText("Only on the left");
      IDocument right = NewDocument("Right");
      using (Form form = new Form())
      {
        // Left holds one extra text that right lacks; the compare view must put a blank line
        // opposite it in the right-hand box.
        ViewDifferencesControl view = new ViewDifferencesControl();
        view.Dock = DockStyle.Fill;
        view.Init(left, right);
        form.Controls.Add(view);
        // Showing the form creates the controls' handles before the boxes are read.
        form.Show();
        RichTextBox[] boxes = AllControls(view).OfType<RichTextBox>().ToArray();
        RichTextBox leftBox = boxes.Single(b => b.Text.Contains("Only on the left"));
        RichTextBox rightBox = boxes.Single(b => b != leftBox);
        int line = Array.FindIndex(leftBox.Lines, l => l.Contains("Only on the left"));
        // Both boxes are aligned line by line, so the right box's line at the same index as the
        // left-only text must be blank.
        Assert.Equal("", rightBox.Lines[line].Trim());
        form.Close();
      }
    }

    static Control[] AllControls(Control parent)
    {
      // Flattens the control tree depth first, listing each control before its descendants.
      return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
    }

    [Fact]
    public void ComDocumentManagerFindsSelectsAndReleasesByName()
    {
      // The first SelectDocument call creates the named document and the second returns the same
      // one. After ReleaseDocument, FindDocument must return null.
      IDocument selected = COMDocumentManager.SelectDocument("COM report");
      Assert.Same(selected, COMDocumentManager.SelectDocument("COM report"));
      Assert.Same(selected, COMDocumentManager.FindDocument("COM report"));
      COMDocumentManager.ReleaseDocument(selected);
      Assert.Null(COMDocumentManager.FindDocument("COM report"));
    }
  }
}
