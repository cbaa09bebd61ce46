/*
 * Builds one connected read frame for a set of tags. TagName is split on ';' into CIPRequestItems,
 * and CIPRequestMessage encodes them. CIPCmdSpecific wraps that payload in item headers and a
 * service header, and CIPHeader adds the session and overall length. Encoding also stores the
 * result in SendByte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace SCADA.Drive.CIP
{
    // CIP请求封装包
    class CIPCmd : BaseCmd
    {
        int cmdIndex = 1;
        public string TagName;
        /// <summary>
        /// Each read of this property increments the counter. A new instance starts at 1, so its
        /// first read returns 2, and Encoding reads it once per call.
        /// </summary>
        public ushort CmdIndex => (ushort)Interlocked.Increment(ref cmdIndex);
        public uint ConnectionID { get; set; }
        public uint SessionID { get; set; }
        public List<CIPRequestItem> Tags { get; set; }
        public override List<byte> Encoding()
        {
            // Empty entries are kept, so "a;;b" yields a middle item with an empty name.
            var tags = TagName.Split(';').ToList();
            Tags = tags.Select(t => CIPRequestItem.CreateRequestItem(t)).ToList();
            var message = new CIPRequestMessage
            {
                Tags = this.Tags
            };
            var cmdEmbedded = new CIPCmdSpecific
            {
                ConnectionID = this.ConnectionID,
                CIPSequenceCount = this.CmdIndex,
                CipRequestMessage = message,
            };
            var data = cmdEmbedded.Encoding();
            var pkg = new CIPHeader
            {
                CIPCmd = CIPCmdType.RequestOpen,
                SessionID = SessionID,
                CommandSpecificData = data,
            };
            var bytes = pkg.Encoding();
            this.SendByte = bytes;
            return SendByte;
        }
    }
    /// <summary>
    /// CIP 服务内嵌数据
    /// </summary>
    class CIPCmdSpecific
    {
        public uint CIP { get; set; } = 0;
        public ushort TimeOut { get; set; } = 0x01;
        public ushort ItemCount { get; set; } = 2;
        public ushort ConnectedAddressItem { get; set; } = 0x00;
        public ushort ConnectedAddressItemLength { get; set; } = 0x00;
        public ushort ConnectedDataItem { get; set; } = 0xB2;
        public ushort ConnectedDataItemLength { get; set; }
        public ushort CIPSequenceCount { get; set; }
        public CIPRequestMessage CipRequestMessage { get; set; }
        public ushort CipCodeLen { get; set; }
        public uint ConnectionID { get; set; }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public List<byte> Encoding()
        {
            var data = CipRequestMessage.Encoding();
            CipCodeLen = (ushort)data.Count;
            // The length counts everything after its own field: 8 fixed bytes, the 2-byte
            // CipCodeLen, the data and 4 trailing bytes. So 10 data bytes give 24.
            ConnectedDataItemLength = (ushort)(CipCodeLen + 14);
            List<byte> reqData = new List<byte>();
            // Every numeric field here is written by BitConverter in host byte order.
            reqData.AddRange(BitConverter.GetBytes(CIP));
            reqData.AddRange(BitConverter.GetBytes(TimeOut));
            reqData.AddRange(BitConverter.GetBytes(ItemCount));
            reqData.AddRange(BitConverter.GetBytes(ConnectedAddressItem));
            reqData.AddRange(BitConverter.GetBytes(ConnectedAddressItemLength));
            reqData.AddRange(BitConverter.GetBytes(ConnectedDataItem));
            reqData.AddRange(BitConverter.GetBytes(ConnectedDataItemLength));
            reqData.AddRange(new List<byte>()
            {
                0x52,  // ...service - code
                0x02,  // ...path-size
                0x20,
                0x06,
                0x24,
                0x01,  // ...app - path
                0x0A,
                0xF0   // ...len-bytes
            });
            reqData.AddRange(BitConverter.GetBytes(CipCodeLen));
            reqData.AddRange(data);
            // These four trailing bytes are part of the 14 counted in ConnectedDataItemLength.
            reqData.Add(0x01);
            reqData.Add(0x00);
            reqData.Add(0x01);
            reqData.Add(0x00);
            return reqData;
        }
    }

}
