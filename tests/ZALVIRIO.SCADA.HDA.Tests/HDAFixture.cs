using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.HDA.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, IO with a Simulator device, HDA, DataService WebAPI)
    /// as the runner does: working directory at the program's files, ServerHost.LoadProject, Init,
    /// Start. Each run stores into its own InfluxDB database (dropped on Dispose); the WebAPI port is
    /// one the test picks.
    /// </summary>
    internal sealed class HDARun : IDisposable
    {
        public const string Influx = "http://127.0.0.1:8086";
        public IProject Project { get; private set; }
        public string Dir { get; private set; }
        public string DbName { get; } = "hdatest_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public int WebApiPort { get; } = FreePort();
        public HDAServer Server => Project.PlugIns.OfType<HDAServer>().Single();
        public HDACommand Command => Server.HDACommand;

        /// <summary>
        /// edit gets the HDA.scfg (DataSources[0] stores module TagServer into DbName on InfluxDB);
        /// webApi enables the DataService module.
        /// </summary>
        public static HDARun Start(Action<HDARun, JObject> edit = null, bool webApi = false)
        {
            var run = new HDARun();
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            run.Dir = Path.Combine(Path.GetTempPath(), "hdatest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(run.Dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Edit(Path.Combine(run.Dir, "HDA.sproj"), json => json["Modules"][3]["IsEnable"] = webApi);
            Edit(Path.Combine(run.Dir, "Modules", "DataService.scfg"), json => json["DataLinks"][0]["LinkConfig"]["Port"] = run.WebApiPort);
            Edit(Path.Combine(run.Dir, "Modules", "HDA.scfg"), json =>
            {
                json["DataSources"][0]["DatabaseConfig"]["Config"]["DatabaseName"] = run.DbName;
                edit?.Invoke(run, json);
            });
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            run.Project = host.LoadProject(Path.Combine(run.Dir, "HDA.sproj"));
            Assert.NotNull(run.Project);
            run.Project.Init();
            Assert.True(run.Project.Start());
            return run;
        }

        private static void Edit(string file, Action<JObject> edit)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            edit(json);
            File.WriteAllText(file, json.ToString());
        }

        public ITag Tag(string path) => (ITag)Project.Objects[path];

        /// <summary>
        /// POST to the WebAPI link: dataService/webapi/{module}/{action} with the arguments as a JSON array.
        /// </summary>
        public JToken Post(string url, JArray args)
        {
            using (var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{WebApiPort}/"), Timeout = TimeSpan.FromSeconds(20) })
            {
                JToken result = null;
                Assert.True(WaitFor(() =>
                {
                    var response = http.PostAsync(url, new StringContent(args.ToString(), Encoding.UTF8, "application/json")).Result;
                    result = JToken.Parse(response.Content.ReadAsStringAsync().Result);
                    return response.IsSuccessStatusCode;
                }), "WebAPI answers " + url + ": " + result);
                return result;
            }
        }

        public void Dispose()
        {
            Project?.Stop();
            InfluxQuery("DROP DATABASE \"" + DbName + "\"");
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        /// <summary>
        /// InfluxQL straight to the server (checks and clean-up, not the code under test).
        /// </summary>
        public static string InfluxQuery(string query, string db = null)
        {
            using (var http = new HttpClient())
            {
                var content = new FormUrlEncodedContent(new Dictionary<string, string> { ["q"] = query, ["db"] = db ?? "" });
                return http.PostAsync(Influx + "/query", content).Result.Content.ReadAsStringAsync().Result;
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 15000)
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
                Thread.Sleep(100);
            }
            return condition();
        }
    }

    /// <summary>
    /// A TCP relay on 127.0.0.1 to InfluxDB that the test takes down and brings back: the
    /// database as HDA sees it.
    /// </summary>
    internal sealed class Relay : IDisposable
    {
        private readonly int _target;
        private TcpListener _listener;
        private readonly List<TcpClient> _open = new List<TcpClient>();
        public int Port { get; } = HDARun.FreePort();

        public Relay(int target)
        {
            _target = target;
            Up();
        }

        public void Up()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            var listener = _listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        var server = new TcpClient("127.0.0.1", _target);
                        lock (_open) { _open.Add(client); _open.Add(server); }
                        Pump(client, server);
                        Pump(server, client);
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        private static void Pump(TcpClient from, TcpClient to)
        {
            new Thread(() =>
            {
                try { from.GetStream().CopyTo(to.GetStream()); } catch (Exception) { }
                try { to.Close(); from.Close(); } catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Down()
        {
            _listener?.Stop();
            lock (_open)
            {
                foreach (var c in _open) { try { c.Close(); } catch (Exception) { } }
                _open.Clear();
            }
        }

        public void Dispose() => Down();
    }
}

namespace ZALVIRIO.SCADA.HDA.Tests
{
    /// <summary>
    /// The database layer's log for the runs (LogProviderString of the HDA DatabaseConfig), kept
    /// for failure messages.
    /// </summary>
    public class TestDbLog : ZALVIRIO.SCADA.Database.Interfaces.IDbLog
    {
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
        public static string Text => string.Join(Environment.NewLine, Lines);
        private static void Add(string level, string message) => Lines.Enqueue(DateTime.Now.ToString("HH:mm:ss.fff ") + level + " " + message);
        public void Trace(string message) => Add("TRACE", message);
        public void Debug(string message) => Add("DEBUG", message);
        public void Info(string message) => Add("INFO", message);
        public void Warn(string message) => Add("WARN", message);
        public void WarnFormat(string format, params object[] args) => Add("WARN", string.Format(format, args));
        public void Error(string message) => Add("ERROR", message);
        public void Error(string message, Exception exception) => Add("ERROR", message + " " + exception);
    }
}
