/*
 * Adds what the Modbus encoders need to the shared command: a function code, defaulting to
 * ReadMultipleHoldRegister, and a five-bit address flag that BaseModbus.ReadNReg sets and reads
 * back.
 */
using System;
using System.Text.RegularExpressions;
namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// Modbus报文
    /// </summary>
    public abstract class BaseModbusCmd : BaseCmd
    {

        /// <summary>
        /// 是5位地址
        /// </summary>
        public bool IsFiveBitAddress { get; set; } 

        internal byte GetModbusFuctionCode()
        {
            // For reads the code comes from the area. Names containing a digit map 0, 1, 3 and 4
            // to C, DI, IR and HR, and any other digit name throws. Other names are parsed
            // case-sensitively as a ModbusAddressType, and one that fails, such as LED, falls back
            // to FunCode. Writes always send FunCode.
            if (DataDirect == DataDirect.Read)
            {
                ModbusAddressType addrType;

                if(System.Text.RegularExpressions.Regex.IsMatch(RegArea.AreaName, @"\d")){
                 if(RegArea.AreaName =="0") addrType=ModbusAddressType.C ;
                 else       if(RegArea.AreaName =="1") addrType=ModbusAddressType.DI ;
                   else     if(RegArea.AreaName =="3") addrType=ModbusAddressType.IR ;
                        else
                            if(RegArea.AreaName =="4") addrType=ModbusAddressType.HR ;
                            else {
                                throw new Exception("Modbus 地址不正确");
                            }  
                }
                else
                {
                    if (!Enum.TryParse(RegArea.AreaName, false, out addrType))
                    {
                        return (byte)FunCode;
                    }
                }
                return (byte)addrType;
            }
            else
            {
                return (byte)this.FunCode;
            }

        }
        /// <summary>
        /// 功能码
        /// </summary>
        public ModbusFunCode FunCode { get; set; } = ModbusFunCode.ReadMultipleHoldRegister;
    }
}
