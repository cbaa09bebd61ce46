using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// Modbus 通讯协议的基类
    /// </summary>
    public abstract class BaseModbus : PlcDevice
    {
        /// <summary>
        /// Registers the addressable areas; each area is reachable under two names (letter and
        /// numeric prefix). The names of C, DI, HR, IR and LED must match ModbusAddressType
        /// members, because the function code is parsed from AreaName.
        /// </summary>
        public BaseModbus() : base()
        {
            // Coil area. OnceReadCnt is 800 when CodeType is Bin and 1600 otherwise, since both
            // remaining branches give 1600. CodeType is read here during construction, so only the
            // value it holds at that point is used.
            RegAreas.Add(new RegArea()
            {
                AreaName = "C",
                AreaDescription = "01 Read Coils (0x)",
                AddressWidth = AddressWidth.Width1,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = CodeType == CodeType.Bin ? 800 : (CodeType == CodeType.ASCII ? 1600: 1600),
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // "0" is the coil prefix; reads through this name send function code 01.
            RegAreas.Add(new RegArea()
            {
                AreaName = "0",
                AreaDescription = "01 Read Coils (0x)",
                AddressWidth = AddressWidth.Width1,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = CodeType == CodeType.Bin ? 800 : (CodeType == CodeType.ASCII ? 1600 : 1600),
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // Discrete input area, read-only in Modbus; bool values with the same read batch sizes
            // as coils.
            RegAreas.Add(new RegArea()
            {
                AreaName = "DI",
                AreaDescription = "02 Discrete Inputs (1x)",
                AddressWidth = AddressWidth.Width1,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = CodeType == CodeType.Bin ? 800 : (CodeType == CodeType.ASCII ? 1600 : 1600),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // "1" is the discrete input prefix; reads through this name send function code 02.
            RegAreas.Add(new RegArea()
            {
                AreaName = "1",
                AreaDescription = "02 Discrete Inputs (1x)",
                AddressWidth = AddressWidth.Width1,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = CodeType == CodeType.Bin ? 800 : (CodeType == CodeType.ASCII ? 1600 : 1600),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // Holding registers are 16-bit words, so a batch is 50 or 100 registers; at 100
            // registers that is 200 data bytes, which fits the byte-count field of a Modbus reply.
            RegAreas.Add(new RegArea()
            {
                AreaName = "HR",
                AreaDescription = "03 Read Holding Register(4x)",
                AddressWidth = AddressWidth.Width16,
                TowByteSeq = TowByteSeq.AB,
                RegDataType = RegDataType.UShortAB,
                OnceReadCnt = CodeType == CodeType.Bin ? 50 : (CodeType == CodeType.ASCII ? 100 : 100),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // "4" is the holding register prefix; reads through this name send function code 03.
            RegAreas.Add(new RegArea()
            {
                AreaName = "4",
                AreaDescription = "地址(400001~465536)",
                AddressWidth = AddressWidth.Width16,
                TowByteSeq = TowByteSeq.AB,
                RegDataType = RegDataType.UShortAB,
                OnceReadCnt = CodeType == CodeType.Bin ? 50 : (CodeType == CodeType.ASCII ? 100 : 100),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // Input register area; the name IR maps to function code 04.
            RegAreas.Add(new RegArea()
            {
                AreaName = "IR",
                AreaDescription = "04 Read Holding Register(3x)",
                AddressWidth = AddressWidth.Width16,
                TowByteSeq = TowByteSeq.AB,
                RegDataType = RegDataType.UShortAB,
                OnceReadCnt = CodeType == CodeType.Bin ? 50 : (CodeType == CodeType.ASCII ? 100 : 100),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // "3" is the input register prefix; reads through this name send function code 04.
            RegAreas.Add(new RegArea()
            {
                AreaName = "3",
                AreaDescription = "地址(300001~365536)",
                AddressWidth = AddressWidth.Width16,
                TowByteSeq = TowByteSeq.AB,
                RegDataType = RegDataType.UShortAB,
                OnceReadCnt = CodeType == CodeType.Bin ? 50 : (CodeType == CodeType.ASCII ? 100 : 100),
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
            // LED maps to 0x41, which is not a standard Modbus code; the device must understand
            // this custom command. No OCTByteSeq is set here, unlike the other word areas.
            RegAreas.Add(new RegArea()
            {
                AreaName = "LED",
                AreaDescription = "WS2812控制",
                AddressWidth = AddressWidth.Width16,
                TowByteSeq = TowByteSeq.AB,
                RegDataType = RegDataType.UShortAB,
                OnceReadCnt = CodeType == CodeType.Bin ? 50 : (CodeType == CodeType.ASCII ? 100 : 100),
                FourByteSeq = FourByteSeq.ABCD,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0, 65535)
                }
            });
        }

        /// <summary>
        /// Builds a command for a register name such as area plus address. DataLength is the number
        /// of points or registers to read or write.
        /// </summary>
        protected abstract BaseModbusCommand CreateCmd(string RegName, 
            CommandType DataDirect = ZALVIRIO.SCADA.IOCore.Command.CommandType.Read, int DataLength = 1);

    }

    /// <summary>
    /// Numeric values equal the Modbus read function code for each area, so a cast gives the code
    /// directly.
    /// </summary>
    public enum ModbusAddressType
    {
        /// <summary>
        /// Modbus中的线圈寄存器
        /// </summary>
        C = 1,
        /// <summary>
        /// Modbus中的离散输入
        /// </summary>
        DI = 2,
        /// <summary>
        /// Modbus中的保持寄存器 数据类型为USHortAB
        /// </summary>
        HR = 3,
        /// <summary>
        /// Modbus中的输入寄存器 数据类型为USHortAB
        /// </summary>
        IR = 4,
        /// <summary>
        /// WS2812控制
        /// </summary>
        LED=0x41,
    }

    /// <summary>
    /// 从站数据处理功能码：
    /// 01H：Read coil output状态（1个Bit读取多个数据）
    /// 02H：Read input状态（1个Bit读取多个数据）
    /// 03H：Read holding register数据（16个Bit读取多个数据）
    /// 04H：Read input register数据（16个Bit读取多个数据）
    /// 05H：Write coil output （1个Bit写入任意数据）
    /// 06H：Write holding register（16个Bit写入任意数据）
    /// 0FH：Write bit coil output （1個Bit写入多个数据）
    /// 10H：Write continuous holding register（16个Bit写入多个数据）
    /// 41H：WS2812控制
    /// </summary>
    public enum ModbusCmdCode
    {
        /// <summary>
        /// 01 读取线圈(Coil)状态
        /// </summary>
        ReadMultipleCoil = 0x01,
        /// <summary>
        /// 02 读取离散输入(Discrete input)状态
        /// </summary>
        ReadInputStatus = 0x02,
        /// <summary>
        /// 03 读取保持寄存器(Holding Register)状态
        /// </summary>
        ReadMultipleHoldRegister = 0x03,
        /// <summary>
        /// 04 读输入寄存器(Input Register)状态
        /// </summary>
        ReadInputRegister = 0x04,
        /// <summary>
        /// 05 强制线圈状态
        /// </summary>
        WriteSingleCoil = 0x05,
        /// <summary>
        /// 06 预设(单)寄存器数值
        /// </summary>
        WriteSingleRegister = 0x06,
        /// <summary>
        /// 0F 强制(多个)线圈数值(输出线圈)
        /// 强制一串连续逻辑线圈的通断,所有线圈的地址必须连续
        /// </summary>
        WriteMultipleCoil = 0x0F,
        /// <summary>
        /// 10 预设(多个)寄存器数值
        /// </summary>
        WriteMultipleRegister = 0x10,
        /// <summary>
        /// 41 WS2812控制
        /// </summary>
        Ws2812Control= 0x41,
    }
}
