using ZALVIRIO.SCADA.IOCore.Command;
using System;

namespace ZALVIRIO.SCADA.IO.DeviceIOControl
{
    /// <summary>
    /// IO控制逻辑接口
    /// </summary>
    public interface IIOControl:IDisposable
    {
        /// <summary>
        /// 线圈置True
        /// </summary>
        /// <param name="outputIndex"></param>
        InvokeResult Set(int outputIndex);

        /// <summary>
        /// 线圈置False
        /// </summary>
        /// <param name="outputIndex"></param>
        InvokeResult Reset(int outputIndex);

        /// <summary>
        /// 读取通道值
        /// </summary>
        /// <param name="outPutIndex"></param>
        /// <returns></returns>
        int? GetChannelValue(int outPutIndex);

        /// <summary>
        /// Text form of the underlying protocol's connection state.
        /// </summary>
        string ConnectState { get; }

        /// <summary>
        /// Comma-separated coil values from the latest poll, rewritten after each scan.
        /// </summary>
        string OutPutInfo { get; set; }
    }
}
