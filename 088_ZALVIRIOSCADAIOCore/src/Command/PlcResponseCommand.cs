/*
 * Base for decoded PLC responses. Setting MessageBody stores the raw bytes, builds a text form and
 * calls the subclass Decoding, which fills Data. The Short, Int32 and Int64 views then combine the
 * Data entries into wider values, following the register area's address width and byte-order
 * settings. Each view is built once on first access and cached. Later changes to Data or RegArea
 * do not rebuild a view that has already been read. Int64 builds on Int32, and Int32 builds on
 * Short.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    public abstract class PlcResponseCommand
    {
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="responseMsg"></param>
        public abstract void Decoding(List<byte> responseMsg);

        /// <summary>
        /// 原始数据
        /// </summary>
        public List<int> Data { get; set; } = new List<int>();

        /// <summary>
        /// Lazy caches for the Short, Int32 and Int64 views; null means not yet built.
        /// </summary>
        private List<short> _short;
        private List<int> _int32;
        private List<long> _int64;
        private string _errorMsg;
        private List<byte> _messageBody = new List<byte>();

        #region 构造方法
        public PlcResponseCommand(PlcDevice device, RegArea regArea)
        {
            Device = device;
            RegArea = regArea;
        }

        #endregion


        public RegArea RegArea { get; set; }


        /// <summary>
        /// 返回2字节类型（16bit)的数据集合
        /// </summary>
        public List<short> Short
        {
            get
            {
                if (_short == null)
                {
                    List<short> tmpShort = new List<short>();
                    // For byte-wide areas, each index i joins Data[i] with Data[i+1], so N bytes
                    // give N shorts. The last entry has no partner and is cast alone.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutByte)
                    {
                        for (int i = 0; i < Data.Count; i++)
                        {
                            if (RegArea.TowByteSeq == TowByteSeq.BA)   //高位在前
                            {
                                if (i + 1 < Data.Count)
                                {
                                    // BA puts Data[i+1] in the high byte. For example,
                                    // Data[i]=0x34 and Data[i+1]=0x12 give 0x1234. On a
                                    // little-endian host, ToInt16 keeps the low 16 bits of the
                                    // sum.
                                    var bytes = BitConverter.GetBytes((Data[i + 1] << 8) + Data[i]);
                                    tmpShort.Add(BitConverter.ToInt16(bytes, 0));
                                }
                                else
                                {
                                    tmpShort.Add((short)Data[i]);
                                }

                            }
                            if (RegArea.TowByteSeq == TowByteSeq.AB)  //低位在前
                            {
                                if (i + 1 < Data.Count)
                                {
                                    // AB puts Data[i] in the high byte instead. The same pair
                                    // 0x34, 0x12 gives 0x3412.
                                    var bytes = BitConverter.GetBytes((Data[i] << 8) + Data[i + 1]);
                                    tmpShort.Add(BitConverter.ToInt16(bytes, 0));
                                }
                                else
                                {
                                    tmpShort.Add((short)Data[i]);
                                }

                            }
                        }

                    }

                    // 16-bit areas already hold one register per entry, so each value is only
                    // narrowed to short. Other widths leave the list empty.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt16)
                    {
                        Data.ForEach(t => { tmpShort.Add((short)t); });
                    }
                    _short = tmpShort;
                }
                return _short;
            }
        }



        /// <summary>
        /// 返回4字节类型（32bit)的数据集合
        /// </summary>
        public List<int> Int32
        {
            get
            {
                if (_int32 == null)
                {
                    // The distance between the two halves of a value is 16 divided by the address
                    // width's numeric enum value.
                    int gap = 16 / (int)RegArea.AddressWidth;
                    List<int> tmpInt32 = new List<int>();
                    if ((RegArea.AddressWidth == AddressWidth.AddressLayoutInt16) ||
                        (RegArea.AddressWidth == AddressWidth.AddressLayoutByte))
                    {
                        for (int i = 0; i < Short.Count; i++)
                        {
                            // CDAB places Short[i] in the low word and Short[i+gap] in the high
                            // word, because on a little-endian host the first two bytes passed to
                            // ToInt32 are the low bytes. An entry with no partner is sign-extended
                            // on its own.
                            if (RegArea.FourByteSeq == FourByteSeq.CDAB)
                            {
                                if (i + gap < Short.Count)
                                {
                                    var bytes1 = BitConverter.GetBytes(Short[i]);
                                    var bytes2 = BitConverter.GetBytes(Short[i + gap]);
                                    bytes1 = bytes1.Concat(bytes2).ToArray();
                                    tmpInt32.Add(BitConverter.ToInt32(bytes1, 0));
                                }
                                else
                                {
                                    tmpInt32.Add(Short[i]);
                                }
                            }
                            // ABCD swaps the words: Short[i+gap] is low and Short[i] is high.
                            if (RegArea.FourByteSeq == FourByteSeq.ABCD)
                            {
                                if (i + gap < Short.Count)
                                {
                                    var bytes1 = BitConverter.GetBytes(Short[i + gap]);
                                    var bytes2 = BitConverter.GetBytes(Short[i]);
                                    bytes1 = bytes1.Concat(bytes2).ToArray();
                                    tmpInt32.Add(BitConverter.ToInt32(bytes1, 0));
                                }
                                else
                                {
                                    tmpInt32.Add(Short[i]);
                                }
                            }
                        }
                    }

                    // 32-bit areas copy Data unchanged. Areas of any other width give an empty
                    // list.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt32)
                    {
                        for (int i = 0; i < Data.Count; i++)
                        {
                            tmpInt32.Add(Data[i]);
                        }

                    }
                    _int32 = tmpInt32;
                }
                return _int32;
            }
        }


        /// <summary>
        /// 返回8字节类型（64)的数据集合
        /// </summary>
        public List<long> Int64
        {
            get
            {
                if (_int64 == null)
                {
                    // The distance between the 32-bit halves is 32 divided by the width's numeric
                    // enum value. The halves come from the Int32 view, which is already assembled.
                    int gap = 32 / (int)RegArea.AddressWidth;
                    List<long> tmpInt64 = new List<long>();
                    if ((RegArea.AddressWidth == AddressWidth.AddressLayoutByte) ||
                        (RegArea.AddressWidth == AddressWidth.AddressLayoutInt16) ||
                        (RegArea.AddressWidth == AddressWidth.AddressLayoutInt32))
                    {
                        // ABCDEFGH puts Int32[i] in the high half and Int32[i+gap] in the low
                        // half. Any other setting reverses this.
                        if (RegArea.OCTByteSeq == OCTByteSeq.ABCDEFGH)
                        {
                            for (int i = 0; i < Int32.Count; i++)
                            {
                                byte[] bytes = new byte[4];
                                if ((i + gap) < Int32.Count)
                                {
                                    bytes = BitConverter.GetBytes(Int32[i + gap]);
                                    bytes = bytes.Concat(BitConverter.GetBytes(Int32[i])).ToArray();
                                }
                                else
                                {
                                    // An entry with no partner gets four zero bytes as its high
                                    // half, so a negative 32-bit value becomes a positive 64-bit
                                    // one.
                                    bytes = BitConverter.GetBytes(Int32[i]);
                                    bytes = bytes.Concat(new byte[4]).ToArray();
                                }
                                tmpInt64.Add(BitConverter.ToInt64(bytes, 0));
                            }
                        }
                        else
                        {
                            for (int i = 0; i < Int32.Count; i++)
                            {
                                byte[] bytes = new byte[4];
                                if ((i + gap) < Int32.Count)
                                {
                                    bytes = BitConverter.GetBytes(Int32[i]);
                                    bytes = bytes.Concat(BitConverter.GetBytes(Int32[i + gap])).ToArray();
                                }
                                else
                                {
                                    bytes = BitConverter.GetBytes(Int32[i]);
                                    bytes = bytes.Concat(new byte[4]).ToArray();
                                }
                                tmpInt64.Add(BitConverter.ToInt64(bytes, 0));
                            }
                        }
                    }
                    _int64 = tmpInt64;
                }
                return _int64;
            }
        }

        #region 公共成员

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg { get { return _errorMsg; } set { _errorMsg = value; } }

        /// <summary>
        /// 响报文字符串
        /// </summary>
        public string MessageStr { get; protected set; }

        /// <summary>
        /// 响应报文字节数组
        /// </summary>
        public List<byte> MessageBody
        {
            get
            {
                return _messageBody;
            }
            set
            {
                // An empty body records an error text instead of decoding. An exception from
                // Decoding, or a null value, is printed and its message stored in ErrorMsg rather
                // than thrown to the caller.
                try
                {
                    _messageBody = value;
                    if (_messageBody.Count > 0)
                    {
                        MessageStr = ExTool.ExTool.ListToString(value);
                        // Decoding runs after MessageStr is set, so a subclass can read the text
                        // form while it decodes.
                        this.Decoding(value);
                    }
                    else
                    {
                        ErrorMsg = $"{this.Device.GetType().Name}收到的数据为空";
                    }
                }
                catch (Exception ex)
                {
                    ExTool.ExTool.Print(ex);
                    ErrorMsg = ex.Message;
                }
            }
        }
        /// <summary>
        /// 响应报文中数据区
        /// </summary>
        public List<byte> DataBody { get; protected set; }

        /// <summary>
        /// 主机
        /// </summary>
        public PlcDevice Device { get; protected set; }

        public string MessageHexStr
        {
            get
            {
                return ExTool.ExTool.ByteToHexStr(this.MessageBody);
            }
        }
        #endregion
    }



}
