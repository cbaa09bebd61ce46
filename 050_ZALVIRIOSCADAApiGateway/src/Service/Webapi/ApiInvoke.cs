/*
 * Dispatches API calls by reflection. On the first call it scans the exported types of the
 * assembly that contains ApiGatewayService for classes whose base type exposes a static Instance.
 * It registers each public method marked with a visible ApiServiceAttribute under the key
 * "TypeName.MethodName.ParamCount". Invoke builds the same key from the request, converts each
 * argument to its declared parameter type through a JSON round trip, and calls the method on the
 * singleton through a compiled invoker. Key lookup ignores case, and overloads are told apart only
 * by their parameter count.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Model;
    using global::ZALVIRIO.SCADA.Common.Log;
    using Helper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// API管理接口
    /// </summary>
    public class ApiInvoke
    {
        #region Fields

        /// <summary>
        /// Guards the one-time scan, so concurrent first calls build the table only once.
        /// </summary>
        private static readonly object LockObj = new object();

        /// <summary>
        /// Static, so all ApiInvoke instances share one table. OrdinalIgnoreCase makes
        /// "healcheckservice.heartbeatcheck.1" find the same entry as the exact-case key.
        /// </summary>
        private static readonly Dictionary<string, MethodInvokeInfo> cmdMethodDic = new Dictionary<string, MethodInvokeInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Volatile flag for double-checked locking. It becomes true only after the table is
        /// filled, so later callers skip the lock.
        /// </summary>
        private static volatile bool methodsInitialized;

        #endregion Fields

        private ApiProxyService ApiProxyService;

        #region Methods

        /// <summary>
        /// 网关服务对象
        /// </summary>
        /// <param name="serviceName"> </param>
        /// <param name="methodName"> </param>
        /// <param name="args"> </param>
        /// <returns> </returns>
        public object Invoke(string serviceName, string methodName, object[] args)
        {
            try
            {
                var result = new ApiResponse();

                InitMethods();

                int argCount = args == null ? 0 : args.Length;
                var key = $"{serviceName}.{methodName}.{argCount}";
                if (cmdMethodDic.TryGetValue(key, out MethodInvokeInfo methodInvokeInfo))
                {
                    object rs = InternalInvoke(methodInvokeInfo, args);
                    return rs;
                }
                // No matching key, whether the name or the argument count differs, gives an error
                // response from ApiHelper.
                return ApiHelper.ApiErrorInvoke("没有找到方法签名!");
            }
            catch (Exception ex)
            {
                // Any exception, including one from the invoked method, becomes a failed
                // ApiResponse whose Message holds the full ex.ToString() text.
                return new ApiResponse { IsSuccess = false, Message = ex.ToString(), Data = null };
            }
        }

        private object InternalInvoke(MethodInvokeInfo methodInvokeInfo, object[] args)
        {
            ParameterInfo[] parameterInfos = methodInvokeInfo.MethodInfo.GetParameters();

            // The key includes the parameter count, so args has exactly parameterInfos.Length
            // entries here and args[i] stays in range.
            for (int i = 0; i < parameterInfos.Length; ++i)
            {
                Type parameterType = parameterInfos[i].ParameterType;

                if (parameterType == null)
                {
                    continue;
                }

                // An argument whose runtime type differs from the parameter type, such as a parsed
                // JSON object for a RegisterInfo parameter, is serialized and deserialized into
                // that type. A null argument throws at GetType, and Invoke reports it as a
                // failure.
                if (args[i].GetType() != parameterType)
                {
                    string jsonData = global::ZALVIRIO.SCADA.Common.Helper.JsonHelper.JsonSerialize(args[i]);
                    // The converted value replaces the element in the caller's array.
                    args[i] = global::ZALVIRIO.SCADA.Common.Helper.JsonHelper.JsonDeserialize(jsonData, parameterType);
                }
            }

            object rs = methodInvokeInfo.Invoke(args);
            return rs;
        }
        private void InitMethods()
        {
            if (methodsInitialized)
            {
                return;
            }
            lock (LockObj)
            {
                if (methodsInitialized)
                {
                    return;
                }

                // Only public types of this one assembly are scanned.
                Assembly cyretix = typeof(ApiGatewayService).Assembly;

                Type[] allTypes = cyretix.GetExportedTypes();

                foreach (Type serviceType in allTypes)
                {
                    try
                    {
                        Type baseServiceType = serviceType.BaseType;
                        if (baseServiceType == null)
                        {
                            continue;
                        }

                        // Types whose base type has no readable static Instance property are
                        // skipped. An exception while a type is being handled skips only that
                        // type.
                        object execObj = serviceType.BaseType?.GetProperty("Instance")?.GetValue(null, null);
                        if (execObj == null)
                        {
                            continue;
                        }

                        var methodInfos = serviceType.GetMethods();

                        foreach (var methodInfo in methodInfos)
                        {
                            // An attribute with Visible false hides the method. A Name on the
                            // attribute replaces the method name in the key.
                            var apiSeriveAttribute = methodInfo.GetCustomAttribute(typeof(ApiServiceAttribute), false) as ApiServiceAttribute;
                            if (apiSeriveAttribute == null || !apiSeriveAttribute.Visible)
                            {
                                continue;
                            }

                            string methodName = apiSeriveAttribute.Name ?? methodInfo.Name;

                            try
                            {
                                var methodInfoItem = new MethodInvokeInfo
                                {
                                    MethodName = methodName,
                                    MethodInfo = methodInfo,
                                    ExecObj = execObj,
                                    Handler = global::ZALVIRIO.SCADA.Common.Helper.DynamicEmitCalls.GetMethodInvoker(methodInfo)
                                };

                                // serviceType.Name has no namespace, so two services with the same
                                // short name, or two methods with the same name and parameter
                                // count, share a key; the last one registered wins.
                                var newKey = $"{serviceType.Name}.{methodInfoItem.MethodName}.{methodInfoItem.MethodInfo.GetParameters().Length}";
                                cmdMethodDic[newKey] = methodInfoItem;
                            }
                            catch (ArgumentException)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                }

                // Set even if some types or methods failed, so the scan never runs again.
                methodsInitialized = true;
            }
        }

        #endregion Methods
    }
}
