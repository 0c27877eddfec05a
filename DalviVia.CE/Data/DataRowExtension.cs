using System.Data;
using System.IO;

namespace DalviVia.CE.Data
{
    /// <summary>
    /// Extension wrappers that export a single row through ExportToCvs.
    /// </summary>
    public static class DataRowExtension
    {
        /// <summary>
        /// Writes the header of the row's whole table, not only this row.
        /// </summary>
        public static void ExportHeaderToCVS(this DataRow row, StreamWriter writer)
        {
            ExportToCvs.ExportHeader(row.Table, writer);
        }

        public static string GetExportHeaderString(this DataRow row)
        {
            return ExportToCvs.GetExportHeaderString(row.Table);
        }

        public static string GetExportString(this DataRow row)
        {
            return ExportToCvs.GetExportString(row);
        }

        /// <summary>
        /// Writes the row followed by a line break and flushes.
        /// </summary>
        public static void ExportToCVS(this DataRow row, StreamWriter writer)
        {
            ExportToCvs.Export(row, writer);
        }
    }
}
