/*
 * Receives IEC 60870-5-104 measurement frames over TCP and keeps them as float registers named by
 * information object address. The constructor declares two register areas and registers a length
 * rule for the link. It sends the start and request frames when the link is up and hooks the
 * Connected and DataReceived events. Each received frame goes through GetData, which decodes types
 * 13 and 15 itself and passes type 21 to ProcessM_ME_ND_1Data. Both build RegInfo lists through
 * CreateReg and write them into ListenReg with StoreRegs.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.Drive.DL
{
    /// <summary>
    /// DLT645 Iec104
    /// </summary>
    [DisplayName("IEC-60870-104")]
    [Description("此协议支持国符合网 IEC-60870-104 规约的电表")]
    [DefaultCommWay(typeof(TcpComm), Port = 2404)]
    public class IEC_104 : VirtualDevice
    {
        /// <summary>
        /// Type identifiers compared with body[6]. Types 13 and 15 are decoded in GetData, and type
        /// 21 in ProcessM_ME_ND_1Data.
        /// </summary>
        private const byte M_ME_NC_1 = 13;
        private const byte M_IT_NA_1 = 15;
        private const byte M_ME_ND_1 = 21;

        public IEC_104(IComm comm, int address = 1)
        {
            Comm = comm;
            TargetDevice = "IEC-60870-104";
            // 遥测 covers addresses 16385 to 24576 and 遥脉 covers 24577 to 32767; CreateReg uses the
            // same 16384 and 24576 bounds to choose the name prefix.
            RegAreas.Add(new RegArea()
            {
                AreaName = "遥测",
                AreaDescription = "遥测数据,地址从" + 16385 + "开始",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegDataType = RegDataType.DoubleWord,
                AddressType=AddressType.DEC,
                OnceReadCnt = 1,
                RegSample = "遥测" + 16385,
                RegRanges = new List<RegRange>() { new RegRange(16385, 16384 + 8192) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "遥脉",
                AreaDescription = "遥测数据,地址从" + 24577 + "开始",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegDataType = RegDataType.DoubleWord,
                AddressType=AddressType.DEC,
                OnceReadCnt = 1,
                RegSample = "遥脉" + 24577,
                RegRanges = new List<RegRange>() { new RegRange(24577, 24576 + 8191) }
            });
            // Frame length rule: read 2 bytes, then as many more as data[1] says. A frame whose
            // length byte is 0x0E is therefore 16 bytes in all.
            comm.ResponseInfos.Add(new ResponseInfo(ResponseType.LengthAndUnknownLength)
            {
                Length = 2,
                ComputeLengthFromData = (data) => data[1]
            });
            // If the link is already up, the frames are sent here, which blocks the constructor
            // for the one-second pause in SendSubscribe. Later connects go through Comm_Connected.
            if (comm.ConnectState == ConnectStates.Connected)
            {
                SendSubscribe();
            }
            comm.Connected += Comm_Connected;
            comm.DataReceived += Comm_DataReceived;
        }

        private void Comm_Connected(object sender, EventArgs e)
        {
            SendSubscribe();
        }

        private void SendSubscribe()
        {
            // A six-byte control frame goes first. The one-second Thread.Sleep delays the
            // sixteen-byte request frame and blocks whichever thread called, including the one
            // raising Connected.
            List<byte> subscribe = new List<byte>() { 0x68, 0x04, 0x07, 0x00, 0x00, 0x00 };
            Comm.SendBytes(subscribe.ToArray());
            System.Threading.Thread.Sleep(1000);
            List<byte> request = new List<byte>() { 0x68, 0x0E, 0x00, 0x00, 0x00, 0x00, 0x64, 0x01, 0x06, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x14 };
            Comm.SendBytes(request.ToArray());
                   }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            try
            { 
                GetData(e.ReceivedData.ToList());
            }
            catch (Exception ex )
            {
                // Any decoding exception, such as a frame too short for the offsets it reads, is
                // logged and the frame is dropped. StoreRegs runs only after decoding finishes, so
                // none of that frame's values are stored, and later frames are still handled.
                ScadaExtersion.PrintTraceError($"{ex}");              
            }
        }

        private void GetData(List<byte> body)
        {
            if (body.Count < 7) return;
            byte type = 0;
            try
            {
                type = body[6];
            }
            catch (Exception)
            {
            }

            // Byte 7's top bit is the SQ flag and byte 8 is the cause of transmission. Only causes
            // 0x14 and 0x03 are decoded; for any other cause, items stays empty and StoreRegs does
            // nothing.
            int SQ = (body[7] >> 7);
            byte COT = body[8];
            if (type == M_ME_NC_1 || type == M_IT_NA_1)
            {
                List<RegInfo> items = new List<RegInfo>();
                if (COT == 0x14 || COT == 0x03)
                {
                    if (SQ == 1)
                    {
                        // SQ = 1: a three-byte start address sits at 12 to 14; byte 15 is zeroed
                        // before conversion because it belongs to the data. The elements then
                        // follow from index 15 with consecutive addresses, so 01 40 00 gives 16385
                        // for the first and 16386 for the next.
                        byte[] bytes = body.Skip(12).Take(4).ToArray();
                        bytes[3] = 0;
                        int baseaddr = BitConverter.ToInt32(bytes.ToArray(), 0);
                        byte[] Datas = body.Skip(15).ToArray();
                        int index = 0;
                        // Each element here is 5 bytes: a 4-byte value followed by a quality byte.
                        for (int i = 0; i < Datas.Length; i += 5)
                        {
                            var temp = baseaddr + index;
                            float value = 0;
                            // Type 13 reads the 4 bytes as a little-endian float, and type 15
                            // reads them as a 32-bit integer that is converted to float.
                            if (type == M_ME_NC_1)
                            {
                                value = BitConverter.ToSingle(Datas, i);                              
                            }
                            else if (type == M_IT_NA_1)
                            {
                                value = BitConverter.ToInt32(Datas, i);                              
                            }
                            bool IV = Datas[i + 4] == 0;
                            CreateReg(items, temp, value);
                            index++;
                        }
                    }
                    else
                    {
                        // SQ = 0: each element is 8 bytes from index 12, made of a three-byte
                        // address, 4 value bytes at offset 3 and a quality byte at offset 7. A
                        // trailing partial element makes a conversion throw, and the frame ends in
                        // the handler's log.
                        byte[] Datas = body.Skip(12).ToArray();                        
                        int length = 8;
                        if (type == M_ME_NC_1)
                        {
                            length = 8;
                        }
                        else if (type == M_IT_NA_1)
                        {
                            length = 8;
                        }
                        for (int i = 0; i < Datas.Length; i += length)
                        {
                            // The fourth byte taken is the first value byte, so it is cleared
                            // before the address is read: 02 40 00 xx gives 16386.
                            byte[] bytes = Datas.Skip(i).Take(4).ToArray();
                            bytes[3] = 0;
                            int temp = BitConverter.ToInt32(bytes.ToArray(), 0);
                            string addr = temp.ToString();
                            float? value;
                            value = null;
                            bool IV = true;
                            if (type == M_ME_NC_1)
                            {                               
                                value = BitConverter.ToSingle(Datas, i + 3);
                                IV = Datas[i + 7] == 0;
                            }
                            else if (type == M_IT_NA_1)
                            {
                                value = BitConverter.ToInt32(Datas, i + 3);
                                IV = Datas[i + 7] == 0;
                            }
                            CreateReg(items, temp, value);
                        }
                    }
                }
                StoreRegs(items);
            }
            else if (type == M_ME_ND_1)
            {
                if (COT == 0x14 || COT == 0x03)
                {
                    ProcessM_ME_ND_1Data(SQ, body);
                }
            }
        }

        /// <summary>
        /// Type 21 carries a 2-byte signed value with no quality byte, and it is stored as the raw
        /// integer: bytes E8 03 store 1000.
        /// </summary>
        private void ProcessM_ME_ND_1Data(int SQ, List<byte> body)
        {
            List<RegInfo> items = new List<RegInfo>();
            if (SQ == 1)
            {
                byte[] bytes = body.Skip(12).Take(4).ToArray();
                bytes[3] = 0;
                int baseaddr = BitConverter.ToInt32(bytes.ToArray(), 0);
                byte[] Datas = body.Skip(15).ToArray();
                int index = 0;
                // Sequence elements of this type are 2 bytes each, read as a signed
                // little-endian normalized value.
                for (int i = 0; i < Datas.Length; i += 2)
                {
                    var temp = baseaddr + index;
                    short value = BitConverter.ToInt16(Datas, i);
                    float mvalue = value;
                    CreateReg(items, temp, mvalue);
                    index++;
                }
            }
            else
            {
                // SQ = 0: each element is 5 bytes, a three-byte address followed by the 2-byte
                // value at offset 3. Address 16385 with value bytes 10 00 stores 16.
                byte[] Datas = body.Skip(12).ToArray();               
                int length = 5;                
                for (int i = 0; i < Datas.Length; i += length)
                {
                    byte[] bytes = Datas.Skip(i).Take(4).ToArray();
                    bytes[3] = 0;
                    int temp = BitConverter.ToInt32(bytes.ToArray(), 0);
                    string addr = temp.ToString();
                    float value = BitConverter.ToInt16(Datas, i + 3);                  
                    CreateReg(items, temp, value);
                }
            }
            StoreRegs(items);
        }

        /// <summary>
        /// Keeps the received values in the device's registers of the same names; a register not
        /// listened to yet is added.
        /// </summary>
        private void StoreRegs(List<RegInfo> items)
        {
            foreach (var item in items)
            {
                AddVarToListenReg(item.RegName, item);
                // Only the local-time timestamp and Float are written onto the ListenReg entry for
                // that name.
                ListenReg[item.RegName].LastUpdateTime = DateTime.Now;
                ListenReg[item.RegName].Float = item.Float;
            }
        }

        private void CreateReg(List<RegInfo> items,int addr, float? val)
        {
            if (val != null)
            {
                // Addresses above 24576 are named 遥脉, and 16385 to 24576 become 遥测, so 20000
                // becomes "遥测20000". Addresses of 16384 and below, and null values, are dropped.
                if (24576 < addr && 16384 < addr)
                    items.Add(new RegInfo() { Protocol = this, RegName = $"遥脉{addr}", Float = val.Value });
                else if (16384 < addr)
                    items.Add(new RegInfo() { Protocol = this, RegName = $"遥测{addr}", Float = val.Value });
            }
        }

        protected override bool OnScan()
        {
            return base.OnScan();
        }

        public override ExecuteResult< bool> WriteReg(string regName, params int[] @params)
        {
            return new ExecuteResult<bool>() { IsSucceed = true };
        }
    }
    internal class IEC_104Message : BaseMessage
    {
        private List<IEC104DataItem> IEC104Datas;
        public IEC_104Message(BaseProtocol protocol, RegArea regArea) : base(protocol, regArea)
        {
        }
    }

    class IEC104DataItem
    {
        public double Value { get; set; }
        public bool IsGood { get; set; }
    }
}
