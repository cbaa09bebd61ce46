/*
 * Keeps an MQTT client connected for one group link and passes values to it. Init reads the MQTT
 * config from the group link. Start builds and starts the client, then launches a background loop
 * that runs every ReconnectInterval: it reconnects when the link is down, replays cached messages
 * once it is up, and writes the connection state to an optional status tag. Stop and each
 * reconnect pass share _clientLock, so a pass never uses a client that Stop is disposing. Stop
 * also clears the item and topic maps and the timer, so Start can run again from scratch.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using Log = ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService.OPCUAServer;

namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    /// <summary>
    /// Mqtt数据通道
    /// </summary>
    public class MqttChannel : BaseDataServiceChannel
    {
        private bool _isStart;
        /// <summary>
        /// Only the thread stored here keeps looping in OnTrick; a loop whose thread has been
        /// replaced exits at its next check.
        /// </summary>
        private volatile Thread _reconnectThread;
        private readonly object _clientLock = new object();
        public MqttClient MqttClient;
        private MqttLinkConfig _config;

        /// <summary>
        /// 所有项目的发送地址字典，Key为项目的Key，Value为item的地址的实体化
        /// </summary>
        internal Dictionary<string, MqttItem> ItemDictionary { get; set; } = new Dictionary<string, MqttItem>();
        internal Dictionary<string, byte> TopicAndQos = new Dictionary<string, byte>();
        private ITag _connTag;
        #region 初始化 + 启动
        public MqttChannel()
        {
        }

        public override bool Init(DataLink dataLink)
        {
            base.Init(dataLink);
            _config = (dataLink as GroupLink)?.LinkConfig as MqttLinkConfig;
            return true;
        }

        internal override void Start()
        {
            //校验证书正确性
            if (_config.IsCertify && !_config.IsCertFilePathValid())
            {
                // When certification is required but the certificate file path is not valid, Start
                // returns before setting _isStart, so the channel stays stopped and a later Start
                // checks again.
                return ;
            }

            if (_isStart) return;

            if (MqttClient == null) { MqttClient = new MqttClient(this.DataLink as GroupLink); }
            MqttClient.Start();
            _isStart = true;
            Thread thread = new Thread(OnTrick);
            _reconnectThread = thread;
            thread.Start();

            // The optional setting holds the path of a project object; only an ITag found at that
            // path receives the connection state.
            if (!string.IsNullOrWhiteSpace(_config.IsLinkMQTTStatus))
            {
                if(ServerHostManager.GetServerHost().Project.Objects.TryGetValue(_config.IsLinkMQTTStatus,out IBaseObject baseObjFroConnect) && baseObjFroConnect is ITag tagConnection)
                {
                    _connTag = tagConnection;
                }
                else
                {
                    Log.Logger.Info("MQTT 通讯状态" + _config.IsLinkMQTTStatus + " 路径错误");
                }
            }
        }

        internal override void Stop()
        {
            // Uses the same lock as Connect, so a reconnect pass cannot touch the client between
            // Stop and Dispose.
            lock (_clientLock)
            {
                if (MqttClient != null)
                {
                    MqttClient.Stop();
                    MqttClient.Dispose();
                    MqttClient = null;
                }
            }
            ItemDictionary.Clear();
            TopicAndQos.Clear();
            _isStart = false;
            Dispose();
        }

        public override void Dispose()
        {
            // Change(-1,-1) halts further timer callbacks before the timer is disposed.
            Timer?.Change(-1, -1);
            Timer?.Dispose();
            Timer = null;
        }

        #endregion

        internal override void Send(ValueItem valueItem)
        {
        }

        internal void Send(ValueItem valueItem, byte qosLevel, bool retain)
        {
            MqttClient?.Send(valueItem, qosLevel, retain);
        }

        #region 重连，连接

       
        public bool IsConnect
        {
            get
            {
                // False when either the wrapper or its inner client is missing, as after Stop.
                if (MqttClient?.MqttClientInside  == null) return false;
                return MqttClient.MqttClientInside.IsConnected;
            }
        }
        /// <summary>
        /// 定时重连
        /// </summary>
        private void OnTrick()
        {
            while (_isStart && Thread.CurrentThread == _reconnectThread)
            {
                Connect();
                Thread.Sleep(_config.ReconnectInterval);
            }
        }

        /// <summary>
        /// 重连
        /// </summary>
        private void Connect()
        {
            lock (_clientLock)
            {
                if (MqttClient == null) return;
                try 
                { 
                    // Only a dropped link is rebuilt: the old session is disconnected before a new
                    // connect, and errors are swallowed so the loop keeps retrying.
                    if (!IsConnect)
                    {
                        MqttClient.Disconnect();
                        MqttClient.Connect();
                    }
                }
                catch 
                { 
                }
                finally
                {
                    // Runs even when connecting threw, so cached messages go out as soon as the
                    // link is up, and the tag mirrors the state after this pass, e.g. false after
                    // a failed connect.
                    if (IsConnect)
                    {
                        MqttClient.LoadCacheMsg();
                    }
                    if (_connTag != null)
                    {
                        _connTag.Value = IsConnect;
                    }
                }
            }
        }

        #endregion
    }
}
