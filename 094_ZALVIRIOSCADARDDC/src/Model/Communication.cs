/*
 * Describes the redundancy link settings stored as JSON: a local and a remote address group, each
 * a list of IPs with one port, plus connect and operation timeouts, a tag path and a heartbeat
 * flag. Every nested object and list getter creates an empty instance on first read, so readers
 * never see null, even after null was assigned. FullName joins the parent's path and the name with
 * a dot.
 */
using Newtonsoft.Json;
using System;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// IP地址组类
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class RDDCAddress
    {
        private System.Collections.Generic.List<string> _ips;

        /// <summary>
        /// 本机IP地址list
        /// </summary>
        [JsonProperty]
        public System.Collections.Generic.List<string> IPs
        {
            get { return _ips ?? (_ips = new System.Collections.Generic.List<string>()); }
            set { _ips = value; }
        }

        /// <summary>
        /// 端口
        /// </summary>
        [JsonProperty]
        public int Port { get; set; } = DefaultPortInfos.RedundantPort;
    }
    /// <summary>
    /// IP和Port的设置类
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class Communication : BaseObject
    {
        private RDDCAddress _local;
        private RDDCAddress _remote;

        /// <summary>
        /// Still serialized, because OptOut includes every public member that is not explicitly
        /// ignored.
        /// </summary>
        [Obsolete]
        public int StartTimeout { get; set; } = 15000;

        /// <summary>
        /// Given in milliseconds, the same scale as the 30-second OperationTimeout below;
        /// InstanceContainer copies both values into each async command.
        /// </summary>
        [JsonProperty]
        public int ConnectTimeout { get; set; } = 5 * 1000;

        /// <summary>
        /// 默认30秒
        /// </summary>
        [JsonProperty]
        public int OperationTimeout { get; set; } = 30 * 1000;
        /// <summary>
        /// 本地IP地址组
        /// </summary>
        [JsonProperty]
        public RDDCAddress Local
        {
            get
            {
                return _local ?? (_local = new RDDCAddress());
            }
            set
            {
                _local = value;
            }
        }
        /// <summary>
        /// 远程IP地址组
        /// </summary>
        [JsonProperty]
        public RDDCAddress Remote
        {
            get
            {
                return _remote ?? (_remote = new RDDCAddress());
            }
            set
            {
                _remote = value;
            }
        }

        /// <summary>
        /// 通信标记点的全路径
        /// </summary>
        [JsonProperty]
        public string ConnectTagPath { get; set; }
        /// <summary>
        /// 哨兵是否发送连接心跳包
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool NetworkRDDCEnabled { get; set; }
        /// <summary>
        /// 构造函数,赋值类对象和属性名
        /// </summary>
        public Communication()
        {
            Name = "Communication";
        }
        /// <summary>
        /// 对象的完全路径
        /// </summary>
        public override string FullName
        {
            get
            {
                if (Parent != null)
                {
                    // A parent whose FullName is X gives X.Communication; with no parent, only the
                    // bare name is returned.
                    return Parent.FullName + "." + Name;
                }
                return Name;
            }
        }
    }
}
