using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.SuperSocket;

namespace ZALVIRIO.SCADA.Tests
{
    /// <summary>
    /// The configuration tool's side of the gateway's RPC link on 127.0.0.1:7668.
    /// </summary>
    public sealed class RpcPeer : IDisposable
    {
        private readonly SocketClient _client = new SocketClient(new SocketClientConfig { Ip = "127.0.0.1", Port = 7668 });
        private readonly ConcurrentDictionary<string, TaskCompletionSource<JObject>> _replies = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();

        public RpcPeer()
        {
            _client.MessageRecevied += (s, e) =>
            {
                if (e.AppMessage.Content == SocketServer.WelcomeMessage) return;
                var reply = JObject.Parse(e.AppMessage.Content);
                _replies.GetOrAdd((string)reply["RequestId"], _ => new TaskCompletionSource<JObject>()).TrySetResult(reply);
            };
            Assert.True(SpinWait.SpinUntil(() => _client.Connect(), 30000), "the agent's RPC port");
        }

        public JObject Call(string method, object[] paras, string token = null)
        {
            var id = Guid.NewGuid().ToString("N");
            var waiter = _replies.GetOrAdd(id, _ => new TaskCompletionSource<JObject>());
            _client.Send(new
            {
                RequestId = id,
                RpcPara = new { MethodName = method, Paras = paras, Headers = token == null ? null : new { TokenId = token } }
            });
            Assert.True(waiter.Task.Wait(15000), "no reply to " + method);
            return waiter.Task.Result;
        }

        public void Dispose()
        {
            _client.DisConnect();
        }
    }
}
