/*
 * Speaks Modbus RTU to the PLC. CreateCmd builds a ModbusRtuCmd from the XinJieAddress tables, and
 * SendCmd hands it to ModbusHelper.ModbusRtuSendCmd along with this driver's Comm and Log.
 * XinJieTcp inherits the command building and replaces only the sending.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using SCADA.Attr;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.XinJie
{
    [Company("信捷(XINJIE)")]
    [DisplayName("信捷PLC XD/XL CPU(RTU)")]
    [Description("此协议 支持台达 DVP CPU通信,默认参数 9600,E,7,1,地址是2")]
    [DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = Parity.Even, StopBits = StopBits.One)]
    public class XinJieRtu : BaseXinJie
    {
        public XinJieRtu(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }
        /// <summary>
        /// Sets binary coding for the RTU frames.
        /// </summary>
        public XinJieRtu(Comm.IComm comm, int address) : base(comm, address)
        {
            CodeType = CodeType.Bin;
        }

        /// <summary>
        /// Same tag translation as in XinJieASCII, differing only in the command class. An area
        /// name that is not a XinJieAddressType member makes Enum.Parse throw.
        /// </summary>
        internal override Modbus.BaseModbusCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            string areaName = TagExtersion.AreaParse(RegName);
            RegArea area = GetRegArea(areaName);
            XinJieAddressType xinJieAddressType = (XinJieAddressType)Enum.Parse(typeof(XinJieAddressType), areaName);
            RegArea xinJieRegArea = XinJieAddress.XinJieAreaMap[xinJieAddressType];
            return new Modbus.ModbusRtuCmd()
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
            return ModbusHelper.ModbusRtuSendCmd(this,Comm,cmd,Log);
        }
    }
}
