namespace ZALVIRIO.SCADA.IO.Simulator
{
    /// <summary>
    /// Signal kinds; names must match the Register strings of addresses exactly for Enum.Parse.
    /// </summary>
    public enum RegisterType
    {
        /// <summary>
        /// 递增
        /// </summary>
        Increase,
        /// <summary>
        /// 递减
        /// </summary>
        Decrease,
        /// <summary>
        /// 随机
        /// </summary>
        Random,
        /// <summary>
        /// 正弦波
        /// </summary>
        Sine,
        /// <summary>
        /// 方波
        /// </summary>
        SquareWave,
        /// <summary>
        /// 静态
        /// </summary>
        Static,
        /// <summary>
        /// 三角
        /// </summary>
        Triangle
    }

}
