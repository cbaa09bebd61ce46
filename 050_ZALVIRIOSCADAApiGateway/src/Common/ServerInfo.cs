/*
 * Describes one server endpoint by IP, name and port, with a connection status held as an int
 * taken from ServerStatus.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Common
{
    public class ServerInfo
    {
        public string Ip { get; set; }

        public string Name { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Starts as UnKnow (0); because it is an int, any integer can be assigned, not only the
        /// enum values.
        /// </summary>
        public int Status { get; set; }= (int)ServerStatus.UnKnow;
    }

    public enum ServerStatus
    {
        UnKnow=0,
        Connect=1,
        DisConnect=2
    }
}
