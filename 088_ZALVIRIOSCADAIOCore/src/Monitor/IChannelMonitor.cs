namespace ZALVIRIO.SCADA.IOCore.Monitor
{
    /// <summary>
    /// 接口定义：通道读写数据监察器
    /// </summary>
    public interface IChannelMonitor
    {
        /// <summary>
        /// 监察通道读写的数据
        /// </summary>
        /// <param name="ioController"></param>
        /// <param name="dataOrientation"></param>
        /// <param name="data"></param>
        void DataMonitor(IOController ioController, DataOrientation dataOrientation, byte[] data);
    }
}
