/*
 * Keeps a redundancy group of devices. AllDevices is the configured list whose 1-based positions
 * RunningTag and SwitchTag carry, and Devices is the runtime subset of enabled devices, accessed
 * under SyncRoot. Init wires the tags and each device's Started, Succeeded and PropertyChanged
 * events, and Dispose removes them, so Init comes before use and Dispose pairs with it. Enable
 * changes keep Devices in step, a started device reports its position, successful communication
 * clears the switch state, and foreign writes to SwitchTag become manual switch requests to the
 * parent RDDCManager.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IOCore.RDDC
{
    public class DeviceRDDCMap : IDisposable
    {

        /// <summary>
        /// Lock taken around each access to Devices in this class, including from the device event
        /// handlers.
        /// </summary>
        internal object SyncRoot { get; } = new object();
        private List<BaseDevice> _devices;
        private List<BaseDevice> _allDevices;
        #region 属性
        /// <summary>
        /// 运行时的设备
        /// </summary>
        public List<BaseDevice> Devices
        {
            get
            {
                return _devices ?? (_devices = new List<BaseDevice>());
            }
            set
            {
                _devices = value;
            }
        }
        /// <summary>
        /// 全部设备
        /// </summary>
        public List<BaseDevice> AllDevices
        {
            get
            {
                return _allDevices ?? (_allDevices = new List<BaseDevice>());
            }
            set
            {
                _allDevices = value;
            }
        }
        /// <summary>
        /// 默认设备
        /// </summary>
        public BaseDevice DefaultDevice { get; set; }
        /// <summary>
        /// 标记的开始设备
        /// </summary>
        public BaseDevice StartDevice { get; set; }
        /// <summary>
        /// 控制切换的TAG
        /// </summary>
        public ITag SwitchTag { get; set; }
        /// <summary>
        /// 运行时候的状态
        /// </summary>
        public ITag RunningTag { get; set; }
        /// <summary>
        /// 上级对象
        /// </summary>
        public RDDCManager Parent { get; set; }
        /// <summary>
        /// 是否跑完了一圈
        /// 当从最后一个挂载循环到第一个的时候，设置为true，标识跑完一圈了
        /// </summary>
        public bool OverOneLap { get; set; }
        #endregion

        /// <summary>
        /// 查找运行时通道中符合条件的设备
        /// </summary>
        /// <param name="match">判断委托</param>
        /// <returns>设备</returns>
        public List<BaseDevice> FindRuntimeDevice(Predicate<BaseDevice> match)
        {
            lock (SyncRoot)
            {
                // Returns a new list built under the lock, so the caller can iterate it while
                // Devices keeps changing.
                return Devices.FindAll(match);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            if (SwitchTag != null)
            {
                SwitchTag.ValueChanged += SwitchTag_ValueChanged;
            }
            if (RunningTag != null)
            {
                // 1-based position of the default device in AllDevices; 0 if it is not in the
                // list.
                RunningTag.Value = AllDevices.IndexOf(DefaultDevice) + 1;
            }
            // Subscribes to every configured device, enabled or not, so a disabled device that is
            // later enabled is noticed.
            foreach (var device in AllDevices)
            {
                device.Started += Device_Started;
                device.Succeeded += Device_Succeeded;
                device.PropertyChanged += Device_PropertyChanged;
            }
        }

        private void Device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseDevice.Enable))
            {
                var device = sender as BaseDevice;
                if (device != null)
                {
                    lock (SyncRoot)
                    {
                        if (device.Enable)
                        {
                            // A re-enabled device is appended, so Devices can end up in a
                            // different order from AllDevices.
                            if (!Devices.Contains(device))
                                Devices.Add(device);
                        }
                        else
                        {
                            // The next enabled device is found while the removed one is still in
                            // Devices, so its position is the starting point; e.g. in [A,B,C],
                            // disabling StartDevice B moves StartDevice to C if C is enabled.
                            if (device == StartDevice)
                                StartDevice = RDDCHelper.GetNextEnabledDevice(Devices, device);
                            Devices.Remove(device);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 获取可运行设备的数量
        /// </summary>
        /// <returns></returns>
        public int GetRuntimeDeviceCount()
        {
            lock (SyncRoot)
            {
                return Devices.Count;
            }
        }

        /// <summary>
        /// 通讯成功（可以切换设备）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Device_Succeeded(object sender, EventArgs e)
        {
            // Any device's successful communication clears StartDevice and marks the lap as
            // complete.
            ClearState();
        }

        /// <summary>
        /// 设备开始采集（标记为运行状态开始）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Device_Started(object sender, EventArgs e)
        {
            var device = sender as BaseDevice;
            if (device != null)
            {
                // Positions come from AllDevices, not Devices, so the value does not shift when
                // other devices are disabled; the third configured device reports 3.
                var index = AllDevices.IndexOf(device) + 1;
                SetWorkTag(index);
                // Written with this class name as the source so SwitchTag_ValueChanged ignores it
                // instead of treating it as a switch request.
                SwitchTag?.UpdateTagValue(index, 1, DateTime.Now, nameof(DeviceRDDCMap));
            }
        }

        /// <summary>
        /// 设备切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchTag_ValueChanged(object sender, TagChangedEventArgs e)
        {
            if (e.UpdateSourceName == nameof(DeviceRDDCMap))
                return;
            try
            {
                var oldValue = Convert.ToInt32(e.OldValue);
                var newValue = Convert.ToInt32(e.Value);


                // 1-based tag values become clamped 0-based indexes into AllDevices; with 2
                // devices, a change from 1 to 2 asks to switch from the first device to the
                // second, while 2 to 9 clamps to 1 and 1 and nothing happens.
                oldValue = RDDCHelper.CutOut(AllDevices.Count - 1, oldValue - 1);
                newValue = RDDCHelper.CutOut(AllDevices.Count - 1, newValue - 1);

                if (oldValue != newValue)
                {
                    var newDevice = AllDevices[newValue];
                    var oldDevice = AllDevices[oldValue];
                    // The source is the device at the old position and the target the one at the
                    // new position; the parent manager performs the switch.
                    Parent.ManualSwitch(new RDDCSwitchContext()
                    {
                        SwitchType = RDDCSwitchType.Device,
                        SourceId = oldDevice.Identity,
                        TargetId = newDevice.Identity
                    });
                }
            }
            catch (Exception ex)
            {
                // Bad tag values, and an empty AllDevices whose clamp gives -1, end here; the
                // error is only logged.
                Logger.Warn(ex.ToString());
            }
        }

        /// <summary>
        /// Detaches the handlers Init attached; Devices and the tag values are left unchanged.
        /// </summary>
        public void Dispose()
        {
            if (SwitchTag != null)
            {
                SwitchTag.ValueChanged -= SwitchTag_ValueChanged;
            }
            foreach (var device in AllDevices)
            {
                device.Started -= Device_Started;
                device.Succeeded -= Device_Succeeded;
                device.PropertyChanged -= Device_PropertyChanged;
            }
        }

        internal void ClearState()
        {
            StartDevice = null;
            OverOneLap = true;
        }

        public void SetWorkTag(int flag)
        {
            if (RunningTag != null)
            {
                RunningTag.Value = flag;
            }
        }

        /// <summary>
        /// Acts only when the device is in the runtime list: it becomes Succeeded and every other
        /// device in Devices becomes Standby, while devices outside Devices are left as they are.
        /// </summary>
        public void SetAvaiable(BaseDevice device)
        {
            if (device == null)
            {
                return;
            }
            lock (SyncRoot)
            {
                if (Devices.Any(d => d == device))
                {
                    foreach (var dev in Devices)
                    {
                        dev.DeviceStatus = dev == device ? DeviceStatus.Succeeded : DeviceStatus.Standby;
                    }
                }
            }
        }
    }
}
