using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Recipe.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, IO with a Simulator device, DataService with the WebAPI
    /// link on a port picked here, Recipe) as the runner does: working directory at the program's
    /// files, ServerHost.LoadProject, Init, Start. Callers reach the recipes over HTTP. One project
    /// per run: the WebAPI binds its method table to the commands of the first project it serves.
    /// </summary>
    public sealed class RecipeProject : IDisposable
    {
        public string Dir { get; }
        public IProject Project { get; private set; }
        public HttpClient Http { get; private set; }

        public RecipeProject()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            Dir = Path.Combine(Path.GetTempPath(), "recipetest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(Dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Start();
        }

        private void Start()
        {
            var port = FreePort();
            var scfg = Path.Combine(Dir, "Modules", "DataService.scfg");
            var json = JObject.Parse(File.ReadAllText(scfg));
            json["DataLinks"][0]["LinkConfig"]["Port"] = port;
            File.WriteAllText(scfg, json.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            Project = host.LoadProject(Path.Combine(Dir, "Recipe.sproj"));
            Assert.NotNull(Project);
            Assert.True(Project.Init());
            Assert.True(Project.Start());
            Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(20) };
            Assert.True(WaitFor(() => Http.GetAsync("").Result.IsSuccessStatusCode), "the WebAPI link listens");
        }


        /// <summary>
        /// POST dataService/webapi/{module}/{action} with the arguments as a JSON array.
        /// </summary>
        public JToken Call(string module, string action, params object[] args)
        {
            var body = new StringContent(JArray.FromObject(args).ToString(), Encoding.UTF8, "application/json");
            var response = Http.PostAsync($"dataService/webapi/{module}/{action}", body).Result;
            Assert.True(response.IsSuccessStatusCode, action + " " + response.StatusCode);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Collects the events of the module "Recipe" with this name raised on the project's bus.
        /// </summary>
        public List<EventArg> Listen(string eventName)
        {
            var handler = new Handler();
            Project.EventManager.EventClient.Binding(new List<IEventClientInfo>
            {
                new EventClientInfo(new EventInfo { ModuleName = "Recipe", EventName = eventName, EventSource = "" }, handler, null)
            });
            return handler.Args;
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

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Project?.Stop();
            Http?.Dispose();
        }

        private class Handler : IEventHandle
        {
            public List<EventArg> Args { get; } = new List<EventArg>();

            public void Handle(IEventData eventData)
            {
                lock (Args)
                {
                    Args.Add(eventData as EventArg);
                }
            }
        }
    }

    [CollectionDefinition("Recipe")]
    public class RecipeCollection : ICollectionFixture<RecipeProject>
    {
    }
}
