/*
 * Prints a receipt on the default printer from three DataTables and an optional logo image.
 * Header, body and footer rows become space-joined text lines, in that order. A PrintPage handler
 * then draws the logo and the lines down from the top margin. Failures return false and set
 * ErrorMessage instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

namespace yzPosPrinter
{
    public class yzPosPrinter
    {
        /// <summary>
        /// Holds the message of the last failure; it is not reset on success, so read it only after
        /// a false return.
        /// </summary>
        public string ErrorMessage = "";
        public yzPosPrinter() { }

        public bool PosPrint(System.Data.DataTable myRows, System.Data.DataTable myHeader, System.Data.DataTable myFooter, string logoPath)
        {
            // Lines are built outside the try, so a null table throws out of the method instead of
            // setting ErrorMessage.
            List<string> lines = new List<string>();
            foreach (DataRow MyHeaderRow in myHeader.Rows)
            {
                lines.Add(string.Join(" ", MyHeaderRow.ItemArray));
            }

            foreach (DataRow MyRow in myRows.Rows)
            {
                lines.Add(string.Join(" ", MyRow.ItemArray));
            }

            foreach (DataRow MyFooterRow in myFooter.Rows)
            {
                lines.Add(string.Join(" ", MyFooterRow.ItemArray));
            }

            // Printed on the default printer; each line in a monospaced font, the logo above them.
            try
            {
                // An empty or null logoPath leaves logo null, so the text starts at the top
                // margin.
                using (Image logo = string.IsNullOrEmpty(logoPath) ? null : Image.FromFile(logoPath))
                using (Font font = new Font(FontFamily.GenericMonospace, 9))
                using (PrintDocument document = new PrintDocument())
                {
                    document.PrintPage += (sender, e) =>
                    {
                        float y = e.MarginBounds.Top;
                        if (logo != null)
                        {
                            e.Graphics.DrawImage(logo, e.MarginBounds.Left, y, logo.Width, logo.Height);
                            // With a logo 100 units tall, the first text line starts 100 below the
                            // top margin.
                            y += logo.Height;
                        }
                        foreach (string line in lines)
                        {
                            e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                            y += font.GetHeight(e.Graphics);
                        }
                    };
                    document.Print();
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }
    }
}
