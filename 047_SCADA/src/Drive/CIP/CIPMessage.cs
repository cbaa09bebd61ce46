/*
 * Decodes replies to CIPCmd reads and encodes the read requests themselves. Decoding checks the
 * header status, then uses fixed offsets to tell a multi-tag reply from a single one. It turns
 * each tag's bytes into a CipMessageItem or sets ErrorMsg. CIPRequestItem encodes one tag with an
 * optional "(start,end)" range. CIPRequestMessage sends one item bare, or several behind an offset
 * table that Decoding walks in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SCADA.Drive.CIP
{
    /// <summary>
    /// CIP 命令封装。
    /// </summary>
    class CIPMessage : BaseMessage
    {
        /// <summary>
        /// Must hold the requested items before a multi-tag reply is decoded; their order matches
        /// the reply's offsets.
        /// </summary>
        public List<CIPRequestItem> Tags { get; set; }
        public CIPHeader cIPHeader { get; set; }
        public List<CipMessageItem> MessageItems { get; set; } = new List<CipMessageItem>();

        public CIPMessage(BaseProtocol protocol, RegArea regArea) : base(protocol, regArea)
        {

        }
        public override void Decoding(List<byte> responseMsg)
        {
            // Fewer than 24 bytes make the header parse throw before any status check.
            cIPHeader = new CIPHeader(responseMsg);
            if (cIPHeader != null && cIPHeader.Status == 0)
            {
                // 解析通用数据。
                int start = 38;
                var resBytes = responseMsg.ToArray();
                if (resBytes.Length < 43)
                {
                    ErrorMsg = "收到的CIP数据长度不正确";
                    return;
                }
                // 判断多包
                var cipcode = BitConverter.ToUInt16(resBytes, 40);
                // The two bytes at 40 must read exactly 0x008A, so byte 41 must be zero for the
                // multi-tag path.
                if (cipcode == 0x8A)
                {
                    // 多包请求
                    start = start + 6;
                    if (resBytes.Length < start + 2)
                    {
                        ErrorMsg = "收到的CIP数据长度不正确";
                        return;
                    }
                    var mulPage = BitConverter.ToUInt16(resBytes, start);
                    // More items than were requested, or an offset table running past the data,
                    // stops decoding with an error.
                    if (Tags == null || mulPage > Tags.Count || resBytes.Length < start + 2 + mulPage * 2)
                    {
                        ErrorMsg = "收到的CIP数据长度不正确";
                        return;
                    }
                    for (int i = 0; i < mulPage; i++)
                    {
                        var sIndex = start + BitConverter.ToUInt16(resBytes, start + 2 + i * 2);
                        // Each item ends where the next one begins, and the last runs to the end
                        // of the reply.
                        var eIndex = i == mulPage - 1 ? resBytes.Length : start + BitConverter.ToUInt16(resBytes, start + 4 + i * 2);
                        if (sIndex > eIndex || eIndex > resBytes.Length)
                        {
                            ErrorMsg = "收到的CIP数据长度不正确";
                            return;
                        }
                        // Sliced items begin at their own reply code, so they are parsed with no
                        // 2-byte shift.
                        var messageItem = new CipMessageItem(resBytes.Skip(sIndex).Take(eIndex - sIndex).ToArray(), false)
                        {
                            Tag = Tags[i]
                        };
                        if (!messageItem.IsSuccess)
                        {
                            ErrorMsg = "标签读取失败：" + Tags[i].TagName;
                            // One failed tag discards the items already collected, so callers get
                            // all tags or none.
                            MessageItems.Clear();
                            return;
                        }
                        MessageItems.Add(messageItem);
                    }
                }
                else
                {
                    var status1 = responseMsg[42];
                    if (status1 == 0x00)
                    {
                        // The bytes from 38 are parsed with the 2-byte shift. The item reads its
                        // status at 42, the byte just checked, its type at 44 and its data from
                        // 46.
                        CipMessageItem cipMessageItem = new CipMessageItem(responseMsg.Skip(start).ToArray(),true);
                        this.MessageItems.Add(cipMessageItem);

                    }
                    else
                    {
                        // Known general status codes map to fixed messages; any other nonzero code
                        // gets the generic unknown-error text.
                        switch (status1)
                        {
                            case 0x04:
                                ErrorMsg = "它没有正确生成或匹配标记不存在";
                                break;
                            case 0x05:
                                ErrorMsg = "引用的特定项（通常是实例）无法找到。";
                                break;
                            case 0x06:
                                ErrorMsg = "请求的数据量不适合响应缓冲区。 发生了部分数据传输。";
                                break;
                            case 0x0A:
                                ErrorMsg = "尝试处理其中一个属性时发生错误。";
                                break;
                            case 0x13:
                                ErrorMsg = "命令中没有提供足够的命令数据/参数来执行所请求的服务。";
                                break;
                            case 0x1C:
                                ErrorMsg = "与属性计数相比，提供的属性数量不足。";
                                break;
                            case 0x1E:
                                ErrorMsg = "此服务中的服务请求出错。";
                                break;
                            case 0x26:
                                ErrorMsg = "IOI字长与处理的IOI数量不匹配。";
                                break;
                            default:
                                ErrorMsg = "未知错误";
                                break;
                        }
                    }
                }
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.UnsupportCmd)//其他已知错误。
            {
                ErrorMsg = "发送方发出了无效或不受支持的封装命令";
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.LowMemory)
            {
                ErrorMsg = "接收器中的内存资源不足，无法处理命令";
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.PackIncorrect)
            {
                ErrorMsg = "封装消息的数据部分中的数据格式不正确";
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.InvalidSessinHandle)
            {
                ErrorMsg = "违规的session handle";
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.MsgLenthInvalid)
            {
                ErrorMsg = "目标收到长度无效的消息";
            }
            else if (cIPHeader != null && cIPHeader.Status == (int)CIPStatus.UnsupportOnEcap)
            {
                ErrorMsg = "不支持的封装协议修订";
            }
            else
            {
                ErrorMsg = "收到未知的CIP消息错误";
            }
        }
    }

    /// <summary>
    /// Item layout: status at 2, type code at 4, data from 6, all shifted by 2 when isSignal is
    /// true. Fewer bytes than the shift plus 5 leave every list empty.
    /// </summary>
    class CipMessageItem
    {
        public List<int> Data { get; set; } = new List<int>();
        public List<int> Int32 { get; set; } = new List<int>();
        public List<long> Int64 { get; set; } = new List<long>();
        public string String { get; set; }
        public bool IsSuccess { get; set; }
        public CipDataType CipDataType { get; set; }
        public CIPRequestItem Tag { get; set; }
        public CipMessageItem(byte[] bytes, bool isSignal)
        {
            var start = isSignal ? 2 : 0;
            if (bytes == null || bytes.Length < start + 5)
                return;
            var cipStatus = bytes[2 + start];
            IsSuccess = cipStatus == 0;
            if (!IsSuccess)
                return;
            var cipExLen = BitConverter.ToInt16(bytes,2+start);
            this.CipDataType = (CipDataType)bytes[4 + start];
            var datas = bytes.Skip(6+start).ToArray();
            // 0x0 ExtendedStatus 后面是简单数据包。
            if (CipDataType == CipDataType.Bool)
            {
                foreach (var item in datas)
                {
                    // Every nonzero byte counts as 1, so each byte is one Bool value.
                    var v = item == 0 ? 0 : 1;
                    Data.Add(v);
                }
            }
            else if (CipDataType == CipDataType.Byte)
            {
                foreach (var item in datas)
                {
                    Data.Add(item);
                }
            }
            else if (CipDataType == CipDataType.Short || CipDataType == CipDataType.UShort)
            {
                // Pairs are read signed, so a UShort 0xFFFF shows as -1; an odd trailing byte is
                // dropped.
                for (int i = 0; i + 1 < datas.Length; i += 2)
                {
                    var v = BitConverter.ToInt16(datas, i);
                    Data.Add(v);
                }
            }
            // Int 和浮点型
            else if (CipDataType == CipDataType.Int || CipDataType == CipDataType.UInt || CipDataType == CipDataType.Float)
            {
                // Float values are kept as their raw 32-bit pattern, not converted, so 1.0f
                // appears as 1065353216.
                for (int i = 0; i + 3 < datas.Length; i += 4)
                {
                    var v = BitConverter.ToInt32(datas, i);
                    Data.Add(v);
                    Int32.Add(v);
                }
            }
            else if (CipDataType == CipDataType.Double)
            {
                // Doubles go only to Int64, as raw 64-bit patterns, and Data stays empty.
                for (int i = 0; i + 7 < datas.Length; i += 8)
                {
                    Int64.Add(BitConverter.ToInt64(datas, i));
                }
            }
            else // 字符串
            {
                // Any type code not matched above is relabelled String.
                CipDataType = CipDataType.String;
                if (datas.Length >= 6)
                {
                    // The length byte sits at data offset 2 and the text starts at 6. The length
                    // is clipped to what arrived, so 10 data bytes with length 8 yield 4
                    // characters.
                    var strLen = Math.Min((int)datas[2], datas.Length - 6);
                    String = Encoding.ASCII.GetString(datas.ToArray(), 6, strLen);
                }
            }
        }
    }
    class CIPRequestItem
    {
        /// <summary>
        /// 获取一个标签。
        /// </summary>
        /// <param name="tagPath"></param>
        /// <returns></returns>
        public static CIPRequestItem CreateRequestItem(string tagPath)
        {
            CIPRequestItem item = new CIPRequestItem();
            // "Arr(2,5)" loses its suffix, giving TagName "Arr", StartAddress 2 and ReadLength 5 -
            // 2 + 1 = 4. A path without the suffix reads one element from 0.
            var tagName = Regex.Replace(tagPath, @"\(\d{1,}\,\d{1,}\)$", "");
            item.TagName = tagName;
            if (tagName == tagPath)
            {
                item.StartAddress = 0;
                item.ReadLength = 1;
            }
            else
            {
                item.IsArray = true;
                // Removing the name leaves the suffix, whose first two digit runs are the start
                // and end.
                var arrNum = tagPath.Replace(tagName, "");
                var matches = Regex.Matches(arrNum, @"\d{1,}");
                var start = int.Parse(matches[0].Value);
                var end = int.Parse(matches[1].Value);
                item.StartAddress = start;
                item.ReadLength = end - start + 1;
            }
            return item;
        }
        public string TagName { get; set; }
        public bool IsArray { get; set; }
        public int StartAddress { get; set; } = 0;
        public int ReadLength { get; set; } = 1;
        public List<byte> Encoding()
        {
            List<byte> reqData = new List<byte>()
            {
                 0x4c,  // ...tag - service
                0x00,
            };
            var tagBytes = CIPEx.EncodeCIPTagName(TagName);
            // 数组段。
            if (IsArray)
            {
                // This start element follows any bracket indices already encoded from the name.
                // Below 256 it takes a one-byte segment, larger ones 0x29, a pad byte and two bytes.
                tagBytes.AddRange(StartAddress < 256 ? new byte[] { 0x28, (byte)StartAddress } : new byte[] { 0x29, 0x00, (byte)StartAddress, (byte)(StartAddress >> 8) });
            }
            // ReadLength goes after the path as a 2-byte element count.
            tagBytes.AddRange(BitConverter.GetBytes((ushort)ReadLength));
            // The path size counts 16-bit words, excluding that count. "Arr" gives 6 path bytes
            // plus 2, so (8 - 2) / 2 = 3 and the item is 10 bytes.
            reqData[1] = (byte)((tagBytes.Count - 2) / 2);
            reqData.AddRange(tagBytes);
            return reqData;
        }

    }
    class CIPRequestMessage
    {
        public byte ServiceFlag { get; set; } = 0x0A;
        public byte RequestPathSize { get; set; } = 0x02;
        public uint RequestPath { get; set; } = 0x01240220;
        public List<CIPRequestItem> Tags { get; set; }
        public List<byte> Encoding()
        {
            List<byte> reqData = new List<byte>();
            // A single tag is sent as its own request, with no multi-service wrapper or offset
            // table.
            if (Tags.Count == 1)
            {
                reqData = Tags[0].Encoding();
            }
            else
            {
                var tagCount = (ushort)Tags.Count;
                reqData.Add(ServiceFlag);
                reqData.Add(RequestPathSize);
                reqData.AddRange(BitConverter.GetBytes(RequestPath));
                reqData.AddRange(BitConverter.GetBytes(tagCount));
                // These are placeholders for the offset table, filled in as each item is appended.
                reqData.AddRange(new byte[tagCount * 2]);
                for (int i = 0; i < Tags.Count; i++)
                {
                    var tag = Tags[i];
                    // Each offset is measured from the count field at index 6: two 10-byte items
                    // get offsets 12 - 6 = 6 and 22 - 6 = 16.
                    reqData[8 + 2 * i] = (byte)(reqData.Count - 6 & 0xFF);
                    reqData[8 + 2 * i + 1] = (byte)(reqData.Count - 6 >> 8 & 0xFF);
                    reqData.AddRange(tag.Encoding());
                }
            }
            return reqData;

        }
    }
}
