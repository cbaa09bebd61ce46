/*
 * Serial MC protocol Format 1 driver built on FX2N. The constructors set the frame format and the
 * area layouts. Subclasses switch to Format 4 or turn on the sum check.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Mitsubishi.FX;
using System.ComponentModel;
using System.Linq;
using System.IO.Ports;

namespace SCADA.Drive.Mitsubishi.MC
{
    /// <summary>
    /// Melsec Series  MC通信,兼容QJ71C24和FX的232DB,485DB
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 格式1")]
    [Description("三菱MC协议通信,可与三菱232DB,485DB,QJ71C24 模块通信,通信参数请与配置保持一致")]
    public class MCF1 : FX2N
    {
        internal MCTypes MCType { get; set; }

        /// <summary>
        /// The port-name constructor opens at 9600 baud, even parity, 7 data bits, station 1.
        /// </summary>
        public MCF1(string comName) : this(new SerialComm(new SerialPort(comName, 9600, Parity.Even, 7)), 1)
        {

        }


        /// <summary>
        /// Unlike MC1E, empty address text is not defaulted, so int.Parse throws.
        /// </summary>
        public MCF1(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }
        /// <summary>
        /// Off by default; the CheckSum subclasses set it in their constructors.
        /// </summary>
        internal bool IsIncluedCheckSum { get; set; }=false;
        public MCF1(IComm commWay, int address) : base(commWay, address)
        {
            MCType = MCTypes.Format1;
            //当地址为十进制时，字与字之间的地址间不对应要进行对齐校正
            this.RegAreas.Where(t => { return t.RegDataType == RegDataType.Bit; }).ToList().ForEach(t=>t.AddressWidth = AddressWidth.AddressLayoutHalfByte);
            this.RegAreas.Where(t => { return t.RegDataType == RegDataType.Word; }).ToList().ForEach(t => t.ASCIIFourByteSeq =  FourByteSeq.ABCD);
             
        }

        public override ExecuteResult<bool> SetBit(string regName)
        {
            return WriteReg(regName, new int[] { 0x1 });
        }


        public override ExecuteResult<bool> ResetBit(string tagName)
        {
            return WriteReg(tagName, new int[] { 0 });
        }


    }
}
