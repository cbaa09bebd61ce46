/*
 * Keeps one shared MQTT client in static state. Init stores the broker address, client id and
 * optional credentials, and CreateMqttClient or CreateMqttClientWithTls builds and connects the
 * client once, then attaches the receive handler. Extension methods publish strings, JSON or bytes
 * through a client, either blocking on the result or reporting success to a callback. AddSubscribe
 * records each topic with its QoS and handler in a dictionary; the receive handler dispatches
 * incoming messages through that dictionary, and ReAddSubscribe re-sends the same subscriptions. A
 * second dictionary holds IOT response objects keyed by ID, and the ConnectTest overloads open and
 * close a separate throwaway client to probe a broker.
 */
using MQTTnet;
using MQTTnet.Formatter;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IOTService.Helper
{

    /// <summary>
    /// Mqtt.Net帮助类
    /// </summary>
    public static class MqttNetHelper
    {



        /// <summary>
        /// Shared client filled by CreateMqttClient or CreateMqttClientWithTls and cleared by
        /// Dispose. While it is non-null, both creators return it as it is and never reconnect it.
        /// </summary>
        public static IMqttClient _client = null;
        /// <summary>
        /// mqtt连接ip
        /// </summary>
        private static string _ip = "";
        /// <summary>
        /// mqtt连接端口
        /// </summary>
        private static int _port = 0;
        /// <summary>
        /// mqtt客户端ID
        /// </summary>
        private static string _clientId = string.Empty;
        /// <summary>
        /// mqtt服务端连接需要输入的用户名
        /// </summary>
        private static string _username = string.Empty;
        /// <summary>
        /// mqtt服务端连接需要输入的密码
        /// </summary>
        private static string _password = string.Empty;
        /// <summary>
        /// 是否有权限
        /// </summary>
        private static bool _hasAuth = false;
        /// <summary>
        /// 超时时间
        /// </summary>
        private static int _timeout = 20 * 1000;

        /// <summary>
        /// 心跳时间
        /// </summary>
        private static int _keepAlive = 30 * 1000;

        /// <summary>
        /// 是否已初始化
        /// </summary>
        private static bool _hasInit = false;
        /// <summary>
        /// 证书路径
        /// </summary>
        private static string _crtPath = string.Empty;


        /// <summary>
        /// 订阅topic回调集合
        /// </summary>
        private static Dictionary<string, Tuple<MqttQualityOfServiceLevel, MqttRecievedHandlerDelegate>> RecievedDictionary = new Dictionary<string, Tuple<MqttQualityOfServiceLevel, MqttRecievedHandlerDelegate>>();
        /// <summary>
        /// 收到主题消息的委托
        /// </summary>
        public delegate void MqttRecievedHandlerDelegate(string topic, string message, MqttQualityOfServiceLevel level);
        /// <summary>
        /// 重连事件的委托
        /// </summary>
        public delegate void ReconnectHandlerDelegate(IMqttClient client);
        /// <summary>
        /// 重连事件名称
        /// </summary>
        public static ReconnectHandlerDelegate ReconnectedHandler = null;
        /// <summary>
        /// 查询Iot用户信息和仪表数据字典<编号，返回消息对象>
        /// </summary>
        private static Dictionary<string, Model.IOTResponseModel> IOTResponses = new Dictionary<string, Model.IOTResponseModel>();


        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="clientId"></param>
        /// <param name="crtPath"></param>
        /// <param name="hasAuth"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static void Init(string ip, int port, string clientId, bool hasAuth = false, string username = "", string password = "", string crtPath = "")
        {
            // Only stores the values and connects nothing. Calling Init again after a client
            // exists leaves that client unchanged, because the creators skip building while
            // _client is non-null.
            _ip = ip;
            _port = port;
            _clientId = clientId;
            _hasAuth = hasAuth;
            _username = username;
            _password = password;
            _crtPath = crtPath;
            // CreateMqttClient and the parameterless ConnectTest check this flag; without it they
            // return null or false.
            _hasInit = true;
        }


        /// <summary>
        /// 获取mqtt客户端
        /// </summary>
        /// <returns></returns>
        public static IMqttClient GetMqttClient()
        {
            // Returns the current shared client without creating or connecting one, so it is null
            // before a creator has run or after Dispose.
            return _client;
        }

        /// <summary>
        /// 创建连接
        /// </summary>
        /// <returns></returns>
        public static IMqttClient CreateMqttClient()
        {
            // Before Init the address fields still hold their empty defaults, so no client is
            // built and the caller gets null.
            if (!_hasInit)
            {
                return null;
            }
            if (_client == null)
            {
                // The connect timeout here is fixed at 10 seconds. With clean session the broker
                // keeps no subscriptions from earlier sessions; RecievedDictionary keeps them
                // locally so ReAddSubscribe can send them again.
                var options = new MqttClientOptionsBuilder()
                .WithTcpServer(_ip, _port)
                    .WithClientId(_clientId)
                    .WithTimeout(TimeSpan.FromSeconds(10))
                    .WithCleanSession(true);
                // Credentials are added only when Init received hasAuth true; otherwise the stored
                // username and password are ignored.
                if (_hasAuth)
                {
                    options = options.WithCredentials(_username, _password);
                }
                var opt = options.Build();
                MqttClientFactory mqttFactory = new MqttClientFactory();

                // Assigned before connecting, so a failed connect still leaves a non-null _client,
                // and later calls return this same unconnected client.
                _client = mqttFactory.CreateMqttClient();

                try
                {

                    // Blocks the calling thread until the connect finishes or throws.
                    var connectResult = _client.ConnectAsync(opt).GetAwaiter().GetResult();
                    // A non-success result code does not throw; the broker's reason string is only
                    // logged.
                    if (connectResult.ResultCode == MqttClientConnectResultCode.Success)
                    {
                        Logger.Info("Mqtt连接成功，ServerAddress:" + _ip + ":" + _port);
                    }
                    else
                    {
                        string reason = connectResult.ReasonString;
                        Logger.Warn("Mqtt连接失败，ServerAddress:" + _ip + ":" + _port + "，原因:" + reason);
                    }
                }
                catch (Exception ex)
                {
                    // Connect exceptions are caught and logged, so the caller gets the client back
                    // either way and must check IsConnected itself.
                    Console.WriteLine(ex.Message);
                    Logger.Warn("Mqtt连接失败，ServerAddress:" + _ip + ":" + _port + "，原因:" + ex.Message);
                }
                // Handlers are attached after the connect attempt on both the success and the
                // failure paths.
                _client.ApplicationMessageReceivedAsync += Client_ApplicationMessageReceivedAsync;
                // The disconnect handler only logs; nothing here reconnects or restores
                // subscriptions.
                _client.DisconnectedAsync += _client_DisconnectedAsync;
                Logger.Info("Mqtt断开事件添加完成");
            }
            return _client;
        }

        private static Task _client_DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
        {
            // Logs the disconnect reason on a thread-pool task and hands that task back to the
            // library.
            return Task.Run(() =>
            {
                Logger.Warn($"Mqtt断开连接，原因：{arg.Reason}");
            });
        }
        /// <summary>
        /// 创建TLS连接
        /// </summary>
        /// <returns></returns>
        public static IMqttClient CreateMqttClientWithTls()
        {
            // Follows the same build-once rule as CreateMqttClient, but over TLS with certificate
            // files from a certs folder relative to the working directory. The connect timeout
            // comes from _timeout, which is 20,000 ms.
            if (_client == null)
            {
                // Loads the CA certificate and rebuilds it from its exported bytes; the validation
                // handler and the client certificate list both use it.
                var caCert = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile("certs/ca.crt");
                caCert = new System.Security.Cryptography.X509Certificates.X509Certificate(caCert.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert));
                // Client certificate with its private key, read from a PFX file and then
                // re-created from its serialized export.
                var clientCert = new System.Security.Cryptography.X509Certificates.X509Certificate2("certs/client.pfx", "client");
                clientCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(clientCert.Export(System.Security.Cryptography.X509Certificates.X509ContentType.SerializedCert));
                // Pins the MQTT protocol to 3.1.1 and the TLS handshake to SslProtocols.Tls.
                var optionsBilder = new MqttClientOptionsBuilder()
                .WithTcpServer(_ip, _port)
                    .WithClientId(_clientId)
                    .WithTimeout(TimeSpan.FromMilliseconds(_timeout))
                    .WithTlsOptions(tls => tls
                        .UseTls(true)
                        .WithAllowUntrustedCertificates(true)
                        .WithIgnoreCertificateChainErrors(true)
                        .WithIgnoreCertificateRevocationErrors(true)
                        .WithSslProtocols(System.Security.Authentication.SslProtocols.Tls)
                        .WithCertificateValidationHandler((o) =>
                        {
                            // If the platform reported no policy errors, the server certificate is
                            // accepted at once. Otherwise a chain is built against the CA loaded
                            // above.
                            if (o.SslPolicyErrors == SslPolicyErrors.None)
                            {
                                return true;
                            }
                            var caCert2 = new X509Certificate2(caCert);
                            var chain = new X509Chain();
                            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                            // Revocation is not checked and an unknown root is allowed, so the
                            // chain can complete through the CA that exists only in ExtraStore and
                            // not in the machine store.
                            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                            chain.ChainPolicy.ExtraStore.Add(caCert2);
                            // A missing server certificate, or a chain that fails to build,
                            // rejects the connection.
                            if (o.Certificate == null || !chain.Build(new X509Certificate2(o.Certificate)))
                            {
                                return false;
                            }
                            // The last chain element is the root. The server passes only if that
                            // root's thumbprint equals the loaded CA's, so a chain ending at any
                            // other root is refused.
                            var root = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
                            return root.Thumbprint == caCert2.Thumbprint;
                        })
                        .WithClientCertificates(new List<System.Security.Cryptography.X509Certificates.X509Certificate2>()
                    {
                        new X509Certificate2(caCert),
                        clientCert
                    }))
                    .WithCleanSession(true)
                    .WithProtocolVersion(MqttProtocolVersion.V311); ;
                // When hasAuth is set, username and password are sent in addition to the client
                // certificate.
                if (_hasAuth)
                {
                    optionsBilder = optionsBilder.WithCredentials(_username, _password);
                }
                var clientOption = optionsBilder.Build();


                _client = new MqttClientFactory().CreateMqttClient();

                // Waits on the continuation. If ConnectAsync faults, reading r.Result throws
                // inside it and Wait rethrows that as an AggregateException to the caller. _client
                // is already set by then, so the next call returns that client.
                _client.ConnectAsync(clientOption).ContinueWith(r =>
                {
                    if (r.Result.ResultCode == MqttClientConnectResultCode.Success)
                    {
                        Logger.Info("Mqtt连接成功，ServerAddress:" + _ip + ":" + _port);
                    }
                    else
                    {
                        // Logs the whole result's ToString rather than only its reason string.
                        var reason = r.Result.ToString();
                        Logger.Error("Mqtt连接失败，原因:" + reason);
                    }
                }).Wait();

                // Only the receive handler is attached here; the disconnect logger used by
                // CreateMqttClient is not.
                _client.ApplicationMessageReceivedAsync += Client_ApplicationMessageReceivedAsync;
            }
            return _client;
        }



        /// <summary>
        /// 发送消息：字符串
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool SendMsg(this IMqttClient client, string topic, string msg, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            // Blocking publish that returns true only when the library reports IsSuccess. A failed
            // result or any exception, including one from a null client, is logged and returned as
            // false instead of being thrown.
            try
            {
                var result = client.PublishStringAsync(topic, msg, level).GetAwaiter().GetResult();
                if (result.IsSuccess)
                {
                    return true;
                }
                Logger.Error("发送信息失败，原因：" + result.ToString());
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("发送信息报错，原因：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static void SendMsgAsync(this IMqttClient client, string topic, string msg, Action<bool> sendCompleted, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            try
            {
                // Starts the publish and returns at once. The callback later gets true only if the
                // task ran to completion with IsSuccess, and false if it faulted, was canceled or
                // reported failure.
                client.PublishStringAsync(topic, msg, level).ContinueWith(result =>
                {
                    // Status is checked first so that Result is never read on a faulted or
                    // canceled task, where reading it would throw.
                    if (result.Status == TaskStatus.RanToCompletion && result.Result.IsSuccess)
                    {
                        if (sendCompleted != null)
                        {
                            sendCompleted.Invoke(true);
                        }
                        return;
                    }

                    if (sendCompleted != null)
                    {
                        sendCompleted.Invoke(false);
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached only when starting the publish throws synchronously, for example with a
                // null client; the callback then gets false on the caller's thread.
                Logger.Error("发送信息报错，原因：" + ex.ToString());
                if (sendCompleted != null)
                {
                    sendCompleted.Invoke(false);
                }
            }
        }

        /// <summary>
        /// 发送消息(Json)
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static void SendJson(this IMqttClient client, string topic, object obj, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            // Serializes with Newtonsoft defaults. Unlike SendMsg this returns nothing, discards a
            // non-success result and lets publish exceptions reach the caller.
            string str = JsonConvert.SerializeObject(obj);
            client.PublishStringAsync(topic, str, level).GetAwaiter().GetResult();

        }

        /// <summary>
        /// 发送消息(Json)
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static void SendJsonAsync(this IMqttClient client, string topic, object obj, Action<bool> sendCompleted, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            // Serialization runs outside the try, so a serialization exception reaches the caller
            // and the callback is never invoked.
            string str = JsonConvert.SerializeObject(obj);
            try
            {
                // The callback follows the same completion rule as SendMsgAsync.
                client.PublishStringAsync(topic, str, level).ContinueWith(result =>
                {
                    if (result.Status == TaskStatus.RanToCompletion && result.Result.IsSuccess)
                    {
                        if (sendCompleted != null)
                        {
                            sendCompleted.Invoke(true);
                        }
                        return;
                    }

                    if (sendCompleted != null)
                    {
                        sendCompleted.Invoke(false);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error("发送信息报错，原因：" + ex.ToString());
                if (sendCompleted != null)
                {
                    sendCompleted.Invoke(false);
                }
            }
        }


        /// <summary>
        /// 发送消息：字节流
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="content"></param>
        public static void SendBinary(this IMqttClient client, string topic, byte[] content, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            // Blocking byte publish; the result is discarded and exceptions reach the caller.
            client.PublishBinaryAsync(topic, content, level).GetAwaiter().GetResult();
        }

        /// <summary>
        /// 发送消息：字节流
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="content"></param>
        public static void SendBinaryAsync(this IMqttClient client, string topic, byte[] content, Action<bool> sendCompleted, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            try
            {
                // Same completion handling as SendMsgAsync, applied to a byte payload.
                client.PublishBinaryAsync(topic, content, level).ContinueWith(result =>
                {

                    if (result.Status == TaskStatus.RanToCompletion && result.Result.IsSuccess)
                    {
                        if (sendCompleted != null)
                        {
                            sendCompleted.Invoke(true);
                        }
                        return;
                    }

                    if (sendCompleted != null)
                    {
                        sendCompleted.Invoke(false);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error("发送信息报错，原因：" + ex.ToString());
                if (sendCompleted != null)
                {
                    sendCompleted.Invoke(false);
                }
            }
        }


        /// <summary>
        /// 重新添加订阅
        /// </summary>
        public static void ReAddSubscribe()
        {
            // Sends a subscribe on the shared _client for every recorded topic with its stored
            // QoS. The returned tasks are not awaited, so failures are not seen here. _client must
            // be non-null.
            foreach (var item in RecievedDictionary)
            {
                _client.SubscribeAsync(item.Key, item.Value.Item1);
            }
        }


        /// <summary>
        /// 添加订阅
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="recievedHandler"></param>
        /// <param name="level"></param>
        public static void AddSubscribe(this IMqttClient client, string topic, MqttRecievedHandlerDelegate recievedHandler, MqttQualityOfServiceLevel level = MqttQualityOfServiceLevel.AtLeastOnce)
        {
            // With no connected client nothing is recorded, so ReAddSubscribe cannot restore this
            // topic later.
            if (client == null || !client.IsConnected)
            {
                Logger.Warn("Mqtt客户端连接服务器失败，无法添加订阅信息");
                return;
            }

            // One handler per topic: a second registration for the same topic is logged and
            // rejected, and the first handler and QoS stay in place.
            if (RecievedDictionary.ContainsKey(topic))
            {
                Logger.Error("topic处理逻辑已存在");
                return;
            }
            // The topic is recorded before the subscribe is sent. That subscribe is not awaited,
            // so the entry stays even if the broker refuses it.
            RecievedDictionary.Add(topic, new Tuple<MqttQualityOfServiceLevel, MqttRecievedHandlerDelegate>(level, recievedHandler));
            client.SubscribeAsync(topic, level);

        }

        /// <summary>
        /// 删除订阅
        /// </summary>
        /// <param name="client"></param>
        /// <param name="topic"></param>
        /// <param name="recievedHandler"></param>
        public static void DelRecivedHandler(this IMqttClient client, string topic, MqttRecievedHandlerDelegate recievedHandler)
        {
            // Removes by topic alone without comparing the handler argument, so whatever handler
            // is registered for the topic is dropped. An unknown topic does nothing.
            if (RecievedDictionary.ContainsKey(topic))
            {
                RecievedDictionary.Remove(topic);
                client.UnsubscribeAsync(topic);
            }
        }

        private static Task Client_ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs arg)
        {
            // Each incoming message is handled on its own thread-pool task.
            return Task.Run(() =>
            {
                // With no registered topics the message is dropped before its payload is decoded.
                if (RecievedDictionary.Keys.Count == 0)
                {
                    return;
                }

                string receivedTopic = arg.ApplicationMessage.Topic;
                // The payload is decoded as UTF-8 text before it reaches the handlers.
                string receivedPayLoad = Encoding.UTF8.GetString(arg.ApplicationMessage.Payload);
                MqttQualityOfServiceLevel receivedQOS = arg.ApplicationMessage.QualityOfServiceLevel;
                arg.AutoAcknowledge = true;


                // Matching uses plain string equality, not MQTT wildcard rules. A handler
                // registered under "sensor/+" is never called for an incoming "sensor/1", even
                // though the broker delivers it.
                foreach (string mqttTopic in RecievedDictionary.Keys)
                {
                    if (mqttTopic == receivedTopic)
                    {
                        // The handler runs on the pool thread; an exception it throws faults the
                        // task returned to the library.
                        RecievedDictionary[mqttTopic].Item2(receivedTopic, receivedPayLoad, receivedQOS);
                    }
                }
            });


        }

        /// <summary>
        /// 时间戳转换
        /// </summary>
        /// <param name="totalMilliseconds"></param>
        /// <returns></returns>
        public static DateTime GetTimeStampToDatetime(long totalMilliseconds)
        {
            // Counts from 1970-01-01 08:00 rather than midnight. For example, 0 gives 08:00:00 and
            // 3,600,000 gives 09:00:00 on that day. The result's Kind is Unspecified, and negative
            // input moves before the base.
            DateTime dt = new DateTime(1970, 1, 1, 8, 0, 0, 0);
            dt = dt.AddMilliseconds(totalMilliseconds);
            return dt;
        }

        #region IOT返回结果管理
        /// <summary>
        /// 添加查询IOT用户信息返回对象字典
        /// </summary>
        /// <param name="response"></param>
        public static bool AddIotResponse(Model.IOTResponseModel response)
        {
            // A duplicate ID returns false and leaves the existing entry untouched.
            if (IOTResponses.Keys.Contains(response.ID))
            {
                return false;
            }
            IOTResponses.Add(response.ID, response);
            return true;
        }

        public static bool DelIotResponse(string requestId)
        {
            // True only if an entry for requestId existed and was removed.
            return IOTResponses.Remove(requestId);
        }

        public static bool TryGetIotResponse(string requstId, out Model.IOTResponseModel response)
        {
            // Returns false, with response set to null, when the ID is not stored.
            return IOTResponses.TryGetValue(requstId, out response);
        }
        #endregion

        /// <summary>
        /// 释放客户端
        /// </summary>
        public static void Dispose()
        {
            // Blocks until the disconnect completes, then disposes the client and clears _client
            // so a creator builds a fresh one next time. Calling this while _client is null throws
            // NullReferenceException.
            _client.DisconnectAsync().Wait();
            _client.Dispose();
            _client = null;
        }

        /// <summary>
        /// 测试连接,来自系统配置文件的IP端口等信息
        /// </summary>
        /// <returns></returns>
        public static bool ConnectTest()
        {
            if (!_hasInit)
            {
                Logger.Error("Mqtt连接测试失败，没有初始化mqtt配置信息");
                return false;
            }
            // Uses the Init settings, but on a separate client with a 5-second timeout; the shared
            // _client is left untouched.
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(_ip, _port)
                .WithClientId(_clientId)
                .WithTimeout(TimeSpan.FromSeconds(5))
                .WithCleanSession(true);
            if (_hasAuth)
            {
                options = options.WithCredentials(_username, _password);
            }
            var opt = options.Build();
            IMqttClient client = new MqttClientFactory().CreateMqttClient();
            try
            {
                var result = client.ConnectAsync(opt).GetAwaiter().GetResult();
                if(result.ResultCode== MqttClientConnectResultCode.Success)
                {
                    Logger.Info("Mqtt连接测试成功，ServerAddress:" + _ip + ":" + _port);
                    return true;
                }
                else
                {
                    string reason = result.ReasonString;
                    Logger.Warn("Mqtt连接测试失败，ServerAddress:" + _ip + ":" + _port + "，原因:" + reason);
                    return false;
                }    

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Logger.Warn("Mqtt连接测试失败，ServerAddress:" + _ip + ":" + _port + "，原因:" + ex.Message);
                // Logs the full exception in addition to the warning above.
                Logger.Exception(ex);
                return false;
            }
            finally
            {
                // Runs on every path, so the test client is always disconnected and disposed, even
                // after a failed connect.
                client.DisconnectAsync().Wait();
                client.Dispose();
            }
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="clientId"></param>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool ConnectTest(string ip, int port, string clientId, string username, string pwd)
        {
            // Takes its settings as arguments and needs no Init; credentials are always sent,
            // whatever values they hold.
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(ip, port)
                .WithClientId(clientId)
                .WithTimeout(TimeSpan.FromSeconds(5))
                .WithCleanSession(true)
                .WithCredentials(username, pwd)
                .Build();
            IMqttClient client = new MqttClientFactory().CreateMqttClient();
            try
            {
                var result = client.ConnectAsync(options).GetAwaiter().GetResult();
                if (result.ResultCode == MqttClientConnectResultCode.Success)
                {
                    Logger.Info("Mqtt连接测试成功，ServerAddress:" + ip + ":" + port);
                    return true;
                }
                else
                {
                    string reason = result.ReasonString;
                    Logger.Warn("Mqtt连接测试失败，ServerAddress:" + ip + ":" + port + "，原因:" + reason);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Logger.Warn("Mqtt连接测试失败，ServerAddress:" + ip + ":" + port + "，原因:" + ex.Message);
                Logger.Warn(ex.ToString());
                return false;
            }
            finally
            {
                client.DisconnectAsync().Wait();
                client.Dispose();
            }
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="clientId"></param>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool ConnectTest(string ip, int port, string clientId, string username, string pwd,out string msg)
        {
            // Same as the previous overload but also returns a readable result. msg is assigned on
            // every return path, as an out parameter must be.
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(ip, port)
                .WithClientId(clientId)
                .WithTimeout(TimeSpan.FromSeconds(5))
                .WithCleanSession(true)
                .WithCredentials(username, pwd)
                .Build();
            IMqttClient client = new MqttClientFactory().CreateMqttClient();
            try
            {
                var result = client.ConnectAsync(options).GetAwaiter().GetResult();
                if (result.ResultCode == MqttClientConnectResultCode.Success)
                {
                    Logger.Info("Mqtt连接测试成功，ServerAddress:" + ip + ":" + port);
                    msg = $"Mqtt连接测试成功，ServerAddress:{ip}:{port}";
                    return true;
                }
                else
                {
                    string reason = result.ReasonString;
                    Logger.Warn("Mqtt连接测试失败，ServerAddress:" + ip + ":" + port + "，原因:" + reason);
                    msg = $"Mqtt连接测试失败，ServerAddress:{ip}:{port}，原因:{reason}";
                    return false;
                }    
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Logger.Warn("Mqtt连接测试失败，ServerAddress:" + ip + ":" + port + "，原因:" + ex.Message);
                Logger.Warn(ex.ToString());
                msg = $"Mqtt连接测试失败，ServerAddress:{ip}:{port}，原因:{ex.Message}";
                return false;
            }
            finally
            {
                client.DisconnectAsync().Wait();
                client.Dispose();
            }
        }
    }
}
