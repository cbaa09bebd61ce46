using System;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 运行状态
    /// </summary>
    public interface IMonitor
    {
        /// <summary>
        /// 本机名
        /// </summary>
        string LocalHostName { get; set; }

        /// <summary>
        /// 对方机器名
        /// </summary>
        string RemoteHostName { get; set; }

        /// <summary>
        /// 系统启动时默认是主机节点，用于显示
        /// </summary>
        string DefaultPrimary { get; set; }

        /// <summary>
        /// 请求提供服务时间
        /// </summary>
        DateTime ServiceRequest { get; set; }

        /// <summary>
        /// 请求订阅时间
        /// </summary>
        DateTime SubscribeRequest { get; set; }

        /// <summary>
        /// 提供服务响应时间
        /// </summary>
        DateTime ServiceResponse { get; set; }

        /// <summary>
        /// 订阅响应时间
        /// </summary>
        DateTime SubscribeResponse { get; set; }

        /// <summary>
        /// 节点心跳时间
        /// </summary>
        DateTime HeartBeat { get; set; }

        /// <summary>
        /// Per-service timing kept beside the node-level request and response times above.
        /// </summary>
        ServicesMonitor ServicesMonitor { get; set; }

        /// <summary>
        /// Reset and Clear are separate operations, so state kept by one may survive the other.
        /// </summary>
        void Reset();
        void ProvidedServiceTrace(string name);
        /// <summary>
        /// The tag is optional and groups entries; leaving it null is allowed.
        /// </summary>
        void Record(string message, string tag = null);
        void Debug(string message, string tag = null);
        void Trace(string message, string tag = null);
        /// <summary>
        /// Takes any number of strings, so a call with none is also valid.
        /// </summary>
        void RecordWithStackTrace(params string[] recordValue);
        void Clear();
    }
}
