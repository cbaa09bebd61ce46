/*
 * Checks whether a local port already has an active listener by scanning the operating system's
 * current TCP or UDP listener table for that port number.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    public class PortHelper
    {
        ApiCommon.ILog _logger;
        public PortHelper(ApiCommon.ILog logger)
        {
            this._logger = logger;
        }

        public bool portInUse(int port,PortType type)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipsEndPoint = null;
            // Any PortType value other than TCP is checked against the UDP listener table.
            if (type==PortType.TCP)
            {
                ipsEndPoint = ipGlobalProperties.GetActiveTcpListeners();
            }
            else
            {
                ipsEndPoint = ipGlobalProperties.GetActiveUdpListeners();
            }
            var ipEndPoint = ipsEndPoint.Where(m => m.Port == port).FirstOrDefault();
            if (ipEndPoint!=null)
            {
                return true;
            }
            return false;
        }
    }
}
