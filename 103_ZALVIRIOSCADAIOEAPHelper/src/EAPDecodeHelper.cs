using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.EAPHelper
{
    /// <summary>
    /// Takes the value a tag's RegNo points at out of a machine's EAP message or file: an XPath in
    /// XML, a JSON path in JSON, a cell of a CSV table. A path that finds nothing throws, so the
    /// callers mark that tag bad.
    /// </summary>
    public static class EAPDecodeHelper
    {
        /// <summary>
        /// RegNo is an XPath evaluated from the root element ("Data/Temp", "Data/@unit",
        /// "count(Item)"); an element or attribute gives its text.
        /// </summary>
        public static object GetXmlNodeValue(this XElement root, string path)
        {
            var result = root.XPathEvaluate(path);
            if (result is IEnumerable nodes)
            {
                foreach (var node in nodes)
                {
                    switch (node)
                    {
                        case XElement element: return element.Value;
                        case XAttribute attribute: return attribute.Value;
                        case XText text: return text.Value;
                    }
                }
                throw new KeyNotFoundException("No XML node at " + path);
            }
            return result;
        }

        /// <summary>
        /// RegNo is a JSON path ("Data.Temp", "Items[0].Value"); a value gives itself, an object or
        /// array its JSON text.
        /// </summary>
        public static object GetJsonNodeValue(JToken root, string path)
        {
            var token = root.SelectToken(path, true);
            if (token == null)
                throw new KeyNotFoundException("No JSON node at " + path);
            return token is JValue value ? value.Value : token.ToString(Formatting.None);
        }

        /// <summary>
        /// RegNo is a column name (the first row's cell) or "row.column" with a row number from 0.
        /// An address whose cell does not exist gets bad quality.
        /// </summary>
        public static List<IOTagValueInfo> GetDataTablevalue(DataTable table, IEnumerable<IOAddress> addresses)
        {
            var result = new List<IOTagValueInfo>();
            foreach (var address in addresses)
            {
                int row = 0;
                string column = address.RegNo;
                var dot = column.IndexOf('.');
                if (!table.Columns.Contains(column) && dot > 0 && int.TryParse(column.Substring(0, dot), out var r))
                {
                    row = r;
                    column = column.Substring(dot + 1);
                }
                if (table.Columns.Contains(column) && row >= 0 && row < table.Rows.Count)
                    result.Add(new IOTagValueInfo(address.TagId, table.Rows[row][column]));
                else
                    result.Add(new IOTagValueInfo { AddressId = address.TagId, QualityStamp = DataQuality.Bad });
            }
            return result;
        }
    }
}
