using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Program;
using ZALVIRIO.SCADA.Program.IOT;
using ZALVIRIO.SCADA.Server;

namespace ZALVIRIO.SCADA.Start.Tests
{
    public class StartTests
    {
        // Appends one "x" to a program's Description through the mellaria script object.
        private static string Mark(string fullName) =>
            $"mellaria.SetPropertyValue('{fullName}', 'Description', (mellaria.GetPropertyValue('{fullName}', 'Description') or '') + 'x')";

        private static string Desc(IProject project, string fullName) => project.Objects[fullName].GetPropertyValue("Description") as string;

        [Fact]
        public void DemoProject_StartsModules_EventFiresAndProgramRunsOnce()
        {
            var sproj = ProjectFixture.CopyDemo(dir =>
            {
                var file = Path.Combine(dir, "Modules", "Program.scfg");
                File.WriteAllText(file, File.ReadAllText(file).Replace(
                    "ProgramCommand.Log('Program.Hello', 'Info', 'demo program ran')", Mark("Program.Hello")));
            });
            var project = ProjectFixture.Load(sproj);
            Assert.Contains("EventServer", project.PlugIns.Cast<IPlugIn>().Select(p => p.Name));
            Assert.Contains("ProgramServer", project.PlugIns.Cast<IPlugIn>().Select(p => p.Name));
            Assert.True(project.Init());
            var started = false;
            var item = (EventItem)project.Objects["Event.ProjectStarted"];
            item.Notices.Add((i, data) => started = true);

            Assert.True(project.Start());

            Assert.True(ProjectFixture.WaitFor(() => started, 30000), "Project/Started reached the event item");
            Assert.True(ProjectFixture.WaitFor(() => Desc(project, "Program.Hello") == "x", 30000), Desc(project, "Program.Hello"));
            System.Threading.Thread.Sleep(1500);
            Assert.Equal("x", Desc(project, "Program.Hello"));
            Assert.True(project.Stop());
        }

        [Fact]
        public void ProgramCommand_CreatesRunsCountsDisablesAndDeletesPrograms()
        {
            var project = ProjectFixture.Load(ProjectFixture.CopyDemo());
            project.Init();
            project.Start();
            var command = (ProgramCommand)project.Objects["ProgramCommand"];

            // A Count program runs ExecuteCount times, ExecuteInterval ms apart.
            command.UpdateProgram(new ProgramInfoModel
            {
                Name = "Counter", ParentPath = "Program", Enable = true, ExecuteType = ExecuteType.Count,
                ExecuteCount = 3, ExecuteInterval = 100, ScriptContent = Mark("Program.Counter")
            });
            Assert.True(ProjectFixture.WaitFor(() => Desc(project, "Program.Counter") == "xxx"));
            System.Threading.Thread.Sleep(500);
            Assert.Equal("xxx", Desc(project, "Program.Counter"));

            // ExcuteScript runs it once more on demand.
            Assert.True(command.ExcuteScript("Program.Counter"));
            Assert.True(ProjectFixture.WaitFor(() => Desc(project, "Program.Counter").Length >= 4));

            var model = ((ProgramItem)project.Objects["Program.Counter"]).GetProgramInfoModel();
            model.Enable = false;
            command.EnableProgram(model);
            Assert.False(((ProgramItem)project.Objects["Program.Counter"]).Enable);

            command.DeleteProgram(model);
            Assert.False(project.Objects.ContainsKey("Program.Counter"));
            project.Stop();
        }

        [Fact]
        public void ProgramModuleWithBackslashPath_LoadsItsPrograms()
        {
            var sproj = ProjectFixture.CopyDemo(dir =>
            {
                var file = Path.Combine(dir, "Demo.sproj");
                File.WriteAllText(file, File.ReadAllText(file).Replace("Modules/Program.scfg", "Modules\\\\Program.scfg"));
            });
            var project = ProjectFixture.Load(sproj);
            project.Init();
            Assert.True(project.Objects.ContainsKey("Program.Hello"));
            project.Stop();
        }

        [Fact]
        public void ServerHost_CreatesSavesAndLoadsProjects_AndReportsBadPaths()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var dir = Path.Combine(Path.GetTempPath(), "proj-" + Guid.NewGuid().ToString("N"));

            var all = host.CreateProject("All", "every module", Path.Combine(dir, "All.sproj"), "*");
            Assert.Equal(ProjectInfo.GetSystemPlugIns().Select(m => m.Name), all.ProjectInfo.Modules.Select(m => m.Name));
            Assert.Contains("ProgramServer", all.ProjectInfo.Modules.Select(m => m.Name));
            host.SaveProject();
            Assert.NotNull(host.LoadProject(all.ProjectFullPath));

            var one = host.CreateProject("One", "named module", Path.Combine(dir, "One.sproj"), "ProgramServer");
            Assert.Equal("ProgramServer", Assert.Single(one.ProjectInfo.Modules).Name);

            Directory.CreateDirectory("Template");
            File.Copy(Path.Combine("Demo", "Demo.sproj"), Path.Combine("Template", "Demo.sprojtpl"), true);
            var fromTemplate = host.CreateProjectByTemplate("Tpl", "from template", Path.Combine(dir, "Tpl.sproj"), "Demo");
            Assert.Equal("Tpl", fromTemplate.ProjectInfo.Name);
            Assert.Contains("ProgramServer", fromTemplate.PlugIns.Cast<IPlugIn>().Select(p => p.Name));

            var errors = new List<string>();
            EventHandler<ExceptionArgs> onError = (s, e) => errors.Add(e.ToString());
            host.Error += onError;
            try
            {
                Assert.Null(host.LoadProject(Path.Combine(dir, "missing.sproj")));
                File.WriteAllText(Path.Combine(dir, "wrong.json"), "{}");
                Assert.Null(host.LoadProject(Path.Combine(dir, "wrong.json")));
            }
            finally
            {
                host.Error -= onError;
            }
            Assert.Equal(2, errors.Count);
        }

        [Fact]
        public void ScriptManager_EvaluatesPython()
        {
            var project = ProjectFixture.Load(ProjectFixture.CopyDemo());
            project.Init();
            project.Start();
            Assert.Equal(2, Convert.ToInt32(project.ScriptManager.Execute("1+1", project)));
            project.Stop();
        }

        private class Recorder : IEventHandle
        {
            public readonly List<IEventData> Received = new List<IEventData>();
            public void Handle(IEventData eventData) { lock (Received) Received.Add(eventData); }
        }

        [Fact]
        public void EventManager_DeliversToBoundClients_ThroughTheirFilters()
        {
            var manager = new EventManager();
            manager.Start();
            var info = new EventInfo { ModuleName = "IO", EventName = "ChannelError" };
            manager.EventServer.Register(info);
            var all = new Recorder();
            var onlyA = new Recorder();
            manager.EventClient.Binding(new List<IEventClientInfo>
            {
                new EventClientInfo(new EventInfo { ModuleName = "IO", EventName = "ChannelError" }, all, null),
                new EventClientInfo(new EventInfo { ModuleName = "IO", EventName = "ChannelError" }, onlyA, new BaseEventArgsFilter { FullName = "A" })
            });

            manager.EventServer.Trigger(info, new EventArg { FullName = "A" });
            manager.EventServer.Trigger(info, new EventArg { FullName = "B" });
            manager.EventServer.Trigger(new EventInfo { ModuleName = "IO", EventName = "Other" }, new EventArg { FullName = "A" });

            Assert.True(ProjectFixture.WaitFor(() => all.Received.Count == 2));
            System.Threading.Thread.Sleep(300);
            Assert.Equal(2, all.Received.Count);
            Assert.Equal("A", ((EventArg)Assert.Single(onlyA.Received)).FullName);
            manager.Stop();
        }

        private class Node : BaseObject
        {
            private readonly string _fullName;
            public Node(IBaseObject parent, string fullName) { Parent = parent; _fullName = fullName; }
            public override string FullName => _fullName;
        }

        [Fact]
        public void UidResource_AutoIdsAskedForAtOnce_AreAllDistinct()
        {
            var root = new Node(null, "UidRoot");
            var prefix = "Uid" + Guid.NewGuid().ToString("N");
            var ids = new System.Collections.Concurrent.ConcurrentBag<long>();
            System.Threading.Tasks.Parallel.For(0, 100000, i => ids.Add(UidResource.GetNextUid(new Node(root, prefix + "." + i))));
            Assert.Equal(100000, ids.Distinct().Count());
        }

        [Fact]
        public void JsonRepository_SavesAndFallsBackToBackup()
        {
            var file = Path.Combine(Path.GetTempPath(), "repo-" + Guid.NewGuid().ToString("N") + ".syscfg");
            var repository = new JsonRepository(file) { Model = new Startup { DefaultProject = "./A.sproj" } };
            repository.Save();
            Assert.False(File.Exists(file + ".bak"));

            File.Copy(file, file + ".bak");
            File.WriteAllText(file, "{ broken");
            var reader = new JsonRepository(file);
            reader.Load(typeof(Startup));
            Assert.Equal("./A.sproj", ((Startup)reader.Model).DefaultProject);
        }
    }
}
