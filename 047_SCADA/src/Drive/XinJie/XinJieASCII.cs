/*
 * Speaks Modbus ASCII over a serial line to a PLC. CreateCmd turns a tag into a ModbusASCIICmd
 * using the XinJieAddress tables, and SendCmd writes the encoded frame and collects the raw reply
 * for ModbusASCIIMessage to parse.
 */
using SCADA.Attr;
using SCADA.Drive.Modbus;
using System;
using System.ComponentModel;
using System.IO.Ports;

namespace SCADA.Drive.XinJie
{
    [Company("信捷(XINJIE)")]
    [DisplayName("信捷PLC XD/XL CPU(ASCII)")]
    [Description("此协议 支持台达 DVP CPU通信,默认参数 9600,E,7,1,地址是2")]
    [DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = Parity.Even, StopBits = StopBits.One)]
    public class XinJieASCII : BaseXinJie
    {
        private const int BaseReadLength = 25;

        /// <summary>
        /// 默认参数 9600,E,7,1
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="address"></param>
        public XinJieASCII(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }
        public XinJieASCII(Comm.IComm comm, int address) : base(comm, address)
        {
            TargetDevice = "XinJie XD/XL";
        }

        /// <summary>
        /// Enum.Parse needs the tag's area name to match a XinJieAddressType member exactly, or it
        /// throws. That member selects both the Modbus area from XinJieAreaMap and the offset table
        /// that GetXinJieAddress applies for the configured XinJieType.
        /// </summary>
        internal override BaseModbusCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {

            string areaName = TagExtersion.AreaParse(RegName);
            RegArea area = GetRegArea(areaName);
            XinJieAddressType xinJieAddressType = (XinJieAddressType)Enum.Parse(typeof(XinJieAddressType), areaName);
            RegArea xinJieRegArea = XinJieAddress.XinJieAreaMap[xinJieAddressType];
            return new ModbusASCIICmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = xinJieRegArea,
                DataDirect = DataDirect,
                DataLength = DataLength,
                Address = XinJieAddress.GetXinJieAddress(XinJieType, xinJieAddressType, TagExtersion.AddrParse(RegName, area.AddressType))
            };
        }


        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            var cmdBuffer = new ModbusASCIIMessage(this, cmd.RegArea);
            lock (Comm)
            {
                // Reading ends at the CR LF pair (13, 10) that closes a Modbus ASCII frame. There
                // is no try/catch and no interval pause here, so exceptions from ReadBytes reach
                // the caller while the lock is released.
                cmdBuffer.MessageBody = Comm.ReadBytes(cmd.Encoding(), new SCADA.Comm.ResponseInfo(SCADA.Comm.ResponseType.EndFlag)
                {
                    EndFlags = new byte[] { 13, 10 },
                });
            }
            return cmdBuffer;
        }


    }
}
