/*
 * Data holder for a numeric code, a row count, an optional description, and jagged object arrays
 * of column metadata and rows.
 */
namespace ZALVIRIO.SCADA.TDengine.Entities
{
    public class ApiResult
    {
        public int code { get; set; } = default!;
        public object[][]? column_meta { get; set; } = default!;
        public int rows { get; set; } = default!;
        public object[][]? data { get; set; } = default!;
        public string? desc { get; set; } = default!;
    }
}
