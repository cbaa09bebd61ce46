/*
 * Email notification item holding a sender, a recipient list, a send option and two integer
 * settings that default to 10, on top of the base rules.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Notification
{
    public class EmailNotificationItem : BaseNotificationItem
    {
        private List<string> _recieves;
        public override string ClassType
        {
            // Built from the runtime type and its module name; the setter discards writes, so
            // assigning a value has no effect.
            get => typeof(EmailNotificationItem).FullName + "," + typeof(EmailNotificationItem).Assembly.ManifestModule.Name;
            set
            {
            }
        }

        [JsonIgnore]
        public override NotificationType NotificationType => NotificationType.Email;

        public string Sender { get; set; }

        public int Interval { get; set; } = 10;

        public int Total { get; set; } = 10;

        public List<string> Recieves
        {
            get => _recieves ?? (_recieves = new List<string>());
            set => _recieves = value;
        }

        public SendOption SendOption { get; set; }
    }
}
