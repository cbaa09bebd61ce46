using System;
using System.Linq;
using System.Text.Json;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
using Xunit;
using ZALVIRIO.SCADA.IO.SMT;

namespace ZALVIRIO.SCADA.OIB.Tests
{
    /// <summary>
    /// 007 CYRETIX OIB: the device subscribes to the line's monitoring events through the 001 Subscriber, turns each
    /// board-processed event into the board tag, and sends line commands, called from a Program-module script, through
    /// the LineControl client; the line server is its stand-in program.
    /// </summary>
    public class OIBDeviceTests
    {
        [Fact]
        public void Registry_RunTypeCreatesOibDevice_OnVirtualChannel()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var info = ZALVIRIO.SCADA.IOCore.Config.DriveInfo.GetDriveInfo("CYRETIXOIB");
            var device = ZALVIRIO.SCADA.Common.Helper.CreateInstanceHelper.CreateInstance<ZALVIRIO.SCADA.IOCore.Device.BaseDevice>(info.RunType);
            Assert.IsType<ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy.OIBDevice>(device);
            device.DeviceType = "CYRETIXOIB";
            Assert.IsType<ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel>(device.CreateDefalutChannel());
        }

        private static BoardProcessedData Board(string machine, string barcode, int number, int conveyor, DateTime time, params (string feeder, string pn, int track, int access, int ident)[] used) => new BoardProcessedData
        {
            Station = new Station { Name = "S1", MachineId = machine },
            Recipe = new Recipe { Conveyor = conveyor },
            ProcessedBoards = { new ProcessedBoard { Barcode = barcode, BoardNumber = number, StationTime = time } },
            PickupErrors = { new PickupError { FeederId = used[0].feeder } },
            UsedDetails = used.Select(u => new UsedDetail { AccessTotal_Int = u.access, FeederId = u.feeder, ExtendedRejects = new ExtendedRejects { IdentError_Int = u.ident, VacuumError_Int = 5 }, TrackEntry = new TrackEntry { ComponentName = u.pn, Track = u.track } }).ToList()
        };

        [Fact]
        public void BoardEventsReachTheTag_ScriptLineCommandsReachTheLine_StopUnsubscribes()
        {
            using var run = new OIBRun();
            run.Start();
            // the IO controller starts the device on its own thread
            Assert.True(WaitFor(() => run.Calls("Subscribe").Length == 1));
            var sub = Assert.Single(run.Server.Events.Subscriptions);
            Assert.Equal((LineServerTopic, DeliveryModeType.WSE, new Uri(OIBRun.CallbackAddress)), (sub.Topic, sub.Delivery.DeliveryModeType, sub.Delivery.EndpointSerialiazable.Uri));

            // two board events given to the line server's console reach the board tag over the callback endpoint
            var t1 = new DateTime(2025, 3, 4, 5, 6, 7);
            var t2 = t1.AddMinutes(1);
            Assert.Equal("sent to 1 subscriber(s)", run.Server.Execute("board " + JsonSerializer.Serialize(Board("M-7", "BC-1", 42, 2, t1, ("F1", "PN-1", 3, 40, 1), ("F2", "PN-2", 4, 12, 0)))));
            SMTBoardData board = null;
            Assert.True(WaitFor(() => (board = run.IO.ReadIOTag("IO.Dev1." + OIBRun.BoardTag) as SMTBoardData)?.Barcode == "BC-1"));
            Assert.Equal(("M-7", 2, t1), (board.DeviceId, board.Qty, board.TimeStamp));
            Assert.Equal(new[] { ("42", "F1", "PN-1", "3", "2", 40, 1), ("42", "F2", "PN-2", "4", "2", 12, 0) },
                board.PickUpDtlInfos.Select(p => (p.BoardId, p.FeederId, p.PN, p.Placholder, p.LenaName, p.PickUpQty, p.LostQty)).ToArray());
            run.Server.Execute("board " + JsonSerializer.Serialize(Board("M-8", "BC-2", 43, 1, t2, ("F9", "PN-9", 7, 5, 2))));
            Assert.True(WaitFor(() => (board = run.IO.ReadIOTag("IO.Dev1." + OIBRun.BoardTag) as SMTBoardData)?.Barcode == "BC-2"));
            Assert.Equal(("M-8", 1, t2, ("43", "F9", "PN-9", "7", "1", 5, 2)), (board.DeviceId, board.Qty, board.TimeStamp,
                board.PickUpDtlInfos.Select(p => (p.BoardId, p.FeederId, p.PN, p.Placholder, p.LenaName, p.PickUpQty, p.LostQty)).Single()));

            // the Program module's script (Project/Modules/Program.scfg) ran StopLine, GetStatus, ContinueLine, GetStatus
            // on Line1, then StopLine on an unknown line: the line server's fault is logged
            Assert.True(WaitFor(() => run.Log.Any(l => l.Contains("LINECONTROL ERROR: Unknown line NoSuchLine"))));
            Assert.Equal(new[] { "StopLine Line1", "GetLineStatus Line1", "GetLineStatus Line1", "ContinueLine Line1", "GetLineStatus Line1", "GetLineStatus Line1", "StopLine NoSuchLine" },
                run.Server.Lines.Calls.ToArray());
            var states = run.Log.Where(l => l.Contains("ProcessState:")).Select(l => l.Split('\t').Last()).ToArray();
            Assert.Equal(Enumerable.Repeat("Stopped", 8).Concat(Enumerable.Repeat("Running", 8)), states);
            Assert.Equal("S1: Running, S2: Running", run.Server.Execute("status Line1"));

            run.Project.Stop();
            Assert.Equal("Unsubscribe " + sub.Manager.Identifier.Value, Assert.Single(run.Calls("Unsubscribe")));
            Assert.Empty(run.Server.Events.Subscriptions);
        }

        private const string LineServerTopic = Cyretix.As.Oib.LineServer.LineServer.Topic;

        [Fact]
        public void Start_ExistingSubscriptionForCallback_IsRenewedNotDuplicated()
        {
            using var run = new OIBRun();
            // left on the line server by an earlier run, about to expire
            var old = run.Server.Events.Subscribe(new Cyretix.As.Oib.WS.Eventing.Contracts.Messages.SubscribeRequest
            {
                SubscriptionTopic = LineServerTopic,
                Subscribe = new Subscribe { Delivery = new Delivery(DeliveryModeType.WSE, new System.ServiceModel.EndpointAddress(OIBRun.CallbackAddress)), Expires = new Expires(DateTime.UtcNow.AddMinutes(1)) }
            }).Body.Subscription;
            run.Start();
            Assert.True(WaitFor(() => run.Calls("Renew").Length == 1));
            Assert.Same(old, Assert.Single(run.Server.Events.Subscriptions));
            Assert.Single(run.Calls("Subscribe"));
            Assert.Equal("Renew " + old.Manager.Identifier.Value, Assert.Single(run.Calls("Renew")));
            Assert.True(old.Expires.Value > DateTime.UtcNow.AddHours(23));
        }
    }
}
