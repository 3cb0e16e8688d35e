// Stand-in for the outside Siemens.PTD library: prints the rows of a grid under a header, over as many pages
// as needed; found by the program through reflection (Print, PrintPreview).
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace Siemens.PTD
{
  public class PrintingObject
  {
    private readonly GridControl m_grid;
    private readonly string m_header;
    private int m_nextRow;

    public PrintingObject(GridControl grid, string header)
    {
      m_grid = grid;
      m_header = header;
    }

    // Without a printer PrintDocument.Print throws; the exception goes to the caller.
    public void Print(PrintDocument document, string documentName)
    {
      Attach(document, documentName);
      try { document.Print(); }
      finally { document.PrintPage -= new PrintPageEventHandler(OnPrintPage); }
    }

    // Mono's preview keeps a status-dialog controller it finds on the document (the printer setup's) and leaves its
    // own there: the preview starts without one and the document gets its controller back.
    public void PrintPreview(PrintDocument document, string documentName)
    {
      Attach(document, documentName);
      PrintController controller = document.PrintController;
      document.PrintController = null;
      try
      {
        using (PrintPreviewDialog dialog = new PrintPreviewDialog())
        {
          dialog.Document = document;
          dialog.ShowDialog();
        }
      }
      finally
      {
        document.PrintPage -= new PrintPageEventHandler(OnPrintPage);
        document.PrintController = controller;
      }
    }

    private void Attach(PrintDocument document, string documentName)
    {
      document.DocumentName = documentName;
      m_nextRow = 1;
      document.PrintPage += new PrintPageEventHandler(OnPrintPage);
    }

    private void OnPrintPage(object sender, PrintPageEventArgs e)
    {
      Graphics g = e.Graphics;
      Rectangle area = e.MarginBounds;
      int cols = m_grid.ColCount, width = 0;
      for (int c = 1; c <= cols; c++)
        width += m_grid.HideCols[c] ? 0 : m_grid.ColWidths[c];
      float scale = width > area.Width ? (float)area.Width / width : 1f;
      using (Font font = new Font(m_grid.Font.FontFamily, 9f))
      using (Font bold = new Font(font, FontStyle.Bold))
      using (Font title = new Font(font.FontFamily, 12f, FontStyle.Bold))
      {
        float y = area.Top, line = font.GetHeight(g) + 4;
        g.DrawString(m_header, title, Brushes.Black, area.Left, y);
        y += 2 * line;
        y = PrintRow(g, 0, bold, area.Left, y, scale, line);
        g.DrawLine(Pens.Black, area.Left, y, area.Left + width * scale, y);
        for (; m_nextRow <= m_grid.RowCount; m_nextRow++)
        {
          if (m_grid.HideRows[m_nextRow])
            continue;
          if (y + line > area.Bottom)
          {
            e.HasMorePages = true;
            return;
          }
          y = PrintRow(g, m_nextRow, font, area.Left, y, scale, line);
        }
        m_nextRow = 1;
      }
    }

    private float PrintRow(Graphics g, int row, Font font, float x, float y, float scale, float line)
    {
      for (int c = 1; c <= m_grid.ColCount; c++)
      {
        if (m_grid.HideCols[c])
          continue;
        GridStyleInfo style = m_grid.GetViewStyleInfo(row, c);
        float w = m_grid.ColWidths[c] * scale, indent = style.TextIndent * scale;
        g.DrawString(Fit(g, style.Text, font, w - indent - 2), font, Brushes.Black, x + indent, y + 2);
        x += w;
      }
      return y + line;
    }

    // Mono's printer graphics draw no text into a layout rectangle: the text is cut to the cell and drawn at a point.
    private static string Fit(Graphics g, string text, Font font, float width)
    {
      if (text == null || g.MeasureString(text, font).Width <= width)
        return text;
      while (text.Length > 0 && g.MeasureString(text + "\u2026", font).Width > width)
        text = text.Substring(0, text.Length - 1);
      return text + "\u2026";
    }
  }
}
