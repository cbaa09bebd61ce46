/*
 * Drives a Heidenhain control over a socket session. Connect sends a login frame and waits for an
 * acknowledge. Init registers a read-only bit area and word area. BuildCmdInfo turns each IO
 * package into an encoded HeidenhainCmd plus a response-length rule. HandleResponse decodes
 * replies through HeidenhainMessage and hands reads to the base ParsePackage, and a failed login
 * calls OnNeedReset.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.Heidenhain
{
    /// <summary>
    /// 海德汉通讯类
    /// </summary>
    public class HeidenhainDevice : PlcDevice
    {
        /// <summary>
        /// Reports the full type name and the module file name joined by a comma; assignments are
        /// ignored.
        /// </summary>
        public override string ClassType { get => typeof(HeidenhainDevice).FullName + "," + typeof(HeidenhainDevice).Assembly.ManifestModule.Name; set { } }


        /// <summary>
        /// 协议参数配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => HeidenhainConfig; set => HeidenhainConfig = value as HeidenhainConfig; }
        /// <summary>
        /// 海德汉协议参数配置
        /// </summary>
        [JsonIgnore]
        internal HeidenhainConfig HeidenhainConfig { get; private set; }

        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            // DataLength starts as the package length; for commands other than Read it stays so,
            // and no address is set here.
            BasePlcCommand cmd = new HeidenhainCmd() { DataLength = ioPackage.Length };
            var regArea = GetRegArea(ioPackage.Register);
            if (commandType == CommandType.Read)
            {

                if (regArea.RegDataType == RegDataType.BIT)
                {
                    // Bit reads are rounded up to a multiple of 16; e.g. a length of 20 gives
                    // ceil(1.25) = 2, so 32 bits are requested.
                    cmd.DataLength = (int)(Math.Ceiling(ioPackage.Length / 16.0)) * 16;
                    cmd.Address = GetPackageAddr(ioPackage);
                }
                else
                {
                    // The register name and start address are joined as text and parsed as a
                    // decimal address.
                    string strAddr = ioPackage.Register + ioPackage.StartAddress;
                    cmd.DataLength = ioPackage.Length;
                    cmd.Address = ExTool.AddrParse(strAddr, AddressType.DECIMAL);
                }
            }
            cmd.RegArea = regArea;
            cmd.CommandType = commandType;
            // The reply is read as an 8-byte head, and the length callback returns the byte at
            // index 3 of that head.
            return new CommandInfo(cmd.Encoding().ToArray(), commandType, new ResponseInfo[]
            { new ResponseInfo(){ ResponseType =  ResponseType.CUSTOM_SOCKET, ComputeLengthFromData = (data) => { return data[3]; },Length = 8 } });
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            HeidenhainMessage heidenhainMessage = new HeidenhainMessage(this, GetRegArea(deviceCommand.IoPackage.Register))
            {
                MessageBody = data.ToList<byte>()
            };
            // Error-free reads are judged by the base ParsePackage; any other reply succeeds only
            // when ErrorMsg is null, and that message is passed on.
            if (heidenhainMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                return new InvokeResult() { IsSuccess = ParsePackage(deviceCommand.IoPackage, heidenhainMessage) };
            }
            return new InvokeResult() { IsSuccess = heidenhainMessage.ErrorMsg == null, Message = heidenhainMessage.ErrorMsg };
        }

        public override void Init()
        {
            base.Init();
            // Added after base.Init. Both areas are read-only and read at most 240 units at once,
            // with bit addresses spanning 4150 to 4582.
            RegAreas.Add(new RegArea()
            {

                AreaName = "Bit",
                AreaDescription = "Bit",
                AddressWidth = AddressWidth._8,
                RegDataType = RegDataType.BIT,
                OnceReadCnt = 240,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(4150,4582),
                }
            });
            // Word addresses span 0 to 500, as given to RegRange.
            RegAreas.Add(new RegArea()//输入区
            {
                AreaName = "Word",
                AreaDescription = "Word",
                AddressWidth = AddressWidth._8,
                RegDataType = RegDataType.WORD,
                OnceReadCnt = 240,
                IsReadOnly = true,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0,500)
                }
            });

        }

        /// <summary>
        /// 建立连接
        /// </summary>
        /// <returns></returns>
        protected override InvokeResult Connect()
        {
            // The login frame is sent only when the base socket connection succeeds; otherwise
            // control goes straight to the reset.
            if (base.Connect().IsSuccess)
            {
                try
                {
                    bool connect = false;
                    List<byte> buffer = new List<byte>
                    {
                        0x00,0x00,0x00,0x09,0x41,
                        0x5F,0x4C,0x47,0x50,0x4C,0x43,0x44,0x45,0x42,0x55,0x47,0x00
                    };
                    base.IOController.Session.Write(buffer.ToArray());
                    // Blocks three seconds so the reply can land in ReceiveBuffer before it is
                    // taken; a reply arriving later is not seen and the login fails.
                    Thread.Sleep(3000);
                    ///连接成功
                    var test = base.IOController.ReceiveBuffer;
                    // The answer is taken out of the buffer so the first read does not see it; the
                    // login holds when it is the acknowledge "T_OK".
                    byte[] receiveData = test.GetAndRemoveRange(0, test.Count);
                    if (receiveData.Length >= 8 && Encoding.ASCII.GetString(receiveData, 4, 4) == "T_OK")
                    {
                        connect = true;
                    }
                    if (connect)
                    {
                        return new InvokeResult() { IsSuccess = true };
                    }

                }
                catch (Exception)
                {

                }
            }
            // Reached on a failed base connect, a missing acknowledge or any exception swallowed
            // by the empty catch.
            OnNeedReset();
            return new InvokeResult() { IsSuccess = false };
        }

        /// <summary>
        /// Returns one past the last address in the package: the entry with the highest register
        /// address plus its length, e.g. 120 with length 2 gives 122. An empty IoAddresses makes
        /// First throw InvalidOperationException.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var tmpAddr = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();

            return GetRegAddr(tmpAddr) + tmpAddr.Length;
        }
    }
}
