using ZALVIRIO.SCADA.Common.DataAccess;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Model;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Gateway.Monitor;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Holds the gateway subsystems for the whole process. Start creates them and Stop releases
    /// them.
    /// </summary>
    public class GatewayServiceManager
    {
        private static GatewayServiceManager _instance;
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
        public void Start()
        {
            MonitorRun = MonitorRun.GetInstance();
            MonitorInfluxdb = MonitorInfluxdb.GetInstance();
            GatewayService = new GatewayService();
            // The network service always listens on fixed port 7668.
            GatewayService.Start(7668);
            GatewayFileTransfer = new GatewayFileTransfer();

            // MQTT starts last. Incoming commands call GatewayService.StartRunner, so
            // GatewayService has to exist before the first message arrives.
            MqttService.GetInstance().Start();
        }



        /// <summary>
        /// Each field is cleared after release, so calling Stop a second time does nothing.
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
