/*
 * Drives a meter in two halves. OnScan only sends a two-byte request; the reply arrives later
 * through the communication's DataReceived event. The handler decodes voltage, current, speed and
 * power from fixed byte positions into four listened registers, then signals scan completion. The
 * constructor tells the communication how to frame replies and follows its connection state, doing
 * neither when no communication is given.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace SCADA.Instrument.ZheZhou
{
    /// <summary>
    /// Each reply ends with 0x12 after 13 bytes and carries big-endian fields starting at byte 1,
    /// so a field byte of 0x12 does not end it.
    /// </summary>
    [DisplayName("泽州电子(GiJCY)")]
    [Description("此协议支持广州泽州电参数检测仪,默认参数57600,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), BaudRate = 57600, DataBits = 8, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One)]
    public class GiJCY : BaseDevice
    {
        /// <summary>
        /// The address text is ignored; this always chains with address 0.
        /// </summary>
        public GiJCY(IComm comm, string addr) : this(comm, 0)
        {
        }

        public GiJCY(IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;
            ListenReg.Add("Voltage", new RegInfo { RegName = "Voltage", Comment = new RegAnnotation { ViewType = RegViewType.Float, Annotation = "电压" } });
            ListenReg.Add("Apms", new RegInfo { RegName = "Apms", Comment = new RegAnnotation { ViewType = RegViewType.Float, Annotation = "电流" } });
            ListenReg.Add("Power", new RegInfo { RegName = "Power", Comment = new RegAnnotation { ViewType = RegViewType.Float, Annotation = "功率" } });
            ListenReg.Add("Rpm", new RegInfo { RegName = "Rpm", Comment = new RegAnnotation { ViewType = RegViewType.Default, Annotation = "转速" } });
            if (comm != null)
            {
                // Framing is set on the shared communication object, replacing any ResponseInfos
                // it already had.
                comm.ResponseInfos = new List<ResponseInfo>() {
                new ResponseInfo(ResponseType.LengthAndUnknownFlag){ Length=13, ComputeFlagsFromData=data=>new byte[]{ 0x12 }}
            };
                ConnectState = comm.ConnectState;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
                comm.DataReceived += Comm_DataReceived;
            }
        }

        protected override bool OnScan()
        {
            if (Comm != null)
            {
                // The result reports only whether the request was sent. Register values change
                // later, when the reply event fires.
                return Comm.SendBytes(new List<byte> { 0x00, 0x01 });
            }
            else return base.OnScan();
        }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
       {

            try
            {
                Trace.WriteLine($"泽州电子:{e.ReceivedData?.ListToString()}");
                string recivied = e.ReceiveMsg.Trim();
                // Fields are big-endian. Bytes 0x56 0x2E give 86 × 256 + 46 = 22062, so Voltage is
                // 220.62; current uses the same two-byte form divided by 1000.
                ListenReg["Voltage"].Float = ((e.ReceivedData[1] * 256) + e.ReceivedData[2]) / 100f;
                ListenReg["Apms"].Float = ((e.ReceivedData[3] * 256) + e.ReceivedData[4]) / 1000f;
                // Speed and power are four-byte big-endian integers at offsets 5 and 9. Power is
                // divided by 100, while speed is stored unscaled as a raw Value.
                ListenReg["Rpm"].Value = (e.ReceivedData[5] << 24) + (e.ReceivedData[6] << 16) + (e.ReceivedData[7] << 8) + (e.ReceivedData[8]);
                ListenReg["Power"].Float = ((e.ReceivedData[9] << 24) + (e.ReceivedData[10] << 16) + (e.ReceivedData[11] << 8) + (e.ReceivedData[12]))/100f;
                // Reached only if every byte above was read without an exception, so a short or
                // null reply skips the completion signal.
                OnScanCompleted();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        private void Comm_Connected(object sender, EventArgs e)
        {
        }
    }
}
