using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.HMI.Tests
{
    public class HMITests
    {
        private static string Get(int port, string path, string accept = "text/html")
        {
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
            {
                string body = null;
                Assert.True(HMIFixture.WaitFor(() =>
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{port}{path}");
                    request.Headers.Add("Accept", accept);
                    var response = http.SendAsync(request).Result;
                    body = response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
                    return body != null;
                }), $"GET {path} on port {port}");
                return body;
            }
        }

        private static string Shipped(string relative) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, relative));

        [Fact]
        public void WebUi_GetRoot_ReturnsWebIndex()
        {
            using (var run = HMIFixture.Start())
            {
                Assert.Equal(Shipped("Web/index.html"), Get(run.UiPort, "/"));
            }
        }

        [Fact]
        public void HmiApp_ServesRootDirUnderRequestPath_WithSpaFallback()
        {
            using (var run = HMIFixture.Start())
            {
                var index = Shipped("microApp/my/index.html");
                Assert.Equal(index, Get(run.AppPort, "/MELLARIA/"));
                Assert.Equal(index, Get(run.AppPort, "/MELLARIA/index.html"));
                // An unknown client route falls back to the app's default page.
                Assert.Equal(index, Get(run.AppPort, "/MELLARIA/views/line1"));
            }
        }

        [Fact]
        public void HmiApp_PathOutsideRequestPath_IsNotRewrittenToTheApp()
        {
            using (var run = HMIFixture.Start())
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
            {
                Get(run.AppPort, "/MELLARIA/");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{run.AppPort}/other/page");
                request.Headers.Add("Accept", "text/html");
                Assert.Equal(System.Net.HttpStatusCode.NotFound, http.SendAsync(request).Result.StatusCode);
            }
        }

        [Fact]
        public void FilesManager_NamedView_IsFoundInTheProjectViewsFolder()
        {
            using (var run = HMIFixture.Start())
            {
                var views = Path.Combine(run.Project.ProjectDir, "Views");
                Directory.CreateDirectory(views);
                File.WriteAllText(Path.Combine(views, "Main.svg"), "<svg/>");
                var files = new FilesManager(run.Project, run.Project.PlugIns.OfType<HMIServer>().Single().HMIConfig);
                var name = "Main";
                Assert.True(files.QueryIfExist(name));
                Assert.Equal(Path.Combine(views, "Main.svg"), files.GetFirstSvgFullPath(ref name));
            }
        }

        [Fact]
        public void TagWebSocket_SendsSummaryOnConnect_AndAnswersHeartbeat()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                var summary = ws.NextJson(j => (string)j["desc"] == "summary");
                Assert.NotNull(summary);
                var server = run.Project.PlugIns.OfType<HMIServer>().Single();
                Assert.Equal(server.Guid.ToString(), (string)summary["data"]["guid"]);
                Assert.Contains("hmi", summary["data"]["modules"].Select(m => (string)m));

                ws.Send("heartbeat");
                Assert.NotNull(ws.Next(t => t == "response-heartbeat"));
            }
        }

        [Fact]
        public void TagWebSocket_Subscribe_PushesTagChanges_UntilUnSubscribe()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                Assert.True(HMIFixture.WaitFor(() => Convert.ToDouble(((ITag)run.Project.Objects["Tag.Demo.Sine"]).Value) != 0));
                ws.Send("{\"method\":\"subscribe\",\"datas\":[\"Tag.Demo.Sine\"]}");

                var first = ws.NextJson(j => (string)j["desc"] == "topic_data" && j["data"].Any(d => (string)d["key"] == "Tag.Demo.Sine"));
                Assert.NotNull(first);
                var item = first["data"].First(d => (string)d["key"] == "Tag.Demo.Sine");
                Assert.Equal("mellaria", (string)item["source"]);
                Assert.Equal("tag", (string)item["datatype"]);
                Assert.Equal("Double", (string)item["valuetype"]);

                // The simulator's sine moves every cycle; each change is pushed.
                var pushed = ws.TopicData("Tag.Demo.Sine", 2000);
                Assert.True(pushed.Select(d => (double)d["value"]).Distinct().Count() >= 2, $"pushes: {pushed.Length}");

                ws.Send("{\"method\":\"unSubscribe\",\"datas\":[\"Tag.Demo.Sine\"]}");
                ws.TopicData("Tag.Demo.Sine", 500);
                Assert.Empty(ws.TopicData("Tag.Demo.Sine", 1000));
            }
        }

        [Fact]
        public void TagWebSocket_TopicValueWrite_SetsTagAndAnswersIsSucceed()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                ws.Send("{\"method\":\"TopicValueWrite\",\"name\":\"Tag.Demo.Static\",\"property\":null,\"value\":42.5,\"id\":\"7\"}");

                var answer = ws.NextJson(j => (string)j["desc"] == "TopicValueWrite");
                Assert.NotNull(answer);
                Assert.Equal("7", (string)answer["id"]);
                Assert.True((bool)answer["isSucceed"]);
                Assert.True(HMIFixture.WaitFor(() => Convert.ToDouble(((ITag)run.Project.Objects["Tag.Demo.Static"]).Value) == 42.5));
            }
        }

        [Fact]
        public void TagWebSocket_TopicValueWrite_ToUnknownName_AnswersNotSucceeded()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                ws.Send("{\"method\":\"TopicValueWrite\",\"name\":\"Tag.Demo.Missing\",\"property\":null,\"value\":1,\"id\":\"8\"}");

                var answer = ws.NextJson(j => (string)j["desc"] == "TopicValueWrite");
                Assert.NotNull(answer);
                Assert.Equal("8", (string)answer["id"]);
                Assert.False((bool)answer["isSucceed"]);
            }
        }

        [Fact]
        public void TagWebSocket_AlarmSubscription_ReceivesAlarmRaisedOnTag()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                ws.Send("{\"method\":\"subscribe\",\"datas\":[\"alarm\"]}");
                // Alarm.StaticHigh (Modules/Alarm.scfg) fires above 90.
                ws.Send("{\"method\":\"TopicValueWrite\",\"name\":\"Tag.Demo.Static\",\"property\":null,\"value\":95,\"id\":\"1\"}");

                var msg = ws.NextJson(j => (string)j["desc"] == "topic_data" && j["data"].Any(d => (string)d["datatype"] == "alarm"), 10000);
                Assert.NotNull(msg);
                var alarm = msg["data"].First(d => (string)d["datatype"] == "alarm");
                Assert.Equal("alarm", (string)alarm["key"]);
                Assert.Equal("Tag.Demo.Static", (string)alarm["value"]["linkTagFullName"]);
                Assert.Equal("static high", (string)alarm["value"]["alarmContent"]);
            }
        }

        [Fact]
        public void TagWebSocket_SystemEventSubscription_ReceivesRecordedEvent_NotAlarms()
        {
            using (var run = HMIFixture.Start())
            using (var ws = run.Connect())
            {
                ws.Send("{\"method\":\"subscribe\",\"datas\":[\"systemevent\"]}");
                // The alarm on Tag.Demo.Static raises Event.AlarmOn; Notification's Record item fires it as a system event.
                ws.Send("{\"method\":\"TopicValueWrite\",\"name\":\"Tag.Demo.Static\",\"property\":null,\"value\":95,\"id\":\"1\"}");

                var items = ws.TopicData("systemevent", 3000);
                var evt = items.FirstOrDefault(d => (string)d["value"]["eventName"] == "AlarmTriggered");
                Assert.NotNull(evt);
                Assert.Equal("systemevent", (string)evt["datatype"]);
                Assert.Equal("Alarm", (string)evt["value"]["moduleName"]);
                Assert.Contains("static high", (string)evt["value"]["detail"]);
                // The alarm record itself goes only to alarm subscribers.
                Assert.DoesNotContain(items, d => d["value"]["alarmContent"] != null);
            }
        }
    }
}
