using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    /// <summary>
    /// Acknowledgement of an issued order, published on SIIOT/ORDER/ACK; Data starts empty so
    /// callers can fill Params directly.
    /// </summary>
    public class MsgOrderAcked : BaseMessage
    {
        [JsonProperty("data")]
        public BaseData Data { get; set; } = new BaseData();
    }
}
