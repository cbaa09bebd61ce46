/*
 * Bridges a socket peer and the OPC UA server in both directions. Start opens a listening socket
 * and two polling threads. The receive event queues incoming messages, and ScanRecMsgs drains
 * them: a message either replaces the server configuration and restarts the OPC UA service, or
 * pushes data items into the node manager. Values going the other way are queued by
 * SendDataToMELLARIA and sent in batches by ScanSendMsgs to the session that last delivered a
 * configuration. Both threads run until Stop clears _isRunning.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Server;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    public class RecDataAndConfigService
    {
        /// <summary>
        /// Incoming messages waiting for ScanRecMsgs; the socket receive handler is the only code
        /// here that fills it.
        /// </summary>
        public ConcurrentQueue<MessageArgs> RecMsgs { get; set; } = new ConcurrentQueue<MessageArgs>();
        /// <summary>
        /// Outgoing value records; ScanSendMsgs replaces the whole queue every cycle, so values are
        /// added through SendDataToMELLARIA, which holds the swap lock while enqueuing.
        /// </summary>
        public ConcurrentQueue<Object> SendMsgs { get; set; } = new ConcurrentQueue<Object>();

        private ISockectServer _sockectServer;
        private OPCUAServer _oPCUAServer;

        /// <summary>
        /// 是否启动
        /// </summary>
        private Boolean _isRunning { get; set; }

        /// <summary>
        /// SMDC客户端
        /// </summary>
        private MyAppSession _mellariaSession { get; set; }

        /// <summary>
        /// Counts values dropped by ScanSendMsgs; it is created in Start and disposed in Stop, and
        /// the null-conditional calls tolerate it being null before the first Start.
        /// </summary>
        private OutputAbandonLog _outputAbandonLog { get; set; }
        /// <summary>
        /// Key that marks an incoming configuration message; the same key labels the "OK" reply.
        /// </summary>
        private String _configStr = "MELLARIAOpcUaServerConfig";
        /// <summary>
        /// Key of incoming data messages and also of the outgoing batches built by GetSendMsg.
        /// </summary>
        private String _dataStr = "MELLARIAOpcUaServerDatas";

        private readonly Object _lockAddRecMsgObject = new Object();
        /// <summary>
        /// Shared by SendDataToMELLARIA and the queue swap in ScanSendMsgs.
        /// </summary>
        private readonly Object _lockSendMsgQueueObj = new Object();
        public RecDataAndConfigService(OPCUAServer oPCUAServer)
        {
            this._oPCUAServer = oPCUAServer;
        }

        public Boolean Start()
        {
            // A second Start while running returns false without creating another server or more
            // threads.
            if (_isRunning)
                return false;

            _isRunning = true;

            //启动与SMDC通信的服务
            var config = new SocketServerConfig()
            { ListenPort = DefaultPortInfos.OpcUAServerRecPort, IsEnableHeartBeat = false };
            this._sockectServer = new SocketServer(config);
            this._sockectServer.NewSessionConnected += _socketServer_NewSessionConnected;
            this._sockectServer.MessageRecevied += SockectServer_MessageRecevied;
            this._sockectServer.Error += SockectServer_Error; ;
            this._sockectServer.Start();
            this._outputAbandonLog = new OutputAbandonLog("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务");
            Logger.Info("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务启动成功");

            // Both threads loop on _isRunning, so they end by themselves after Stop.
            new Thread(this.ScanRecMsgs).Start();
            new Thread(ScanSendMsgs).Start();
            return true;
        }
        public Boolean Stop()
        {
            if (!_isRunning)
                return false;

            // Cleared first so both scan loops leave at their next check of the flag.
            _isRunning = false;
            _sockectServer?.Stop();
            this._sockectServer.MessageRecevied -= SockectServer_MessageRecevied;
            this._sockectServer.Error -= SockectServer_Error;
            this._outputAbandonLog?.Dispose();

            Logger.Info("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务停止成功");
            return true;
        }

        private void _socketServer_NewSessionConnected(MyAppSession session)
        {
        }

        private void SockectServer_Error(object sender, SocketErrorArgs e)
        {
            Logger.Warn(String.Format("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务发生错误：{0},具体内容：{1}", e.Error, e.Exception.StackTrace));
        }

        private void SockectServer_MessageRecevied(object sender, MessageArgs e)
        {
            lock (_lockAddRecMsgObject)
            {
                try
                {
                    RecMsgs.Enqueue(e);
                }
                catch (Exception ex)
                {
                    Logger.ErrorException(ex);
                }
            }
        }

        private void ScanRecMsgs()
        {
            while (_isRunning)
            {
                try
                {
                    while (_isRunning && !RecMsgs.IsEmpty)
                    {
                        MessageArgs msg;
                        if (RecMsgs.TryDequeue(out msg))
                        {
                            try
                            {
                                // A null result is skipped; continue goes on draining the queue.
                                var recMsgDic = msg.AppMessage.GetObject<Dictionary<String, String>>();
                                if (recMsgDic == null)
                                    continue;

                                // A message carrying both keys is handled only as configuration,
                                // and its data is ignored.
                                if (recMsgDic.ContainsKey(_configStr))
                                {
                                    HandleConfig(recMsgDic[_configStr]);

                                    // The sender of the latest configuration replaces any earlier
                                    // session as the sole target of outgoing data batches.
                                    this._mellariaSession = (msg as ZALVIRIO.SCADA.SuperSocket.Command.MessageEventArgs).AppSession;

                                    //向SMDC上传反馈消息
                                    var sendMsgDic = new Dictionary<String, String>();
                                    sendMsgDic.Add(_configStr, "OK");
                                    // The reply is a JSON object holding the config key with the
                                    // value "OK".
                                    this._mellariaSession.Send(JsonHelper.JsonSerialize(sendMsgDic));
                                }
                                else if (recMsgDic.ContainsKey(_dataStr))
                                {
                                    HandleData(recMsgDic[_dataStr]);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Exception(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                finally
                {
                    // Waits 20 ms after each full drain of the queue before polling again.
                    Thread.Sleep(20);
                }
            }
        }

        private void HandleConfig(String config)
        {
            // An empty configuration leaves the current configuration and the running service
            // unchanged.
            if (String.IsNullOrEmpty(config))
            {
                Logger.Warn("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务收到的OpcUaServer的配置为空");
                return;
            }

            // Throws if the text is not a JSON object; ScanRecMsgs logs the exception, so no
            // restart, session change or "OK" reply happens.
            this._oPCUAServer.OPCUAServerService.OPCUAServerConfig = (JObject)JToken.Parse(config);
            if (this._oPCUAServer.OPCUAServerService.OPCUAServerConfig == null)
            {
                Logger.Warn("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务收到配置后转化为OPCUAServerConfig为null");
                return;
            }

            Logger.Info("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务收到OpcUaServer的配置，重新加载OPCUA的地址、配置");
            // Stop followed by Start makes the service reload its addresses from the new
            // configuration.
            this._oPCUAServer.OPCUAServerService.Stop();
            this._oPCUAServer.OPCUAServerService.Start();
        }

        private void HandleData(String datasStr)
        {
            if (String.IsNullOrEmpty(datasStr))
            {
                Logger.Warn("MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务收到来自SMDC运行时的数据为空");
                return;
            }

            // The payload must parse as a JSON array; a parse or cast failure escapes to the
            // caller's handler and drops the whole message.
            foreach (JToken item in (JArray)JToken.Parse(datasStr))
            {
                // Each item has its own guard, so one bad entry does not stop the remaining items
                // from being applied.
                try
                {
                    if (item == null)
                        continue;

                    // While NodeManager is null, the items are ignored without any log entry.
                    this._oPCUAServer.OPCUAServerService.NodeManager?.UpdateData((JObject)item);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        public void SendDataToMELLARIA(String nodeFullName, Object value, ushort qualityStamp, DateTime timeStamp)
        {
            // Values without a node name are dropped and never queued.
            if (String.IsNullOrEmpty(nodeFullName))
                return;

            var sendData = new
            {
                // DataService reads the batch items as its ValueItem, keyed by Key.
                Key = nodeFullName,
                value,
                qualityStamp,
                timeStamp
            };

            // Holding the swap lock means every item lands either in the batch being taken or in
            // the fresh queue.
            lock (_lockSendMsgQueueObj)
            {
                try
                {
                    SendMsgs.Enqueue(sendData);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        private void ScanSendMsgs()
        {
            while (_isRunning)
            {
                try
                {
                    // The old queue is read before taking the lock; an item added between this
                    // read and the swap still goes into this same queue and is picked up by
                    // ToArray below.
                    var sendMsgs = this.SendMsgs;
                    lock (this._lockSendMsgQueueObj)
                    {
                        // After the swap, new values go to the fresh queue while this cycle sends
                        // its snapshot.
                        this.SendMsgs = new ConcurrentQueue<Object>();
                    }

                    if (sendMsgs != null && sendMsgs.Count > 0)
                    {
                        Object[] datas = sendMsgs.ToArray();

                        try
                        {
                            // With no connected peer, the batch is discarded and only counted:
                            // three queued values give AddAbandonCount(3). The continue still runs
                            // the finally sleep.
                            if (this._mellariaSession == null || this._mellariaSession.Connected == false)
                            {
                                this._outputAbandonLog?.AddAbandonCount(datas.Length);
                                continue;
                            }

                            // All values of one cycle go out as a single message.
                            this._mellariaSession.Send(JsonHelper.JsonSerialize(GetSendMsg(_dataStr, datas)));
                        }
                        catch (Exception ex)
                        {
                            Logger.Exception(ex);
                            this._outputAbandonLog?.AddAbandonCount(datas.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                finally
                {
                    Thread.Sleep(20);
                }
            }
        }

        private Dictionary<String, String> GetSendMsg(String key, Object[] datas)
        {
            // The batch is serialized twice: the array becomes a JSON string stored under the key,
            // and the caller serializes the dictionary again, for example
            // {"MELLARIAOpcUaServerDatas":"[{\"Key\":...}]"}.
            return new Dictionary<string, string>()
            {
                { key, JsonHelper.JsonSerialize(datas) }
            };
        }
    }
}
