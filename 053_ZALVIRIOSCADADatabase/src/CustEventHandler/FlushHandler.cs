using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.Database.CustEventHandler
{
    /// <summary>
    /// The point an offline cache file is asked to flush.
    /// </summary>
    public class FlushHandler : System.EventArgs
    {
        public Point Point { get; set; }
    }
}
