namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    /// <summary>
    /// 填充时的类型
    /// </summary>
    public enum FillType
    {
        /// <summary>
        /// 空
        /// </summary>
        Null,

        /// <summary>
        /// 使用之前填充的值
        /// </summary>
        Previous,

        /// <summary>
        /// 不填充
        /// </summary>
        None
    }
}
