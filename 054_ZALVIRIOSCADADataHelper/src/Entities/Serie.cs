using System.Collections.Generic;

namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    /// <summary>
    /// One series of a query result, shaped as InfluxDB 1.x returns it: the measurement name, the
    /// group-by tags, the column names and one row of values per point.
    /// </summary>
    public class Serie
    {
        public string Name { get; set; }

        public IDictionary<string, string> Tags { get; set; }

        public IList<string> Columns { get; set; }

        public object[][] Values { get; set; }
    }
}
