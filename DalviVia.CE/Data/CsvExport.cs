/*
 * Writes DataTable contents as comma-separated text: one header line built from the column
 * captions, then one line per row. ExportHeader and both Export overloads get their text from the
 * matching Get methods, write it, and flush the writer straight away. Export never writes the
 * header, so callers that want one call ExportHeader first. All methods share one static
 * separator.
 */
using System.Data;
using System.IO;
using System.Text;

namespace DalviVia.CE.Data
{
    public static class CsvExport
    {
        static char separator = ',';

        public static void ExportHeader(DataTable table, StreamWriter writer)
        {
            writer.Write(GetExportHeaderString(table));
            writer.Flush();
        }

        public static string GetExportHeaderString(DataTable table)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                var name = table.Columns[i].ColumnName;
                // The caption, not ColumnName, becomes the header text, and it is written as is,
                // without the quoting that row values get.
                var caption = table.Columns[i].Caption;

                sb.Append(caption);
                if (i != (table.Columns.Count - 1))
                {
                    sb.Append(separator);
                }
            }
            // The header ends with a line break so that row lines can follow it directly.
            return sb.AppendLine().ToString();
        }

        public static void Export(DataTable dataTable, StreamWriter writer)
        {
            // The whole table is built in memory and written in one call.
            var sb = new StringBuilder();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                sb.AppendLine(GetExportString(dataTable.Rows[i]));
            }

            writer.Write(sb.ToString());

            writer.Flush();
        }

        public static void Export(DataRow row, StreamWriter writer)
        {
            var str = GetExportString(row);
            writer.WriteLine(str);
            writer.Flush();
        }

        public static string GetExportString(DataRow row)
        {
            var sb = new StringBuilder();
            for (int j = 0; j < row.Table.Columns.Count; j++)
            {
                // A DBNull value becomes an empty string, so a null cell gives an empty field
                // between separators.
                string val = row[j].ToString();

                // Values containing a comma, a quote or a line break are quoted, with their quotes
                // doubled, so "a,b" becomes "\"a,b\"" and "a\"b" becomes "\"a\"\"b\"".
                if (val.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    val = string.Format("\"{0}\"", val.Replace("\"", "\"\""));
                }
                sb.Append(val);
                if (j != (row.Table.Columns.Count - 1))
                {
                    sb.Append(separator);
                }
            }
            return sb.ToString();
        }
    }
}
