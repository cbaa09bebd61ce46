/*
 * Builds one read or write request frame from the command state held in the base class: address,
 * data length, block number, command type, write values and parent register area. Encoding creates
 * a single parameter item on each call and adds one data item for writes. S7CommBody then lays out
 * the header, parameter and data, and the TPKT bytes and the fixed COTPByte sequence go in front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IO.S7200Smart;

namespace ZALVIRIO.SCADA.IO.S71200
{
    public class S71200Cmd : BasePlcCommand
    {
        #region Properties

        internal TPKT TPKT { get; set; } = new TPKT();

        /// <summary>
        /// Fixed bytes placed between the TPKT bytes and the body; their count is part of
        /// TPKT.Length.
        /// </summary>
        internal List<byte> COTPByte { get; set; } = new List<byte>()
        {
            0x02,
            0xF0,
            0X80
        };

        internal S7CommBody S7CommBody { get; set; }
            = new S7CommBody()
            {
                Header = new S7CommCmdHeader(),
                Parameter = new S7CommParameter()
            };
        internal int DBNo { get; set; }

        #endregion


        /// <summary>
        /// Builds the full frame as TPKT, then COTPByte, then the S7 body, and stores it in
        /// SendByte. Each call replaces the parameter items and the data items, so a second write
        /// call on the same instance sends only the current values.
        /// </summary>
        public override List<byte> Encoding()
        {
            S7CommBody.Parameter.FunctionCode = FunctionCode.Read;
            // A new list on each call, so the frame carries exactly one parameter item however
            // often Encoding runs.
            S7CommBody.Parameter.S7CommParameterItems = new List<S7CommParameterItem>();
            var s7CommParameterItem = new S7CommParameterItem()
            {
                RegArea = RegArea.ParentRegArea,
                StartAddress = Address,
                RequestedDataLength = DataLength,
                DBNumber = DBNo
            };
            // Enum.Parse here is case-sensitive and throws ArgumentException when the area name is
            // not an S7AddressType member.
            s7CommParameterItem.Area = (S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.ParentRegArea.AreaName);
            S7CommBody.Parameter.S7CommParameterItems.Add(s7CommParameterItem);
            if (CommandType == CommandType.Write)
            {
                S7CommBody.Parameter.FunctionCode = FunctionCode.Write;
                var s7DataItem = new S7CommDataItem();
                if (RegArea.ParentRegArea.AddressWidth == AddressWidth.Bool)
                {
                    // Other widths keep the data item's default transport size, 0x04.
                    s7DataItem.TransportSize = 0x03;
                }
                var dataByte = new List<byte>();
                foreach (int tmp in WriteParams)
                {
                    // Timer and counter values ignore AddressWidth. T writes four reversed bytes
                    // and C writes two, which is big-endian on a little-endian host. Each value
                    // gets a leading 0x00, so C value 5 becomes 00 00 05.
                    if (RegArea.ParentRegArea.AreaName == "C" || RegArea.ParentRegArea.AreaName == "T")
                    {
                        var t = new List<byte>();
                        if (RegArea.ParentRegArea.AreaName == "T")
                        {
                            t = BitConverter.GetBytes(tmp).Reverse().ToList();
                        }
                        else
                        {
                            t = BitConverter.GetBytes((short)tmp).Reverse().ToList();
                        }
                        t.Insert(0, 0x00);
                        dataByte.AddRange(t);
                    }
                    else
                    {
                        switch (RegArea.ParentRegArea.AddressWidth)
                        {
                            case AddressWidth.Bool:
                                // Bool and Byte both keep only the low byte, so 300 is sent as 44.
                                dataByte.Add((byte)tmp);
                                break;
                            case AddressWidth.Byte:
                                dataByte.Add((byte)tmp);
                                break;
                            case AddressWidth.Word:
                                dataByte.AddRange(BitConverter.GetBytes((short)tmp).Reverse());
                                break;
                            case AddressWidth.DWord:
                                dataByte.AddRange(BitConverter.GetBytes(tmp).Reverse());
                                break;
                            // Any other width adds no bytes for this value.
                            default:
                                break;
                        }
                    }
                }
                s7DataItem.Data = dataByte;
                if (RegArea.ParentRegArea.AddressWidth == AddressWidth.Bool)
                {
                    // For Bool the length is the byte count. Other widths give the length in bits,
                    // so two Word values make 4 bytes and a Length of 32.
                    s7DataItem.Length = s7DataItem.Data.Count;
                }
                else
                {
                    s7DataItem.Length = s7DataItem.Data.Count * 8;
                }
                S7CommBody.DataItems.Clear();
                S7CommBody.DataItems.Add(s7DataItem);
            }
            var byteList = new List<byte>();

            var b = S7CommBody.Encoding();
            // A read of one item has a 24-byte body (10 header plus 14 parameter) and no data, so
            // Length is 3 + 24 + 4 = 31.
            TPKT.Length = COTPByte.Count + b.Count + 4;
            byteList.AddRange(TPKT.Encoding());
            byteList.AddRange(COTPByte);
            byteList.AddRange(b);
            SendByte = byteList;
            return byteList;
        }
    }
}
