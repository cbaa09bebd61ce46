/*
 * Voice notification item holding a loop switch, a voice type and a voice file path; its
 * NotificationType is fixed to Voice and kept out of JSON.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Notification
{
    public class VoiceNotificationItem : BaseNotificationItem
    {
        public override string ClassType
        {
            get => typeof(VoiceNotificationItem).FullName + "," + typeof(VoiceNotificationItem).Assembly.ManifestModule.Name;
            set
            {
                
            }
        }

        [JsonIgnore]
        public override NotificationType NotificationType => NotificationType.Voice;

        public bool IsLoop { get; set; }

        public VoiceType VoiceType { get; set; }

        public string VoiceFile { get; set; }
    }
}
