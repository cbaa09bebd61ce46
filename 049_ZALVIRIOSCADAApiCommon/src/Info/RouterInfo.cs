/*
 * Describes a routed call: target URL, id, an untyped parameter and a token.
 */
namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class RouterInfo
    {
        public string Url { get; set; }

        public string Id { get; set; }

        public object Parameter { get; set; }

        /// <summary>
        /// apitoken
        /// </summary>
        public string Token { get; set; }
    }
}
