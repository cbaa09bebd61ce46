/*
 * Connects a SCADA virtual device to a placement line's event service and turns finished-board
 * events into one structured value on the "生产过程数据" tag. Start looks up an existing subscription
 * for this machine's callback endpoint, opens the callback receiver, then renews or creates the
 * subscription and sets a timer to renew it at half its one-day lifetime. Stop undoes these steps
 * in reverse and drops the receiver, so a later Start builds everything again. Read and write
 * packaging is switched off, so values reach tags only through event handlers. A separate
 * line-control proxy, built on first use, serves GetStatus, StopLine and ContinueLine.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.Monitoring.Proxy.Architecture.Objects;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.Monitoring.Proxy.Business.BaseClasses;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.LineControl.Proxy.Business.Objects;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
using Cyretix.As.Oib.WS.Eventing.Contracts.Messages;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy
{
    public class OIBDevice : VirtualDevice, ISMTDevice
    {
        public override string ClassType
        {
            // The getter joins the type's full name and its module file name, and the empty setter
            // discards assigned values, so the result always describes this type.
            get { return typeof(OIBDevice).FullName + "," + typeof(OIBDevice).Assembly.ManifestModule.Name; }
            set { }
        }
        /// <summary>
        /// Created once by StartReceiver and reused by later Starts until Stop disposes and clears
        /// it.
        /// </summary>
        private ReliableReceiver _receiver;
        private Subscriber _subscriber;
        /// <summary>
        /// Set by InitOIBSession when the server already lists a matching subscription, or by
        /// CreateSubscription. Only DeleteSubscription clears it, and renew and unsubscribe both
        /// need it.
        /// </summary>
        private Subscription _currentSubscription;
        /// <summary>
        /// True only when the last InitOIBSession reached the subscription manager without
        /// throwing. While it is false, Start opens no receiver, makes no subscription and starts
        /// no timer.
        /// </summary>
        private bool _initial = false;
        private System.Threading.Timer _renewTimer;
        /// <summary>
        /// Built lazily by InitializeLineControlPoxy on the first line-control call and released in
        /// Stop.
        /// </summary>
        private LineControl _LineControlProxy;
        /// <summary>
        /// The setter uses an as-cast, so assigning any other config type leaves OIBServerConfig
        /// null. The endpoint properties that read it would then throw NullReferenceException.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => OIBServerConfig; set => OIBServerConfig = value as OIBServerConfig; }
        internal OIBServerConfig OIBServerConfig { get; private set; }
        /// <summary>
        /// Always points at the local machine on port 1406, not at Server, so line control goes
        /// through this host.
        /// </summary>
        public string ControllerEndpoint => "net.tcp://" + Environment.MachineName + ":1406/Cyretix.As.Oib.SiplacePro.LineControl/Reliable";
        public string CallbackEndpoint => string.Format("net.tcp://{0}:{1}/Cyretix.As.Oib.ZALVIRIO.MELLARIA", Environment.MachineName, this.OIBServerConfig.LocalPort);
        /// <summary>
        /// HTTP on the configured Server at port 1405. InitOIBSession connects here and fails if
        /// Server is unreachable.
        /// </summary>
        public string SubscriptionManagerEndpoint =>
                                               "http://" + this.OIBServerConfig.Server + ":1405/Cyretix.As.Oib.WS.Eventing.Services/SubscriptionManager";
        /// <summary>
        /// Evaluated fresh on every read, giving one day from the current UTC time. Each subscribe
        /// or renew therefore asks for a full day from the moment of the call.
        /// </summary>
        private DateTime NewExpiryDate
        {
            get
            {
                return DateTime.UtcNow + TimeSpan.FromDays(1);
            }
        }
        public override ControlStrategy ControlType => ControlStrategy.OnlyWrite;
        public ZALVIRIO.SCADA.IO.SMT.SMTPickUpInfo SMTData { get; set; }

        public bool IsRemoteIOEnable { get; set; }
        public string MesDeviceId { get; set; }

        public override void Init()
        {
            base.Init();
        }

        public override void Start()
        {
            // Runs on every Start and replaces _subscriber each time. Its success flag decides
            // everything below.
            InitOIBSession();
            base.Start();
            if (_initial)
            {
                // A subscription the server already holds for this callback address is reused and
                // extended, so no second one is created for the same endpoint.
                if (_currentSubscription != null)
                {
                    StartReceiver();
                    RenewSubscription();
                }
                else
                {
                    // The receiver must exist before CreateSubscription, because the subscribe
                    // call reads _receiver.CallbackEndpointString.
                    StartReceiver();
                    CreateSubscription();
                }
                // Disposing the previous timer keeps repeated Starts from leaving several renew
                // timers running.
                _renewTimer?.Dispose();
                // NewExpiryDate minus now is just under 24 hours, and halving the ticks gives
                // about 12 hours. Renewal therefore happens twice per expiry window, and one
                // failed attempt still leaves time before expiry.
                var renewPeriod = TimeSpan.FromTicks((NewExpiryDate - DateTime.UtcNow).Ticks / 2);
                // The first call waits one full period, then repeats at the same interval.
                _renewTimer = new System.Threading.Timer(OnRenewTimer, null, renewPeriod, renewPeriod);
            }
        }

        public override void Stop()
        {
            // Unsubscribe happens here so the server stops sending to a callback that is no longer
            // listening. The receiver is detached and disposed.
            base.Stop();
            // The timer goes first so no further renewals are scheduled once the subscription is
            // removed.
            _renewTimer?.Dispose();
            _renewTimer = null;
            DeleteSubscription();
            ReleaseLineControlProxy();
            if (_receiver != null)
            {
                // Handlers are detached before disposal so that events arriving during shutdown no
                // longer reach this device.
                _receiver.BoardProcessedEventReceived -= ReceiverOnBoardProcessedEventReceived;
                _receiver.StationEventReceived -= ReceiverOnStationEventReceived;
                (_receiver as IDisposable)?.Dispose();
            }
            // Clearing the field makes the next Start build a fresh receiver and attach the
            // handlers again.
            _receiver = null;
        }
        /// <summary>
        /// 创建默认addresses
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            // This RegNo must match the string the board-event handler searches for. If the two
            // differ, the handler finds no tag, and the resulting exception is caught and logged,
            // so no value is published.
            IoTags.Add(new DynamicIOTag() { Name = "生产过程数据", IsReadOnly = true, ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "生产过程数据", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            IoTags.Add(new StringIOTag { Name = "设备状态", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "设备状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            // Name and RegNo differ on this tag, so lookups by RegNo must use "IO模块状态".
            IoTags.Add(new StringIOTag { Name = "IO模块连接状态", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "IO模块状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            IoTags.Add(new BoolIOTag { Name = "停线功能启用状态", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "停线功能启用状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            IoTags.Add(new StringIOTag { Name = "停线控制状态", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "停线控制状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            IoTags.Add(new StringIOTag { Name = "IO输出状态", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "IO输出状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });
            IoTags.Add(new StringIOTag { Name = "MES设备ID", ReadWriteMode = ReadWriteMode.ReadOnly, TagType = ZALVIRIO.SCADA.Common.TagType.IO, Address = new IOAddress() { RegNo = "MES设备ID", Register = "SMT", RwMode = ReadWriteMode.ReadOnly } });

        }

        /// <summary>
        /// Returning false keeps every address out of the polling read and write packages. No
        /// device commands are built, and tag values come only from the event handlers.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        /// <summary>
        /// Returns a null result without contacting the device.
        /// </summary>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            return null;
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return null;
        }

        /// <summary>
        /// The receiver and its two handlers are set up only while the field is null, so calling
        /// Start again never attaches a handler twice.
        /// </summary>
        private void StartReceiver()
        {
            if (_receiver == null)
            {
                var binding = EndpointHelper.CreateBindingFromEndpointString(CallbackEndpoint, true, true);
                _receiver = new ReliableReceiver(new System.ServiceModel.EndpointAddress(CallbackEndpoint), binding, false);
                _receiver.BoardProcessedEventReceived += ReceiverOnBoardProcessedEventReceived;
                _receiver.StationEventReceived += ReceiverOnStationEventReceived;
            }
        }

        /// <summary>
        /// Builds the subscriber for the manager endpoint and asks for subscriptions filtered by
        /// the default topic and this callback endpoint. Any exception, such as an unreachable
        /// server, sets _initial to false and logs only the message. When nothing matches,
        /// _currentSubscription keeps whatever value it had before.
        /// </summary>
        private void InitOIBSession()
        {
            try
            {
                var subscriptionManagerEndpoint = SubscriptionManagerEndpoint;
                var subscriptionManagerAddress = new System.ServiceModel.EndpointAddress(subscriptionManagerEndpoint);
                _subscriber = new Subscriber(subscriptionManagerAddress,
                    EndpointHelper.CreateBindingFromEndpointString(subscriptionManagerEndpoint, false, false));
                var subscription = new SubscriptionDescriptor
                {
                    Topic = _subscriber.DefaultTopic,
                    Endpoint = EndpointAddressAugust2004.FromEndpointAddress(new System.ServiceModel.EndpointAddress(
                            CallbackEndpoint))
                };
                Subscription[] subscriptions = _subscriber.GetSubscriptions(subscription);
                // GetLength(0) on a one-dimensional array is its length. When several
                // subscriptions match, only the first is adopted.
                if (subscriptions != null && subscriptions.GetLength(0) > 0)
                {
                    _currentSubscription = subscriptions[0];
                }
                _initial = true;
            }
            catch (Exception e)
            {
                _initial = false;
                Logger.Warn("CYRETIX 初始化失败" + e.Message);
            }
        }

        /// <summary>
        /// Builds one SMTBoardData per event. DeviceId comes from the station and Barcode and
        /// TimeStamp from the first processed board. Qty is the number of UsedDetails entries, not
        /// a sum of their counts. Each entry becomes one pick-up row, so an entry with
        /// AccessTotal_Int 50 and IdentError_Int 2 gives PickUpQty 50 and LostQty 2. Every row
        /// shares the first board's BoardNumber and StationTime.
        /// </summary>
        private void ReceiverOnBoardProcessedEventReceived(object sender, Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.BoardProcessedEventArgs e)
        {
      
            try
            {
                // The tag is found by RegNo. When none matches, area is null and the update below
                // throws inside the inner try.
                var area = Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();
                var dataInfo = new SMTBoardData();
                List<SMTPickUpInfo> infos = new List<SMTPickUpInfo>();

                var oda = e.BoardProcessedData;
                // An event without data is logged and dropped, and no tag value is written.
                if (oda == null)
                {
                    Logger.Info($"BoardProcessedData is null");
                    return;
                }
                else
                {
                    // When ProcessedBoards is null, the ?. yields null and null > 0 is false, so a
                    // null list is treated the same as an empty one.
                    if (oda.ProcessedBoards?.Count > 0)
                    {
                        var model = oda.ProcessedBoards[0];
                        try
                        {
                            var pickupError = e.BoardProcessedData;
                            // A null PickupErrors or UsedDetails list throws here, and the inner
                            // catch logs it without updating the tag.
                            var pickupErrorCount = pickupError.PickupErrors.Count;
                            var pikcUpOkCount = pickupError.UsedDetails.Count;
                            dataInfo.DeviceId = e.BoardProcessedData.Station.MachineId;
                            dataInfo.Qty = pikcUpOkCount;
                            dataInfo.Barcode = model.Barcode;
                            dataInfo.TimeStamp = model.StationTime;

                            foreach (var errordata in e.BoardProcessedData.UsedDetails)
                            {
                                SMTPickUpInfo pickUpInfo = new SMTPickUpInfo();
                                pickUpInfo.BoardId = model.BoardNumber.ToString();
                                pickUpInfo.PickUpQty = errordata.AccessTotal_Int;
                                pickUpInfo.LostQty = errordata.ExtendedRejects.IdentError_Int;
                                pickUpInfo.LenaName = e.BoardProcessedData.Recipe.Conveyor.ToString();
                                pickUpInfo.PN = errordata.TrackEntry.ComponentName;
                                pickUpInfo.FeederId = errordata.FeederId;
                                pickUpInfo.Placholder = errordata.TrackEntry.Track.ToString();
                                pickUpInfo.DrawDate = model.StationTime;
                                infos.Add(pickUpInfo);
                            }
                            dataInfo.PickUpDtlInfos = infos;
                            // Exactly one tag update is written per event, and only after every
                            // row is built, so a failure partway through the loop publishes
                            // nothing.
                            UpdateIOTagValue(new IOTagValueInfo(area.TagId, dataInfo));
                        }
                        catch (Exception oex)
                        {
                            Logger.Warn(string.Format("数据获取失败{0},堆栈信息:{1}",oex,oex.StackTrace));
                        }

                    }
                    else
                    {
                        Logger.Info($"数据量为空");
                    }

                }
             
            }
            catch (Exception ex)
            {
                Logger.Warn("BoardProcessedData读取错误,错误信息:"+ ex.Message+",堆栈信息:"+ex.StackTrace);
            }
        }

        /// <summary>
        /// Station events are only logged at Info level, one line per state transition, and never
        /// change tag values.
        /// </summary>
        private void ReceiverOnStationEventReceived(object sender, Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.StationEventArgs args)
        {
            var stationEventComposite = args.StationEventComposite;
            if (stationEventComposite != null && stationEventComposite.StateTransitions != null)
            {
                foreach (var stateTransition in stationEventComposite.StateTransitions)
                {
                    Logger.Info("  State Transition: Machine: " + stationEventComposite.Station.Name + " Processing area: " + stateTransition.ProcessingArea.ToString() + " into state " + stateTransition.StationState.ToString());
                }
            }
        }

        /// <summary>
        /// Subscribes with the receiver's callback address, a one-day expiry and WSE delivery, then
        /// looks the subscription up by the returned manager identifier to get the object that
        /// renew and unsubscribe need. If the lookup returns nothing, the field stays null and
        /// timer renewals do nothing until the next Start. Exceptions are not caught here and
        /// propagate out of Start.
        /// </summary>
        private void CreateSubscription()
        {
            if (_currentSubscription == null)
            {
                var subscribeResult = _subscriber.Subscribe(
                    _receiver.CallbackEndpointString,
                    NewExpiryDate,
                    DeliveryModeType.WSE);
                var subscriptionDescriptor = new SubscriptionDescriptor { Id = subscribeResult.SubscriptionManager.Identifier.ToString() };
                Subscription[] subscriptions = _subscriber.GetSubscriptions(subscriptionDescriptor);
                if (subscriptions != null && subscriptions.GetLength(0) > 0)
                {
                    _currentSubscription = subscriptions[0];
                }
            }
        }

        /// <summary>
        /// Does nothing without a current subscription. The local Expires is updated only after
        /// Renew returns, so a failed renewal leaves the old expiry recorded. When called from
        /// Start, exceptions propagate to the caller.
        /// </summary>
        private void RenewSubscription()
        {
            if (_currentSubscription != null)
            {
                var newExpiry = NewExpiryDate;
                var renewRequest = new RenewRequest(_currentSubscription.Manager.Identifier,
                    new Renew(new Expires(newExpiry)));
                _subscriber.Renew(renewRequest);
                _currentSubscription.Expires = newExpiry;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Any exception is caught and logged, because an unhandled
        /// exception on a timer thread would end the process.
        /// </summary>
        private void OnRenewTimer(object state)
        {
            try
            {
                RenewSubscription();
            }
            catch (Exception e)
            {
                Logger.Warn("Renew got exception: " + e);
            }
        }

        /// <summary>
        /// A failed unsubscribe is only logged, and the local reference is cleared either way. The
        /// next Start therefore queries the server again and may adopt a subscription that was
        /// never removed.
        /// </summary>
        private void DeleteSubscription()
        {
            if (_currentSubscription != null)
            {
                try
                {
                    _subscriber.Unsubscribe(_currentSubscription.Manager.Identifier, _subscriber.DefaultTopic);
                }
                catch (Exception e)
                {
                    Logger.Warn("Unsubscribe got exception: " + e);
                }
                _currentSubscription = null;
            }
        }

        public string GetConntrolState()
        {
            return null;
        }

        public object GetDeviceStatus()
        {
            return null;
        }

        /// <summary>
        /// Builds the proxy once and reuses it. The binding turns off security and reliable
        /// sessions, allows port sharing, uses 10-minute open, close and receive timeouts, and
        /// raises size limits and reader quotas to int.MaxValue (2147483647 is the same value).
        /// </summary>
        private void InitializeLineControlPoxy()
        {
            if (_LineControlProxy == null)
            {
                System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding();
                binding.Security.Mode = System.ServiceModel.SecurityMode.None;
                binding.CloseTimeout = TimeSpan.FromMinutes(10);
                binding.OpenTimeout = TimeSpan.FromMinutes(10);
                binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                // The chained assignment first sets SendTimeout to TimeSpan.MaxValue, then gives
                // InactivityTimeout that same value.
                binding.ReliableSession.InactivityTimeout = binding.SendTimeout = TimeSpan.MaxValue;
                binding.ReliableSession.Enabled = true;
                binding.PortSharingEnabled = true;
                // 512 * 1024 is 524288 bytes for the buffer pool.
                binding.MaxBufferPoolSize = 512 * 1024;
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxReceivedMessageSize = 2147483647;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

                System.ServiceModel.EndpointAddress remoteAddress = new System.ServiceModel.EndpointAddress(ControllerEndpoint);

                _LineControlProxy = new LineControl(remoteAddress, binding);
            }
        }

        /// <summary>
        /// A dispose failure is only logged. The finally block always clears the field, so the next
        /// line-control call builds a new proxy.
        /// </summary>
        private void ReleaseLineControlProxy()
        {
            try
            {
                if (_LineControlProxy != null)
                {
                    _LineControlProxy.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.Warn("ERROR: failed to dispose of line control proxy: " + e);
            }
            finally
            {
                _LineControlProxy = null;
            }
        }

        /// <summary>
        /// Expects _LineControlProxy to be set already, which the three public callers ensure by
        /// initializing it first. Output goes to the Trace level, listing each station with its
        /// right conveyor labelled 1 and its left conveyor labelled 2.
        /// </summary>
        public void ShowLineStatus(String lineName)
        {
            var stats = _LineControlProxy.GetLineStatus(lineName);

            Logger.Trace("LINE Status");
            Logger.Trace("  Line:                          \t" + stats.Line);
            Logger.Trace("  LineControlServer:       \t" + stats.LineControlServerHostName);
            Logger.Trace("  ProductionSchedule:      \t" + stats.ProductionSchedule);
            foreach (var from in stats.LineControlStationStati)
            {
                Logger.Trace("-------------------------------------------------------------");
                Logger.Trace("STATION:                  \t" + from.Name);
                Logger.Trace("  HostName:            \t" + from.HostName);
                Logger.Trace("  HostIP:                    \t" + from.HostIP);
                Logger.Trace("  ConnectionState:     \t" + from.ConnectionState);
                Logger.Trace("  SetupName:           \t" + from.SetupName);
                Logger.Trace("  SoftwareVersion:     \t" + from.SoftwareVersion);

                Logger.Trace("-------------------------------------------------------------");
                Logger.Trace("RIGHT conveyor (1):");
                Logger.Trace("  BoardName:           \t" + from.RightConveyorStatus.BoardName);
                Logger.Trace("  BoardSide:              \t" + from.RightConveyorStatus.BoardSide);
                Logger.Trace("  ProcessState:        \t" + from.RightConveyorStatus.ProcessState);
                Logger.Trace("  RecipeName:          \t" + from.RightConveyorStatus.RecipeName);

                Logger.Trace("-------------------------------------------------------------");
                Logger.Trace("LEFT conveyor (2):");
                Logger.Trace("  BoardName:           \t" + from.LeftConveyorStatus.BoardName);
                Logger.Trace("  BoardSide:              \t" + from.LeftConveyorStatus.BoardSide);
                Logger.Trace("  ProcessState:        \t" + from.LeftConveyorStatus.ProcessState);
                Logger.Trace("  RecipeName:          \t" + from.LeftConveyorStatus.RecipeName);
            }
        }

        /// <summary>
        /// The typed FaultException must be caught before CommunicationException, because
        /// FaultException derives from it. Swapping the order would send line-control faults to the
        /// generic communication branch. No error is rethrown, so callers cannot detect failure.
        /// </summary>
        public void GetStatus(String lineName)
        {
            try
            {
                InitializeLineControlPoxy();
                ShowLineStatus(lineName);
            }
            catch (System.ServiceModel.FaultException<Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults.SiplaceProLineControlFault> e)
            {
                Logger.Warn("LINECONTROL ERROR: " + e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                Logger.Warn("COMMUNICATION ERROR: " + e.Message);
            }
            catch (Exception e)
            {
                Logger.Warn("ERROR: " + e.Message);
            }
        }

        /// <summary>
        /// The returned bool only picks the log message, and the status is logged in either case.
        /// As in GetStatus, every error is logged and swallowed.
        /// </summary>
        public void StopLine(String lineName)
        {
            try
            {
                InitializeLineControlPoxy();
                if (_LineControlProxy.StopLine(lineName))
                    Logger.Trace("Line " + lineName + " stopped.");
                else
                    Logger.Trace("Line " + lineName + " NOT stopped.");
                ShowLineStatus(lineName);
            }
            catch (System.ServiceModel.FaultException<Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults.SiplaceProLineControlFault> e)
            {
                Logger.Warn("LINECONTROL ERROR: " + e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                Logger.Warn("COMMUNICATION ERROR: " + e.Message);
            }
            catch (Exception e)
            {
                Logger.Warn("ERROR: " + e.Message);
            }
        }

        /// <summary>
        /// Mirrors StopLine: the result chooses the log text, the line status is logged afterwards,
        /// and exceptions are logged and not rethrown.
        /// </summary>
        public void ContinueLine(String lineName)
        {
            try
            {
                InitializeLineControlPoxy();
                if (_LineControlProxy.ContinueLine(lineName))
                    Logger.Trace("Line " + lineName + " continued.");
                else
                    Logger.Trace("Line " + lineName + " NOT continued.");
                ShowLineStatus(lineName);
            }
            catch (System.ServiceModel.FaultException<Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults.SiplaceProLineControlFault> e)
            {
                Logger.Warn("LINECONTROL ERROR: " + e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                Logger.Warn("COMMUNICATION ERROR: " + e.Message);
            }
            catch (Exception e)
            {
                Logger.Warn("ERROR: " + e.Message);
            }
        }
        public InvokeResult StartSMTDevice()
        {
            return null;
        }

        public InvokeResult StopSMTDevice()
        {
            return null;
        }
    }
}
