/*
 * Extends the command invoke result with an untyped payload that is serialized under the JSON key
 * "data".
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.Permission
{
    public class PermissionInvokeResult : InvokeResult
    {
        #region Nested

        [JsonProperty("data")]

        public object Data { get; set; }

        #endregion
    }
}
