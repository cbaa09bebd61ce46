/*
 * Polls a meter with one Modbus RTU style request (function 3, 40 registers from register 10) and
 * turns the fixed 85-byte reply into tag values. CreateDefaultAddresses adds fifteen read-only
 * float tags. Init copies each tag's Identity into the name-keyed tags dictionary.
 * ReadResponseHandler walks that dictionary, decodes each named field at a fixed byte offset and
 * publishes the batch through UpdateIOTagValue. Init must run after the tags exist, or the
 * reported AddressIds stay 0. Writing is disabled: no address can join a write package and no
 * write command is built.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.DalneNia
{
    public class DalneNiaDevice : RealDevice
    {
        /// <summary>
        /// The getter joins the type's full name and its module file name with a comma; the setter
        /// discards any value.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(DalneNiaDevice).FullName + "," + typeof(DalneNiaDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        /// <summary>
        /// Typed copy of ProtocolConfig, set by that property's setter; CreateReadCommand reads
        /// DeviceNo from it.
        /// </summary>
        [JsonIgnore]
        internal DalneNiaConfig DalneNiaConfig { get; private set; }
        public override ProtocolConfig ProtocolConfig
        {
            get =>
                this.DalneNiaConfig;
            set
            {
                // Anything other than a DalneNiaConfig leaves this null, and CreateReadCommand
                // then fails when it reads DeviceNo.
                this.DalneNiaConfig = value as DalneNiaConfig;
            }
        }

        public override int MaxWritePackageLength { get => 0; }

        /// <summary>
        /// Every address is accepted, so all tags share one read package; the request is the same
        /// fixed frame whatever addresses the package holds.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        /// <summary>
        /// Maps each tag name to the matching IoTag's Identity, filled by Init and sent as
        /// AddressId; values start at 0. Only the first fifteen names have a decoding branch in
        /// ReadResponseHandler, so the last seven (压缩因子 to 版本号) never produce a value.
        /// </summary>
        private Dictionary<string, long> tags = new Dictionary<string, long>()
        {
            {"标况流量",0 },
            {"工况流量",0 },
            {"温度",0 },
            {"压力",0 },
            {"电池电压",0 },
            {"标况体积",0 },
            {"工况体积",0 },
            {"当天标况体积",0 },
            {"前天标况体积",0 },
            {"当天工况体积",0 },
            {"前天工况体积",0 },
            {"当月标况体积",0 },
            {"当月工况体积",0 },
            {"前月标况体积",0 },
            {"前月工况体积",0 },


            {"压缩因子",0 },
            {"波特率",0 },
            {"通信地址",0 },
            {"满量程",0 },
            {"仪表序列号",0 },
            {"仪表出厂日期",0 },
            {"版本号",0 },
        };

        /// <summary>
        /// After base.Init, copies the Identity of every IoTag whose Name is a key in tags; other
        /// names are ignored, and for duplicate names the last tag wins.
        /// </summary>
        public override void Init()
        {
            base.Init();
            foreach (var item in IoTags.Values)
            {
                if (tags.ContainsKey(item.Name))
                {
                    tags[item.Name] = item.Identity;
                }
            }
        }
        protected override InvokeResult Connect()
        {
            return base.Connect();
        }

        /// <summary>
        /// Offsets follow a function-3 reply: address, function and byte count take bytes 0–2, then
        /// each register takes two bytes, so register r starts at 3 + 2 × (r − 10), e.g. register
        /// 19 at 21. If data ends before a field does, BitConverter, the indexer or long.Parse
        /// throws; the 85-byte response reaches the last field's end at offset 80.
        /// </summary>
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            List<IOTagValueInfo> list = new List<IOTagValueInfo>();
            foreach (var item in tags)
            {
                object value = null;

                if (item.Key == "标况流量")
                {
                    // The bytes arrive most significant first; Reverse gives the order
                    // BitConverter.ToSingle expects on a little-endian machine. The floats at 7,
                    // 11 and 15 follow the same pattern.
                    value = BitConverter.ToSingle(data.Skip(3).Take(4).Reverse().Take(4).ToArray(), 0);

                }
                else if (item.Key == "工况流量")
                {
                    value = BitConverter.ToSingle(data.Skip(7).Take(4).Reverse().Take(4).ToArray(), 0);

                }
                else if (item.Key == "温度")
                {
                    value = BitConverter.ToSingle(data.Skip(11).Take(4).Reverse().Take(4).ToArray(), 0);

                }
                else if (item.Key == "压力")
                {
                    value = BitConverter.ToSingle(data.Skip(15).Take(4).Reverse().Take(4).ToArray(), 0);

                }
                else if (item.Key == "电池电压")
                {
                    // Unsigned big-endian 16-bit value in hundredths: 0x01, 0x5E give 350,
                    // reported as 3.5f.
                    value = ((data[19] << 8) | data[20]) / 100.0f;

                }
                else if (item.Key == "标况体积")
                {
                    // Packed BCD: each byte prints as two hex digits and the 12-digit string is
                    // parsed as decimal, then divided by 1000. Bytes 00 00 12 34 56 78 give
                    // "000012345678", then 12345678, then 12345.678f. A nibble from A to F makes
                    // long.Parse throw. The float keeps only about seven significant digits. Later
                    // volumes repeat this every six bytes up to offset 75.
                    value = long.Parse(string.Join("", data.Skip(21).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "工况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(27).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "当天标况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(33).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "前天标况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(39).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "当天工况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(45).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "前天工况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(51).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "当月标况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(57).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "当月工况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(63).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "前月标况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(69).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }
                else if (item.Key == "前月工况体积")
                {
                    value = long.Parse(string.Join("", data.Skip(75).Take(6).Select(t => t.ToString("X2")))) / 1000.0f;

                }

                // The fifteen decoded names are added even if Init found no matching tag, in which
                // case AddressId is 0.
                if (value != null)
                {
                    list.Add(new IOTagValueInfo() { AddressId = item.Value, Value = value });
                }

            }
            // Success is reported whenever decoding finishes without throwing.
            UpdateIOTagValue(list.ToArray());

            return new InvokeResult() { IsSuccess = true, Message = null };
        }

        /// <summary>
        /// Writes are refused by CanAddToWriteIoPackage, and CreateWriteCommand returns null; this
        /// handler just returns the type's default.
        /// </summary>
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {

            return default;
        }





        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // 85 = 3 header bytes + 40 registers × 2 bytes + 2 CRC bytes, matching the count
            // requested below.
            ResponseInfo response1 = new ResponseInfo()
            {
                ResponseType = ResponseType.FixedLength,
                Length = 85
            };

            // Address placeholder, function 0x03, start register 0x000A (10), count 0x0028 (40),
            // then two CRC bytes filled in below.
            byte[] command = new byte[] { 0, 3, 0, 0x0A, 0, 0x28, 0, 0 };
            // This must precede the CRC, which covers the address byte.
            command[0] = DalneNiaConfig.DeviceNo;


            // The CRC is stored low byte first: n = 0x1234 puts 0x34 at index 6 and 0x12 at index
            // 7.
            int n = ExTool.CheckCRC(command, 0xffff, 0, 6);

            command[6] = (byte)(n & 0xff);
            command[7] = (byte)(n >> 8 & 0xff);
            return new CommandInfo(command, CommandType.Read, new ResponseInfo[]
            {
                response1,
            });
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {

            return null;
        }


        /// <summary>
        /// After the base defaults, adds fifteen read-only float tags. Each RegNo is the register
        /// where its field starts, matching the offsets ReadResponseHandler decodes. Matching is by
        /// Name, not address, so a renamed tag is no longer updated. The last seven names in tags
        /// get no default tag.
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            base.CreateDefaultAddresses();
            IoTags.Add(new FloatIOTag
            {
                Name = "标况流量",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "10" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "工况流量",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "12" }
            });
            IoTags.Add(new FloatIOTag
            {
                Name = "温度",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "14" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "压力",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "16" }
            });

            // Battery voltage fills the single register 18, so the next field starts at 19.
            IoTags.Add(new FloatIOTag
            {
                Name = "电池电压",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "18" }
            });


            // Each volume spans three registers (six BCD bytes), hence RegNo steps of 3 from 19 to
            // 46.
            IoTags.Add(new FloatIOTag
            {
                Name = "标况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "19" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "工况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "22" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "当天标况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "25" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "前天标况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "28" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "当天工况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "31" }
            });
            IoTags.Add(new FloatIOTag
            {
                Name = "前天工况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "34" }
            });
            IoTags.Add(new FloatIOTag
            {
                Name = "当月标况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "37" }
            });
            IoTags.Add(new FloatIOTag
            {
                Name = "当月工况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "40" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "前月标况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "43" }
            });

            IoTags.Add(new FloatIOTag
            {
                Name = "前月工况体积",
                IsReadOnly = true,
                Digits = 3,
                MaxValue = float.MaxValue,
                MinValue = float.MinValue,
                Address = new IOAddress() { Register = "D", RegNo = "46" }
            });

            
        }


    }
}
