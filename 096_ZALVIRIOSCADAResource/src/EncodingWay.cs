namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     短信信息编码格式
    /// </summary>
    public enum EncodingWay
    {
        /// <summary>
        /// Values 0 to 2 match the first three SendMode members.
        /// </summary>
        AutoPDU = 0, //自动选择
        Default7BitPDU = 1, //强制以 7 位还原
        USC_2PDU = 2 //强制以UCS-2形式
    }
}
