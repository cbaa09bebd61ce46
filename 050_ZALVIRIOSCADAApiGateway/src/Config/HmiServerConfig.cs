/*
 * Static file hosting settings for the HMI, which do not derive from BaseConfig.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class HMIServerConfig
    {
        public int Port { get; set; }

        public string RootDir { get; set; }

        public string DefaultFileName { get; set; }

        public string RequestPath { get; set; }
    }
}
