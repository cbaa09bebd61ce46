/*
 * Logging section that adds the directory where log files are saved.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class NLogConfig : BaseConfig
    {
        public string LogSaveDir { get; set; }
    }
}
