/*
 * Holds the protocol settings for MEWTOCOLDevice, reports its own type name and prints itself as a
 * comma-separated string. CalcIOAddress expands one address into consecutive addresses. When the
 * parent device's area for the register is MIXHEX, it steps through linear bit numbers and writes
 * each one back as word text plus a hex digit. All other cases go to the base class.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    /// <summary>
    /// The mewtocolConfig.
    /// </summary>
    public class MEWTOCOLConfig : PlcProtocolConfig
    {
        public override string ClassType
        {
            // The setter discards assignments, so the string is always built from this class and
            // its module.
            get => typeof(MEWTOCOLConfig).FullName + "," + typeof(MEWTOCOLConfig).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// The ToString.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0},{1},{2}", this.StringFormat, this.DeviceNo, this.MaxPackageLength);
        }

        /// <summary>
        /// The CalcIOAddress.
        /// </summary>
        /// <param name="ioAddress">The ioAddress<see cref="IOAddress"/>.</param>
        /// <param name="count">The count<see cref="int"/>.</param>
        /// <returns>The <see cref="List{IOAddress}"/>.</returns>
        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (this.Parent != null)
            {
                // The cast throws InvalidCastException if the parent is some other device type.
                var mewtocolDevice = (MEWTOCOLDevice)this.Parent;
                if (mewtocolDevice.GetRegArea(ioAddress.Register).AddressType == AddressType.MIXHEX)
                {
                    var aaddress = new List<IOAddress>();
                    if (ioAddress != null)
                    {
                        var address = mewtocolDevice.GetMixHexAddress(ioAddress.RegNo);
                        // The loop includes i = count, so count+1 addresses result. Starting at
                        // bit number 31 with count 2 gives RegNo "1F", "20" and "21"; every other
                        // field is copied from ioAddress.
                        for (var i = 0; i <= count; i++)
                        {
                            var nn = mewtocolDevice.GetMixHexAddressStr(address + i);
                            aaddress.Add(new IOAddress
                            {
                                Register = ioAddress.Register,
                                DataType = ioAddress.DataType,
                                Cycle = ioAddress.Cycle,
                                Length = ioAddress.Length,
                                RwMode = ioAddress.RwMode,
                                RegNo = nn,
                                BitNo = ioAddress.BitNo,
                                ExAddress = ioAddress.ExAddress,
                                ExType = ioAddress.ExType
                            });
                        }
                    }

                    return aaddress;
                }
            }

            return base.CalcIOAddress(ioAddress, count);
        }
    }
}
