/*
 * Handles failover for acquisition devices by keeping two maps keyed by device identity. The
 * channel map switches between alternate channels of one device, and the device map switches
 * between devices that back each other up. Init must run first to build both maps from the
 * parent's devices. AutoSwitch then tries a channel switch and falls back to a device switch,
 * while ManualSwitch and ManualSwitchNextDevice switch on request. Each switch is reported through
 * DeviceSwitched or ChannelSwitched, and Stop disposes and clears every map.
 */
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.RDDC
{
    public class RDDCManager : IManualSwitchManager
    {
        /// <summary>
        /// 设备切换后触发的事件
        /// </summary>
        public event EventHandler<DeviceSwitchedEventArgs> DeviceSwitched;
        /// <summary>
        /// 通道切换后触发的事件
        /// </summary>
        public event EventHandler<ChannelSwitchedEventArgs> ChannelSwitched;

        /// <summary>
        /// Holds each device identity's group map, or null when the device is in no group. All
        /// members of one group point at the same map instance, so clearing or changing it affects
        /// the whole group.
        /// </summary>
        private Dictionary<long, DeviceRDDCMap> _devicesStateDic = new Dictionary<long, DeviceRDDCMap>();
        /// <summary>
        /// Holds each device identity's channel map, or null when none of the device's channels is
        /// listed as redundant.
        /// </summary>
        private Dictionary<long, ChannelRDDCMap> _channelsStateDic = new Dictionary<long, ChannelRDDCMap>();
        private ChannelSharedManager _channelSharedManager;

        [JsonIgnore]
        public DAQManager Parent { get; }

        public RDDCManager(DAQManager daqManager)
        {
            Parent = daqManager;
        }

        /// <summary>
        /// Builds both maps in one pass over the parent's devices. An exception while setting up
        /// one device is caught, so the loop goes on with the next device and the failed device's
        /// remaining setup is left undone.
        /// </summary>
        public void Init(ChannelSharedManager channelSharedManager)
        {
            _channelSharedManager = channelSharedManager;
            var devNameList = Parent.Devices.Cast<BaseDevice>().Select(d => d.FullName);
            foreach (BaseDevice device in Parent.Devices)
            {
                try
                {
                    // Only channels that exist on the device and also appear in its redundant list
                    // take part. For example, channels A, B, C with the redundant list B, C, D
                    // give B and C.
                    var channelNameList = device.Channels.Cast<Channel.Channel>().Select(c => c.Name).Intersect(device.RDDCChannels);
                    //设备内部通道备份
                    if (channelNameList.Any()) //通道切换
                    {
                        ChannelRDDCMap channelState = new ChannelRDDCMap()
                        {
                            Device = device,
                            Parent = this,
                        };
                        channelState.SwitchTag = RDDCHelper.SearchTag(device.SwitchChannelTag);
                        channelState.RunningTag = RDDCHelper.SearchTag(device.WorkChannelTag);

                        //将配置文件中的通道统一转换为Runtime中的通道对象
                        foreach (var channelName in channelNameList)
                        {
                            // The configured channel is matched to its runtime object by position,
                            // so Channels and RuntimeChannels must share the same order.
                            var chn = device.Channels[channelName];
                            var idx = device.Channels.IndexOf(chn);
                            var rtc = device.RuntimeChannels[idx];

                            channelState.Channels.Add(rtc);

                            if (device.DefaultChannel == channelName)
                                channelState.DefaultChannel = rtc;
                        }
                        // Add throws if this identity is already present, and the catch below then
                        // skips the rest of this device.
                        _channelsStateDic.Add(device.Identity, channelState);
                        channelState.Init();
                    }
                    else
                    {
                        _channelsStateDic.Add(device.Identity, null);
                    }


                    // A device registered earlier as a member of another device's group keeps that
                    // shared map and is not grouped again.
                    if (_devicesStateDic.ContainsKey(device.Identity))
                    {
                        continue;
                    }
                    //设备之间备份
                    var intersect = devNameList.Intersect(device.RDDCDevices);
                    // A group needs at least two redundant names that match existing devices. For
                    // example, the list D1, D2, X with X unknown intersects to D1, D2, which is a
                    // count of 2, so a group is built.
                    if (intersect.ToList().Count > 1) //设备切换
                    {
                        DeviceRDDCMap deviceStateMap = new DeviceRDDCMap()
                        {
                            Parent = this,
                        };
                        deviceStateMap.SwitchTag = RDDCHelper.SearchTag(device.SwitchDeviceTag);
                        deviceStateMap.RunningTag = RDDCHelper.SearchTag(device.WorkDeviceTag);
                        bool hasDefault = false;
                        foreach (var deviceName in device.RDDCDevices)
                        {
                            // Names that match no device are skipped.
                            var dev = Parent.FindDevice(deviceName);
                            if (dev == null)
                                continue;
                            // Every found member is registered against the shared map, whether it
                            // is enabled or not.
                            _devicesStateDic.Add(dev.Identity, deviceStateMap);
                            // Only enabled members become runtime candidates in Devices.
                            // AllDevices keeps every found member and gives the rotation order and
                            // the work-tag position.
                            if (dev.Enable)
                            {
                                deviceStateMap.Devices.Add(dev);
                                if (deviceName == device.DefaultDevice)
                                {
                                    deviceStateMap.DefaultDevice = dev;
                                    // The default device becomes active with status None, and the
                                    // other enabled members wait as Standby.
                                    dev.DeviceStatus = DeviceStatus.None;
                                    hasDefault = true;
                                }
                                else
                                {
                                    dev.DeviceStatus = DeviceStatus.Standby;
                                }
                            }
                            deviceStateMap.AllDevices.Add(dev);
                        }
                        // When the default is missing or disabled, the first enabled member
                        // becomes active instead.
                        if (!hasDefault && deviceStateMap.Devices.Count > 0)
                            deviceStateMap.Devices[0].DeviceStatus = DeviceStatus.None;
                        deviceStateMap.Init();
                    }
                    else
                    {
                        // A device outside any group is activated if it is enabled, and it is
                        // registered with a null map.
                        if (device.Enable)
                        {
                            device.DeviceStatus = DeviceStatus.None;
                        }
                        _devicesStateDic.Add(device.Identity, null);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void Stop()
        {
            lock (this)
            {
                foreach (var d in _devicesStateDic)
                {
                    d.Value?.Dispose();
                }
                _devicesStateDic.Clear();
                foreach (var d in _channelsStateDic)
                {
                    d.Value?.Dispose();
                }
                _channelsStateDic.Clear();
            }
        }

        private void OnDeviceSwitched(DeviceSwitchedEventArgs args)
        {
            DeviceSwitched?.Invoke(this, args);
        }

        private void OnChannelSwitched(ChannelSwitchedEventArgs args)
        {
            ChannelSwitched?.Invoke(this, args);
        }

        /// <summary>
        /// Returns true without acting when acquisition is not running, and false when the device
        /// has no group or the group has no runtime devices. With more than one runtime device, the
        /// target is the next enabled device after this one in AllDevices. With exactly one, that
        /// device is the target, even if it is the source itself.
        /// </summary>
        public bool ManualSwitchNextDevice(BaseDevice device)
        {
            if (!Parent.IsRunning)
            {
                return true;
            }

            if (!_devicesStateDic.TryGetValue(device.Identity, out var state) || state == null)
            {
                return false;
            }
            BaseDevice nextDevice;
            lock (state.SyncRoot)
            {
                state.ClearState();
                if (state.GetRuntimeDeviceCount() > 1)
                {
                    nextDevice = RDDCHelper.GetNextEnabledDevice(state.AllDevices, device);
                }
                else if (state.GetRuntimeDeviceCount() == 1) //只有一个激活的设备也可以切换
                {
                    // The always-true filter returns every runtime device, and here there is
                    // exactly one.
                    nextDevice = state.FindRuntimeDevice(d => true).FirstOrDefault();
                }
                else
                {
                    return false;
                }

                OnDeviceSwitched(new DeviceSwitchedEventArgs { SourceDevice = device, TargetDevice = nextDevice, SwitchReason = SwitchReason.Manual });
            }
            return true;
        }

        /// <summary>
        /// Unlike ManualSwitchNextDevice, this method returns false while acquisition is stopped.
        /// For a channel switch, SourceId is the device identity and TargetId is the channel
        /// identity. For a device switch, both ids are device identities.
        /// </summary>
        public bool ManualSwitch(RDDCSwitchContext context)
        {
            if (!Parent.IsRunning)
            {
                return false;
            }
            lock (this)
            {
                if (context.SwitchType == RDDCSwitchType.Channel)
                {
                    if (!_channelsStateDic.TryGetValue(context.SourceId, out var state) || state == null)
                    {
                        return false;
                    }
                    var targetChannel = state.Channels.FirstOrDefault(c => c.Identity == context.TargetId);
                    if (targetChannel == null)
                    {
                        return false;
                    }
                    // The switch is refused when RDDCHelper.HoldResource rejects the target
                    // channel.
                    if (!RDDCHelper.HoldResource(targetChannel))
                    {
                        return false;
                    }
                    state.ClearState();
                    // When the target is already the current session, the state is cleared but no
                    // event is raised.
                    if (state.Device.IOController.Session.Identity == context.TargetId)
                    {
                        return true;
                    }
                    OnChannelSwitched(new ChannelSwitchedEventArgs { SourceChannel = state.Device.IOController.Session, TargetChannel = targetChannel, Device = state.Device, SwitchReason = SwitchReason.Manual });
                    return true;
                }
                else if (context.SwitchType == RDDCSwitchType.Device)
                {
                    // The lookup is keyed by the target's identity. Because every group member
                    // shares one map, this finds the target's group.
                    if (!_devicesStateDic.TryGetValue(context.TargetId, out var state) || state == null)
                    {
                        return false;
                    }
                    // The source may be null when SourceId is not a runtime device of the group,
                    // and the event is still raised with that null source.
                    var sourceDevice = state.FindRuntimeDevice(d => d.Identity == context.SourceId).FirstOrDefault();
                    var targetDevice = state.FindRuntimeDevice(d => d.Identity == context.TargetId).FirstOrDefault();
                    if (targetDevice == null || !targetDevice.Enable)
                    {
                        return false;
                    }
                    state.ClearState();
                    // A target that is already running needs no event.
                    if (targetDevice.IsRunning)
                    {
                        return true;
                    }
                    targetDevice.Enable = true;
                    OnDeviceSwitched(new DeviceSwitchedEventArgs { SourceDevice = sourceDevice, TargetDevice = targetDevice, SwitchReason = SwitchReason.Manual });
                    return true;
                }
            }
            // Reached for any switch type other than Channel or Device.
            return false;
        }

        /// <summary>
        /// The device map is shared by its group, so clearing it resets the switching state of
        /// every member.
        /// </summary>
        public void ClearCache(BaseDevice device)
        {
            lock (this)
            {
                if (_channelsStateDic.TryGetValue(device.Identity, out var channelState) && channelState != null)
                    channelState.ClearState();
                if (_devicesStateDic.TryGetValue(device.Identity, out var deviceState) && deviceState != null)
                    deviceState.ClearState();
            }
        }

        /// <summary>
        /// 尝试切换通道，成功返回true，已经切换过一轮返回false
        /// </summary>
        /// <param name="device"></param>
        /// <param name="switchReason"></param>
        /// <param name="hasDeviceRddc"></param>
        /// <returns></returns>
        private bool SwitchChannel(BaseDevice device, SwitchReason switchReason, bool hasDeviceRddc)
        {
            if (!_channelsStateDic.TryGetValue(device.Identity, out var state) || state == null)
            {
                return false;
            }
            //先考虑通道切换
            Channel.Channel nextChannel;
            // StartChannel survives between calls and marks where the current round began. Trace
            // with channels A, B, C, current A, and B and C both rejected by HoldResource.
            // StartChannel becomes A, the loop steps through B and C, and it reaches A again,
            // which sets OverOneLap. The method then returns false if device redundancy exists;
            // otherwise A equals the current channel and it returns true without switching.
            if (state.Channels.Any(c => c == device.IOController.Session))
            {
                if (state.StartChannel == null)
                    state.StartChannel = device.IOController.Session;
                var currentChannel = nextChannel = device.IOController.Session;

                do
                {
                    nextChannel = RDDCHelper.GetNextObject(state.Channels, nextChannel);
                    if (nextChannel == state.StartChannel)
                    {
                        state.OverOneLap = true;//切换没有成功一圈
                        if (hasDeviceRddc)
                            return false;//交由设备切换
                    }

                    if (nextChannel == currentChannel)//一个通道都没切换上，返回
                        return true;

                } while (!RDDCHelper.HoldResource(nextChannel));
            }
            else//原始设备通道损坏，在尝试主备内部切换
            {
                // The current session is outside the redundant set, so the round restarts at the
                // default channel or the first channel, without a HoldResource check.
                state.ClearState();
                nextChannel = state.DefaultChannel ?? state.Channels[0];
            }

            // The current session is kept before the controller is replaced, so SourceChannel
            // reports the channel that was left.
            var sourceChannel = device.IOController.Session;
            // The device is re-bound to the controller that owns the chosen channel.
            device.IOController = nextChannel.Owner;
            OnChannelSwitched(new ChannelSwitchedEventArgs { SourceChannel = sourceChannel, TargetChannel = nextChannel, Device = device, SwitchReason = switchReason });
            return true;
        }

        /// <summary>
        /// 尝试切换设备，成功返回true，已经切换过一轮返回false
        /// </summary>
        /// <param name="device"></param>
        /// <param name="switchReason"></param>
        /// <returns></returns>
        private bool SwitchDevice(BaseDevice device, SwitchReason switchReason)
        {
            if (!_devicesStateDic.TryGetValue(device.Identity, out var state) || state == null)
            {
                return false;
            }
            //在考虑设备切换
            bool currentDeviceInRuntime = state.FindRuntimeDevice(d => d == device).Any();
            if (currentDeviceInRuntime)
            {
                if (state.StartDevice == null)
                    state.StartDevice = device;
            }
            else
            {
                state.StartDevice = null;
            }

            BaseDevice nextDevice;

            lock (state.SyncRoot)
            {
                nextDevice = RDDCHelper.GetNextEnabledDevice(state.AllDevices, device);
            }
            // Reaching StartDevice again only sets OverOneLap. The switch still goes ahead, and
            // the method returns true.
            if (nextDevice == state.StartDevice)
            {
                state.OverOneLap = true; //切换没有成功一圈
            }
            // SetAvaiable is called with the device being left, before the event is raised.
            state.SetAvaiable(device);
            OnDeviceSwitched(new DeviceSwitchedEventArgs { SourceDevice = device, TargetDevice = nextDevice, SwitchReason = switchReason });
            return true;
        }

        /// <summary>
        /// 自动切换通道/设备均使用该接口
        /// </summary>
        /// <param name="device"></param>
        /// <param name="switchReason"></param>
        /// <returns></returns>
        public bool AutoSwitch(BaseDevice device, SwitchReason switchReason)
        {
            // A device in Standby never starts a switch.
            if (!Parent.IsRunning || device.DeviceStatus == DeviceStatus.Standby)
            {
                return false;
            }
            _channelsStateDic.TryGetValue(device.Identity, out var cState);
            _devicesStateDic.TryGetValue(device.Identity, out var dState);

            // When neither map offers an alternative, the method returns before taking the lock.
            if (cState == null || cState.Channels.Count <= 1)
            {
                if (dState == null || dState.GetRuntimeDeviceCount() <= 1)
                {
                    return false;
                }
            }
            lock (this)
            {
                // A channel switch is tried first. The device switch runs only when SwitchChannel
                // returns false, which happens when there is no usable channel map or when a full
                // lap is done and device redundancy exists.
                if (cState?.Channels.Count > 1) //通道切换
                {
                    // The third argument tells SwitchChannel to hand over to a device switch after
                    // a full lap.
                    if (SwitchChannel(device, switchReason, dState?.GetRuntimeDeviceCount() > 1))
                        return true;
                }
                if (dState?.GetRuntimeDeviceCount() > 1 && SwitchDevice(device, switchReason))//设备切换
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A shared group map is cleared once for each of its members.
        /// </summary>
        public void ClearAll()
        {
            lock (this)
            {
                foreach (var d in _channelsStateDic)
                {
                    d.Value?.ClearState();
                }
                foreach (var d in _devicesStateDic)
                {
                    d.Value?.ClearState();
                }
            }
        }


        /// <summary>
        /// 更新当前通道的序号
        /// </summary>
        /// <param name="device"></param>
        /// <param name="channel"></param>
        internal void UpdateChannelRddcWorkTag(BaseDevice device, Channel.Channel channel)
        {
            if (!_channelsStateDic.TryGetValue(device.Identity, out var state) || state == null)
            {
                return;
            }
            // The work tag is the 1-based position, so the channel at index 0 gives 1. A channel
            // not in the list gives IndexOf -1, which makes the tag 0.
            state.SetWorkTag(state.Channels.IndexOf(channel) + 1);
        }

        /// <summary>
        /// 更新当前设备的序号
        /// </summary>
        /// <param name="device"></param>
        internal void UpdateDeviceRddcWorkTag(BaseDevice device)
        {
            if (!_devicesStateDic.TryGetValue(device.Identity, out var state) || state == null)
            {
                return;
            }
            // The position is counted over AllDevices, which includes disabled members.
            state.SetWorkTag(state.AllDevices.IndexOf(device) + 1);
        }

        /// <summary>
        /// Returns null both when the device is unknown and when it has no redundant channels.
        /// </summary>
        internal ChannelRDDCMap GetChannelMap(long deviceId)
        {
            _channelsStateDic.TryGetValue(deviceId, out var state);
            return state;
        }

        internal DeviceRDDCMap GetDeviceMap(long deviceId)
        {
            _devicesStateDic.TryGetValue(deviceId, out var state);
            return state;
        }

        /// <summary>
        /// Puts the device back on the controller of the channel where the last round started, and
        /// ends that round. The method does nothing when no round was recorded.
        /// </summary>
        public void ResetRddcChannel(BaseDevice device)
        {
            if (_channelsStateDic.TryGetValue(device.Identity, out var state) && state != null)
            {
                if (state.StartChannel != null)
                {
                    device.IOController = state.StartChannel.Owner;
                    state.StartChannel = null;
                }
            }
        }
    }

    public class DeviceSwitchedEventArgs : EventArgs
    {
        public BaseDevice SourceDevice { get; set; }
        public BaseDevice TargetDevice { get; set; }
        public SwitchReason SwitchReason { get; set; }
    }

    public class ChannelSwitchedEventArgs : EventArgs
    {
        public Channel.Channel SourceChannel { get; set; }
        public Channel.Channel TargetChannel { get; set; }
        public BaseDevice Device { get; set; }
        public SwitchReason SwitchReason { get; set; }
    }
}
