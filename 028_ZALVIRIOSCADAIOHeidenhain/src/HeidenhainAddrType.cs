/*
 * Declares a byte-backed address kind with two values: BIT as 0x01 and BYTE as 0x02.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.Heidenhain
{
    /// <summary>
    /// 海德汉地址类型
    /// </summary>
    public enum HeidenhainAddrType : byte
    {
        BIT = 0x01,
        BYTE = 0x02
    }
}
