/*
 * Protocol settings for the Omron device. CalcIOAddress expands a starting bit tag into
 * consecutive per-bit addresses for bit areas, carrying into the next word after bit 15; word
 * areas and configs without a parent use the base expansion.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.OmronEthernet
{
    public class OmronEthernetConfig : PlcProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(OmronEthernetConfig).FullName + "," + typeof(OmronEthernetConfig).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }

        /// <summary>
        /// The cast to OmronEthernet throws if the parent is another device type. Example: start
        /// RegNo 3 with BitNo 14 gives bit address 62, so the entries run 3/14, 3/15, 4/0 and
        /// onward, each copying the other fields of the start tag.
        /// </summary>
        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                var _device = (OmronEthernet)Parent;
                var regArea = _device.GetRegArea(ioAddress.Register);
                if (regArea.RegDataType == RegDataType.BIT)
                {
                    List<IOAddress> list = new List<IOAddress>();
                    if (ioAddress != null)
                    {
                        var addr = _device.GetRegAddr(ioAddress);
                        for (int i = 0; i < count + 1; i++)
                        {
                            // Integer division already truncates, so Math.Floor does not change
                            // the word number.
                            var regno = (Math.Floor((float)((addr + i) / 16)) * 1).ToString();//Math.Floor向下取整
                            var bitno = ((addr + i) % 16).ToString();
                            list.Add(new IOAddress { Register = ioAddress.Register, DataType = ioAddress.DataType, Cycle = ioAddress.Cycle, Length = ioAddress.Length, RwMode = ioAddress.RwMode, RegNo = regno, BitNo = bitno, ExAddress = ioAddress.ExAddress, ExType = ioAddress.ExType });
                        }
                    }
                    return list;
                }
            }
            return base.CalcIOAddress(ioAddress, count);
        }
    }
}
