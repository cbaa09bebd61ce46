/*
 * Models a query response: a top-level error plus results, each with its own error and series
 * array.
 */
namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    public class QueryResult
    {
        public string Error { get; set; }
        public Result[] Results { get; set; }
    }

    public class Result
    {
        public string Error { get; set; }
        public Serie[] Series { get; set; }
    }
}
