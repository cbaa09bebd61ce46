/*
 * Holds one RPC method's summary, positional parameter descriptions and return description for
 * documentation.
 */
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// API的摘要信息
    /// </summary>
    public class OpenAPIObject
    {
        public string Summary { get; set; }

        public string[] Params { get; set; }

        public string Returns { get; set; }

    }
}
