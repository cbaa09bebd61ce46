namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json.Linq;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;

    /// <summary>
    /// The "ApiGateway" controller of the routes in Startup: service calls (ApiRequest body),
    /// calls forwarded to an edge, login and logout. With Config.Auth every call but Login needs a
    /// token from Login.
    /// </summary>
    public class ApiGatewayController : Controller
    {
        private static readonly ApiInvoke ApiInvoke = new ApiInvoke();

        private static bool Authorized(string token)
        {
            return ApiGatewayService.Instance.GetConfig()?.Auth != true || AuthorizeService.Instance.Verify(token);
        }

        private static IActionResult Denied()
        {
            return new JsonResult(ApiHelper.ApiErrorInvoke("token 无效!"));
        }

        [HttpPost]
        public IActionResult Invoke(string service, string moduleAction, [FromBody] ApiRequest request)
        {
            if (!Authorized(request?.Token)) return Denied();
            return new JsonResult(ApiInvoke.Invoke(service, moduleAction, request?.Paras ?? new object[0]));
        }

        /// <summary>
        /// Body RouterInfo: Id names the device, Parameter is what the edge gets.
        /// </summary>
        [HttpPost]
        public IActionResult DeviceRouterInvoke(string module, string moduleAction, [FromBody] RouterInfo info)
        {
            if (!Authorized(info?.Token)) return Denied();
            return new JsonResult(ApiProxyService.Instance.DeviceInvoke(info?.Id, module, moduleAction, info?.Parameter));
        }

        [HttpPost]
        public IActionResult RouterInvoke(string edgename, string module, string moduleAction, [FromBody] JToken body)
        {
            var paras = Unwrap(body, out var token);
            if (!Authorized(token)) return Denied();
            return new JsonResult(ApiProxyService.Instance.Invoke(edgename, module, moduleAction, paras));
        }

        [HttpPost]
        public IActionResult Router(string edgename, string moduleAction, [FromBody] JToken body)
        {
            var paras = Unwrap(body, out var token);
            if (!Authorized(token)) return Denied();
            return new JsonResult(ApiProxyService.Instance.Invoke(edgename, null, moduleAction, paras));
        }

        /// <summary>
        /// An ApiRequest body gives its Paras and Token; any other body is passed on as it is.
        /// </summary>
        private static object Unwrap(JToken body, out string token)
        {
            token = null;
            if (body is JObject obj && obj.ContainsKey("Paras"))
            {
                token = obj.Value<string>("Token");
                return obj["Paras"];
            }
            return body;
        }

        /// <summary>
        /// Body {UserName, Password}; Data of the answer is the token.
        /// </summary>
        [HttpPost]
        public IActionResult Login([FromBody] JObject user)
        {
            return new JsonResult(AuthorizeService.Instance.Login(user?.Value<string>("UserName"), user?.Value<string>("Password")));
        }

        /// <summary>
        /// Body: the token as a JSON string.
        /// </summary>
        [HttpPost]
        public IActionResult Logout([FromBody] string token)
        {
            return new JsonResult(AuthorizeService.Instance.Logout(token));
        }
    }
}
