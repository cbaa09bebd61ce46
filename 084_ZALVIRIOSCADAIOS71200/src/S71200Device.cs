using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IO.S7200Smart;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.S71200
{
    /// <summary>
    /// S71200 应用层协议数据单元
    /// </summary>
    public class S71200Device : PlcDevice
    {
        public override string ClassType
        {
            get => typeof(S71200Device).FullName + "," + typeof(S71200Device).Assembly.ManifestModule.Name;
            set { }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get => S71200Config;
            set => S71200Config = value as S71200Config;
        }

        [JsonIgnore]
        internal S71200Config S71200Config { get; private set; }
        /// <summary>
        /// 允许最大PDU
        /// </summary>
        [JsonIgnore]
        public int PDUSize { get; set; } = 146;

        protected override InvokeResult Connect()
        {
            // The handshake runs only on a transport the base class has opened. Every failure,
            // thrown exceptions included, returns an unsuccessful result.
            if (base.Connect().IsSuccess)
            {
                try
                {
                    var isHandshack = false;


                    var header = new TPKT();
                    var cotp = new COTP
                    {
                        PDUType = PDUType.CR,
                        Destination = 0, // dst_ref_high <<8 +dst_ref high
                        Source = 1, // src_ref_high <<8 +src_ref high

                        Parameters =
                        {
                            new COTPParameter
                            {
                                Code = COTPParameterCode.TerminalNumber,
                                Parameters = new List<byte>
                                {
                                    0x0a,
                                }
                            },
                            new COTPParameter
                            {
                                Code = COTPParameterCode.SrcTsap,
                                Parameters = new List<byte>
                                {
                                    0x02,
                                    0x01
                                }
                            },
                            new COTPParameter
                            {
                                Code = COTPParameterCode.DstTsap,
                                Parameters = new List<byte>
                                {
                                    0x02,
                                    0x01
                                }
                            },
                        },
                    }.Encoding();
                    // The TPKT length counts its own 4-byte header plus the COTP connection
                    // request.
                    header.Length = cotp.Count + 4;
                    List<byte> handshake = new List<byte>(header.Encoding());
                    handshake.AddRange(cotp);

                    byte[] ackData = new byte[5];
                    IOController.Session.Write(handshake.ToArray());
                    // The reply is not awaited. It is assumed to have arrived in the receive
                    // buffer within this fixed delay. A slower controller is reported as a failed
                    // handshake.
                    Thread.Sleep(3000);
                    ackData = IOController.ReceiveBuffer.GetAndRemoveRange(0, ackData.Length);
                    if (ackData != null && ackData.Length == 5)
                    {
                        // Byte 4 is the first byte after the 4-byte TPKT header, which is the COTP
                        // length indicator. It gives how many more bytes to take, and the next
                        // byte must be the connect-confirm type.
                        int length = ackData[4];
                        var buffer = IOController.ReceiveBuffer.GetAndRemoveRange(0, length);
                        if (buffer != null && buffer.Length == length && buffer[0] == (byte)PDUType.CC)
                        {
                            isHandshack = true;
                        }
                        else if (buffer == null || buffer.Length < length)
                        {
                            Logger.Error(
                                $"{GetType().Name} {IOController.Session}在握手时收到的COTP长度不正确");
                        }
                        else
                        {
                            Logger.Error(
                                $"{GetType().Name} {IOController.Session}在握手时Header 长度不正确");
                        }
                    }
                    else
                    {
                        Logger.Error(
                            $"{GetType().Name} {IOController.Session}在握手时没有收到正确的确认信号");
                    }

                    // Negotiating communication follows only after the transport connection is
                    // confirmed. The outcome of that step decides the result of Connect.
                    if (isHandshack)
                    {
                        return new InvokeResult
                        {
                            IsSuccess = SetupComm()
                        };
                    }
                }
                catch (Exception)
                {
                }
            }

            return new InvokeResult
            {
                IsSuccess = false
            };
        }

        protected virtual bool SetupComm()
        {
            var isSetup = false;
            var header = new TPKT();
            List<byte> lengthCotp = new List<byte>
            {
                0x02, 0xf0, 0x80
            };
            var paraCotp = new List<byte>
            {
                0xf0, 0x00, 0x00, 0x01, 0x00, 0x01, 0x03, 0xc0
            };
            var reqCmd = new S7CommCmdHeader
            {
                ProtocolDataUnit = 0x02,
                ParameterLength = paraCotp.Count,
                DataLength = 0,
            };
            List<byte> data = new List<byte>
            {
                0x03, 0x00
            };

            // The frame is the 4-byte TPKT header (version 3, reserved 0, big-endian total
            // length), the 3-byte COTP data header, the encoded command header and the parameter
            // block, so the total length is 7 + header + parameters.
            var buffer = reqCmd.Encoding();
            // BitConverter gives host byte order, and Reverse turns it into the big-endian order
            // the length field needs on a little-endian host. The cast to short caps the frame at
            // 32767 bytes.
            data.AddRange(BitConverter.GetBytes(
                (short) (7 + buffer.Count + paraCotp.Count)).Reverse().ToList());
            data.AddRange(lengthCotp);
            data.AddRange(buffer);
            data.AddRange(paraCotp);
            byte[] setup = new byte[4];

            IOController.Session.Write(data.ToArray());
            // The setup reply is also read after a fixed delay. A late or partial reply fails
            // setup.
            Thread.Sleep(500);
            setup = IOController.ReceiveBuffer.GetAndRemoveRange(0, setup.Length);
            if (setup == null || setup.Length < 4)
            {
                Logger.Error($"{GetType().Name} {IOController.Session}在Setup时没有收到正确的确认信号");
                return false;
            }

            // The total frame length sits at TPKT bytes 2 and 3, read big-endian. The 4 header
            // bytes are already consumed, so only length - 4 bytes remain.
            int length = (setup[2] << 8) + setup[3];
            if (length <= 4)
            {
                Logger.Error($"{GetType().Name} {IOController.Session}在Setup时收到的COTP长度不正确");
                return false;
            }

            var resp = IOController.ReceiveBuffer.GetAndRemoveRange(0, length - 4);
            if (resp != null && resp.Length == length - 4 && resp.Length > 22 && resp[1] == 0xf0)
            {
                // The PDU size granted by the controller sits at offsets 21 and 22 of the
                // remaining reply, so the reply must be longer than 22 bytes before it is indexed.
                var newPDUSize = (resp[21] << 8) + resp[22];
                // The requested PDU size is the last two bytes of the setup parameter block, read
                // big-endian. A granted size above the requested one, or too small to carry an
                // 18-byte overhead plus 4 bytes of data, is rejected.
                var requestedPDUSize = (paraCotp[6] << 8) + paraCotp[7];
                // For example, a grant of 240 passes, but 21 or any value above the requested size
                // fails and setup is reported as failed.
                if (newPDUSize < 18 + 4 || newPDUSize > requestedPDUSize)
                {
                    Logger.Error($"{GetType().Name} {IOController.Session}在Setup时协商的PDU长度不正确");
                    return false;
                }

                isSetup = true;
                // Batch limits and read groups are rebuilt only when the negotiated size differs
                // from the current one, which starts at 146. An unchanged size keeps the groups
                // built with the default limits.
                if (newPDUSize != PDUSize)
                {
                    PDUSize = newPDUSize;
                    // Only areas whose name contains DBB, DBW or DBD match this pattern, so the
                    // bit area DBX and the STRING area keep the limits set in Init.
                    foreach (RegArea item in
                        RegAreas.Where(t => Regex.IsMatch(t.AreaName, "DB[BWD]")))
                    {
                        if (item.RegDataType == RegDataType.Byte)
                        {
                            // 18 bytes of every PDU go to headers. With a PDU of 240, a byte read
                            // may cover up to 222 bytes.
                            item.OnceReadCnt = PDUSize - 18;
                        }
                        else if (item.RegDataType == RegDataType.Word)
                        {
                            // Two more bytes are kept back for words. With a PDU of 240 this gives
                            // 220.
                            item.OnceReadCnt = PDUSize - 18 - 2;
                        }
                        else if (item.RegDataType == RegDataType.DWord)
                        {
                            // The payload is rounded down to a multiple of 4, then 3 is taken off.
                            // With a PDU of 240, the payload of 222 rounds to 220 and the limit
                            // becomes 217.
                            item.OnceReadCnt = PDUSize - 18 - (PDUSize - 18) % 4 - 4 + 1;
                        }
                    }

                    // The groups were sized with the old limits, so they are cleared and every
                    // non-derived tag address is packed again under the new limits.
                    IoGroups.Clear();
                    IoGroups.AddRange(CreateIoPackages(IoTags.Values.Where(t => t.TagType !=  TagType.DerivedVariable).Select(t => t.Address).ToArray()));
                }
            }
            else if (resp == null || resp.Length < length - 4 || resp.Length <= 22)
            {
                Logger.Error($"{GetType().Name} {IOController.Session}在Setup时收到的COTP长度不正确");
            }
            else
            {
                Logger.Error($"{GetType().Name} {IOController.Session}在Setup时没有收到正确的确认信号");
            }

            return isSetup;
        }


        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage,
            CommandType commandType = CommandType.Read)
        {
            var s1200Cmd = new S71200Cmd
            {
                CommandType = commandType,
            };
            RegArea regArea;
            int dataLength, packageAddr, dbNo;
            if (ioPackage.Register.StartsWith("DB"))
            {
                regArea = GetRegArea(Regex
                    .Match(ioPackage.IoAddresses[0].ExAddress, "STRING|DB[XBWD]").Value);
                // For DB packages the block number comes from RegNo of the first address. All
                // addresses in a package share a block, because the package register name includes
                // RegNo.
                dbNo = int.Parse(ioPackage.IoAddresses[0].RegNo);
                dataLength = ioPackage.Length;
                packageAddr = GetPackageAddr(ioPackage);
                if (commandType == CommandType.Read)
                {
                    if (regArea.RegDataType == RegDataType.Bit)
                    {
                        // Bit packages are read as whole bytes. The span from the aligned package
                        // start to the last bit is rounded up to a multiple of 8 bits and then
                        // changed to bytes. For example, start byte 3, package start bit 16 and
                        // length 20 give ceil((20+24-16)/8)*8 = 32 bits, which is 4 bytes from
                        // byte 2.
                        dataLength =
                            (int) (Math.Ceiling(
                                                (ioPackage.Length +
                                                 int.Parse(ioPackage.StartAddress) * 8 -
                                                 packageAddr) /
                                                8f) *
                                   8);
                        packageAddr -= packageAddr % 8;
                        packageAddr = packageAddr / 8;
                        dataLength = dataLength / 8;
                        // The request is sent through the DBB byte area, because the read now
                        // counts bytes, not bits.
                        regArea = RegAreas.Where(t => t.AreaName == "DBB").FirstOrDefault();
                    }
                    else
                    {
                        var addressWidth = (int) regArea.AddressWidth / 8;
                        if (regArea.AreaName == "STRING")
                        {
                            dataLength = ioPackage.Length;
                        }
                        else
                        {
                            // This rounds the package length up to whole units of the area's
                            // width. For example, 6 with a width of 4 gives ceil(9/4) = 3.
                            dataLength =
                                (int)(Math.Ceiling((dataLength - 1 + addressWidth) * 1.0 /
                                                   addressWidth));
                        }
                    }
                }
                else if (commandType == CommandType.Write)
                {
                    // A write starts at the first address in the package, not at the aligned
                    // package start that a read uses.
                    packageAddr = GetRegAddr(ioPackage.IoAddresses[0]);
                }
            }
            else
            {
                regArea = GetRegArea(ioPackage.Register);
                dataLength = ioPackage.Length;
                packageAddr = GetPackageAddr(ioPackage);
                // Areas whose names begin with V use block number 1. All other non-DB areas use 0.
                dbNo = regArea.AreaName.StartsWith("V") ? 1 : 0;
                if (commandType == CommandType.Read)
                {
                    if (regArea.RegDataType == RegDataType.Bit)
                    {
                        // For non-DB bit areas the byte count runs from the package start byte to
                        // the highest register number, rounded up to an even number. For example,
                        // start bit 16 and a top register of 4 give ceil(3/2)*2 = 4 bytes.
                        dataLength =
                            (int) Math.Ceiling(
                                (ioPackage.IoAddresses.Max(t => int.Parse(t.RegNo)) - packageAddr / 8 +
                                 1) / 2f) *
                            2;
                        packageAddr = packageAddr / 8;
                        regArea = RegAreas.Where(t => 
                            t.AreaName.StartsWith($@"{ioPackage.Register}B")).FirstOrDefault();
                    }
                    else
                    {
                        // Counter and timer lengths are passed through unchanged, because they
                        // count elements and not bytes.
                        if (regArea.AreaName != "C" && regArea.AreaName != "T")
                        {
                            var addressWidth = (int) regArea.AddressWidth / 8;
                            dataLength = (int)(Math.Ceiling((dataLength - 1 + addressWidth) * 1.0 /
                                addressWidth));
                        }
                    }
                }
                else if (commandType == CommandType.Write)
                {
                    packageAddr = GetRegAddr(ioPackage.IoAddresses[0]);
                }
            }

            s1200Cmd.DBNo = dbNo;
            s1200Cmd.RegArea = regArea;
            s1200Cmd.DeviceAddress = S71200Config.SLOT; // PLC相对机架的插槽号	
            s1200Cmd.Address = packageAddr;
            s1200Cmd.DataLength = dataLength;
            if (commandType == CommandType.Write)
            {
                if (ioPackage.Register.EndsWith("STRING"))
                {
                    var writeParas = GetWritePara(ioPackage, regArea);
                    ioPackage.IoAddresses[0].GetWriteValue(out string strValue);
                    // The write starts one byte after the string's address and leads with one
                    // length byte, so it carries length + 1 bytes. The payload is cut to that size
                    // after the length is inserted.
                    s1200Cmd.Address += 1;
                    s1200Cmd.DataLength = strValue.Length + 1;
                    writeParas.Insert(0, strValue.Length);
                    s1200Cmd.WriteParams = writeParas.Take(s1200Cmd.DataLength).ToList();
                }
                else
                {
                    s1200Cmd.WriteParams = GetWritePara(ioPackage, regArea);
                }
            }

            return new CommandInfo(s1200Cmd.Encoding().ToArray(), commandType, new ResponseInfo
            {
                ResponseType = ResponseType.LengthAndUnknownLength,
                Length = 4,
                ComputeLengthFromData = data => Math.Max((data[2] << 8) + data[3] - 4, 0)
            });
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            try
            {
                RegArea regArea;
                if (deviceCommand.IoPackage.Register.StartsWith("DB"))
                {
                    regArea = GetRegArea(
                        deviceCommand.IoPackage.IoAddresses[0].ExAddress.AreaParse());
                }
                else
                {
                    regArea = GetRegArea(deviceCommand.IoPackage.Register);
                }

                S7200SmartMessage message = new S7200SmartMessage(this, regArea)
                {
                    MessageBody = data.ToList()
                };
                if (message.ErrorMsg == null)
                {
                    if (deviceCommand.CommandType == CommandType.Read)
                    {
                        if (regArea.AreaName == "STRING")
                        {
                            var listValue = new List<IOTagValueInfo>();
                            foreach (var ioAddress in deviceCommand.IoPackage.IoAddresses)
                            {
                                // The string's offset is taken from the read block's start. The
                                // length byte sits at offset + 1 and the characters begin at
                                // offset + 2.
                                var startIndex = int.Parse(ioAddress.ExAddress
                                                        .Replace("STRING", "")) -
                                                 GetPackageAddr(deviceCommand.IoPackage);
                                string strValue = Encoding.ASCII.GetString(message.DataBody.Skip(
                                                                               startIndex + 2)
                                                                           .Take(ioAddress.Length)
                                                                           .ToArray());
                                var dataLenth = message.DataBody[startIndex + 1];
                                // Characters beyond the stored current length are cut off, so
                                // padding past the live text is never reported.
                                if (strValue.Length > dataLenth)
                                {
                                    strValue = strValue.Substring(0, dataLenth);
                                }

                                var tagValue = new IOTagValueInfo(ioAddress.TagId, strValue);
                                listValue.Add(tagValue);
                            }

                            UpdateIOTagValue(listValue.ToArray());
                            return new InvokeResult
                            {
                                IsSuccess = true
                            };
                        }

                        if (regArea.RegDataType == RegDataType.Bit || regArea.RegDataType == RegDataType.Byte || regArea.AreaName == "C" || regArea.AreaName == "T")
                        {
                            return new InvokeResult
                            {
                                IsSuccess =
                                    ParsePackage(deviceCommand.IoPackage,
                                                 message)
                            };
                        }
                        else
                        {
                            List<int> dataValues = new List<int>();
                            //转换为大端值format  L
                            var buffer = message.DataBody.ToArray();
                            // A value is decoded big-endian at every byte offset rather than at
                            // every element. Later parsing can then pick any byte-aligned address.
                            // A reply shorter than one element yields no values.
                            for (int i = 0;
                                 i < message.DataBody.Count - (int) regArea.RegDataType / 8 + 1;
                                 i++)
                            {
                                dataValues.Add(regArea.RegDataType == RegDataType.Word
                                    ? BitConverter.ToUInt16(buffer.Skip(i).Take(2).Reverse()
                                                              .ToArray(), 0)
                                    : BitConverter.ToInt32(buffer.Skip(i).Take(4).Reverse()
                                                              .ToArray(),
                                                           0));
                            }

                            message.Data = dataValues;
                            return new InvokeResult
                            {
                                IsSuccess =
                                    ParsePackage(deviceCommand.IoPackage,
                                                 message)
                            };
                        }
                    }

                    return new InvokeResult()
                    {
                        IsSuccess = true
                    };
                }

                return new InvokeResult
                {
                    IsSuccess = false,
                    Message = message.ErrorMsg
                };
            }
            catch (Exception e)
            {
                return new InvokeResult
                {
                    IsSuccess = false,
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// An address that cannot be parsed is logged and marked with quality 4, and null is
        /// returned in place of a package.
        /// </summary>
        protected override IOPackage CreateIoPackage(IOAddress ioAddress)
        {
            try
            {
                var regAddr = GetRegAddr(ioAddress);
                var ioPackageTemplate = base.CreateIoPackage(ioAddress);
                if (ioAddress.Register.StartsWith("DB"))
                {
                    // The DB package register joins register, block number and sub-area, for
                    // example DB1.DBW. Only addresses with the same key may join the package.
                    ioPackageTemplate.Register = ioAddress.Register + ioAddress.RegNo + "." + Regex.Match(ioAddress.ExAddress, "STRING|DB[XBWD]").Value;
                    ioPackageTemplate.StartAddress = ioAddress.ExAddress.AddrParse(AddressType.Decimal).ToString();
                }

                return ioPackageTemplate;
            }
            catch (Exception e)
            {
                Logger.Error($"{ioAddress} 地址违规 ,ex:{e.Message}");
                UpdateQualityAndTime(new List<IOAddress> {ioAddress}, DateTime.Now, 4);
            }

            return null;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                var regArea = GetRegArea(ioPackage.IoAddresses[0].Register);
                if (regArea.AreaName.StartsWith("DB"))
                {
                    if (ioAddress.ExAddress != null &&
                        ioAddress.ExAddress.StartsWith("STRING"))
                    {
                        if (ioPackage.Register ==
                            ioAddress.Register + ioAddress.RegNo + ".STRING")
                        {
                            regArea = GetRegArea(
                                ioPackage.IoAddresses[0].ExAddress?.AreaParse());
                            // Two extra bytes are allowed for the string's length header when the
                            // string is checked against the batch limit.
                            return GetCombineLength(ioPackage, ioAddress) + 2 <=
                                   regArea.OnceReadCnt;
                        }

                        return false;
                    }
                    else
                    {

                        if (ioPackage.Register !=
                            ioAddress.Register + ioAddress.RegNo + "." +
                            ioAddress.ExAddress?.Substring(0, 3))
                        {
                            return false;
                        }

                        regArea = GetRegArea(
                            ioPackage.IoAddresses[0].ExAddress?.AreaParse());
                        return GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt;
                    }
                }
                else if (regArea != null)
                {
                    if (ioPackage.Register == ioAddress.Register)
                    {
                        return GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt;
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"{e.Message}");
            }

            return false;
        }

        protected override void AddToIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            if (!ioPackage.Contains(ioAddress))
            {
                ioPackage.Add(ioAddress);
                var ioStartAddress = GetPackageAddr(ioPackage);
                var ioAddr = GetRegAddr(ioAddress);
                // The package start moves down when the new address lies below it. The length is
                // then measured again from the new start so that it covers both the old end and
                // the new address.
                var min = Math.Min(ioStartAddress, ioAddr);
                if (ioStartAddress > ioAddr)
                {
                    if (ioAddress.Register.StartsWith("DB"))
                    {
                        ioPackage.StartAddress =
                            ioAddress.ExAddress.AddrParse(AddressType.Decimal).ToString();
                    }
                    else
                    {
                        ioPackage.StartAddress = ioAddress.RegNo;
                    }
                }

                if (ioAddress.ExAddress != null && ioAddress.ExAddress.StartsWith("STRING"))
                {
                    // String addresses add 2 bytes to the end, for the length header ahead of the
                    // characters.
                    ioPackage.Length = Math.Max(ioPackage.Length + ioStartAddress,
                        ioAddr + ioAddress.Length) + 2 - GetPackageAddr(ioPackage);
                }
                else
                {
                    ioPackage.Length = Math.Max(ioPackage.Length + ioStartAddress,
                                                   ioAddr + ioAddress.Length) -
                                       GetPackageAddr(ioPackage);
                }
            }
        }

        protected override void SortIoAddresses(IList<IOAddress> ioAddresses)
        {
            // Addresses are sorted by the first number in the extended address, or by RegNo when
            // none is set. A value that is not numeric throws.
            var list = ioAddresses.OrderBy(t => int.Parse(
                string.IsNullOrEmpty(t.ExAddress?.Trim()) ? t.RegNo
                    : Regex.Match(t.ExAddress?.Trim(), "\\d{1,}").Value)).ToList();
            for (var i = 0; i < ioAddresses.Count; i++)
            {
                ioAddresses[i] = list[i];
            }
        }

        public override int GetPackageAddr(IOPackage packet)
        {
            var regArea = GetRegArea(packet.IoAddresses[0].Register);
            if (regArea.AreaName.StartsWith("DB"))
            {
                regArea = GetRegArea(packet.IoAddresses[0].ExAddress.AreaParse());
            }

            if (regArea.RegDataType == RegDataType.Bit)
            {
                // Bit packages start on a 16-bit boundary. For example, start byte 3 is bit 24,
                // which aligns down to bit 16.
                return (int.Parse(packet.StartAddress) * 8) - (int.Parse(packet.StartAddress) * 8) % 16;
            }

            return int.Parse(packet.StartAddress);
        }

        public override int GetRegAddr(IOAddress iOAddress)
        {
            if (iOAddress.Register.StartsWith("DB"))
            {
                var regArea = GetRegArea(
                    iOAddress.ExAddress.AreaParse());
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    // Bit addresses are counted in bits, as byte * 8 + bit number. Byte areas are
                    // counted in bytes.
                    return iOAddress.ExAddress.AddrParse(AddressType.Decimal) * 8 +
                           int.Parse(iOAddress.BitNo);
                }
                else
                {
                    return iOAddress.ExAddress.AddrParse(AddressType.Decimal);
                }
            }

            var area = GetRegArea(iOAddress.Register);
            if (area.RegDataType == RegDataType.Bit)
            {
                return base.GetRegAddr(iOAddress) * 8 + int.Parse(iOAddress.BitNo);
            }

            return base.GetRegAddr(iOAddress);
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                var regArea = GetRegArea(ioAddress.Register);
                if (regArea.AreaName.StartsWith("DB"))
                {
                    if (ioPackage.Register !=
                        ioAddress.Register + ioAddress.RegNo + "." +
                        ioAddress.ExAddress.Substring(0, 3))
                    {
                        return false;
                    }

                    regArea = GetRegArea(
                        ioPackage.IoAddresses[0].ExAddress.AreaParse());

                    if (regArea != null && regArea.AddressWidth != AddressWidth.Bit)
                    {
                        // Writes are merged only when the address touches either end of the
                        // package exactly and the total stays within 60% of the batch limit. DB
                        // bit areas never merge.
                        if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6 &&
                            (
                                GetRegAddr(ioAddress) + ioAddress.Length ==
                                GetPackageStartAddr(ioPackage) ||
                                GetPackageStartAddr(ioPackage) + ioPackage.Length ==
                                GetRegAddr(ioAddress)))
                        {
                            return true;
                        }

                        return false;
                    }
                }
                else if (ioPackage.Register == ioAddress.Register)
                {
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6 &&
                        (GetRegAddr(ioAddress) + ioAddress.Length ==
                         GetPackageStartAddr(ioPackage) ||
                         GetPackageStartAddr(ioPackage) + ioPackage.Length ==
                         GetRegAddr(ioAddress)))
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return false;
                }

                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"{e.Message}");
            }

            return false;
        }

        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            RegArea regArea;
            if (ioPackage.Register.StartsWith("DB"))
            {
                regArea = GetRegArea(ioPackage.IoAddresses[0].ExAddress.AreaParse());
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    IOAddress ioAddress = ioPackage.IoAddresses.OrderByDescending(
                            t => GetRegAddr(t))
                        .First();
                    return GetRegAddr(ioAddress) + ioAddress.Length;
                }
                else
                {
                    IOAddress ioAddress = ioPackage.IoAddresses.OrderByDescending(
                            t => int.Parse(t.RegNo) * 8)
                        .First();
                    return GetRegAddr(ioAddress) + ioAddress.Length * ((int) regArea.AddressWidth / 8);
                }
            }

            regArea = GetRegArea(ioPackage.Register);
            if (regArea.RegDataType == RegDataType.Bit)
            {
                IOAddress ioAddress = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t))
                    .First();
                return GetRegAddr(ioAddress) + ioAddress.Length;
            }
            else
            {
                IOAddress ioAddress = ioPackage.IoAddresses.OrderByDescending(
                                                   t => int.Parse(t.RegNo) * 8)
                                               .First();
                return GetRegAddr(ioAddress) +
                       ioAddress.Length * ((int) regArea.AddressWidth / 8);
            }
        }

        protected int GetRegEndAddr(IOAddress address)
        {
            return GetRegAddr(address) + address.Length;
        }

        public override void Init()
        {
            base.Init();

            RegAreas.Add(new RegArea
            {
                AreaName = "I",
                AreaDescription = "输入寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 240,
                IsReadOnly = true,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 127)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "IB",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 16)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "IW",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 8)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "ID",
                AreaDescription = "输入寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 4)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "Q",
                AreaDescription = "输出寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 240,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 127)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QB",
                AreaDescription = "输出寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 16)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QW",
                AreaDescription = "输出寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 4,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 8)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QD",
                AreaDescription = "输出寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 2,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 4)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "DB",
                AreaDescription = "数据寄存器字节",
                AddressType = AddressType.Decimal,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5119)
                }
            });


            RegAreas.Add(new RegArea
            {
                AreaName = "M",
                AreaDescription = "辅助继电器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 255)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MB",
                AreaDescription = "辅助继电器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 31)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MW",
                AreaDescription = "辅助继电器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 30)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MD",
                AreaDescription = "辅助继电器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 28)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "L",
                AreaDescription = "临时寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 511)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LB",
                AreaDescription = "临时寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 63)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LW",
                AreaDescription = "临时寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 62)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LD",
                AreaDescription = "临时寄存双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 60)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SM",
                AreaDescription = "特殊寄存器点",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 1439)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMB",
                AreaDescription = "特殊寄存器字节",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 179)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMW",
                AreaDescription = "特殊寄存器字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 178)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMD",
                AreaDescription = "特殊寄存器双字",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 176)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "C",
                AreaDescription = "计数器",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 255)
                }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "T",
                AreaDescription = "定时器",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 255)
                }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBX",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 960,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5119)
                }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBB",
                AddressType = AddressType.Decimal,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5119)
                }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBW",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 127,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5118)
                }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "DBD",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.DWord,
                OnceReadCnt = 125,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5116)
                }
            });
            // STRING points to DBB as its parent, so DBB must be registered first.
            RegAreas.Add(new RegArea()
            {
                AreaName = "STRING",
                AddressType = AddressType.Decimal,
                AddressWidth = AddressWidth.Byte,
                RegDataType = RegDataType.Byte,
                ParentRegArea = RegAreas.Where(t => t.AreaName == "DBB").First(),
                OnceReadCnt = 125,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 5116)
                }
            });
        }
    }
}
