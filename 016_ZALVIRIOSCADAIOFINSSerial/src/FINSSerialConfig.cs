/*
 * Expands a run of gateway tags starting from one address. For bit areas on a FINSSerial parent,
 * each step advances one bit and rolls into the next word after bit 15, so bits run RegNo.0
 * through RegNo.15. Word areas, and configs with no parent, go to the base implementation.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.FINSSerial
{
    /// <summary>
    /// FINS 串口协议配置
    /// </summary>
    public class FINSSerialConfig : PlcProtocolConfig
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public override string ClassType { get => typeof(FINSSerialConfig).FullName + "," + typeof(FINSSerialConfig).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// 计算网关点位地址
        /// </summary>
        /// <param name="ioAddress"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            if (Parent != null)
            {
                // Parent must be a FINSSerial, otherwise this cast throws.
                var device = (FINSSerial)Parent;
                var regAreaInfo = device.GetRegArea(ioAddress.Register);
                if (regAreaInfo.RegDataType == RegDataType.bit)
                {
                    List<IOAddress> ioAddresses = new List<IOAddress>();
                    if (ioAddress != null)
                    {
                        var regNo = device.GetRegAddr(ioAddress);
                        // The loop runs from 0 through count inclusive, so it yields count+1
                        // addresses.
                        for (int i = 0; i <= count; i++)
                        {
                            // The bit address is split back into word and bit. For example, RegNo
                            // 10 and BitNo 15 give 175, so the next step (176) becomes RegNo 11
                            // and BitNo 0.
                            var newRegNo = System.Math.Floor((regNo + i) / 16 * 1d).ToString();
                            var newBitNo = ((regNo + i) % 16).ToString();
                            ioAddresses.Add(new IOAddress()
                            {
                                Register = ioAddress.Register,
                                DataType = ioAddress.DataType,
                                Cycle = ioAddress.Cycle,
                                Length = ioAddress.Length,
                                RwMode = ioAddress.RwMode,
                                RegNo = newRegNo,
                                BitNo = newBitNo,
                                ExAddress = ioAddress.ExAddress,
                                ExType = ioAddress.ExType
                            });
                        }
                    }
                    return ioAddresses;
                }
            }
            return base.CalcIOAddress(ioAddress, count);
        }
    }
}
