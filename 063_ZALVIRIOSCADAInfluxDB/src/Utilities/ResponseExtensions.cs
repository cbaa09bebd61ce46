using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.InfluxDB.Utilities
{
    /// <summary>
    /// Reads the answers of SHOW statements.
    /// </summary>
    public static class ResponseExtensions
    {
        private static IEnumerable<Serie> Series(InfluxDbApiResponse response)
        {
            if (response == null || !response.Success) return Enumerable.Empty<Serie>();
            return response.ReadAs<QueryResult>()?.Results?.Where(r => r.Series != null).SelectMany(r => r.Series) ?? Enumerable.Empty<Serie>();
        }

        /// <summary>
        /// The first column of every row, e.g. the names of SHOW DATABASES or SHOW MEASUREMENTS.
        /// </summary>
        public static List<string> ConvertToList(this InfluxDbApiResponse response)
        {
            return Series(response).Where(s => s.Values != null).SelectMany(s => s.Values).Select(v => v[0]?.ToString()).ToList();
        }

        /// <summary>
        /// SHOW FIELD KEYS: measurement → field name → type.
        /// </summary>
        public static Dictionary<string, Dictionary<string, ColumnDataType>> ConvertToFieldKeys(this InfluxDbApiResponse response)
        {
            var result = new Dictionary<string, Dictionary<string, ColumnDataType>>();
            foreach (var serie in Series(response))
            {
                var fields = new Dictionary<string, ColumnDataType>();
                foreach (var row in serie.Values ?? new object[0][])
                {
                    fields[row[0].ToString()] = ToColumnDataType(row.Length > 1 ? row[1]?.ToString() : null);
                }
                result[serie.Name] = fields;
            }
            return result;
        }

        /// <summary>
        /// SHOW TAG KEYS: measurement → tag names.
        /// </summary>
        public static Dictionary<string, List<string>> ConvertToDictionaryList(this InfluxDbApiResponse response)
        {
            return Series(response).ToDictionary(s => s.Name, s => (s.Values ?? new object[0][]).Select(v => v[0]?.ToString()).ToList());
        }

        private static ColumnDataType ToColumnDataType(string fieldType)
        {
            switch (fieldType)
            {
                case "float": return ColumnDataType.Float;
                case "integer": return ColumnDataType.Integer;
                case "boolean": return ColumnDataType.Boolean;
                default: return ColumnDataType.String;
            }
        }
    }
}
