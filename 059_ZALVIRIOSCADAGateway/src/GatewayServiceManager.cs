/*
 * Holds the gateway's long-lived components in one shared instance. Start creates or fetches each
 * part in turn: the monitor singletons, then the RPC service on the default TCP gateway port, then
 * file transfer, then discovery bound to ListenIp, and last the MQTT service. Stop disposes or
 * stops each part and clears its property. The null-conditional calls mean Stop before Start, or a
 * second Stop, calls nothing.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Gateway.Monitor;

namespace ZALVIRIO.SCADA.Gateway
{
    public class GatewayServiceManager
    {
        private static GatewayServiceManager _instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static GatewayServiceManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GatewayServiceManager();
            }
            return _instance;
        }
        public GatewayDiscover GatewayDiscover { get; set; }
        public MonitorRun MonitorRun { get; set; }

        public GatewayService GatewayService { get; set; }

        public GatewayFileTransfer GatewayFileTransfer { get; set; }

        public MonitorInfluxdb MonitorInfluxdb { get; set; }

        /// <summary>
        /// The address the gateway's TCP ports (7668 RPC, 7673 file transfer, 7668/udp discovery)
        /// listen on; null for every interface. The runner watch (7669) is on 127.0.0.1 only.
        /// </summary>
        public string ListenIp { get; set; }

        /// <summary>
        /// Where the HTTP API listens; null for WebApiConfig's defaults.
        /// </summary>
        public WebApiConfig WebApiConfig { get; set; }

        public void Start()
        {
            MonitorRun = MonitorRun.GetInstance();
            MonitorInfluxdb = MonitorInfluxdb.GetInstance();
            GatewayService = new GatewayService();
            // The gateway service is started before discovery is created.
            GatewayService.Start(DefaultPortInfos.TCPGatewayPort);
            GatewayFileTransfer = new GatewayFileTransfer();
            // Discovery reads ListenIp at this point, so ListenIp has to be set before Start.
            GatewayDiscover = new GatewayDiscover(ListenIp);

            MqttService.GetInstance().Start();
        }



        /// <summary>
        /// Components are released in the same order they were created, except that MqttService is
        /// left running.
        /// </summary>
        public void Stop()
        {
            GatewayDiscover?.Dispose();
            GatewayDiscover = null;
            MonitorRun?.Dispose();
            MonitorRun = null;
            MonitorInfluxdb?.Dispose();
            MonitorInfluxdb = null;
            GatewayService?.Stop();
            GatewayService = null;
            GatewayFileTransfer?.Dispose();
            GatewayFileTransfer = null;
        }
    }
}
