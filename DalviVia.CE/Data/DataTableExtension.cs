using System.Data;
using System.IO;

namespace DalviVia.CE.Data
{
    /// <summary>
    /// Extension wrappers that export a whole table through ExportToCvs.
    /// </summary>
    public static class DataTableExtension
    {
        public static void ExportHeaderToCVS(this DataTable table, StreamWriter writer)
        {
            ExportToCvs.ExportHeader(table, writer);
        }

        public static string GetExportHeaderString(this DataTable table)
        {
            return ExportToCvs.GetExportHeaderString(table);
        }

        /// <summary>
        /// Writes all rows without the header; call ExportHeaderToCVS first for one.
        /// </summary>
        public static void ExportToCVS(this DataTable table, StreamWriter writer)
        {
            ExportToCvs.Export(table, writer);
        }
    }
}
