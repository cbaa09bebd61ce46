/*
 * Controls a Modbus TCP remote IO module. The constructor opens the TCP link, starts listening on
 * coils C0~7 and subscribes to scan completion. Each finished scan rewrites OutPutInfo from the
 * listened values. Set and Reset write one coil with retries, and GetChannelValue returns the
 * latest scanned value for a channel.
 */
using SCADA;
using SCADA.Comm;
using SCADA.Drive;
using SCADA.Drive.Modbus;
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.DeviceIOControl
{
    /// <summary>
    /// 
    /// 实现设备 Remote IO的控制逻辑
    /// </summary>
    public class RemoteIO : IIOControl
    {
        public string IP { get; set; }

        public string OutPutInfo { get; set; }

        public BaseProtocol remoteIO { get; set; }

        public string ConnectState
        {
            get { return remoteIO.ConnectState.ToString(); }
        }
        public RemoteIO(string ip, int port = 502)
        {   //初始化通信方式
            // Port 502 (the standard Modbus TCP port) unless the caller names another; the unit
            // id passed to ModbusTcp is 1.
            var tcpComm = new TcpComm(ip, port);
            //初始化IO设备
            remoteIO = new ModbusTcp(tcpComm, 1);
            //开启监控 以string规定字符串定义监控开始寄存器，监控长度
            remoteIO.BeginListen("C0~7", 500);
            //扫描完成事件
            remoteIO.ScanCompleted += RemoteIO_ScanCompleted;
        }

        private void RemoteIO_ScanCompleted(object sender, EventArgs e)
        {
            // A register whose value is null shows up as an empty field between the commas.
            OutPutInfo = string.Join(",", remoteIO.ListenReg.Values.Select(t => t.Value?.ToString()).ToList());
        }

        public InvokeResult Reset(int outputIndex)
        {
            //写入C线圈
            var address = $"C{outputIndex}";
            var res = remoteIO.ResetBitWithRetry(address, 3, 100);
            // ErrorCode is None whether or not the write succeeded, so callers must check
            // IsSuccess and Message.
            return new InvokeResult() { IsSuccess = res.Result.ReturnValue, Message = res.Result.ErrorMessage?.ToString(), ErrorCode = IOCore.Error.ErrorCode.None };
        }

        public InvokeResult Set(int outputIndex)
        {
            var address = $"C{outputIndex}";
            var res = remoteIO.SetBitWithRetry(address, 3, 100);
            return new InvokeResult() { IsSuccess = res.Result.ReturnValue, Message = res.Result.ErrorMessage?.ToString(), ErrorCode = IOCore.Error.ErrorCode.None };

        }
        public void Dispose()
        {
            remoteIO?.Dispose();
        }

        /// <summary>
        /// 获取IO通道值
        /// </summary>
        /// <param name="ioChannel"></param>
        /// <returns></returns>
        public int? GetChannelValue(int ioChannel)
        {

            var address = $"C{ioChannel}";
            // The result is null both when the address is not a listened register and when its
            // last scan did not succeed, so callers cannot tell these two cases apart.
            if (remoteIO.ListenReg.ContainsKey(address))
            {
                var reg = remoteIO.ListenReg[address];
                if (reg.State == RegState.Succeed)
                {
                    return reg.Value;
                }
            }
            return null;
        }
    }
}
