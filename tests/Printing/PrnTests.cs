using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Siemens.Energy.Printing;
using Xunit;

namespace Tests.Printing
{
  // The paper printer needs an installed printer (stubs/Printer/setup.sh gives the machine the cups-pdf
  // printer "PDF", writing to /tmp/cups-pdf); without one each test checks the code's no-printer branch.
  public class PrnTests
  {
    const string CupsPdfFolder = "/tmp/cups-pdf";
    readonly bool m_HasPrinter = PrinterSettings.InstalledPrinters.Count > 0;

    static IDocument NewDocument()
    {
      IDocument document = new DocumentFactory().CreateDocument("Station report");
      document.AddHeading(1, "Bay E01");
      DataTable table = new DataTable("Devices");
      table.Columns.Add("Device");
      table.Columns.Add("Address");
      table.Rows.Add("E01_PROT", "172.16.0.11");
      document.AddTable(table, 2);
      return document;
    }

    static Control Find(Control parent, string typeName)
    {
      foreach (Control child in parent.Controls)
      {
        Control found = child.GetType().Name == typeName ? child : Find(child, typeName);
        if (found != null)
          return found;
      }
      return null;
    }

    // Runs show; the window it opens (other than the progress window) is handed to handle when idle,
    // until handle closes it. Returns the window's type name.
    static string WhenShown(Func<Form, bool> handle, Action show)
    {
      string shown = null;
      bool closed = false;
      EventHandler idle = delegate
      {
        Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name != "ProgressWindow");
        if (form == null || closed)
          return;
        shown = form.GetType().Name;
        closed = handle(form);
      };
      Application.Idle += idle;
      try
      {
        show();
      }
      finally
      {
        Application.Idle -= idle;
      }
      return shown;
    }

    [Fact]
    public void PagePreviewDrawsTheDocumentPage()
    {
      // The PDF formatter previews its pages in the paper printer's page preview, or as HTML without a printer.
      IFormatterToPreview formatter = (IFormatterToPreview)new FormatterFactory().SelectFormatter("PDF file");
      int darkPixels = -1;
      string shown = WhenShown(delegate(Form dialog)
      {
        // The dialog builds its page preview on a timer after it is shown.
        Control preview = Find(dialog, "PagePreviewControl");
        if (m_HasPrinter && preview == null)
          return false;
        if (preview != null)
          using (Bitmap bitmap = new Bitmap(preview.Width, preview.Height))
          {
            preview.DrawToBitmap(bitmap, new Rectangle(Point.Empty, preview.Size));
            darkPixels = 0;
            for (int x = 0; x < bitmap.Width; x++)
              for (int y = 0; y < bitmap.Height; y++)
                if (bitmap.GetPixel(x, y).GetBrightness() < 0.3)
                  darkPixels++;
          }
        dialog.Close();
        return true;
      }, delegate { NewDocument().Preview(formatter); });
      Assert.Equal(m_HasPrinter ? "FormatterPRNPreviewDialog" : "FormatterHTMPreviewDialog", shown);
      if (m_HasPrinter)
        Assert.True(darkPixels > 50, "text drawn on the previewed page: " + darkPixels);
    }

    [Fact]
    public void PagePreviewDrawsEachTextWhole()
    {
      // A text in the box measured for it, and the same text centred in a box as wide as the page.
      IDocument document = new DocumentFactory().CreateDocument("");
      document.AddText("Child node Bay1");
      document.BeginBox(0, Siemens.Energy.Printing.HorizontalAlignment.Center, VerticalAlignment.Next);
      document.AddText("Child node Bay1");
      document.EndBox();
      IFormatterToPreview formatter = (IFormatterToPreview)new FormatterFactory().SelectFormatter("PDF file");
      WhenShown(delegate(Form dialog)
      {
        Control preview = Find(dialog, "PagePreviewControl");
        if (m_HasPrinter && preview == null)
          return false;
        // The preview's size sets the scale it draws the page at; the texts were measured at another.
        for (int size = 600; preview != null && size <= 1300; size += 100)
        {
          dialog.Size = new Size(size, size);
          using (Bitmap bitmap = new Bitmap(preview.Width, preview.Height))
          {
            preview.DrawToBitmap(bitmap, new Rectangle(Point.Empty, preview.Size));
            // The widths of the runs of rows holding text: the header's date and "Page 1 of 1", then both texts.
            List<int> widths = new List<int>();
            int left = int.MaxValue, right = -1;
            for (int y = 0; y < bitmap.Height; y++)
            {
              int rowRight = -1;
              for (int x = 0; x < bitmap.Width; x++)
                if (bitmap.GetPixel(x, y).GetBrightness() < 0.5)
                {
                  left = Math.Min(left, x);
                  rowRight = right = Math.Max(right, x);
                }
              if (rowRight < 0 && right - left > 2)
                widths.Add(right - left);
              if (rowRight < 0)
              {
                left = int.MaxValue;
                right = -1;
              }
            }
            Assert.Equal(3, widths.Count);
            Assert.Equal(widths[2], widths[1]);
          }
        }
        dialog.Close();
        return true;
      }, delegate { document.Preview(formatter); });
    }

    [Fact]
    public void PaperPrinterPrintsTheDocumentOrFallsBackToHtml()
    {
      IFormatter formatter = (IFormatter)new FormatterFactory().SelectFormatter("Paper printer");
      if (!m_HasPrinter)
      {
        Assert.Equal("HTML file", formatter.Name);
        return;
      }
      IFormatterToDevice printer = (IFormatterToDevice)formatter;
      printer.PrinterSettings = new PrinterSettings();
      DateTime started = DateTime.Now.AddSeconds(-1);
      // The print dialog is confirmed as the user would, with its OK button.
      WhenShown(delegate(Form dialog) { ((Button)dialog.AcceptButton).PerformClick(); return true; }, delegate { NewDocument().Print(printer); });
      string text = "";
      for (int i = 0; i < 60 && !text.Contains("172.16.0.11"); i++)
      {
        Thread.Sleep(500);
        foreach (FileInfo file in new DirectoryInfo(CupsPdfFolder).GetFiles("*.pdf").Where(f => f.LastWriteTime >= started))
          text += PdfText(file.FullName);
      }
      Assert.Contains("Bay E01", text);
      Assert.Contains("172.16.0.11", text);
    }

    /// <summary>The text of a PDF file, as pdftotext reads it.</summary>
    internal static string PdfText(string file)
    {
      ProcessStartInfo start = new ProcessStartInfo("pdftotext", "\"" + file + "\" -");
      start.UseShellExecute = false;
      start.RedirectStandardOutput = true;
      using (Process process = Process.Start(start))
      {
        string text = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return text;
      }
    }
  }
}
