using System;
using System.Collections.Generic;

namespace SCADA.Comm
{
    /// <summary>
    /// 通讯通道接口: the channel a protocol talks through (TcpComm, UdpComm, SerialComm, Session,
    /// and channels of other parts such as 017's MELLARIASerialComm).
    /// </summary>
    public interface IComm : IDisposable
    {
        string CommInfo { get; }

        int MinInterval { get; set; }

        int RespondTimeOut { get; set; }

        int FailCode { get; }

        CommWayState State { get; }

        ConnectStates ConnectState { get; }

        [Obsolete("已经被 List<ResponseInfo> ResponseInfos { get; set; } 取代")]
        List<CommEndFlag> EFs { get; set; }

        List<ResponseInfo> ResponseInfos { get; set; }

        /// <summary>
        /// Channels without a dispose state of their own are never disposed.
        /// </summary>
        bool IsDisposed => false;

        event EventHandler Connected;

        event EventHandler<DataReceivedEventArg> DataReceived;

        event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;

        int BytesToRead();

        byte? ReceiveByte();

        string GetErrorDes();

        bool SendBytes(IEnumerable<byte> bytes);

        List<byte> ReadBytes(List<byte> bytesToSend, CommEndFlag EF);

        List<byte> ReadBytes(List<byte> bytesToSend, ResponseInfo responseInfo);

        List<byte> ReadBytes(List<byte> bytesToSend, List<CommEndFlag> efs);

        List<byte> ReadBytes(List<byte> bytesToSend, List<ResponseInfo> responseInfos);

        List<byte> ReadBytes(CommEndFlag EF);

        List<byte> ReadBytes(ResponseInfo responseInfo);

        List<byte> ReadBytes(List<CommEndFlag> efs);

        List<byte> ReadBytes(List<ResponseInfo> responseInfos);

        void OnBeginConnect();

        void OnConnected();

        void OnUnConnected();

        void Pause();

        void Resume();

        void Restart();
    }

    /// <summary>
    /// 连接状态
    /// </summary>
    public enum ConnectStates
    {
        UnKonwn = 0,
        Connected = 1,
        UnConnect = 2,
        Connecting = 3,
        Disconnect = 4,
    }

    /// <summary>
    /// 通讯线路状态 (the route to the device: network interface present, serial port present)
    /// </summary>
    public enum CommWayState
    {
        Normal = 0,
        Good = 1,
        /// <summary>
        /// 017 reports its open serial channel as ON; it is the same as Good.
        /// </summary>
        ON = Good,
        Break = 2,
        NotExists = 3,
    }

    /// <summary>
    /// 通讯错误码 (FailCode); values above 0 are errors, looked up in the channel's error table.
    /// </summary>
    public enum CommErrors
    {
        None = 0,
        ComNotExists = 1,
        ComIsUsed = 2,
        ComIsOpen = 3,
        ComOpenError = 4,
        ComCloseError = 5,
        ComReadError = 6,
        ComWriteError = 7,
        ComNoDefineFail = 8,
    }

    /// <summary>
    /// How ResponseInfo cuts a reply frame out of the receive buffer.
    /// </summary>
    public enum ResponseType
    {
        /// <summary>固定长度 Length</summary>
        Length,
        /// <summary>以 EndFlags 结束</summary>
        EndFlag,
        /// <summary>EndFlags 之后再跟 Length 个字节</summary>
        FlagAndKnownLength,
        /// <summary>EndFlags 之后的长度由 ComputeLengthFromData 算出</summary>
        FlagAndUnknownLength,
        /// <summary>Length 个字节的头, 其后长度由 ComputeLengthFromData 算出</summary>
        LengthAndUnknownLength,
        /// <summary>Length 个字节的头, 其后的结束符由 ComputeFlagsFromData 算出</summary>
        LengthAndUnknownFlag,
        /// <summary>EndFlags 之后的结束符由 ComputeFlagsFromData 算出</summary>
        FlagAndUnknownFlag,
        /// <summary>等待超时后收到的全部数据</summary>
        UnKnown,
    }
}
