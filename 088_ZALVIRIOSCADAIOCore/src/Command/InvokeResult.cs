/*
 * Result of a device invocation. It starts as a success with an empty message; the JsonProperty
 * setting keeps IsSuccess in serialized output even when it is false. DataResult adds a payload.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Error;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    public class InvokeResult
    {
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public ErrorCode ErrorCode { get; set; }

        public InvokeResult()
        {
            IsSuccess = true;
            Message = string.Empty;
            ErrorCode = ErrorCode.NoConformProtocol;
        }
    }

    public class DataResult : InvokeResult
    {
        public object Data { get; set; }
    }
}
