using System.Data;

namespace yzPosPrinter
{
    public class yzPosPrinter
    {
        public string ErrorMessage = "";
        public yzPosPrinter() { }

        /// <summary>
        /// All three tables must be non-null, since reading Rows on a null table throws
        /// NullReferenceException.
        /// </summary>
        public bool PosPrint(System.Data.DataTable myRows, System.Data.DataTable myHeader, System.Data.DataTable myFooter, string logoPath)
        {
            // Rows are walked header first, then items, then footer.
            foreach (DataRow MyHeaderRow in myHeader.Rows)
            {
            }

            foreach (DataRow MyRow in myRows.Rows)
            {
            }

            foreach (DataRow MyFooterRow in myFooter.Rows)
            {
            }

            return true;
        }
    }
}
