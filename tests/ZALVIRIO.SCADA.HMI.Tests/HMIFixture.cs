using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.HMI.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, IO with a Simulator device, HMI with the runner demo's
    /// Modules/HMI.scfg) as the runner does: working directory at the program's files (Web/,
    /// microApp/), ServerHost.LoadProject, Init, Start. The HMI ports are ones the test picks.
    /// </summary>
    internal sealed class HMIFixture : IDisposable
    {
        public IProject Project { get; private set; }
        public int UiPort { get; } = FreePort();
        public int WsPort { get; } = FreePort();
        public int AppPort { get; } = FreePort();

        public static HMIFixture Start()
        {
            var run = new HMIFixture();
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "hmitest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var hmiFile = Path.Combine(dir, "Modules", "HMI.scfg");
            var hmi = JObject.Parse(File.ReadAllText(hmiFile));
            hmi["IP"] = "127.0.0.1";
            hmi["UIPort"] = run.UiPort;
            hmi["WebSocketPort"] = run.WsPort;
            hmi["HMIServers"][0]["Port"] = run.AppPort;
            File.WriteAllText(hmiFile, hmi.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            run.Project = host.LoadProject(Path.Combine(dir, "HMI.sproj"));
            Assert.NotNull(run.Project);
            run.Project.Init();
            Assert.True(run.Project.Start());
            return run;
        }

        public void Dispose()
        {
            Project?.Stop();
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try
                {
                    if (condition())
                        return true;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// A websocket client on the tag websocket; received text messages are queued.
        /// </summary>
        public WsClient Connect()
        {
            WsClient client = null;
            Assert.True(WaitFor(() =>
            {
                var ws = new ClientWebSocket();
                ws.ConnectAsync(new Uri($"ws://127.0.0.1:{WsPort}/"), CancellationToken.None).Wait(2000);
                if (ws.State != WebSocketState.Open)
                    return false;
                client = new WsClient(ws);
                return true;
            }), "tag websocket accepts a connection");
            return client;
        }
    }

    internal sealed class WsClient : IDisposable
    {
        private readonly ClientWebSocket _ws;
        private readonly BlockingCollection<string> _received = new BlockingCollection<string>();

        public WsClient(ClientWebSocket ws)
        {
            _ws = ws;
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
        }

        private void ReceiveLoop()
        {
            var buffer = new byte[64 * 1024];
            try
            {
                while (_ws.State == WebSocketState.Open)
                {
                    using (var ms = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = _ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                            ms.Write(buffer, 0, result.Count);
                        } while (!result.EndOfMessage);
                        if (result.MessageType == WebSocketMessageType.Close)
                            break;
                        _received.Add(Encoding.UTF8.GetString(ms.ToArray()));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            _ws.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        /// <summary>
        /// The next received message that matches, or null after ms.
        /// </summary>
        public string Next(Func<string, bool> match, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (true)
            {
                var left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (left <= 0 || !_received.TryTake(out var text, left))
                    return null;
                if (match(text))
                    return text;
            }
        }

        public JObject NextJson(Func<JObject, bool> match, int ms = 5000)
        {
            var text = Next(t => t.StartsWith("{") && match(JObject.Parse(t)), ms);
            return text == null ? null : JObject.Parse(text);
        }

        /// <summary>
        /// topic_data items for the key, read for ms.
        /// </summary>
        public JToken[] TopicData(string key, int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            var items = new System.Collections.Generic.List<JToken>();
            while (DateTime.Now < end)
            {
                var msg = NextJson(j => (string)j["desc"] == "topic_data", (int)Math.Max(1, (end - DateTime.Now).TotalMilliseconds));
                if (msg != null)
                    items.AddRange(msg["data"].Where(d => (string)d["key"] == key));
            }
            return items.ToArray();
        }

        public void Dispose()
        {
            try
            {
                _ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "done", CancellationToken.None).Wait(1000);
            }
            catch (Exception)
            {
            }
            _ws.Dispose();
        }
    }
}
