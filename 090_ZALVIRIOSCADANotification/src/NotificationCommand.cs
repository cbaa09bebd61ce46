/*
 * Script-callable command that looks up a notification item by full name in the project and sends
 * a message through it right away, without going through the rules' filters.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Notification.Manager;
using ZALVIRIO.SCADA.Notification.SMS;
using ZALVIRIO.SCADA.Notification.Voice;

namespace ZALVIRIO.SCADA.Notification
{
    public class NotificationCommand : BaseObject, IBaseCommand
    {
        private readonly NotificationServer _server;

        public NotificationCommand(NotificationServer server, string name = "NotificationCommand")
        {
            _server = server;
            Name = name;
        }

        [Script(VisibleLevel.All, "执行指定脚本", "fullName:脚本的全路径名（string）", "返回：执行结果（bool）")]
        [API]
        public bool TriggerNotification(string fullName, string msg)
        {
            // Script-facing entry point; all the work is done in TrrigerNotification.
            return TrrigerNotification(fullName, msg);
        }

        public bool TrrigerNotification(string fullName, string msg)
        {
            // Returns false only when the name is missing, or when it names something that is not
            // a notification item.
            if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(fullName) &&
                ServerHostManager.GetServerHost().Project.Objects[fullName] is BaseNotificationItem notificationItem)
            {
                //判断符合邮件类型
                if (notificationItem is EmailNotificationItem emailNotificationItem)
                {
                    // A new manager is created on each call. Only one branch can run, because the
                    // three item types are separate subclasses of BaseNotificationItem.
                    EmailManager emailManager = new EmailManager();
                    emailManager.SendEmail(emailNotificationItem, msg);
                }
                //判断符合短信类型
                else if (notificationItem is SMSNotificationItem smsNotificationItem)
                {
                    SMSManager smsManager = new SMSManager();
                    smsManager.SendSMS(smsNotificationItem, msg);
                }
                else if (notificationItem is VoiceNotificationItem voiceNotificationItem)
                {
                    VoiceManager voiceManager = new VoiceManager();
                    voiceManager.SpeechVoice(voiceNotificationItem, msg);
                }

                // True means the item was found, not that anything was sent: a
                // RecordNotificationItem matches no branch and still returns true.
                return true;
            }

            return false;
        }
    }
}
