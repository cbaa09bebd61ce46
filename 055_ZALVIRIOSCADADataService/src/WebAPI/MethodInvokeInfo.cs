using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using System.Reflection;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// Binds one public method of a command instance to a prebuilt invoker. Used both for RPC
    /// dispatch and for Swagger generation.
    /// </summary>
    public class MethodInvokeInfo
    {
        /// <summary>
        /// Api方法名称
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Command 实例
        /// </summary>
        public IBaseCommand ExecObj { get; set; }

        /// <summary>
        /// 执行方法信息
        /// </summary>
        public MethodInfo MethodInfo { get; set; }

        /// <summary>
        /// 执行器
        /// </summary>
        public FastInvokeHandler Handler { get; set; }

        public object Invoke(object[] args)
        {
            // The args must already match the parameter types and count; InternalInvoke converts
            // them first.
            return Handler.Invoke(ExecObj, args);
        }

        /// <summary>
        /// 标准化 API 特性
        /// </summary>
        public OpenAPIObject OpenAPI { get; set; }

    }
}
