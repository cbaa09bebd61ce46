/*
 * Ties one device to a list of redundant channels and to two tags. RunningTag shows the 1-based
 * position of the channel in use, and a write to SwitchTag from elsewhere asks for a different
 * one. Init subscribes to SwitchTag, sets RunningTag from DefaultChannel and registers the map on
 * the device; Dispose undoes the subscription and the registration. Device_Started reports the
 * position of the channel the device's controller is using, and a foreign SwitchTag change becomes
 * a channel switch request to the parent RDDCManager.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.RDDC
{
    /// <summary>
    /// 通道线冗余映射
    /// </summary>
    public class ChannelRDDCMap : IDisposable
    {
        /// <summary>
        /// 挂载的设备
        /// </summary>
        public BaseDevice Device { get; set; }
        /// <summary>
        /// 默认通道
        /// </summary>
        public Channel.Channel DefaultChannel { get; set; }
        /// <summary>
        /// 裕度切换起点的通道
        /// </summary>
        public Channel.Channel StartChannel { get; set; }
        /// <summary>
        /// 是否跑完了一圈 当从最后一个通道循环到第一个的时候，设置为true，标识跑完一圈了
        /// </summary>
        public bool OverOneLap { get; set; }
        /// <summary>
        /// 控制切换的TAG
        /// </summary>
        public ITag SwitchTag { get; set; }
        /// <summary>
        /// 运行时候的状态（值为通道索引位置）
        /// </summary>
        public ITag RunningTag { get; set; }
        /// <summary>
        /// Created on first read so callers never get null; a 1-based position in this list is what
        /// RunningTag and SwitchTag carry.
        /// </summary>
        private List<Channel.Channel> _channels;
        public List<Channel.Channel> Channels
        {
            get
            {
                return _channels ?? (_channels = new List<Channel.Channel>());
            }
            set
            {
                _channels = value;
            }
        }
        /// <summary>
        /// 上级对象
        /// </summary>
        public RDDCManager Parent { get; set; }

        /// <summary>
        /// Undoes Init: detaches the switch handler and clears the device's back-reference to this
        /// map.
        /// </summary>
        public void Dispose()
        {
            if (SwitchTag != null)
            {
                SwitchTag.ValueChanged -= SwitchTag_ValueChanged;
            }
            Device.ChannelRDDCMap = null;
        }

        public void Init()
        {
            if (SwitchTag != null)
            {
                SwitchTag.ValueChanged += SwitchTag_ValueChanged;
            }
            if (RunningTag != null)
            {
                // Tag values are 1-based; a DefaultChannel not in Channels gives IndexOf -1 and so
                // writes 0.
                RunningTag.Value = Channels.IndexOf(DefaultChannel) + 1;
            }
            Device.ChannelRDDCMap = this;
        }

        public void Device_Succeeded()
        {
            ClearState();
        }

        public void Device_Started()
        {
            var controller = Device.IOController;
            // The controller's session is the channel now in use; e.g. if it is the second entry
            // of Channels, 2 is reported.
            var index = Channels.IndexOf(controller.Session) + 1;
            SetWorkTag(index);
            // The write is stamped with this class name so SwitchTag_ValueChanged recognises its
            // own update and does not treat it as a switch request.
            SwitchTag?.UpdateTagValue(index, 1, DateTime.Now, nameof(ChannelRDDCMap));
        }

        private void SwitchTag_ValueChanged(object sender, TagChangedEventArgs e)
        {
            if (e.UpdateSourceName == nameof(ChannelRDDCMap))
                return;
            try
            {
                var oldValue = Convert.ToInt32(e.OldValue);
                var newValue = Convert.ToInt32(e.Value);

                // Converts the 1-based tag values to clamped 0-based indexes; with 3 channels, old
                // 1 and new 5 become 0 and 2, so a switch to Channels[2] is requested. With no
                // channels the clamp gives -1 and the indexer throws into the catch below.
                oldValue = RDDCHelper.CutOut(Channels.Count - 1, oldValue - 1);
                newValue = RDDCHelper.CutOut(Channels.Count - 1, newValue - 1);
                if (oldValue != newValue)
                {
                    var newChannel = Channels[newValue];
                    var oldChannel = Channels[oldValue];
                    // The parent manager carries out the switch; the device is the source and the
                    // chosen channel the target.
                    Parent.ManualSwitch(new RDDCSwitchContext()
                    {
                        SwitchType = RDDCSwitchType.Channel,
                        SourceId = Device.Identity, //切换对象
                        TargetId = newChannel.Identity //切换到的通道
                    });
                }
            }
            catch (Exception ex)
            {
                // Conversion or lookup failures are only logged, and no switch is requested.
                Logger.Warn(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the lap flag and the start channel; Device_Succeeded calls it after successful
        /// communication.
        /// </summary>
        internal void ClearState()
        {
            OverOneLap = false;
            StartChannel = null;
        }

        internal void SetWorkTag(int flag)
        {
            if (RunningTag != null)
            {
                RunningTag.Value = flag;
            }
        }
    }
}
