using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Drive.Yaskawa
{
    public abstract class BaseMemoBus : BaseYaskawaProtocol
    {
        /// <summary>
        /// Re-declared abstract so each MemoBus subclass must supply the transport for the commands
        /// built here.
        /// </summary>
        protected abstract override BaseMessage SendCmd(BaseCmd cmd);

        /// <summary>
        /// 参照官方提供的协议和Modbus转换，改造通讯区域
        /// </summary>
        private readonly Dictionary<string, RegArea> memobusToModbusReg = new Dictionary<string, RegArea>() {
            {"IB",new RegArea(){/* 02 Discrete Inputs (1x)*/
                 AreaName = "DI", AreaDescription = "02 Discrete Inputs (1x)",
                 AddressWidth = AddressWidth.AddressLayoutBit,
                 RegDataType = RegDataType.Bit,
                 FourByteSeq=FourByteSeq.ABCD,
                 OCTByteSeq =OCTByteSeq.ABCDEFGH,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }
             } },{ "IW",new RegArea()
                {/* 04 Read Discrete Register(3x)*/
                 AreaName = "IR", AreaDescription = "04 Read Discrete Register(3x)",
                 AddressWidth = AddressWidth.AddressLayoutInt16,
                 RegDataType = RegDataType.Word,
                 FourByteSeq=FourByteSeq.ABCD,
                 OCTByteSeq =OCTByteSeq.ABCDEFGH,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }} },
              { "IL",new RegArea()
                {/* 04 Read Discrete Register(3x)*/
                 AreaName = "IR", AreaDescription = "04 Read Discrete Register(3x)",
                 AddressWidth = AddressWidth.AddressLayoutInt16,
                 RegDataType = RegDataType.Word,
                 FourByteSeq=FourByteSeq.ABCD,
                 OCTByteSeq =OCTByteSeq.ABCDEFGH,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }} },
              {"MB",new RegArea(){/* 01 Read Coils (0x)*/
                 AreaName = "C", AreaDescription = "01 Read Coils (0x)",
                 AddressWidth = AddressWidth.AddressLayoutBit,
                 RegDataType = RegDataType.Bit,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }
             } },{ "MW",new RegArea()
                {/* 03 Read Holding Register(4x)*/
                 AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)",
                 AddressWidth = AddressWidth.AddressLayoutInt16,
                 RegDataType = RegDataType.Word,
                 TowByteSeq =TowByteSeq.AB,
                 FourByteSeq=FourByteSeq.ABCD,
                 OCTByteSeq =OCTByteSeq.ABCDEFGH,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }} },
             {  "ML",new RegArea()
                 {/* 03 Read Holding Register(4x)*/
                 AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)",
                 AddressWidth = AddressWidth.AddressLayoutInt16,
                 RegDataType = RegDataType.Word,
                 FourByteSeq=FourByteSeq.ABCD,
                 OCTByteSeq =OCTByteSeq.ABCDEFGH,
                 RegRanges = new List<RegRange>() { new RegRange(0, 65535) }} }};

        public BaseMemoBus(IComm comm, int address, CodeType codeType) : base(comm, address)
        {
            CodeType = codeType;
            for (int i = RegAreas.Count - 1; i >= 0; i--)
            {
                var regArea = RegAreas[i];
                if (!regArea.AreaName.StartsWith("I") && !regArea.AreaName.StartsWith("M"))
                {
                    RegAreas.RemoveAt(i); continue;
                }
                if (regArea.AddressType == AddressType.MixHex)
                {
                    // Bit areas get 1600 divided by the CodeType value and the others 100 divided
                    // by it, e.g. a value of 2 gives 800 bits or 50 words per read; a value of 0
                    // would throw DivideByZeroException.
                    regArea.OnceReadCnt = 1600 / (int)codeType;
                }
                else
                {
                    regArea.OnceReadCnt = 100 / (int)codeType;
                }
            }
        }

        /// <summary>
        /// A null or non-numeric address throws in int.Parse, unlike the string constructor of
        /// BaseYaskawaProtocol, which maps empty to 0.
        /// </summary>
        public BaseMemoBus(IComm comm, string address, CodeType codeType) : this(comm, int.Parse(address), codeType)
        {
        }

        protected override BaseCmd CreateCmd(string tagName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            var area = GetRegArea(tagName.AreaParse());
            int addr;
            // Bit tags hold a decimal word number plus one hex bit digit, so they are read as hex
            // and turned into a linear bit index: "MB00012A" gives 0x12A, then GetMixHexAddress
            // gives 12 * 16 + 10 = 202. Other tags use their plain decimal number.
            if (area.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                var range = tagName.RangeParse(AddressType.HEX);
                addr = GetMixHexAddress(range.Min);
            }
            else
            {
                addr = tagName.AddrParse();
            }
            // From here the command carries the Modbus area, e.g. MW becomes HR, rather than the
            // Yaskawa one.
            area = memobusToModbusReg[area.AreaName];

            if (CodeType == CodeType.ASCII)
            {
                return new ModbusASCIICmd
                {
                    DeviceAddress = DeviceAddress,
                    RegArea = area,
                    DataDirect = dataDirect,
                    DataLength = dataLength,
                    Address = addr
                };
            }
            else if (CodeType == CodeType.Bin)
            {
                return new ModbusRtuCmd
                {
                    DeviceAddress = DeviceAddress,
                    RegArea = area,
                    DataDirect = dataDirect,
                    DataLength = dataLength,
                    Address = addr
                };
            }
            else return null;
        }

        #region 读写

        public override ExecuteResult<bool> SetBit(string regName)
        {
            var cmd = CreateCmd(regName, DataDirect.Write);
            // The single coil is written with value 1; ResetBit does the same with 0.
            cmd.WriteParams = new List<int>() { 0x01 };
            ((BaseModbusCmd)cmd).FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(cmd);
        }

        public override ExecuteResult<bool> ResetBit(string regName)
        {
            var cmd = CreateCmd(regName, DataDirect.Write);
            cmd.WriteParams = new List<int>() { 0 };
            ((BaseModbusCmd)cmd).FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(cmd);
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            var cmd = CreateCmd(regName, DataDirect.Write, @params.Length);
            // The function code is chosen from the Yaskawa area, not the Modbus area on the
            // command: bit areas write multiple coils, the others multiple registers.
            var regArea = GetRegArea(regName.AreaParse());
            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                ((BaseModbusCmd)cmd).FunCode = ModbusFunCode.WriteMultipleCoil;
            }
            else
            {
                ((BaseModbusCmd)cmd).FunCode = ModbusFunCode.WriteMultipleRegister;
            }
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }

        #endregion 读写
    }
}
