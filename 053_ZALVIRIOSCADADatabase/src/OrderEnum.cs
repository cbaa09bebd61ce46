/*
 * String constants naming ascending and descending sort order.
 */
namespace ZALVIRIO.SCADA.Database
{
    public class OrderEnum
    {
        public const string Asc = "Asc";
        public const string Desc = "Desc";
    }
}
