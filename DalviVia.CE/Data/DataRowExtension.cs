/*
 * Extension methods on DataRow that hand the row to CsvExport. The header methods use the row's
 * owning Table, so the row must belong to a table. ExportToCsv writes the row as one line and
 * flushes.
 */
using System.Data;
using System.IO;

namespace DalviVia.CE.Data
{
    /// <summary>
    /// Extension wrappers that export a single row through CsvExport.
    /// </summary>
    public static class DataRowExtension
    {
        public static void ExportHeaderToCsv(this DataRow row, StreamWriter writer)
        {
            CsvExport.ExportHeader(row.Table, writer);
        }

        public static string GetExportHeaderString(this DataRow row)
        {
            return CsvExport.GetExportHeaderString(row.Table);
        }

        public static string GetExportString(this DataRow row)
        {
            return CsvExport.GetExportString(row);
        }

        public static void ExportToCsv(this DataRow row, StreamWriter writer)
        {
            CsvExport.Export(row, writer);
        }
    }
}
