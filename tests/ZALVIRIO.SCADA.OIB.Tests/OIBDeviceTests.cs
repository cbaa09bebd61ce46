using System;
using System.Linq;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
using Xunit;
using ZALVIRIO.SCADA.IO.SMT;

namespace ZALVIRIO.SCADA.OIB.Tests
{
    /// <summary>
    /// 007 CYRETIX OIB: the device subscribes to the line's monitoring events through the 001 Subscriber, turns a
    /// board-processed event into the board tag, and sends line commands through the LineControl client.
    /// </summary>
    public class OIBDeviceTests
    {
        private const string Topic = "Siemens_Siplace_OIB_Monitoring_New";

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

        [Fact]
        public void Start_SubscribesCallback_StopUnsubscribes()
        {
            using var run = new OIBRun();
            run.Start();
            // the IO controller starts the device on its own thread
            Assert.True(OIBRun.WaitFor(() => run.Calls("Subscribe").Length == 1));
            var sub = Assert.Single(run.Events.Subscriptions);
            Assert.Equal(Topic, sub.Topic);
            Assert.Equal(DeliveryModeType.WSE, sub.Delivery.DeliveryModeType);
            Assert.Equal(new Uri(OIBRun.CallbackAddress), sub.Delivery.EndpointSerialiazable.Uri);
            Assert.True(sub.Expires.Value > DateTime.UtcNow.AddHours(23));
            Assert.Empty(run.Calls("Renew"));

            run.Project.Stop();
            Assert.Equal("Unsubscribe " + sub.Manager.Identifier.Value, Assert.Single(run.Calls("Unsubscribe")));
            Assert.Empty(run.Events.Subscriptions);
        }

        [Fact]
        public void Start_ExistingSubscriptionForCallback_IsRenewedNotDuplicated()
        {
            using var run = new OIBRun();
            // left on the server by an earlier run, about to expire
            var old = run.Events.Subscribe(new Cyretix.As.Oib.WS.Eventing.Contracts.Messages.SubscribeRequest
            {
                SubscriptionTopic = Topic,
                Subscribe = new Subscribe { Delivery = new Delivery(DeliveryModeType.WSE, new System.ServiceModel.EndpointAddress(OIBRun.CallbackAddress)), Expires = new Expires(DateTime.UtcNow.AddMinutes(1)) }
            }).Body.Subscription;
            run.Start();
            Assert.True(OIBRun.WaitFor(() => run.Calls("Renew").Length == 1));
            Assert.Same(old, Assert.Single(run.Events.Subscriptions));
            Assert.Single(run.Calls("Subscribe"));
            Assert.Equal("Renew " + old.Manager.Identifier.Value, Assert.Single(run.Calls("Renew")));
            Assert.True(old.Expires.Value > DateTime.UtcNow.AddHours(23));
        }

        [Fact]
        public void BoardProcessedEvent_PublishesBoardWithFeederPickups()
        {
            using var run = new OIBRun();
            run.Start();
            var time = new DateTime(2025, 3, 4, 5, 6, 7);
            var data = new BoardProcessedData
            {
                Station = new Station { Name = "S1", MachineId = "M-7" },
                Recipe = new Recipe { Conveyor = 2 },
                ProcessedBoards = { new ProcessedBoard { Barcode = "BC-1", BoardNumber = 42, StationTime = time } },
                PickupErrors = { new PickupError { FeederId = "F2" } },
                UsedDetails =
                {
                    new UsedDetail { AccessTotal_Int = 40, FeederId = "F1", ExtendedRejects = new ExtendedRejects { IdentError_Int = 1, VacuumError_Int = 5 }, TrackEntry = new TrackEntry { ComponentName = "PN-1", Track = 3 } },
                    new UsedDetail { AccessTotal_Int = 12, FeederId = "F2", ExtendedRejects = new ExtendedRejects { IdentError_Int = 0 }, TrackEntry = new TrackEntry { ComponentName = "PN-2", Track = 4 } }
                }
            };
            Assert.True(OIBRun.WaitFor(() => run.Calls("Subscribe").Length == 1));
            Assert.Equal(1, run.Events.Publish(Topic, data));

            SMTBoardData board = null;
            Assert.True(OIBRun.WaitFor(() => (board = run.IO.ReadIOTag("IO.Dev1." + OIBRun.BoardTag) as SMTBoardData) != null));
            Assert.Equal(("M-7", "BC-1", 2, time), (board.DeviceId, board.Barcode, board.Qty, board.TimeStamp));
            Assert.Equal(new[] { ("42", "F1", "PN-1", "3", "2", 40, 1), ("42", "F2", "PN-2", "4", "2", 12, 0) },
                board.PickUpDtlInfos.Select(p => (p.BoardId, p.FeederId, p.PN, p.Placholder, p.LenaName, p.PickUpQty, p.LostQty)).ToArray());
            Assert.All(board.PickUpDtlInfos, p => Assert.Equal(time, p.DrawDate));
        }

        [Fact]
        public void LineCommands_GoThroughLineControlClient()
        {
            using var run = new OIBRun();
            run.Line.AddLine("Line1", "S1", "S2");
            run.Start();

            run.Device.StopLine("Line1");
            Assert.True(run.Line.IsStopped("Line1"));
            run.Device.ContinueLine("Line1");
            Assert.False(run.Line.IsStopped("Line1"));
            run.Device.GetStatus("Line1");
            // a fault of the service (unknown line) is logged, not thrown
            run.Device.StopLine("NoSuchLine");
            Assert.Equal(new[] { "StopLine Line1", "GetLineStatus Line1", "ContinueLine Line1", "GetLineStatus Line1", "GetLineStatus Line1", "StopLine NoSuchLine" }, run.Line.Calls.ToArray());
        }
    }
}
