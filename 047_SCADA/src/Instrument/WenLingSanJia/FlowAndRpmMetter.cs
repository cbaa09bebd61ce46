/*
 * Polls the meter on each scan by sending one request byte and reading a fixed 25-byte reply, then
 * checks the last byte against a checksum of the rest. A valid reply is decoded into the
 * base-class properties, which are copied into the listened registers, each marked Good and
 * timestamped. Consecutive empty replies are counted, and only after more than ten is the meter
 * marked unconnected with every register Bad. While the communication state is not Good, the scan
 * returns false and touches nothing.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.Instrument.WenLingSanJia
{
    [DisplayName("三佳智能型流量转速测量仪")]
    [Description("温岭三佳智能流量转速测量仪,默认串口通信,参数 2400,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 2400, DataBits = 8, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One)]
    public class FlowAndRpmMetter : BaseFlowAndRpmMeter
    {
        public FlowAndRpmMetter(IComm comm, int addr):base(comm,addr) { }
        public FlowAndRpmMetter(IComm comm, string addr) : this(comm, int.Parse(addr)) { }
        /// <summary>
        /// Counts consecutive scans with no reply. A good read or a checksum error resets it.
        /// </summary>
        private int FailCnt { get; set; }
        protected override bool OnScan()
        {
            //一般情况下 《两线制电机测量仪使用说明(1.03) 》这份说明写得清清楚楚。可是,就是有它
            //实际的响应速度非常快 5 7个字节左右后 低位就发送好了，约10ms左右高位就响应了。仪器速度非常快
            //而现实工作门槛非常高，不可能等Modbus串口等 3.5个字后 再隔几百ms再响应。所以只有用定长的
            //读取，所以《两线制电机测量仪使用说明(1.03)》又觉得它说的不对。
            if (Comm?.State == CommWayState.Good)
            {
                // A null reply fails the Count check below, so it counts as an empty reply.
                var receive = Comm.ReadBytes(new List<byte>() { 0x55 }, new ResponseInfo(ResponseType.Length) { Length = 25 });
                if (receive?.Count > 0)
                {
                    // The checksum covers every byte but the last and is compared with the last,
                    // so a full reply has 24 summed bytes.
                    if (receive .Take(receive.Count-1) .CheckSum( 0, int.MaxValue)== receive[receive.Count()-1])
                    {

                        // Each field's bytes are converted to hex text, spaces are removed, and
                        // the text is parsed as a decimal integer and scaled. A two-byte text of
                        // 5000 gives a Frequncy of 50.00, and a three-byte Rpm text of 014250
                        // gives 1425.0.
                        Frequncy = int.Parse(receive.Skip( 1).Take(2).ByteToHexStr().Replace(" ",""))/100d ;//频率 2
                        Rpm = int.Parse(receive.Skip( 3).Take( 3).ByteToHexStr().Replace(" ", ""))/10d ; //转速 3
                        // Three digit bytes followed by one exponent byte are divided by ten to
                        // that power. Digit text 001234 with exponent text 02 gives 1234 / 100 =
                        // 12.34. Flow and FlowFrequency use the same layout at offsets 12 and 16,
                        // and bytes 20 to 23 are not read.
                        RotorFrequency = int.Parse(receive.Skip( 6).Take( 3).ByteToHexStr().Replace(" ", ""))/1d/Math.Pow(10,int.Parse(receive.Skip(9).Take(1).ByteToHexStr())); //  3 + 1 转子频率
                        SlipRatio = int.Parse(receive.Skip(10).Take(2).ByteToHexStr().Replace(" ", "")) /10d ; //转差率 2
                        Flow = int.Parse(receive.Skip(12).Take(3).ByteToHexStr().Replace(" ", "")) / 1d / Math.Pow(10, int.Parse(receive.Skip(15).Take(1).ByteToHexStr()));  // 3 + 1流量
                        FlowFrequency = int.Parse(receive.Skip(16).Take(3).ByteToHexStr().Replace(" ", "")) / 1d / Math.Pow(10, int.Parse(receive.Skip(19).Take(1).ByteToHexStr()));  // 3 + 1流量频率

                        // Registers are written only after all six values have parsed, so a reply
                        // never leaves registers half updated.
                        ListenReg["Frequency"].Double = Frequncy;
                        ListenReg["Frequency"].State = RegState.Good;
                        ListenReg["Frequency"].LastUpdateTime = DateTime.Now;
                        ListenReg["Rpm"].Double = Rpm;
                        ListenReg["Rpm"].State = RegState.Good;
                        ListenReg["Rpm"].LastUpdateTime = DateTime.Now;
                        ListenReg["SlipRatio"].Double = SlipRatio;
                        ListenReg["SlipRatio"].State = RegState.Good;
                        ListenReg["SlipRatio"].LastUpdateTime = DateTime.Now;
                        ListenReg["RotorFrequency"].Double = RotorFrequency;
                        ListenReg["RotorFrequency"].State = RegState.Good;
                        ListenReg["RotorFrequency"].LastUpdateTime = DateTime.Now;
                        ListenReg["Flow"].Double = Flow;
                        ListenReg["Flow"].State = RegState.Good;
                        ListenReg["Flow"].LastUpdateTime = DateTime.Now;
                        ListenReg["FlowFrequency"].Double = FlowFrequency;
                        ListenReg["FlowFrequency"].State = RegState.Good;
                        ListenReg["FlowFrequency"].LastUpdateTime = DateTime.Now;
                        ConnectState = ConnectStates.Connected;
                        // A good read clears the empty-reply count, so the Bad marking needs
                        // eleven empty scans in a row.
                        FailCnt = 0;

                        return true;
                    }
                    else
                    {
                        ScadaExtersion.PrintDebugLine($"{this.GetType().ToString()} 和校验错误");
                        // A checksum mismatch resets the count and falls through to return false,
                        // leaving registers and connection state as they were.
                        FailCnt = 0;
                    }
                }
                else
                {
                    FailCnt += 1;
                    // Starting from 0, the eleventh consecutive empty reply is the first to mark
                    // everything Bad. Each later empty reply repeats that until a good read resets
                    // the count.
                    if (FailCnt > 10)
                    {
                        ScadaExtersion.PrintDebugLine($"{this.GetType().ToString()} 没有收到数据");
                        ListenReg["Frequency"].State = RegState.Bad;
                        ListenReg["Rpm"].State = RegState.Bad;
                        ListenReg["SlipRatio"].State = RegState.Bad;
                        ListenReg["RotorFrequency"].State = RegState.Bad;
                        ListenReg["Flow"].State = RegState.Bad;
                        ListenReg["FlowFrequency"].State = RegState.Bad;
                        ConnectState = ConnectStates.UnConnect;
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
