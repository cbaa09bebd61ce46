/*
 * Serves requests from the peer over the socket server. Start subscribes to the server's messages
 * and then starts it. Each message needs headers and a legal sender; a "GrubTest" message is
 * answered with base state headers. The handler key in the headers picks a registered
 * IRequestHandle whose response is sent back, and messages with no matching handler are raised
 * through MessageRecevied. Each accepted message stores its session id and time, which IsConnected
 * and LastRequestTime read, and handler work runs on thread-pool tasks, so replies can go out in
 * any order.
 */
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZALVIRIO.SCADA.Common;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.RDDC.Engine
{

    public class Grub : IGrub
    {
        #region Fields
        private readonly SocketServer _socketServer;

        /// <summary>
        /// 会话Id
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// 最后一次收到请求时间
        /// </summary>
        private DateTime _lastRequestTime;

        const int _timeout = 60000;

        private ServiceManager _serviceManager;

        private readonly IContainer _container;

        private readonly Dictionary<string, IRequestHandle> _requestHandleDictionary;

        #endregion

        
        /// <summary>
        /// 收到请求
        /// </summary>
        public event EventHandler<MessageArgs> MessageRecevied;

        /// <summary>
        /// 获取最后一次收到的请求时间
        /// </summary>
        public DateTime LastRequestTime
        {
            get
            {
                return _lastRequestTime;
            }
        }

        /// <summary>
        /// 触发收到消息事件
        /// </summary>
        /// <param name="messageArgs"></param>
        private void FireMessageRecevied(MessageArgs messageArgs)
        {
            MessageRecevied?.Invoke(this, messageArgs);
        }

                     
        public SocketServer SocketServer
        {
            get
            {
                return _socketServer;
            }
        }

        public Grub(SocketServer socketServer, object serviceManager, IContainer container,IEnumerable<IRequestHandle> requestHandles)
        {
            _socketServer = socketServer;
            // Must be a ServiceManager, because AddBaseInfoHeaders reads its RDDCState and
            // ClientGrub.
            _serviceManager = serviceManager as ServiceManager;
            _container = container;
            // Handler keys must be unique, since ToDictionary throws ArgumentException on a
            // duplicate Key.
            _requestHandleDictionary = requestHandles.ToDictionary(item => item.Key);
        }


        public void Start()
        {
            // Subscribes before starting, so the first messages already have a listener.
            Listen();
            _socketServer.Start();
        }


        public void Stop()
        {
            UnListen();
            _socketServer.Stop();
            // With the session id cleared, IsConnected reports false until a new accepted message
            // arrives.
            _sessionId = null;
        }


        public bool IsConnected()
        {
            // Reads the last accepted session; if the lookup finds none, the result is false.
            return _socketServer.GetSessionByID(_sessionId)?.Connected ?? false;
        }


        public void Listen()
        {
            _socketServer.MessageRecevied += _socketServer_MessageRecevied;
        }

        /// <summary>
        /// The ack gets its own dictionary, so adding ack headers leaves the request's headers,
        /// which the handler task also reads, unchanged.
        /// </summary>
        private Dictionary<string, string> Copy(Dictionary<string, string> originalHeaders)
        {
            var headers = new Dictionary<string, string>();

            foreach (var header in originalHeaders)
            {
                headers.Add(header.Key, header.Value);
            }

            return headers;
        }

        /// <summary>
        /// The peer's ClientGrub.CheckIfStateSame compares RDDCState and IsConnected ("True" or
        /// "False") from these headers with its own state.
        /// </summary>
        private void AddBaseInfoHeaders(Dictionary<string, string> ackHeaders)
        {
            if(ackHeaders == null)
            {
                return;
            }

            ackHeaders["DefaultPrimary"] = Convert.ToString(_container.Settings.ProvidedServices.DefaultPrimary);
            
            ackHeaders["CanTwoPrimaryServices"] = Convert.ToString(_container.Settings.ProvidedServices.CanTwoPrimaryServices);

            ackHeaders["RDDCState"] = Convert.ToString(_serviceManager.RDDCState);

            ackHeaders["IsConnected"] = Convert.ToString(_serviceManager.ClientGrub.IsConnected());
        }

 
        /// <summary>
        /// 收到消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _socketServer_MessageRecevied(object sender, MessageArgs e)
        {
            var headers = e.SocketMessage.Headers;

            if (headers == null)
            {
                return;
            }

            if(!CheckLegalConnect(e))
            {
                return;
            }

            // The ack goes out on its own task, and the message still continues to the handler
            // lookup below.
            if (EngineHelper.IsBaseHeadersEqual(headers, "GrubTest"))
            {
                Task.Factory.StartNew(() =>
                {
                    var ackHeaders = Copy(headers);
                    ackHeaders["Base_ACK"] = "Grub_ACk";
                    AddBaseInfoHeaders(ackHeaders);
                    SendWithHeaders(e.AppSession, ackHeaders, null);
                });          
            }

            string handle, command;
            // A null handle, or one with no registered handler, sends the message to
            // MessageRecevied listeners instead.
            EngineHelper.TryGetHanlerValue(headers, out handle, out command);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (handle != null && _requestHandleDictionary.TryGetValue(handle, out IRequestHandle requestHandle))
                    {
                        var response = requestHandle.HandleRequest(this, new RequestData(e,command,headers));

                        var body = response?.Body;

                        // A null response, or one marked IsResponse, is answered with the request
                        // headers and the body (null for a null response); any other response
                        // sends nothing.
                        if (response == null || response.IsResponse)
                        {
                            SendWithHeaders(e.AppSession, headers, body);
                        }

                        // Messages whose handle is PUB_SUBSCRIBE_Handle or whose command is
                        // GetSubscribedMessage_Command are left out of the log.
                        if (handle != "PUB_SUBSCRIBE_Handle" && command != "GetSubscribedMessage_Command")
                        {
                            _container.Monitor.Record($"Grub ACK {handle} {command}");
                        }
                    }
                    else
                    {
                        FireMessageRecevied(e);
                    }
                }
                catch (Exception ex)
                {
                    // A throwing handler still answers, with the exception text as the body under
                    // the request headers.
                    SendWithHeaders(e.AppSession, headers, ex.ToString());
                    _container.Monitor.Record(ex.ToString());
                }
            });

            // Runs right away on the receiving thread, before the tasks above finish.
            SetSessionId(e.AppSession.SessionID);
        }

        /// <summary>
        /// Send errors are logged and not rethrown, so a failed reply never breaks the caller.
        /// </summary>
        public void SendWithHeaders(MyAppSession appSession, Dictionary<string , string> headers ,string content)
        {
            try
            {
                appSession.SendWithHeaders(headers, content);
            }
            catch (Exception ex)
            {
                _container.Monitor.Record(ex.ToString());
            }
        }


        /// <summary>
        /// 设置会话Id
        /// </summary>
        /// <param name="sessionId"></param>
        private void SetSessionId(string sessionId)
        {
            _sessionId = sessionId;
            _lastRequestTime = DateTime.Now;
        }

 
        public void UnListen()
        {
            _socketServer.MessageRecevied -= _socketServer_MessageRecevied;
        }

        /// <summary>
        /// Both checks must hold. The LocalIP header must equal the first configured remote IP as a
        /// string, and the socket's actual address must parse-equal any configured remote IP.
        /// Example: with remote IPs A and B, a message from A with header "A" passes, but one from
        /// B with header "B", or from A with no header, is rejected and logged.
        /// </summary>
        private bool CheckLegalConnect(MessageArgs e)
        {
            e.SocketMessage.Headers.TryGetValue("LocalIP", out string remoteIP);

            var remoteIPs = _container?.Settings?.Communication?.Remote?.IPs;
            var remoteEndPoint = e.AppSession?.RemoteEndPoint;
            var remoteAddress = remoteEndPoint?.Address;

            var fromRemote = remoteAddress != null && remoteIPs != null &&
                remoteIPs.Any(ip => IPAddress.TryParse(ip, out var parsed) && parsed.Equals(remoteAddress));

            if(remoteIP != _container?.Settings?.Communication?.Remote?.IPs[0] || !fromRemote)
            {
                _container.Monitor.Record($"Rddc Third party intrude,RemoteEndPoint:{remoteEndPoint?.ToString() ?? remoteIP}");

                return false;          
            }

            return true;  
        }

    }
}
