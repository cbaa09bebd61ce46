/*
 * SMS notification item holding a sender and a recipient list; SMSManager sends through it when
 * NotificationCommand triggers it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Notification
{
    public class SMSNotificationItem : BaseNotificationItem
    {
        private List<string> _recieves;
        public override string ClassType
        {
            // Reports the concrete type and its module name; writes to the setter are discarded.
            get => typeof(SMSNotificationItem).FullName + "," + typeof(SMSNotificationItem).Assembly.ManifestModule.Name;
            set
            {
                
            }
        }

        [JsonIgnore]
        public override NotificationType NotificationType => NotificationType.SMS;

        public string Sender { get; set; }

        public List<string> Recieves
        {
            get => _recieves ?? (_recieves = new List<string>());
            set => _recieves = value;
        }

        private SMS.ISMSHelper _smsHelper;
    }
}
