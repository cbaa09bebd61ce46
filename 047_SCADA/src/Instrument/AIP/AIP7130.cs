/*
 * Reads the hipot setup of one AIP7130 step over SCPI text queries and returns it as a
 * HipotParameter holding AC, DC and IR groups. ReadParameter builds a tree of SCPICmd nodes under
 * a STEP node that carries the requested channel. It then repoints the same leaf nodes from the AC
 * branch to DC and then to IR, so one set of leaves serves all three modes. Each leaf goes through
 * ReadPara, which sends it as a query and converts the line-feed-terminated reply. Any exception
 * along the way discards everything read so far.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using SCADA.Comm;

using SCADA.Instrument.SCPI;
using SCADA.Instrument.InstrumentType.Safety;
using System.IO.Ports;
using SCADA.Attr;

namespace SCADA.Instrument.AIP
{
    /// <summary>
    /// AIP 7130的设置仪器
    /// </summary>
    [DisplayName("艾普 AIP7130")]
    [Description("艾普 AIP7130,默认串口通信,参数 9600,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One)]
    public class AIP7130: BaseInstrument
    {
        /// <summary>
        /// Passes comm and address straight to BaseInstrument; no listen registers are set up for
        /// this instrument.
        /// </summary>
        public AIP7130(IComm commWay, int deviceAddress) : base(commWay, deviceAddress)
        {
        }

        /// <summary>
        /// para must be an AIP7130Request, because its Channel becomes the STEP parameter; any
        /// other type, or null, throws inside the try and the method returns null.
        /// </summary>
        public override InstrumentResponsePara ReadParameter(InstrumentRequestPara para)
        {
            try
            {
               
                // All three groups are created before any query is sent so the reads below can
                // fill them in order; a field that is not read keeps its default of 0.
                var hiport = new HipotParameter(this) { HipotAC = new HipotAC(this), HipotDC = new HipotDC(this), HipotIR = new HipotIR(this) };


                var fun = new SCPICmd("FUNC");
                var step = new SCPICmd("SOURce") { ParentCmd = fun };
                // Every leaf reached through ac, dc or ir hangs below this node, so all queries in
                // one call address the same channel.
                var section = new SCPICmd("STEP") { ParentCmd = step, Parameter = ((AIP7130Request)para).Channel };
                var ac = new SCPICmd("AC") { ParentCmd = section };
                var dc = new SCPICmd("DC") { ParentCmd = section };
                var ir = new SCPICmd("IR") { ParentCmd = section };
                var scpi_voltage = new SCPICmd("VOLT") { ParentCmd = ac };
                var scpi_upc = new SCPICmd("UPPC") { ParentCmd = ac };
                // This node is sent as TTIM, the test-time header, so TestTime receives the
                // test-time query reply.
                var scpi_tim = new SCPICmd("TTIM") { ParentCmd = ac };
                var scpi_loc = new SCPICmd("LOWC") { ParentCmd = ac };
                var scpi_rtim = new SCPICmd("RTIM") { ParentCmd = ac };
                var scpi_ftim = new SCPICmd("FTIM") { ParentCmd = ac };
                var scpi_frequence = new SCPICmd("FREQ") { ParentCmd = ac };
                var scpi_acr = new SCPICmd("ARC") { ParentCmd = ac };
                hiport.HipotAC.Voltage = ReadPara<double>(scpi_voltage);
                hiport.HipotAC.UpperCurrent = ReadPara<double>(scpi_upc);
                hiport.HipotAC.TestTime = ReadPara<double>(scpi_tim);
                hiport.HipotAC.LowCurrent = ReadPara<double>(scpi_loc);
                hiport.HipotAC.RaiseTime = ReadPara<double>(scpi_rtim);
                hiport.HipotAC.FallTime = ReadPara<double>(scpi_ftim);
                hiport.HipotAC.Frequence = ReadPara<double>(scpi_frequence);
                hiport.HipotAC.ARCCurrent = ReadPara<double>(scpi_acr);


                //DC Parameter
                scpi_voltage.ParentCmd = dc;
                scpi_upc.ParentCmd = dc;
                scpi_tim.ParentCmd = dc;
                scpi_loc.ParentCmd = dc;
                scpi_rtim.ParentCmd = dc;
                scpi_ftim.ParentCmd = dc;
                scpi_acr.ParentCmd = dc;
                var scpi_WTIM = new SCPICmd("WTIM") { ParentCmd = dc };
                // The shared leaves were repointed to dc above, so these reads repeat the AC
                // queries under the DC branch; FREQ stays under ac and is not read here, and WTIM
                // exists only for DC.
                hiport.HipotDC.Voltage = ReadPara<double>(scpi_voltage);
                hiport.HipotDC.UpperCurrent = ReadPara<double>(scpi_upc);
                hiport.HipotDC.TestTime = ReadPara<double>(scpi_tim);
                hiport.HipotDC.LowCurrent = ReadPara<double>(scpi_loc);
                hiport.HipotDC.RaiseTime = ReadPara<double>(scpi_rtim);
                hiport.HipotDC.FallTime = ReadPara<double>(scpi_ftim);
                hiport.HipotDC.WaitTime = ReadPara<double>(scpi_WTIM);
                hiport.HipotDC.ARCCurrent = ReadPara<double>(scpi_acr);

                //IR Parameter
                scpi_voltage.ParentCmd = ir;
                scpi_upc.ParentCmd = ir;
                scpi_tim.ParentCmd = ir;
                scpi_loc.ParentCmd = ir;
                scpi_rtim.ParentCmd = ir;
                scpi_ftim.ParentCmd = ir;
                scpi_acr.ParentCmd = ir;

                // IR reuses six of the shared leaves; no ARC value is read for IR, so its
                // ARCCurrent stays 0, as do UpperResistance and LowerResistance.
                hiport.HipotIR.Voltage = ReadPara<double>(scpi_voltage);
                hiport.HipotIR.UpperCurrent = ReadPara<double>(scpi_upc);
                hiport.HipotIR.TestTime = ReadPara<double>(scpi_tim);
                hiport.HipotIR.LowCurrent = ReadPara<double>(scpi_loc);
                hiport.HipotIR.RaiseTime = ReadPara<double>(scpi_rtim);
                hiport.HipotIR.FallTime = ReadPara<double>(scpi_ftim);

                return hiport;
            }
            catch (Exception)
            {
                // A failed cast, a reply that does not convert, or an exception from the comm all
                // end here, so callers get null rather than a partly filled result.
                return null;
            }
        }

        /// <summary>
        /// Sends cmd as a query and converts the reply to T; with no Comm, or with an empty reply,
        /// it returns default(T), which is 0 for double.
        /// </summary>
        private T ReadPara<T>(SCPICmd cmd)
        {
            if (this.Comm != null)
            {
                // The trailing question mark turns the command into a query and the line feed
                // added next terminates it; the reply is read up to its own line feed.
                var bytes = (cmd.ToString() + "?").ToByteList();
                bytes.Add((byte)0x0a);
                var readBytes = this.Comm.ReadBytes(bytes, new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0a} });
                if(readBytes.Count > 0)
                {
                    // Trim strips the terminator and padding before conversion; with the invariant
                    // culture a reply such as "1.500" becomes 1.5 whatever the machine locale,
                    // while non-numeric text throws.
                    return (T)Convert.ChangeType(readBytes.ListToString().Trim(), typeof(T), CultureInfo.InvariantCulture);              
                }
                else
                {
                    ScadaExtersion.PrintDebugLine($"{this.Comm.CommInfo.ToString()}收到的数据为空");
                }
            }
            return default(T);
        }

        /// <summary>
        /// Result reading is left entirely to BaseInstrument.
        /// </summary>
        public override InstrumentResponsePara ReadResult(InstrumentRequestPara para )
        {
            return base.ReadResult(para);
        }
    }


    /// <summary>
    /// Request type read only by ReadParameter, which uses Channel; Encoding returns null, so this
    /// request is never sent as a frame of its own.
    /// </summary>
    public class AIP7130Request: InstrumentRequestPara
    {
        /// <summary>
        /// 指定通道
        /// </summary>
        public int Channel { get; set; }


        public override List<byte> Encoding()
        {
            return null;
        }
    }
}
