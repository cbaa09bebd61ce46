/*
 * Script run modes with power-of-two values; zero matches no member.
 */
namespace ZALVIRIO.SCADA.Program
{
    public enum ExecuteType
    {
        None = 1,
        /// <summary>
        /// 按照次数执行
        /// </summary>
        Count = 2,
        While = 4,
        Circulation = 8
    }
}
