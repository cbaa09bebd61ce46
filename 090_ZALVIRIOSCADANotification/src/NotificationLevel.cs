/*
 * Enumerations that choose the notification channel, when a batched email is sent (by message
 * count or by time period), and how a voice alert sounds.
 */
namespace ZALVIRIO.SCADA.Notification
{
    public enum NotificationType
    {
        Email,
        SMS,
        Voice
    }

    public enum SendOption
    {
        Total,               // 按数量发送
        Interval,            // 按时间周期发送
    }

    /// <summary>
    /// 语音类型（语音播报，语音文件，sound:beep）
    /// </summary>
    public enum VoiceType
    {
        Beep,
        File,
        Speech
    }
}
