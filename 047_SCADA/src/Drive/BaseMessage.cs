/*
 * Turns a device response frame into register values and reads them at other widths. Setting
 * MessageBody stores the raw bytes and keeps a text copy. It then passes the bytes to the
 * subclass's Decoding, which is expected to fill Data. An empty frame or any exception becomes
 * ErrorMsg instead of being thrown to the caller. Short, Int32 and Int64 each build a list from
 * Data on first read, using the byte-order settings of RegArea, and then cache it, so read them
 * only after Data is filled.
 */
using log4net;
using Newtonsoft.Json;
using SCADA.Comm;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SCADA.Drive
{
    public abstract class BaseMessage
    {
        /// <summary>
        /// 数据值(还原后的数据值)
        /// </summary>
        public List<int> Data { get; set; } = new List<int>();

        /// <summary>
        /// These caches are filled on first read and never cleared, so later changes to Data or
        /// RegArea are not picked up.
        /// </summary>
        private List<short> _short;

        private List<int> _int32;

        private List<long> _int64;

        private string _errorMsg;
        private List<byte> _messageBody = new List<byte>();

        /// <summary>
        /// Only Protocol and RegArea are set here; Log must be assigned separately before ErrorMsg
        /// is set while the device is connected.
        /// </summary>
        public BaseMessage(BaseDevice protocol, RegArea regArea)
        {
            Protocol = protocol;
            RegArea = regArea;
        }

        /// <summary>协议日志</summary>
        public ILog Log { get; set; }

        public Dictionary<string, RegInfo> ChildRegs { get; set; }

        public RegArea RegArea { get; set; }

        /// <summary>
        /// Called by the MessageBody setter with each non-empty frame; whatever it throws ends up
        /// in ErrorMsg.
        /// </summary>
        public abstract void Decoding(List<byte> responseMsg);

        /// <summary>
        /// 以short形式解释数据
        /// </summary>
        public virtual List<short> Short
        {
            get
            {
                /// 返回数据要假设为short类型
                if (_short == null)
                {
                    var tmpShort = new List<short>();
                    // Byte layout: each Data entry is one byte. The index moves by one, so each
                    // entry forms a value together with the entry after it. The last entry has no
                    // successor and is cast on its own.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutByte)
                    {
                        for (var i = 0; i < Data.Count; i++)
                        {
                            // If TowByteSeq is neither BA nor AB, no value is added for the entry.
                            if (RegArea.TowByteSeq == TowByteSeq.BA)
                            {
                                /// 先低 后高 要把数据位置换下
                                if (i + 1 < Data.Count)
                                {
                                    // For BA the later entry is the high byte, so Data [0x34,
                                    // 0x12] gives 0x1234. GetBytes followed by ToInt16 at offset 0
                                    // keeps the low 16 bits, so values above 0x7FFF become
                                    // negative.
                                    byte[] shortarry = System.BitConverter.GetBytes((Data[i + 1] << 8) + Data[i]);
                                    tmpShort.Add(System.BitConverter.ToInt16(shortarry, 0));
                                }
                                else
                                {
                                    tmpShort.Add((short)Data[i]);
                                }
                            }

                            if (RegArea.TowByteSeq == TowByteSeq.AB)
                            {
                                /// 先高 后低 正常
                                if (i + 1 < Data.Count)
                                {
                                    // For AB the earlier entry is the high byte, so the same
                                    // [0x34, 0x12] gives 0x3412.
                                    byte[] shortarry = System.BitConverter.GetBytes((Data[i] << 8) + Data[i + 1]);
                                    tmpShort.Add(System.BitConverter.ToInt16(shortarry, 0));
                                }
                                else
                                {
                                    tmpShort.Add((short)Data[i]);
                                }
                            }
                        }
                    }
                    // Each entry already holds one register and is cast to short, truncating to 16
                    // bits; any other layout leaves the list empty.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt16)
                    {
                        Data.ForEach(t => tmpShort.Add((short)t));
                    }
                    _short = tmpShort;
                }
                return _short;
            }
        }

        /// <summary>
        /// 以int形式解释数据
        /// </summary>
        public virtual List<int> Int32
        {
            get
            {
                ///个数
                if (_int32 == null)
                {
                    // The distance in Short between the two halves of an int, found as 16 divided
                    // by the numeric value of AddressWidth.
                    int count = 16 / (int)RegArea.AddressWidth;

                    List<int> tmpInt32 = new List<int>();
                    // Short[i] is paired with Short[i + count]; an index that has no partner that
                    // far ahead is widened on its own.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt16 || RegArea.AddressWidth == AddressWidth.AddressLayoutByte)
                    {
                        /// 2个short组成一个int
                        /// 又分为前后
                        for (int i = 0; i < this.Short.Count; i++)
                        {
                            if (RegArea.FourByteSeq == FourByteSeq.CDAB)
                            {
                                /// 转化时候按照前面的数据为低位，后面的数据为高位
                                if (i + count < this.Short.Count)
                                {
                                    /// 前面的数据为低位，后面的数据为高位
                                    var shortarry = System.BitConverter.GetBytes(Short[i]);
                                    // On a little-endian host Short[i] is the low word, so
                                    // Short[i] = 1 and Short[i + count] = 2 give 0x00020001.
                                    shortarry = shortarry.Concat(System.BitConverter.GetBytes(Short[i + count])).ToArray();
                                    tmpInt32.Add(System.BitConverter.ToInt32(shortarry, 0));
                                }
                                else
                                {
                                    tmpInt32.Add((int)Short[i]);
                                }
                            }
                            else if (RegArea.FourByteSeq == FourByteSeq.ABCD)
                            {
                                ///按照前面的数据为高位，后面的数据为低位
                                if (i + count < this.Short.Count)
                                {
                                    // The halves are swapped, so the same pair gives 0x00010002;
                                    // any other FourByteSeq adds nothing.
                                    var shortarry = System.BitConverter.GetBytes(Short[i + count]);
                                    shortarry = shortarry.Concat(System.BitConverter.GetBytes(Short[i])).ToArray();
                                    tmpInt32.Add(System.BitConverter.ToInt32(shortarry, 0));
                                }
                                else
                                {
                                    tmpInt32.Add((int)Short[i]);
                                }
                            }
                        }
                    }
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt32)
                    {
                        for (int i = 0; i < Data.Count; i++)
                        {
                            tmpInt32.Add(Data[i]);
                        }
                    }
                    this._int32 = tmpInt32;
                }
                return this._int32;
            }
            // Assignments are discarded.
            set
            {
            }
        }

        /// <summary>
        /// 以long形式解释信息
        /// </summary>
        public virtual List<long> Int64
        {
            get
            {
                ///个数
                if (_int64 == null)
                {
                    /// 8个字节
                    int count = 64 / (int)RegArea.AddressWidth;
                    /// 每个Data的int占有的字节
                    int countData = (int)RegArea.AddressWidth / 8;

                    // count is the number of Data entries that make up 64 bits, and countData is
                    // the number of low-order bytes taken from each entry; both come from the
                    // numeric value of AddressWidth.
                    List<long> tmpLongs = new List<long>();
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutByte || RegArea.AddressWidth == AddressWidth.AddressLayoutInt16 || RegArea.AddressWidth == AddressWidth.AddressLayoutInt32)
                    {
                        // A value starts at every index and takes up to count entries; near the
                        // end fewer remain, and the gap is zero-padded to eight bytes.
                        for (int i = 0; i < Data.Count; i++)
                        {
                            /// 1 将数据按照8字节的大小合并
                            List<byte> datebytes = new List<byte>();
                            /// 取出8个字节的数据出来
                            for (int p = 0; p < count; p++)
                            {
                                if (i + p < Data.Count)
                                {
                                    datebytes.AddRange(System.BitConverter.GetBytes(Data[i + p]).Take(countData));
                                }
                            }
                            var dateLen = datebytes.Count;
                            for (var j = 0; j < (8 - dateLen); j++)
                            {
                                datebytes.Add(0);
                            }
                            /// ABCDEFGH低位在前
                            if (RegArea.OCTByteSeq == OCTByteSeq.ABCDEFGH)
                            {
                                // The first collected byte is the least significant, so bytes
                                // [0x01, 0x02] with padding read as 0x0201.
                                tmpLongs.Add(System.BitConverter.ToInt64(datebytes.ToArray(), 0));
                            }
                            else
                            {
                                /// 高位在前
                                datebytes.Reverse();
                                // All eight bytes are reversed, padding included, so [0x01, 0x02]
                                // becomes 0x0102000000000000.
                                tmpLongs.Add(System.BitConverter.ToInt64(datebytes.ToArray(), 0));
                            }
                        }
                    }
                    this._int64 = tmpLongs;
                }
                return this._int64;
            }

            set
            {
            }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                // Logged only while the device's connection state is Connected; a null Protocol or
                // Comm skips logging.
                if (Protocol?.Comm?.ConnectState == ConnectStates.Connected)
                {
                    Log.Info(_errorMsg);
                }
            }
        }

        /// <summary>
        /// 对象的BYTE[]转化为字符串
        /// </summary>
        public string MessageStr { get; protected set; }

        public List<byte> MessageBody
        {
            get => _messageBody;
            set
            {
                try
                {
                    _messageBody = value;
                    // MessageStr is set before Decoding runs, so it holds the text even when
                    // decoding fails. An empty frame still replaces the stored body.
                    if (_messageBody?.Count > 0)
                    {
                        MessageStr = value.ListToString();
                        Decoding(value);
                    }
                    else
                    {
                        ErrorMsg = Protocol.GetType().Name + " " + Protocol.Comm.CommInfo + "收到的数据为空";
                    }
                }
                catch (System.Exception ex)
                {
                    ex.Print();
                    ErrorMsg = ex.Message;
                }
            }
        }

        /// <summary>
        /// 协议数据包（附带帧头帧尾）
        /// </summary>
        public List<byte> DataBody { get; protected set; }

        /// <summary>
        /// Its type name and Comm info appear in error text, and its connection state decides
        /// whether errors are logged.
        /// </summary>
        public BaseDevice Protocol { get; protected set; }

        /// <summary>
        /// 对象的BYTE[]转化为字符串：用于送显上位机数据显示
        /// </summary>
        public string MessageHexStr { get => _messageBody.ByteToHexStr(); }
    }
}
