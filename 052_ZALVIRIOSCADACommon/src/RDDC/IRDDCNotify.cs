/*
 * Notification target holding its RDDC notify manager, which is kept out of JSON.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public interface IRDDCNotify
    {
        [JsonIgnore] IRDDCNotifyManager RDDCNotifyManager { get; set; }

        void Notify(IRDDCNotifyInfo info);
    }
}
