/*
 * Property bag for a connected message's item fields, defaulting to two items: an address item
 * 0xA1 of length 4 and a data item 0xB1.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.Drive.CIP
{
    public class CIPCommandSpecific
    {
        public uint InterfaceHandle { get; set; } = 0;
        public ushort Timeout { get; set; } = 0;
        public ushort ItemCount { get; set; } = 2;
        public ushort ConnectedAddressItem { get; set; } = 0xA1;
        public ushort ConnectedAddressItemLength { get; set; } = 0x04;
        public ushort ConnectedDataItem { get; set; } = 0xB1;//Connected Data Item

        public ushort AddressTypeID { get; set; }
        public ushort AddressLength { get; set; }
        public ushort DataTypeID { get; set; }
        public List<byte> MRRequestPacket { get; set; }
        public uint ConnectionID { get; set; }
        public ushort ConnectedDataItemLength { get; set; }
        public ushort CIPSequenceCount { get; set; }
        public List<byte> Encoding()
        {
            var v = new List<byte>();
            return v;
        }
    }
}
