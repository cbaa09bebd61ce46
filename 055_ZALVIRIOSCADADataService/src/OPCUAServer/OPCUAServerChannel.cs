/*
 * Links this data service to a separate OPC UA server process over a local socket. Start launches
 * a reconnect loop that, every ReconnectInterval, rebuilds the link when it is down: it makes sure
 * the server process is running, drops the old socket, connects a new one and hands it to
 * SendClient, which uploads the address configuration and waits for the server's confirmation.
 * Incoming messages are parsed on the task pool. A confirmation sets ServerHasReceiveAddr, which
 * SendClient polls, and data messages are routed to ReceiveItems. Outgoing values go through Send,
 * which looks up their address in SendItems and passes both to SendClient.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using Log = ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.DataService.OPCUAServer
{
    /// <summary>
    /// OPC UA服务端数据通道
    /// </summary>
    public class OPCUAServerChannel:BaseDataServiceChannel
    {
        private bool _isStarted = true;
        private volatile Thread _trickThread;
        private SocketClient _socketClient;
        /// <summary>
        /// Set by the message handler when the server confirms the address upload;
        /// SendClient.OnConnected clears it and then waits for it.
        /// </summary>
        public bool ServerHasReceiveAddr { get; set; }
        /// <summary>
        /// 发布OPCUA服务端的地址信息字典（Key：要发布的项目Key，Value：发布地址）
        /// </summary>
        public Dictionary<string, OPCUAServerAddrItem> SendItems { get; set; } = new Dictionary<string, OPCUAServerAddrItem>();
        /// <summary>
        /// 订阅OPCUA客户端的地址信息字典（Key：订阅到的写入本地项目的Key，Value：订阅地址）
        /// </summary>
        public Dictionary<string, OPCUAServerAddrItem> ReceiveItems { get; set; } = new Dictionary<string, OPCUAServerAddrItem>();
        private OPCUAServerLinkConfig _oPCUAServerLinkConfig { get; set; }
        public SendClient SendClient { get; set; }
        public override bool Init(DataLink dataLink)
        {
            base.Init(dataLink);
            _oPCUAServerLinkConfig = (dataLink as GroupLink)?.LinkConfig as OPCUAServerLinkConfig;
            SendClient = new SendClient(DataLink as GroupLink, this);
            return true;
        }

        #region 通讯启动/停止

        internal override void Start()
        {
            _isStarted = true;
            if (SendClient == null)
            {
                SendClient = new SendClient(DataLink as GroupLink, this);
            }

            Log.Logger.Info($"{DataLink?.FullName}开启");
            // Each Start launches a new reconnect thread; a loop from an earlier Start ends after
            // its current pass.
            var thread = new Thread(OnTrick);
            _trickThread = thread;
            thread.Start();
        }

        internal override void Stop()
        {
            // Clearing the flag ends the reconnect loop after its current sleep; SendClient's scan
            // thread and cache are stopped before the socket is closed.
            _isStarted = false;
            if (SendClient != null)
            {
                SendClient.Stop();
            }
            DisConnect();
            Log.Logger.Info($"{DataLink?.FullName}停止");
        }

        #endregion

        #region OnTrick,Reconnect,Connect,DisConnect

        private void OnTrick()
        {
            while (_isStarted && _trickThread == Thread.CurrentThread)
            {
                try
                {
                    // Rebuilds the link when either the channel's Connection flag or the socket
                    // reports it down. An exception here skips the sleep, so the next pass runs at
                    // once.
                    if (!Connection || !_socketClient.IsConnected)
                        Reconnect();
                    Thread.Sleep(_oPCUAServerLinkConfig.ReconnectInterval);
                }
                catch (Exception e)
                {
                    Log.Logger.Exception(e);
                }
            }
        }

        private void Reconnect()
        {
            try
            {
                // The server process must be up before the socket can connect, and the old socket
                // is closed before Connect replaces it.
                CheckAndRunOPCUAServer();
                DisConnect();
                Connect();
            }
            catch (Exception e)
            {
                Log.Logger.Exception(e);
            }
        }

        /// <summary>
        /// 建立连接
        /// </summary>
        private void Connect()
        {
            try
            {
                // Every call creates a new client for the server on the loopback address at its
                // fixed receive port and subscribes both handlers to it.
                var config = new SocketClientConfig { Ip = "127.0.0.1",Port = DefaultPortInfos.OpcUAServerRecPort,IsLongConnection = true };
                _socketClient = new SocketClient(config);
                _socketClient.MessageRecevied += _socketClient_MessageRecevied;
                _socketClient.DisConnected += _socketClient_DisConnected;
                if (_socketClient.Connect())
                {
                    Connection = true;
                }
                else
                {
                    Connection = false;
                    Log.Logger.Info($"{DataLink?.FullName}未能连接上{_socketClient.Ipaddress}:{_socketClient.Port}");//OPC Server通讯服务器未启动
                    return;
                }

                // SendClient uses the new socket from here on. Its Start launches a scan thread
                // only the first time, and OnConnected blocks this reconnect thread for up to six
                // minutes while it waits for the server's confirmation.
                SendClient.ChannelChange(_socketClient);
            
                SendClient.Start();
                SendClient.OnConnected();
            }
            catch (Exception e1)
            {
                Connection = false;
                Log.Logger.Exception(e1);
            }


        }

        private void DisConnect()
        {
            try
            {
                _socketClient?.DisConnect();
            }
            catch (Exception e1)
            {
                // A failed close also marks the link as down.
                Connection = false;
                Log.Logger.Exception(e1);
            }
        }

        private void _socketClient_DisConnected(object sender, EventArgs e)
        {
            // Only the flag changes here; the reconnect loop notices it on its next pass.
            Connection = false;

            Log.Logger.Info($"{DataLink?.FullName}客户端已经断开连接，详情：{e}");
        }

        #endregion

        #region MessageRecevied

        /// <summary>
        /// 收到消息进行统一处理（即只有一个MessageRecevied接收所有订阅者发送来的消息进行处理）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _socketClient_MessageRecevied(object sender, MessageArgs e)
        {
            // Parsing runs on the task pool so the socket's receive callback returns at once; as a
            // result, two messages may be handled in either order.
            try
            {
                #region 任务池异步进行处理响应

                //在任务池中进行处理
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Empty content and the server's welcome banner carry no data.
                        if (string.IsNullOrEmpty(e.AppMessage.Content)
                            || e.AppMessage.Content.Contains("Welcome to MELLARIA-SuperSocket-Server"))
                            return;

                        // Content is read as a JSON object of string values, keyed by SendClient's
                        // config key or data key.
                        var dic = e.AppMessage.Content.JsonDeserialize<Dictionary<string, string>>();
                        if (dic == null) return;

                        #region 处理服务端接收到地址信息的确认信号

                        // The confirmation is the config key with the value OK in any letter case,
                        // e.g. "ok".
                        if (dic.ContainsKey(SendClient._configStr)
                            && dic[SendClient._configStr].ToUpper() == "OK")
                        {
                            ServerHasReceiveAddr = true;
                            Log.Logger.Info(this.DataLink?.FullName + "收到确认：SMDCOPCUAServer已经接收到地址配置信息");
                            return;
                        }

                        #endregion

                        #region 处理从订阅端接收到消息

                        if (!dic.ContainsKey(SendClient._dataStr))
                            return;

                        // The data value is itself a JSON string holding a list of ValueItem,
                        // matching how SendClient builds its batches.
                        var items = dic[SendClient._dataStr]
                            .JsonDeserialize<List<ValueItem>>();
                        if (items == null || items.Count <= 0) return;

                        foreach (var item in items)
                        {
                            if (item == null || string.IsNullOrEmpty(item.Key)) continue;

                            // Incoming keys lack the prefix kept in ReceiveItems, e.g. item key
                            // Line1.Temp is looked up as DataService.Line1.Temp; unknown keys are
                            // logged and skipped.
                            string itemKey = $"DataService.{item.Key}";
                            if (!ReceiveItems.ContainsKey(itemKey))
                            {
                                Log.Logger.Info(
                                    $"{DataLink?.FullName}互联互通接收端不包含Item：{itemKey}");
                                continue;
                            }

                            ReceiveItems[itemKey].Receive(item);
                        }

                        #endregion
                    }
                    catch (Exception exception)
                    {
                        Log.Logger.Trace(exception.Message + "\r\n" + exception.StackTrace);
                    }
                });

                #endregion
            }
            catch (Exception exception)
            {
                Log.Logger.Trace(exception.Message + "\r\n" + exception.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="valueItem"></param>
        internal override void Send(ValueItem valueItem)
        {
            // Values whose key has no publish address are traced and dropped; the rest go to
            // SendClient together with their address.
            if (SendItems.ContainsKey(valueItem.Key))
                this.SendClient.Send(valueItem, SendItems[valueItem.Key]);
            else Log.Logger.Trace($"{DataLink?.FullName}.{nameof(OPCUAServerChannel)}.{nameof(SendItems)}不包含Key:{valueItem.Key}");
        }

        /// <summary>
        /// 检查是否运行有OPCUAServer服务端，若不存在则启动
        /// </summary>
        private void CheckAndRunOPCUAServer()
        {
            // Counts start attempts. At most six are made, and each is followed by up to 200 polls
            // 50 ms apart, about ten seconds, before the outer check runs again. If the process is
            // still not found after the sixth attempt, the method logs and returns, and the caller
            // connects anyway.
            int checkCount = 0;  
            
            //如果没有检测到，表示未启动
            while (!ScadaEnvironment.OSCommand.CheckIfOPCUAServerIsRunning())
            {
                if (checkCount >= 6) {
                    Log.Logger.Info($"{DataLink?.FullName}执行尝试启动OPCUAServer服务进程超过{checkCount}次，退出循环执行检测OPCUAServer服务进程是否在，不执行启动");
                    return;
                }
                checkCount++;

                Log.Logger.Info($"{DataLink?.FullName}检测到OPCUAServer服务进程未在运行,执行启动进程");
                ScadaEnvironment.OSCommand.StartOPCUAServer();


                var startMaxTime = 200;
                int startCount = 0;
                while (!ScadaEnvironment.OSCommand.CheckIfOPCUAServerIsRunning())
                {
                    if (startCount >= startMaxTime) break;
                    startCount++;
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Stops further callbacks of the base timer before disposing it; errors are
                // logged, not thrown.
                Timer?.Change(-1, -1);
                Timer?.Dispose();
                Timer = null;
            }
            catch (Exception e)
            {
                Log.Logger.Exception(e);
            }
        }
    }
}
