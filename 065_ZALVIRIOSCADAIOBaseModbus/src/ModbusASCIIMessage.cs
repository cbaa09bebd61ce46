/*
 * Decodes a Modbus ASCII reply held in MessageBody. It turns the hex text into bytes and checks
 * the slave address against the device's configured number. It then returns quietly for write
 * replies, fills DataBody and Data for read replies, or sets ErrorMsg. Decoding reads only
 * MessageBody, so that property must be set before the call; the responseMsg argument is not used.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// ModbusASCII消息。
    /// </summary>
    public class ModbusASCIIMessage : PlcResponseCommand
    {
        /// <summary>
        /// 初始化Ascii命令。
        /// </summary>
        /// <param name="device">PLC设备。</param>
        /// <param name="regArea">数据区。</param>
        public ModbusASCIIMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {

        }

        /// <summary>
        /// 解码信息。
        /// </summary>
        /// <param name="responseMsg">返回信息。</param>
        public override void Decoding(List<byte> responseMsg)
        {
            string str = ExTool.ListToString(MessageBody).Trim();
            List<Byte> MyList = new List<Byte>();
            // Starting at index 1 skips the leading frame character, and each step converts one
            // hex pair, so ":0103" yields 0x01 and then 0x03; the trimmed text needs an odd
            // length, or the last Substring runs past its end.
            for (int cnt = 1; cnt < str.Length; cnt += 2)
            {
                MyList.Add((byte)ExTool.HexToInt(str.Substring(cnt, 2)));
            }
            if (MyList[0] == Device.PlcProtocolConfig.DeviceNo)
            {
                if (MyList[1] == 0x05 || MyList[1] == 0x06 || MyList[1] == 0x0F || MyList[1] == 0x10) //0x05    0x06    0x0F     0x10
                {
                    return;
                }
                if (MyList[1] == 0x01 || MyList[1] == 0x02 || MyList[1] == 0x03 || MyList[1] == 0x04)
                {
                    do
                    {
                        // Offset 7 counts characters in the ASCII text: the leading colon plus the
                        // address, function and byte-count hex pairs.
                        DataBody = ExTool.SubBody(MessageBody, 7, MessageBody.Count - 4);
                        Data = ExTool.Decoding(DataBody, Device, RegArea);
                    } while (false);
                    return;
                }
                // Any other function code falls through to the exception byte; a value outside 1
                // to 4 leaves ErrorMsg unchanged.
                if (MyList[2] == 0x01)
                {
                    ErrorMsg = GetType().Name + " 非法数据地址";
                }
                if (MyList[2] == 0x02)
                {
                    ErrorMsg = GetType().Name + " 非法功能码";
                }
                if (MyList[2] == 0x03)
                {
                    ErrorMsg = GetType().Name + " 非法数据";
                }

                if (MyList[2] == 0x04)
                {
                    ErrorMsg = GetType().Name + " 从设备故障";
                    return;
                }
            }
            else
            {
                ErrorMsg = GetType().Name + " 设备返回的地址不正确";
            }
        }
    }
}
