using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway.Monitor
{
    /// <summary>
    /// The runtime's side of the link to the listener's MonitorRun (127.0.0.1, RunnerMonitorPort):
    /// one shared socket client that calls a listener method by name and waits for its reply.
    /// </summary>
    public static class MonitorHelper
    {
        private const int ReplyTimeout = 10000;

        private static readonly object _lock = new object();
        private static readonly ConcurrentDictionary<string, TaskCompletionSource<Response<object>>> _pending =
            new ConcurrentDictionary<string, TaskCompletionSource<Response<object>>>();
        private static SocketClient _client;

        public static SocketClient GetSocketClientInstance()
        {
            lock (_lock)
            {
                if (_client == null)
                {
                    _client = new SocketClient(new SocketClientConfig { Ip = "127.0.0.1", Port = DefaultPortInfos.RunnerMonitorPort, IsLongConnection = true });
                    _client.MessageRecevied += Client_MessageRecevied;
                }
                return _client;
            }
        }

        /// <summary>
        /// Calls the listener's method and returns its answer read as T; default when the listener
        /// cannot be reached, does not answer in time or answers with an error.
        /// </summary>
        public static T ExecRemoteMethod<T>(string methodName, object[] args = null)
        {
            var client = GetSocketClientInstance();
            if (!client.IsConnected && !client.Connect())
            {
                return default(T);
            }

            var request = new RpcRequest
            {
                RequestId = Guid.NewGuid().ToString("N"),
                RpcPara = new RpcPara { MethodName = methodName, Paras = args ?? new object[0] }
            };
            var waiter = new TaskCompletionSource<Response<object>>();
            _pending[request.RequestId] = waiter;
            try
            {
                client.Send(request);
                if (!waiter.Task.Wait(ReplyTimeout) || !waiter.Task.Result.IsSuccess)
                {
                    return default(T);
                }
                var data = waiter.Task.Result.Data;
                return data == null ? default(T) : JsonHelper.JsonDeserialize<T>(JsonHelper.JsonSerialize(data));
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.Message);
                return default(T);
            }
            finally
            {
                _pending.TryRemove(request.RequestId, out _);
            }
        }

        /// <summary>
        /// Asks the listener to run one of its runner commands (StartRun, StopRun, RestartRun).
        /// </summary>
        public static InvokeMessage ExecuteMethod(string methodName, string reason)
        {
            return ExecRemoteMethod<InvokeMessage>(methodName, new object[] { reason });
        }

        private static void Client_MessageRecevied(object sender, MessageArgs e)
        {
            var content = e.AppMessage?.Content;
            if (string.IsNullOrEmpty(content) || content == SocketServer.WelcomeMessage)
            {
                return;
            }
            try
            {
                var response = e.AppMessage.GetObject<Response<object>>();
                if (response?.RequestId != null && _pending.TryGetValue(response.RequestId, out var waiter))
                {
                    waiter.TrySetResult(response);
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.Message);
            }
        }
    }
}
