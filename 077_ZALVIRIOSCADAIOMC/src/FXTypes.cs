namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// FX系列的各种类型
    /// </summary>
    public enum FXTypes
    {
        /// <summary>
        /// FX-0N系列
        /// </summary>
        FX0N = 1,

        /// <summary>
        /// FX-1S系列
        /// </summary>
        FX1S = 2,

        /// <summary>
        /// 小型机FX-1N系列
        /// </summary>
        FX1N = 3,

        /// <summary>
        /// FX-2N系列
        /// </summary>
        FX2N = 4,

        /// <summary>
        /// FX-3U系列
        /// </summary>
        FX3U = 5,

        /// <summary>
        /// FX-3G系列
        /// </summary>
        FX3G = 6,
    }
}
