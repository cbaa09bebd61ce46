/*
 * Treats a laser printer link as a passive device. It raises every incoming message as a
 * PrintRequest that carries the received text, mirrors the channel's connection state and sends
 * print content back as ASCII bytes. Register writes always report failure.
 */
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.Text;

namespace SCADA.Drive.LaserPrinter
{
    public class Ezcad2 : BaseDevice
    {
        public event EventHandler<PrintRequestEventArgs> PrintRequest;
        public Ezcad2(IComm comm, int addr)
        {
            Comm = comm;
            // With a null comm no handlers are attached, and SendPrintContent then sends nothing.
            if (comm != null)
            {
                //不需要设置命令监听 设置为 UnKnown 模式接收
                comm.ResponseInfos = new List<ResponseInfo>() { new ResponseInfo(ResponseType.UnKnown) };
                comm.DataReceived += Comm_DataReceived;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
            }
        }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            System.Diagnostics.Trace.WriteLine("收到打印请求,请求内容是:" + e.ReceiveMsg);
            PrintRequest?.Invoke(this, new PrintRequestEventArgs() { RequestContent = e.ReceiveMsg });
        }


        /// <summary>
        /// 发送打印内容
        /// </summary>
        /// <param name="content"></param>
        public void SendPrintContent(string content)
        {
            Comm?.SendBytes(Encoding.ASCII.GetBytes(content));
        }


        /// <summary>
        /// A null addr becomes 0; any other text must parse as an integer, or Int32.Parse throws.
        /// </summary>
        public Ezcad2(IComm comm, string addr) : this(comm, addr == null ? 0 : Int32.Parse(addr))
        {
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // The false value converts implicitly to an ExecuteResult<bool>, so every write
            // reports failure.
            return false;
        }
    }

    public class PrintRequestEventArgs : EventArgs
    {
        /// <summary>
        /// 打印请求内容
        /// </summary>
        public string RequestContent { get; set; }
    }
}
