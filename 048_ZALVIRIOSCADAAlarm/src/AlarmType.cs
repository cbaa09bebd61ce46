namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警类型
    /// </summary>
    public enum AlarmType
    {
        /// <summary>
        /// 模拟量报警
        /// </summary>
        Analog,

        /// <summary>
        /// 数字量报警
        /// </summary>
        Boolean,

        /// <summary>
        /// 字符串类型报警
        /// </summary>
        String,

        /// <summary>
        /// 其他类型报警
        /// 数据集
        /// </summary>
        Others,

        /// <summary>
        /// 无类型
        /// 字符串等于字符串，字符串不等于字符串
        /// </summary>
        Notype,
    }
}
