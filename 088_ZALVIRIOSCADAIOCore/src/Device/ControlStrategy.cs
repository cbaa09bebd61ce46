namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：采集策略
    /// </summary>
    public enum ControlStrategy
    {
        /// <summary>
        /// 周期采集策略（定时采集）
        /// </summary>
        Poll,
        /// <summary>
        ///  事件采集和周期采集策略
        /// </summary>
        PollAndPush,
        /// <summary>
        /// 事件采集策略
        /// </summary>
        EventPush,
        /// <summary>
        /// 按期限事件采集策略
        /// </summary>
        CyclePush,
        /// <summary>
        /// 周期和按周期限事件采集策略
        /// </summary>
        CycleAndEventPush,

        // One enum for the whole tree: the other names callers use are aliases of the five above.
        // Devices the IO core must poll (reads and the write queue run through CommandInvokeHandler).
        PollOnly = Poll,
        PollingReading = Poll,
        Break = Poll,
        CycleControl = Poll,
        Loop = Poll,
        SerialControl = Poll,
        ReadAndWrite = Poll,
        Default = Poll,
        Ioaddress = Poll,
        OnlyInOut = Poll,
        OnlySubscriber = Poll,
        定时采集 = Poll,
        // Devices that poll and also receive pushed data.
        ByDevice = PollAndPush,
        MasterSlave = PollAndPush,
        // Devices that run their own link and push values; the IO core does not poll them.
        Cycle = EventPush,
        NONE = EventPush,
        ON_REQUEST = EventPush,
        OnlyWrite = EventPush,
        Passive = EventPush,
        SendWhenConnected = EventPush
    }
}
