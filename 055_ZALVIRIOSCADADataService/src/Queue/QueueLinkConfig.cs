using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 消息队列通道配置
    /// </summary>
    public class QueueLinkConfig : BaseCacheConfig
    {
        #region 属性
        /// <summary>
        /// 类型
        /// </summary>
        public override string ClassType { get => typeof(QueueLinkConfig).FullName + "," + typeof(QueueLinkConfig).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// 通道类型
        /// </summary>
        public override string ChannelType { get => typeof(QueueProducerChannel).FullName + "," + typeof(QueueProducerChannel).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// 设备类型
        /// </summary>
        [JsonIgnore]
        public override string DevType { get => "ZALVIRIO.SCADA.DataServiceConfig.View.QueueView,ZALVIRIO.SCADA.DataServiceConfig.dll"; set { } }
        /// <summary>
        /// 队列服务IP地址
        /// </summary>
        public string IP { get; set; } = AddressIPUtil.GetLocalIPV4();

        /// <summary>
        /// 队列服务端口
        /// </summary>
        public int Port { get; set; } = 9493;

        /// <summary>
        /// 当前消息通道节点名称
        /// </summary>
        public string ClusterName { get; set; } = "DefaultCluster";

        /// <summary>
        /// 发送队列名称
        /// </summary>
        public string SendName { get; set; } = "DefaultSend";

        /// <summary>
        /// 发送队列广播主题名称
        /// </summary>
        public string SendTopic { get; set; } = "MELLARIA";

        /// <summary>
        /// 队列发送消息模式
        /// </summary>
        public SendMode SendMode { get; set; } = SendMode.Oneway;

        /// <summary>
        /// 队列发送失败重试次数
        /// </summary>
        public int SendTryCountWhenSendFail { get; set; } = 3;

        /// <summary>
        /// 消费组名称
        /// </summary>
        public string ReceiveGroup { get; set; } = "ReceiveGroup1";

        /// <summary>
        /// 消费队列名称
        /// </summary>
        public string ReceiveName { get; set; } = "DefaultReceive";

        /// <summary>
        /// 消费队列广播主题名称
        /// </summary>
        public string ReceiveTopic { get; set; } = "DefaultTopic";

        /// <summary>
        /// 队列接收消息模式
        /// </summary>
        public ReceiveMode ReceiveMode { get; set; } = ReceiveMode.LastOffSet;

        /// <summary>
        /// 队列接收消息间隔时长
        /// </summary>
        public int ReceiveInterval { get; set; } = 1000;

        /// <summary>
        /// 队列接收消息超市时长
        /// </summary>
        public int ReceiveTimeOut { get; set; } = 5000;

        /// <summary>
        /// 队列接收消息批次总量
        /// </summary>
        public int ReceiveMessageCount { get; set; } = 64;

        /// <summary>
        /// 断线重连时间隔间（s）
        /// </summary>
        public int ReconnectInterval { get; set; } = 1;

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; } = "";
        #endregion
    }
}
