/*
 * Polls a PRO spring tester for force and stroke, storing them in the 弹力 (gf) and 行程 (mm)
 * registers and in LastPoint. Each scan sends the fixed PRORequest frame, reads until CR LF, and
 * decodes a 22-byte reply as two fixed-width ASCII numbers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Linq;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Instrument;

namespace SCADA.Instrument.JISC
{
    [DisplayName("PRO(JSIC)")]
    [Description("此协议支持 JSIC PRO系列弹簧测试仪,默认参数 9600,N,8,1,地址是2")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One)]
    public class PRO : BaseInstrument
    {
        /// <summary>
        /// Holds the latest sample, with stroke as X and force as Y.
        /// </summary>
        public PointF LastPoint { get; set; }

        /// <summary>
        /// The address string must be a decimal integer; Int32.Parse throws otherwise.
        /// </summary>
        public PRO(IComm comm, string address) : this(comm, Int32.Parse(address))
        {
        }

        public PRO(IComm comm, int address) : base(comm, address)
        {
            ListenReg.Add("行程", new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Unit = "mm" }, RegName = "行程" });
            ListenReg.Add("弹力", new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Unit = "gf" }, RegName = "弹力" });
        }

        /// <summary>
        /// 扫描，定时调用，自动更新数据
        /// </summary>
        protected override bool OnScan()
        {
            // 如果通信的状态是已连接的情况下，才开始读设备的数据
            if (Comm.ConnectState == ConnectStates.Connected)
            {
                // Comm must be non-null at this point; a new request object is built on each scan,
                // though its frame never changes.
                var bytes = Comm.ReadBytes(new PRORequest().Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0D, 0x0A } });

                // A reply of any other length, or a null reply, is ignored: the scan returns false
                // and leaves the registers unchanged.
                if (bytes?.Count == 22)
                {
                    byte[] data = bytes.ToArray();

                    // Bytes 0–7 carry the force and bytes 10–17 the stroke; bytes 8–9 and 18–21
                    // are not read.
                    string sladj = System.Text.Encoding.ASCII.GetString(data, 0, 8);
                    string stadj = System.Text.Encoding.ASCII.GetString(data, 10, 8);

                    // float.Parse throws on text that is not a number, and that exception
                    // propagates out of OnScan.
                    float dus = float.Parse(sladj, CultureInfo.InvariantCulture);
                    float dut = float.Parse(stadj, CultureInfo.InvariantCulture);

                    this.ListenReg["弹力"].Float = dus;
                    this.ListenReg["行程"].Float = dut;
                    this.LastPoint = new PointF(dut, dus);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Results are published only through the registers and LastPoint; this always returns
        /// null.
        /// </summary>
        public override InstrumentResponsePara ReadResult(InstrumentRequestPara para = null)
        {
            return null;
        }
    }
}
