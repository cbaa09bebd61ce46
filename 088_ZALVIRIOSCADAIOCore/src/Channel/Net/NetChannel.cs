/*
 * Wraps a network connection as a Channel. It holds a local and a remote NetConfig, turns them
 * into IP endpoints in Init, and picks a TCP or UDP server or client handler. The choice depends
 * on the protocol and on the remote side's role: a remote client makes this side a server, and a
 * remote server makes it a client. Open, Close, Read and Write delegate to that handler and update
 * IsRunning and Status, while the handler's DataReceived is forwarded to OnDataArrived. Init must
 * run before Open, because Open fails while no handler exists; Exit drops the handler so a later
 * Init can build a new one.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Monitor;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    public class NetChannel : Channel
    {
        /// <summary>
        /// Combines the type's full name with the assembly's manifest module file name, separated
        /// by a comma; the setter lets a stored value replace it.
        /// </summary>
        public override string ClassType { get;   set; } = typeof(NetChannel).FullName + "," + typeof(NetChannel).Assembly.ManifestModule.Name;

        /// <summary>
        /// Local side settings; when assigned through LocalConfig they are flagged IsLocalConfig,
        /// so their Ip and Port setters decide whether a fixed local address or port is used.
        /// </summary>
        private NetConfig _localExConfig = null;
        private NetConfig _remoteExConfig = null;
        /// <summary>
        /// Set by InitIpEndPoints, possibly by the UDP client branch of Init, and refreshed from
        /// the socket after a successful open.
        /// </summary>
        private IPEndPoint _localIpEndPoint = null;
        private IPEndPoint _remoteIpEndPoint = null;

        [JsonIgnore]
        public IPEndPoint LocalIpEndPoint
        {
            get { return _localIpEndPoint; }
        }

        [JsonIgnore]
        public IPEndPoint RemoteIpEndPoint
        {
            get { return _remoteIpEndPoint; }
        }

        public override ChannelExConfig LocalConfig
        {
            // The lazily created default is a Client config that is not flagged IsLocalConfig, so
            // IsUseLocalIp and IsUseLocalPort stay false and no local endpoint is built from it.
            get { return _localExConfig ??(_localExConfig = new NetConfig{Role = NetRole.Client}); }
            set
            {
                // A value that is not a NetConfig leaves the field null, so the next get creates
                // the default client config.
                _localExConfig = value as NetConfig;
                if (_localExConfig != null)
                    _localExConfig.IsLocalConfig = true;
            }
        }

        public override ChannelExConfig RemoteConfig
        {
            get { return _remoteExConfig ?? (_remoteExConfig = new NetConfig());}
            set
            {
                // Reassigning the same instance is ignored, so roles and EnableShared are not
                // recomputed.
                if (_remoteExConfig != null && _remoteExConfig == value)
                    return;

                var remoteConfig = value as NetConfig;
                // Values that are not a NetConfig are ignored and the previous remote config
                // stays.
                if (remoteConfig == null)
                    return;

                _remoteExConfig = remoteConfig;
                _remoteExConfig.IsLocalConfig = false;

                // A missing local config is created with the remote protocol, but it is not
                // flagged IsLocalConfig.
                if (_localExConfig == null)
                {
                    _localExConfig = new NetConfig { ProtocolType = _remoteExConfig.ProtocolType };
                }

                // Roles are mirrored: a remote Client makes this side a Server that is not shared,
                // and a remote Server makes it a shared Client. Any other role leaves both values
                // unchanged.
                switch (remoteConfig.Role)
                {
                    case NetRole.Client:
                        _localExConfig.Role = NetRole.Server;
                        EnableShared = false;
                        break;
                    case NetRole.Server:
                        _localExConfig.Role = NetRole.Client;
                        EnableShared = true;
                        break;
                }
            }
        }

        /// <summary>
        ///  是否已连接
        /// </summary>
        [JsonIgnore]
        public override bool IsConnected
        {
            // False while no handler has been built.
            get { return NetHandler?.IsConnected??false; }
        }

        /// <summary>
        ///  可用字节数
        /// </summary>
        [JsonIgnore]
        public override int Available
        {
            get { return NetHandler?.Available??0; }
        }

        [JsonIgnore]
        public NetHandler NetHandler { get; private set; }


        #region override

        /// <summary>
        ///  初始化，做一些预加工操作
        /// </summary>
        public override void Init()
        {
            // Needs a remote config and builds only one handler; calling it again while a handler
            // exists does nothing.
            if (_remoteExConfig == null || NetHandler!=null)
                return;
            // If the remote address cannot be resolved, no handler is made, so later Open calls
            // fail.
            if (!InitIpEndPoints())
                return;
            if (_localExConfig == null)
                _localExConfig = new NetConfig { ProtocolType = _remoteExConfig.ProtocolType };
            // The local protocol is always overwritten with the remote one, so both sides agree on
            // TCP or UDP.
            _localExConfig.ProtocolType = _remoteExConfig.ProtocolType;
            // Protocol types other than TCP and UDP leave NetHandler null.
            switch (_localExConfig.ProtocolType)
            {
                case ProtocolType.Tcp:
                {
                    if (_remoteExConfig.Role == NetRole.Client)
                    {
                        //如果作为服务端
                        NetHandler = new TcpServerHandler(_localIpEndPoint, _remoteIpEndPoint);
                    }
                    else if (_remoteExConfig.Role == NetRole.Server)
                    {
                        //如果作为客户端
                        NetHandler = new TcpClientHandler(_localIpEndPoint,_remoteIpEndPoint);
                    }
                }
                    break;
                case ProtocolType.Udp:
                {
                    if (_remoteExConfig.Role == NetRole.Client)
                    {
                        //如果作为服务端
                        NetHandler = new UdpServerHandler(_localIpEndPoint, _remoteIpEndPoint);
                    }
                    else if (_remoteExConfig.Role == NetRole.Server)
                    {
                        //如果作为客户端
                        if (_localIpEndPoint == null)
                        {
                            // A UDP client with no fixed local endpoint is bound to this host's
                            // first IPv4 address and the local config's Port, which is 0 when
                            // never set.
                            var defaultIpAddress = NetHelper.GetDefaultAddress();
                            _localIpEndPoint = new IPEndPoint(defaultIpAddress, _localExConfig.Port);
                        }
                        NetHandler = new UdpClientHandler(_localIpEndPoint, _remoteIpEndPoint);
                    }
                }
                    break;
            }
            // The back-link lets the handler reach this channel, for example to find the
            // DAQManager when a session must be removed.
            if (NetHandler != null)
            {
                NetHandler.DataReceived += NetDataRecived;
                NetHandler.Channel = this;
            }

        }

        /// <summary>
        /// Forwards the handler's empty EventArgs unchanged to the channel's arrival notification.
        /// </summary>
        private void NetDataRecived(object sender, EventArgs e)
        {
            OnDataArrived(e);
        }

        /// <summary>
        /// Builds the local endpoint only when the local config has a nonzero port and is flagged
        /// local. It then resolves the remote address: an empty Ip means this host's default
        /// address, and a name goes through DNS. Returns false only when no remote address is
        /// found.
        /// </summary>
        private bool InitIpEndPoints()
        {
            if (_localExConfig != null && _localExConfig.IsUseLocalPort)
            {
                IPAddress.TryParse(_localExConfig.Ip, out var addressTemp);
                // IsUseLocalIp is true only for a non-blank local Ip, so a blank Ip falls back to
                // the host's default IPv4 address.
                var ipAddress = _localExConfig.IsUseLocalIp? addressTemp : NetHelper.GetDefaultAddress();
                _localIpEndPoint = new IPEndPoint(ipAddress, _localExConfig.Port);
            }
            else
            {
                _localIpEndPoint = null;
            }
            var endPointAddress = string.IsNullOrEmpty( _remoteExConfig.Ip)? NetHelper.GetDefaultAddress():NetHelper.ResolveIp(_remoteExConfig.Ip);
            if (endPointAddress == null)
                return false;
            var remotePoint = new IPEndPoint(endPointAddress, _remoteExConfig.Port);
            _remoteIpEndPoint = remotePoint;
            return true;
        }

        /// <summary>
        ///  Open之前执行的操作
        /// </summary>
        public override void BeforeOpen()
        {
            // Resets the status before each open attempt; Open then sets Normal or Failure.
            Status = ChannelStatus.UnKnown;
        }

        /// <summary>
        ///  连接
        /// </summary>
        public override InvokeResult Open()
        {
            // Fails when Init has not built a handler.
            if (NetHandler == null)
                return new InvokeResult {IsSuccess = false};
            var result = NetHandler.Start();
            if (result.IsSuccess)
            {
                IsRunning = true;
                Status = ChannelStatus.Normal;
                // Replaces the configured endpoint with the one the socket really uses, so
                // LocalIpEndPoint shows the actual address and port.
                if (NetHandler.Socket != null)
                    _localIpEndPoint = NetHandler.Socket.LocalEndPoint as IPEndPoint;
            }
            else
            {
                Status = ChannelStatus.Failure;
            }
            return result;
        }

        /// <summary>
        /// Packs the caller's callback and state into a two-element array for OpenCallback to
        /// recover. The handler's immediate result is returned as is.
        /// </summary>
        public override InvokeResult BeginOpen(AsyncCallback callback, object state)
        {
            if (NetHandler == null)
                return new InvokeResult { IsSuccess = false };
            return NetHandler.BeginStart(OpenCallback,new object[]{callback,state});
        }

        /// <summary>
        /// Expects AsyncState to be a pair: a result first, then the [callback, state] array from
        /// BeginOpen; anything else is ignored. It calls the caller's callback with a
        /// ConnectAsyncResult holding [result, caller state], the same shape
        /// SerialChannel.BeginOpen uses.
        /// </summary>
        private void OpenCallback(IAsyncResult ar)
        {
            if (!(ar.AsyncState is object[] states) || states.Length<2)
                return;
            var result = states[0];
            var innerStates = states[1] as object[];
            // Success is judged by the handler's connection state, not by the async result.
            if (NetHandler.IsConnected)
            {
                IsRunning = true;
                Status = ChannelStatus.Normal;
                _localIpEndPoint = NetHandler.Socket.LocalEndPoint as IPEndPoint;
            }
            else
                Status = ChannelStatus.Failure;
            (innerStates[0] as AsyncCallback)?.Invoke(new ConnectAsyncResult(new []{result,innerStates[1]}));
        }

        /// <summary>
        ///  关闭
        /// </summary>
        public override InvokeResult Close()
        {
            if (NetHandler == null)
                return new InvokeResult { IsSuccess = false };
            // IsRunning is cleared only when the stop succeeds, but Status returns to UnKnown
            // either way.
            var result = NetHandler.Stop();
            if (result.IsSuccess)
            {
                IsRunning = false;
            }
            Status = ChannelStatus.UnKnown;
            return result;
        }

        /// <summary>
        ///  Close之后执行的操作
        /// </summary>
        public override void AfterClose()
        {
        }

        /// <summary>
        /// 释放或关联的非托管资源，附加的清理操作
        /// </summary>
        public override void Exit()
        {
            if (NetHandler != null)
            {
                // Unsubscribing first means the dropped handler no longer raises arrivals into
                // this channel.
                NetHandler.DataReceived -= NetDataRecived;
                NetHandler = null;
            }
        }

        /// <summary>
        /// 从数据通道读取数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public override int Read(byte[] buffer, int offset, int size)
        {
            if (NetHandler == null)
            {
                return 0;
            }
            // The monitor receives the whole buffer, not only the bytes this call filled.
            var result = NetHandler.Receive(buffer, offset, size);
            Owner?.ChannelMonitorData(DataOrientation.Receive, buffer);
            return result;
        }

        /// <summary>
        /// 将数据写入数据通道
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override InvokeResult Write(byte[] data)
        {
            if (NetHandler == null)
            {
                return new InvokeResult { IsSuccess = false };
            }
            // The data is reported to the monitor before it is sent, so it is recorded even if the
            // send fails.
            Owner?.ChannelMonitorData(DataOrientation.Send,data);
            return NetHandler.Send(data);
        }

        /// <summary>
        /// Lets the handlers, which hold a reference to this channel, raise the channel's failure
        /// notification with empty arguments.
        /// </summary>
        internal void OnFailed()
        {
            OnFailed(EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// 返回通道标识
        /// </summary>
        /// <returns></returns>
        public override string SharedKey()
        {
            var sb = new StringBuilder();
            var desConfig = LocalConfig as NetConfig;
            if (desConfig != null)
            {
                sb.Append(desConfig.ToString());
            }
            var remoteConfig = RemoteConfig as NetConfig;
            if (remoteConfig != null)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(remoteConfig.ToString());
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            var remoteConfig = (NetConfig)RemoteConfig;
            var localConfig = (NetConfig)LocalConfig;
            var remote = remoteConfig.Ip;
            if (!string.IsNullOrEmpty(remote) && remoteConfig.Port != 0)
            {
                remote = $"{remote}:{remoteConfig.Port}";
            }
            var local = localConfig.Ip;
            if (!string.IsNullOrEmpty(local) && localConfig.Port != 0)
            {
                local = $"{local}:{localConfig.Port}";
            }
            var result = $"{Name},{remote},{local},{remoteConfig.Role},{remoteConfig.ProtocolType},{Description}";
            while (result.Contains(",,"))
            {
                result = result.Replace(",,", ",");
            }
            while (result.EndsWith(","))
            {
                result = result.Remove(result.Length - 1,1);
            }
            return result;
        }
    }
}
