/*
 * Generic counterpart of the invoke result, carrying a typed payload serialized under the JSON key
 * "data".
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.Permission
{
    internal class PermissionResponseInvokeResult<T> : InvokeResult
    {
        #region Nested

        [JsonProperty("data")]

        public T Data { get; set; }

        #endregion
    }
}
