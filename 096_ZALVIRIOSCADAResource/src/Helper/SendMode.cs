/*
 * Four send modes: three PDU encodings plus plain text mode.
 */
namespace ZALVIRIO.SCADA.Resource.Helper
{
    /// <summary>
    ///     短信发送模式
    /// </summary>
    public enum SendMode
    {
        AutoPdu = 0,
        Default7BitPdu = 1,
        Ucs2Pdu = 2,
        TextMode = 3
    }
}
