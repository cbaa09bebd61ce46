/*
 * Holds the Memobus protocol settings and, for areas that use mixed hex numbering, expands a
 * starting tag address into a series of consecutive addresses. Other areas, or a config with no
 * parent device, fall back to the base expansion.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Config;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.Memobus
{
    public class MemobusConfig : PlcProtocolConfig
    {
        public override string ClassType
        {
            // The type string is rebuilt on every get and the setter discards its input, so a
            // deserialized value never replaces it.
            get => typeof(MemobusConfig).FullName + "," + typeof(MemobusConfig).Assembly.ManifestModule.Name;
            set { }
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2}", DeviceNo, MaxPackageLength, StringFormat);
        }

        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                if (((MemobusDevice)Parent).GetRegArea(ioAddress.Register).AddressType == AddressType.MixHex)
                {
                    var ioAddresses = new List<IOAddress>();
                    if (ioAddress != null)
                    {
                        // RegNo is turned into a linear index, incremented and formatted back. For
                        // example, "12F" is 12*16+15 = 207, and index 208 becomes "130". Every
                        // other field is copied from the starting address.
                        var startIndex = ((MemobusDevice)Parent).GetMixHexAddress(ioAddress.RegNo);
                        for (int i = 0; i <= count; i++)
                        {
                            var regNo = ((MemobusDevice)Parent).GetMixHexAddressStr(startIndex + i);
                            ioAddresses.Add(new IOAddress()
                            {
                                Register = ioAddress.Register,
                                DataType = ioAddress.DataType,
                                Cycle = ioAddress.Cycle,
                                Length = ioAddress.Length,
                                RwMode = ioAddress.RwMode,
                                RegNo = regNo,
                                BitNo = ioAddress.BitNo,
                                ExAddress = ioAddress.ExAddress,
                                ExType = ioAddress.ExType
                            });
                        }
                    }
                    return ioAddresses;
                }
            }
            return base.CalcIOAddress(ioAddress,count);
        }
    }
}
