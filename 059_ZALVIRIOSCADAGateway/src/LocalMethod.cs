using System;
using System.Reflection;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// A public method of the gateway service offered over the RPC link: the request's Paras are
    /// converted to the method's parameter types (JSON values come as JToken) and the method runs on
    /// ExecObj. A failing call answers with the error instead of a value.
    /// </summary>
    public class LocalMethod : IRemoteMethod
    {
        public string MethodName { get; set; }

        public object ExecObj { get; set; }

        public MethodInfo Method { get; set; }

        public FastInvokeHandler Handler { get; set; }

        public object Invoke(RpcRequest request)
        {
            try
            {
                var parameters = Method.GetParameters();
                var paras = request?.RpcPara?.Paras ?? new object[0];
                var args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var type = parameters[i].ParameterType;
                    if (i >= paras.Length)
                    {
                        args[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
                    }
                    else
                    {
                        args[i] = ConvertArg(paras[i], type);
                    }
                }
                return Handler(ExecObj, args);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new Response<object>
                {
                    RequestId = request?.RequestId,
                    Error = new Error(MethodName + ": " + (ex.InnerException ?? ex).Message)
                };
            }
        }

        private static object ConvertArg(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is JToken token)
            {
                return token.ToObject(type);
            }
            return JsonHelper.JsonDeserialize(JsonHelper.JsonSerialize(value), type);
        }
    }
}
