using System;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// Modbus 命令的基类
    /// </summary>
    public abstract class BaseModbusCommand: BasePlcCommand
    {
        /// <summary>
        /// 通过寄存器名称解析Modbus的功能码
        /// </summary>
        /// <returns></returns>
        protected byte GetModbusFuctionCode()
        {
            // Numeric names are the Modbus address prefixes (0x coils, 1x discrete inputs,
            // 3x input registers, 4x holding registers). Other names go through Enum.Parse, which
            // throws ArgumentException when a name is neither a member name nor a number.
            ModbusAddressType ModbusType = RegArea.AreaName switch
            {
                "0" => ModbusAddressType.C,
                "1" => ModbusAddressType.DI,
                "3" => ModbusAddressType.IR,
                "4" => ModbusAddressType.HR,
                _ => (ModbusAddressType)Enum.Parse(typeof(ModbusAddressType), RegArea.AreaName)
            };
            // Reads take their code from the area; writes take it from the ModbusCmdCode field,
            // which the caller must set.
            if (CommandType == CommandType.Read) return (byte)ModbusType;
            return (byte)ModbusCmdCode;
        }

        /// <summary>
        /// Defaults to 03; a write left at this default sends function code 03.
        /// </summary>
        public ModbusCmdCode ModbusCmdCode = ModbusCmdCode.ReadMultipleHoldRegister;
    }
}
