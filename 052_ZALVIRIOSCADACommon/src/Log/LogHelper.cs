using NLog;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// Logging callback that takes one message string.
    /// </summary>
    internal delegate void AsynLoggerHandle(string message);

    /// <summary>
    /// Any and Unknown both mean the OS is unknown, but their values are 0 and 5. Numbers are
    /// fixed, so stored values keep their meaning.
    /// </summary>
    public enum RuntimeOs
    {
        /// <summary>
        /// 未知的操作系统
        /// </summary>
        Any = 0,

        /// <summary>
        /// Unix
        /// </summary>
        Unix = 1,

        /// <summary>
        /// Windows CE
        /// </summary>
        WindowsCE = 2,

        /// <summary>
        /// Windows
        /// </summary>
        Windows = 3,

        /// <summary>
        /// Windows NT 或者更新的系统
        /// </summary>
        WindowsNT = 4,

        /// <summary>
        /// 未知的操作系统
        /// </summary>
        Unknown = 5,
    }
}
