using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// RunTime服务默认端口信息
    /// </summary>
    public class DefaultPortInfos
    {
        /// <summary>
        /// Runner最大端口
        /// </summary>
        public const int MaxPort = 7888;

        /// <summary>
        /// Runner最小端口
        /// </summary>
        public const int MinPort = 7777;

        #region 端口分配

        #region Web 接口

        /// <summary>
        /// Web Api的默认端口
        /// </summary>
        public const int DefaultWebApi = 7666;

        /// <summary>
        /// 日志服务Web Api的默认端口
        /// </summary>
        public const int LogServiceWebApi = 7682;

        /// <summary>
        /// 监听服务Web Api的默认端口
        /// </summary>
        public const int ListenerServiceWebApi = 7685;

        /// <summary>
        /// 监控Web服务的默认端口
        /// </summary>
        public const int MonitorWebService = 7695;

        /// <summary>
        /// 监控Web Api的默认端口
        /// </summary>
        public const int MonitorWebApi = 7696;

        #endregion Web 接口

        #region Socket 端口

        /// <summary>
        /// UDPFinder的默认端口
        /// </summary>
        public const int UDPFinderPort = 7667;

        /// <summary>
        /// UDPDiscover的默认端口
        /// </summary>
        public const int UDPDiscoverPort = 7668;

        /// <summary>
        /// TCPGateway的默认端口
        /// </summary>
        public const int TCPGatewayPort = 7668;

        /// <summary>
        /// RunnerMonitor的默认端口
        /// </summary>
        public const int RunnerMonitorPort = 7669;

        /// <summary>
        /// LogService的默认端口
        /// </summary>
        public const int LogServicePort = 7670;

        /// <summary>
        /// LogClient的默认端口
        /// </summary>
        public const int LogClientPort = 7671;

        /// <summary>
        /// RedundantService的默认端口
        /// </summary>
        public const int RedundantPort = 7672;

        /// <summary>
        /// FileTransferService的默认端口
        /// </summary>
        public const int FileTransferPort = 7673;

        /// <summary>
        /// NetServiceSocket的默认端口
        /// </summary>
        public const int NetServiceSocketPort = 7674;

        /// <summary>
        /// HMIWebServicePort的默认端口
        /// </summary>
        public const int HMIWebServicePort = 7675;

        /// <summary>
        /// HMIWebSocketPort的默认端口
        /// </summary>
        public const int HMIWebSocketPort = 7676;

        /// <summary>
        /// EventServicePort的默认端口
        /// </summary>
        public const int EventSocketPort = 7677;

        /// <summary>
        /// OpcUAServerRecPort的默认端口
        /// </summary>
        public const int OpcUAServerRecPort = 7678;

        /// <summary>
        /// 日志推送的websocket端口
        /// </summary>
        public const int LogWebSocketPublish = 7679;

        #endregion Socket 端口

        #endregion 端口分配
    }
}
