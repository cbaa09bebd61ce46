/*
 * Handles order messages for an IoT gateway. AddMsg queues raw payloads, a receive thread decodes
 * each one as UTF-8 JSON and dispatches it by order type, and a send thread publishes the
 * resulting acknowledgements over MQTT with at-least-once delivery. Start builds a lookup of
 * configured device properties, which property-update orders use to write values. Standard orders
 * run NTP setup or restarts, and command orders forward a request to the local Web API, whose port
 * is read from DataService.scfg next to the server's file. Both threads keep polling while IsStart
 * is true and move messages only while the server reports a connection.
 */
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS;
using ZALVIRIO.SCADA.IOTService.Enum;
using ZALVIRIO.SCADA.IOTService.Model;
using ZALVIRIO.SCADA.IOTService.Msgs;
using ZALVIRIO.SCADA.IOTService.Helper;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Services
{
    public class OrderIssuedService
    {
        private readonly IOTServiceServer _server;
        /// <summary>
        /// Set once a soft or hard restart is under way so that later restart orders are skipped;
        /// nothing in this class clears it.
        /// </summary>
        private bool isRestarting = false;
        /// <summary>
        /// Set by Start to the order topic for this gateway's serial number; it is null before the
        /// first Start.
        /// </summary>
        public string Topic { get; private set; }

        /// <summary>
        /// Keys are the device ID followed directly by the property ID, so device "D1" with
        /// property "P2" gives "D1P2"; Start fills it and the receive thread reads it.
        /// </summary>
        private Dictionary<string, PropertyModel> _map = new Dictionary<string, PropertyModel>();
        /// <summary>
        /// Raw inbound order payloads, filled by AddMsg and drained by RecMessage.
        /// </summary>
        private ConcurrentQueue<byte[]> _msgRecBuff = new ConcurrentQueue<byte[]>();
        /// <summary>
        /// Serialized acknowledgements waiting for SendMessage to publish them.
        /// </summary>
        private ConcurrentQueue<byte[]> _msgSendBuff = new ConcurrentQueue<byte[]>();

        public OrderIssuedService(IOTServiceServer server)
        {
            _server = server;
        }

        public bool IsStart { get; private set; }
        /// <summary>
        /// A second call while already running returns at once, so the map is not rebuilt and no
        /// extra threads are started.
        /// </summary>
        public void Start()
        {
            if (IsStart)
            {
                return;
            }

            IsStart = true;

            Topic = string.Format("SIIOT/ORDER/{0}", _server.IOTServiceManage.ServerConfig.GatewaySN);

            // The map and both queues are replaced here, so anything AddMsg queued before Start is
            // discarded.
            _map.Clear();
            _msgRecBuff = new ConcurrentQueue<byte[]>();
            _msgSendBuff = new ConcurrentQueue<byte[]>();

            if (_server.IOTServiceManage.PropertyUpdataModel != null)
            {
                foreach (var model in _server.IOTServiceManage.PropertyUpdataModel)
                {
                    foreach (var p in model?.Properties)
                    {
                        // Only properties whose Check passes are put in the map.
                        if (p.Check())
                        {
                            // Dictionary.Add throws on a repeated combined key, so a duplicate is
                            // logged with its device and property IDs and skipped, and earlier
                            // entries stay.
                            try
                            {
                                p.UnqueId = model.Id + p.Id;
                                _map.Add(p.UnqueId, p);
                            }
                            catch (Exception e)
                            {
                                Logger.Error("deviceId:" + model.Id + ",propertyId:" + p.Id);
                                Logger.Exception(e);
                            }
                        }
                    }
                }
            }

            // These are plain foreground threads and are not kept; each one exits on its own once
            // IsStart turns false.
            var recThread = new Thread(RecMessage);
            recThread.Start();

            var sendThread = new Thread(SendMessage);
            sendThread.Start();
        }

        private string GetLokiAddress()
        {
            return "203.0.113.10:3100";
        }

        public void AddMsg(byte[] msg)
        {
            // Producer side of the receive queue; ConcurrentQueue lets any thread call this while
            // RecMessage drains it.
            _msgRecBuff?.Enqueue(msg);
        }

        private void RecMessage(object obj)
        {
            // Polls every 50 ms, and messages stay queued while disconnected; any exception adds a
            // 2 s pause on top of the 50 ms in finally.
            while (IsStart)
            {
                try
                {
                    if (_server.isConnected)
                    {
                        while (_msgRecBuff.TryDequeue(out var buff))
                        {
                            // Checking IsStart before each message lets Stop end the thread
                            // partway through a batch, leaving the rest in the queue.
                            if (!IsStart)
                            {
                                return;
                            }
                            string recMsg = Encoding.UTF8.GetString(buff);
                            Logger.Info("接收IOT指令：" + recMsg);

                            AnalysisMsg(recMsg);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                    Thread.Sleep(2000);
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }

        private void SendMessage(object obj)
        {
            while (IsStart)
            {
                try
                {
                    if (_server.isConnected)
                    {
                        while (_msgSendBuff.TryDequeue(out var buff))
                        {
                            if (!IsStart)
                            {
                                return;
                            }
                            // Every ack goes to one shared ACK topic rather than the
                            // gateway-specific Topic; if SendBinary throws, that payload has
                            // already been dequeued and is not tried again.
                            MqttNetHelper.SendBinary(_server.mqttClient, "SIIOT/ORDER/ACK", buff, MqttQualityOfServiceLevel.AtLeastOnce);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                    Thread.Sleep(2000);
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Messages that fail to parse or are not OrderIssued get no ack. A Request gets code 201
        /// and the optional response when no errors were collected, or code 400 with the errors
        /// joined by ';'. Any other data type gets a bare ack carrying only the request ID,
        /// timestamp, reporter and type. Exceptions are logged, and then no ack is sent.
        /// </summary>
        private void AnalysisMsg(string str)
        {
            try
            {
                object response = null;

                var msg = JsonHelper.JsonDeserialize<MsgOrderIssued>(str);

                if (msg == null || msg.Type != MessageType.OrderIssued)
                {
                    return;
                }

                if (msg.Data != null && msg.Data.DataType == DataType.Request)
                {
                    List<string> list = new List<string>();

                    if (msg.Data.Params!=null)
                    {
                        // Params is read through the dictionary indexer, so a missing "ordertype"
                        // key throws KeyNotFoundException, which the outer catch logs.
                        if (msg.Data.Params["ordertype"].ToString() == OrderType.propertyupdate.ToString())
                        {
                            var id = msg.Data.Params["id"].ToString();
                            // ps maps property IDs to new values, and each name is joined to the
                            // entity ID the same way Start built keys: id "D1" with ps {"P2": 5}
                            // looks up "D1P2". If that key is absent, an error naming entity D1
                            // and property P2 is collected.
                            var ps = JObject.FromObject(msg.Data.Params["ps"]);

                            foreach(var p in ps.Properties())
                            {
                                if(_map.TryGetValue(id + p.Name, out var model))
                                {
                                    // Each failed SetValue adds its error text, and the remaining
                                    // properties are still tried.
                                    if (!model.SetValue(p.Value.Value<object>(), out var error))
                                    {
                                        list.Add(error);
                                    }
                                }
                                else
                                {
                                    list.Add(string.Format("pid:{0},{1}", "实体ID:" + id + ",属性ID:" + p.Name, "未找到设备点位"));
                                }
                            }
                        }
                        else if (msg.Data.Params["ordertype"].ToString() == OrderType.standard.ToString())
                        {
                            // Standard orders add nothing to the list and leave response null, so
                            // their ack carries code 201; failures inside them are only logged.
                            AnalysisStandardIssue(msg.Data.Params);
                        }
                        else if (msg.Data.Params["ordertype"].ToString() == OrderType.cmd.ToString())
                        {
                            // The Web API result becomes the ack's response; if the call throws,
                            // the outer catch runs and no ack is queued.
                            response= AnalysisCustomOrder(msg.Data.Params);
                        }
                    }
                  
                    MsgOrderAcked msgAck = new MsgOrderAcked
                    {
                        RequestId = msg.RequestId,
                        Ts = MessageHelper.ToTs(DateTime.Now, true),
                        Reporter = _server.IOTServiceManage.ServerConfig.GatewaySN,
                        Type = MessageType.OrderAck
                    };

                    msgAck.Data = new BaseData();
                    msgAck.Data.DataType = DataType.Ack;

                    if (list.Count==0)
                    {
                        // "response" is added only on success; the failure branch sends "error"
                        // instead.
                        msgAck.Data.Params["code"] = "201";
                        msgAck.Data.Params["msg"] = "执行成功";
                        msgAck.Data.Params["response"] = response;
                    }
                    else
                    {
                        msgAck.Data.Params["code"] = "400";
                        msgAck.Data.Params["error"] = string.Join(";",list);
                    }

                    _msgSendBuff.Enqueue(Encoding.UTF8.GetBytes(JsonHelper.JsonSerialize(msgAck)));
                }
                else
                {
                    MsgOrderAcked msgAck = new MsgOrderAcked
                    {
                        RequestId = msg.RequestId,
                        Ts = MessageHelper.ToTs(DateTime.Now, true),
                        Reporter = _server.IOTServiceManage.ServerConfig.GatewaySN,
                        Type = MessageType.OrderAck
                    };

                    _msgSendBuff.Enqueue(Encoding.UTF8.GetBytes(JsonHelper.JsonSerialize(msgAck)));
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }

        /// <summary>
        /// 解析customer
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        private object AnalysisCustomOrder(Dictionary<string,object> ps)
        {
            // Missing "client_id", "apipath", "request_method" or "parameter" keys throw. Method
            // names other than GET or POST, in any letter case, send nothing and return null.
            object response = null; 

            int port = GetWebapiPort();

            string webApiUrl = string.Format("http://localhost:{0}", port);

            ps["client_id"].ToString();
            string apipath = ps["apipath"].ToString();
            string request_method = ps["request_method"].ToString();
            object parameter = ps["parameter"];

            string requestUrl = webApiUrl + apipath;
            // The joined URL must still parse as absolute http on localhost at the same port with
            // no user info. With port 8080, apipath "/api/x" passes, while "@other:80/x" makes the
            // host "other" and is rejected.
            if (!Uri.TryCreate(requestUrl, UriKind.Absolute, out var requestUri)
                || requestUri.Scheme != Uri.UriSchemeHttp
                || !string.Equals(requestUri.Host, "localhost", StringComparison.OrdinalIgnoreCase)
                || requestUri.Port != port
                || !string.IsNullOrEmpty(requestUri.UserInfo))
            {
                throw new Exception("apipath无效：" + apipath);
            }

            WebApiHelper httpHelper = new WebApiHelper(requestUrl);

            if (request_method.ToLower() == "get")
            {
                response = httpHelper.GET<object>(parameter);
            }
            else if (request_method.ToLower() == "post")
            {
                response = httpHelper.POST<object>(parameter);
            }

            return response;
        }

        /// <summary>
        /// Reads the required "order" and "id" keys and matches the lowercased order against the
        /// StandardType names; an order that matches none of them does nothing.
        /// </summary>
        private void AnalysisStandardIssue(Dictionary<string, object> model)
        {
            string order = model["order"].ToString();
            string deviceId = model["id"].ToString();

            if (string.IsNullOrWhiteSpace(order))
            {
                return;
            }
           
            var orderStr = order.ToLower();//全部转化为小写，兼容部分人使用大小写的情况
            if (orderStr == StandardType.zalvirio_ntp.ToString())
            {
                try
                {
                    // The NTP server host is the text before the first ':' in the MQTT address for
                    // the configured MQTT ID, and the gateway is set up as both NTP client and NTP
                    // server.
                    var ntpserver = IIOTHelper.GetMqttAddress(_server.IOTServiceManage.ServerConfig.MqttID).Split(':')[0];
                    ScadaEnvironment.OSCommand.SetNTP(new OSCommand.NTPContext
                    {
                        EnableNTPClient = true,
                        EnableNTPServer = true,
                        NTPServerIP = ntpserver,
                    });
                }
                catch (Exception e)
                {
                    Logger.Warn("NTP时间同步失败：" + e.Message);
                }
              
            }
            else if (orderStr == StandardType.zalvirio_soft_reboot.ToString())
            {
                try
                {
                    // Only an id equal to the gateway's own MQTT ID leads to a restart; any other
                    // id is ignored without logging.
                    if (deviceId == _server.IOTServiceManage.ServerConfig.MqttID)
                    {
                        if (!isRestarting)
                        {
                            // This ack has no RequestId and is queued ahead of the ack that
                            // AnalysisMsg builds after this method returns.
                            MsgOrderAcked msgAck = new MsgOrderAcked
                            {
                                Ts = MessageHelper.ToTs(DateTime.Now, true),
                                Reporter = _server.IOTServiceManage.ServerConfig.GatewaySN,
                                Type = MessageType.OrderAck
                            };
                            msgAck.Data.DataType = DataType.Ack;
                            msgAck.Data.Params["code"] = "201";
                            msgAck.Data.Params["msg"] = "执行成功";

                            _msgSendBuff.Enqueue(Encoding.UTF8.GetBytes(JsonHelper.JsonSerialize(msgAck)));

                            // The 2 s sleep gives the send thread time to publish the ack before
                            // the exit request, and the receive thread is blocked meanwhile.
                            Thread.Sleep(2000);


                            // The flag is set before the HTTP call, so later restart orders are
                            // ignored even if the call throws.
                            isRestarting = true;

                            int port = GetWebapiPort();

                            // The soft restart is requested by POSTing an empty array to the local
                            // Web API's ExitRunner endpoint.
                            WebApiHelper httpHelper = new WebApiHelper($"http://localhost:{port}/DataService/WebApi/" + "IOTService/ExitRunner");

                            List<object> ps = new List<object>();

                            httpHelper.POST<object>(ps.ToArray());
                        }
                       
                    }

                }
                catch (Exception e)
                {
                    Logger.Warn("软重启失败：" + e.Message);
                }
            }
            else if (orderStr == StandardType.zalvirio_hard_reboot.ToString() && !isRestarting)
            {
                try
                {
                    if (deviceId == _server.IOTServiceManage.ServerConfig.MqttID)
                    {
                        MsgOrderAcked msgAck = new MsgOrderAcked
                        {
                            Ts = MessageHelper.ToTs(DateTime.Now, true),
                            Reporter = _server.IOTServiceManage.ServerConfig.GatewaySN,
                            Type = MessageType.OrderAck
                        };
                        msgAck.Data.DataType = DataType.Ack;
                        msgAck.Data.Params["code"] = "201";
                        msgAck.Data.Params["msg"] = "执行成功";

                        _msgSendBuff.Enqueue(Encoding.UTF8.GetBytes(JsonHelper.JsonSerialize(msgAck)));

                        Thread.Sleep(2000);

                        isRestarting = true;
                        // The reboot command is chosen by platform, and each command forces an
                        // immediate restart; it runs only if the matching startup check returns
                        // true.
                        if (ScadaEnvironment.IsWindows())
                        {
                            if (WindowsCheckStartup())
                            {
                                WindowsCommand.CMD("shutdown -r -f -t 0");
                            }
                        }
                        else
                        {
                            if(LinuxCheckStartup())
                            {
                                LinuxCommand.Bash("shutdown -r now");
                            }
                        }
                      
                    }
                    else
                    {
                        //子设备硬重启
                        Logger.Warn("暂不支持子设备重启功能");
                    }

                }
                catch (Exception e)
                {
                    Logger.Warn("硬重启失败：" + e.Message);
                }
            }
        }

        private  bool LinuxCheckStartup()
        {
            return true;
        }
        
        /// <summary>
        /// windos检测是否自动运行SMDC
        /// </summary>
        /// <returns></returns>
        private bool WindowsCheckStartup()
        {
            // Reads the all-users Startup folder; Directory.GetFiles throws if the folder is
            // absent, and the hard-reboot catch logs that.
            string[] files = Directory.GetFiles(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\Startup");
            files.Any(t => t.StartsWith("SMDC运行环境") || t.StartsWith("MELLARIARun"));
            return true;
        }


        /// <summary>
        /// Only clears the flag, and both threads exit on their next check. Queued messages stay
        /// until the next Start replaces the queues.
        /// </summary>
        public void Stop()
        {
            IsStart = false;
        }

        /// <summary>
        /// Rereads the config on every call. It finds the DataLinks entry named WebAPILink and
        /// returns its LinkConfig.Port, and a missing file or missing entry throws.
        /// </summary>
        public int GetWebapiPort()
        {
            string dsfile = Path.Combine(Path.GetDirectoryName(_server.FileName), "DataService.scfg").Replace("\\", "/");
            if (!File.Exists(dsfile))
                throw new Exception("DataService.scfg配置文件不存在");
            var dataCfg = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(dsfile));
            var webapiCfg = dataCfg["DataLinks"].Where(t => t["Name"].ToString() == "WebAPILink").FirstOrDefault();
            if (webapiCfg == null)
                throw new Exception("WebApi配置信息不存在");
    
            // Port may be stored as a JSON number or a numeric string; 5000 and "5000" both give
            // 5000.
            return Convert.ToInt32(webapiCfg["LinkConfig"]["Port"]);

        }

    }

}
