/*
 * Bit flags for HMI file kinds; All uses int.MaxValue, which includes every defined flag.
 */
using System;

namespace ZALVIRIO.SCADA.HMI
{
    /// <summary>
    /// HMI文件类型
    /// </summary>
    [Flags]
    public enum HMIFileType
    {
        None = 0,
        Unknown = 0x01,
        Html = 0x02,
        Svg = 0x04,
        All = int.MaxValue
    }
}
