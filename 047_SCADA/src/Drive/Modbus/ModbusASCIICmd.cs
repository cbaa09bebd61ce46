/*
 * Encodes a Modbus command as an ASCII frame: a colon, then hex text of the device address,
 * function code, start address and body, then two hex LRC characters and CR LF.
 */
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Drive.Modbus
{
    class ModbusASCIICmd : BaseModbusCmd
    {

        public override List<byte> Encoding()
        {
            // Read frames are reused once coded. Writes are rebuilt on every call, picking up the
            // current WriteParams.
            if (IsCoded && DataDirect == DataDirect.Read) return SendByte;
            string sendStr;
            sendStr = DeviceAddress.ToString("X2");
            sendStr += GetModbusFuctionCode().ToString("X2"); ;
            sendStr += Address.ToString("X4");
            if (DataDirect == DataDirect.Write)
            {
                if (FunCode == ModbusFunCode.WriteSingleCoil)
                {
                    if (System.Convert.ToBoolean(WriteParams[0]))
                        sendStr += "FF00";
                    else
                        sendStr += "0000";
                }
                else if (FunCode == ModbusFunCode.WriteMultipleCoil)
                {
                    // Coil values pack least significant bit first, eight per byte. DataLength 10
                    // needs Ceiling(10 / 8.0) = 2 bytes, and values 1, 0, 1 set bits 0 and 2 of
                    // the first byte, giving 05.
                    var writeByte = (int)System.Math.Ceiling(DataLength / 8.0);
                    sendStr += DataLength.ToString("X4");
                    sendStr += writeByte.ToString("X2");
                    System.Collections.BitArray bitarr = new(WriteParams.Select(x => x != 0).ToArray());
                    byte[] bytes = new byte[writeByte];

                    for (int i = 0; i < bytes.Length; i++)
                    {
                        byte n = 0;
                        for (int j = 0; j < 8; j++)
                        {
                            if ((i * 8 + j) < bitarr.Length)
                            {
                                n = (byte)(n | ((bitarr[i * 8 + j] ? 1 : 0) << j));
                            }
                            else
                            {
                                break;
                            }
                        }
                        bytes[i] = n;
                    }
                    bytes.ToList().ForEach(t =>
                    {
                        sendStr += t.ToString("X2");
                    });
                }
                else if (FunCode == ModbusFunCode.WriteMultipleRegister)
                {
                    sendStr += DataLength.ToString("X4");
                    // The byte count is two per register, and each value is cut to its low 16
                    // bits, so -1 is sent as FFFF.
                    sendStr += (DataLength * 2).ToString("X2");
                    WriteParams.ForEach(t =>
                    {
                        sendStr += (t & 0xFFFF).ToString("X4");
                    });
                }
                else if (FunCode == ModbusFunCode.WriteSingleRegister)
                {
                    sendStr += (WriteParams[0] & 0xFFFF).ToString("X4");
                }
            }
            else if (DataDirect == DataDirect.Read)
            {
                sendStr += DataLength.ToString("X4");
            }

            var sendByteList = new List<byte>();
            // The LRC is computed over binary bytes, so the hex text so far is turned back into
            // bytes two characters at a time before the check.
            for (int i = 0; i < sendStr.Length; i += 2)
            {
                sendByteList.Add((byte)MsgExtersion.HexToInt(sendStr.Substring(i, 2)));
            }
            sendStr += sendByteList.CheckLRC().ToString("X2");

            sendStr = ":" + sendStr;
            var bytes1 = sendStr.ToByteList();
            bytes1.AddRange(new List<byte> { 13, 10 });
            SendByte = bytes1;
            return bytes1;
        }
    }
}
