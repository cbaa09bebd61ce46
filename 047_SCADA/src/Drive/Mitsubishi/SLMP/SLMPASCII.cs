/*
 * Speaks the ASCII form of SLMP/MC 3E by reusing the binary driver's setup and swapping in an
 * ASCII command class and reply class. CreateCmd builds an SLMPASCIICmd. SendCmd encodes it, sends
 * it over the channel under a lock and stores the raw reply. SLMPASCIIMessage.Decoding then checks
 * the reply subheader and end code before it hands the data characters to the common decoder.
 * Every frame field is hex text, so counts and addresses are written in formats such as X4 and X6.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Mitsubishi.SLMP
{
    /// <summary>
    /// 设备类协议类
    /// 命令结构 ：消息标识(4byte)+DataLength(4byte[Header + End])+Header(10byte)+Data+end(4byte)
    /// 响应消息：消息标识(消息标识)+DataLength(4byte)+Header(di0)+Data
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱 SLMP/MC3E(ASCII)")]
    [Description("此协议支持 三菱 SLMP/MC3E(ASCII),三菱FX5U")]
    public class SLMPASCII : SLMPBin
    {
        public SLMPASCII(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {

        }
        public SLMPASCII(Comm.IComm comm, int address) : base(comm, address)
        {
            CodeType = CodeType.ASCII;
            RegAreas.ForEach(s =>
            {
                // The per-read count of every area is halved by integer division, so 960 becomes
                // 480 and an odd count rounds down.
                s.OnceReadCnt /= 2;
            });
        }

        protected override BaseCmd CreateCmd(RegArea area, int address, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            SLMPASCIICmd cmd = new SLMPASCIICmd()
            {
                DataDirect = DataDirect,
                RegArea = area,
                Address = address,
                DataLength = DataLength
            };
            return cmd;
        }
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            SLMPASCIIMessage message = new SLMPASCIIMessage(this, cmd.RegArea)
            {
                Log = Log
            };
            // With no channel, the message comes back with ErrorMsg set and nothing is sent.
            if (Comm == null)
            {
                message.ErrorMsg = "通信通道不能为空";
                return message;
            }
            // Locking the channel object keeps each request together with its reply when several
            // callers share one Comm.
            lock (Comm)
            {
                try
                {
                    //read        5000 00FF03FF00 00180010 0401 0000 D** 000000 0001
                    //write       5000 00FF03FF00 00180010 1401 0000 D** 000000 00010078
                    var responseBody = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength)
                    {
                        Length = 18,
                        ComputeLengthFromData = (datas) =>
                        {
                            // The callback reads reply characters 14–17, after the 4-character
                            // subheader and 10 route characters, as a hex number; for example,
                            // 000C gives 12.
                            return System.Convert.ToInt32(System.Text.Encoding.ASCII.GetString(datas.Skip(14).Take(4).ToArray()), 16);
                        }
                    });
                    if (responseBody?.Count > 0)
                    {
                        message.MessageBody = responseBody;
                    }
                    else
                    {
                        message.ErrorMsg = this.GetType().Name + " 收据包头部长度不足18个字节";
                    }
                }
                catch (Exception ex)
                {
                    message.ErrorMsg = this.GetType().Name + " " + ex.Message;
                }
            }
            return message;
        }
    }
    /// <summary>
    /// 设备类协议命令帧
    /// </summary>
    internal class SLMPASCIICmd : SLMPBinCmd
    {
        public override List<byte> Encoding()
        {
            // A read frame is returned from cache after its first encoding. A write frame is
            // rebuilt on every call because its data can change.
            if (IsCoded && DataDirect == DataDirect.Read) return SendByte;
            // The prefix holds 14 characters of subheader and route, followed by four placeholder
            // characters at offsets 14–17 that are later replaced with the content length.
            string body = "500000FF03FF000000"; //固定前缀
            string content = "0000";
            // The leading 0000 is the monitoring timer, and 0401 and 1401 are the SLMP batch read
            // and batch write commands.
            content += DataDirect == DataDirect.Read ? "0401" : "1401";
            //寻址方式
            switch (RegArea.AddressWidth)
            {
                // Half-byte areas use subcommand 0001 (bit units), the listed widths use 0000
                // (word units), and any other width throws.
                case AddressWidth.AddressLayoutHalfByte:
                    content += "0001";
                    break;
                case AddressWidth.AddressLayoutInt16:
                case AddressWidth.AddressLayoutBit:
                case AddressWidth.AddressLayoutByte:
                case AddressWidth.AddressLayoutInt32:
                    content += "0000";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();

            }

            // The device code is the first two characters of the area name, padded with *, so D
            // becomes D* and SM stays SM.
            content += (RegArea.AreaName + "**").Substring(0, 2);

            int start = RegRange.Min;
            if (RegArea.RegDataType == RegDataType.Bit && DataDirect == DataDirect.Read)
            {
                // Bit reads start on a 16-point boundary and cover whole blocks of 16, overwriting
                // DataLength from CreateCmd. For Min 21 and Max 40, the start is 16 and the 25
                // points round up to 32.
                start = start - start % 16;
                DataLength = (int)Math.Ceiling((RegRange.Max-start+1)*1d / 16)*16;
            }

            if (RegArea.AddressType == AddressType.DEC)
            {
                // The start address always takes six characters, whether decimal, left-padded
                // octal or hex.
                content += start.ToString("D6");
            }
            else if (RegArea.AddressType == AddressType.OCT)
            {
                string oct = "000000" + start.IntToOct();
                content += oct.Substring(oct.Length - 6);
            }
            else if (RegArea.AddressType == AddressType.HEX)
            {
                content += start.ToString("X6");
            }
            // The point count takes four hex characters, so 32 becomes 0020.
            content += DataLength.ToString("X4");
            if (DataDirect == DataDirect.Write)
            {
                if (WriteParams?.Count > 0)
                {
                    switch (RegArea.RegDataType)
                    {
                        case RegDataType.Bit:
                            for (int i = 0; i < WriteParams?.Count; i++)
                            {
                                // Each bit value is one hex character and each word is four, in
                                // the order of WriteParams.
                                content += WriteParams[i].ToString("X1");
                            }
                            break;
                        case RegDataType.Byte: break;
                        case RegDataType.Word:
                            foreach (var item in WriteParams)
                            {
                                content += item.ToString("X4");
                            }
                            break;
                        case RegDataType.DoubleWord:
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A write with no data throws instead of sending a frame.
                    throw new Exception("写指令没有要写入的数据");
                }
            }
            body = body.Remove(14,4);
            // The length field counts the content characters. A D read has 4+4+4+2+6+4=24
            // characters, which gives 0018.
            body = body.Insert(14, content.Length.ToString("X4"));
            body += content;
            // The hex text is sent as ASCII bytes and kept in SendByte for reuse.
            SendByte = System.Text.Encoding.ASCII.GetBytes(body).ToList();
            return SendByte;
        }
    }



    /// <summary>
    /// 响应消息：
    /// 消息标识(消息标识)+DataLength(4byte)+Header(di0)+Data
    /// </summary>
    internal class SLMPASCIIMessage : BaseMessage
    {
        public SLMPASCIIMessage(BaseProtocol Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }
        /// <summary>
        /// 解析响应的数据
        /// </summary>
        public override void Decoding(List<byte> ResponseMsg)
        {
            //解码出实际数据
            try
            {
                if (MessageBody?.Count > 0)
                {
                    // A good reply starts with D and has end code 0000 at characters 18–21, so the
                    // data starts at 22. Any other end code sets ErrorMsg and leaves Data
                    // unassigned.
                    if (MessageStr[0] == 'D' && Convert.ToInt32(MessageStr.Substring(18, 4), 16) == 0)
                    {
                        DataBody = ResponseMsg.SubBody(22, int.MaxValue);
                        Data = MsgExtersion.Decoding(DataBody, this.Protocol, RegArea);
                    }
                    else
                    {
                        ErrorMsg = string.Format("{0}响应结果中有错误", GetType());
                    }
                }
                else
                {
                    ErrorMsg = string.Format("{0}数据长度小于0", GetType());
                }
            }
            catch (Exception ex)
            {
                // Parse failures, such as a reply too short for Substring, go to ErrorMsg and the
                // log instead of propagating.
                ErrorMsg = ex.Message;
                Log?.Error(ex);
            }
        }
    }
}
