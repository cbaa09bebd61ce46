/*
 * Builds the binary request frame the QPLC driver sends to read or write one register area. The
 * frame is a model-dependent lead pair, a fixed header carrying NetID and DeviceAddress, a ushort
 * length, and a body. The body holds the direction, the area code looked up from AreaName, the
 * start address and either the point count or the values to write; the result is kept in SendByte.
 */
using SCADA.Extersions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Mitsubishi.QPLC
{
    public class QCmd : BaseCmd
    {
        internal QModel Model { get; set; }

        internal QModelType QModelType = QModelType.QJ71E71;
        public int NetID { get; set; } = 2;
        /// <summary>
        /// Maps an area name to the device code byte placed in the body; a name not in this table
        /// makes Encoding throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, byte> softCodeDic = new Dictionary<string, byte>
        {
            { "SM", 0x91},//特殊继电器
            { "SD", 0xA9},//特殊继电器
            { "X", 0x9C},//输入继电器
            { "Y", 0x9D},//输出继电器
            { "M", 0x90},//内部继电器
            { "L", 0x92},//锁存继电器
            { "F", 0x93},//报警器
            { "V", 0x94},// 边沿继电器
            { "B", 0xA0},//链接继电器
            { "D", 0xA8},//数据寄存器
            { "W", 0xB4},// 链接寄存器
            { "TS", 0xC1},// 定时器触点
            { "TC", 0xC0},//定时器线圈
            { "TN", 0xC2},//定时器当前值
            { "SS", 0xC7},//累计定时器触点
            { "SC", 0xC6},//累计定时器线圈
            { "SN", 0xC8}, // 累计定时器当前值 (SN)
            { "CS", 0xC4},//计数器点
            { "CC", 0xC3},// 计数器线圈
            { "CN", 0xC5}, //定时器当前值
            { "SB", 0xA1},//链接特殊继电器(SB)
            { "SW", 0xB5} // 链接特殊寄存器(SW)
        };

        public override List<byte> Encoding()
        {
            // A read frame that was already built is reused as is; writes are rebuilt on every
            // call so the current WriteParams are encoded.
            if (IsCoded && DataDirect == DataDirect.Read)
                return SendByte;

            // The list starts empty, so the model-specific pair is the first thing in the frame.
            List<byte> sendMsg = new List<byte>();
            // Only QJ71E71 and CPU add a lead pair; any other model type starts the frame directly
            // with 0x67.
            if (QModelType == QModelType.QJ71E71)
            {
                sendMsg.Add(0x51);
                sendMsg.Add(0x01);
            }else if (QModelType == QModelType.CPU)
            {
                sendMsg.Add(0x57);
                sendMsg.Add(0);
               
            }
            sendMsg.Add(0x67);
            // NetID and DeviceAddress are cast to byte, so only their low eight bits reach the
            // frame: NetID 258 would be sent as 2.
            sendMsg.AddRange(new List<byte>{0x00,0x00,0x11,0x11,0x07,0x00, (byte)NetID,(byte)DeviceAddress,0xFF,0x03,(byte)NetID,0x40,0xFE,0x03,0x00,0x00});

           
            List<byte> sendBody = new List<byte>() { 0x1C, 0x08, 0x0A, 0x08, 0x00,0x00,0x00,0x00,0x00,0x00,0x00 };
            sendBody.Add(0x04);

            if (DataDirect == DataDirect.Read) 
            {
                sendBody.AddRange(new List<byte>{ 0x04,0x01 });
            }
            else
            {
                sendBody.AddRange(new List<byte>{ 0x14,0x02 });
            }

            sendBody.Add(0x00);

            if (DataDirect == DataDirect.Write)
            {
                sendBody.AddRange(new List<byte>{ 0x00,0x00,0x00});
                // Write frames carry a unit flag: 0x00 0x01 for a bit-layout area and 0x01 0x00
                // for any other layout.
                sendBody.AddRange(RegArea.AddressWidth == AddressWidth.AddressLayoutBit ? new List<byte> { 0x00, 0x01 } : new List<byte> { 0x01, 0x00 });
            }
            else
            {
                sendBody.Add(0x00);
            }
           
            sendBody.AddRange(new List<byte> { 0x00,0x00,softCodeDic[RegArea.AreaName],0x00});



            sendBody.AddRange(BitConverter.GetBytes(Address));
            if (DataDirect == DataDirect.Read)
            {
                // The point count is cast to UInt16, so a count above 65535 loses its high bits
                // before BitConverter writes the two bytes in machine order.
                sendBody.AddRange(BitConverter.GetBytes((UInt16) DataLength));
            }
            else
            {
                //写数据
                sendBody.AddRange(new List<byte>{ 0x00,0x00,0x00,0x00});
                // Each write value is cut to UInt16 and adds two bytes, so three values add six
                // bytes.
                WriteParams.ForEach(t => { sendBody.AddRange(BitConverter.GetBytes((UInt16) t)); });
            }

            // The length field counts only sendBody, not the lead pair or the header, and it sits
            // between the header and the body.
            sendMsg.AddRange(BitConverter.GetBytes((ushort)sendBody.Count));
            sendMsg.AddRange(sendBody);

            SendByte = sendMsg;
            return SendByte;

        }

        internal static int flagIndex = 0x66;//0110 0110
    }
}
