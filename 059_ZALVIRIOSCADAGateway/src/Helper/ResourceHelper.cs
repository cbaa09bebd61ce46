using System.IO;
using System.Text;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway.Helper
{
    /// <summary>
    /// The gateway's stored settings: the IoT registration that the HTTP API's IOTRegister writes.
    /// </summary>
    public static class ResourceHelper
    {
        public const string IOTRegisterFileName = "IOTListenerConfig.syscfg";

        public static string IOTRegisterFilePath => Path.Combine(ScadaEnvironment.OSCommand.GetMELLARIADataDir(), IOTRegisterFileName);

        /// <summary>
        /// The registration, or null when the box is not registered.
        /// </summary>
        public static IOTRegisterInfo GetIOTRegisterInfo()
        {
            if (!File.Exists(IOTRegisterFilePath))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<IOTRegisterInfo>(File.ReadAllText(IOTRegisterFilePath, Encoding.UTF8));
        }
    }
}
