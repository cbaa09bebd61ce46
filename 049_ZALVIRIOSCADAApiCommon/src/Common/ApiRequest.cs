/*
 * Carries a request's positional parameter array together with a token string.
 */
namespace ZALVIRIO.SCADA.ApiCommon.Common
{
    public class ApiRequest
    {
        public object[] Paras { get; set; }
        public string Token { get; set; }
    }
}
