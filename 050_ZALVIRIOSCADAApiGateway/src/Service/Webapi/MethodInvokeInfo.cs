namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using System.Reflection;
    using global::ZALVIRIO.SCADA.Common.Helper;

    /// <summary>
    /// 方法签名对象.
    /// </summary>
    internal class MethodInvokeInfo
    {
        /// <summary>
        /// 方法名称
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// 方法对应的执行对象(单例)
        /// </summary>
        public object ExecObj { get; set; }

        /// <summary>
        /// 方法信息描述.
        /// </summary>
        public MethodInfo MethodInfo { get; set; }

        /// <summary>
        /// Precompiled invoker, so each call avoids reflection Invoke.
        /// </summary>
        public FastInvokeHandler Handler { get; set; }

        /// <summary>
        /// 方法调用
        /// </summary>
        /// <param name="args"> 参数 </param>
        /// <returns> 返回值 </returns>
        public object Invoke(object[] args)
        {
            // ExecObj is the service singleton; args must already match the parameter count and
            // types.
            return Handler.Invoke(ExecObj, args);
        }
    }
}
