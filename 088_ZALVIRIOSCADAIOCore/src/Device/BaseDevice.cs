/*
 * Base class for one field device in the IO core. It turns the device's IO tags into read packages
 * grouped by scan cycle, polls them from a background thread, and buffers and batches writes. It
 * also tracks channel and device health to raise lifecycle events. Init must run before Start,
 * because Start builds packages from the Addresses map and the system tags that Init collects.
 * Start connects through overridable hooks, prebuilds read commands for polled strategies and
 * launches the cycle thread; Stop marks still-buffered writes as Bad, ends the thread and
 * disconnects. Concrete protocols supply packing rules and command creation through abstract
 * members, while the IOController runs the commands and applies tag value updates.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.RDDC;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;
using Timer = System.Timers.Timer;
using EventInfo = ZALVIRIO.SCADA.EventBus.EventInfo;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// Abstract device whose children are its channels and its IO tags, exposed together through
    /// the collection overrides near the end. Subclasses decide how addresses merge into packages,
    /// how read and write commands are built and executed, and which control strategy selects
    /// polled reading.
    /// </summary>
    [JsonConverter(typeof(BaseJsonConverter<BaseDevice>))]
    public abstract class BaseDevice : BaseObjCollection<IBaseObject>, ILoadRecipe, ILoadTask
    {
        /// <summary>
        /// Floor in milliseconds for the base grouping cycle in CalcGroupByCycle; a smallest tag
        /// cycle below 5 is raised to 5.
        /// </summary>
        protected const int MinScanCycle = 5;
        /// <summary>
        /// Per-package cache of prebuilt read command infos, filled by InitIoGroupCommand only for
        /// polled strategies; while it is null, CycleCheck flushes writes but does no polling.
        /// </summary>
        protected IDictionary<IOPackage, List<CommandInfo>> IoPackageCmdInfos;

        private Thread _cycleCheckThread;
        /// <summary>
        /// Maps tag identity to that tag's address; Init rebuilds it, and every write path and
        /// read-by-id path resolves identities through it.
        /// </summary>
        private Dictionary<long, IOAddress> _addresses;
        private List<string> _rddcDevices;
        /// <summary>
        /// Consecutive no-response count; ResponseErrorHandler zeroes it, so it measures only an
        /// unbroken run of no-response failures.
        /// </summary>
        private int _channelNoResponseCount;
        /// <summary>
        /// Consecutive response-error count; NoResponseErrorHandler zeroes it, so each counter
        /// tracks only its own streak.
        /// </summary>
        private int _channelResponseErrorCount;

        /// <summary>
        /// Fault timer created by StartErrorCheckTimer when the channel becomes Interrupt and fault
        /// handling is Disabled.
        /// </summary>
        private Timer _errorCheckTimer;
        /// <summary>
        /// Number of consecutive response errors that raises NeedReset; with 5, the fifth error in
        /// a row resets the count and fires the event.
        /// </summary>
        protected int NeedResetMaxErrCount = 5;
        private List<string> _rddcChannels;
        private ObjectCollection<BaseDevice, IIOTag> _ioTags;
        private ObjectCollection<BaseDevice, Channel.Channel> _channels;

        /// <summary>
        /// Pending writes as identity/value pairs, appended by CacheWriteValue and drained by
        /// CheckWriteValueBuffer, WriteValue or Stop; the list's SyncRoot is the lock those paths
        /// share.
        /// </summary>
        private readonly List<KeyValuePair<long, object>> _writeValueBuffer;

        /// <summary>
        /// Times of the first and the latest buffered write; CheckWriteValueBuffer compares them
        /// with the current time to decide when a batch goes out.
        /// </summary>
        private DateTime _cacheWriteValueFirstTime;
        private DateTime _cacheWriteValueLastTime;
        private DeviceStatus _deviceStatus;
        private ChannelStatus _channelStatus;
        private List<Channel.Channel> _runtimeChannels;
        private DateTime _LastScanTime;
        private string errorScript;

        public abstract override string ClassType { get; set; }

        /// <summary>
        /// Batch size at which CheckWriteValueBuffer flushes the write buffer at once.
        /// </summary>
        [JsonIgnore] public abstract int MaxWritePackageLength { get; }

        public abstract ProtocolConfig ProtocolConfig { get; set; }

        /// <summary>
        /// PollingReading and PollAndPush turn on prebuilt polling, synchronous WriteValue and the
        /// cycle-thread stop on fault timeout; any other strategy takes the other branches.
        /// </summary>
        [JsonIgnore] public abstract ControlStrategy ControlType { get; }

        private bool _isRunning;
        private string _switchDeviceTag;
        private string _workDeviceTag;
        private string _switchChannelTag;
        private string _workChannelTag;
        private string _currentChannelName;
        /// <summary>
        /// Project captured once at construction from the server host; in manual-handle mode the
        /// cycle thread runs the device script against it.
        /// </summary>
        private readonly IProject _project = ServerHostManager.GetServerHost().Project;
        /// <summary>
        /// Loop flag for the cycle thread, separate from IsRunning so StopCycleCheckTimer can end
        /// the loop by itself.
        /// </summary>
        private bool _isThreadRunning;

        [JsonIgnore] public bool IsRunning
        {
            get { return _isRunning; }
            protected set
            {
                OnPropertyChanged(nameof(IsRunning));
                _isRunning = value;
            }
        }

        /// <summary>
        /// Supplies the session, command queues, pending write set and tag updater that most
        /// methods here rely on.
        /// </summary>
        [JsonIgnore] public IOController IOController { get; set; }

        [JsonIgnore]
        public bool IsOnline
        {
            // True only when a controller is assigned and its session reports a connection;
            // ChannelStatus and DeviceStatus play no part.
            get { return IOController != null && IOController.Session.IsConnected; }
        }
        
        /// <summary>
        /// System tags found by name in Init; when present, status and run-state changes push their
        /// values through UpdateIOTagValue.
        /// </summary>
        private BoolIOTag IsOnLineTag;
        private Int32IOTag RunStateTag;

        #region 事件定义

        public event EventHandler Disabled;
        public event EventHandler Failed;
        public event EventHandler Started;
        public event EventHandler Stopped;
        public event EventHandler Succeeded;
        public event EventHandler NeedReset;
        public event EventHandler StartFailed;

        public void OnStarted()
        {
            Started?.Invoke(this, EventArgs.Empty);
        }

        public void OnStartFailed()
        {
            Logger.Trace($"Device:{Name} Event StartFailed IOController:{IOController?.Identity}");
            StartFailed?.Invoke(this, EventArgs.Empty);
        }

        public void OnStopped()
        {
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        public void OnFailed()
        {
            Logger.Trace($"Device:{FullName} Method OnFailed IOController:{IOController?.Identity}");
            Failed?.Invoke(this, EventArgs.Empty);
        }

        public void OnNeedReset()
        {
            // A reset is requested only while the controller runs; otherwise the call does nothing
            // and DeviceStatus stays as it was.
            if (IOController == null || IOController.IsRunning == false)
            {
                return;
            }

            // The status becomes Resetting before the event, so handlers already see it.
            DeviceStatus = DeviceStatus.Resetting;
            Logger.Trace($"Device:{FullName} Event NeedReset IOController:{IOController?.Identity}");
            NeedReset?.Invoke(this, EventArgs.Empty);
        }

        public void OnSucceeded()
        {
            Succeeded?.Invoke(this, EventArgs.Empty);
        }
        
        public void OnDisabled()
        {
            // The device is marked Disabled before the event is raised.
            DeviceStatus = DeviceStatus.Disabled;
            Logger.Trace($"Device:{Name} Event Disabled IOController:{IOController?.Identity}");
            Disabled?.Invoke(this, EventArgs.Empty);
        }
        
        #endregion

        protected BaseDevice()
        {
            // Defaults: a 5000 communication timeout, a DelayTime of 500, an empty write buffer
            // and a new fault configuration.
            IoGroups = new List<IOGroup>();
            _writeValueBuffer = new List<KeyValuePair<long, object>>();
            Timeout = 5000;
            DelayTime = 500;
            FaultConfig = new FaultConfig();
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                OnPropertyChanged(nameof(Enable));
                // Enabling only lifts Disabled back to None and keeps any other status, while
                // disabling forces Disabled whatever the current status.
                if (_enable)
                {
                    if (DeviceStatus == DeviceStatus.Disabled)
                    {
                        DeviceStatus = DeviceStatus.None;
                    }
                }
                else
                {
                    DeviceStatus = DeviceStatus.Disabled;
                }
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int CommandInterval { get; set; } = 30;
        [JsonIgnore] public DateTime LastScanTime
        {
            get { return _LastScanTime; }
            set
            {
                // An unchanged timestamp raises no notification.
                if (value == _LastScanTime) return;
                _LastScanTime = value;
                this.OnPropertyChanged(nameof(LastScanTime));
            }
        }

        /// <summary>
        /// Set by Init to the smallest readable tag cycle plus DelayTime, or left at int.MaxValue
        /// when the device has no readable tag.
        /// </summary>
        [JsonIgnore] public int MinScanningIntervalTime { get; set; }

        public string DeviceType { get; set; }

        public string DeviceModels { get; set; }
        private string _AssetsCode;
        public string AssetsCode
        {
            get
            {
                return _AssetsCode;
            }
            set
            {
                if (value != _AssetsCode)
                {
                    _AssetsCode = value;
                    OnPropertyChanged(nameof(AssetsCode));
                }
            }
        }

        private string _mesModel;
        public string MesModel
        {
            get { return _mesModel; }
            set
            {
                if (value != _mesModel)
                {
                    _mesModel = value;
                    OnPropertyChanged(nameof(MesModel));
                }
            }
        }

        private RunState _DeviceRunState;
        public RunState DeviceRunState
        {
            get
            {
                return _DeviceRunState;
            }
            set
            {
                if (value != _DeviceRunState)
                {
                    _DeviceRunState = value;
                    
                    // The run-state tag gets the enum's integer value only when that tag exists
                    // and a controller is attached; before Init or without a controller only the
                    // property changes.
                    if (RunStateTag != null && this.IOController != null)
                    {
                        this.UpdateIOTagValue(
                            new IOTagValueInfo(RunStateTag.Identity, (int) value)
                        );
                    }
                    
                    OnPropertyChanged(nameof(DeviceRunState));
                }
            }
        }
        private string _mesDeviceName;
        public string MesDeviceName
        {
            get
            {
                return _mesDeviceName;
            }
            set
            {
                if (value != _mesDeviceName)
                {
                    _mesDeviceName = value;
                    OnPropertyChanged(nameof(MesDeviceName));
                }
            }
        }
        private bool _manualHandle;
        public bool ManualHandle
        {
            get
            {
                return _manualHandle;
            }
            set
            {
                if (value != _manualHandle)
                {
                    _manualHandle = value;
                    OnPropertyChanged(nameof(ManualHandle));
                }
            }
        }
        private string _script;
        public string Script
        {
            get
            {
                return _script;
            }
            set
            {
                if (value != _script)
                {
                    _script = value;
                    OnPropertyChanged(nameof(Script));
                }
            }
        }


        private int _timeout;//通讯超时时间 
        public int Timeout
        {
            get { return _timeout; }
            set
            {
                if (value != _timeout)
                {
                    _timeout = value;
                    OnPropertyChanged(nameof(Timeout));
                }
            }
        }

        private bool _enableRDDCPort;

        public bool EnableRDDCPort
        {
            get { return _enableRDDCPort; }
            set
            {
                if (value != _enableRDDCPort)
                {
                    _enableRDDCPort = value;
                    OnPropertyChanged(nameof(EnableRDDCPort));
                }
            }
        }

        private uint _rddcPort;

        public uint RDDCPort
        {
            get { return _rddcPort; }
            set
            {
                if (value != _rddcPort)
                {
                    _rddcPort = value;
                    OnPropertyChanged(nameof(RDDCPort));
                }
            }
        }
        /// <summary>
        /// Milliseconds added to every group cycle when polling and to MinScanningIntervalTime; it
        /// is also the longest a buffered write batch waits.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int DelayTime { get; set; }
        
        public ReadWriteMode ReadWriteMode { get; set; }
        
        /// <summary>
        /// Created in the constructor. ErrorCounts sets the no-response threshold, HandleType
        /// chooses whether the fault timer runs, and Duration sets that timer's length in minutes.
        /// </summary>
        public FaultConfig FaultConfig { get; protected set; }
        
        public string DeviceGroupName { get; set; }

        public override string FullName
        {
            get
            {
                // Only the part of DeviceGroupName after its first dot is used. Example:
                // Parent.FullName "Plant", DeviceGroupName "Area.Line1" and Name "Pump" give
                // "Plant.Line1.Pump"; a group name without a dot, or ending at its dot, falls back
                // to base.FullName.
                if (Parent != null && Parent.FullName != null && DeviceGroupName != null &&
                    DeviceGroupName.Contains('.'))
                {
                    var index = DeviceGroupName.IndexOf('.');
                    if (DeviceGroupName.Length > index + 1)
                    {
                        var filter = DeviceGroupName.Substring(index + 1);
                        return Parent.FullName + "." + filter + "." + Name;
                    }
                }

                return base.FullName;
            }
        }
        /// <summary>
        /// Cleared by Start and Exit; while true, ChannelSuccessHandler raises Succeeded even when
        /// the channel already communicates.
        /// </summary>
        [JsonIgnore] public bool IsLowSpeedScanning { get; set; }
        
        [JsonIgnore]
        public Dictionary<long, IOAddress> Addresses
        {
            // Created lazily, so callers never see null before Init.
            get { return _addresses ?? (_addresses = new Dictionary<long, IOAddress>()); }
            set { _addresses = value; }
        }
        [JsonIgnore] public ChannelStatus ChannelStatus
        {
            get
            {
                return _channelStatus;
            }
            set
            {
                // A repeated status is ignored, so the online tag is rewritten and the trace
                // logged only on real transitions.
                if (!_channelStatus.Equals(value))
                {
                    _channelStatus = value;

                    // Online means the device is Scanning and the channel is Communicate; this
                    // setter and the DeviceStatus setter compute it the same way, so a change to
                    // either keeps the tag in step.
                    if (IsOnLineTag != null)
                    {
                        UpdateIOTagValue(
                            new IOTagValueInfo(IsOnLineTag.Identity, _deviceStatus == DeviceStatus.Scanning &&
                                                                     _channelStatus == ChannelStatus.Communicate)
                        );
                    }

                    OnPropertyChanged(nameof(ChannelStatus));
                    Logger.Trace($"Device:{Name} ChannelStatus:{_channelStatus} {_channelResponseErrorCount} / {_channelNoResponseCount} IOController:{IOController?.Identity}");
                }
            }
        }
        [JsonIgnore] public DeviceStatus DeviceStatus
        {
            get
            {
                return _deviceStatus;
            }
            set
            {
                if (!_deviceStatus.Equals(value))
                {
                    _deviceStatus = value;
                    // Setting None on a device whose Enable is false stores Disabled instead, so
                    // such a device ends Stop as Disabled rather than None.
                    if (_deviceStatus == DeviceStatus.None && !_enable)
                    {
                        _deviceStatus = DeviceStatus.Disabled;
                    }

                    // Every status change also stamps LastScanTime with the current time.
                    LastScanTime = DateTime.Now;

                    // Unlike the ChannelStatus setter, this one also requires a controller before
                    // pushing the online tag.
                    if (IsOnLineTag != null && IOController != null)
                    {
                        UpdateIOTagValue(
                            new IOTagValueInfo(IsOnLineTag.Identity, _deviceStatus == DeviceStatus.Scanning &&
                                                                     _channelStatus == ChannelStatus.Communicate)
                        );
                    }
                    OnPropertyChanged(nameof(DeviceStatus));
                }
            }
        }
        /// <summary>
        /// Read packages grouped by normalized cycle, cleared and rebuilt on each Start.
        /// </summary>
        [JsonIgnore] public IList<IOGroup> IoGroups { get; protected set; }

        private bool _enable = true;

        public List<string> RDDCDevices
        {
            get { return _rddcDevices ?? (_rddcDevices = new List<string>()); }
            set { _rddcDevices = value; }
        }

        public string DefaultDevice { get; set; }

        [Reference("冗余设备切换变量", false)]
        public string SwitchDeviceTag
        {
            get { return _switchDeviceTag; }
            set
            {
                if (_switchDeviceTag != value)
                {
                    _switchDeviceTag = value;
                    OnPropertyChanged(nameof(SwitchDeviceTag));
                }
            }
        }

        [Reference("冗余设备工作变量", false)]
        public string WorkDeviceTag
        {
            get { return _workDeviceTag; }
            set
            {
                if (_workDeviceTag != value)
                {
                    _workDeviceTag = value;
                    OnPropertyChanged(nameof(WorkDeviceTag));
                }
            }
        }

        public List<string> RDDCChannels
        {
            get { return _rddcChannels ?? (_rddcChannels = new List<string>()); }
            set { _rddcChannels = value; }
        }

        public string DefaultChannel { get; set; }

        [Reference("冗余通道切换变量", false)]
        public string SwitchChannelTag
        {
            get { return _switchChannelTag; }
            set
            {
                if (_switchChannelTag != value)
                {
                    _switchChannelTag = value;
                    OnPropertyChanged(nameof(SwitchChannelTag));
                }
            }
        }

        [Reference("冗余通道工作变量", false)]
        public string WorkChannelTag
        {
            get { return _workChannelTag; }
            set
            {
                if (_workChannelTag != value)
                {
                    _workChannelTag = value;
                    OnPropertyChanged(nameof(WorkChannelTag));
                }
            }
        }

        /// <summary>
        /// Optional; when set, it is told when the device starts and when a reply succeeds.
        /// </summary>
        [JsonIgnore] public ChannelRDDCMap ChannelRDDCMap { get; set; }

        [JsonIgnore]
        [MessageJsonInclude]
        public string CurrentChannelName
        {
            get
            {
                // The first read without a set name caches the controller session's name; a later
                // session change is not picked up until the setter replaces the value.
                return _currentChannelName ?? (_currentChannelName = IOController?.Session?.Name);
            }
            set
            {
                if (_currentChannelName != value)
                {
                    _currentChannelName = value;
                    OnPropertyChanged(nameof(CurrentChannelName));
                }
            }
        }

        [JsonIgnore] public List<Channel.Channel> RuntimeChannels
        {
            // Created lazily and emptied by Exit.
            get { return _runtimeChannels ?? (_runtimeChannels = new List<Channel.Channel>()); }
            set { _runtimeChannels = value; }
        }
        
        /// <summary>
        /// Does nothing in the base class.
        /// </summary>
        public virtual void SwitchChannel()
        {
        }
        
        public ObjectCollection<BaseDevice, IIOTag> IoTags
        {
            get
            {
                // Created on first access with this device as parent; the setter reparents any
                // collection assigned to it.
                if (_ioTags == null)
                {
                    _ioTags = new ObjectCollection<BaseDevice, IIOTag>(this);
                }

                return _ioTags;
            }
            set
            {
                _ioTags = value;
                _ioTags?.SetParent(this);
            }
        }

        public ObjectCollection<BaseDevice, Channel.Channel> Channels
        {
            // Created on first access like IoTags, and reparented the same way when assigned.
            get { return _channels ?? (_channels = new ObjectCollection<BaseDevice, Channel.Channel>(this)); }
            set
            {
                _channels = value;
                _channels?.SetParent(this);
            }
        }
        public virtual void Init()
        {
            // Reparents the protocol config, resets channel status to UnKnown and rebuilds
            // Addresses from the current tags.
            ProtocolConfig.Parent = this;

            ChannelStatus = ChannelStatus.UnKnown;

            Addresses.Clear();
            MinScanningIntervalTime = int.MaxValue;
            // Each tag's quality and timestamp are cleared and its address registered; a second
            // tag with the same Identity makes Dictionary.Add throw.
            foreach (var ioTag in IoTags)
            {
                ioTag.QualityStamp = 0;
                ioTag.TimeStamp = DateTime.MinValue;
                // Write-only tags are registered but ignored for the minimum. Example: readable
                // cycles of 200 and 1000 with DelayTime 500 leave MinScanningIntervalTime at 700.
                if (ioTag.Address.RwMode != ReadWriteMode.WriteOnly && ioTag.Address.Cycle < MinScanningIntervalTime)
                {
                    MinScanningIntervalTime = ioTag.Address.Cycle;
                }

                Addresses.Add(ioTag.Identity, ioTag.Address);
            }

            if (MinScanningIntervalTime != int.MaxValue) MinScanningIntervalTime += this.DelayTime;
            // FirstOrDefault yields null when a device lacks these tags; the direct casts match
            // the types CreateDefaultAddresses gives them.
            IsOnLineTag = (BoolIOTag)IoTags.Values.FirstOrDefault(t => t.Name == BaseTag.System_IsOnLine);
            RunStateTag = (Int32IOTag) IoTags.Values.FirstOrDefault(t => t.Name == BaseTag.System_WorkState);
        }


        public virtual void Start()
        {
            // Starting a device that is already starting or scanning returns without raising any
            // event; a stopping device raises StartFailed instead.
            if (DeviceStatus == DeviceStatus.Scanning || DeviceStatus == DeviceStatus.Starting)
            {
                Logger.Trace("The " + DeviceGroupName + "." + Name + " start return true");
                return;
            }

            if (DeviceStatus == DeviceStatus.Stopping)
            {
                Logger.Trace("The " + DeviceGroupName + "." + Name + " start return false");
                OnStartFailed();
                return;
            }

            // When the session does not hold its redundancy resource, the parent's RDDC manager is
            // asked to switch away with a communication-error reason, and the start ends without
            // raising StartFailed.
            if (!RDDCHelper.HoldResource(this.IOController.Session))
            {
                Logger.Trace("The current device does not possess a serial port");
                (Parent as DAQManager).RDDCManager.AutoSwitch(this, SwitchReason.CommError);
                return;
            }

            // Both buffer timestamps go to MaxValue; they get real values when CacheWriteValue
            // adds the first write of a batch.
            _cacheWriteValueFirstTime = DateTime.MaxValue;
            _cacheWriteValueLastTime = DateTime.MaxValue;
            IoGroups.Clear();

            // Internal tags, including the two system tags, are left out, so only addresses the
            // protocol reads become packages.
            IoGroups.AddRange(CreateIoPackages(IoTags.Values.Where(t => t.TagType != TagType.InternalTag).Select(t => t.Address).ToArray()));
            // BeforeStart connects; on failure it has already reset IsRunning and both statuses,
            // so only StartFailed is raised here, with an extra trace for virtual devices.
            var result = BeforeStart();
            if (!result.IsSuccess)
            {
                OnStartFailed();
                if (this is VirtualDevice)
                {
                    Logger.Trace($"{FullName} start Failed: {result.Message}");
                }

                return;
            }

            BeforeStartScan();

            // Read commands are prebuilt only for polled strategies; for any other strategy
            // IoPackageCmdInfos is not filled here.
            if (ControlType == ControlStrategy.PollingReading || ControlType == ControlStrategy.PollAndPush)
            {
                InitIoGroupCommand();
            }

            // Scanning must be set before the thread starts, because CycleCheck returns at once in
            // any other status; IsRunning is already true from BeforeStart, so the new loop does
            // not exit.
            DeviceStatus = DeviceStatus.Scanning;

            // After the connect the order is: cycle thread, Started event, redundancy map notice,
            // subclass hook, then the running flag and the bus event.
            StartCycleCheckTimer();
            OnStarted();
            ChannelRDDCMap?.Device_Started();
            AfterStartScan();
            IsLowSpeedScanning = false;

            IsRunning = true;
            // Announces the start on the project event bus as module IO, event DeviceStarted,
            // carrying the device's full name.
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                    new EventInfo()
                    {
                        ModuleName = "IO",
                        EventName = "DeviceStarted"
                    }, new EventArg()
                       {
                           FullName = FullName
                       }
                );

            // The write status of whichever system tags exist is reset to Unknown; the null
            // entries for missing tags are filtered out first.
            UpdateTagWriteStatus(new List<IOAddress>() { IsOnLineTag?.Address, RunStateTag?.Address }.Where(t=> t != null).ToList(), WriteValueStatus.Unknown);
        }

        public void UpdateWorkState()
        {
            // Pushes 0, which the tag description in CreateDefaultAddresses lists as unknown; this
            // goes around DeviceRunState, so the stored property value does not change.
            if (RunStateTag != null && this.IOController != null)
            {
                this.UpdateIOTagValue(
                    new IOTagValueInfo(RunStateTag.Identity, 0)
                );
            }
        }
        public virtual void Stop()
        {
            // Buffered writes not yet sent are dropped: each identity is removed from the
            // controller's pending write set and its address marked Bad, so no tag is left waiting
            // on a write that will not go out.
            if (_writeValueBuffer.Count > 0)
            {
                var addresses = new List<IOAddress>();
                foreach (var pair in _writeValueBuffer)
                {
                    IOController.RemoveWriteTag(pair.Key);
                    addresses.Add(Addresses[pair.Key]);
                }

                UpdateTagWriteStatus(addresses, WriteValueStatus.Bad);
                _writeValueBuffer.Clear();
            }

            // Stopping status makes a concurrent Start fail, and IsRunning false together with the
            // status change ends CycleCheck passes and the thread loop.
            DeviceStatus = DeviceStatus.Stopping;
            IsRunning = false;
            ClearResponseErrorCount();
            ClearNoResponseErrorCount();

            BeforeStopScan();
            StopCycleCheckTimer();
            // The fault timer is stopped here only for an ordinary stop with HandleType Disabled;
            // during a reset stop it keeps running.
            if (!IOController.IsResetStop && FaultConfig.HandleType == HandleTypes.Disabled)
            {
                StopErrorCheckTimer();
            }

            AfterStopScan();
            AfterStop();
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                new EventInfo()
                {
                    ModuleName = "IO",
                    EventName = "DeviceStopped"
                }, new EventArg()
                   {
                       FullName = FullName
                   }
            );

            // AfterStop already set None; this last assignment comes after the DeviceStopped event
            // and, through the setter, yields Disabled when Enable is false.
            DeviceStatus = DeviceStatus.None;
        }

        public virtual void Exit()
        {
            // Clears per-run state: the low-speed flag, the prebuilt read commands and the runtime
            // channels.
            IsLowSpeedScanning = false;
            IoPackageCmdInfos?.Clear();
            RuntimeChannels.Clear();
        }

        public virtual bool StopProduction()
        {
            // The base implementation does nothing and reports success.
            return true;
        }

        public virtual bool StartProduction()
        {
            return true;
        }

        internal virtual InvokeResult BeforeStart()
        {
            var result = new InvokeResult
            {
                IsSuccess = false
            };
            try
            {
                // IsRunning turns true before connecting. The finally block reverts it whenever
                // the result is not successful, which includes a throwing Connect, because the
                // result then keeps IsSuccess false.
                IsRunning = true;

                DeviceStatus = DeviceStatus.Starting;
                UpdateWorkState();
                BeforeConnect();
                result = Connect();
            }
            catch (Exception err)
            {
                // Exceptions are only logged; the start then fails through the unsuccessful result
                // instead of propagating.
                Logger.Warn($"#IO {FullName} before start fail:{err}");
            }
            finally
            {
                if (!result.IsSuccess)
                {
                    IsRunning = false;
                    DeviceStatus = DeviceStatus.None;
                    ChannelStatus = ChannelStatus.UnKnown;
                }
                else
                {
                    // On success the channel is marked Communicate immediately, before any reply
                    // has arrived.
                    ChannelStatus = ChannelStatus.Communicate;
                }
            }

            return result;
        }

        internal virtual InvokeResult AfterStop()
        {
            // The finally block runs whether Disconnect returns or throws, so the device ends not
            // running, with status None, and raises Stopped; an exception still propagates
            // afterwards.
            try
            {
                return Disconnect();
            }
            finally
            {
                AfterDisconnect();
                IsRunning = false;
                ChannelStatus = ChannelStatus.UnKnown;

                DeviceStatus = DeviceStatus.None;
                OnStopped();
            }
        }

        protected virtual void BeforeConnect()
        {
            UpdateWorkState();
        }

        protected virtual InvokeResult Connect()
        {
            return new InvokeResult();
        }

        protected virtual InvokeResult Disconnect()
        {
            return new InvokeResult();
        }

        protected virtual void AfterDisconnect()
        {
        }

        /// <summary>
        /// Empty hooks around the scan phase: Start calls BeforeStartScan after connecting and
        /// AfterStartScan after the thread starts, and Stop calls BeforeStopScan before ending the
        /// thread and AfterStopScan after it.
        /// </summary>
        protected virtual void BeforeStartScan()
        {
        }

        protected virtual void AfterStartScan()
        {
        }

        protected virtual void BeforeStopScan()
        {
        }

        protected virtual void AfterStopScan()
        {
        }

        private void StartCycleCheckTimer()
        {
            // One cycle thread per device: a second call returns while a thread reference is held,
            // and StopCycleCheckTimer clears that reference.
            if (_cycleCheckThread != null)
            {
                return;
            }

            _isThreadRunning = true;
            this._cycleCheckThread = new Thread(CycleTimerCallback);
            _cycleCheckThread.Start();
        }

        private void CycleTimerCallback(object state)
        {
            // Runs until IsRunning or the thread flag turns false, pausing 40 ms after every pass
            // whether the pass succeeded or threw.
            while (IsRunning && this._isThreadRunning)
            {
                try
                {
                    // In manual-handle mode the device Script runs through the project's script
                    // manager on every pass instead of CycleCheck, so neither polling nor
                    // buffered-write flushing happens here.
                    if (ManualHandle)
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(Script))
                                this._project.ScriptManager.Execute(Script, this._project);
                        }
                        catch (Exception err)
                        {
                            // A script error is logged only when its text differs from the last
                            // one logged, so a script failing the same way every 40 ms is logged
                            // once.
                            if (!Equals(err.ToString(), this.errorScript))
                            {
                                errorScript = err.ToString();
                                Logger.Warn("#IO " + FullName + " script handle error: " + err);
                            }
                        }
                    }
                    else
                    {
                        CycleCheck();
                    }
                }
                catch (Exception ex)
                {
                    // An exception after the device has stopped ends the thread quietly; while the
                    // device runs, it is logged and the loop continues.
                    if (!IsRunning)
                    {
                        return;
                    }

                    Logger.ErrorException(ex);
                }
                finally
                {
                    Thread.Sleep(40);
                }
            }
            if (this._isThreadRunning && IsRunning && _cycleCheckThread != null
                && Thread.CurrentThread.ManagedThreadId == _cycleCheckThread.ManagedThreadId)
            {
                this.CycleTimerCallback(null);
            }
        }

        private bool _isCycleChecking;

        /// <summary>
        /// One poll pass. The reentrancy flag keeps passes from overlapping, and nothing runs
        /// unless the device is running, Scanning and enabled. A write-only device only flushes
        /// buffered writes here and skips polling.
        /// </summary>
        private void CycleCheck()
        {
            // The write-only branch below runs before the reentrancy flag is set and outside the
            // try, so an exception there reaches the thread loop, which logs it.
            if (_isCycleChecking || !IsRunning || DeviceStatus != DeviceStatus.Scanning || !Enable)
            {
                return;
            }

            if (ReadWriteMode == ReadWriteMode.WriteOnly)
            {
                CheckWriteValueBuffer();
                return;
            }

            try
            {
                // The flag is cleared in finally, so a thrown exception cannot leave later passes
                // blocked.
                _isCycleChecking = true;
                CheckWriteValueBuffer();
                // Polling follows the write flush and happens only when prebuilt read commands
                // exist.
                if (IoPackageCmdInfos != null)
                {
                    CheckIoPackages();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
            finally
            {
                _isCycleChecking = false;
            }
        }

        private void CheckWriteValueBuffer()
        {
            // The count is checked without the lock, so an empty buffer returns cheaply.
            if (_writeValueBuffer.Count <= 0) return;
            var now = DateTime.Now;

            // Flush triggers: the buffer reached MaxWritePackageLength, no write has arrived for
            // over 50 ms, or the oldest write has waited longer than DelayTime. Example: with
            // DelayTime 500 and writes arriving every 20 ms the quiet rule never fires, so the
            // batch goes out about 500 ms after its first write unless it fills first.
            if (_writeValueBuffer.Count >= MaxWritePackageLength ||
                (now - _cacheWriteValueLastTime).TotalMilliseconds > 50 ||
                (now - _cacheWriteValueFirstTime).TotalMilliseconds > DelayTime)
            {
                lock (((ICollection)_writeValueBuffer).SyncRoot)
                {
                    // The whole buffer goes to the controller as one array and is cleared under
                    // the lock CacheWriteValue also takes, so no write added in between is lost.
                    IOController.WriteDeviceValue(this, _writeValueBuffer.ToArray());
                    _writeValueBuffer.Clear();
                }
            }
        }

        public bool WriteValue()
        {
            // Drains the buffer under its lock and then sends the snapshot synchronously.
            if (_writeValueBuffer.Count <= 0) return true;

            KeyValuePair<long, object>[] writeValues;
            lock (((ICollection)_writeValueBuffer).SyncRoot)
            {
                writeValues = _writeValueBuffer.ToArray();
                _writeValueBuffer.Clear();
            }

            // Only polled strategies write here; otherwise each drained identity is removed from
            // the controller's pending write set and false is returned, so those values are
            // discarded.
            if (!(ControlType == ControlStrategy.PollingReading || ControlType == ControlStrategy.PollAndPush))
            {
                foreach (var pair in writeValues)
                {
                    IOController.RemoveWriteTag(pair.Key);
                }

                return false;
            }
            // WriteByManual executes each package immediately, with retries, instead of queuing
            // it.
            return WriteByManual(writeValues);
        }

        private void CheckIoPackages()
        {
            // Only groups whose cycle plus DelayTime has elapsed contribute packages, and their
            // scan timestamps are advanced.
            var ioPackages = GetTimeUpIoPackages();
            if (ioPackages == null || ioPackages.Count == 0)
            {
                return;
            }

            foreach (var ioPackage in ioPackages)
            {
                // Checked before every package, so a stop midway queues nothing further.
                if (!IsRunning || DeviceStatus != DeviceStatus.Scanning)
                {
                    return;
                }

                // A cached command info is reused when present; otherwise one is built now, and a
                // null from CreateReadCommand skips the package. Commands are queued on the
                // controller, not executed here.
                if (IoPackageCmdInfos.ContainsKey(ioPackage))
                {
                    var deviceCommands = CreateDeviceCommands(ioPackage, IoPackageCmdInfos[ioPackage].ToArray());
                    IOController.AddReadCommand(deviceCommands);
                }
                else
                {
                    var commandInfo = CreateReadCommand(ioPackage);
                    if (commandInfo != null)
                    {
                        var deviceCommand = CreateDeviceCommands(ioPackage, new[] { commandInfo });
                        IOController.AddReadCommand(deviceCommand);
                    }
                }
            }
        }

        public bool ReadValue(int cycle)
        {
            // Synchronous read of the groups whose key equals the argument exactly; keys are
            // multiples of the base cycle from CalcGroupByCycle, so a raw tag cycle may match
            // nothing, and no match returns true.
            var ioPackages = GetIoPackagesByCycle(cycle);
            if (ioPackages == null || ioPackages.Count == 0)
            {
                return true;
            }

            var isSuccess = true;
            foreach (var ioPackage in ioPackages)
            {
                // Returns false as soon as the device leaves Scanning or stops running.
                if (!IsRunning || DeviceStatus != DeviceStatus.Scanning)
                {
                    return false;
                }

                if (IoPackageCmdInfos != null && IoPackageCmdInfos.ContainsKey(ioPackage))
                {
                    foreach (var deviceCommand in CreateDeviceCommands(ioPackage, IoPackageCmdInfos[ioPackage].ToArray()))
                    {
                        // Each command runs synchronously through the controller's command
                        // handler.
                        isSuccess = IOController.CommandInvokeHandler.ExecuteCommand(deviceCommand);
                    }
                    
                }
                else
                {
                    var commandInfo = CreateReadCommand(ioPackage);
                    if (commandInfo != null)
                    {
                        foreach (var deviceCommand in CreateDeviceCommands(ioPackage, new[] { commandInfo }))
                        {
                            isSuccess = IOController.CommandInvokeHandler.ExecuteCommand(deviceCommand);
                        }
                    }
                }
            }

            return isSuccess;
        }

        private List<IOPackage> GetTimeUpIoPackages()
        {
            if (IoGroups.Count == 0)
            {
                return null;
            }

            var timeUpIoPackages = new List<IOPackage>();
            foreach (var ioGroup in IoGroups)
            {
                var now = DateTime.Now;
                // A group is due once the elapsed milliseconds reach Cycle plus DelayTime.
                // Example: Cycle 1000 and DelayTime 500 with a last scan at time t make the group
                // due at t+1500 ms at the earliest; the thread's 40 ms pause can stretch the gap
                // slightly.
                if ((uint) (now - ioGroup.LastScanTime).TotalMilliseconds >= (ioGroup.Cycle + DelayTime))
                {
                    timeUpIoPackages.AddRange(ioGroup.IoPackages);
                    ioGroup.LastScanTime = now;
                }
            }

            return timeUpIoPackages;
        }

        private List<IOPackage> GetIoPackagesByCycle(int cycle)
        {
            if (IoGroups.Count == 0)
            {
                return null;
            }

            var ioPackages = new List<IOPackage>();
            foreach (var ioGroup in IoGroups)
            {
                if (ioGroup.Cycle == cycle)
                    ioPackages.AddRange(ioGroup.IoPackages);
            }

            return ioPackages;
        }

        private void StopCycleCheckTimer()
        {
            try
            {
                // The flag is cleared first, so the loop exits at its next test.
                _isThreadRunning = false;
                if (this._cycleCheckThread != null)
                {
                    var time = DateTime.Now;
                    // Waits up to 30 s, checking every 15 ms, for the thread to end; a thread
                    // still alive after that is logged and its reference is dropped anyway, so a
                    // later Start can create a new one.
                    while (_cycleCheckThread.IsAlive && (DateTime.Now - time).TotalSeconds < 30)
                    {
                        Thread.Sleep(15);
                    }

                    if (_cycleCheckThread.IsAlive)
                    {
                        Logger.Trace($"Device： {this.Identity} stop Thread {_cycleCheckThread.ManagedThreadId} timeout 30S");
                    }
                    this._cycleCheckThread = null;
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void StartErrorCheckTimer()
        {
            if (_errorCheckTimer == null)
            {
                // The interval is FaultConfig.Duration minutes in milliseconds; a Duration of 2
                // gives 120000 ms. The timer is built once and reused while it exists.
                _errorCheckTimer =
                    new Timer(FaultConfig.Duration * 60 * 1000)
                    {
                        AutoReset = true
                    };
                _errorCheckTimer.Elapsed += ErrorCheckTimerElapsed;
            }

            if (!_errorCheckTimer.Enabled)
            {
                _errorCheckTimer.Start();
            }
        }

        private void StopErrorCheckTimer()
        {
            // Detaches, stops and disposes the timer and clears the field, so the next
            // StartErrorCheckTimer builds a new one with the current Duration.
            if (_errorCheckTimer != null && _errorCheckTimer.Enabled)
            {
                _errorCheckTimer.Elapsed -= ErrorCheckTimerElapsed;
                _errorCheckTimer.Stop();
                _errorCheckTimer.Dispose();
                _errorCheckTimer = null;
            }
        }

        private void ErrorCheckTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is torn down before acting, so it fires once per start. A device without
            // polling is then disabled, while a polled device just loses its cycle thread.
            StopErrorCheckTimer();
            if (!(ControlType == ControlStrategy.PollingReading || ControlType == ControlStrategy.PollAndPush))
            {
                OnDisabled();
            }
            else
            {
                try
                {
                    StopCycleCheckTimer();
                }
                catch
                {
                    // ignored
                }
            }
        }

        public void ResponseErrorHandler()
        {
            // A response error also breaks any no-response streak.
            _channelResponseErrorCount += 1;
            ClearNoResponseErrorCount();
            // A status already at Interrupt is not downgraded to Error by a further failure.
            if (ChannelStatus != ChannelStatus.Interrupt)
            {
                ChannelStatus = ChannelStatus.Error;
            }

            // With the default threshold of 5, the fifth consecutive response error resets the
            // count and, when running, raises NeedReset, which itself acts only while the
            // controller runs.
            if (_channelResponseErrorCount >= NeedResetMaxErrCount)
            {
                ClearResponseErrorCount();
                if (IsRunning)
                {
                    OnNeedReset();
                }
            }
        }

        public void NoResponseErrorHandler()
        {
            _channelNoResponseCount += 1;
            ClearResponseErrorCount();
            if (ChannelStatus != ChannelStatus.Interrupt)
            {
                ChannelStatus = ChannelStatus.Error;
            }

            // Example: with ErrorCounts 3, the third consecutive no-response marks the channel
            // Interrupt, starts the fault timer when HandleType is Disabled, and raises Failed if
            // running; counting then restarts from zero.
            if (_channelNoResponseCount >= FaultConfig.ErrorCounts)
            {
                ClearNoResponseErrorCount();
                ChannelStatus = ChannelStatus.Interrupt;
                if (FaultConfig.HandleType == HandleTypes.Disabled)
                {
                    StartErrorCheckTimer();
                }

                if (IsRunning)
                {
                    OnFailed();
                }
            }
        }

        internal void ClearNoResponseErrorCount()
        {
            _channelNoResponseCount = 0;
        }

        internal void ClearResponseErrorCount()
        {
            _channelResponseErrorCount = 0;
        }

        internal void DeviceErrorHandler()
        {
            // Stamps quality 7 and the current time on every registered address, write-only ones
            // included.
            if (Addresses != null)
            {
                var dic = Addresses.Values;
                if (dic.Count > 0)
                {
                    UpdateQualityAndTime(dic, DateTime.Now, 7);
                }
            }
        }

        public void ChannelErrorHandler()
        {
            if (Addresses != null && Addresses.Count > 0)
            {

                // Only addresses of tags whose TagType is IO get quality 6, so internal system
                // tags keep their quality. Example: a device with 10 IO tags and 2 internal tags
                // stamps 10 addresses.
                var tags = _ioTags.Values.Where(m => m.TagType == TagType.IO).Select(m => m.Identity)
                    .ToList();
                var dic = Addresses.Values.Where(m => tags.Contains(m.TagId))
                    .ToList();
                UpdateQualityAndTime(dic, DateTime.Now, 6);
            }
        }

        public void ChannelSuccessHandler()
        {
            // Any success ends both error streaks and, with Disabled fault handling, cancels a
            // pending fault timer.
            ClearResponseErrorCount();
            ClearNoResponseErrorCount();
            if (FaultConfig.HandleType == HandleTypes.Disabled)
            {
                StopErrorCheckTimer();
            }

            if (IsRunning)
            {
                // Succeeded is raised only on recovery, meaning the channel was not yet
                // communicating or low-speed scanning is on; ChannelStatus is updated afterwards,
                // so handlers still see the previous status.
                if (ChannelStatus == ChannelStatus.UnKnown || ChannelStatus == ChannelStatus.Error
                                                           || ChannelStatus == ChannelStatus.Interrupt ||
                                                           IsLowSpeedScanning == true)
                {
                    OnSucceeded();
                }
            }

            ChannelRDDCMap?.Device_Succeeded();

            ChannelStatus = ChannelStatus.Communicate;
            // DeviceStatus is forced to Scanning, which also moves a Resetting device back to
            // Scanning after a good reply.
            DeviceStatus = DeviceStatus.Scanning;
        }

        internal bool ConvertErrorCode(ErrorCode errorCode)
        {
            // The five listed codes map to true and every other code maps to false.
            switch (errorCode)
            {
                case ErrorCode.DeviceError:
                case ErrorCode.Error:
                case ErrorCode.InvalidArgument:
                case ErrorCode.SensorBurnOut:
                case ErrorCode.ValueOutOfRange:
                    return true;
            }

            return false;
        }

        protected IOGroup[] CreateIoPackages(IList<IOAddress> ioAddresses)
        {
            try
            {
                // Write-only addresses are dropped, the rest are grouped by normalized cycle, and
                // each group is packed separately, so one package never mixes cycles.
                var cycleDic =
                    CalcGroupByCycle(ioAddresses.Where(m => !m.RwMode.Equals(ReadWriteMode.WriteOnly)).ToList());
                var devicePackages =
                    new Dictionary<int, List<IOPackage>>();
                foreach (var addresses in cycleDic)
                {
                    var packages =
                        CreateIoPackages(CommandType.Read, addresses.Value.ToArray());
                    devicePackages.Add(addresses.Key, packages);
                }

                return devicePackages.Select(dic => new IOGroup(this)
                {
                    Cycle = dic.Key,
                    IoPackages = dic.Value
                }).ToArray();
            }
            catch (Exception)
            {
                // Any exception while grouping or packing yields no groups, and the device then
                // polls nothing.
                return new IOGroup[0];
            }
        }

        private List<IOPackage> CreateIoPackages(CommandType commandType, params IOAddress[] ioAddresses)
        {
            var packages = new List<IOPackage>();
            if (ioAddresses != null && ioAddresses.Length != 0)
            {
                foreach (var ioAddress in ioAddresses)
                {
                    // An address without a register cannot be packed; it is marked Bad for writing
                    // and skipped.
                    if (string.IsNullOrWhiteSpace(ioAddress.Register))
                    {
                        UpdateTagWriteStatus(new[] {ioAddress}, WriteValueStatus.Bad);
                        continue;
                    }

                    AddToIoPackage(ioAddress, packages, commandType);
                }
            }

            return packages;
        }

        private void AddToIoPackage(IOAddress ioAddress, List<IOPackage> ioPackages,CommandType commandType)
        {
            try
            {
                if (commandType == CommandType.Read)
                {
                    try
                    {
                        // For reads, write-only addresses and write-only devices add nothing; the
                        // write branch below skips read-only ones the same way.
                        if (ioAddress.RwMode.Equals(ReadWriteMode.WriteOnly) ||
                            ReadWriteMode.Equals(ReadWriteMode.WriteOnly))
                            return;
                        // The address joins the first existing package the subclass accepts; only
                        // when none accepts it, or the search throws, does the code below open a
                        // new package.
                        foreach (var package in ioPackages)
                        {
                            if (CanAddToReadIoPackage(package, ioAddress))
                            {
                                AddToIoPackage(package, ioAddress);
                                return;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        Logger.Warn($"#IO 3");
                        Logger.ErrorException(err);
                    }
                }
                else
                {
                    try
                    {
                        if (ioAddress.RwMode.Equals(ReadWriteMode.ReadOnly)
                            || ReadWriteMode.Equals(ReadWriteMode.ReadOnly))
                            return;
                        foreach (var package in ioPackages)
                        {
                            if (CanAddToWriteIoPackage(package, ioAddress))
                            {
                                AddToIoPackage(package, ioAddress);
                                return;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        Logger.Warn($"#IO 1");
                        Logger.ErrorException(err);
                    }
                }

                try
                {
                    // CreateIoPackage may return null, and the address is then left out without
                    // notice.
                    var package = CreateIoPackage(ioAddress);
                    if (package != null)
                    {
                        ioPackages.Add(package);
                    }
                }
                catch (Exception err)
                {
                    Logger.Warn($"#IO 2");
                    Logger.ErrorException(err);
                }
            }
            catch (Exception err)
            {
                Logger.Warn($"#IO 5");
                Logger.ErrorException(err);
            }
        }

        protected virtual void AddToIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                // A duplicate address leaves the package unchanged.
                if (!ioPackage.Contains(ioAddress))
                {
                    ioPackage.Add(ioAddress);
                    int startAddress;
                    int currentAddress;
                    // The range widens only when both the package start and the address RegNo
                    // parse as integers. Example: a package at 10 of length 4 plus RegNo 20 of
                    // length 2 gives start 10 and length max(22, 14) - 10 = 12; adding RegNo 8 of
                    // length 1 to the original gives start 8 and length max(9, 14) - 8 = 6.
                    if (int.TryParse(ioPackage.StartAddress, out startAddress) &&
                        int.TryParse(ioAddress.RegNo, out currentAddress))
                    {
                        var firstAddress = Math.Min(startAddress, currentAddress);
                        ioPackage.StartAddress = firstAddress.ToString();
                        ioPackage.Length = Math.Max(currentAddress + ioAddress.Length, startAddress +
                                                                                       ioPackage.Length) -
                                           firstAddress;
                    }
                }
            }
            catch(Exception err)
            {
                Logger.Warn($"#IO 4"); 
                Logger.Error(err.ToString());
            }
        }

        protected virtual IOPackage CreateIoPackage(IOAddress ioAddress)
        {
            // The default package holds just this one address.
            return new IOPackage(ioAddress);
        }

        protected virtual void SortIoAddresses(IList<IOAddress> ioAddresses)
        {
            if (ioAddresses != null && ioAddresses.Count > 0)
            {
                // The ordering is the one SortHelper.QuickSort produces; null or empty lists are
                // left as they are.
                SortHelper.QuickSort(ioAddresses);
            }
        }

        private Dictionary<int, List<IOAddress>> CalcGroupByCycle(IList<IOAddress> ioAddresses)
        {
            var cycleDic = new Dictionary<int, List<IOAddress>>();
            if (ioAddresses == null || ioAddresses.Count <= 0)
            {
                return cycleDic;
            }

            // Cycles are normalized to multiples of the smallest one, floored at MinScanCycle.
            // Example: cycles 30, 100 and 250 give keys 30, 90 and 240; with a smallest cycle of 3
            // the base becomes 5, and the 3 cycle maps to key 5 because 3 / 5 is 0.
            var minCycle = Int32.MaxValue;
            foreach (var ioAddress in ioAddresses)
            {
                if (ioAddress.Cycle < minCycle)
                {
                    minCycle = ioAddress.Cycle;
                }
            }

            minCycle = minCycle < MinScanCycle ? MinScanCycle : minCycle;

            foreach (var ioAddress in ioAddresses)
            {
                // Integer division rounds each cycle down to a multiple, so a group key never
                // exceeds its tag's cycle unless that cycle is below the base.
                var mod = ioAddress.Cycle / minCycle;
                var modelValue = mod == 0 ? minCycle : mod * minCycle;
                if (cycleDic.ContainsKey(modelValue))
                {
                    cycleDic[modelValue].Add(ioAddress);
                }
                else
                {
                    var tmpAddresses = new List<IOAddress>
                    {
                        ioAddress
                    };
                    cycleDic.Add(modelValue, tmpAddresses);
                }
            }

            int startAddress;
            // Sorting depends only on whether the first address's RegNo parses as an integer; if
            // it does, every group is sorted.
            var isSortAddress = int.TryParse(ioAddresses[0].RegNo, out startAddress);
            if (isSortAddress)
            {
                foreach (var ioAddress in cycleDic)
                {
                    SortIoAddresses(ioAddress.Value);
                }
            }

            return cycleDic;
        }

        internal virtual bool AddWriteCommand(IOPackage ioPackage, bool isExcute = false)
        {
            try
            {
                // A null command info from the subclass means the package is not written.
                var cmdInfo = CreateWriteCommand(ioPackage);
                if (cmdInfo == null)
                {
                    return false;
                }

                var deviceCommand = CreateDeviceCommands(ioPackage, new[] { cmdInfo });
                // With isExcute each command runs synchronously, with up to three attempts 15 ms
                // apart, stopping at the first success; otherwise the commands are queued on the
                // controller and true is returned without waiting.
                if (isExcute)
                {
                    var isSuccess = true;
                    foreach (var command in deviceCommand)
                    {
                        for (var i = 0; i < 3; i++)
                        {
                            isSuccess = IOController.CommandInvokeHandler.ExecuteCommand(command);
                            if (isSuccess) break;
                            Thread.Sleep(15);
                        }

                    }
                    return isSuccess;
                }
                else
                {
                    IOController.AddWriteCommand(deviceCommand);
                    return true;
                }
            }
            catch
            {
                // Any exception marks every address in the package Bad and returns false.
                UpdateTagWriteStatus(ioPackage.IoAddresses, WriteValueStatus.Bad);
                Logger.Error(Name + " AddWriteCommand error");
                return false;
            }
        }

        internal virtual bool AddReadCommand(IOPackage ioPackage)
        {
            try
            {
                // Read commands are only queued here; an exception marks the package addresses'
                // write status Bad, as on the write path.
                var cmdInfo = CreateReadCommand(ioPackage);
                if (cmdInfo == null)
                {
                    return false;
                }

                var deviceCommand = CreateDeviceCommands(ioPackage, new[] { cmdInfo });
                IOController.AddReadCommand(deviceCommand);
                return true;
            }
            catch
            {
                UpdateTagWriteStatus(ioPackage.IoAddresses, WriteValueStatus.Bad);
                Logger.Error(Name + " AddReadCommand error");
                return false;
            }
        }

        protected virtual bool CheckWriteValue(IOAddress address)
        {
            // Hook for validating the value already stored on the address by SetWriteValue; the
            // base accepts every value.
            return true;
        }

        internal DeviceCommand[] CreateDeviceCommands(IOPackage ioPackage, CommandInfo[] cmdInfos)
        {
            // All commands created in one call share one generated id.
            var cmdId = GenerateUid.GenerateGuidToInt64();
            return cmdInfos.Select(cmdInfo => CreateDeviceCommand(ioPackage, cmdInfo, cmdId)).ToArray();
        }

        internal DeviceCommand CreateDeviceCommand(IOPackage ioPackage, CommandInfo cmdInfo,
            long commandId)
        {
            return new DeviceCommand
            {
                DeviceId = Identity,
                CommandType = cmdInfo.CommandType,
                CommandInfo = cmdInfo,
                IoPackage = ioPackage,
                CommandId = commandId
            };
        }


        internal virtual InvokeResult InvokeDeviceCommand(DeviceCommand deviceCommand, CommandType cmdType)
        {
            var result = new InvokeResult
            {
                IsSuccess = false
            };
            // Nothing is sent while the controller is not running, and the result reports failure.
            if (!IOController.IsRunning)
            {
                return result;
            }

            try
            {
                // The command is registered with the controller, followed by the CommandInterval
                // pause, before the protocol's read or write runs; any other command type leaves
                // the result failed.
                IOController.AddInvokeCmd(deviceCommand);
                if (CommandInterval > 0)
                {
                    Thread.Sleep(CommandInterval);
                }

                switch (cmdType)
                {
                    case CommandType.Read:
                        result = InvokeReadCommand(deviceCommand);
                        break;
                    case CommandType.Write:
                        result = InvokeWriteCommand(deviceCommand);
                        break;
                }
            }
            catch (Exception ex)
            {
                result = new InvokeResult {Message = ex.Message, IsSuccess = false};
                // Thread aborts become a failed result without being logged; other exceptions are
                // logged at debug level.
                if (!(ex is ThreadAbortException))
                {
                    Logger.Debug(ex.Message + ex.StackTrace);
                }
            }

            try
            {
                // A failed read stamps quality 3 on the package's addresses; a failed write
                // changes no quality here.
                if (!result.IsSuccess && deviceCommand.IoPackage != null && cmdType == CommandType.Read)
                {
                    UpdateQualityAndTime(deviceCommand.IoPackage.IoAddresses, DateTime.Now, 3);
                }
            }
            catch (Exception ex)
            {
                result = new InvokeResult {Message = ex.Message, IsSuccess = false};
            }

            return result;
        }

        protected abstract bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress);
        protected abstract bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress);
        public abstract Channel.Channel CreateDefalutChannel();

        protected abstract CommandInfo CreateReadCommand(IOPackage ioPackage);

        protected abstract CommandInfo CreateWriteCommand(IOPackage ioPackage);

        protected abstract InvokeResult InvokeReadCommand(DeviceCommand deviceCommand);

        protected abstract InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand);

        protected virtual void InitIoGroupCommand()
        {
            // With no groups the method returns before touching the cache.
            if (IoGroups.Count == 0)
            {
                return;
            }

            if (IoPackageCmdInfos == null)
            {
                // The concurrent dictionary is created once, and later starts clear and refill it.
                // Each package gets a one-entry list; packages with a null command info are left
                // out, and CheckIoPackages builds their commands on every pass.
                IoPackageCmdInfos = new ConcurrentDictionary<IOPackage, List<CommandInfo>>();
            }
            else
            {
                IoPackageCmdInfos.Clear();
            }

            foreach (var ioGroup in IoGroups)
            {
                ioGroup.IoPackages.ForEach(ioPackage =>
                {
                    var commandInfo = CreateReadCommand(ioPackage);
                    if (commandInfo != null)
                    {
                        IoPackageCmdInfos.Add(ioPackage, new List<CommandInfo> {commandInfo});
                    }
                });
            }
        }

        private bool WriteAddressValue(IOAddress address, object value)
        {
            // Read-only addresses and values that are not IConvertible, such as arrays, are
            // rejected, and the tag is removed from the controller's pending write set.
            if (address.RwMode.Equals(ReadWriteMode.ReadOnly) || !(value is IConvertible))
            {
                IOController.RemoveWriteTag(address.TagId);
                return false;
            }

            // The value is stored on the address first, so CheckWriteValue inspects it through the
            // address itself; a rejection also clears the pending write.
            address.SetWriteValue(value);
            if (!CheckWriteValue(address))
            {
                IOController.RemoveWriteTag(address.TagId);
                return false;
            }

            return true;
        }

        protected void UpdateIOTagValue(params IOTagValueInfo[] ioTagValueInfos)
        {
            // Values for tags the controller lists as having a pending write are dropped before
            // the update.
            var validInfos = GetValidValueInfo(ioTagValueInfos);
            if (validInfos != null && validInfos.Length > 0)
            {
                IOController.TagUpdater?.UpdateIoTagValue(validInfos);
            }
        }

        protected void UpdateQualityAndTime(IEnumerable<IOAddress> ioAddresses, DateTime time, ushort qualityStamp)
        {
            // Both helpers do nothing when no controller or tag updater is attached.
            IOController?.TagUpdater?.UpdateQAndS(time, qualityStamp, ioAddresses.ToArray());
        }

        public void UpdateTagWriteStatus(IEnumerable<IOAddress> ioAddresses, WriteValueStatus writeValueStatus)
        {
            IOController?.TagUpdater?.UpdateTagWriteStatus(writeValueStatus, ioAddresses.ToArray());
        }

        private DataQuality ConvertQualityStamp(DataQuality dataQuality)
        {
            if (dataQuality == DataQuality.DefaultNoQuality)
            {
                return DataQuality.Good;
            }

            return dataQuality;
        }

        private IOTagValueInfo[] GetValidValueInfo(IOTagValueInfo[] ioTagValueInfos)
        {
            var list = new List<IOTagValueInfo>();
            foreach (var ioTagValueInfo in ioTagValueInfos)
            {
                // Each info's quality has DefaultNoQuality replaced by Good, including infos that
                // are dropped.
                if (!IOController.IsContainsWriteTag(ioTagValueInfo.AddressId))
                {
                    list.Add(ioTagValueInfo);
                }

                ioTagValueInfo.QualityStamp = ConvertQualityStamp(ioTagValueInfo.QualityStamp);
            }

            return list.ToArray();
        }

        internal bool Write(params KeyValuePair<long, object>[] writeValues)
        {
            // Queued write path: the device must be running, Scanning and not read-only.
            if (!IsRunning || DeviceStatus != DeviceStatus.Scanning)
            {
                return false;
            }

            if (ReadWriteMode == ReadWriteMode.ReadOnly)
            {
                return false;
            }

            var addresses = new IOAddress[writeValues.Length];
            var index = 0;
            // Identities unknown to Addresses are skipped, but a value WriteAddressValue rejects
            // ends the whole call with false before anything is queued. Take(index) removes the
            // unused slots; three pairs with one unknown identity pack two addresses.
            foreach (var item in writeValues)
            {
                if (Addresses.ContainsKey(item.Key))
                {
                    var address = Addresses[item.Key];
                    if (!WriteAddressValue(address, item.Value))
                    {
                        return false;
                    }

                    addresses[index++] = address;
                }
            }

            var packages = CreateIoPackages(CommandType.Write, addresses.Take(index).ToArray());
            if (packages == null || packages.Count <= 0)
            {
                return false;
            }

            // Each package is queued, and true is returned once they are queued, whatever their
            // later outcome.
            packages.ForEach(ioPackage => { AddWriteCommand(ioPackage); });
            return true;
        }
        internal bool WriteByManual(params KeyValuePair<long, object>[] writeValues)
        {
            // Same checks and packing as Write, but each package runs synchronously with retries,
            // and the returned flag is the last package's result.
            if (!IsRunning || DeviceStatus != DeviceStatus.Scanning )
            {
                return false;
            }

            if (ReadWriteMode == ReadWriteMode.ReadOnly)
            {
                return false;
            }

            var addresses = new IOAddress[writeValues.Length];
            var index = 0;
            foreach (var item in writeValues)
            {
                if (Addresses.ContainsKey(item.Key))
                {
                    var address = Addresses[item.Key];
                    if (!WriteAddressValue(address, item.Value))
                    {
                        return false;
                    }

                    addresses[index++] = address;
                }
            }

            var packages = CreateIoPackages(CommandType.Write, addresses.Take(index).ToArray());
            if (packages == null || packages.Count <= 0)
            {
                return false;
            }
            var isSuccess = true;
            foreach (var ioPackage in packages)
            {
                isSuccess = AddWriteCommand(ioPackage, true);
            }

            return isSuccess;
        }
        public bool Write(long identity, object value)
        {
            // Single-value write without the running and status checks of the batch paths; the
            // address gets a package of its own. The return value reports only whether the value
            // was accepted.
            if (ReadWriteMode == ReadWriteMode.ReadOnly || !Addresses.ContainsKey(identity))
            {
                return false;
            }

            var address
                = Addresses[identity];
            var isSucess = WriteAddressValue(address, value);
            if (isSucess)
            {
                var ioPackage = CreateIoPackage(address);
                if (ioPackage == null)
                {
                    return false;
                }

                AddWriteCommand(ioPackage);
            }

            return isSucess;
        }

        public bool CacheWriteValue(long identity, object value)
        {
            // Nothing is buffered without a controller, on a read-only device or for an unknown
            // identity.
            if (this.IOController == null) return false;
            if (ReadWriteMode == ReadWriteMode.ReadOnly || !Addresses.ContainsKey(identity))
            {
                return false;
            }
            if (_writeValueBuffer.Count > 0)
            {
                lock (((ICollection)_writeValueBuffer).SyncRoot)
                {
                    // A second value for an identity already in the buffer first flushes the
                    // current batch, so one batch never holds two values for one tag. In
                    // manual-handle mode the flush is a synchronous WriteValue, which retakes this
                    // lock on the same thread; otherwise the batch goes to the controller.
                    if (_writeValueBuffer.Exists(m => m.Key == identity))
                    {
                        if (ManualHandle)
                        {
                            Logger.Trace($"{FullName} #IO key 已存在，强制写入");
                            WriteValue();
                        }
                        else
                        {
                            IOController.WriteDeviceValue(this, _writeValueBuffer.ToArray());
                        }

                        _writeValueBuffer.Clear();
                    }
                }
            }

            lock (((ICollection)_writeValueBuffer).SyncRoot)
            {
                _writeValueBuffer.Add(new KeyValuePair<long, object>(identity, value));
                _cacheWriteValueLastTime = DateTime.Now;
                // The first entry of a new batch starts the DelayTime clock CheckWriteValueBuffer
                // checks, and every entry restarts the 50 ms quiet clock.
                if (_writeValueBuffer.Count == 1)
                {
                    _cacheWriteValueFirstTime = DateTime.Now;
                }
            }

            return true;
        }

        /// <summary>
        /// read IoTags Values
        /// </summary>
        public bool Reads(IList<long> addressIds)
        {
            try
            {
                // Returns false when the device is not scanning, the channel is Interrupt, the
                // device is write-only, none of the ids is known, or packing yields nothing.
                if (!IsRunning || DeviceStatus != DeviceStatus.Scanning)
                {
                    return false;
                }

                if (ChannelStatus == ChannelStatus.Interrupt)
                {
                    return false;
                }

                if (ReadWriteMode == ReadWriteMode.WriteOnly)
                {
                    return false;
                }

                var readAddresses = addressIds.Where(id => Addresses.ContainsKey(id))
                    .Select(id => Addresses[id]).ToList();
                if (readAddresses.Count == 0)
                {
                    return false;
                }

                int startAddress;
                // As in CalcGroupByCycle, sorting depends only on whether the first address's
                // RegNo is numeric.
                var isSortAddress = int.TryParse(readAddresses[0].RegNo, out startAddress);
                if (isSortAddress)
                {
                    SortIoAddresses(readAddresses);
                }

                var ioPackages = CreateIoPackages(CommandType.Read, readAddresses.ToArray());
                if (ioPackages == null || ioPackages.Count == 0)
                {
                    return false;
                }

                // Returns true once the packages are queued; the results of AddReadCommand are not
                // checked.
                ioPackages.ForEach(ioPackage => { AddReadCommand(ioPackage); });
                return true;
            }
            catch (Exception)
            {
                // Any exception turns into false.
                return false;
            }
        }

        public override List<string> GetKeys()
        {
            // Channel names come first, followed by tag names.
            var keys = Channels.Keys;
            keys.AddRange(IoTags.Keys);
            return keys;
        }

        public override IBaseObject this[string name]
        {
            get
            {
                // Tags are searched before channels, so a tag hides a channel of the same name.
                var tag = IoTags[name];
                if (tag != null)
                {
                    return tag;
                }

                return Channels[name];
            }
        }

        public override List<IBaseObject> GetValues()
        {
            var values = Channels.Values.OfType<IBaseObject>().ToList();
            var tagVal = IoTags.Values.OfType<IBaseObject>().ToList();
            values.AddRange(tagVal);
            return values;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // With a parent, the check is delegated to it with no further parent; otherwise the
            // name must be free in both collections.
            if (parent != null)
            {
                return parent.IsUniqueName(name, null);
            }

            return IoTags[name] == null && Channels[name] == null;
        }

        public override void Dispose()
        {
            // Child channels and tags are disposed before the base object.
            foreach (var channel in Channels)
            {
                channel.Dispose();
            }

            foreach (var ioTag in IoTags)
            {
                ioTag.Dispose();
            }

            base.Dispose();
        }

        public override bool SetPropertyValue(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // Finds a public property on the runtime type by name, converts the value to that type
            // with ObjectConvertHelper and assigns it; an empty name or an unknown property
            // returns false.
            var pInfo = GetType().GetProperty(propertyName);
            if (pInfo == null)
            {
                return false;
            }

            var objectValue = ObjectConvertHelper.ChangeType(value, pInfo.PropertyType);
            pInfo.SetValue(this, objectValue, null);
            return true;
        }

        public virtual void CreateDefaultAddresses()
        {
            // Adds the two internal system tags Init looks up by name. They have no register and
            // are internal, so Start leaves them out of read packages, and status changes supply
            // their values.
            IoTags.Add(new Int32IOTag()
            {
                Name = BaseTag.System_WorkState,
                IsReadOnly = true,
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                MaxValue = 6,
                MinValue =0,
                Address = new IOAddress()
                {
                    RegNo = null,
                    Register = null,
                    RwMode = ReadWriteMode.ReadOnly
                },
                Description = "0:UKnown 1:Running 2:Standby 3:Fault 4:Off"
            });

            IoTags.Add(new BoolIOTag()
            {
                Name = BaseTag.System_IsOnLine,
                IsReadOnly = true,
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress()
                {
                    RegNo = null,
                    Register = null,
                    RwMode = ReadWriteMode.ReadOnly
                },
                Description = "true:Online false:Offline"
            });
        }

        public virtual InvokeResult LoadRecipe(Dictionary<string, object> recipeElement, int timeOut = 5000)
        {
            // Recipes and tasks both assign values to matching tags and wait for the writes to
            // report Good.
            return WriteTags(recipeElement, timeOut);
        }
        public virtual InvokeResult LoadTask(Dictionary<string, object> taskItem, int timeOut = 5000)
        {
            return WriteTags(taskItem, timeOut);
        }
        private InvokeResult WriteTags(Dictionary<string, object> items, int timeOut = 5000)
        {
            var tags = new List<IIOTag>();
            foreach (var item in items)
            {
                // Each key matches the first tag whose Name or ExtendedDomain equals it; keys with
                // no match are ignored.
                var tag = IoTags.Values.FirstOrDefault(t => t.Name == item.Key || t.ExtendedDomain == item.Key);
                if (tag != null)
                {
                    tag.Value = item.Value;
                    tags.Add(tag);
                }
            }

            var start = DateTime.Now;
            // Polls every 100 ms until every matched tag reports Good write status. Example: a
            // timeOut of 5000 allows about 50 checks before failing with "Write time out"; with no
            // matched tag the first check succeeds after one 100 ms pause.
            while ((DateTime.Now - start).TotalMilliseconds < timeOut)
            {
                Thread.Sleep(100);
                if (!tags.Any(t => t.WriteValueStatus != WriteValueStatus.Good))
                {
                    return new InvokeResult { IsSuccess = true };
                }
            }

            return new InvokeResult { IsSuccess = false, Message = "Write time out" };
        }
    }
}
