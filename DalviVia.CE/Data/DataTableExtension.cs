using System.Data;
using System.IO;

namespace DalviVia.CE.Data
{
    /// <summary>
    /// Extension wrappers that export a whole table through CsvExport.
    /// </summary>
    public static class DataTableExtension
    {
        public static void ExportHeaderToCsv(this DataTable table, StreamWriter writer)
        {
            CsvExport.ExportHeader(table, writer);
        }

        public static string GetExportHeaderString(this DataTable table)
        {
            return CsvExport.GetExportHeaderString(table);
        }

        /// <summary>
        /// Writes all rows without the header; call ExportHeaderToCsv first for one.
        /// </summary>
        public static void ExportToCsv(this DataTable table, StreamWriter writer)
        {
            CsvExport.Export(table, writer);
        }
    }
}
