/*
 * Drives an S7-300 PLC over TPKT and COTP framing. Connect sends a COTP connection request, and
 * only after a connection confirm does SetupComm negotiate the PDU size, which can resize the DBB,
 * DBW and DBD read limits and rebuild IoGroups. Tags are grouped into packages by CreateIoPackage,
 * the CanAddTo methods and AddToIoPackage, which share GetRegAddr and GetPackageAddr for start and
 * length arithmetic. BuildCmdInfo turns a package into a read or write telegram, and
 * HandleResponse decodes the reply into tag values. Connect and SetupComm write to
 * IOController.Session and take replies from IOController.ReceiveBuffer, and the area table comes
 * from Init.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IO.S71200;
using ZALVIRIO.SCADA.IO.S7200Smart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.S7300
{
    /// <summary>
    /// PlcDevice for the S7-300. A DB tag's real area comes from its ExAddress (DBX, DBB, DBW, DBD
    /// or STRING); any other tag is keyed by its Register alone.
    /// </summary>
    public class S7300Device : PlcDevice
    {

        /// <summary>
        /// Returns this class's full name plus its module file name. The setter discards whatever
        /// is assigned, so a deserialized value never replaces it.
        /// </summary>
        public override string ClassType
        {
            get => typeof(S7300Device).FullName + "," + typeof(S7300Device).Assembly.ManifestModule.Name;
            set
            {
            }
        }
        /// <summary>
        /// Starts at 146 bytes and is replaced by the size the PLC grants in SetupComm. JsonIgnore
        /// keeps it out of serialized configuration.
        /// </summary>
        [JsonIgnore]
        public int PDUSize { get; set; } = 146;
        /// <summary>
        /// Exposes the typed S71200Config. The setter uses an as cast, so assigning any config that
        /// is not an S7300Config stores null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get => S71200Config;
            set => S71200Config = value as S7300Config;
        }
        [JsonIgnore]
        internal S7300Config S71200Config { get; private set; }

        /// <summary>
        /// Runs the COTP handshake only when the base connection succeeds. Success requires both a
        /// connection confirm and a PDU size that SetupComm accepts; any exception is traced and
        /// becomes a failed result.
        /// </summary>
        protected override InvokeResult Connect()
        {
            if (base.Connect().IsSuccess)
            {
                try
                {
                    bool isSuccess = false;
                    // Slots below 2 are raised to 2, so a configured SLOT of 0 or 1 goes into the
                    // called TSAP as 2, while 3 stays 3.
                    var slot = S71200Config.SLOT < 2 ? 2 : S71200Config.SLOT;
                    /*进行 COTP 握手*/
                    var tpkt = new TPKT();
                    var cotpData = new COTP() //110x - Connection Request
                    {
                        PDUType = PDUType.CR,
                        Destination = 0x0000,//0x0000 /* destination is not known yet at this connection stage */,
                        Source = 0x0001,  //0x0001 /*  typically set to a default value. */,
                        Parameters = new List<COTPParameter>()
                        {
                            //PDU size                      
                            new COTPParameter{ Code = 0xC0, Parameters=new List<byte>(){ 0x0a } },       //00001010 - 1024
                            //Calling TSAP
                            new COTPParameter{ Code = 0xC1, Parameters=new List<byte>(){ 0x4B, 0x54 } }, // 'K'   'T'
                            //Called TSAP
                            new COTPParameter{ Code = 0xC2, Parameters=new List<byte>(){ 0x03, (byte)slot } } //03, slot
                        }
                    }.Encoding();
                    // The TPKT length counts the whole telegram: its own 4 header bytes plus the
                    // encoded COTP request.
                    tpkt.Length = cotpData.Count + 4;
                    var telegram = new List<byte>();
                    telegram.AddRange(tpkt.Encoding());
                    telegram.AddRange(cotpData);
                    // Only this array's length is used. Its 5 bytes cover the 4-byte TPKT header
                    // plus the COTP length byte at index 4.
                    var recvBytes = new byte[5];
                    IOController.Session.Write(telegram.ToArray());
                    // The fixed pause gives the PLC time to answer before ReceiveBuffer is read.
                    Thread.Sleep(500);
                    //读5字节的包
                    recvBytes = IOController.ReceiveBuffer.GetAndRemoveRange(0, recvBytes.Length);
                    // Byte 4 is the COTP length indicator, which counts the bytes that follow it.
                    // Exactly that many more are taken, and the first of them is the PDU type.
                    int dataLength = recvBytes[4];
                    //继续读
                    var cotpReceive = IOController.ReceiveBuffer.GetAndRemoveRange(0, dataLength);
                    //确认包数据判断
                    //CTOP数据以0xD0开头
                    if ((cotpReceive.Length == dataLength) && cotpReceive[0] == (byte)PDUType.CC)
                    {
                        // Accepted only when the whole COTP header arrived and its type is
                        // connection confirm. A short read and a wrong type are logged as separate
                        // errors.
                        isSuccess = true;
                    }
                    else if (cotpReceive.Length < dataLength)
                    {
                        Logger.Error(GetType().Name + " 在握手时收到的COTP长度不正确");
                    }
                    else
                    {
                        Logger.Error(GetType().Name + " 在握手是没有收到正确的确认信号");
                    }
                    /*握手成功后，进行设置通讯参数,连接建立*/
                    if (isSuccess)
                        return new InvokeResult() { IsSuccess = SetupComm() };
                }
                catch (Exception ex)
                {
                    // An exception from any step, for example indexing a reply that came back too
                    // short, is only traced and falls through to the failed result below.
                    Logger.Trace(ex.ToString());
                }
            }
            return new InvokeResult() { IsSuccess = false };
        }

        /// <summary>
        /// Sends the S7 setup communication request over the open COTP connection and reads back
        /// the PDU size the PLC grants. Returns true for any granted size of at least 22. When the
        /// size differs from PDUSize, it also rewrites the DBB, DBW and DBD limits and rebuilds
        /// IoGroups.
        /// </summary>
        protected virtual bool SetupComm()
        {
            var isSuccess = false;
            //COTP      DT Data
            var cotpHeader = new List<byte>()
            {
                //0x02: COTP length
                0x02, 0xF0, 0x80
            };
            //Setup Communication parameters
            var reqRestData = new List<byte>()
            {
                //Function: setup communication, reserved
                0xF0, 0x00,
                //Max AmQ calling
                0x00, 0x01,
                //Max AmQ called
                0x00, 0x01,
                //PDU length
                0x03, 0xC0
            };
            // ParameterLength is the 8 bytes of reqRestData. DataLength is 0 because this request
            // carries no data part.
            var s7Header = new S7CommCmdHeader()
            {
                ProtocolDataUnit = 2,
                ParameterLength = reqRestData.Count,
                DataLength = 0,
            };
            //TPKT   03 version, 00 reserved, length
            var telegram = new List<byte>() { 0x03, 0x00 };
            var headerBytes = s7Header.Encoding();
            // The total length goes out big-endian: BitConverter gives host order and Reverse
            // flips it on a little-endian host. The 7 counts the 4 TPKT bytes and the 3 COTP bytes
            // added around the S7 header and its 8 parameter bytes.
            telegram.AddRange(BitConverter.GetBytes((short)(7 + headerBytes.Count + reqRestData.Count)).Reverse().ToList());
            telegram.AddRange(cotpHeader);
            //S7 Protocol
            telegram.AddRange(headerBytes);
            telegram.AddRange(reqRestData);
            // Only this array's length of 4 is used, which is enough for the TPKT header.
            var recvBytes = new byte[4];
            IOController.Session.Write(telegram.ToArray());
            Thread.Sleep(500);
            //读取4个字节
            recvBytes = IOController.ReceiveBuffer.GetAndRemoveRange(0, recvBytes.Length);
            // Rejects an empty reply or a length byte below 4, since dataLength - 4 below would
            // then be negative. Only byte 3, the low byte of the TPKT length, is taken as the
            // total length.
            if (recvBytes == null || recvBytes.Length < 4 || recvBytes[3] < recvBytes.Length)
                return false;
            int dataLength = recvBytes[3];
            // Takes the rest of the telegram, the total length minus the 4 bytes already read. So
            // data[0] is the COTP length byte and data[1] the COTP DT type.
            var data = IOController.ReceiveBuffer.GetAndRemoveRange(0, dataLength - recvBytes.Length);
            // More than 22 bytes are required because the granted PDU length is read big-endian
            // from data[21] and data[22]. data[1] == 0xF0 confirms a COTP data telegram.
            if (data != null && data.Length > 22 && data[1] == 0xF0)
            {
                //服务器协商的PDU大小
                var pduLen = (data[21] << 8) + data[22];
                //PDU须至少容纳报文头(18字节)和一个双字
                if (pduLen < 18 + 4)
                {
                    Logger.Error(GetType().Name + " 协商的PDU大小不正确: " + pduLen);
                    return false;
                }
                isSuccess = true;
                // Nothing is recalculated when the PLC grants the current PDUSize. With the
                // default of 146, the limits set in Init therefore stay in place.
                if (pduLen != PDUSize)
                {
                    PDUSize = pduLen;
                    //Ajust telegram max counts
                    foreach (var d in RegAreas.Where(t => Regex.IsMatch(t.AreaName, "DB[BWD]")))
                    {
                        // Only areas whose name contains DBB, DBW or DBD are resized; DBX, STRING,
                        // PIB, PID and every other area keep their Init values. A byte read may
                        // use everything after the 18-byte overhead, e.g. 222 for a PDU of 240.
                        switch (d.RegDataType)
                        {
                            case RegDataType.Byte:
                                d.OnceReadCnt = PDUSize - 18;
                                break;
                            case RegDataType.Word:
                                // A word read gets two bytes less than a byte read: 220 for a PDU
                                // of 240.
                                d.OnceReadCnt = PDUSize - 18 - 2;
                                break;
                            case RegDataType.DWord:
                                // For a double-word read, the payload is cut to a multiple of 4,
                                // then 4 is taken off and 1 added. For 240: 222 - 2 - 4 + 1 = 217.
                                // For the default 146: 128 - 0 - 4 + 1 = 125, the DBD value set in
                                // Init.
                                d.OnceReadCnt = (PDUSize - 18 - (PDUSize - 18) % 4 - 4 + 1);
                                break;
                        }
                    }
                    // The existing packages were grouped under the old OnceReadCnt limits. They
                    // are dropped and rebuilt from the Address of every tag whose TagType is not
                    // Analog.
                    IoGroups.Clear();
                    IoGroups.AddRange(CreateIoPackages(IoTags.Values.Where(t => t.TagType != ZALVIRIO.SCADA.Common.TagType.Analog)
                        .Select(t => t.Address).ToArray()));
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Builds the telegram for one package. Bit reads are widened to whole bytes and sent as
        /// the matching byte area, word and double-word reads turn a byte span into an element
        /// count, and writes address the first tag directly and carry its encoded value. The
        /// expected reply is a 4-byte header whose bytes 2 and 3 give the total length.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            S71200Cmd command = new S71200Cmd();
            command.CommandType = commandType;
            RegArea regArea;
            int length, addr, dbNo;


            // For a DB package, the first tag's ExAddress supplies the real area (DBX, DBB, DBW,
            // DBD or STRING) and its RegNo supplies the block number.
            if (ioPackage.Register.StartsWith("DB"))
            {
                regArea = GetRegArea(Regex.Match(ioPackage.IoAddresses[0].ExAddress, "STRING|DB[XBWD]").Value);
                dbNo = int.Parse(ioPackage.IoAddresses[0].RegNo);
                length = ioPackage.Length;
                addr = GetPackageAddr(ioPackage);
                //
                if (commandType == CommandType.Read)
                {
                    if (regArea.RegDataType == RegDataType.Bit)
                    {
                        //对于bool 型数据按照字节长度进行继续操作
                        length = (int)(Math.Ceiling(ioPackage.Length / 8f) * 8);
                        // A bit read goes out as whole bytes. The bit start drops to its byte
                        // boundary and the bit count rounds up to whole bytes, so a start of 16
                        // and a length of 10 give byte address 2 and 2 bytes.
                        addr -= (addr % 8);
                        addr /= 8;
                        length /= 8;
                        // The request is then typed as a DBB byte read, looked up with
                        // FirstOrDefault.
                        regArea = RegAreas.Where(t => t.AreaName == $"DBB").FirstOrDefault();
                    }
                    else
                    {
                        // (int)AddressWidth / 8 is used as the element width in bytes. The byte
                        // span becomes ceil((length - 1 + width) / width) elements, e.g. width 2
                        // and length 6 give ceil(7 / 2) = 4.
                        int tmpWidth = (int)regArea.AddressWidth / 8;
                        if (regArea.AreaName != "STRING")
                        {
                            length = (int)Math.Ceiling((length - 1 + tmpWidth) * 1.0 / tmpWidth);
                        }
                        else
                            length = ioPackage.Length;//可读取STRING长度。
                    }
                }
                else if (commandType == CommandType.Write)
                    addr = GetRegAddr(ioPackage.IoAddresses[0]);
            }
            else
            {
                // Any other area is looked up by Register alone. dbNo is 1 for an area whose name
                // starts with DB and 0 otherwise.
                regArea = GetRegArea(ioPackage.Register);
                length = ioPackage.Length;
                addr = GetPackageAddr(ioPackage);
                dbNo = regArea.AreaName.StartsWith("DB") ? 1 : 0;
                //
                if (commandType == CommandType.Read)
                {
                    // A bit read in areas such as M or Q covers the bytes from the package's start
                    // byte through the highest RegNo, rounded up to an even count. Start bit 16
                    // (byte 2) with highest RegNo 6 gives 5 bytes, sent as 6.
                    if (regArea.RegDataType == RegDataType.Bit)
                    {
                        //对于bool 型数据按照字节长度进行继续操作
                        length = (int)Math.Ceiling((ioPackage.IoAddresses.Max(t => int.Parse(t.RegNo)) - (addr / 8) + 1) * 1.0 / 2) * 2;
                        addr /= 8;
                        // The read is typed as the byte area whose name starts with Register plus
                        // B, e.g. MB for M or SMB for SM.
                        regArea = RegAreas.Where(t => t.AreaName.StartsWith(ioPackage.Register + "B")).FirstOrDefault();
                    }
                    else
                    {
                        // Counters and timers keep the raw package length. All other word and
                        // double-word areas get the same element-count conversion as the DB
                        // branch.
                        if (regArea.AreaName != "C" && regArea.AreaName != "T")
                        {
                            int tmpWidth = (int)regArea.AddressWidth / 8;
                            length = (int)Math.Ceiling((length - 1 + tmpWidth) * 1.0 / tmpWidth);
                        }
                    }
                }
                else if (commandType == CommandType.Write)
                    addr = GetRegAddr(ioPackage.IoAddresses[0]);
            }
            // DeviceAddress takes SLOT as configured, without the raise to 2 that Connect applies.
            command.DBNo = dbNo;	                                      //DB块号
            command.RegArea = regArea;
            command.DeviceAddress = this.S71200Config.SLOT;
            command.Address = addr;
            command.DataLength = length;
            if (commandType == CommandType.Write)
            {
                // A STRING write starts one address later, which skips the first header byte. It
                // then prepends the encoded byte count of the string with NULs trimmed, so the
                // count lands in the byte HandleResponse reads as the length. Take keeps the whole
                // list after the insert.
                if (ioPackage.Register.EndsWith("STRING"))
                {
                    var bytes = GetWritePara(ioPackage, regArea);
                    ioPackage.IoAddresses[0].GetWriteValue(out string str);
                    command.Address += 1;
                    command.DataLength = bytes.Count + 1;
                    bytes.Insert(0, this.GetEncoding(PlcProtocolConfig.StringFormat).GetByteCount(str.Trim('\0')));
                    command.WriteParams = bytes.Take(command.DataLength).ToList();
                }
                else
                    command.WriteParams = GetWritePara(ioPackage, regArea);
            }
            // The reply is read in two steps: a fixed 4-byte header, then the rest. The rest is
            // sized as the big-endian total in header bytes 2 and 3 minus the 4 already read,
            // never below 0; a header ending 00 1F asks for 27 more bytes.
            return new CommandInfo(
                   command.Encoding().ToArray(),
                   commandType,
                   new[]
                   {
                       new ResponseInfo
                       {
                           ResponseType = ResponseType.LengthAndUnknownLength,
                           Length=4,
                           ComputeLengthFromData=data=>Math.Max(0, ((data[2] << 8) + data[3])-4)
                       }
                   }
                   );
        }

        /// <summary>
        /// Decodes one reply for the package that produced it. The area comes from the first tag's
        /// ExAddress for a DB package (for bit reads that is the bit area, not the byte area the
        /// request used), otherwise from Register. Any ErrorMsg from S7200SmartMessage fails the
        /// result; otherwise reads become tag values.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            RegArea regArea;
            if (deviceCommand.IoPackage.Register.StartsWith("DB"))
            {
                regArea = GetRegArea(ExTool.AreaParse(deviceCommand.IoPackage.IoAddresses[0].ExAddress));
            }
            else
                regArea = GetRegArea(deviceCommand.IoPackage.Register);
            S7200SmartMessage s7300Message = new S7200SmartMessage(this, regArea)
            {
                MessageBody = data.ToList()
            };
            if (s7300Message.ErrorMsg == null)
            {
                if (deviceCommand.CommandType == CommandType.Read)
                {
                    if (regArea.AreaName == "STRING")
                    {
                        List<IOTagValueInfo> lst = new List<IOTagValueInfo>();
                        foreach (var ioAddr in deviceCommand.IoPackage.IoAddresses)
                        {
                            // Each STRING tag's offset in DataBody is its byte address minus the
                            // package start. The byte at offset + 1 is the length, and the
                            // characters start at offset + 2. E.g. package start 10 and STRING14
                            // give offset 4, the length at DataBody[5] and the text from
                            // DataBody[6].
                            int count = int.Parse(ioAddr.ExAddress.Replace("STRING", "")) - GetPackageAddr(deviceCommand.IoPackage);
                            // A negative offset or a length byte past the body fails the whole
                            // package, and none of its tags are updated.
                            if (count < 0 || count + 1 >= s7300Message.DataBody.Count)
                            {
                                return new InvokeResult() { IsSuccess = false, Message = "STRING数据长度不正确" };
                            }
                            string str = this.GetEncoding(PlcProtocolConfig.StringFormat).GetString(s7300Message.DataBody.Skip(count + 2)
                                .Take(s7300Message.DataBody[count + 1]).ToArray());
                            byte maxLen = s7300Message.DataBody[count + 1];
                            if (str.Length > maxLen)
                            {
                                str = str.Substring(0, maxLen);
                            }
                            IOTagValueInfo iOTagValueInfo = new IOTagValueInfo(ioAddr.TagId, str);
                            lst.Add(iOTagValueInfo);
                        }
                        // All STRING values of the package are pushed in a single UpdateIOTagValue
                        // call.
                        UpdateIOTagValue(lst.ToArray());
                        return new InvokeResult() { IsSuccess = true };
                    }
                    else if (regArea.RegDataType != RegDataType.Bit && regArea.RegDataType != RegDataType.Byte && regArea.AreaName != "C" && regArea.AreaName != "T")
                    {
                        // Word and double-word areas other than C and T are decoded into one value
                        // per starting byte, so Data[i] is the value that begins at byte i of the
                        // body. With a width of 2, 6 body bytes give 5 overlapping values at
                        // offsets 0 to 4.
                        var data1 = new List<int>();
                        {
                            var body = s7300Message.DataBody.ToArray();
                            for (var i = 0; i < s7300Message.DataBody.Count - (int)regArea.RegDataType / 8 + 1; i++)
                            {
                                // Words decode as unsigned 16-bit and every other width as signed
                                // 32-bit. Reverse turns the big-endian wire order into host order
                                // for BitConverter on a little-endian host.
                                data1.Add(regArea.RegDataType == RegDataType.Word
                                    ? BitConverter.ToUInt16(body.Skip(i).Take(2).Reverse().ToArray(), 0)
                                    : BitConverter.ToInt32(body.Skip(i).Take(4).Reverse().ToArray(), 0));
                            }
                        }
                        s7300Message.Data = data1;
                        return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, s7300Message) };
                    }                    
                    else
                    {
                        // Bits, bytes, counters and timers go to ParsePackage on the undecoded
                        // message.
                        return new InvokeResult()
                        {
                            IsSuccess = ParsePackage(deviceCommand.IoPackage, s7300Message)
                        };
                    }
                }
                // Only reads yield values, so a write that parsed with no ErrorMsg counts as
                // success.
                return new InvokeResult() { IsSuccess = true };
            }
            return new InvokeResult() { IsSuccess = false, Message = s7300Message.ErrorMsg };
        }

        /// <summary>
        /// Builds a package for a single tag. GetRegAddr's result is discarded; an address it
        /// cannot parse throws and lands in the catch, which logs it, sets quality 0x04 with the
        /// current time and returns null. A DB package is keyed as DB, block number, dot and area,
        /// e.g. DB5.DBW, and starts at the decimal byte address in ExAddress.
        /// </summary>
        protected override IOPackage CreateIoPackage(IOAddress ioAddress)
        {
            try
            {
                GetRegAddr(ioAddress);
                var package = base.CreateIoPackage(ioAddress);
                if (ioAddress.Register.StartsWith("DB"))
                {
                    package.Register = ioAddress.Register + ioAddress.RegNo + "." + Regex.Match(ioAddress.ExAddress, "STRING|DB[XBWD]").Value;
                    package.StartAddress = ExTool.AddrParse(ioAddress.ExAddress, AddressType.Decimal).ToString();
                }
                return package;
            }
            catch (Exception exception)
            {
                Logger.Error($"{ioAddress} 地址违规 ,ex:{exception.Message}");
                UpdateQualityAndTime(new List<IOAddress> { ioAddress }, DateTime.Now, 0x04);
            }
            return null;
        }

        /// <summary>
        /// Decides whether a tag may join a read package. A DB tag must share the key built by
        /// CreateIoPackage, and the combined length must fit the OnceReadCnt of the package's own
        /// area, with 2 more bytes for a STRING header. Any other tag needs the same Register and
        /// must fit that area's OnceReadCnt. Exceptions give false.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                var regArea = GetRegArea(ioPackage.IoAddresses[0].Register);
                if (regArea.AreaName.StartsWith("DB"))
                {
                    if (ioAddress.ExAddress != null && ioAddress.ExAddress.StartsWith("STRING"))
                    {
                        if (ioPackage.Register == $"{ioAddress.Register }{ioAddress.RegNo}.STRING")
                        {
                            var exAddress = ioPackage.IoAddresses[0].ExAddress;
                            regArea = GetRegArea(exAddress == null ? null : ExTool.AreaParse(exAddress));
                            return GetCombineLength(ioPackage, ioAddress) + 2 <= regArea.OnceReadCnt;
                        }
                        return false;
                    }
                    else
                    {
                        if (ioPackage.Register != $"{ioAddress.Register }{ioAddress.RegNo}.{ioAddress.ExAddress?.Substring(0, 3)}")
                            return false;
                        else
                        {
                            var exAddress = ioPackage.IoAddresses[0].ExAddress;
                            regArea = GetRegArea(exAddress == null ? null : ExTool.AreaParse(exAddress));
                            return GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt;
                        }
                    }
                }
                else
                {
                    // A Register with no matching area falls through to false.
                    if (regArea != null)
                    {
                        if (ioPackage.Register == ioAddress.Register)
                        {
                            return GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt;
                        }
                        return false;
                    }
                }

            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message);
            }
            return false;
        }

        /// <summary>
        /// Adds a tag only once. If the tag lies before the package start, StartAddress moves back
        /// to it. Length then runs from the new start to the later of the old end and the tag's
        /// end, plus 2 for a STRING tag. E.g. start 10 and length 4 plus a tag at 6 of length 2
        /// give start 6 and length max(14, 8) - 6 = 8.
        /// </summary>
        protected override void AddToIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            if (!ioPackage.Contains(ioAddress))
            {
                ioPackage.Add(ioAddress);
                //record earlest start address
                var addrpack = GetPackageAddr(ioPackage);
                var regaddr = GetRegAddr(ioAddress);
                if (addrpack > regaddr)
                {
                    if (ioAddress.Register.StartsWith("DB"))
                    {
                        ioPackage.StartAddress = ExTool.AddrParse(ioAddress.ExAddress, AddressType.Decimal).ToString();
                    }
                    else
                    {
                        ioPackage.StartAddress = ioAddress.RegNo;
                    }
                }
                if (ioAddress.ExAddress != null && ioAddress.ExAddress.StartsWith("STRING"))
                {
                    ioPackage.Length = Math.Max(ioPackage.Length + addrpack, regaddr + ioAddress.Length) + 2 - GetPackageAddr(ioPackage);
                }
                else
                    ioPackage.Length = Math.Max(ioPackage.Length + addrpack, regaddr + ioAddress.Length) - GetPackageAddr(ioPackage);
            }
        }

        /// <summary>
        /// Returns a package's start in GetRegAddr's units: bytes for byte, word and double-word
        /// areas, bits for bit areas. A bit package's byte start is converted to bits and rounded
        /// down to a multiple of 16, so StartAddress 3 gives 24 - 8 = 16 and StartAddress 4 gives
        /// 32.
        /// </summary>
        public override int GetPackageAddr(IOPackage packet)
        {
            var tmpArea = GetRegArea(packet.IoAddresses[0].Register);
            if (tmpArea.AreaName.StartsWith("DB"))
            {
                //如果地址是DB块，获取真实DB地址
                tmpArea = GetRegArea(ExTool.AreaParse(packet.IoAddresses[0].ExAddress));
            }
            //bool 特殊处理
            if (tmpArea.RegDataType == RegDataType.Bit)
            {
                return int.Parse(packet.StartAddress) * 8 - (int.Parse(packet.StartAddress) * 8) % 16;
            }
            else
                return int.Parse(packet.StartAddress);
        }

        /// <summary>
        /// Returns one tag's address in the same units. A DB tag uses the decimal byte address in
        /// ExAddress; for a bit area the byte address is multiplied by 8 and BitNo added, so byte 3
        /// bit 5 gives 29. Other areas use the base result unchanged.
        /// </summary>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            if (iOAddress.Register.StartsWith("DB"))
            {
                if (GetRegArea(ExTool.AreaParse(iOAddress.ExAddress)).RegDataType == RegDataType.Bit)
                    return ExTool.AddrParse(iOAddress.ExAddress, AddressType.Decimal) * 8 + int.Parse(iOAddress.BitNo);
                return ExTool.AddrParse(iOAddress.ExAddress, AddressType.Decimal);
            }
            else if (GetRegArea(iOAddress.Register).RegDataType == RegDataType.Bit)
                return base.GetRegAddr(iOAddress) * 8 + int.Parse(iOAddress.BitNo);
            return base.GetRegAddr(iOAddress);

        }

        /// <summary>
        /// Decides whether a tag may join a write package. It needs the same key as for reads, a
        /// combined length of at most 60 percent of the area's OnceReadCnt, and a position directly
        /// before or after the package. A package at 10 of length 4 takes a tag at 14, or one at 8
        /// of length 2, but not one at 15. Exceptions give false.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                RegArea regArea = GetRegArea(ioAddress.Register);
                if (regArea.AreaName.StartsWith("DB"))
                {
                    if (ioPackage.Register != $"{ioAddress.Register}{ioAddress.RegNo}.{ioAddress.ExAddress.Substring(0, 3)}")
                        return false;
                    else
                    {
                        regArea = GetRegArea(ExTool.AreaParse(ioPackage.IoAddresses[0].ExAddress));
                        // With DBB's limit of 128, this caps a write package at 76 bytes.
                        if (regArea != null && GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                        {
                            if ((GetRegAddr(ioAddress) + ioAddress.Length == GetPackageStartAddr(ioPackage))
                                || (GetPackageStartAddr(ioPackage) + ioPackage.Length == GetRegAddr(ioAddress)))
                            {
                                return true;
                            }
                            else
                                return false;
                        }
                    }
                }
                else
                {
                    if (ioPackage.Register == ioAddress.Register)
                    {
                        if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                        {
                            if ((GetRegAddr(ioAddress) + ioAddress.Length == GetPackageStartAddr(ioPackage))
                                || (GetPackageStartAddr(ioPackage) + ioPackage.Length == GetRegAddr(ioAddress)))
                            {
                                return true;
                            }
                            else
                                return false;
                        }
                    }
                    else
                        return false;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message);
            }

            return false;
        }

        /// <summary>
        /// Orders tags by the first digit run in ExAddress, or by RegNo when ExAddress is empty, so
        /// DBW12 sorts by 12; a key with no digits makes int.Parse throw. The sorted copy is
        /// written back element by element because the method returns nothing and the caller sees
        /// only the list it passed in.
        /// </summary>
        protected override void SortIoAddresses(IList<IOAddress> ioAddresses)
        {
            //排序
            var list = ioAddresses.OrderBy(t => int.Parse(string.IsNullOrEmpty(t.ExAddress?.Trim()) ? t.RegNo
                : Regex.Match(t.ExAddress?.Trim(), "\\d{1,}").Value)).ToList();

            for (int i = 0; i < ioAddresses.Count; i++)
            {
                ioAddresses[i] = list[i];
            }
        }

        /// <summary>
        /// Returns a package's end, taken from its highest tag. For bit areas this is the highest
        /// bit address plus that tag's Length. Otherwise the tag with the highest RegNo is chosen,
        /// and the end is its address plus Length times the width in bytes.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            if (ioPackage.Register.StartsWith("DB"))
            {
                var regArea = GetRegArea(ExTool.AreaParse(ioPackage.IoAddresses[0].ExAddress));
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    var t = ioPackage.IoAddresses.OrderByDescending(addr => GetRegAddr(addr)).First();
                    return GetRegAddr(t) + t.Length;
                }
                else
                {
                    var t = ioPackage.IoAddresses.OrderByDescending(addr => int.Parse(addr.RegNo) * 8).First();
                    return GetRegAddr(t) + t.Length * ((int)regArea.AddressWidth / 8);
                }
            }
            else
            {
                var reg = GetRegArea(ioPackage.Register);
                if (reg.RegDataType == RegDataType.Bit)
                {
                    var t = ioPackage.IoAddresses.OrderByDescending(addr => GetRegAddr(addr)).First();
                    return GetRegAddr(t) + t.Length;
                }
                else
                {
                    var t = ioPackage.IoAddresses.OrderByDescending(addr => int.Parse(addr.RegNo) * 8).First();
                    return GetRegAddr(t) + t.Length * ((int)reg.AddressWidth / 8);
                }
            }
        }

        /// <summary>
        /// A tag's end is its GetRegAddr start plus its Length, in the same units.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {
            return GetRegAddr(address) + address.Length;
        }

        /// <summary>
        /// Registers every addressable area after base.Init. Each entry gives the name a tag uses,
        /// its width and data type, the per-request limit OnceReadCnt that package grouping checks,
        /// and its RegRanges.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // The input areas are marked IsReadOnly; output, M, L, SM, PI and DB areas are not.
            RegAreas.Add(new RegArea()
            {
                AreaName = "I",
                AreaDescription = "输入寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 240,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,127),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "IB",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,16),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "IW",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,8),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "ID",
                AreaDescription = "输入寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,4),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "Q",
                AreaDescription = "输出寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,127),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "QB",
                AreaDescription = "输出寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,16),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "QW",
                AreaDescription = "输出寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,8),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "QD",
                AreaDescription = "输出寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,4),
                  }
            });
            //PI
            RegAreas.Add(new RegArea()
            {
                AreaName = "PI",
                AreaDescription = "PI寄存器",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 1024,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5119),
                  }
            });
            // PIB and PID compute their limits from PDUSize when Init runs, giving 128 and 125 at
            // the default 146. SetupComm leaves them unchanged later because their names contain
            // none of DBB, DBW or DBD.
            RegAreas.Add(new RegArea()
            {
                AreaName = "PIB",
                AreaDescription = "PI寄存器字节",
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = PDUSize - 18,
                RegRanges = new List<RegRange>()
                {
                  new RegRange(0,5119),
                }
            });


            RegAreas.Add(new RegArea()
            {
                AreaName = "PIW",
                AreaDescription = "PI寄存器双子",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 1024,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5119),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "PID",
                AreaDescription = "PI寄存器双字",
                AddressType = AddressType.Decimal,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = PDUSize - 21,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5119),
                  }
            });
            //DB B Read
            RegAreas.Add(new RegArea()
            {
                AreaName = "DB",
                AreaDescription = "数据寄存器字节",
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.EFGJABCD,
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                {
                  new RegRange(0,5119),
                }
            });

            RegAreas.Add(new RegArea()
            {
                AreaName = "M",
                AreaDescription = "辅助继电器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,255),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "MB",
                AreaDescription = "辅助继电器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,31),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "MW",
                AreaDescription = "辅助继电器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,30),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "MD",
                AreaDescription = "辅助继电器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,28),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "L",
                AreaDescription = "临时寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,511),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "LB",
                AreaDescription = "临时寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,63),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "LW",
                AreaDescription = "临时寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,62),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "LD",
                AreaDescription = "临时寄存双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,60),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "SM",
                AreaDescription = "特殊寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,1439),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "SMB",
                AreaDescription = "特殊寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,179),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "SMW",
                AreaDescription = "特殊寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,178),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "SMD",
                AreaDescription = "特殊寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,176),
                  }
            });
            // C and T are registered as word areas. However, BuildCmdInfo keeps their raw length,
            // and HandleResponse passes them to ParsePackage without word decoding.
            RegAreas.Add(new RegArea()
            {
                AreaName = "C",
                AreaDescription = "计数器",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,255),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "T",
                AreaDescription = "定时器",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,255),
                  }
            });
            // DBX, DBB, DBW, DBD and STRING are what a DB tag's ExAddress resolves to. SetupComm
            // overwrites the DBB, DBW and DBD limits whenever the granted PDU size differs from
            // PDUSize.
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBX",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 1024,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5119),
                  }
            });
            // DBB's 128 equals PDUSize - 18 at the default 146, and DBD's 125 below equals
            // SetupComm's double-word formula at that size.
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBB",
                AddressType = AddressType.Decimal,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>()
                {
                  new RegRange(0,5119),
                }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBW",
                AddressType = AddressType.Decimal,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 127,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5118),
                  }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBD",
                AddressType = AddressType.Decimal,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 125,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5116),
                  }
            });
            // STRING must be added after DBB because ParentRegArea is looked up with First, which
            // throws if no DBB entry exists yet.
            RegAreas.Add(new RegArea
            {
                AreaName = "STRING",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                ParentRegArea = RegAreas.Where(t => t.AreaName == "DBB").First(),
                OnceReadCnt = 125,
                RegRanges = new List<RegRange>()
                  {
                       new RegRange(0,5116),
                  }
            });
        }
    }
}
