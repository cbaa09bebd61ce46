using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.IO;

namespace ZALVIRIO.SCADA.Common.SystemConfiguration
{
    /// <summary>
    /// 日志配置
    /// </summary>
    public class LogConfig
    {   
        public LogConfig()
        {
            // Both addresses default to this machine's IPv4 as found at construction.
            this.IP=AddressIPUtil.GetLocalIPV4();
            Port = 2020;
            // The local log folder lives under the per-user application data folder.
            LocalLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"SIESCADA");
            this.MELLARIALogServerIp= AddressIPUtil.GetLocalIPV4();
            this.MELLARIALogServerPort = DefaultPortInfos.LogServicePort;
        }
        /// <summary>
        /// 是否接收日志
        /// </summary>
        public bool IsPullSMOMLog { set; get; }

        /// <summary>
        /// 服务器Ip
        /// </summary>
        public string IP { set; get; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int Port { set; get; }

        /// <summary>
        /// 本地日志路径
        /// </summary>
        public string LocalLogPath { set; get; } = "";


        /// <summary>
        /// 是否拉取远程的日志
        /// </summary>
        public bool IsPullMELLARIALog { get; set; }

        /// <summary>
        /// 拉取监控的远程日志服务Ip
        /// </summary>
        public string MELLARIALogServerIp { set; get; }
        /// <summary>
        /// 远程日志缓存时间
        /// </summary>
        public int LogCacheTime { get; set; } = 7;
        /// <summary>
        /// 详细日志本机缓存时间
        /// </summary>
        public int DetailLogCacheTime { get; set; } = 2;


        /// <summary>
        /// 详细日志是否单独储存
        /// </summary>
        public bool IsSeparateDetailLog { get; set; } = true;

        /// <summary>
        /// 远程服务器端口
        /// </summary>
        public int MELLARIALogServerPort { set; get; }
        /// <summary>
        /// web api推送url
        /// </summary>
        public string WebApipushUrl { get; set; } = "http://127.0.0.1:7682/LogRecord/Append";

        /// <summary>
        /// 过滤器名称
        /// </summary>
        public string Filter { get; set; } = "";

    }
}
