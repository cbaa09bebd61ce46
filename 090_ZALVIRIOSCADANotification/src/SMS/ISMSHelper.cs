/*
 * Lists SMS data encoding modes and defines the device contract that SMSManager sends through: a
 * connection test and a send to one number.
 */
namespace ZALVIRIO.SCADA.Notification.SMS
{
    // 短信息数据编址格式
    public enum SmsDataEncoding
    {
        Default7bitPdu,      // 默认7bit编码
        Data8bitPdu,         // 8bit编码
        UCS2_16bitPdu,       // 16bit(UCS2)编码
        TextMode,            // 文本方式
        BlockMode            // 数据块方式
    }

    public interface ISMSHelper
    {
        bool TestConnection();

        void SendMessage(string centerNumber, string targetNum, string mes);
    }
}
