using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Siemens.Energy.Printing;

namespace PrintingExample
{
    /// <summary>
    /// Builds a document with a heading, text, a table and an image, writes it with each file
    /// formatter, saves and reloads it as XML and opens one preview.
    /// Usage: PrintingExample.exe [output folder] [--close-preview]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "printing-output");
            Directory.CreateDirectory(folder);

            DocumentFactory factory = new DocumentFactory();
            IDocument document = factory.CreateDocument("Station report");
            document.AddHeading(1, "Bay E01");
            document.AddText("The feeder protection of bay E01 has been configured.");
            DataTable table = new DataTable("Devices");
            table.Columns.Add("Device");
            table.Columns.Add("IP address");
            table.Rows.Add("E01_PROT", "172.16.0.11");
            table.Rows.Add("E01_CTRL", "172.16.0.12");
            document.AddTable(table, 2);
            Bitmap image = new Bitmap(120, 60);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Black, 10, 10, 100, 40);
            }
            document.AddImage(image, Siemens.Energy.Printing.HorizontalAlignment.Center, Zoom.FitIntoPageProportional, "Single line diagram");

            FormatterFactory formatters = new FormatterFactory();
            foreach (string name in new string[] { "TXT file", "HTML file", "XML file", "RTF file", "PDF file" })
            {
                IFormatterToFile formatter = (IFormatterToFile)formatters.SelectFormatter(name);
                string file = Path.Combine(folder, "report" + formatter.FileExtension);
                document.PrintToFile(file, formatter);
                // The HTML formatter writes its frame set as "<name>.HTML" beside the folder "<name>" of its pages.
                if (!File.Exists(file))
                    file = Path.ChangeExtension(file, ".HTML") + " (pages in " + Path.ChangeExtension(file, null) + ")";
                Console.WriteLine("written: " + file);
            }

            string saved = Path.Combine(folder, "saved.xml");
            factory.SaveDocument(document, saved);
            IDocument loaded = factory.LoadDocument(saved);
            IFormatterToString text = (IFormatterToString)formatters.SelectFormatter("TXT file");
            Console.WriteLine("reloaded from " + saved + ":");
            Console.WriteLine(loaded.PrintToString(text));

            if (Array.IndexOf(args, "--close-preview") >= 0)
            {
                // Closes the preview as soon as it is shown, for unattended runs.
                Application.Idle += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        Console.WriteLine("preview opened: " + form.Text);
                        form.Close();
                        break;
                    }
                };
            }
            document.Preview((IFormatterToPreview)formatters.SelectFormatter("TXT file"));
        }
    }
}
