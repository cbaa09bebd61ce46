/*
 * Holds the S7-200 Smart plugin's configuration: the type name used to load it, a comma-joined
 * summary string and the splitting of a bit-register address into one address per bit.
 * CalcIOAddress needs Parent to be an S7200SmartDevice so it can look up the register area and
 * start address; otherwise it hands the work to the base class.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// 西门子S7-200Smart配置
    /// </summary>
    public class S7200SmartConfig : PlcProtocolConfig
    {
        /// <summary>
        /// 取插件的调用类
        /// </summary>
        public override string ClassType
        {
            get
            {
                // Made from the type's full name and its assembly's module file name, joined by a
                // comma; the setter throws away any value.
                return typeof(S7200SmartConfig).FullName + "," + typeof(S7200SmartConfig).Assembly.ManifestModule.Name;
            }
            set { }
        }
        /// <summary>
        /// 转成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{DeviceNo},{MaxPackageLength},{StringFormat}";
        }

        /// <summary>
        /// 计算布尔型IO地址
        /// </summary>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        public override List<IOCore.Tag.IOAddress> CalcIOAddress(IOCore.Tag.IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                var ioAddrList = new List<IOCore.Tag.IOAddress>();
                S7200SmartDevice s7200SmartDeviceAPI = (S7200SmartDevice)Parent;
                var regArea = s7200SmartDeviceAPI.GetRegArea(ioAddress.Register);
                if (ioAddress != null && regArea.RegDataType == IOCore.Config.RegDataType.Bit)
                {
                    int regAddr = 0;
                    regAddr = s7200SmartDeviceAPI.GetRegAddr(ioAddress);

                    // The loop runs from 0 to count inclusive, so it yields count + 1 addresses.
                    // Each absolute bit offset is split into a byte number and a bit within that
                    // byte: regAddr 13 with i 3 gives offset 16, so RegNo 2 and BitNo 0.
                    for (int i = 0; i <= count; i++)
                    {
                        ioAddrList.Add(new IOCore.Tag.IOAddress
                        {
                            Register = ioAddress.Register,
                            DataType = ioAddress.DataType,
                            Cycle = ioAddress.Cycle,
                            Length = ioAddress.Length,
                            RwMode = ioAddress.RwMode,
                            RegNo = Math.Floor((regAddr + i) * 1.0 / 8.0).ToString(),
                            BitNo = ((regAddr + i) % 8).ToString(),
                            ExAddress = ioAddress.ExAddress,
                            ExType = ioAddress.ExType
                        });
                    }
                    return ioAddrList;
                }
            }
            // Areas that are not bit areas, and configs with no Parent, use the base calculation.
            return base.CalcIOAddress(ioAddress, count);
        }
    }
}
