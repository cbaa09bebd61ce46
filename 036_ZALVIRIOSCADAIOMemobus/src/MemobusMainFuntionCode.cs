/*
 * Main function codes; MemobusCmd.Encoding always writes Extend.
 */
namespace ZALVIRIO.SCADA.IO.Memobus
{
    /// <summary>
    /// 主功能码
    /// </summary>
    internal enum MemobusMainFuntionCode
    {
        Main = 0x20,
        Extend = 0x43
    }
}
