/*
 * Holds the fixed strings for a data source name, three data type names and the web folder name.
 */
namespace ZALVIRIO.SCADA.HMI.Common
{
    public sealed class NameHelper
    {
        internal const string MELLARIA_DATA_SOURCE = "mellaria";

        internal const string TAG_DATA_TYPE = "tag";

        internal const string ALARM_DATA_TYPE = "alarm";

        internal const string SYSTEM_EVENT_DATA_TYPE = "systemevent";

        public static string WebDir { get { return "Web"; } }

    }
}
