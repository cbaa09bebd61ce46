using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// Client that sends log messages to a remote log service.
    /// </summary>
    public interface IWsLogClient
    {
        /// <summary>
        /// 启动日志服务客户端
        /// </summary>
        void Start();

        /// <summary>
        /// 关闭日志服务客户端
        /// </summary>
        void Stop();

        /// <summary>
        /// 发送日志消息
        /// </summary>
        /// <param name="msg"></param>
        void SendLog(SignalRMsg msg);

        /// <summary>
        /// 获取当前日志服务客户端的信息
        /// </summary>
        Dictionary<string, object> GetLogClientInfo();
    }
}
