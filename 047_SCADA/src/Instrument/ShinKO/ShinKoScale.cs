/*
 * Reads a scale whose replies the communication splits at a two-byte end flag. Each message is
 * parsed into state, weight and unit registers, then scan-completed and data-received
 * notifications are raised in that order. Connection state is copied from the communication at
 * construction and then kept in step through its change event. Nothing is wired when no
 * communication is given, and register writes do nothing but report success.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using SCADA.Instrument.Base;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SCADA.Instrument.ShinKO
{
    [System.ComponentModel.DisplayName("日本新光(ShinKO)")]
    [System.ComponentModel.Description("此协议支持日本新光,默认参数1200,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), BaudRate = 1200, DataBits = 8, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One)]
    public class ShinKoScale : BaseScale
    {
        public ShinKoScale(IComm comm, int addr):base(comm,addr)
        {
            Comm = comm;
            DeviceAddress = addr;
            if (comm != null)
            {
                comm.ResponseInfos = new List<ResponseInfo>() {
                new ResponseInfo(ResponseType.EndFlag){ EndFlags=new byte[]{  0x0D ,0x0A } }
            };
                ConnectState = comm.ConnectState;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
                comm.DataReceived += Comm_DataReceived;
            }
        }

        /// <summary>
        /// int.Parse throws for non-numeric address text, so construction fails rather than
        /// defaulting.
        /// </summary>
        public ShinKoScale(IComm comm, string addr):this(comm, int.Parse(addr))
        {

        }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {

            try
            {
                string recivied = e.ReceiveMsg.Trim();
                // The last four characters of the trimmed message are unit then state; everything
                // before them is the weight. For example, "0012.50ABCD" gives weight 12.5, unit
                // "AB" and state "CD". All parsing finishes before any register is written, so a
                // malformed message is caught below and leaves all three registers unchanged.
                float weight = float.Parse(recivied.Substring(0, recivied.Length - 4), CultureInfo.InvariantCulture);
                string unit = recivied.Substring(recivied.Length - 4, 2);
                string state = recivied.Substring(recivied.Length - 2, 2);
                ListenReg["State"].StringValue = state;
                // The weight is rounded to two decimals before storing: 12.345 becomes 12.35 or
                // 12.34 depending on its binary value under Math.Round's default rounding.
                ListenReg["Data"].Float = (float)Math.Round(weight, 2);
                ListenReg["Unit"].StringValue = unit;
                OnScanCompleted();
                OnDataReceived();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return true;
        }
    }
}
