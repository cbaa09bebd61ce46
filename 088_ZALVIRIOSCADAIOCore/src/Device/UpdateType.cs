namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：实时数据服务（点）的数据更新方式
    /// <see cref="IOControlAgent"/>使用此枚举控制数据更新[将通道读取的数据更新到标签缓冲池的方式]
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// 站在Device GROUP 的角度，即为一次 更新该Device Group 的连续 ADDR 的值，
        /// 通过模拟通道获取需要的值。而不是每次更新只更新一个区的点。
        /// 扩展功能区地址处理
        /// 错误重发了3次 
        /// 好了标签点 设备组修错误状态。
        /// </summary>
        Poll,
        /// <summary>
        /// 被动模式下，根据外部命令状态更新数据
        /// 1、外部过来数据，将通道数据进行处理
        /// 2、不实现重发机制直接标脏作为错误处理
        /// </summary>
        Push
    }
}
