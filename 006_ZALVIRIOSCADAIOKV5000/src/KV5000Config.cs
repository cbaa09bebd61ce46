/*
 * Holds the KV5000 protocol settings and expands one address into a run of consecutive addresses.
 * For areas the owning KV5000Device marks as mixed, the run is stepped in linear bit order and
 * turned back into word-plus-bit strings. Other areas, and a config with no parent, use the base
 * expansion.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IO.KV5000
{
    public class KV5000Config : PlcProtocolConfig
    {

        public override string ClassType
        {
            get => typeof(KV5000Config).FullName + "," + typeof(KV5000Config).Assembly.ManifestModule.Name;
            // The setter discards any assigned value, so the getter always reports this type and
            // its module name.
            set { }
        }

        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                var device = (KV5000Device)Parent;
                if (device.GetRegArea(ioAddress.Register).AddressType == AddressType.MixHex)
                {
                    List<IOAddress> list = new List<IOAddress>();
                    if (ioAddress != null)
                    {
                        var add = ExTool.AddrParse("XX" + ioAddress.RegNo, AddressType.DEC);
                        var a = device.GetMixHexAddress(add);
                        // The loop runs while i <= count, so it produces count+1 entries: with a =
                        // 174 and count 3 it yields "1014", "1015", "1100", "1101", carrying into
                        // the next word after bit 15.
                        for (var i = 0; i <= count; i++)
                        {
                            var s = device.GetMixHexAddressStr(a + i);
                            list.Add(new IOAddress()
                            {
                                Register = ioAddress.Register,
                                DataType = ioAddress.DataType,
                                Cycle = ioAddress.Cycle,
                                Length = ioAddress.Length,
                                RwMode = ioAddress.RwMode,
                                RegNo = s,
                                BitNo = ioAddress.BitNo,
                                ExAddress = ioAddress.ExAddress,
                                ExType = ioAddress.ExType
                            });
                        }
                    }
                    return list;
                }

            }


            return base.CalcIOAddress(ioAddress, count);
        }

        public override string ToString()
        {
            return $"{DeviceNo},{MaxPackageLength},{StringFormat}";
        }
    }
}
