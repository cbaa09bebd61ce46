using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// The "webapi" controller of the routes in Startup: module methods by URL
    /// (dataService/webapi/{module}/{moduleAction}) and the DataService/WebApi/{Action} calls.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class WebApiController : Controller
    {
        /// <summary>
        /// Calls {module}Command.{moduleAction} with the JSON array of the body as its arguments.
        /// The module is the command's name with or without its "Command" ending.
        /// </summary>
        [HttpPost]
        public IActionResult UriRpcInvoke(string module, string moduleAction, [FromBody(EmptyBodyBehavior = EmptyBodyBehavior.Allow)] JToken body)
        {
            return Json(InvokeModule(module, moduleAction, ToArgs(body)));
        }

        /// <summary>
        /// As UriRpcInvoke; the body may also be a JSON object whose values are the arguments in order.
        /// </summary>
        [HttpPost]
        public IActionResult DynamicRPCInvoke(string module, string moduleAction, [FromBody(EmptyBodyBehavior = EmptyBodyBehavior.Allow)] JToken body)
        {
            var args = body is JObject obj ? obj.Properties().Select(p => ToArg(p.Value)).ToArray() : ToArgs(body);
            return Json(InvokeModule(module, moduleAction, args));
        }

        /// <summary>
        /// Calls a method of the IO, Tag, Alarm, Rddc or Permission command named by the message.
        /// </summary>
        [HttpPost]
        public IActionResult Invoke([FromBody] InvokeMessage msg)
        {
            if (msg == null)
            {
                return BadRequest();
            }
            msg.Paras = msg.Paras is JToken token ? ToArgs(token) : msg.Paras ?? new object[0];
            return Json(new WebAPIInvoke().Invoke(msg));
        }

        /// <summary>
        /// Calls a command method by name (RpcRequest.RpcPara.MethodName) over every module.
        /// </summary>
        [HttpPost]
        public IActionResult RpcInvoke([FromBody] RpcRequest request)
        {
            if (request?.RpcPara == null)
            {
                return BadRequest();
            }
            request.RpcPara.Paras = request.RpcPara.Paras?.Select(ToArg).ToArray() ?? new object[0];
            return Json(WebAPI.RpcInvoke.Invoke(request));
        }

        /// <summary>
        /// The calls this WebAPI offers: its own actions and the module methods marked [API].
        /// </summary>
        [HttpGet]
        public IActionResult GetAllApi()
        {
            var list = new List<object>();
            foreach (var method in typeof(WebApiController).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (method.Name == nameof(UriRpcInvoke) || method.Name == nameof(DynamicRPCInvoke))
                    continue;
                var httpMethod = method.GetCustomAttribute<HttpGetAttribute>() != null ? "GET" : "POST";
                list.Add(new { Url = "DataService/WebApi/" + method.Name, HttpMethod = httpMethod, MethodName = method.Name });
            }
            foreach (var group in WebAPI.RpcInvoke.GetAllMethods())
            {
                foreach (var item in group)
                {
                    var module = item.ExecObj.Name;
                    module = module.EndsWith("command", StringComparison.OrdinalIgnoreCase) ? module.Substring(0, module.Length - 7) : module;
                    list.Add(new { Url = $"dataService/webapi/{module}/{item.MethodInfo.Name}", HttpMethod = "POST", MethodName = item.MethodInfo.Name });
                }
            }
            return Json(list);
        }

        /// <summary>
        /// The running program as the gateway agent reports it (its GetGatewayInfo): the fields of the
        /// agent's own answer for a runner that does not answer, filled from this runner.
        /// </summary>
        [HttpGet]
        public IActionResult GetGateWayInfo()
        {
            var authorization = SoftAuthorizationManager.AuthorizationInfo;
            return Json(new
            {
                RepairCount = 1,
                LicenseMsg = authorization.AuthorizationMsg ?? "",
                LicenseBegin = authorization.LicenseInfo?.ActiveTime ?? DateTime.MinValue,
                LicenseEnd = authorization.LicenseInfo?.ExpiryTime ?? DateTime.MinValue,
                AppRunning = true,
                Custom = 0,
                RepairedCount = 0,
                DeviceCount = WebAPI.RpcInvoke.Invoke("IOCommand", "GetDeviceCount", new object[] { "" }) is int devices ? devices : 0,
                VariableCount = WebAPI.RpcInvoke.Invoke("TagCommand", "GetTagCount", new object[] { "" }) is int tags ? tags : 0,
                Version = AppCommonString.ProductVersion,
                FileVersion = AppCommonString.FileVersion,
                authorization.AuthorizationStatus,
                SN = ScadaEnvironment.OSCommand.GetUniqueMachineCode(),
                OSVersion = ScadaEnvironment.OSCommand.GetOSDescription(),
                GetLastRunnerInfo = true,
                ComputerName = Environment.MachineName,
            });
        }

        private static object InvokeModule(string module, string action, object[] args)
        {
            var result = WebAPI.RpcInvoke.Invoke(module, action, args);
            if (result is BaseResponse response && response.Error?.Code == 1 && !module.EndsWith("command", StringComparison.OrdinalIgnoreCase))
            {
                result = WebAPI.RpcInvoke.Invoke(module + "Command", action, args);
            }
            return result;
        }

        private static object[] ToArgs(JToken body)
        {
            if (body == null || body.Type == JTokenType.Null)
                return new object[0];
            if (body is JArray array)
                return array.Select(ToArg).ToArray();
            return new[] { ToArg(body) };
        }

        private static object ToArg(object arg)
        {
            return arg is JValue value ? value.Value : arg;
        }
    }
}
