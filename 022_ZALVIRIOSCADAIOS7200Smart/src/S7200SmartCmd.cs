/*
 * Builds the full read or write request frame for one register range of an S7-200 Smart PLC.
 * Encoding fills the shared S7CommBody with one parameter item made from the command's area,
 * address, length and DB number. For writes it also adds a data item holding the values in
 * big-endian order. It then puts the COTP bytes and a TPKT header, whose length covers the whole
 * frame, in front. The result is also stored in SendByte.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7-200Smart命令
    /// </summary>
    public class S7200SmartCmd : BasePlcCommand
    {
        internal TPKT TPKT { get; set; } = new TPKT();
        /// <summary>
        /// Fixed COTP data header that sits between the TPKT header and the S7 body; its byte count
        /// is part of the TPKT length.
        /// </summary>
        internal List<byte> COTPByte { get; set; } = new List<byte>
        { 0x02, 0xF0, 0x80 };
        internal S7Type S7Type { get; set; }
        internal S7CommBody S7CommBody { get; set; } = new S7CommBody
        {
            Header = new S7CommCmdHeader(),
            Parameter = new S7CommParameter(),
        };
        internal int DBNo { get; set; }

        public override List<byte> Encoding()
        {
            S7CommBody.Parameter.FunctionCode = FunctionCode.Read;
            // A new list on each call, so encoding the same command again never piles up parameter
            // items.
            S7CommBody.Parameter.S7CommParameterItems = new List<S7CommParameterItem>();
            var p = new S7CommParameterItem
            {
                RegArea = RegArea,
                StartAddress = Address,
                RequestedDataLength = DataLength,
                DBNumber = DBNo,
            };
            // The area code is found by parsing the area name into S7AddressType; Enum.Parse
            // throws if the name is not a member of that enum.
            p.Area = (S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.AreaName);
            S7CommBody.Parameter.S7CommParameterItems.Add(p);
            //写数据报文区
            if (CommandType == IOCore.Command.CommandType.Write)
            {
                // Replaces the Read code set above, so only write commands carry the write
                // function code.
                S7CommBody.Parameter.FunctionCode = FunctionCode.Write;
                var d = new S7CommDataItem();
                if (RegArea.AddressWidth == IOCore.Config.AddressWidth.Bit)//布尔型强制设置传输数据为0X03
                {
                    d.TransportSize = 0x03;
                }
                List<byte> dt = new List<byte>();
                foreach (var item in WriteParams)
                {
                    if (RegArea.AreaName == "C" || RegArea.AreaName == "T")
                    {
                        List<byte> timec = new List<byte>();
                        if (RegArea.AreaName == "T")
                        {
                            // Timer values keep every byte of the value and counter values only
                            // the low 16 bits. Both are reversed into big-endian order on a
                            // little-endian host and get a leading zero byte.
                            timec = BitConverter.GetBytes(item).Reverse().ToList();
                        }
                        else
                        {
                            timec = BitConverter.GetBytes((short)item).Reverse().ToList();
                        }

                        timec.Insert(0, 0x00);
                        dt.AddRange(timec);
                    }
                    else
                    {
                        // Bit and byte widths send only the low byte of each value, word sends two
                        // bytes and double word all bytes of the value, most significant first.
                        switch (RegArea.AddressWidth)
                        {
                            case IOCore.Config.AddressWidth.Bit:
                                dt.Add((byte)item);
                                break;
                            case IOCore.Config.AddressWidth.Byte:
                                dt.Add((byte)item);
                                break;
                            case IOCore.Config.AddressWidth.Word:
                                dt.AddRange(BitConverter.GetBytes((short)item).Reverse());
                                break;
                            case IOCore.Config.AddressWidth.DWord:
                                dt.AddRange(BitConverter.GetBytes(item).Reverse());
                                break;
                        }
                    }

                }
                d.Data = dt;
                if (RegArea.AddressWidth == IOCore.Config.AddressWidth.Bit)
                {
                    // For bit writes Length is the byte count; otherwise it is in bits. For
                    // example, two word values give four bytes and a Length of 32.
                    d.Length = d.Data.Count;
                }
                else
                {
                    d.Length = d.Data.Count * 8;
                }

                // Data items are cleared first, so calling Encoding twice on a write command sends
                // only the current values.
                S7CommBody.DataItems.Clear();
                S7CommBody.DataItems.Add(d);
            }
            //设置报文长度
            var sendbyte = new List<byte>();
            var sS7CommBodyByte = S7CommBody.Encoding();
            // The body is encoded first because its size goes into the TPKT length, which also
            // adds the COTP bytes and 4 for the TPKT header itself. For example, 3 COTP bytes and
            // a 24-byte body give 31.
            TPKT.Length = (COTPByte.Count) + (sS7CommBodyByte.Count) + 4;
            sendbyte.AddRange(TPKT.Encoding());
            sendbyte.AddRange(COTPByte);
            sendbyte.AddRange(sS7CommBodyByte);
            this.SendByte = sendbyte;
            return sendbyte;
        }
    }
}
