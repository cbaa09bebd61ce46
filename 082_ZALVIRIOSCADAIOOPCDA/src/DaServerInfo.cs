/*
 * Describes an OPC DA server by its name, class ID and ProgID.
 */
namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class DaServerInfo
    {
        public string ServerName { get; set; }
        public string ClsID { get; set; }
        public string ProgID { get; set; }
    }
}
