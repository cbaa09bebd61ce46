/*
 * Decodes a Modbus ASCII reply held as text. It checks the device address, treats write echoes as
 * success, extracts data from read replies and turns exception codes into error text.
 */
using System.Collections.Generic;

namespace SCADA.Drive.Modbus
{
    class ModbusASCIIMessage : BaseMessage
    {
        public ModbusASCIIMessage(BaseProtocol Protocal, RegArea RegArea) : base(Protocal, RegArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            // Index 0 is the colon, so characters 1-2 are the device address and 3-4 the function
            // code.
            if (MsgExtersion.HexToInt(MessageStr.Substring(1, 2)) == Protocol.DeviceAddress)
            {
                var code = MsgExtersion.HexToInt(MessageStr.Substring(3, 2));//功能码
                switch (code)
                {
                    case 5:
                    case 6:
                    case 15:
                    case 16:
                        return;
                }

                if (code == 1 || code == 2 || code == 3 || code == 4)
                {
                    // Data starts at character 7, after the colon and the address, function and
                    // byte-count pairs; the last 4 characters, the LRC and CR LF, are left out.
                    DataBody = MsgExtersion.SubBody(MessageBody, 7, MessageBody.Count - 4);
                    Data = MsgExtersion.Decoding(DataBody, Protocol, RegArea);
                }
                else
                {
                    // For an exception reply this reads the exception code byte that follows the
                    // function code, and its value selects the message.
                    var err = MsgExtersion.HexToInt(MessageStr.Substring(5, 2));
                    if (err == 1) ErrorMsg = GetType().Name + " 非法数据地址";
                    if (err == 2) ErrorMsg = GetType().Name + " 非法功能码";
                    if (err == 3) ErrorMsg = GetType().Name + " 非法数据";
                    if (err == 4) ErrorMsg = GetType().Name + " 从设备故障";
                }
            }
            else
            {
                ErrorMsg = GetType().Name + " 设备返回的地址不正确";
            }

        }
    }
}
