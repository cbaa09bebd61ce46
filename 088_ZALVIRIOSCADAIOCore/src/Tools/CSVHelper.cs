using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Tools
{
    /// <summary>
    /// Turns the lines of a CSV text (as the file drivers hold them) into a DataTable of strings.
    /// </summary>
    public static class CSVHelper
    {
        /// <summary>
        /// The line at headerIndex names the columns; every later line is a row. Fields may be quoted
        /// ("a,b", "" for a quote); a row shorter than the header gets "" in the missing cells and
        /// extra fields are dropped. skipEmptyLines leaves blank lines out instead of adding empty rows.
        /// </summary>
        public static DataTable CsvStringToDataTable(IEnumerable<string> lines, int headerIndex, bool skipEmptyLines = false)
        {
            var table = new DataTable();
            var all = lines.ToList();
            if (headerIndex < 0 || headerIndex >= all.Count)
                return table;
            foreach (var name in SplitLine(all[headerIndex]))
            {
                var column = name.Trim();
                // DataTable refuses a repeated column name; a repeat is told apart by its position.
                if (table.Columns.Contains(column))
                    column = column + "_" + table.Columns.Count;
                table.Columns.Add(column, typeof(string));
            }
            for (int i = headerIndex + 1; i < all.Count; i++)
            {
                if (skipEmptyLines && string.IsNullOrWhiteSpace(all[i]))
                    continue;
                var fields = SplitLine(all[i]);
                var row = table.NewRow();
                for (int c = 0; c < table.Columns.Count; c++)
                    row[c] = c < fields.Count ? fields[c] : "";
                table.Rows.Add(row);
            }
            return table;
        }

        private static List<string> SplitLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            line = line ?? "";
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (ch == '"')
                        quoted = false;
                    else
                        field.Append(ch);
                }
                else if (ch == '"')
                    quoted = true;
                else if (ch == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(ch);
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
