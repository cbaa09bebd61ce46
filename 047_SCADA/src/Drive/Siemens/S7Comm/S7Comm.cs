using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SCADA.Comm;

namespace SCADA.Drive.Siemens.S7Comm
{
    /// <summary>
    /// S7Comm TCP 通信协议，主要用于S7-200SMART系列PLC 
    /// </summary>
    [DisplayName("西门子S7Comm TCP")]
    [Description("")]
    public abstract class S7Comm : BaseS7_200
    {
        public S7Comm(IComm CommWay, int Address) : base(CommWay, Address)
        {
            TargetDevice = "S7-200 Smart Tcp";
            DeviceAddress = Address;
            this.CodeType = CodeType.Bin;
        }

        /// <summary>
        /// Sends a COTP connection request only while not connected. Once connected, later calls
        /// return true without network traffic.
        /// </summary>
        private bool Handshake()
        {
            if (this.ConnectState != ConnectStates.Connected)
            {
                bool isSucceed = false;
                TPKT tPKT = new TPKT();
                COTP cOTP = new COTP
                {
                    PDUType = PDUType.CR
                };
                cOTP.Destination = 0x0000;
                cOTP.Source = 0x0001;
                cOTP.Parameters.Add(new COTPParameter()
                {
                    Code = 0xc0,
                    Parameters = new List<byte>()
                    {
                        0x0a,
                    }
                });
                cOTP.Parameters.Add(new COTPParameter()
                {
                    Code = 0xc1,
                    Parameters = new List<byte>()
                    {
                        0x02,
                        0x01,
                    }
                });
                cOTP.Parameters.Add(new COTPParameter()
                {
                    Code = 0xc2,
                    Parameters = new List<byte>()
                    {
                        0x02,
                        0x01,
                    }
                });
                // The COTP encoder puts its own length byte in front. Here: type 1 + dest 2 + src
                // 2 + flags 1 + parameters (3 + 4 + 4) = 17, so the block is 18 bytes and the TPKT
                // length is 22.
                List<byte> cOTPByte = cOTP.Encoding();
                // The TPKT length counts the whole frame, including its own 4 header bytes.
                tPKT.Length = cOTPByte.Count + 0x04;
                List<byte> sendByte = new List<byte>();
                sendByte.AddRange(tPKT.Encoding());
                sendByte.AddRange(cOTPByte);
                // The same Comm object is locked by SendCmd, so a handshake and a command never
                // interleave on the wire.
                lock (this.Comm)
                {
                    // Reads the 4-byte TPKT header plus the COTP length byte at index 4, then that
                    // many more bytes. Index 5 is therefore the COTP PDU type of the reply.
                    List<byte> receiveMsg = this.Comm.ReadBytes(sendByte, new ResponseInfo(ResponseType.LengthAndUnknownLength)
                    {
                        Length = 5,
                        ComputeLengthFromData = (datas) => datas[4]
                    });
                    // 0xd0 is the COTP connection-confirm PDU type. Any other reply leaves the
                    // state Disconnect, so the next call tries the handshake again.
                    if (receiveMsg[5] == 0xd0)
                    {
                        isSucceed = true;
                    }
                    else
                    {
                        ScadaExtersion.PrintDebugLine(this.GetType().Name + " 在握手是没有收到正确的确认信号");
                    }
                }

                // The state is set from the reply only. An exception from ReadBytes skips this
                // line, leaving the state unchanged.
                ConnectState = isSucceed ? ConnectStates.Connected : ConnectStates.Disconnect;
                return isSucceed;
            }
            else
            {
                return true;
            }
        }

        private S7CommCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 0x01)
        {
            S7CommCmd cmd = new S7CommCmd()
            {
                DeviceAddress = this.DeviceAddress,
                DataDirect = DataDirect,
                RegArea = this.GetRegArea(TagExtersion.AreaParse(RegName)),
                Address = TagExtersion.AddrParse(RegName, AddressType.DEC),
                DataLength = DataLength,
                S7Type = this.S7Type,
            };

            return cmd;
        }


        //================== 具体读取命令 ========================
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            try
            {
                if (this.Handshake())
                {
                    // Bit areas are read as whole bytes covering the bit range. Other areas are
                    // read in units of the area width.
                    RegArea area = this.GetRegArea(TagExtersion.AreaParse(regNameRange));
                    S7CommCmd cmd = null;
                    RegRange range = null;
                    switch (area.AddressWidth)
                    {
                        case AddressWidth.AddressLayoutBit:
                            S7BitRegRange bitRange = S7Extersions.S7BitRegRangeParse(regNameRange);
                            // Byte count = last byte - first byte + 1. Example: bits 2.3..4.1 span
                            // bytes 2..4, so 3 bytes.
                            cmd = CreateCmd(area.AreaName + "B" + bitRange.StartReg.ByteAddr.ToString(), DataLength: (bitRange.EndReg.ByteAddr - bitRange.StartReg.ByteAddr + 1));
                            range = new RegRange(bitRange.StartAddr, bitRange.EndAddr);
                            break;
                        default:
                            range = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                            if (area.AddressWidth == AddressWidth.AddressLayoutInt16)
                            {
                                // For 16-bit areas an odd Max-Min is widened by one, so the range
                                // covers whole words.
                                if ((range.Max - range.Min) % 2 != 0)
                                {
                                    range = new RegRange(range.Min, range.Max + 1);
                                }
                            }
                            int aw = (int)area.AddressWidth;
                            // length = RangeLength / (width/8), plus width/8 more when a remainder
                            // is left. Example for a 16-bit area with RangeLength 5: 5/2 = 2,
                            // remainder 1, so length = 2 + 2 = 4.
                            int length = range.RangeLength / (aw / 8) + ((range.RangeLength % (aw / 8)) == 0 ? 0 : (aw / 8));
                            // For AIW/AQW the command address is Min*2, so the word index becomes
                            // a byte address.
                            if (area.AreaName == "AIW" || area.AreaName == "AQW")
                                cmd = CreateCmd(area.AreaName + (range.Min * 2).ToString(), DataLength: length);
                            else
                                cmd = CreateCmd(regNameRange, DataLength: length);
                            break;
                    }


                    var msg = SendCmd(cmd) as S7CommMessage;
                    Dictionary<string, RegInfo> results = new Dictionary<string, RegInfo>();
                    // Any error, from sending or decoding, gives an empty dictionary, as does an
                    // exception or a failed handshake.
                    if (msg.ErrorMsg == null)
                    {
                        return LoadRegs(range, area, msg as S7CommMessage);
                    }
                    return results;
                }
            }
            catch (Exception e)
            {
                this.Log?.Error(e);
            }
            return new Dictionary<string, RegInfo>();
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // WriteReg does not call Handshake. It expects an earlier read to have connected.
            var area = GetRegArea(TagExtersion.AreaParse(regName));
            int addr;
            // For bit areas StartAddress from S7BitRegParse is used as the address; other areas
            // use the decimal address.
            if (area.AddressWidth == AddressWidth.AddressLayoutBit)
                addr = S7Extersions.S7BitRegParse(regName).StartAddress;
            else
                addr = TagExtersion.AddrParse(regName, AddressType.DEC);

            // DataLength is the count of values. Each value is then encoded at the area's own
            // width.
            S7CommCmd cmd = CreateCmd(area.AreaName + addr.ToString(), DataDirect.Write, DataLength: @params.Length);
            cmd.WriteParams = @params.ToList();
            var v = SendWriteCmd(cmd);
            return v;
        }


        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            S7CommMessage response = new S7CommMessage(this, cmd.RegArea.ParentRegArea)
            {
                Log = this.Log
            };

            lock (this.Comm)
            {
                List<byte> mb;
                try
                {
                    // Reads the 4-byte TPKT header, then the rest of the frame. The big-endian
                    // total length in bytes 2-3 includes those 4 header bytes. Example: 0x00 0x1b
                    // means 27 - 4 = 23 more bytes.
                    mb = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength)
                    {
                        Length = 4,
                        ComputeLengthFromData = (datas) => (datas[2] << 8) + datas[3] - 4
                    });


                    // A null or empty reply is turned into an error message rather than an
                    // exception.
                    if (mb?.Count > 0)
                    {
                        response.MessageBody = mb;
                    }
                    else
                    {
                        response.ErrorMsg = this.GetType().Name + " TPKT 接收不正确";
                    }
                }
                catch (Exception e)
                {
                    this.Log?.Error(e);
                    response.ErrorMsg = e.Message;
                }
                // The sleep stays inside the lock, so every frame sent on this Comm, from any
                // caller, is followed by at least MinInterval.
                Thread.Sleep(this.Comm.MinInterval);
            }
            return response;
        }
    }

    internal class S7CommCmd : BaseCmd
    {
        internal TPKT TPKT { get; set; } = new TPKT();

        /// <summary>
        /// COTP data TPDU header: length 2, type 0xF0 (DT) and 0x80 (last-data-unit flag). This is
        /// the fixed 3-byte prefix of every S7 frame after connection.
        /// </summary>
        internal List<byte> COTPByte { get; set; } = new List<byte>() { 0x02, 0xF0, 0x80 };

        internal S7CommBody S7CommBody { get; set; } =
            new S7CommBody()
            {
                Header = new S7CommCmdHeader(),
                Parameter = new S7CommParameter()
            };

        internal S7Type S7Type { get; set; }

        internal int DBNo { get; set; }

        public override List<byte> Encoding()
        {
            // A read command is encoded once and its bytes reused on later sends. A write is built
            // again on every call.
            if (IsCoded && DataDirect == DataDirect.Read)
            {
                return this.SendByte;
            }
            else
            {
                this.S7CommBody.Parameter.FunctionCode = FunctionCode.Read;
                this.S7CommBody.Parameter.S7CommParameterItems = new List<BaseS7CommParameterItem>();
                var s7Item = new S7CommParameterItem()
                {
                    RegArea = this.RegArea.ParentRegArea,
                    StartAddress = Address,
                    RequestedDataLength = DataLength,
                    DBNumber = DBNo
                };
                if (DataDirect == DataDirect.Read)
                {
                    // Area is taken by parsing the parent area name as an S7AddressType. A name
                    // with no matching enum member throws here.
                    s7Item.Area = (S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.ParentRegArea.AreaName);
                    this.S7CommBody.Parameter.S7CommParameterItems.Add((BaseS7CommParameterItem)s7Item);
                }
                else if (DataDirect == DataDirect.Write)
                {
                    // For writes the item uses the area itself, not its parent, so its width and
                    // name decide the transport size.
                    s7Item.RegArea = this.RegArea;
                    s7Item.Area = (S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.ParentRegArea.AreaName);

                    this.S7CommBody.Parameter.S7CommParameterItems.Add((BaseS7CommParameterItem)s7Item);

                    this.S7CommBody.Parameter.FunctionCode = FunctionCode.Write;
                    S7CommDataItem w1 = new S7CommDataItem();

                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        // Transport size 0x03 marks bit data; otherwise the item default 0x04
                        // (bytes/words) stays.
                        w1.TransportSize = 0x03;
                    }

                    List<byte> datas = new List<byte>();
                    foreach (int v in this.WriteParams)
                    {
                        // Timer and counter values are written as a zero byte followed by the
                        // value in big-endian order.
                        if (RegArea.ParentRegArea.AreaName == "C" || RegArea.ParentRegArea.AreaName == "T")
                        {
                            //计数器和定时器
                            List<byte> vb = new List<byte>();
                            if (RegArea.AreaName == "T")
                            {
                                // T writes a 4-byte int and C a 2-byte short. Example: C value 5
                                // becomes 00 00 05.
                                vb = BitConverter.GetBytes(v).Reverse().ToList();//域读时的结果与CT读取是顺序是相反的
                            }
                            else
                            {
                                vb = BitConverter.GetBytes((short)v).Reverse().ToList();//域读时的结果与CT读取是顺序是相反的
                            }
                            vb.Insert(0, 0x00);
                            datas.AddRange(vb);
                        }
                        else
                        {
                            switch (this.RegArea.AddressWidth)
                            {
                                case AddressWidth.AddressLayoutBit: datas.Add((byte)v); break;
                                case AddressWidth.AddressLayoutByte: datas.Add((byte)v); break;
                                case AddressWidth.AddressLayoutInt16: datas.AddRange(BitConverter.GetBytes((short)v).Reverse()); break;
                                case AddressWidth.AddressLayoutInt32: datas.AddRange(BitConverter.GetBytes(v).Reverse()); break;
                            }
                        }
                    }
                    w1.Data = datas;
                    // The data length is in bits for byte-oriented data, and equals the byte count
                    // for bit data. Example: 2 bytes of word data give 16.
                    if (RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        w1.Length = w1.Data.Count;
                    }
                    else
                    {
                        w1.Length = w1.Data.Count * 8;
                    }

                    this.S7CommBody.DataItems.Add(w1);
                }


                List<byte> sendByte = new List<byte>();
                List<byte> s7Byte = S7CommBody.Encoding();
                // TPKT length = 4 + 3 COTP bytes + S7 body. Example: a 12-byte body gives 19.
                this.TPKT.Length = COTPByte.Count + s7Byte.Count + 0x04;
                sendByte.AddRange(TPKT.Encoding());
                sendByte.AddRange(COTPByte);
                sendByte.AddRange(s7Byte);
                this.SendByte = sendByte;
                this.IsCoded = true;
                return this.SendByte;
            }
        }
        public S7CommCmd()
        {
        }
    }

    internal class S7CommBody
    {
        public S7CommCmdHeader Header { get; set; }
        public S7CommParameter Parameter { get; set; }
        public List<S7CommDataItem> DataItems { get; set; } = new List<S7CommDataItem>();

        public List<byte> Encoding()
        {
            List<byte> sendByte = new List<byte>();
            List<byte> parameter = Parameter.Encoding();
            // ParameterLength and DataLength must be set before Header.Encoding runs, so the
            // parameter and data parts are encoded first.
            Header.ParameterLength = parameter.Count;

            List<byte> dataByte = new List<byte>();
            this.DataItems.ForEach(t =>
            {
                dataByte.AddRange(t.Encoding());
            });
            Header.DataLength = dataByte.Count;
            sendByte.AddRange(Header.Encoding());
            sendByte.AddRange(parameter);
            sendByte.AddRange(dataByte);

            return sendByte;
        }
        public S7CommBody()
        {
        }
    }

    /// <summary>
    /// The 10-byte S7 request header. 0x32 is the protocol id and ROSCTR 0x01 a job request. All
    /// 16-bit fields are written big-endian.
    /// </summary>
    internal class S7CommCmdHeader
    {
        public byte ProtocolID { get; set; } = 0x32;
        public byte ROSCTR { get; set; } = 0x01;
        public int RedundancyIdentification { get; set; } = 0x0000;
        public int ProtocolDataUnit { get; set; } = 0x0003;
        public int ParameterLength { get; set; } = 0;
        public int DataLength { get; set; } = 0;

        public List<byte> Encoding()
        {
            List<byte> resultByte = new List<byte>()
            {
                ProtocolID ,
                ROSCTR ,
            };
            resultByte.AddRange(BitConverter.GetBytes((short)RedundancyIdentification).Reverse());
            resultByte.AddRange(BitConverter.GetBytes((short)ProtocolDataUnit).Reverse());
            resultByte.AddRange(BitConverter.GetBytes((short)ParameterLength).Reverse());
            resultByte.AddRange(BitConverter.GetBytes((short)DataLength).Reverse());
            return resultByte;
        }
        public S7CommCmdHeader()
        {
        }
    }

    internal class S7CommParameter
    {

        public List<byte> Encoding()
        {
            List<byte> paraByte =
            new List<byte>()
            {
                (byte)this.FunctionCode,
                this.ItemCount,
            };

            this.S7CommParameterItems.ForEach(t =>
            {
                paraByte.AddRange(t.Encoding());
            });


            return paraByte;
        }
        public FunctionCode FunctionCode { get; set; } = FunctionCode.Read;
        /// <summary>
        /// The item count is derived from the list, so it always matches the items encoded.
        /// </summary>
        public byte ItemCount => (byte)this.S7CommParameterItems.Count;
        public List<BaseS7CommParameterItem> S7CommParameterItems { get; set; } = new List<BaseS7CommParameterItem>();
        public S7CommParameter()
        {
        }
    }

    internal abstract class BaseS7CommParameterItem
    {

        /// <summary>
        /// Every item starts with 0x12 and a length byte that counts the bytes after it.
        /// </summary>
        public const byte VariableSpecification = 0x12;

        protected byte Lofas
        {
            get;
            set;
        }

        public abstract List<byte> Encoding();
        protected BaseS7CommParameterItem()
        {
        }
    }

    internal class S7CommParameterItem : BaseS7CommParameterItem
    {
        public SyntaxID SyntaxID = SyntaxID.S7ANY;
        public byte TransportSize = 0x02;

        public RegArea RegArea { get; set; }
        public S7AddressType Area { get; set; }
        public int RequestedDataLength { get; set; } = 1;
        public int DBNumber { get; set; } = 0;
        public int StartAddress { get; set; }


        public override List<byte> Encoding()
        {
            // For timers and counters the transport size is the area code itself, and the address
            // is the plain element number without the bit scaling.
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                TransportSize = (byte)(S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.AreaName, true);
            }
            else
            {
                if (RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    TransportSize = 0x01;
                else
                    TransportSize = 0x02;
            }


            List<byte> paraItem = new List<byte>()
            {
                (byte)this.SyntaxID,
                TransportSize
            };



            int byteAddress;
            //特殊处理
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                byteAddress = StartAddress;
            }
            else
            {
                if (RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    //bit寻址
                    this.RequestedDataLength = RequestedDataLength;
                    // For bit areas the address width multiplies StartAddress, giving the bit
                    // offset the S7ANY address expects.
                    byteAddress = StartAddress * (int)RegArea.AddressWidth;
                }
                else
                {
                    //Byte寻址
                    this.RequestedDataLength *= ((short)RegArea.AddressWidth / 8);
                    // S7ANY addresses are bit offsets. Example: byte 10 becomes 80 (0x000050).
                    byteAddress = StartAddress * 8;
                }
            }
            paraItem.AddRange(BitConverter.GetBytes((short)this.RequestedDataLength).Reverse());
            paraItem.AddRange(BitConverter.GetBytes((short)this.DBNumber).Reverse());
            paraItem.Add((byte)this.Area);
            var bt = BitConverter.GetBytes(byteAddress).ToList();
            bt.Reverse();
            // After reversing to big-endian, dropping the top byte leaves the 24-bit address.
            // Addresses at or above 2^24 lose their high bits.
            bt.RemoveAt(0);
            paraItem.AddRange(bt);
            // Lofas is the byte count after the length byte. For an S7ANY item it is 10, so the
            // item is 12 bytes.
            Lofas = (byte)paraItem.Count();
            paraItem.Insert(0, Lofas);
            paraItem.Insert(0, VariableSpecification);
            return paraItem;
        }
    }

    internal class S7NCKParameterItem : BaseS7CommParameterItem
    {
        public SyntaxID SyntaxID = SyntaxID.NCK;

        public NckArea Area { get; set; } = NckArea.N;
        public byte NckUnit { get; set; } = 0x01;
        public short NCKColumnNumber { get; set; }
        public short NCKLineNumber { get; set; }
        public NCKModule NCKModule { get; set; }
        public byte NCKLineCount { get; set; }


        public override List<byte> Encoding()
        {
            List<byte> paraItem = new List<byte>()
            {
                (byte)this.SyntaxID,
                (byte)((byte)this.Area << 5 | this.NckUnit)
            };

            paraItem.AddRange(BitConverter.GetBytes(this.NCKColumnNumber).Reverse());
            paraItem.AddRange(BitConverter.GetBytes(this.NCKLineNumber).Reverse());
            paraItem.Add((byte)this.NCKModule);
            paraItem.Add(NCKLineCount);
            Lofas = (byte)paraItem.Count();
            paraItem.Insert(0, Lofas);
            paraItem.Insert(0, VariableSpecification);
            return paraItem;
        }
    }

    internal class S7CommDataItem
    {
        public byte TransportSize { get; set; } = 0x04;
        public byte ReturnCode { get; set; }
        public int Length { get; set; }
        public List<byte> Data { get; set; }
        public List<byte> Encoding()
        {
            List<byte> encodingByte = new List<byte>
            {
                this.ReturnCode,
                this.TransportSize,
            };
            // The length is big-endian 16-bit, and for byte data it holds a bit count.
            encodingByte.AddRange(BitConverter.GetBytes((short)this.Length).Reverse());
            encodingByte.AddRange(this.Data);
            return encodingByte;
        }
        public S7CommDataItem()
        {
        }
    }


    internal class S7CommMessage : BaseMessage
    {
        public S7CommMessage(BaseProtocol protocol, RegArea tagArea) : base(protocol, tagArea)
        {

        }
        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                // The function code of an acknowledgement sits at offset 19: the 4-byte TPKT, the
                // 3-byte COTP data header and the 12-byte ack header come first. 0x04 marks a read
                // reply and 0x05 a write reply.
                if (responseMsg[19] == 0x04)//0x04 代表读取
                {
                    // Offset 21 is the return code of the first data item. 0x0a makes the reply
                    // count as an error, and Data is then left unset.
                    if (responseMsg[21] == 0x0a)
                    {
                        this.ErrorMsg = "读取命令收到的数据为空,地址可能没有定义";
                        return;
                    }
                    // Data starts at 25: return code (21), transport size (22) and a 2-byte length
                    // (23-24) come before it. Only the first item's layout is read here; the whole
                    // rest of the frame is passed to the decoder.
                    DataBody = responseMsg.SubBody(25, int.MaxValue);

                    if (DataBody.Any())
                        Data = S7200Helper.MsgDecoding(this, DataBody);
                    else
                        ErrorMsg = "读取命令收到的数据区长度为零";
                }
                else if (responseMsg[19] == 0x05)//0x05 代表写入
                {
                    // 0xff is the success code for the first written item. Any other value is
                    // reported as the error code.
                    if (responseMsg[21] == 0xff)
                    {
                        return;
                    }
                    ErrorMsg = $"在写入数据时收到的返回结果是失败,错误码是:{responseMsg[21]}";
                }
                else
                {
                    ErrorMsg = "消息中没有找到正确的读写标志";
                }
            }
            catch (Exception e)
            {
                this.Log?.Error(e);
                ErrorMsg = "数据解析时发生错误,错误内容是 " + e.Message;
            }
        }
    }



    #region TPKT 及 COTP
    /// <summary>
    /// RFC1006 服务
    /// </summary>
    internal class TPKT
    {
        public byte Version { get; set; } = 0x03;
        public byte Reserved { get; set; } = 0x00;
        public int Length { get; set; }

        public List<byte> Encoding()
        {
            List<byte> resultBytes =
            new List<byte>()
            {
                this.Version ,
                this.Reserved
            };
            // The length is written as a big-endian 16-bit value, so frames above 32767 bytes do
            // not fit.
            resultBytes.AddRange(BitConverter.GetBytes((short)this.Length).Reverse());

            return resultBytes;

        }

        public TPKT()
        {
        }
    }

    /// <summary>
    /// COTP 服务
    /// </summary>
    internal class COTP
    {
        public PDUType PDUType { get; set; }
        public int Destination { get; set; } = 0x0000;
        public int Source { get; set; } = 0x0001;

        public bool Extended { get; set; } = false;
        public bool NoExplicitFlowControl { get; set; } = false;
        public List<COTPParameter> Parameters { get; set; } = new List<COTPParameter>();

        public List<byte> Encoding()
        {
            List<byte> returmBytes = new List<byte>{
                (byte)this.PDUType,
            };

            returmBytes.AddRange(BitConverter.GetBytes((short)this.Destination).Reverse());
            returmBytes.AddRange(BitConverter.GetBytes((short)this.Source).Reverse());

            // The flags byte puts Extended in bit 4 and NoExplicitFlowControl in bit 0.
            returmBytes.Add(
                (byte)(((Convert.ToInt32(this.Extended)) << 4)
                        + ((Convert.ToInt32(this.NoExplicitFlowControl)))));

            this.Parameters.ForEach(t =>
            {
                returmBytes.AddRange(t.Encoding());
            });

            // The length byte counts every byte after it and goes in last, so it does not count
            // itself.
            returmBytes.Insert(0, (byte)returmBytes.Count);

            return returmBytes;
        }
        public COTP()
        {
        }
    }

    /// <summary>
    /// COTP 参数信息
    /// </summary>
    internal class COTPParameter
    {
        public byte Code { get; set; }
        /// <summary>
        /// The parameter length always equals the parameter byte count.
        /// </summary>
        public byte Length => (byte)this.Parameters.Count;
        public List<byte> Parameters { get; set; } = new List<byte>();

        public List<byte> Encoding()
        {
            var returmBytes = new List<byte>
            {
                Code,
                Length,
            };
            returmBytes.AddRange(this.Parameters);
            return returmBytes;
        }
        public COTPParameter()
        {
        }
    }

    #endregion


    /// <summary>
    /// 用于同时写多个地址的命令， 但组合时，NCK中的多个地址不可以 
    /// </summary>
    public class S7MulWriteCmd : BaseCmd
    {
        /// <summary>
        /// S7设备类型
        /// </summary>
        internal S7Type S7Type { get; set; }
        internal List<S7CommCmd> S7CommCmds { get; set; }

        public override List<byte> Encoding()
        {
            // The function code ends as Write once at least one command is added. With an empty
            // list the frame is a read with no items.
            this.S7CommBody.Parameter.FunctionCode = FunctionCode.Read;
            this.S7CommBody.Parameter.S7CommParameterItems = new List<BaseS7CommParameterItem>();
            foreach (var cmd in S7CommCmds)
            {
                var s7Item = new S7CommParameterItem()
                {
                    RegArea = cmd.RegArea,
                    StartAddress = cmd.Address,
                    RequestedDataLength = cmd.DataLength,
                    DBNumber = cmd.DBNo
                };
                s7Item.Area = (S7AddressType)Enum.Parse(typeof(S7AddressType), s7Item.RegArea.AreaName);
                this.S7CommBody.Parameter.S7CommParameterItems.Add((BaseS7CommParameterItem)s7Item);

                // One parameter item and one data item are added per command in the same order,
                // which pairs each address with its values.
                this.S7CommBody.Parameter.FunctionCode = FunctionCode.Write;
                S7CommDataItem w1 = new S7CommDataItem();

                if (s7Item.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    w1.TransportSize = 0x03;
                }

                List<byte> datas = new List<byte>();
                foreach (int v in cmd.WriteParams)
                {
                    if (s7Item.RegArea.AreaName == "C" || s7Item.RegArea.AreaName == "T")
                    {
                        //计数器和定时器
                        List<byte> vb = new List<byte>();
                        if (s7Item.RegArea.AreaName == "T")
                        {
                            vb = BitConverter.GetBytes(v).Reverse().ToList();//域读时的结果与CT读取是顺序是相反的
                        }
                        else
                        {
                            vb = BitConverter.GetBytes((short)v).Reverse().ToList();//域读时的结果与CT读取是顺序是相反的
                        }
                        vb.Insert(0, 0x00);
                        datas.AddRange(vb);
                    }
                    else
                    {
                        switch (s7Item.RegArea.AddressWidth)
                        {
                            case AddressWidth.AddressLayoutBit: datas.Add((byte)v); break;
                            case AddressWidth.AddressLayoutByte: datas.Add((byte)v); break;
                            case AddressWidth.AddressLayoutInt16: datas.AddRange(BitConverter.GetBytes((short)v).Reverse()); break;
                            case AddressWidth.AddressLayoutInt32: datas.AddRange(BitConverter.GetBytes(v).Reverse()); break;
                        }
                    }
                }
                w1.Data = datas;
                if (s7Item.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    w1.Length = w1.Data.Count;
                }
                else
                {
                    w1.Length = w1.Data.Count * 8;
                }

                this.S7CommBody.DataItems.Add(w1);
            }

            List<byte> sendByte = new List<byte>();
            List<byte> s7Byte = S7CommBody.Encoding();
            // The frame layout matches single commands: the 4-byte TPKT, the 3-byte COTP prefix,
            // then the body.
            this.TPKT.Length = COTPByte.Count + s7Byte.Count + 0x04;
            sendByte.AddRange(TPKT.Encoding());
            sendByte.AddRange(COTPByte);
            sendByte.AddRange(s7Byte);
            this.SendByte = sendByte;
            this.IsCoded = true;
            return sendByte;
        }
        internal TPKT TPKT { get; set; } = new TPKT();

        internal List<byte> COTPByte { get; set; } = new List<byte>() { 0x02, 0xF0, 0x80 };

        internal S7CommBody S7CommBody { get; set; } =
            new S7CommBody()
            {
                Header = new S7CommCmdHeader(),
                Parameter = new S7CommParameter()
            };

    }

}
