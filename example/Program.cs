// The README's example: a sale kept in MariaDB through PelroLio.Data and printed as a receipt with
// yzPosPrinter, then the preview control's events, on its stand-in from stubs/.
// Usage: dotnet run --project example [logo image]
using System;
using System.Data;
using System.IO;
using System.Xml;
using PelroLio.Data;
using Reportman;
using Reportman.Stubs;

// config.xml is loaded from the program's output folder, as the tests do.
XmlDocument config = new XmlDocument();
config.Load(Path.Combine(AppContext.BaseDirectory, "config.xml"));
GDataSource ds = new GDataSource(config);
ds.Open();
ds.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS sale_line (ID INT AUTO_INCREMENT PRIMARY KEY, Item VARCHAR(50), Price DECIMAL(8,2))");
// The DELETE and INSERT commands are built after BeginTransaction, so they join it, and the old
// rows are replaced only when Commit runs.
ds.BeginTransaction();
ds.ExecuteNonQuery("DELETE FROM sale_line");
foreach (var (item, price) in new[] { ("Bread", 1.20m), ("Milk", 0.95m) })
{
    GCommand insert = ds.NewCommand("INSERT INTO sale_line (Item, Price) VALUES (@Item, @Price)");
    insert.Inner.Parameters.Add(ds.NewParameter("@Item", DbType.String, item).Inner);
    insert.Inner.Parameters.Add(ds.NewParameter("@Price", DbType.Decimal, price).Inner);
    insert.ExecuteNonQuery();
}
ds.Commit();
// These three tables are handed to PosPrint as header, items and footer; the footer's second
// column is the sum of the prices.
DataTable header = ds.ExecuteDataTable("SELECT 'Corner shop', DATE_FORMAT(NOW(), '%Y-%m-%d %H:%i')");
DataTable items = ds.ExecuteDataTable("SELECT Item, Price FROM sale_line ORDER BY ID");
DataTable footer = ds.ExecuteDataTable("SELECT 'Total', SUM(Price) FROM sale_line");
ds.Close();
foreach (DataTable table in new[] { header, items, footer })
    foreach (DataRow row in table.Rows) Console.WriteLine(string.Join(" ", row.ItemArray));

yzPosPrinter.yzPosPrinter printer = new yzPosPrinter.yzPosPrinter();
// An empty logo path is passed when no argument is given; a path that does not exist makes
// PosPrint return false with a message.
bool printed = printer.PosPrint(items, header, footer, args.Length > 0 ? args[0] : "");
Console.WriteLine("PosPrint: " + printed + " " + printer.ErrorMessage);

// The stub has three pages. No handler cancels, so SetReport raises OnWorkProgress for pages 1 to
// 3 and then OnPageDrawn 1 of 3. NextPage then gives 2 of 3, and LastPage 3 of 3.
PreviewControl control = new PreviewControl(3);
IPreviewControlEvents_EventProvider events = new IPreviewControlEvents_EventProvider(control);
events.OnWorkProgress += (int records, int pagecount, ref bool docancel) => Console.WriteLine("OnWorkProgress " + pagecount);
events.OnPageDrawn += (page, pages) => Console.WriteLine("OnPageDrawn " + page + " of " + pages);
events.OnPaint += () => Console.WriteLine("OnPaint");
events.OnKeyPress += (ref short key) => Console.WriteLine("OnKeyPress " + (char)key);
IPreviewControl preview = control;
preview.SetReport(new Report());
preview.NextPage();
preview.LastPage();
preview.RefreshMetafile();
// Prints "OnKeyPress q". The handler leaves the key unchanged.
control.PressKey((short)'q');
