/*
 * Holds a group name for serialization; JsonIgnore keeps the selection flag out of JSON.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class DeviceGroupName
    {
        public string Name { get; set; }
        [JsonIgnore]
        public bool isSelected { set; get; }
    }
}
