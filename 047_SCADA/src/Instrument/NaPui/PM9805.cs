/*
 * Reads a power meter in one blocking exchange. A read request is encoded, exactly 24 reply bytes
 * are awaited, and voltage, current, power, frequency and power factor are decoded as
 * single-precision floats.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Instrument.InstrumentType.Power;
using System;
using System.ComponentModel;
using System.Text;

namespace SCADA.Instrument.NaPui
{
    [DisplayName("纳普仪器 PM9805")]
    [Description("纳普 PM9805,默认串口通信,参数 9600,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 8, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One)]
    public class PM9805:BaseInstrument
    {
        public PM9805(IComm commWay, int deviceAddress):base(commWay, deviceAddress)
        {
        }

        public override InstrumentResponsePara ReadResult(InstrumentRequestPara para=null)
        {
            var result=new PoweMeterReuslt(this);
            // Any request passed in is replaced, so every call sends the same read request for
            // this device address.
            para = new PM9805Request(DeviceAddress, PM9805FuntionTypes.Read);
            var readBytes=Comm.ReadBytes(para.Encoding(),new ResponseInfo(ResponseType.Length) { Length= 24 });
            // Fields are filled only for a full 24-byte reply; otherwise the result comes back
            // with default values. BitConverter uses the machine's byte order, taking four bytes
            // each at offsets 3, 7, 11, 15 and 19.
            if (readBytes.Count == 24)
            {
                result.Voltage=BitConverter.ToSingle(readBytes.ToArray(),3);
                result.Current = BitConverter.ToSingle(readBytes.ToArray(), 7);
                result.Power = BitConverter.ToSingle(readBytes.ToArray(), 11);
                result.Frequency = BitConverter.ToSingle(readBytes.ToArray(), 15);
                result.PoweFactor = BitConverter.ToSingle(readBytes.ToArray(), 19);

            }
            return result;
        }
    }
}
