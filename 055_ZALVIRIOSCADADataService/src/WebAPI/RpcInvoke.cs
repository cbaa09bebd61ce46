/*
 * Dispatches RPC calls to the public instance methods declared on the project's command objects,
 * found by reflection and cached on first use. InitCommandMethods builds two indexes once. The
 * first is a lookup by lowercase method name, used for RpcRequest calls. The second is a
 * dictionary keyed module.method.argcount, used for calls by module name. Both Invoke paths
 * convert each argument to its parameter's declared type by a JSON round trip before calling
 * through a prebuilt invoker. The two overloads that return responses catch failures and return
 * error objects. GetAllMethods derives the annotated subset used for API documentation from the
 * same dictionary, and caches it too.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Rpc;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// 方法调用器
    /// 接收 RpcRequest 后转发给对应发 Command 对象
    /// 要求 Command中的执行方法的参数和返回值
    /// 必须为可序列化的类于或者 值类型
    /// rPC初始化是指方法没有调用过，调用过后会被缓存 只有添加新的Command模块时候需要重新初始化此方法
    /// </summary>
    public class RpcInvoke
    {
        /// <summary>
        /// Converts the loosely typed Data to T by serializing it to JSON and deserializing it
        /// again.
        /// </summary>
        public static T Invoke<T>(RpcRequest request)
        {
            return JsonHelper.JsonDeserialize<T>(JsonHelper.JsonSerialize(Invoke(request).Data));
        }

        public static object Invoke(string moduleName, string methodName, object[] args)
        {
            try
            {
                // The index must exist before the dictionary lookup. Only the first call pays for
                // building it.
                InitCommandMethods();
                int argLenth = args == null ? 0 : args.Length;
                // The key matches what InitCommandMethods stores. For example, module "Tag",
                // method "GetValue" and 1 argument give "Tag.GetValue.1". The dictionary ignores
                // case, so this finds "tag.getvalue.1".
                string key = $"{moduleName}.{methodName}.{argLenth}";
                if (cmdMethodDic.TryGetValue(key, out var methodInvokeInfo))
                {
                    var data = InternalInvoke(methodInvokeInfo, args);
                    // A void method has no data to return, so it reports a bare success. Any other
                    // method's result is returned as is, not wrapped in a Response.
                    return methodInvokeInfo.MethodInfo.ReturnType == typeof(void) ? new BaseResponse()
                    {
                        IsSuccess = true,
                    } : data;
                }
                // Error code 1 marks an unknown module, method or argument count. Code 0, below,
                // marks an exception.
                return new Response<object>()
                {
                    IsSuccess = false,
                    Error = new Error(" method signature not found", 1),
                    Timestamp = DateTime.Now
                };
            }
            catch (Exception ex)
            {
                return new Response<object>()
                {
                    IsSuccess = false,
                    Error = new Error(ex.ToString(), 0),
                    Data = null,
                    Timestamp = DateTime.Now
                };
            }
        }

        private static object InternalInvoke(MethodInvokeInfo methodInvokeInfo, object[] args)
        {
            // The caller must pass at least as many arguments as there are parameters. Both
            // callers select the method by argument count, which ensures this.
            var argsType = methodInvokeInfo.MethodInfo.GetParameters();
            for (int i = 0; i < argsType.Length; i++)
            {
                var type = argsType[i].ParameterType;
                if (type == null) continue;
                #region 参数类型转换
                // 检查和参数确切类型是否一致是否需要转换
                if (args[i]?.GetType() != type)
                {
                    // Runs when the runtime type is not exactly the declared type, including a
                    // null argument. For example, a JSON number for an int parameter or a JObject
                    // for a class is serialized and deserialized into the declared type. The
                    // converted value replaces the entry in args in place.
                    var argContent = ZALVIRIO.SCADA.Common.Helper.JsonHelper.JsonSerialize(args[i]);
                    args[i] = ZALVIRIO.SCADA.Common.Helper.JsonHelper.JsonDeserialize(argContent, type);
                }
                #endregion
            }
            // The invoker is called on the command instance that the method was discovered on.
            return methodInvokeInfo.Invoke(args);
        }


        /// <summary>
        /// 调用方法
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static Response<object> Invoke(RpcRequest request)
        {
            Response<object> rpcResponse;
            try
            {
                // Lowercased because commandMethods is keyed by lowercase method names.
                var methodName = request.RpcPara?.MethodName?.ToLower();
                rpcResponse = new Response<object>
                {
                    RequestId = request.RequestId,
                };

                InitCommandMethods();
                // Rejects names that no command exposes at all, with error code 0. This is
                // separate from a wrong argument count, which gets code 1 below.
                if (!commandMethods.Contains(Convert.ToString(methodName)))
                {
                    rpcResponse.IsSuccess = false;
                    rpcResponse.Error = new Error("Method is not found:" + methodName, 0);
                    return rpcResponse;
                }
                //获取方法的调用信息
                var methodInvokeInfo = commandMethods[methodName]
                    .Where(t =>
                      t.MethodInfo.GetParameters().Length == (request.RpcPara.Paras == null ? 0 : ((object[])request.RpcPara.Paras).Length)
                    )
                    .FirstOrDefault();
                // The lookup above matches only by method name and argument count, not by module.
                // When several modules share both, the first in lookup order is called, which is
                // the conflict logged during initialization.
                if (methodInvokeInfo == null)
                {
                    rpcResponse.IsSuccess = false;
                    rpcResponse.Error = new Error(" method signature not found", 1);
                    return rpcResponse;
                }
                // Paras is cast to object[] here. A non-array value throws and ends up in the
                // catch below.
                var result = InternalInvoke(methodInvokeInfo, (object[])request.RpcPara.Paras);
                // 如果result 为Response类型 说明是 设置属性过来的
                if (result is Response<object> response)
                {
                    // A method that already builds its own Response keeps it. Only the request id
                    // is stamped on, so the caller can match the reply.
                    response.RequestId = request.RequestId;
                    return response;
                }
                // Any other result is wrapped as Data under the request id.
                return new Response<object>()
                {
                    RequestId = request.RequestId,
                    Data = result
                };
            }
            catch (Exception ex)
            {
                // Exceptions, including those from argument conversion or the invoked method,
                // become an error response carrying the full exception text.
                return new Response<object>()
                {
                    IsSuccess = false,
                    RequestId = request.RequestId,
                    Error = new Error(ex.ToString(), 0),
                    Data = null
                };
            }
        }

        #region 支持 Open Api 格式调用

        private static readonly object LockObj = new object();
        /// <summary>
        /// Maps lowercase method name to every matching method across all command objects. Null
        /// until initialization completes.
        /// </summary>
        private static ILookup<string, MethodInvokeInfo> commandMethods = null;
        /// <summary>
        /// Keyed "module.method.argcount", ignoring case. A later entry with the same key
        /// overwrites an earlier one.
        /// </summary>
        private static readonly Dictionary<string, MethodInvokeInfo> cmdMethodDic = new Dictionary<string, MethodInvokeInfo>(StringComparer.OrdinalIgnoreCase);

        private static void InitCommandMethods()
        {
            // Double-checked: commandMethods is assigned only at the very end, after cmdMethodDic
            // is filled, so non-null marks a finished build.
            if (commandMethods != null) return;
            lock (LockObj)
            {
                if (commandMethods != null) return;
                // Only project objects that implement IBaseCommand are scanned. Command objects
                // added later are not picked up once the cache exists.
                var ls = ServerHostManager.GetServerHost().Project.Objects.Values.OfType<IBaseCommand>();
                var methods = new List<MethodInvokeInfo>();
                foreach (var item in ls)
                {
                    try
                    {
                        // DeclaredOnly limits methods to those defined on the concrete command
                        // type, excluding inherited ones such as those from object. Each method
                        // also gets a prebuilt invoker.
                        methods.AddRange(item.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                            .Select(t => new MethodInvokeInfo
                            {
                                ExecObj = item,
                                MethodName = t.Name.ToLower(),
                                MethodInfo = t,
                                Handler = DynamicEmitCalls.GetMethodInvoker(t)
                            }));

                    }
                    catch (Exception ex)
                    {
                        // A command whose methods fail to load is skipped and logged, and the rest
                        // still load.
                        Logger.Error(item.Name + " 模组RPC初始化失败");
                        Logger.Error(ex.ToString());
                    }

                }
                var lookup = methods.ToLookup(t => t.MethodName);

                foreach (var grouping in lookup)
                {

                    // Within one method name, any argument count shared by more than one module is
                    // traced as a conflict. Both entries are still kept.
                    foreach (var item in grouping.ToLookup(t => t.MethodInfo.GetParameters().Length).Where(t => t.Count() > 1))
                    {
                        Logger.Trace($"DataService 方法{grouping.Key}[{item.Key}] 发现签名冲突,在 {string.Join(",", item.Select(t => t.ExecObj.Name))}");
                    }

                    try
                    {
                        foreach (var item in grouping)
                        {
                            // For example, module "TagCommand" and method "getvalue" with 2
                            // parameters give "tagcommand.getvalue.2". A null module name yields a
                            // key starting with ".".
                            string key = $"{item.ExecObj?.Name?.ToLower()}.{item.MethodName}.{item.MethodInfo.GetParameters().Length}";
                            cmdMethodDic[key] = item;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }
                commandMethods = lookup;
            }
        }


        /// <summary>
        /// DescLines is read as: first line is the summary, last line is the return description,
        /// and any lines between are parameter descriptions. For example, [S, p1, p2, R] gives
        /// Params [p1, p2]. With a single line, Summary and Returns are the same text. With two
        /// lines, Params stays null.
        /// </summary>
        private static OpenAPIObject GetOpenAPIDataFromScriptAttribute(ScriptAttribute scriptAttribute)
        {
            if (scriptAttribute.DescLines == null) return null;
            var data = new OpenAPIObject
            {
                Summary = scriptAttribute.DescLines.FirstOrDefault(),
                Returns = scriptAttribute.DescLines.LastOrDefault()
            };
            if (scriptAttribute.DescLines.Count > 2)
            {
                data.Params = scriptAttribute.DescLines.GetRange(1, scriptAttribute.DescLines.Count - 2).ToArray();
            }
            return data;
        }

        /// <summary>
        /// Copies the attribute's fields unchanged. Params may be null, which the document filter
        /// treats as "no descriptions".
        /// </summary>
        public static OpenAPIObject GetOpenAPIDataFromAPIAttribute(APIAttribute apiAttribute)
        {
            return new OpenAPIObject
            {
                Summary = apiAttribute.Summary,
                Params = apiAttribute.Params,
                Returns = apiAttribute.Returns
            };
        }

        private static readonly object _openAPI_lock = new object();

        /// <summary>
        /// Only methods with an APIAttribute are kept. Their text comes from the APIAttribute when
        /// its Summary is non-empty, otherwise from a ScriptAttribute. If neither applies, OpenAPI
        /// is null.
        /// </summary>
        private static IEnumerable<IGrouping<string, MethodInvokeInfo>> CreateCache()
        {
            var queryable = cmdMethodDic.Select(kv => kv.Value);

            List<MethodInvokeInfo> methodInvokeInfos = new List<MethodInvokeInfo>();

            foreach (var item in queryable)
            {
                var attrs = item.MethodInfo.GetCustomAttributes(false);
                var apiAttribute = attrs.FirstOrDefault(a => a is APIAttribute) as APIAttribute;
                var scriptAttribute = attrs.FirstOrDefault(a => a is ScriptAttribute) as ScriptAttribute;
                if (apiAttribute != null)
                {
                    OpenAPIObject data = null;
                    if (!string.IsNullOrEmpty(apiAttribute.Summary))
                    {
                        data = GetOpenAPIDataFromAPIAttribute(apiAttribute);
                    }
                    else if (scriptAttribute != null)
                    {
                        data = GetOpenAPIDataFromScriptAttribute(scriptAttribute);
                    }
                    // The result is stored on the shared MethodInvokeInfo instance, so the RPC
                    // dictionaries see the same OpenAPI data.
                    item.OpenAPI = data;
                    methodInvokeInfos.Add(item);
                }
            }
            // Grouping by module and method name puts overloads together, which the document
            // filter uses to decide whether paths need an argument-count suffix.
            return methodInvokeInfos.GroupBy(m => m.ExecObj.Name + "/" + m.MethodInfo.Name); ;
        }

        public static IEnumerable<IGrouping<string, MethodInvokeInfo>> GetAllMethods()
        {
            // CreateCache reads cmdMethodDic, so the dictionary must be built first.
            InitCommandMethods();
            if (_cache == null)
            {
                lock (_openAPI_lock)
                {
                    if (_cache == null)
                    {
                        _cache = CreateCache();
                    }
                }
            }

            return _cache;
        }

        /// <summary>
        /// Holds the annotated method groups after the first GetAllMethods call. It is not rebuilt
        /// afterwards.
        /// </summary>
        private static IEnumerable<IGrouping<string, MethodInvokeInfo>> _cache = null;
        #endregion
    }
}
