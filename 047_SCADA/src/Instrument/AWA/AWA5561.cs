/*
 * Polls an AWA5561 sound level meter over a serial link and publishes the instantaneous level in
 * the Decibel register and the link status in ConnectState. The constructor registers both and
 * mirrors the comm object's connection state through its change event. OnScan sends a fixed
 * request, reads until the 0x03 end byte, and parses the level from the comma-separated reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Ports;

using SCADA.Attr;
using SCADA.Drive;


namespace SCADA.Instrument.AWA
{
    [DisplayName("杭州爱华(AWA5561)")]
    [Description("此协议支持杭州爱华AWA5561分贝仪,默认参数19200,N,8,1")]
    [DefaultCommWay(typeof(SCADA.Comm.SerialComm), BaudRate = 19200, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One)]
    public class AWA5561 : BaseDevice
    {
        /// <summary>
        /// The string address is not parsed; this overload always uses address 0.
        /// </summary>
        public AWA5561(SCADA.Comm.IComm comm, string addr) : this(comm, 0) { }

        public AWA5561(SCADA.Comm.IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;

            Drive.RegInfo decibel = new Drive.RegInfo() { RegName = "Decibel", Comment = new Drive.RegAnnotation() { ViewType=Drive.RegViewType.Float,Annotation="瞬时分贝" } };
            this.ListenReg.Add(decibel.RegName, decibel);
            Drive.RegInfo state = new Drive.RegInfo() { RegName = "ConnectState", Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Default, Annotation = "连接状态" } };
            this.ListenReg.Add(state.RegName, state);
            if (comm != null)
            {
                // Copies the current state once, and the handler below keeps ConnectState in step
                // with later changes; with a null comm neither happens.
                this.ConnectState = comm.ConnectState;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
            }

        }

        protected override bool OnScan()
        {
            // Nothing is sent unless the comm reports Good; a null Comm also falls through to
            // return false.
            if (this.Comm?.State == SCADA.Comm.CommWayState.Good)
            {
                var bytes =this.Comm.ReadBytes(new List<byte>() { 0x41, 0x57, 0x41, 0x30 },new SCADA.Comm.ResponseInfo(SCADA.Comm.ResponseType.EndFlag) { EndFlags=new byte[] { 0x03} });
                if (bytes?.Count > 0)
                {
                    float value = 0;
                    // The value is the first five characters after the first comma. A reply
                    // without a comma, or with fewer than five characters there, marks Decibel Bad.
                    var parts = bytes.ListToString().Split(',');
                    if (parts.Length < 2 || parts[1].Length < 5)
                    {
                        this.ListenReg["Decibel"].State = Drive.RegState.Bad;
                        return false;
                    }
                    // Example: a reply "A,065.3,..." gives parts[1] "065.3", which parses as 65.3.
                    var str = parts[1].Substring(0,5);
                    // If the text does not parse, no register is touched and the method falls
                    // through to return false.
                    if (float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                    {
                        this.ListenReg["Decibel"].Float = value;
                        this.ListenReg["Decibel"].State = Drive.RegState.Good;
                        this.ListenReg["Decibel"].LastUpdateTime = DateTime.Now;
                        // A successful reading is also taken as proof of connection, so
                        // ConnectState becomes 1 and Connected.
                        this.ListenReg["ConnectState"].Value = 1;
                        this.ListenReg["ConnectState"].State = Drive.RegState.Good;
                        this.ListenReg["ConnectState"].LastUpdateTime = DateTime.Now;
                        this.ConnectState = SCADA.Comm.ConnectStates.Connected;
                        return true;
                    }
                }
                else
                {
                    // An empty reply sets ConnectState to 0 but still marks that register Good,
                    // since 0 is a valid value for it; only Decibel is marked Bad.
                    this.ListenReg["ConnectState"].Value = 0;
                    this.ListenReg["ConnectState"].State = Drive.RegState.Good;
                    this.ListenReg["ConnectState"].LastUpdateTime = DateTime.Now;
                    ScadaExtersion.PrintDebugLine($"{this.GetType()} 没有收到数据");
                    this.ListenReg["Decibel"].State = Drive.RegState.Bad;
                    return false;
                }
                
            }
            return false;

        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            this.ConnectState = e.ConnectState;
        }

        private void Comm_Connected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes are not supported; every call throws.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            throw new NotSupportedException();
        }

     
    }
}
