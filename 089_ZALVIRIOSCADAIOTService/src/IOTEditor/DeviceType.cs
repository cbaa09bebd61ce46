/*
 * Device kinds that Json.NET writes as names such as "opcua", not numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZALVIRIO.SCADA.IOTService.IOTEditor
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeviceType
    {
        opcua
    }
}
