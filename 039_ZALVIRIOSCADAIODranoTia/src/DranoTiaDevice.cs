/*
 * Drives a Modbus RTU device whose settings (network address, mask, gateway, ports, work mode,
 * work state, version, progress) sit at fixed holding registers, and whose X and Y names map to
 * the DI and C areas. Packages are grouped and addressed through CanAddToReadIoPackage,
 * GetPackageAddr, GetRegAddr and GetRegArea. BuildCmdInfo then turns each package into an encoded
 * frame with a rule for the reply's length, and HandleResponse turns the reply into tag values.
 * The settings names get address 0 while packages are built, and their real register is chosen
 * only in BuildCmdInfo. Program and Firmware packages produce an empty frame instead of a Modbus
 * request.
 */
namespace ZALVIRIO.SCADA.IO.DranoTia
{
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.IO.BaseModbus;
    using ZALVIRIO.SCADA.IOCore.Command;
    using ZALVIRIO.SCADA.IOCore.Config;
    using ZALVIRIO.SCADA.IOCore.Device;
    using ZALVIRIO.SCADA.IOCore.ExTool;
    using ZALVIRIO.SCADA.IOCore.Tag;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// Extends BaseModbusRtu and relies on its CreateCmd, GetWritePara and ParsePackage, overriding
    /// only how names resolve to areas and addresses and how the settings registers are read and
    /// written.
    /// </summary>
    public class DranoTiaDevice : BaseModbusRtu
    {

        public override string ClassType
        {
            // The type string is fixed, and assigning ClassType has no effect.
            get => typeof(DranoTiaDevice).FullName + "," + typeof(DranoTiaDevice).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// Kept out of JSON; ProtocolConfig exposes the same object, and a non-DranoTiaConfig value
        /// sets it to null.
        /// </summary>
        [JsonIgnore]
        internal DranoTiaConfig DranoTiaConfig { get; private set; }

        public override ProtocolConfig ProtocolConfig
        {
            get => DranoTiaConfig;
            set => DranoTiaConfig = value as DranoTiaConfig;
        }


        /// <summary>
        /// 添加读取指令类型
        /// </summary>

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // An address joins a read package only if both name the same register and, where the
            // area is known, the combined length stays within the area's OnceReadCnt. An unknown
            // area sets no length limit.
            if (ioPackage.Register == ioAddress.Register)
            {
                var packageAddr = GetPackageAddr(ioPackage);
                var regAddr = GetRegAddr(ioAddress);
                var regInfo = GetRegArea(ioPackage.Register);

                return regInfo == null || GetCombineLength(ioPackage, ioAddress) <= regInfo.OnceReadCnt;
            }

            return false;
        }

        public override int GetPackageAddr(IOPackage packet)
        {
            // Settings registers all report address 0, so they never carry a real offset here.
            // BuildCmdInfo supplies their fixed register.
            if (IsSpecialReg(packet.Register))
            {
                return 0;
            }

            // X and Y are resolved through the DI and C areas. For a BOOL area the start rounds
            // down to a multiple of 16: a parsed start of 37 gives 37 - 37 % 16 = 32.
            if (packet.Register.StartsWith("X") || packet.Register.StartsWith("Y"))
            {
                var areaName = packet.Register;
                var regInfo = GetRegArea(ExTool.AreaParse(areaName));
                // The register name and start address are joined into one string, which
                // ExTool.AddrParse reads using the area's address type.
                var addr = areaName + packet.StartAddress;
                if (regInfo.RegDataType == RegDataType.BOOL)
                {
                    var start = ExTool.AddrParse(addr, regInfo.AddressType);
                    var ret = start - (start % 16);
                    return ret;
                }
                else
                {
                    var ret = ExTool.AddrParse(addr, regInfo.AddressType);
                    return ret;
                }

            }
            return base.GetPackageAddr(packet);
        }


        public override RegArea GetRegArea(string areaName)
        {
            // The name goes through ExTool.AreaParse first. X then maps to the DI area, Y to C,
            // and every settings name to HR. Program and Firmware are not listed, so they fall to
            // the base lookup. A missing area yields null.
            areaName = ExTool.AreaParse(areaName);
            if (areaName == "X" || areaName == "Y")
            {
                if (areaName == "X")
                {
                    return RegAreas.Where(t => t.AreaName == "DI").FirstOrDefault();
                }
                else if (areaName == "Y")
                {
                    return RegAreas.Where(t => t.AreaName == "C").FirstOrDefault();
                }
                return null;
            }

            if(areaName == "Version" || areaName == "Progress")
            {
                return RegAreas.Where(t => t.AreaName == "HR").FirstOrDefault();
            }

            if (areaName == "IP" || areaName == "Mask" || areaName == "GateWay" || areaName == "Port" || areaName == "WorkState" || areaName == "WorkModel" || areaName == "ProgramPort")
            {
                return RegAreas.Where(t => t.AreaName == "HR").FirstOrDefault();
            }
            return base.GetRegArea(areaName);
        }

        public override void Init()
        {
            base.Init();
            // The config is created after base.Init, so any ProtocolConfig assigned before Init is
            // replaced and ProgramPort returns to 8888.
            DranoTiaConfig = new DranoTiaConfig();
        }

        public override int GetRegAddr(IOAddress iOAddress)
        {
            // Settings registers report address 0 here as well, matching GetPackageAddr for the
            // same names.
            if (IsSpecialReg(iOAddress.Register))
            {
                return 0;
            }

            return base.GetRegAddr(iOAddress);
        }


        /// <summary>
        /// 特殊IO判断
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        private bool IsSpecialReg(string regName)
        {
            // Exact, case-sensitive matches on eleven names. Each of them takes BuildCmdInfo's
            // fixed-register path instead of the general read or write.
            return regName == "IP" || regName == "WorkModel" || regName == "Mask" || regName == "GateWay" || regName == "Port" || regName == "ProgramPort" || regName == "Version" || regName == "Progress" || regName == "Program" || regName == "Firmware" || regName == "WorkState";
        }

        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            BaseModbusCommand cmd = null;
            List<int> list = null;
            if (IsSpecialReg(ioPackage.Register))
            {
                // Reading Program or Firmware sends nothing. The result is an empty frame labelled
                // Write, with no reply rule.
                if (ioPackage.Register == "Program" || ioPackage.Register == "Firmware")
                {
                    if (commandType == CommandType.Read)
                    {
                        return new CommandInfo(new byte[0], CommandType.Write);
                    }
                }

                //读取类型
                if (ioPackage.Register == "WorkModel")
                {
                    // Each setting has a fixed holding register and count. IP, Mask and GateWay
                    // span four registers, one per octet, and the others span one.
                    cmd = CreateCmd("HR5", commandType, 1);
                }
                else if (ioPackage.Register == "Progress")
                {
                    cmd = CreateCmd("HR3", commandType, 1);
                }
                else if (ioPackage.Register == "IP")
                {
                    cmd = CreateCmd("HR6", commandType, 4);
                }
                else if (ioPackage.Register == "Port")
                {
                    cmd = CreateCmd("HR10", commandType, 1);
                }
                else if (ioPackage.Register == "ProgramPort")
                {
                    cmd = CreateCmd("HR11", commandType, 1);
                }
                else if (ioPackage.Register == "Mask")
                {
                    cmd = CreateCmd("HR12", commandType, 4);
                }
                else if (ioPackage.Register == "GateWay")
                {
                    cmd = CreateCmd("HR16", commandType, 4);
                }
                else if (ioPackage.Register == "Version")
                {
                    cmd = CreateCmd("HR4", commandType, 1);
                }
                else if (ioPackage.Register == "WorkState")
                {
                    cmd = CreateCmd("HR20", commandType, 1);
                }

                // A write reuses the command built above and switches it to a multi-register write
                // whose length is the number of values supplied.
                if (commandType == CommandType.Write)
                {
                    //写入值类型,2bite高字
                    if (ioPackage.Register == "Port" || ioPackage.Register == "WorkModel" || ioPackage.Register == "ProgramPort" || ioPackage.Register == "Version" || ioPackage.Register == "Progress" || ioPackage.Register == "WorkState")
                    {
                        // The one-register settings write one 16-bit word from the first address's value.
                        ioPackage.IoAddresses[0].GetWriteValue(out ushort val);
                        list = new List<int>() { val };
                    }
                    else
                    {
                        // The remaining settings take their value as text.
                        ioPackage.IoAddresses[0].GetWriteValue(out string ipStr);
                        if (ioPackage.Register == "Program" || ioPackage.Register == "Firmware")
                        {
                            // Writing Program or Firmware also returns an empty frame before any
                            // command is sent.
                            return new CommandInfo(new byte[0], CommandType.Write);
                        }else if(ioPackage.Register == "IP" || ioPackage.Register == "Mask" || ioPackage.Register == "GateWay")
                        {
                            // The text is parsed as an address, and its first four bytes become
                            // four registers, one octet each.
                            var ips = IPAddress.Parse(ipStr).GetAddressBytes();
                            list = new List<int>() { ips[0], ips[1], ips[2], ips[3] };
                        }
                      
                    }

                    cmd.DataLength = list.Count;
                    cmd.ModbusCmdCode= ModbusCmdCode.WriteMultipleRegister;
                }
            }else if (commandType == CommandType.Read)
            {
                //通用寄存器读取
                var regInfo = GetRegArea(ioPackage.Register);
                // The general read starts at the package address. Its span, package address
                // through package address plus length minus one, is aligned to 16 by
                // ExTool.AddressAlignment, and the aligned range's length becomes the read count.
                var packageAddr = GetPackageAddr(ioPackage);
                var addrRang = new RegRange(packageAddr, packageAddr + ioPackage.Length - 1);
                addrRang = ExTool.AddressAlignment(addrRang, AddressAlignmentType.Alignment16);
                cmd = CreateCmd($"{regInfo.AreaName}{packageAddr}", commandType, addrRang.RangeLength);
            }else if (commandType == CommandType.Write)
            {
                //通用寄存器写入
                cmd = CreateCmd($"{ioPackage.Register}{ioPackage.StartAddress}", commandType, 1);
                // The general write targets the package's own register and start address.
                // DataLength comes from the list GetWritePara returns, which replaces the count of
                // 1 given to CreateCmd.
                list = GetWritePara(ioPackage);
                cmd.DataLength = list.Count;
                // A BOOL area is written as coils, and any other area as holding registers.
                var isCoil = GetRegArea(ioPackage.Register).RegDataType == RegDataType.BOOL;
                cmd.ModbusCmdCode= isCoil ? ModbusCmdCode.WriteMultipleCoil : ModbusCmdCode.WriteMultipleRegister;
                // GetWritePara swaps the bytes of each ABCD word for a low-byte-first transport;
                // Modbus sends every word high byte first, so they are swapped back.
                if (!isCoil) list = list.Select(t => (t & 0xFF) << 8 | (t >> 8) & 0xFF).ToList();
            }
            // The first three reply bytes are read, then the rest of the frame is sized from them.
            var resp = new ResponseInfo
            {
                ResponseType = ResponseType.LengthAndUnknownLength,
                Length = 3,
                ComputeLengthFromData = s =>
                {
                    // A function byte above 128 marks a Modbus exception reply: an exception code
                    // already read and a two-byte CRC follow.
                    if (s[1] > 128)
                    {
                        return 2;
                    }
                    else
                    {
                        // A read reply holds s[2] data bytes plus a two-byte CRC, so a count of 8
                        // means 10 more bytes. A write echo has start, quantity and CRC, which is
                        // 5 more bytes, for 8 in all.
                        return cmd.CommandType != CommandType.Write ? s[2] + 2 : 5;
                    }
                }
            };
            // The list stays null for reads. For writes it is set before Encoding is called.
            cmd.WriteParams = list;
            return new CommandInfo(cmd.Encoding(), commandType, resp);
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // The reply is parsed against the area of the package's register. Any error message
            // from the parser fails the command.
            var modbusMessage = new ModbusRtuMessage(this, GetRegArea(deviceCommand.IoPackage.Register)).SetMessageBody(data.ToList());
            if (string.IsNullOrEmpty(modbusMessage.ErrorMsg))
            {
                //读取指令
                if (deviceCommand.CommandType == CommandType.Read)
                {
                    // IP, Mask and GateWay show their four values as dotted text, and every tag in
                    // the package gets that same string.
                    if(deviceCommand.IoPackage.Register == "IP" || deviceCommand.IoPackage.Register == "Mask" || deviceCommand.IoPackage.Register == "GateWay")
                    {
                        foreach (var ioAddress in deviceCommand.IoPackage.IoAddresses)
                        {
                            UpdateIOTagValue(new IOTagValueInfo(ioAddress.TagId, $"{modbusMessage.Data[0]}.{modbusMessage.Data[1]}.{modbusMessage.Data[2]}.{modbusMessage.Data[3]}"));
                        }
                        
                    }else if(deviceCommand.IoPackage.Register == "Port")
                    {
                        foreach (var ioAddress in deviceCommand.IoPackage.IoAddresses)
                        {
                            // Port passes the first value through unchanged to every tag in the
                            // package.
                            UpdateIOTagValue(new IOTagValueInfo(ioAddress.TagId, modbusMessage.Data[0]));
                        }

                    }else if(deviceCommand.IoPackage.Register == "Version")
                    {
                        // Version is shown as uppercase hexadecimal text, so a value of 26 becomes
                        // "1A".
                        foreach (var ioAddress in deviceCommand.IoPackage.IoAddresses)
                        {
                            //16进制
                            UpdateIOTagValue(new IOTagValueInfo(ioAddress.TagId, modbusMessage.Data[0].ToString("X")));
                        }

                    }
                    else
                    {
                        // Every other read goes through the base ParsePackage, including
                        // ProgramPort, WorkModel, WorkState, Progress and the X, Y and general
                        // areas, and its result decides success.
                        return new InvokeResult()
                        {
                            IsSuccess = ParsePackage(deviceCommand.IoPackage, modbusMessage)
                        };
                    }
                    
                    
                }
                // Writes, and reads handled above, succeed once the reply parses without an error
                // message.
                return new InvokeResult() { IsSuccess = true, Message = modbusMessage.ErrorMsg };
            }
            else
            {
                return new InvokeResult() { IsSuccess = false, Message = modbusMessage.ErrorMsg };
            }
        }
    }
}
