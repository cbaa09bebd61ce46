/*
 * Supplies the PLC protocol settings and, for bit-type registers, expands one configured address
 * into consecutive bit addresses, each with its own byte number and bit position. Other register
 * types, or a config with no parent, fall back to the base expansion. The parent must be an
 * S7200Device, whose register areas and bit addressing are reused.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.S7200
{
    public class S7200Config : PlcProtocolConfig
    {
        /// <summary>
        /// 初始化时，设置类名为完整的带命名空间的类名：
        /// 以供配置文件知道当前配置类是属于哪个类的配置信息
        /// </summary>
        public override string ClassType
        {
            get
            {
                // Type name plus module file name lets a stored configuration be mapped back to
                // this class; the setter discards any value.
                return typeof(S7200Config).FullName + "," + typeof(S7200Config).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                var list = new List<IOAddress>();
                // A parent of any other device type makes this cast throw InvalidCastException.
                var dev = (S7200Device)Parent;
                var area = dev.GetRegArea(ioAddress.Register);
                if (ioAddress != null && area.RegDataType == RegDataType.Unit01)
                {
                    int addr = 0;
                    addr = dev.GetRegAddr(ioAddress);
                    for (int i = 0; i <= count; i++)
                    {
                        // The device gives a flat bit index (byte*8+bit), split again here per
                        // step: index 87 gives RegNo 10 BitNo 7, and 88 gives RegNo 11 BitNo 0.
                        list.Add(new IOAddress
                        {
                            Register = ioAddress.Register,
                            DataType = ioAddress.DataType,
                            Cycle = ioAddress.Cycle,
                            Length = ioAddress.Length,
                            RwMode = ioAddress.RwMode,
                            RegNo = Math.Floor(1.0 *(addr + i)/8).ToString(),
                            BitNo = ((addr + i)%8).ToString(),
                            ExAddress = ioAddress.ExAddress,
                            ExType=ioAddress.ExType
                        });
                    }
                    return list;
                }
            }
            return base.CalcIOAddress(ioAddress, count);
        }
        public override string ToString()
        {
            // Station number, string format and maximum package length, comma-separated.
            return string.Format("{0},{1},{2}", DeviceNo, StringFormat, MaxPackageLength);
        }
    }
}
