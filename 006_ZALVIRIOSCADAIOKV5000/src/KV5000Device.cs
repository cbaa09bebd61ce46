/*
 * Drives a KV5000 PLC over a text protocol. It defines the register-area table, decides which tag
 * addresses may share one read or write package, turns each package into a KV5000Command frame,
 * and passes replies to KV5000Message for decoding. Mixed-address areas write an address as a word
 * number followed by a two-digit bit number. GetMixHexAddress and GetMixHexAddressStr convert
 * between that form and a linear bit index (word*16+bit), and the packaging and command overrides
 * work on the linear value.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Linq;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.KV5000
{
    public class KV5000Device : PlcDevice
    {

        public override string ClassType
        {
            get => typeof(KV5000Device).FullName + "," + typeof(KV5000Device).Assembly.ManifestModule.Name;
            set { }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get => KV5000Config;
            // Assigning a config of any other type leaves KV5000Config null, because of the as
            // cast.
            set => KV5000Config = value as KV5000Config;
        }
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            RegArea regArea = GetRegArea(ioAddress.Register);
            if (regArea.AddressType == AddressType.MixHex)
            {
                // A mixed-area address only joins a package of the same register, and only while
                // it lies fewer than OnceReadCnt bits past the package start: with OnceReadCnt
                // 160, start "1000" (linear 160) accepts "1915" (linear 319, 159 past) but refuses
                // "2000" (linear 320).
                if (ioPackage.Register != ioAddress.Register) return false;
                var pakageStart = GetMixHexAddress(int.Parse(ioPackage.StartAddress));
                var ioAd = GetMixHexAddress(int.Parse(ioAddress.RegNo));
                return regArea.OnceReadCnt > (ioAd - pakageStart);
            }

            return base.CanAddToReadIoPackage(ioPackage, ioAddress);
        }


        /// <summary>
        /// Set only through the ProtocolConfig setter.
        /// </summary>
        [JsonIgnore]
        internal KV5000Config KV5000Config { get; private set; }

        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var command = new KV5000Command() { CommandType = commandType };
            var regArea = GetRegArea(ioPackage.Register);
            var dataLength = ioPackage.Length;
            int startAddr = 0;
            if (regArea.AddressType == AddressType.MixHex && commandType == CommandType.Read)
            {
                startAddr = GetPackageAddr(ioPackage);
                // Mixed reads are padded to whole 16-bit words: start "1005" (linear 165) in a bit
                // area gives startAddr 160, and length 20 gives ceil((165-160+20)/16)*16 = 32.
                dataLength = (int)Math.Ceiling((GetMixHexAddress(int.Parse(ioPackage.StartAddress)) - startAddr + ioPackage.Length) / 16.0f) * 16;
            }
            else startAddr = GetPackageAddr(ioPackage);


            if (commandType == CommandType.Write)
            {    
                // Writes take their start from GetPackageStartAddr and their values from
                // GetWritePara, and keep the package length unpadded.
                startAddr = GetPackageStartAddr(ioPackage);
                command.WriteParams = GetWritePara(ioPackage);
            }
            command.DataLength = dataLength;
            command.Address = startAddr;
            command.RegArea = regArea;
            return new CommandInfo(command.Encoding().ToArray(), commandType)
            {
                ResponseInfos = new[] {
                    new ResponseInfo()
                    {
                        // The reply counts as complete once CR LF (13, 10) arrives, the same
                        // terminator that Encoding appends to the request.
                        ResponseType = ResponseType.EndFlag,
                        EndFlags = new byte[] {13,10 }
                    }
                }
            };
        }

        public override int GetPackageAddr(IOPackage packet)
        {
            var regArea = GetRegArea(packet.Register);
            if (regArea.AddressType == AddressType.MixHex)
            {
                var mAddress = GetMixHexAddress(int.Parse(packet.StartAddress));
                // Bit areas round down to the start of their 16-bit word, so linear 165 becomes
                // 160. Other mixed areas keep the exact linear address.
                if (regArea.RegDataType == RegDataType.Bit) return mAddress - mAddress % 16;
                return mAddress;
  
            }
            return base.GetPackageAddr(packet);
        }

        public override int GetRegAddr(IOAddress iOAddress)
        {
            var regArea = GetRegArea(iOAddress.Register);
            if (regArea.AddressType == AddressType.MixHex)
            {
                return GetMixHexAddress(int.Parse(iOAddress.RegNo));
            }
            return base.GetRegAddr(iOAddress);
        }

        public int GetMixHexAddress(int Address)
        {
            // D3 pads the number to at least three digits so the last two are always the bit
            // number: 1003 gives word 10 and bit 3, so 10*16+3 = 163, and 5 becomes "005", which
            // gives 5.
            var s = Address.ToString("D3");
            return int.Parse(s.Substring(0, s.Length - 2)) * 16 + int.Parse(s.Substring(s.Length - 2));
        }

        public string GetMixHexAddressStr(int address)
        {
            // Inverse of GetMixHexAddress for bit numbers 0 to 15: 163 gives "10" and "03", so
            // "1003".
            var add = Math.Floor(address * 1.0 / 16);
            return add.ToString() + (address % 16).ToString("D2");
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            var response = new KV5000Message(this, GetRegArea(deviceCommand.IoPackage.Register))
            { MessageBody = data.ToList() };

            // A read succeeds only if ParsePackage accepts the decoded values. A write, or any
            // reply that carries an error, succeeds exactly when no error message was set.
            if (response.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
                return new InvokeResult()
                {
                    IsSuccess = ParsePackage(deviceCommand.IoPackage, response),

                };
            else
                return new InvokeResult()
                {
                    IsSuccess = response.ErrorMsg == null,
                    Message = response.ErrorMsg
                };
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register) return false;
                var regArea = GetRegArea(ioPackage.Register);
                if (regArea != null)
                {
                    // Returning false keeps bit tags out of shared write packages.
                    if (regArea.RegDataType == RegDataType.Bit) return false;
                    // A combined write must stay within 60% of OnceReadCnt. For a 128-word area
                    // the limit is 76.8, so at most 76 words.
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt*0.6)
                    {
                        //当前变量和ioPackAge 相邻
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) || GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            return true;
                        }
                        return false;
                    }
                }       
            }
            catch (Exception ex)
            {
                // Any exception from the lookups, such as First on a package with no addresses, is
                // logged and the address is refused.
                Logger.Error(ex.Message);
            }
            return false;
        }

        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // Takes the entry with the highest register address and returns its RegNo plus its
            // length, so "100" with length 2 gives 102.
            var ad = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(ad.RegNo) + ad.Length;
        }

        protected int GetRegEndAddr(IOAddress address)
        {
            return int.Parse(address.RegNo) + address.Length;
        }

        public override void Init()
        {
            base.Init();
            // Discards any areas set by base.Init and installs the fixed table. R, MR, LR and CR
            // use mixed addressing, B and W use hex, and the rest use decimal. Bit areas read 160
            // at once, the double-word timer and counter areas read 64, and word areas read 128.
            RegAreas = new List<RegArea>();
            RegAreas.Add(new RegArea() { AreaName = "R", AddressType = AddressType.MixHex, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit,OnceReadCnt=160 });
            RegAreas.Add(new RegArea() { AreaName = "B", AreaDescription = "链路继电器", AddressType = AddressType.HEX, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit, OnceReadCnt = 160 });
            RegAreas.Add(new RegArea() { AreaName = "MR", AreaDescription = "内部辅助继电器", AddressType = AddressType.MixHex, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit, OnceReadCnt = 160 });
            RegAreas.Add(new RegArea() { AreaName = "LR", AreaDescription = "内部辅助继电器", AddressType = AddressType.MixHex, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit, OnceReadCnt = 160 });
            RegAreas.Add(new RegArea() { AreaName = "CR", AreaDescription = "控制继电器", AddressType = AddressType.MixHex, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit, OnceReadCnt = 160 });
            RegAreas.Add(new RegArea() { AreaName = "VB", AreaDescription = "工作继电器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutByte, RegDataType = RegDataType.Bit, OnceReadCnt = 160 });
            RegAreas.Add(new RegArea() { AreaName = "TC", AreaDescription = "定时器(当前值)", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord, OnceReadCnt = 64 });
            RegAreas.Add(new RegArea() { AreaName = "CC", AreaDescription = "计数器(当前值)", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord, OnceReadCnt = 64 });
            RegAreas.Add(new RegArea() { AreaName = "DM", AreaDescription = "数据存储器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            // DM must already be in the list, since the parent is looked up among the areas added
            // so far; moving DM below this line would leave ParentRegArea null.
            RegAreas.Add(new RegArea() { AreaName = "DM_Bit", AreaDescription = "数据存储器(Bit)", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, ParentRegArea = RegAreas.FirstOrDefault(t => t.AreaName == "DM"), OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "EM", AreaDescription = "扩展数据存储器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "FM", AreaDescription = "文件寄存器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "ZF", AreaDescription = "文件寄存器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "W", AreaDescription = "链路寄存器", AddressType = AddressType.HEX, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "TM", AreaDescription = "临时存储器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "CM", AreaDescription = "控制存储器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });
            RegAreas.Add(new RegArea() { AreaName = "VM", AreaDescription = "工作存储器", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 128 });

        }
    }
}
