/*
 * Streams this process's log messages to a local WebSocket log service, but only while that
 * service reports a subscriber. Start launches three loops that share one socket and the _isStart
 * flag. Connect reopens the socket every 5 s when needed and announces the role and WebAPI port.
 * Recieve reads replies and updates HasSub. AutoSend sends queued messages in batches every 500
 * ms. SendLog fills a bounded concurrent queue that AutoSend drains, and AutoSend clears it
 * whenever HasSub is false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MELLARIARunner
{
    public class LogWebsocketClient : IWsLogClient
    {
        private ClientWebSocket _clientWebSocket;
        private readonly Uri _url;
        /// <summary>
        /// Sent to the service inside the role message; it is not the port the socket connects to,
        /// which is fixed in _url.
        /// </summary>
        private readonly int _port;
        /// <summary>
        /// _isStart is reset to false by Stop, which ends the connect, receive and send loops.
        /// </summary>
        private bool _isStart = false;
        /// <summary>
        /// When the last has_sub query was sent. AutoSend uses it to repeat the query about every
        /// 10 s while unsubscribed.
        /// </summary>
        private DateTime _hasSubTime;
        public bool HasSub { get; private set; }

        private ConcurrentQueue<SignalRMsg> _msgQueue = new ConcurrentQueue<SignalRMsg>();
        /// <summary>
        /// Queue cap: SendLog drops messages once this many are pending.
        /// </summary>
        private int _maxCount = 1000;
        /// <summary>
        /// Camel-case naming applies only to the inner batch of log messages, not to the
        /// LogMsgModel envelope around it.
        /// </summary>
        private JsonSerializerSettings _camelSetting;

        public LogWebsocketClient(int port)
        {
            _clientWebSocket = new ClientWebSocket();
            _url = new Uri("ws://localhost:7696/");
            _port = port;

            _camelSetting = new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        }

        public void Start()
        {
            // A second Start while running is ignored, so only one set of loops runs.
            if (_isStart) { return; }
            _isStart = true;

            Task.Run(() => { Connect(); });
            Task.Run(() => { Recieve(); });
            Task.Run(() => { AutoSend(); });
        }

        private async void Connect()
        {
            try
            {
                // A pass does nothing while the socket is open and only reschedules itself, so
                // Connect also works as a 5-second watchdog.
                if (_isStart && _clientWebSocket.State != WebSocketState.Open)
                {
                    // A ClientWebSocket cannot connect again once closed or aborted, so a fresh
                    // instance is created. The other loops read _clientWebSocket on every pass and
                    // pick it up.
                    if (_clientWebSocket.State is WebSocketState.Closed or WebSocketState.Aborted)
                    {
                        try
                        {
                            await _clientWebSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Acknowledge Close frame", CancellationToken.None);
                        }
                        catch (Exception) { }
                        _clientWebSocket = new ClientWebSocket();
                    }

                    // Reset before connecting so that AutoSend stops sending and clears the queue
                    // until the service confirms a subscriber again.
                    HasSub = false;
                    await _clientWebSocket.ConnectAsync(_url, CancellationToken.None);
                    if (_clientWebSocket.State == WebSocketState.Open)
                    {
                        //角色消息
                        var roleModel = new { IsServer = true, Port = _port };
                        var msg = new { Method = LogMethod.Role, Message = JsonConvert.SerializeObject(roleModel) };
                        Send(JsonConvert.SerializeObject(msg));
                    }
                    SendHasSub();
                }
            }
            catch (Exception e)
            {
                Logger.Warn($"连接日志服务失败: {e}");
            }

            if (_isStart)
            {
                // The retry is a new Connect call after 5 s rather than a loop. It stops
                // rescheduling once _isStart is false.
                await Task.Delay(5000).ContinueWith(obj =>
                {
                    Connect();
                });
            }
        }

        /// <summary>
        /// 发送当前订阅状态
        /// </summary>
        private void SendHasSub()
        {
            var sendModel = new { Method = LogMethod.HasSub };
            Send(JsonConvert.SerializeObject(sendModel));
            _hasSubTime = DateTime.Now;
        }

        private async void Recieve()
        {
            while (_isStart)
            {
                try
                {
                    // While the socket is not open, a pass only waits 1 s and checks again.
                    if (_clientWebSocket.State == WebSocketState.Open)
                    {
                        // Frames are appended to one stream until EndOfMessage, so a message
                        // longer than 8192 bytes is reassembled before it is parsed.
                        var buffer = new ArraySegment<byte>(new byte[8192]);
                        using var ms = new MemoryStream();
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await _clientWebSocket.ReceiveAsync(buffer, CancellationToken.None);
                            ms.Write(buffer.Array, buffer.Offset, result.Count);
                        }
                        while (!result.EndOfMessage);

                        ms.Seek(0, SeekOrigin.Begin);
                        // A non-text frame is skipped; a close frame is acknowledged so that
                        // Connect can replace the socket, and the loop keeps reading after reconnect.
                        if (result.MessageType != WebSocketMessageType.Text)
                        {
                            if (result.MessageType == WebSocketMessageType.Close)
                            {
                                await _clientWebSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Acknowledge Close frame", CancellationToken.None);
                            }
                            // continue skips the 1-second delay at the end of the loop, so reading
                            // resumes at once.
                            continue;
                        }

                        using var reader = new StreamReader(ms, Encoding.UTF8);
                        var json = await reader.ReadToEndAsync();
                        AnalyzeMsg(json);
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn($"解析日志失败： {e}");
                }
                // After each text message the loop also pauses 1 s before reading again.
                await Task.Delay(1000);
            }
        }

        private void AnalyzeMsg(string msg)
        {
            var msgModel = JsonConvert.DeserializeObject<LogMsgModel>(msg);
            // Only has_sub replies are acted on. Their Message must parse as a bool such as
            // "true"; otherwise HasSub keeps its value. Other methods are ignored.
            if (msgModel.Method == LogMethod.HasSub)
            {
                if (bool.TryParse(msgModel.Message, out bool flag))
                {
                    if (HasSub != flag)
                    {
                        Logger.Info($"客户端订阅日志：{flag}");
                    }
                    HasSub = flag;
                }
            }
        }

        private async void AutoSend()
        {
            while (_isStart)
            {
                try
                {
                    // Clearing on every pass while unsubscribed keeps messages from piling up, and
                    // stale ones are not sent once a subscriber appears.
                    if (!HasSub)
                    {
                        _msgQueue.Clear();
                    }

                    if (_clientWebSocket.State == WebSocketState.Open)
                    {
                        #region 是否订阅
                        if (!HasSub)
                        {
                            //客户端未订阅日志
                            var diff = DateTime.Now - _hasSubTime;
                            // A query sent at t=0 with no reply is repeated on the first 500 ms
                            // tick after t=10 s.
                            if (diff.TotalSeconds > 10)
                            {
                                SendHasSub();
                            }
                        }
                        #endregion
                        else
                        {
                            #region 发送记录
                            var maxNum = 50;//一次性发送数量
                            var num = 0;
                            List<SignalRMsg> list = new List<SignalRMsg>();
                            // At most 50 messages go in one batch. With 120 queued, three ticks
                            // send 50, 50 and 20.
                            while (!_msgQueue.IsEmpty)
                            {
                                if (_msgQueue.TryDequeue(out var msg))
                                {
                                    num++;
                                    list.Add(msg);
                                }

                                if (num >= maxNum)
                                {
                                    break;
                                }
                            }

                            if (list.Count > 0)
                            {
                                // The batch is serialized twice: the list becomes the Message
                                // string, then the envelope is serialized around it.
                                var logMsg = new LogMsgModel() { Method = LogMethod.SendLog, Message = JsonConvert.SerializeObject(list, _camelSetting) };
                                Send(JsonConvert.SerializeObject(logMsg));
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn($"发送日志错误：{e}");
                }

                await Task.Delay(500);
            }
        }

        public void Stop()
        {
            // The flag is cleared first so that Connect does not reopen the socket on its next
            // pass after Disconnect closes it.
            _isStart = false;
            Disconnect();
        }

        public async void Disconnect()
        {
            try
            {
                // Errors raised while closing are ignored.
                await _clientWebSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch
            {
            }
        }

        public async void Send(string msg)
        {
            try
            {
                // Messages are dropped without notice when the socket is not open. Being async
                // void, this is never awaited by Connect or AutoSend.
                if (_clientWebSocket.State == WebSocketState.Open)
                {
                    ArraySegment<byte> bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(msg));
                    await _clientWebSocket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }

        public void SendLog(SignalRMsg msg)
        {
            // Messages are accepted only while subscribed and while fewer than _maxCount are
            // queued; any others are dropped.
            if (HasSub)
            {
                if (_msgQueue.Count < _maxCount)
                {
                    _msgQueue.Enqueue(msg);
                }
            }
        }

        public Dictionary<string, object> GetLogClientInfo()
        {
            // A snapshot of the client's settings and queue state.
            var dic = new Dictionary<string, object>
            {
                { "url", _url },
                { "port", _port },
                { "has_sub", HasSub },
                { "queue_count", _msgQueue.Count },
                { "max_count", _maxCount }
            };
            return dic;
        }
    }

    /// <summary>
    /// Envelope for messages in both directions. Depending on Method, Message carries a JSON string
    /// or a bool as text.
    /// </summary>
    public class LogMsgModel
    {
        public string Method { get; set; }
        public string Message { get; set; }
    }

    public class LogMethod
    {
        /// <summary>
        /// 角色
        /// </summary>
        public const string Role = "role";
        /// <summary>
        /// 是否订阅
        /// </summary>
        public const string HasSub = "has_sub";
        /// <summary>
        /// 发送日志
        /// </summary>
        public const string SendLog = "send_log";
    }
}
