/*
 * Implements Modbus slaves that answer requests from the values of listened registers. ModbusSlave
 * groups the listened registers by area and address when listening begins. ModbusSlaveRtu parses
 * each received request, reads or writes those registers, and encodes a reply or an exception.
 * ModbusSlaveTcp reuses that logic by stripping the 6-byte TCP header from requests and adding it
 * back to replies. BeginListen must run before requests arrive, because without the grouping every
 * request gets exception code 0x02.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Modbus
{
    public abstract class ModbusSlave : BaseModbus
    {
        /// <summary>
        /// Maps each area to a lookup from register address to the listened registers at that
        /// address; ExcuteCmd only answers areas present here.
        /// </summary>
        protected Dictionary<RegArea, System.Linq.ILookup<int, RegInfo>> ListenRegGroup;
        protected ModbusSlave(IComm comm, string address) : base(comm, address)
        {
        }
        protected ModbusSlave(IComm comm, int address) : base(comm, address)
        {
        }

        public override void BeginListen(List<string> regNames, int pollRate = 500)
        {
            OnBeforeScan(regNames);
            foreach (var item in ListenReg)
            {
                // Every listened register starts at 0, so addresses that were never written read
                // as 0.
                item.Value.Value = 0;
            }
            // Registers with the same area and address share one lookup entry, and ExcuteCmd uses
            // only the first of them.
            ListenRegGroup = ListenReg.Values.ToLookup(t => t.RegArea, t => t).ToDictionary(t => t.Key, t => t.ToLookup(p => p.Address, p => p));
            RegReadingRegister();
        }
    }
    /// <summary>
    /// ModbusRtu从站
    /// </summary>
    [Company("莫迪康(Modicon)")]
    [DisplayName("ModbusRtu(从站)"), Description("ModbusRtu通信 地址范围:000001~065536、100001~165536、400001~465536、300001~365536、")]
    public class ModbusSlaveRtu : ModbusSlave
    {
        public ModbusSlaveRtu(IComm comm, int address = 0x01) : base(comm, address)
        {
            TargetDevice = "ModbusSlaveRtu";
            CodeType=CodeType.Bin;
            if (comm != null)
            {
                // Requests are framed from an 8-byte header, and the lambda returns how many bytes
                // follow it. For multiple writes that is the byte count at index 6 plus 1, since
                // the rest of the data and the 2 CRC bytes remain; other requests are exactly 8
                // bytes. Example: writing 2 registers with byte count 4 gives 8 + 5 = 13 bytes.
                comm.ResponseInfos = new List<ResponseInfo>() { new ResponseInfo(ResponseType.LengthAndUnknownLength) { Length = 8, ComputeLengthFromData = (data) => {
                                if (data[1]==(Byte)ModbusFunCode.WriteMultipleCoil || data[1] == (Byte)ModbusFunCode.WriteMultipleRegister)
                                {
                                    return data[6] + 1;
                                }
                                else if (data[1] == (Byte)ModbusFunCode.WriteSingleCoil || data[1] == (Byte)ModbusFunCode.WriteSingleRegister)
                                {
                                    return 0;
                                }
                                return 0;
                            } }
                };
                comm.DataReceived += Comm_DataReceived;
            }
        }
        public ModbusSlaveRtu(IComm comm, string address = "1") : this(comm, int.Parse(address))
        {
        }

        /// <summary>
        /// 执行指令
        /// </summary>
        /// <param name="bytes">接收到的指令</param>
        /// <returns></returns>
        protected BaseCmd ExcuteCmd(List<byte> bytes)
        {
            // Frames shorter than 8 bytes, or for another slave address, return null, so no reply
            // is sent.
            if (bytes == null || bytes.Count < 8) return null;
            var cmd = new ModbusRtuCmd(bytes);
            if (cmd.DeviceAddress != this.DeviceAddress) return null;

            var resgrp = null as ILookup<int, RegInfo> ;
            // Ws2812Control and unknown function codes keep the coil type.
            ModbusAddressType addType = ModbusAddressType.C;
            var funCode = (ModbusFunCode)cmd.GetModbusFuctionCode();
            switch (funCode)
            {
                case ModbusFunCode.WriteSingleCoil:
                case ModbusFunCode.ReadMultipleCoil:
                case ModbusFunCode.WriteMultipleCoil:
                    addType = ModbusAddressType.C;
                    break;
                case ModbusFunCode.ReadInputStatus:
                    addType = ModbusAddressType.DI;
                    break;
                case ModbusFunCode.ReadMultipleHoldRegister:
                case ModbusFunCode.WriteSingleRegister:
                case ModbusFunCode.WriteMultipleRegister:
                    addType = ModbusAddressType.HR;
                    break;
                case ModbusFunCode.ReadInputRegister:
                    addType = ModbusAddressType.IR;
                    break;
                case ModbusFunCode.Ws2812Control:
                    break;
                default:
                    break;
            }
            // The area is looked up by the address type's name, and cmd.RegArea is replaced only
            // when that area is listened.
            var regArea = GetRegArea($"{addType}");
            if (ListenRegGroup?.ContainsKey(regArea) ?? false)
            {
                resgrp = ListenRegGroup[regArea];
                cmd.RegArea = GetRegArea($"{addType}");
            }

            ModbusResponseCmd resCmd = new ModbusResponseCmd()
            {
                DataDirect = cmd.DataDirect,
                DeviceAddress = cmd.DeviceAddress,
                Address = cmd.Address,
                RegArea = cmd.RegArea,
                DataLength = cmd.DataLength,
                FunCode = cmd.FunCode
            };

            // If the area has no listened registers, the reply is exception code 0x02.
            if (!(resgrp?.Count > 0))
            {
                resCmd.ErrorCode = 0x02;
            }
            else
            {
                if (cmd.DataDirect == DataDirect.Read)
                {
                    List<int> writeVal = new List<int>();
                    // For a read, each address in the range yields one value, or 0 where nothing
                    // is listened.
                    for (int i = cmd.Address; i < cmd.Address + cmd.DataLength; i++)
                    {
                        if (resgrp?.Contains(i) ?? false)
                        {
                            writeVal.Add(resgrp[i].First().Value.Value);
                        }
                        else
                        {
                            writeVal.Add(0);
                        }
                    }
                    resCmd.WriteParams = writeVal;
                }
                else
                {
                    int writeCount = cmd.WriteParams?.Count ?? 0;
                    if (resgrp != null)
                    {
                        // Writes stop at DataLength or at the count of parsed values, whichever is
                        // smaller, so padded coil bits beyond the quantity are ignored.
                        for (int i = cmd.Address; i < cmd.Address + cmd.DataLength && i - cmd.Address < writeCount; i++)
                        {
                            if (resgrp.Contains(i))
                            {
                                var item = resgrp[i].First();
                                item.Value = cmd.WriteParams[i-cmd.Address];
                                item.Short =(Int16)item.Value.Value;
                            }
                        }
                        // Rebuilds the 32-bit values of register pairs that overlap the write,
                        // starting 3 addresses before it, with the register at i as the high word
                        // and i+1 as the low word. Example: writing 1 register at address 10
                        // updates the pairs starting at 7 through 10.
                        for (int i = cmd.Address-3; i < cmd.Address + cmd.DataLength; i++)
                        {
                            if (resgrp?.Contains(i) ?? false)
                            {
                                var item = resgrp[i].First();
                                if (resgrp.Contains(i+1))
                                {
                                    item.Int32=item.UShort<<16 | resgrp[i+1].First().UShort;
                                }
                            }
                        }
                    }
                    // Word writes are mirrored into the listened bits of the bit area with the
                    // same name: bit j of the value at address i goes to bit address i*16+j.
                    // Example: writing 0x0005 to address 2 sets bits 32 and 34 to 1 and bits 33
                    // and 35 to 47 to 0.
                    if (cmd.RegArea.RegDataType ==RegDataType.Word)
                    {
                        var regArea1=RegAreas.Where(t => t.AreaName == cmd.RegArea.AreaName && t.RegDataType == RegDataType.Bit).FirstOrDefault();
                        if (ListenRegGroup.ContainsKey(regArea1))
                        {
                            var resgrpbit = ListenRegGroup[regArea1];
                            for (int i = cmd.Address; i < cmd.Address + cmd.DataLength && i - cmd.Address < writeCount; i++)
                            {
                                for (int j = 0; j < 16; j++)
                                {
                                    if (resgrpbit.Contains(i * 16 + j))
                                    {
                                        var regInfo = resgrpbit[i * 16 + j].First();
                                        regInfo.Value = (cmd.WriteParams[i - cmd.Address] >> j) & 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Completion is signalled after every handled request, exception replies included.
            OnScanCompleted();
            return resCmd;
        }

        /// <summary>
        /// 当收到数据时执行该指令
        /// </summary>
        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            var cmd = this.ExcuteCmd(e.ReceivedData);
            if (cmd!=null)
            {
                // The reply is encoded and sent back on the same link.
                this.Comm?.SendBytes(cmd.Encoding());
            }
        }

        protected override bool OnScan()
        {
            return (this.Comm?.ConnectState==ConnectStates.Connected);
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // Runs a locally built command through the request handler as if it had been received,
            // and wraps the encoded reply; returns null when the handler ignores the command.
            var res = this.ExcuteCmd(cmd.Encoding());
            if (res!=null)
            {
                var message = new ModbusRtuMessage(this, cmd.RegArea) { Log = Log };
                message.MessageBody=res.Encoding();
                return message;
            }
            return null;
        }

        internal override BaseModbusCmd CreateCmd(string regName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            return new ModbusRtuCmd() {
                DeviceAddress =DeviceAddress,
                RegArea = GetRegArea(regName),
                DataDirect =dataDirect,
                DataLength =dataLength,
                Address =ModbusTagExtersion.ModbusAddrParse(regName)
            };
        }
    }
    /// <summary>
    /// ModbusTcp从站
    /// </summary>
    [Company("莫迪康(Modicon)")]
    [DisplayName("ModbusTcp(从站)"), Description("ModbusTcp从站通信 地址范围:000001~065536、100001~165536、400001~465536、300001~365536、")]
    [DefaultCommWay(typeof(TcpServerComm),Port =502)]
    public class ModbusSlaveTcp : ModbusSlaveRtu
    {
        /// <summary>
        /// Passing null to the base keeps the RTU framing and handler off this link; the TCP ones
        /// are set below.
        /// </summary>
        public ModbusSlaveTcp(IComm comm, int address = 0x01) : base(null, address)
        {
            this.Comm = comm;
            TargetDevice = "ModbusSlaveTcp";
            CodeType = CodeType.Bin;
            if (comm != null)
            {
                comm.ResponseInfos = new List<ResponseInfo>() { new ResponseInfo(ResponseType.LengthAndUnknownLength) {
                    // The length after the 6-byte header comes from byte 5, the low byte of the
                    // header's length field.
                    Length = 6,
                    ComputeLengthFromData = (data) => { return data[5]; }
                }
                };
                comm.DataReceived += Comm_DataReceived;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
            }
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = this.Comm.ConnectState;
        }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            // The 6-byte header is kept so the transaction id can be echoed back. A CRC is added
            // to the rest, so ExcuteCmd gets an RTU frame with a valid CRC.
            var requestInfo = e.ReceivedData.Take(6).ToList();
            var bytes = e.ReceivedData.Skip(6).ToList();
            bytes.AddRange(BitConverter.GetBytes((UInt16)bytes.CheckCRC()));
            var cmd = this.ExcuteCmd(bytes);
            if (cmd!=null)
            {
                List<byte> sendbody = cmd.Encoding();
                // The header length is set to the reply's size without its CRC, and only that many
                // bytes are appended. Example: a 9-byte reply to a 2-register read gives length 7.
                requestInfo[5] = (byte)(sendbody.Count-2);
                requestInfo.AddRange(sendbody.Take(requestInfo[5]));
                this.Comm?.SendBytes(requestInfo);
            }
        }

        public ModbusSlaveTcp(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }

        public override void Dispose()
        {
            if (this.Comm!=null)
            {
                // The handlers are detached so the link no longer calls into a disposed slave.
                this.Comm.DataReceived -= Comm_DataReceived;
                this.Comm.ConnectStateChanged -= Comm_ConnectStateChanged;
            }
            base.Dispose();
        }

    }
}
