using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.RDDC;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// The model of Modules/IOLink.scfg and the parent of all devices ({"Name":"IO", "DeviceGroupNames":[...],
    /// "Devices":[...], "NetServiceIOGroups":{...}}). At run time every channel of a device gets its own
    /// IOController (the channel's Owner); the device runs on the controller of its default channel, and
    /// the redundancy manager moves it between controllers.
    /// </summary>
    public class DAQManager : BaseObjCollection<BaseDevice>
    {
        private ListObjectCollection<DAQManager, BaseDevice> _devices;
        private List<DeviceGroupName> _deviceGroupNames;
        private Dictionary<string, TagGroup> _netServiceIOGroups;
        private readonly object _sessionLock = new object();
        private ChannelSharedManager _channelSharedManager;
        private Timer _supervisor;
        private readonly ConcurrentDictionary<IOController, DateTime> _failedControllers = new ConcurrentDictionary<IOController, DateTime>();

        public ListObjectCollection<DAQManager, BaseDevice> Devices
        {
            get => _devices ?? (_devices = new ListObjectCollection<DAQManager, BaseDevice>(this));
            set
            {
                _devices = value;
                _devices?.SetParent(this);
            }
        }

        public List<DeviceGroupName> DeviceGroupNames
        {
            get => _deviceGroupNames ?? (_deviceGroupNames = new List<DeviceGroupName>());
            set => _deviceGroupNames = value;
        }

        public Dictionary<string, TagGroup> NetServiceIOGroups
        {
            get => _netServiceIOGroups ?? (_netServiceIOGroups = new Dictionary<string, TagGroup>());
            set => _netServiceIOGroups = value;
        }

        [JsonIgnore] public List<IOController> IOControllers { get; } = new List<IOController>();

        /// <summary>Open connections by socket key or port name, so several channels can share one.</summary>
        [JsonIgnore] public Dictionary<string, Channel.Channel> Sessions { get; } = new Dictionary<string, Channel.Channel>();

        [JsonIgnore] public RDDCManager RDDCManager { get; private set; }

        [JsonIgnore] public ITagUpdater TagUpdater { get; set; }

        [JsonIgnore] public bool IsRunning { get; private set; }

        public void AddSession(string key, Channel.Channel channel, bool isReplace)
        {
            if (string.IsNullOrEmpty(key) || channel == null) return;
            lock (_sessionLock)
            {
                if (isReplace || !Sessions.ContainsKey(key))
                {
                    Sessions[key] = channel;
                }
            }
        }

        public void RemoveSession(string key)
        {
            if (string.IsNullOrEmpty(key)) return;
            lock (_sessionLock)
            {
                Sessions.Remove(key);
            }
        }

        public BaseDevice FindDevice(string deviceFullName)
        {
            if (string.IsNullOrEmpty(deviceFullName)) return null;
            return Devices.Values.FirstOrDefault(d => d.FullName == deviceFullName)
                   ?? Devices.Values.FirstOrDefault(d => d.Name == deviceFullName);
        }

        public bool Init()
        {
            if (DeviceGroupNames.All(g => g.Name != Name))
            {
                DeviceGroupNames.Insert(0, new DeviceGroupName { Name = Name });
            }

            RDDCManager = new RDDCManager(this);
            RDDCManager.ChannelSwitched += (s, e) => StartDevice(e.Device);
            RDDCManager.DeviceSwitched += RDDCManagerOnDeviceSwitched;
            IOControllers.Clear();
            foreach (var device in Devices)
            {
                if (string.IsNullOrEmpty(device.DeviceGroupName))
                {
                    device.DeviceGroupName = Name;
                }

                device.Init();
                device.RuntimeChannels.Clear();
                var channels = device.Channels.Count > 0
                    ? device.Channels.Values
                    : new List<Channel.Channel> { device.CreateDefalutChannel() };
                foreach (var channel in channels)
                {
                    channel.Parent = device;
                    device.RuntimeChannels.Add(channel);
                    var controller = new IOController { Parent = this, TagUpdater = TagUpdater };
                    controller.Devices[device.Identity] = device;
                    controller.Session = channel;
                    channel.Owner = controller;
                    controller.Failed += (s, e) => _failedControllers[controller] = DateTime.Now;
                    controller.StartFailed += (s, e) => _failedControllers[controller] = DateTime.Now;
                    controller.NeedReset += (s, e) => _failedControllers[controller] = DateTime.Now;
                    IOControllers.Add(controller);
                }

                var defaultChannel = device.RuntimeChannels.FirstOrDefault(c => c.Name == device.DefaultChannel) ?? device.RuntimeChannels[0];
                device.IOController = defaultChannel.Owner;
            }

            foreach (var controller in IOControllers)
            {
                controller.Init();
            }

            _channelSharedManager = new ChannelSharedManager(IOControllers);
            return true;
        }

        public bool Start()
        {
            if (IsRunning) return true;
            IsRunning = true;
            RDDCManager.Init(_channelSharedManager);
            foreach (var controller in _channelSharedManager.InitAvailableIoControllers().Keys)
            {
                controller.Start();
            }
            _supervisor = new Timer(Supervise, null, 1000, 1000);
            return true;
        }

        public bool Stop()
        {
            if (!IsRunning) return true;
            IsRunning = false;
            _supervisor?.Dispose();
            _supervisor = null;
            _failedControllers.Clear();
            foreach (var controller in IOControllers)
            {
                try
                {
                    controller.Stop();
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
            RDDCManager.Stop();
            return true;
        }

        public void Exit()
        {
            Stop();
            foreach (var controller in IOControllers)
            {
                controller.Exit();
            }
            IOControllers.Clear();
        }

        /// <summary>
        /// Starts the device on its controller, restarting it when it already runs; a stopped
        /// controller is started with its devices.
        /// </summary>
        public void StartDevice(BaseDevice device)
        {
            var controller = device?.IOController;
            if (controller == null) return;
            if (device.DeviceStatus == DeviceStatus.Disabled || device.DeviceStatus == DeviceStatus.Standby)
            {
                device.DeviceStatus = DeviceStatus.None;
            }

            if (!controller.IsRunning)
            {
                controller.Start();
                return;
            }

            if (device.IsRunning || device.DeviceStatus == DeviceStatus.Scanning)
            {
                device.Stop();
            }
            device.Start();
        }

        public void StopDevice(BaseDevice device)
        {
            if (device?.IOController == null) return;
            device.Stop();
            device.IOController.ClearDeviceCommands(device.Identity);
        }

        /// <summary>
        /// Moves the device onto the controller of its channel named channelName and starts it there.
        /// </summary>
        public void SwitchChannel(string deviceFullName, string channelName)
        {
            var device = FindDevice(deviceFullName);
            var channel = device?.RuntimeChannels.FirstOrDefault(c => c.Name == channelName);
            if (channel?.Owner == null || channel.Owner == device.IOController) return;
            var oldController = device.IOController;
            device.Stop();
            device.IOController = channel.Owner;
            if (oldController != null && !oldController.HoldDevices())
            {
                oldController.Stop();
            }
            StartDevice(device);
        }

        /// <summary>
        /// Restarts a controller whose channel failed, could not open or asked for a reset, once the
        /// retry interval of its devices (FaultConfig.RetryInterval seconds, at least 1) has passed;
        /// a restart reopens the channel, so a peer that comes back is connected again.
        /// </summary>
        private void Supervise(object state)
        {
            foreach (var item in _failedControllers.ToArray())
            {
                var controller = item.Key;
                var interval = Math.Max(1, controller.Devices.Values.FirstOrDefault()?.FaultConfig?.RetryInterval ?? 1);
                if (!IsRunning || (DateTime.Now - item.Value).TotalSeconds < interval)
                {
                    continue;
                }

                _failedControllers.TryRemove(controller, out _);
                if (!controller.HoldDevices())
                {
                    continue;
                }

                try
                {
                    controller.IsResetStop = true;
                    controller.Stop();
                    controller.IsResetStop = false;
                    controller.Start();
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
        }

        private void RDDCManagerOnDeviceSwitched(object sender, DeviceSwitchedEventArgs e)
        {
            if (e.SourceDevice != null && e.SourceDevice != e.TargetDevice)
            {
                e.SourceDevice.Stop();
                e.SourceDevice.DeviceStatus = DeviceStatus.Standby;
            }
            StartDevice(e.TargetDevice);
        }

        #region BaseObjCollection

        public override BaseDevice this[string name] => Devices.Values.FirstOrDefault(d => d.Name == name);

        public override List<string> GetKeys() => Devices.Values.Select(d => d.Name).ToList();

        public override List<BaseDevice> GetValues() => Devices.Values.ToList();

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return this[name] == null;
        }

        #endregion
    }
}
