/*
 * Defines the IO module's event names as string constants and registers one EventInfo for each
 * with the project's event server. Seven of the events set FilterType and FilterDevType to
 * "Common" and list the types that raise them. BaseDevice raises start and stop, Channel raises
 * channel error, connection and channel change, and both BaseDevice and IIOTag raise value and
 * operation-value changes. The two redundancy-switch events set only the module and event name.
 * RegisterEvent reaches the event server through ServerHostManager, so the host and its project
 * must exist before it is called.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Event
{
    /// <summary>
    /// The public constants are the event names used in RegisterEvent, and all of them are grouped
    /// under ModuleName "IO".
    /// </summary>
    public class IOTagEventHelper
    {
        #region Public Method and Event Type Define
        /// <summary>
        /// 模块名
        /// </summary>
        public const string ModuleName = "IO";

        /// <summary>
        /// 设备启动事件
        /// </summary>
        public const string DeviceStarted = "DeviceStarted";
        /// <summary>
        /// 设备停止事件
        /// </summary>
        public const string DeviceStopped = "DeviceStopped";
        /// <summary>
        /// 通道错误事件
        /// </summary>
        public const string ChannelError = "ChannelError";
        /// <summary>
        /// 通道连接事件
        /// </summary>
        public const string ChannelConnected = "ChannelConnected";
        /// <summary>
        /// 设备主备切换事件
        /// </summary>
        public const string DeviceRDDCSwitched = "DeviceRDDCSwitched";
        /// <summary>
        /// 通道主备切换事件
        /// </summary>
        public const string ChannelRDDCSwitched = "ChannelRDDCSwitched";

        /// <summary>
        /// 设备通道切换事件
        /// </summary>
        public const string DeviceChannelChanged = "DeviceChannelChanged";

        /// <summary>
        /// 值改变事件
        /// </summary>
        public const string ValueChanged = "ValueChanged";

        /// <summary>
        /// 遥控值变更事件
        /// </summary>
        public const string OperationValueChanged = "OperationValueChanged";
        #endregion

        #region 注册事件
        /// <summary>
        /// Builds nine EventInfo objects and registers each one once. Calling the method again
        /// submits the same nine registrations again, and how duplicates are handled is left to the
        /// event server.
        /// </summary>
        public static void RegisterEvent()
        {
            //设备启动
            EventInfo eventInfo1 = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = DeviceStarted,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type>{typeof(BaseDevice)}
            };

            //设备停止
            EventInfo eventInfo2 = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = DeviceStopped,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(BaseDevice) }
            };

            //通道错误
            EventInfo eventInfoChanError = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = ChannelError,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(Channel.Channel) }
            };

            //通道连接
            EventInfo eventInfoChannelConnected = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = ChannelConnected,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(Channel.Channel) }
            };

            //RDDC 切换
            EventInfo eventRddcSwitch = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = DeviceRDDCSwitched,
            };
            // Like the device redundancy event above, this one leaves FilterType, FilterDevType
            // and SourceType unset, so they keep whatever defaults EventInfo gives them.
            EventInfo eventChanRddcSwitch = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = ChannelRDDCSwitched,
            };

            //通道切换
            EventInfo eventChanChange = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = DeviceChannelChanged,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(Channel.Channel) }
            };

            //值变化
            EventInfo eventInfoValueChanged = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = ValueChanged,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(BaseDevice), typeof(IIOTag) },
            };

            //操作值变化
            EventInfo eventInfoOperationValueChanged = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = OperationValueChanged,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<System.Type> { typeof(BaseDevice), typeof(IIOTag) },
            };

            // Each registration looks up the server host again rather than holding it in a local.
            // If the host, project or event manager were null, the first call would throw and none
            // of the nine events would be registered.
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfo1);
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfo2);
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfoChanError);
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfoChannelConnected);
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventRddcSwitch);
            // The registration order does not follow the declaration order: the channel-change
            // event comes before value changed, and the channel redundancy event comes after it.
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventChanChange);
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfoValueChanged);
            // ChannelRDDCSwitched is registered here, separately from DeviceRDDCSwitched, even
            // though the two are built together above.
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventChanRddcSwitch);
            // The registration calls are not wrapped in any error handling, so a failure in an
            // earlier call leaves this and the later events unregistered. Register's result is not
            // checked.
            ServerHostManager.GetServerHost()
                .Project.EventManager.EventServer.Register(eventInfoOperationValueChanged);

        }
        #endregion
    }
}
