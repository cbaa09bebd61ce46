namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// FX地址类型
    /// </summary>
    public enum FxAddressTypes : short
    {
        /// <summary>
        /// 未定义的地址类型
        /// </summary>
        Undefine = 0,
        /// <summary>
        /// FX的X地址 X0-X17
        /// </summary>
        X = 1,

        /// <summary>
        /// FX的Y地址 Y0-Y17
        /// </summary>
        Y = 2,

        /// <summary>
        /// FX的M地址
        /// </summary>
        M = 3,

        /// <summary>
        /// FX的S地址
        /// </summary>
        S = 4,

        /// <summary>
        /// FX的T地址
        /// </summary>
        T = 5,

        /// <summary>
        /// FX的C地址
        /// </summary>
        C = 6,

        /// <summary>
        /// FX的D地址
        /// </summary>
        D = 7,
        /// <summary>
        /// FX的计数器
        /// </summary>
        CC = 9,
        /// <summary>
        /// FX的计时器
        /// </summary>
        TC = 10,
        /// <summary>
        /// 常数
        /// </summary>
        K = 100,
        /// <summary>
        /// 特殊功能
        /// </summary>
        TO = 101,
        /// <summary>
        /// 其他
        /// </summary>
        CO = 102,
        /// <summary>
        /// R and CCL sit at 103 and 104, after K, TO and CO, so they share the range from 100
        /// upward with those entries rather than the 1 to 10 range of X through TC. The value 8 is
        /// never used. The underlying type is short, so any value added later must stay within
        /// -32768 to 32767.
        /// </summary>
        R=103,
        CCL=104,
    }
}
