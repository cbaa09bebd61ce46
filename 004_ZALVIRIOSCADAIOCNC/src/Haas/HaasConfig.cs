/*
 * Carries the Haas connection settings, chiefly the communication model, which HaasDevice reads to
 * choose the end mark of each response.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.CNC.Haas
{
    public class HaasConfig : CNCConfig
    {
        public override string ClassType
        {
            get { return typeof(HaasConfig).FullName + "," + typeof(HaasConfig).Assembly.ManifestModule.Name; }
            // The setter discards any assigned value, so the string always names this type and its
            // module file.
            set { }
        }

        public HaasConfig()
        {
        }
        public HaasCommunicationModel CommunicationModel { get; set; }

        public override string ToString()
        {
            return $"CommunicationModel:{CommunicationModel}";
        }
    }
}
