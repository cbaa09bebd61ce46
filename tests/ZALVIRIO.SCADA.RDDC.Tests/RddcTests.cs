using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC;
using ZALVIRIO.SCADA.Server;
using ZALVIRIO.SCADA.Permission;
using ZALVIRIO.SCADA.Recipe;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.RDDC.Tests
{
    /// <summary>
    /// Runs a project holding the RDDC module as the runner does (ServerHost.LoadProject, Init,
    /// Start) and reads the node's role through RddcCommand, as RpcInvoke callers do. The process
    /// holds one ServerHost, so the partner is a plain socket on 127.0.0.1 or absent.
    /// </summary>
    public class RddcTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static string CopyProject(int localPort, int remotePort, bool defaultPrimary = true)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "rddc-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var cfg = Path.Combine(dir, "Modules", "RDDC.scfg");
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("17672", localPort.ToString()).Replace("17682", remotePort.ToString())
                .Replace("\"DefaultPrimary\":true", "\"DefaultPrimary\":" + (defaultPrimary ? "true" : "false")));
            return Path.Combine(dir, "RDDC.sproj");
        }

        private static IProject Start(string sproj)
        {
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(sproj);
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        private static RDDCCommand Command(IProject project) =>
            (RDDCCommand)project.PlugIns.OfType<RedundancyServer>().Single().Command;

        private static bool WaitFor(Func<bool> condition, int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end && !condition())
                Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void PartnerAcceptsButNeverAnswers_NodeBecomesPrimary_ListensOnLocalPort()
        {
            // A partner that takes the connection but answers no heartbeat counts as lost, so the
            // default-primary node takes the primary role at once.
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var accepted = new System.Collections.Concurrent.ConcurrentBag<TcpClient>();
            new Thread(() => { try { while (true) accepted.Add(peer.AcceptTcpClient()); } catch { } }) { IsBackground = true }.Start();
            int local = FreePort(), remote = ((IPEndPoint)peer.LocalEndpoint).Port;
            var started = DateTime.Now;
            var project = Start(CopyProject(local, remote));
            try
            {
                Assert.True((DateTime.Now - started).TotalSeconds < 60);
                var command = (RDDCCommand)project.Objects["RddcCommand"];
                Assert.True(WaitFor(() => command.GetCurrentStatus() == ProjectState.Primary, 10000), command.GetCurrentStatus().ToString());
                Assert.False(command.GetRddcConnectStatus());
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, local);
                Assert.True(client.Connected);
            }
            finally
            {
                project.Stop();
                peer.Stop();
            }
        }

        [Fact]
        public void ScriptSwitch_WithoutPartner_IsRefused()
        {
            // The partner takes the connection but never answers, so there is no one to hand the
            // role to: the switch the script asks for is refused and the script is told so.
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            new Thread(() => { try { while (true) peer.AcceptTcpClient(); } catch { } }) { IsBackground = true }.Start();
            var project = Start(CopyProject(FreePort(), ((IPEndPoint)peer.LocalEndpoint).Port));
            try
            {
                var command = (RDDCCommand)project.Objects["RddcCommand"];
                Assert.True(WaitFor(() => command.GetCurrentStatus() == ProjectState.Primary, 10000), command.GetCurrentStatus().ToString());
                Assert.False(command.RddcSwitch());
                Assert.Equal(ProjectState.Primary, command.GetCurrentStatus());
            }
            finally
            {
                project.Stop();
                peer.Stop();
            }
        }
    
        [Fact]
        public void PrimaryAndStandbyPair_StandbyTakesImageAndChanges_AndTakesOverWhenPrimaryStops()
        {
            int portA = FreePort(), portB = FreePort();
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var pathA = CopyProject(portA, portB, true);
            var permissionA = Path.Combine(Path.GetDirectoryName(pathA), "Modules", "Permission.scfg");
            File.WriteAllText(permissionA, File.ReadAllText(permissionA).Replace("\"Users\": []",
                "\"Users\": [{\"Name\":\"Operator\",\"Password\":\"op\",\"UserLevel\":1,\"AutoLogOffInterval\":10}]"));
            // Objects register in the host's current project while it loads, so each node is
            // loaded as the host's project in turn; A, loaded last, stays the host's project.
            var b = host.LoadProject(CopyProject(portB, portA, false));
            var a = host.LoadProject(pathA);
            Assert.NotNull(a);
            Assert.NotNull(b);
            var usersA = a.PlugIns.OfType<PermissionServer>().Single().PermissionManager;
            var usersB = b.PlugIns.OfType<PermissionServer>().Single().PermissionManager;
            Assert.NotNull(usersA.FindUser("Operator"));
            Assert.Null(usersB.FindUser("Operator"));
            a.Init();
            b.Init();
            var startA = new Thread(() => a.Start());
            var startB = new Thread(() => b.Start());
            startA.Start();
            startB.Start();
            try
            {
                Assert.True(startA.Join(30000) && startB.Join(30000), "start did not finish");
                var commandB = Command(b);
                Assert.True(WaitFor(() => Command(a).GetCurrentStatus() == ProjectState.Primary && commandB.GetCurrentStatus() == ProjectState.Standby, 20000),
                    Command(a).GetCurrentStatus() + "/" + commandB.GetCurrentStatus());
                // The primary counts the link as up once the standby's first request reached its server.
                Assert.True(WaitFor(() => Command(a).GetRddcConnectStatus() && commandB.GetRddcConnectStatus(), 10000));
                // Image: the user that only the primary holds reaches the standby.
                Assert.True(WaitFor(() => usersB.FindUser("Operator") != null, 10000), "user image not received");
                // Subscribed change: a property changed on the primary reaches the standby's object.
                usersA.FindUser("Operator").AutoLogOffInterval = 42;
                Assert.True(WaitFor(() => usersB.FindUser("Operator")?.AutoLogOffInterval == 42, 10000), "change not received");

                a.Stop();
                Assert.True(WaitFor(() => commandB.GetCurrentStatus() == ProjectState.Primary, 20000), commandB.GetCurrentStatus().ToString());
            }
            finally
            {
                a.Stop();
                b.Stop();
            }
        }

        private const string Setpoints = "Recipe.Line1.Setpoints";

        /// <summary>
        /// Starts the primary A (prepared by prepareA) and the standby B, waits for their link and
        /// the image (A's user Operator on B). The node loaded last is the host's project: objects
        /// made later register there and the recipes write to its tags.
        /// </summary>
        private static (IProject a, IProject b) StartPair(Action<string> prepareA, bool standbyIsHost)
        {
            int portA = FreePort(), portB = FreePort();
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var pathA = CopyProject(portA, portB, true);
            var modulesA = Path.Combine(Path.GetDirectoryName(pathA), "Modules");
            File.WriteAllText(Path.Combine(modulesA, "Permission.scfg"), File.ReadAllText(Path.Combine(modulesA, "Permission.scfg")).Replace("\"Users\": []",
                "\"Users\": [{\"Name\":\"Operator\",\"Password\":\"op\",\"UserLevel\":1,\"AutoLogOffInterval\":10}]"));
            prepareA(modulesA);
            var pathB = CopyProject(portB, portA, false);
            var b = standbyIsHost ? null : host.LoadProject(pathB);
            var a = host.LoadProject(pathA);
            b ??= host.LoadProject(pathB);
            a.Init();
            b.Init();
            var startA = new Thread(() => a.Start());
            startA.Start();
            b.Start();
            Assert.True(startA.Join(30000), "start did not finish");
            Assert.True(WaitFor(() => Command(a).GetCurrentStatus() == ProjectState.Primary && Command(b).GetCurrentStatus() == ProjectState.Standby
                && b.PlugIns.OfType<PermissionServer>().Single().PermissionManager.FindUser("Operator") != null, 30000), "pair not linked");
            return (a, b);
        }

        private static RecipeCommand Recipes(IProject project) => project.PlugIns.OfType<RecipeServer>().Single().RecipeCommand;

        private static PermissionCommand Users(IProject project) => project.PlugIns.OfType<PermissionServer>().Single().PermissionManager.PermissionCommand;

        [Fact]
        public void RecipeRecordOfThePrimary_ReachesTheStandbyWithTheImage_AndLoadsToItsTags()
        {
            var (a, b) = StartPair(modules =>
            {
                var rp = Path.Combine(modules, "Recipe", "Recipe_Line1_Setpoints.rp");
                var lines = File.ReadAllLines(rp);
                lines[1] += ",Mid";
                lines[2] += ",Mid load";
                lines[3] += ",99.5";
                lines[4] += ",300";
                File.WriteAllLines(rp, lines);
            }, true);
            try
            {
                Assert.True(WaitFor(() => Recipes(b).GetRecordNames(Setpoints)?.Contains("Mid") == true, 10000), "recipe image not received");
                // The image may still be settling when the record's name shows, so the load is retried until it lands.
                Assert.True(WaitFor(() => Recipes(b).LoadToTag(Setpoints, "Mid") && Convert.ToDouble(((ITag)b.Objects["Tag.Demo.Static"]).Value) == 99.5, 10000),
                    "record not loaded to the tag");
            }
            finally
            {
                a.Stop();
                b.Stop();
            }
        }

        [Fact]
        public void UserAndRecipeRecordAddedOnThePrimaryWhileLinked_ReachTheStandby_AndStayAfterTakeOver()
        {
            var (a, b) = StartPair(modules => { }, false);
            try
            {
                var token = Users(a).Login("SysAdmin", "Admin").Message;
                Assert.True(Users(a).AddUser(token, "Bob", "Bob12345").IsSuccess);
                Assert.True(Recipes(a).AddRecord(Setpoints, "Mid", new object[] { 99.5, 300 }));
                Assert.True(WaitFor(() => Users(b).Login("Bob", "Bob12345").IsSuccess, 10000), "user not received");
                Assert.True(WaitFor(() => Recipes(b).GetRecordNames(Setpoints)?.Contains("Mid") == true, 10000), "record not received");

                a.Stop();
                Assert.True(WaitFor(() => Command(b).GetCurrentStatus() == ProjectState.Primary, 20000), Command(b).GetCurrentStatus().ToString());
                Assert.True(Users(b).Login("Bob", "Bob12345").IsSuccess);
                Assert.Contains("Mid", Recipes(b).GetRecordNames(Setpoints));
            }
            finally
            {
                a.Stop();
                b.Stop();
            }
        }
    }
}
