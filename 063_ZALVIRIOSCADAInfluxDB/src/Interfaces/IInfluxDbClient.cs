using ZALVIRIO.SCADA.Database.Interfaces;

namespace ZALVIRIO.SCADA.InfluxDB.Interfaces
{
    /// <summary>
    /// The InfluxDB client as the database layer sees it.
    /// </summary>
    public interface IInfluxDbClient : IInfluxDBAccess
    {
    }
}
