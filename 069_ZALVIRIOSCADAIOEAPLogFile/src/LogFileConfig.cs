/*
 * Configuration for a log-file device, adding a content type that selects how each file is parsed.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.EAP.LogFile
{
    public class LogFileConfig : FileAnalysisConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(LogFileConfig).FullName + "," + typeof(LogFileConfig).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        public override string ToString()
        {
            return base.ToString() + "," + ContentType;
        }

        /// <summary>
        /// LogFileDevice compares this case-insensitively; only JSON and XML produce values.
        /// </summary>
        public string ContentType { get; set; } = "Json";

    }
}
