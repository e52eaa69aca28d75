/*
 * Prints a receipt to the cups-pdf printer and checks the resulting PDF. The test waits for a PDF
 * written after the test started, reads its text with pdftotext, and compares the lines in order.
 * A second case checks that a missing logo makes PosPrint fail with an error message.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>PosPrint on the cups-pdf printer that setup.sh makes the default: receipts land in ~/PDF.</summary>
public class PosPrinterTests
{
    private static DataTable Table(params string[] rows)
    {
        DataTable table = new DataTable();
        table.Columns.Add("Text");
        table.Columns.Add("Amount");
        // The Amount column holds the table's row count, so each printed line ends with it: header
        // 1, items 2, footer 1.
        foreach (string row in rows) table.Rows.Add(row, rows.Length);
        return table;
    }

    private static string PdfText(string path)
    {
        // The -layout option keeps the page's line layout, and "-" sends the text to standard
        // output instead of a file.
        Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { RedirectStandardOutput = true });
        string text = pdftotext.StandardOutput.ReadToEnd();
        pdftotext.WaitForExit();
        return text;
    }

    [Fact]
    public void PrintsHeaderItemsAndFooterInOrder()
    {
        // The tick count marks this run's receipt, so older PDFs in the folder are not mistaken
        // for it.
        string mark = DateTime.Now.Ticks.ToString();
        string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // Starting one second earlier lets a file written in the same second still pass the >=
        // test.
        DateTime start = DateTime.Now.AddSeconds(-1);
        yzPosPrinter.yzPosPrinter printer = new yzPosPrinter.yzPosPrinter();

        Assert.True(printer.PosPrint(Table("Bread", "Milk"), Table("Shop " + mark), Table("Thanks"), ""), printer.ErrorMessage);

        string text = null;
        // Polls up to 60 times at 500 ms, about 30 seconds, for the PDF to appear.
        for (int wait = 0; wait < 60 && text == null; wait++)
        {
            Thread.Sleep(500);
            text = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs, "*.pdf").Where(f => File.GetLastWriteTime(f) >= start)
                .Select(PdfText).FirstOrDefault(t => t.Contains(mark)) : null;
        }
        Assert.NotNull(text);
        // Lines are trimmed and blank ones dropped, so only the printed text is compared, in
        // order.
        string[] lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        Assert.Equal(new[] { "Shop " + mark + " 1", "Bread 2", "Milk 2", "Thanks 1" }, lines);
    }

    [Fact]
    public void MissingLogoFailsWithMessage()
    {
        yzPosPrinter.yzPosPrinter printer = new yzPosPrinter.yzPosPrinter();
        // The logo path does not exist, so PosPrint returns false and fills ErrorMessage.
        Assert.False(printer.PosPrint(Table("Bread"), Table("Shop"), Table("Thanks"), "/nonexistent/logo.png"));
        Assert.NotEmpty(printer.ErrorMessage);
    }
}
