using SCADA.Drive.CIP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.AllenBradley
{
    /// <summary>
    /// One read or write request. Encoding nests the generic CIP request inside the connected-data
    /// items and the encapsulation header.
    /// </summary>
    class MicroLogixCmd : BaseCmd
    {
        public ushort CmdIndex { get; set; }
        public CIPHeader CIPHeader { get; set; }
        public byte SlotCode { get; set; }

        public uint OriginatorSerialNumber { get; set; }
        public uint ConnectionID { get; set; }
        public uint SessionID { get; set; }

        public List<short> DataMask { get; set; }

        public MicroLogixCmd() { }
        public override List<byte> Encoding()
        {
            // A read that is already encoded reuses its bytes. Writes are always encoded again.
            if (IsCoded && DataDirect == DataDirect.Read)
            {
                return SendByte;
            }
            CIPClassGeneric generic = new CIPClassGeneric
            {
                MicroLogixRegType = (MicroLogixRegTypes)Enum.Parse(typeof(MicroLogixRegTypes), RegArea.AreaName),
                CmdIndex = CmdIndex,
                SlotCode = SlotCode,
                OriginatorSerialNumber = OriginatorSerialNumber,
                RequestAddress = (uint)Address,
                RequestBytes = (byte)(RegArea.AddressWidth == AddressWidth.AddressLayoutBit ? DataLength / 8 : DataLength * (int)RegArea.AddressWidth / 8),
                DataDirect = DataDirect
            };
            if (DataDirect == DataDirect.Write)
            {
                generic.DataMask = DataMask;
                generic.Data = WriteParams.Select(t => (short)t).ToList();
            }
            var generaData = generic.Enconding();
            var specificData = new CommandSpecificData
            {
                ConnectionID = ConnectionID,
                ConnectedDataItemLength = (ushort)(generaData.Count + 2),
                CIPSequenceCount = CmdIndex
            };

            var specificDatsBytes = specificData.Encoding();
            specificDatsBytes.AddRange(generaData);
            CIPHeader pkt = new CIPHeader
            {
                CIPCmd = CIPCmdType.RequestDataReadWrite,
                CommandSpecificData = specificDatsBytes,
                SessionID = SessionID,
            };
            var strByte = pkt.Encoding();
            SendByte = strByte;
            return SendByte;
        }
    }
    class CommandSpecificData
    {
        public uint CIP { get; set; } = 0;
        public ushort TimeOut { get; set; } = 0;
        public ushort ItemCount { get; set; } = 2;
        public ushort ConnectedAddressItem { get; set; } = 0xA1;
        public ushort ConnectedAddressItemLength { get; set; } = 4;
        public uint ConnectionID { get; set; }
        public ushort ConnectedDataItem { get; set; } = 0xB1;
        public ushort ConnectedDataItemLength { get; set; }
        public ushort CIPSequenceCount { get; set; }
        /// <summary>
        /// Fields are written in declaration order using BitConverter's host byte order, which is
        /// little-endian on common platforms.
        /// </summary>
        public List<byte> Encoding()
        {
            List<byte> byteArray = new List<byte>();
            byteArray.AddRange(BitConverter.GetBytes(CIP));
            byteArray.AddRange(BitConverter.GetBytes(TimeOut));
            byteArray.AddRange(BitConverter.GetBytes(ItemCount));
            byteArray.AddRange(BitConverter.GetBytes(ConnectedAddressItem));
            byteArray.AddRange(BitConverter.GetBytes(ConnectedAddressItemLength));
            byteArray.AddRange(BitConverter.GetBytes(ConnectionID));
            byteArray.AddRange(BitConverter.GetBytes(ConnectedDataItem));
            byteArray.AddRange(BitConverter.GetBytes(ConnectedDataItemLength));
            byteArray.AddRange(BitConverter.GetBytes(CIPSequenceCount));
            return byteArray;
        }
    }
    class CIPClassGeneric
    {
        public uint OriginatorSerialNumber { get; set; }
        public ushort CmdIndex { get; set; }
        public byte SlotCode { get; set; }
        public MicroLogixRegTypes MicroLogixRegType { get; set; }
        public uint RequestAddress { get; set; }
        public byte RequestBytes { get; set; }
        public DataDirect DataDirect { get; set; }

        public List<short> DataMask { get; set; }
        public List<short> Data { get; set; }
        public List<byte> Enconding()
        {
            // Fixed leading bytes are sent as-is on every request.
            List<byte> byteArray = new List<byte> { 0x4B, 0x02, 0x20, 0x67, 0x24, 0x01, 0x07, 0x1B, 0x05 };

            byteArray.AddRange(BitConverter.GetBytes(OriginatorSerialNumber));

            byteArray.Add(0x0F);
            byteArray.Add(0x00);
            byteArray.AddRange(BitConverter.GetBytes(CmdIndex));

            // The function byte differs between reads and masked writes.
            byteArray.Add(DataDirect == DataDirect.Read ? (byte)0xA2 : (byte)0xAB);
            byteArray.Add(RequestBytes);
            byteArray.Add(SlotCode);
            byteArray.Add((byte)(MicroLogixRegType));
            // The address is truncated to 16 bits.
            byteArray.AddRange(BitConverter.GetBytes ((short)RequestAddress));
            if (DataDirect == DataDirect.Write)
            {
                // Only the first mask is sent, and it applies to every data word that follows.
                // Data must have at least as many entries as DataMask.
                byteArray.AddRange(BitConverter.GetBytes(DataMask[0]));
                for (int i = 0; i < DataMask.Count; i++)
                {
                    byteArray.AddRange(BitConverter.GetBytes(Data[i]));
                }
            }

            return byteArray;
        }
    }
}
